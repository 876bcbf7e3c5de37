namespace Vista.SystemManager
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
	using System.Linq;
    using System.Threading;
    using Vista.Runtime.Serialization;
    using System.Drawing;
    using Vista.Drawing;
    using FenvoRix;
    using Vista.Diagnostics;
    /// <summary>
    /// Stores a collection of Elements.  
    /// </summary>
    [Serializable]
    public class ScriptFile : ICloneable
    {
        #region Members
        /// <summary>
        /// The Filename
        /// </summary>
        public string Name = string.Empty;
		public int Revision = 0;
        /// <summary>
        /// Stores the Script's ID
        /// </summary>	
        public int ID = -1;	

        /// <summary>True when script is this script at the same revision.</summary>
        public bool HasTheSameIDAndRevision(ScriptFile script)
        {
            return script != null && script.ID == ID && script.Revision == Revision;
        }

		public int ClockSourceID
		{
			get { return clockSourceID; }
			set { clockSourceID = value; }
		}
        /// <summary>
        /// if Absolute, then apply all layers unless locked by an Element.  Else, apply just 
        /// those layers with Elements in them.  
        /// </summary>
        public bool Absolute = true;	
        /// <summary>
        /// A list of Elements.  The Value is an ElementBase.  
        /// The key is the (cue<<32)|layer
        /// </summary>
		[RegularXmlArray(true, KeyType = typeof(UInt64))]
		public System.Collections.SortedList Elements = new System.Collections.SortedList();
        /// <summary>
        /// A list of CueData.  The Value is a CueData object.  The key is the Cue Number
        /// </summary>
		[RegularXmlArray(typeof(CueData), KeyType = typeof(int))]
		public System.Collections.SortedList CueDatas = new System.Collections.SortedList();
		public int NextCueToRun = 0;

		public object LockScript
		{
			get { return lockScript; }
		}

		protected int clockSourceID = -1;

		protected object lockScript = new object();

		private long frameCountDown;
        /// <summary>
        /// Used by the Machine to keep track of when the last cue triggered by Wait/Time
        /// was started
        /// </summary>
        public long FrameCountDown
        {
            get { return frameCountDown; }
            set { frameCountDown = value; }
        }
		private CueTrigger lastTriggerType = CueTrigger.None;
        #endregion

        #region ScriptFile serialization Constructors

        /// <summary>
        /// Regular constructor
        /// </summary>
        public ScriptFile() {}
        
        /// <summary>
        /// Used only for Xml serialization.
        /// </summary>
        /// <param name="copyFrom">Script file being copied</param>
        public ScriptFile(ScriptFile copyFrom)
        {
            CopyFrom(copyFrom);
        }

        #endregion // ScriptFile serialization Constructors

        /// <summary>
        /// Quick way to figure out how many cues this scriptfile uses.
        /// </summary>
        public virtual int CueCount
        {
            get{ return LastCue() + 1; }
        }
        /// <summary>
        /// Quick way to figure out how many elements are in this scriptfile
        /// </summary>
        public virtual int ElementCount
        {
            get{ return Elements.Count; }
        }
        /// <summary>
        /// This function will check to see if an element is on the cue, or 
        /// intersecting one of the cues between stopCue and startCue. 
        /// </summary>
        /// <param name="startCue"> The cue we are looking for an element at/intersecting</param>
        /// <param name="stopCue"> 
        /// The last cue we should check.
        /// </param>
        /// <returns>
        /// Returns an arraylist of elements which are in/intersecting cue from startCue to stopCue
        /// </returns>
        public virtual ArrayList GetElementsIntersectingCues(int startCue, int stopCue)
        {
			lock (lockScript)
			{
				ArrayList elementsIntersecting = new ArrayList();
				foreach (ElementBase eb in Elements.Values)
				{
					// Inclusive on both ends, so an element ending exactly at startCue, where
					// StartCue + NumCues equals startCue, still counts.
					if ((eb.StartCue + eb.NumCues >= startCue) && eb.StartCue <= stopCue)
						elementsIntersecting.Add(eb);
				}
				return elementsIntersecting;
			}
        }

        /// <summary>
        /// This function will check to see if this scriptfile is empty between 
        /// startCue and startCue + numCues.  This uses elementsIntersecting on a per 
        /// cue basis. 
        /// </summary>
        /// <param name="startCue"> The cue number which holds the first cue we want to check</param>
        /// <param name="numCues"> The number of cues to check - including startCue</param>
        /// <param name="startLayer"> The cue number which holds the starting layer we want to check </param>
        /// <param name="numLayers"> The number of layers to check, including the startCue.</param>
        /// <returns>true if the indicated region is empty, false if not. </returns>
        public virtual bool IsEmpty(int startCue, int numCues, int startLayer, int numLayers)
        {
            ElementBase eb;
            for (int i=0; i< numCues; i++)
            {
                for (int j=0; j<numLayers; j++)
                {
                    eb = GetElementIntersecting(startCue + i, startLayer + j);
                    if (eb != null)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Get a collection of all of the elements that intersect a given cue.
        /// </summary>
        /// <param name="cue">Cue number to check.</param>
        /// <returns>The elements that intersect the passed cue.</returns>
        public virtual ArrayList GetElementsIntersectingCue(int cue)
        {
			lock (lockScript)
			{

				ArrayList elementsIntersecting = new ArrayList();
				foreach (ElementBase eb in Elements.Values)
				{
					// Half-open range. An element at cue 4 with NumCues 2 covers cues 4 and 5
					// only.
					if ((cue >= eb.StartCue) &&
						(cue < eb.StartCue + eb.NumCues))
					{
						elementsIntersecting.Add(eb);
					}
				}
				return elementsIntersecting;
			}
        }
        /// <summary>
        /// This function is used to see if a particular cue/layer is in use by an
        /// Element by an Element. 
        /// </summary>
        /// <param name="cue">Cue to check</param>
        /// <param name="layer">Layer in cue to check</param>
        /// <returns></returns>
        public virtual ElementBase GetElementIntersecting(int cue, int layer)
        {
			lock (lockScript)
			{

				ArrayList eb = GetElementsIntersectingCue(cue);
				foreach (ElementBase e in eb)
				{
					if ((layer >= e.StartLayer) &&
						(layer < e.StartLayer + e.NumLayers))
					{
						return e;
					}
				}
				return null;
			}
        }
        /// <summary>
        /// Finds element containing the given point.  Cue is set to x and layer 
        /// is set to y.
        /// </summary>
        /// <param name="pt">Point to check</param>
       /// <returns>ElementBase at point</returns>
        public virtual ElementBase GetElementIntersecting(Point pt)
        {
            bool retVal = false;
            try
            {
                Monitor.Enter(lockScript, ref retVal);
                return  GetElementIntersecting(pt.X, pt.Y);
            }
            finally
            {
                if (retVal)
                    Monitor.Exit(lockScript);
            }
        }


        /// <summary>
        /// A function used to create the sort key.
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="cue"></param>
        /// <returns></returns>
        public static ulong GetSortKey(int layer, int cue)
        {
            // Key layout: cue in the high 32 bits, layer in the low 32. For example, cue 3 on
            // layer 5 gives 0x0000000300000005, so Elements sorts by cue first and then by layer.
            ulong Key = (ulong) layer;
            Key = Key | ((ulong) cue << 32); 

            return Key;
        }
        /// <summary>
        /// Deletes an element from the list, does no set checking.
        /// </summary>
        /// <param name="index">The index in the list</param>
        public virtual void DeleteElementAt(int index)
        {
            bool retVal = false;
            try
            {
                Monitor.Enter(lockScript, ref retVal);
                if (index < Elements.Count)
                    Elements.RemoveAt(index);
                else
                    TraceQueue.Trace("Trying to Delete an invalid index",TracingLevel.Error,this);
            }
            finally
            {
                if (retVal)
                    Monitor.Exit(lockScript);
            }
        }

        /// <summary>
        /// Get an element based on its index into the Scriptfile
        /// collection.  This is used to remember selections.
        /// </summary>
        /// <param name="index">Index of the element</param>
        /// <returns>The element if it was found, null otherwise.</returns>
        public virtual ElementBase GetElementAt(int index)
        {
            if (index < Elements.Count)
                return (ElementBase) Elements.GetByIndex(index);
            else
                TraceQueue.Trace("Trying to Retrieve an invalid index",TracingLevel.Error,this);
            return null;
        }

        /// <summary>
        /// sets the duration of an element
        /// </summary>
        /// <param name="startCue">cue</param>
        /// <param name="startLayer">layer</param>
        /// <param name="newDuration">new duration of the element</param>
        public virtual void SetElementDuration(ushort startCue, ushort startLayer, int newDuration)
        {
            ElementBase e = GetElement(startCue, startLayer);
            if (e == null)
                return;
			e.NumCues = (ushort)newDuration;
        }

        /// <summary>
        /// Used to exclude the borders of elements which butt up next to this element, so they 
        /// aren't returned as intersecting.
        /// </summary>
        /// <param name="startCue">start cue</param>
        /// <param name="startLayer">start layer</param>
        /// <param name="numCues">number of cues to check</param>
        /// <param name="numLayers">number of layers to check</param>
        /// <returns></returns>
        public virtual ArrayList GetElementsInside(int startCue, int startLayer, int numCues, int numLayers)
        {
            ArrayList affectedElements = new ArrayList();
            // The cue range is narrowed by one at each end. With GetElementsIntersectingCues, this
            // drops elements that only touch the rectangle's first or last cue border; layer
            // overlap is then checked below.
            ArrayList potentialElements = GetElementsIntersectingCues(startCue + 1, startCue + numCues - 1);
            
            //Need to make sure that this function does not return elements that are intersecting on the layer border
            // ex: Source 1 (layer 1)(cues 1-4) Source 1 (layer 2)(cues 1-4)
            // SOURCE1.      VS    SO
            //               VS    SO
            // SOURCE1.      VS    SO
            //               VS    SO
            //but needs to check last cue  ex: StartCue, StartLayer = 2, VS
            //                                NumCues = 1, NumLayers = 1
            foreach(ElementBase element in potentialElements)
            {
                for (int i = 0; i < numLayers; i++)
                {
                    for (int j = 0; j < element.NumLayers; j++)
                    {
                        if ( (element.StartLayer + j == startLayer + i) && 
                             (!affectedElements.Contains(element)) )
                        {
                            affectedElements.Add(element);
                            break;
                        }
                    }
                }
            }
            return affectedElements;
        }

        /// <summary>
        /// Removes all slaves layers from elements.  Usefull if changing layers assigned to buses
        /// and / or when entering preview mode with the PreviewOnlyLayers enabled
        /// </summary>
        public virtual void ClearSlaveLayers()
        {
            foreach (ElementBase elem in this.Elements.Values)
            {
                if (elem.Slaves != null && elem.Slaves.Count > 0)
                {
                    elem.Slaves.Clear();
                }
            }
        }

        public List<int> GetLayersAffectedByThisScript()
        {
            List<int> usedLayerInts = new List<int>();

            foreach (ElementBase elem in this.Elements.Values)
            {
                for (int i = 0; i < elem.NumLayers; i++)
                {
                    int idx = elem.StartLayer + i;

                    if (!usedLayerInts.Contains(idx))
                        usedLayerInts.Add(idx);
                }

                if (elem.Slaves != null)
                {
                    foreach (SlaveLayerConfig cfg in elem.Slaves.Values)
                    {
                        if (!usedLayerInts.Contains(cfg.LayerID))
                            usedLayerInts.Add(cfg.LayerID);
                    }
                }
            }

            return usedLayerInts;
        }

        /// <summary>
        /// Gives each source element one layer per frame group it covers. The first matching layer
        /// becomes the element's start layer and the rest become slaves. Returns false if some
        /// frame group got no layer, and also if sys is null.
        /// </summary>
        public virtual bool BuildSlaveLayers(SystemMgr sys, List<string> errorMessages)
        {
            #region input checking
            if (sys == null)
                return false;
            #endregion

            // remove any existing slaves
            foreach (ElementBase elem in this.Elements.Values)
            {
                if (elem.Slaves != null)
                {
                    elem.Slaves.Clear();
                }
            }


            // This list grows as layers are assigned, so two elements are never given the same
            // layer in one build.
            List<int> usedLayerInts = this.GetLayersAffectedByThisScript();
            IList<FrameConfig> allFrameGroups = sys.FrameConfigs.Values;

            // setup a virtual working layer to iterate
            LayerBase workingLayer = new LayerBase(-1);
            bool elemPass = true;

            foreach (ElementBase elem in this.Elements.Values)
            {
                ElementSource elemSrc = elem as ElementSource;

                if (elemSrc == null)
                    continue;

                PixelSpace ps = sys.GetPixelSpace(elem.PixelSpaceID);
                Source src = sys.GetSource(elemSrc.Source);
                InputConfig inputConfig = (src != null && src.InputConfigID != -1) ? sys.GetInputConfig(src.InputConfigID) : null;

                if (ps == null || src == null || inputConfig == null)
                    continue;

                workingLayer.ApplyPixelSpace(ps);
                workingLayer.ApplyInputConfig(inputConfig);

                // get a list of frame groups touched by this element source
                SortedList<int, FrameConfig> touchedFrameGroups = new SortedList<int, FrameConfig>();

                foreach (KeyFrame kf in elem.KeyFrames)
                {
                    workingLayer.ApplyKeyFrame(kf);
                    Rectangle aor = workingLayer.GetAbsoluteRectangle();

                    // shrink so frame groups that only touch the edge are not counted
                    aor.Inflate(-10, -10);

                    foreach (FrameConfig fg in allFrameGroups)
                    {
                        if (RectUtils.RectanglesTouch(aor, fg.FrameAOR) &&
                            !touchedFrameGroups.ContainsKey(fg.RenewMasterFrameID))
                        {
                            touchedFrameGroups.Add(fg.RenewMasterFrameID, fg);
                        }
                    }
                }


                // we now have a list of touched frame groups
                // find layers who's primary rendering is equal to the frame group id

                bool masterAssigned = false;
                int assignedWithLayer = elem.StartLayer;
                int layersInPlace = sys.GetLayerCount();

                for (int l = 0; l < layersInPlace; l++)
                {
                    // skip tests for layers used in this script except the first one.  this will allow
                    // elements with 2xstack to have slave layers with a 2x1 stack
                    if (usedLayerInts.Contains(l) && l != assignedWithLayer)
                        continue;

                    LayerBase layer = sys.GetLayer(MixerBus.Program, l);

                    if (layer == null || layer.FrameConfig == null || layer.IsBackground)
                        continue;

                    int layerFrameGroupID = layer.FrameConfig.RenewMasterFrameID;

                    if (touchedFrameGroups.ContainsKey(layerFrameGroupID))
                    {
                        usedLayerInts.Add(l);
                        touchedFrameGroups.Remove(layerFrameGroupID);
                        if (masterAssigned)
                        {
                            elem.Slaves.Add(l, new SlaveLayerConfig(l));
                        }
                        else
                        {
                            // When the first matching layer is not the start layer, the element is
                            // moved there and its old start layer is released in usedLayerInts.
                            // Elements is not re-indexed here.
                            if (l != assignedWithLayer)
                            {
                                usedLayerInts.Remove(assignedWithLayer);
                                elem.StartLayer = (ushort)l;
                            }
                            
                            masterAssigned = true;
                        }
                    }
                }


                // Any frame group left here had no free program layer with a matching FrameConfig.
                if (touchedFrameGroups.Count > 0)
                {
                    // assignedWithLayer - 1 is used as the layer number shown in the message.
                    string msg = String.Format("Layer {0}: No slaves for frame group(s): ", assignedWithLayer - 1);
                    foreach (FrameConfig fg in touchedFrameGroups.Values)
                    {
                        msg = msg + String.Format("\r\n  - {0} ({1})", fg.RenewMasterFrameID, fg.FrameAOR);

                        TraceQueue.Trace(msg, TracingLevel.Warning, this);

                        if (errorMessages != null)
                            errorMessages.Add(msg);
                    }
                    elemPass = false;
                }
            }

            return elemPass;
        }

        /// <summary>
        /// The rectangle being passed in, x, y, width, and height used to exclude the surrounding 
        /// borders of the elements which butt up next to this element
        /// </summary>
        /// <param name="cueRect"></param>
        /// <returns></returns>
        public virtual ArrayList GetElementsInside(Rectangle cueRect)
        {
            return GetElementsInside(cueRect.Left, cueRect.Top, cueRect.Width, cueRect.Height);
        }
        /// <summary>
        /// This function will check to see if this element will be able to 
        /// be moved.  This includes checking for constraints with collison
        /// detection, as well as all of the other rules we may have. 
        /// </summary>
        /// <param name="cueOffset">    cue offset by    </param>
        /// <param name="layerOffset">  layer offset by  </param>
        /// <param name="systemLayerCount"> (e.g. ShowLayer.)</param>
        /// <param name="element">      element in question </param>
        /// <returns>true if it can be moved, false otherwise</returns>
        public virtual bool BusinessLogicCanMove(int cueOffset, int layerOffset, int systemLayerCount, ElementBase element)
        {
            #region make sure we aren't trying to move a no can move layer.
            int newLayer = element.StartLayer + layerOffset;
            int newCue = element.StartCue + cueOffset;
            // Layers 0 and 1 accept only Still elements.
            if (newLayer == 0 || newLayer == 1)
            {
                if (element.Type != ElementType.Still)
                    return false;
            }
            if (newLayer + element.NumLayers > systemLayerCount)
                return false;
            if (newCue < 0)
                return false;
            #endregion
            #region Check the Element Rects
            //layersInside and cuesInside will count both/layers of the element
            //  ie a stack of 3 will have the original position and a layersinside count of 9
            // making a stack overtop of itself will still work
            ArrayList eblayersInside = GetElementsInside(element.StartCue + cueOffset,  element.StartLayer + layerOffset, element.NumCues, element.NumLayers);
            if (eblayersInside.Count > 0)
            {
                if (eblayersInside.Count > 1)
                    return false;
                if (eblayersInside[0] != element)
                    return false;
            }
            #endregion
            return true;
        }
        /// <summary>
        /// Will check to see if an element can be re sized. 
        /// Inserting over an element - won't work.
        /// Sizing an element to a smaller number of cue and layers won't work.
        /// </summary>
        /// <param name="element">Element to resize</param>
        /// <param name="numCues">new number of cues</param>
        /// <param name="numLayers">new number of layers</param>
        /// <returns></returns>
        public virtual bool BusinessLogicCanSize(ElementBase element, int numCues, int numLayers, int systemLayerCount)
        {
            if (element == null) return false;
            // An element must span at least 2 cues and 1 layer.
            if (numCues <  2)
                return false;
            if (numLayers < 1)
                return false;
            //removed all protection against stretching stills as a fast way to resize stills up to the clock
            if ( (numCues < element.NumCues  ) && (numLayers < element.NumLayers) )
                return true;
            if (element.StartLayer + numLayers > systemLayerCount)
                return false;

            ArrayList eb = GetElementsInside(element.StartCue, element.StartLayer, numCues, numLayers);
            if (eb.Count > 0)
            {
                if (eb.Count == 1)
                {
                    if (eb[0] == element)
                        return true;
                    else
                        return false;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Will check to see if an element can be dropped.  This means the cue and layer
        /// passed in must not be in use already.
        /// </summary>
        /// <param name="startCue">Cue to drop at.</param>
        /// <param name="startLayer">Layer to drop at.</param>
        /// <param name="element">Element in question</param>
        /// <returns>true if it can be dropped, false otherwise</returns>
        public virtual bool BusinessLogicCanDrop(ushort startCue, ushort startLayer, ElementBase element, int systemLayerCount)
        {
            if (element == null)
                return false;

            #region error checking
            if (startLayer == 0 || startLayer == 1)
            {
                if (element.Type != ElementType.Still)
                    return false;
            }
            if (startLayer + element.NumLayers > systemLayerCount)
                return false;
            #endregion

            return this.IsEmpty(startCue, element.NumCues, startLayer, element.NumLayers);
        }
        /// <summary>
        /// Will check an entire collection of Elements to see if they all
        /// can be dropped at cet cue/layer. 
        /// </summary>
        /// <param name="elements">Collection of Elements to check</param>
        /// <param name="cueOffset">change in cue</param>
        /// <param name="layerOffset">change in layer</param>
        /// <returns>true if they all can be dropped, false otherwise</returns>
        public virtual bool BusinessLogicCanDrop(ElementBaseCollection elements, int cueOffset, int layerOffset, int systemLayerCount)
        {
            foreach (ElementBase eb in elements)
            {
                // Offsets are cast to ushort before adding, so a negative offset wraps around. The
                // drop check then fails on the layer limit or lands on a large cue.
                if (!BusinessLogicCanDrop((ushort)(eb.StartCue + (ushort) cueOffset),
                                         (ushort)(eb.StartLayer + (ushort)layerOffset), eb, systemLayerCount))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Gets an element based on Cue/Layer, uses sortkey to quickly find it. 
        /// </summary>
        /// <param name="cue">Cue number to check</param>
        /// <param name="layer">Layer to check</param>
        /// <returns></returns>
        public virtual ElementBase GetElement(int cue, int layer)
        {
            // Same key as GetSortKey, except the layer is cut to 16 bits first; layers of 65536 or
            // more will not match a stored key.
            ulong sortKey = (ulong)cue << 32;
            sortKey |= (ushort)layer;
            if (Elements.ContainsKey(sortKey))
                return (ElementBase) Elements[sortKey];
            return null;
        }
        /// <summary>
        /// This function should not be used outside of Loading.  Use 
        /// AddElement(type,cue,layer) instead
        /// </summary>
        /// <param name="element"></param>
        public virtual void AddElement(ElementBase element)
        {
            if (element == null)
                return;
            // StartCue and StartLayer are ushort, so these tests never reject anything.
            if (element.StartCue < 0 || element.StartLayer < 0)
                return;
            try
            {
                // Elements that overlap the new element's inside are removed, so it replaces them.
                // Any failure, such as a duplicate key, is swallowed and the element is not added.
                ArrayList elementsInside = GetElementsInside(element.StartCue, element.StartLayer, element.NumCues, element.NumLayers);
                foreach (ElementBase eb in elementsInside)
                {
                    if (eb != null)
                    {
                        int indexOf = Elements.IndexOfValue(eb);
                        Elements.RemoveAt(indexOf);	
                    }
                }
                Elements.Add(element.GetSortKey(), element);
            }
            catch {}
        }
        /// <summary>
        /// Add an element of Type type to the position indicated.
        /// </summary>
        /// <param name="type">Type of element to add (i.e. ElementSource)</param>
        /// <param name="startCue">The cue to add it to</param>
        /// <param name="startLayer">The layer to add it to.</param>
        /// <returns>The new element, or null if the type is not supported.</returns>
        public virtual ElementBase AddElement(ElementType type, int startCue, int startLayer)
        {
            ElementBase bb = null;
            ulong SortKey;
            switch (type)
            {
                case ElementType.Mixer:
                    bb = new ElementMixer();
                    break;
                case ElementType.Source:
                    bb = new ElementSource();
                    break;
                case ElementType.Still:
                    bb = new ElementStill();
                    break;
                case ElementType.Off:
                    bb = new ElementOff();
                    break;
                case ElementType.InputArray:
                    bb = new ElementInputArray();
                    break;
                case ElementType.MixEffect:
                    bb = new ElementMixEffect();
                    break;
            }
            if (bb != null)
            {
                bb.StartCue = (ushort)startCue;
                bb.StartLayer = (ushort)startLayer;
				//default to 2 cues
				bb.NumCues = 2;
                    SortKey = bb.GetSortKey();
                if (Elements.ContainsKey(SortKey))
                    Elements.Remove(SortKey);
                        // Existing elements under the new 2-cue area are removed by AddElement, so
                        // dropping onto occupied space replaces them.
                        AddElement(bb);
            }
            return bb;
        }
        /// <summary>
        /// Used to remove an element from the internal script list
        /// This should not be used except from within Scriptfile code. 
        /// </summary>
        /// <param name="sortKey">SortKey to remove</param>
        public virtual void RemoveElement(ulong sortKey)
        {
            if (Elements.ContainsKey(sortKey))
            {
                Elements.Remove(sortKey);	
            }
        }
		public virtual void RemoveElements(ElementBaseCollection elements)
		{
			try
			{
				for (int i = 0; i < elements.Count;i++)
				{
					ElementBase eb = elements[i];
					if (eb!=null)
					{
						Elements.Remove(eb.GetSortKey());	
					}
				}
			}
			catch{return;}	
		}
        /// <summary>
        /// Puts all the elements in order by SortKey.  This needs
        /// to be called anytime an elements StartLayer or StartCue
        /// is changed. 
        /// </summary>
        public virtual void ReIndexElements()
        {
            // All elements are re-keyed after positions change. Two elements ending up on the same
            // cue and layer make Add throw before Elements is changed.
            ArrayList al = new ArrayList(Elements.Values);
            SortedList rekeyed = new SortedList();
            foreach(ElementBase eb in al)
            {
                rekeyed.Add(eb.GetSortKey(), eb);	
            }
            Elements.Clear();
            foreach (DictionaryEntry de in rekeyed)
                Elements.Add(de.Key, de.Value);
        }

        /// <summary>
        /// Clears the elements and cuedata of this scriptfile
        /// </summary>
        public virtual void Clear()
        {
            Elements.Clear();
            CueDatas.Clear();
            Name = string.Empty;
        }


        /// <summary>
        /// Move an entire collection of Elements Simontaniously.
        /// </summary>
        /// <param name="elements">Collection to move</param>
        /// <param name="deltaX">change in cue from original position</param>
        /// <param name="deltaY">change in layer from original position</param>
        public virtual void MoveElements(ElementBaseCollection elements, int deltaX, int deltaY)
        {
            foreach (ElementBase eb in elements)
            {
                if (eb.StartCue + deltaX >= 0 &&
                    eb.StartLayer + deltaY >= 0)
                {
                    // The bounds check uses int arithmetic, but the ushort add wraps; a negative
                    // delta works through that wrap.
                    eb.StartCue += (ushort)deltaX;
                    eb.StartLayer += (ushort)deltaY;
                }
            }
            ReIndexElements();
        }
        /// <summary>
        /// Move an entire collection of Elements Simontaniously.
        /// </summary>
        /// <param name="deltaX">change in cue from original position</param>
        /// <param name="deltaY">change in layer from original position</param>
        /// <param name="list">indexes of elements to move</param>
        public virtual void MoveElements(int deltaX, int deltaY, int[] list)
        {
            int cnt = list.Length;
            for (int i = 0; i < cnt; i++)
            {
                ElementBase eb = GetElementAt(list[i]);
                if (eb != null)
                {
                    int newStartCue = eb.StartCue + deltaX;
                    int newStartLayer = eb.StartLayer + deltaY;

                    // No bounds check here. Indexes refer to positions before the move, and the
                    // re-index runs only after all elements have moved.
                    eb.StartCue = (ushort)newStartCue;
                    eb.StartLayer = (ushort)newStartLayer;
                }
            }
            ReIndexElements();
        }
        /// <summary>
        /// Moves an element to a new cue/layer (absolutely)
        /// </summary>
        /// <param name="startCue">original cue</param>
        /// <param name="startLayer">original layer</param>
        /// <param name="newCue">new cue</param>
        /// <param name="newLayer">new layer.</param>
        public virtual void MoveElement(int startCue, int startLayer, int newCue, int newLayer)
        {
            if (newCue < 0 || newLayer < 0)
                return;
            ElementBase eb = GetElement(startCue, startLayer);
            if (eb != null)
            {
                ulong SortKey = eb.GetSortKey();
                // The old key is removed before the position changes, because the key is derived
                // from StartCue and StartLayer. Any element already at the destination is
                // overwritten.
                Elements.Remove(SortKey);
                eb.StartCue = (ushort)newCue;
                eb.StartLayer = (ushort)newLayer;
                SortKey = eb.GetSortKey();
                if (Elements.Contains(SortKey))
                    Elements.Remove(SortKey);
                Elements.Add(SortKey, eb);
            }
        }

        /// <summary>
        /// Gets a list of all of the elements on a given layer.
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        public virtual ArrayList GetElementsOnLayer(int layer)
        {
            ArrayList al = new ArrayList();
            int etEndsOn;
            foreach (ElementBase eb in Elements.Values)
            {
                etEndsOn = eb.StartLayer + eb.NumLayers;
                if ((layer >= eb.StartLayer) && (layer < etEndsOn) && (!al.Contains(eb)))
                {
                    al.Add(eb);
                }
            }
            return al;
        }

        /// <summary>
        /// Gets the name of a cue, or returns an empty string.
        /// </summary>
        /// <param name="cue">Cue in the script to look up.</param>
        /// <returns></returns>
        public virtual string GetCueName(int cue)
        {
            if (CueDatas.ContainsKey(cue))
            {
                return ((CueData) CueDatas[cue]).Name;
            }
            return string.Empty;
        }

        public virtual string GetCueDesc(int cue)
        {
            if (CueDatas.ContainsKey(cue))
            {
                return ((CueData) CueDatas[cue]).Description;
            }
            return string.Empty;
        }
        /// <summary>
        /// Sets the Cue name for a Cue.
        /// </summary>
        /// <param name="cue">Cue to set</param>
        /// <param name="name">Name for this cue</param>
        /// <param name="desc">Description for this cue</param>
        public virtual void SetCueNameDesc(int cue, string name, string desc)
        {
            if (!CueDatas.ContainsKey(cue))
            {
                CueData cd = AddCueData(cue);
                cd.Name = name;
                cd.Description = desc;
            }
            if (CueDatas.ContainsKey(cue))
            {
                ((CueData) CueDatas[cue]).Description = desc;
                ((CueData) CueDatas[cue]).Name = name;
            }
        }

        /// <summary>
        /// Sets the CueData for a certain cue. Overwrites any existing cuedata for this cue
        /// </summary>
        /// <param name="cue"> Cue to add</param>
        public virtual CueData AddCueData(int cue, CueData cd)
        {
            if (CueDatas.ContainsKey(cue))
            {
                CueDatas.Remove(cue);
            }
            cd.ID = cue;
            CueDatas.Add(cue,cd);
			return cd;
        }		

        /// <summary>
        /// Creates a cuedata, and enters it in the sorted list. 
        /// </summary>
        /// <param name="cue">Cue to add</param>
        /// <returns></returns>
        public virtual CueData AddCueData(int cue)
        {
            if (CueDatas.ContainsKey(cue))
            {
                CueDatas.Remove(cue);
            }
            CueDatas.Add(cue,new CueData(cue, "", ""));
            return  (CueData) CueDatas[cue];
        }

        /// <summary>
        /// Gets the CueData for a specific cue.
        /// </summary>
        /// <param name="cue">The cue</param>
        /// <returns>CueData for the cue, null if no cuedata.</returns>
        public virtual CueData GetCueData(int cue)
        {
            if (CueDatas.ContainsKey(cue))
            {
                return (CueData) CueDatas[cue];
            }
            return null;
        }

        /// <summary>
        /// Inserts a cue into this script file.  Everything after cue will be
        /// moved one cue to the right.  Elements will make themselves longer IF 
        /// they intersect with the cue. 
        /// </summary>
        /// <param name="cue">Cue to insert</param>
        public virtual void InsertCue(int cue)
        {
            Stack beforeStack = new Stack();
            Stack onStack = new Stack();
            //Move elements who exist after cue
            //Find elements on cue.  
            foreach(ElementBase eb in Elements.Values)
            {
                if (eb.StartCue >= cue)
                    beforeStack.Push(eb);
                else if (eb.StartCue + eb.NumCues > cue)
                    onStack.Push(eb);
            }
            while (beforeStack.Count > 0)
			{
				ElementBase eb2 = (ElementBase)beforeStack.Pop();
                ulong sortKey = eb2.GetSortKey();
                MoveElement(eb2.StartCue, eb2.StartLayer, eb2.StartCue + 1, eb2.StartLayer);
            }
            while (onStack.Count > 0)
            {
                ElementBase eb2 = (ElementBase)onStack.Pop();
                // Elements that span the cue grow by one cue at their relative offset instead of
                // moving.
                eb2.InsertCue(cue - eb2.StartCue + 1, 1);
            }
            beforeStack.Clear();
            foreach (int _cue in CueDatas.Keys)
            {
                if (_cue >= cue)
                    beforeStack.Push(_cue);
            }
            // CueData is shifted from the highest cue downward, so no entry is overwritten. A
            // blank CueData then fills the inserted cue.
            while (beforeStack.Count > 0)
            {
                int _cue = (int)beforeStack.Pop();
                MoveCueData(_cue, _cue + 1);
            }
            AddCueData(cue, new CueData());
        }

        /// <summary>
        /// Deletes a cue and moves everything after one cue to the left.
        /// </summary>
        /// <param name="cue">The cue to delete</param>
        public virtual void DeleteCue(int cue)
        {
            if (CueDatas.ContainsKey(cue))
            {
                CueDatas.Remove(cue);
            }
            ArrayList al = new ArrayList();
            Stack s = new Stack();
            //Find elements after cue.
            foreach(ElementBase eb in Elements.Values)
            {
                if (eb.StartCue == cue)
                    s.Push(eb.GetSortKey());
                else if (eb.StartCue > cue)
                    al.Add(eb);
                else if (eb.StartCue + eb.NumCues > cue)
                {
                    // A spanning element of 2 cues or fewer is deleted rather than shortened, so
                    // no element is left under the 2-cue minimum.
                    if (eb.NumCues <= 2)
                        s.Push(eb.GetSortKey());
                    else
                    {
                        eb.RemoveCue(cue - eb.StartCue + 1, 1);
                    }
                }
            }
            while (s.Count > 0)
                RemoveElement((ulong)s.Pop());

            // Moving left runs in ascending key order, and elements at the deleted cue were
            // already removed, so each destination is free.
            foreach (ElementBase eb in al)
            {
                MoveElement(eb.StartCue, eb.StartLayer, eb.StartCue - 1, eb.StartLayer);
            }
            al.Clear();
            foreach (int _cue in CueDatas.Keys)
            {
                if (_cue >= cue)
                    al.Add(_cue);
            }

            // Ascending order: cue+1 moves into the removed slot first, and each later entry moves
            // into the space just freed.
            foreach (int _cue in al)
            {
                MoveCueData(_cue, _cue - 1);
            }
        }
        /// <summary>
        /// Moves cue data from one cue to another.  If there is a CueData object
        /// in the new destination, it is overwritten.  This is used to move cuedata
        /// when a cue is inserted or removed from a script file.
        /// </summary>
        /// <param name="cue">Cue to move</param>
        /// <param name="destCue">Cue to move to</param>
        public virtual void MoveCueData(int cue, int destCue)
        {
            CueData cd = GetCueData(cue);
            if (cd != null)
            {
                CueDatas.Remove(cue);
                cd.ID = destCue;
                CueDatas.Add(destCue, cd);
            }
        }

        /// <summary>
        /// Finds the last cue used by any element or cue data.
        /// </summary>
        /// <returns>A cue</returns>
        public virtual ushort LastCue()
        {
            if (Elements.Count == 0)
                return 0;
            int maxEnd =0;
            foreach(ElementBase eb in Elements.Values)
            {
                if (eb.StartCue+eb.NumCues > maxEnd)
                    maxEnd = eb.StartCue + eb.NumCues;
            }
			if (CueDatas.Count > 0)
			{
				// CueDatas is sorted, so its last key is the highest cue that has data. Cue data
				// is only counted when at least one element exists.
				int lastCueData = (int) CueDatas.GetKey(CueDatas.Count - 1); 
				if (lastCueData > maxEnd)
					   maxEnd = lastCueData;
			}
			return (ushort) maxEnd;
        }

        /// <summary>
        /// This function is used when inserting a cue into the middle of the script file.
        /// It will take all of the elements on the cue being copied, and add new keyframes in
        /// a cue if key frame doesn't already exist.
        /// </summary>
        /// <param name="cue">cue being inserted</param>
        public virtual void AddKeyFramesAtCue(int cue)
        {
            ArrayList alEle = GetElementsIntersectingCue(cue);
            if (alEle == null || alEle.Count == 0)
                return;
					
            foreach (ElementBase eb in alEle)
            {
                int cueOffset = cue-eb.StartCue+1;
				if (eb.Type != ElementType.InputArray&&!eb.KeyFrames.ContainsKey(cueOffset))
                {
                    int kfIndex = eb.GetDrivingKeyFrameIndex(eb.StartLayer, cue);
                    	
                    if (kfIndex != -1)
                    {
                        KeyFrame kf = eb.GetKeyFrame(kfIndex);
                        if (kf != null)
                            eb.AddKeyFrame(cueOffset, new KeyFrame(kf));
                    }
                }
            }	
        }

		/// <summary>
		/// Creates a new ScriptFile object that duplicates it's contents.
		/// </summary>
		/// <returns>The object copy</returns>
		public virtual object Clone()
		{
             ScriptFile sf = new ScriptFile();
			sf.CopyFrom(this);
			return sf;
		}

		/// <summary>
		/// Copies another ScriptFile object's contents.
		/// </summary>
		/// <param name="script">ScriptFile to copy</param>
		public virtual void CopyFrom(ScriptFile script)
		{
			CueDatas.Clear();
			Elements.Clear();
			// CueData and elements are cloned, so editing the copy does not change the source
			// script.
			foreach(int key in script.CueDatas.Keys)
				CueDatas.Add(key,((CueData) script.CueDatas[key]).Clone());
			foreach (ElementBase eb in script.Elements.Values)
			{
				Elements.Add(eb.GetSortKey(),eb.Clone());
			}	
			Name = script.Name;
			ID = script.ID;
            Revision = script.Revision;
            Absolute = script.Absolute;
			this.clockSourceID = script.clockSourceID;
		}

        /// <summary>
        /// Creates a demo scriptfile using count elements, used in testing.
        /// </summary>
        /// <param name="count">Number of elements to create</param>
		public virtual void CreateDemoElements(int count)
		{	    
			Elements.Clear();
			CueDatas.Clear();
            for (int i = 0; i < count; i++ )
            {
                ElementSource eD = (ElementSource) AddElement(ElementType.Source,i,i+2);
                eD.AddKeyFrame(0, new KeyFrame());
                eD.AddSource(0,"Source " + (i+1).ToString());
                CueData cedata = new CueData(i,"Cue " + (i+1).ToString(),string.Empty);
                AddCueData(i,cedata);
            }
		}

		/// <summary>
		/// Gets the last cue used by an element that is not on the first layer.
		/// </summary>
		public virtual int LastCueInShow()
		{
			int retVal = 0;
			for (int x = 0; x < ElementCount; x++)
			{
				ElementBase eb = GetElementAt(x);
				// Elements on layer 0 do not extend the show length.
				if (eb.StartLayer != 0 && eb.StartCue + (eb.NumCues) > retVal) 
					retVal = eb.StartCue + (eb.NumCues);
			} 
			return retVal;
		}
        /// <summary>
        /// Build a collection of the elements thumbnail names.
        /// </summary>
        /// <returns></returns>
		public System.Collections.ArrayList GetThumbNames()
		{
			System.Collections.ArrayList names = new ArrayList();
			foreach (ElementBase el in Elements.Values)
			{
				if (el.ThumbNail != null && el.ThumbNail != string.Empty)
				{
					names.Add(el.ThumbNail);
				}
			}
			return names;
		}

        public void ClearAllEventHandlers()
        {
            foreach (ElementBase el in Elements.Values)
            {
            }
        }

        /// <summary>
        /// Replaces the use of the specified source.  This is used when a source is edited.
        /// </summary>
        /// <param name="origName">The name of the source to replace.</param>
        /// <param name="source">The source to use instead.</param>
        public void EditSource(string origName, Source source)
        {
            // replace source reference in all ElementSources
            foreach (ElementBase eb in Elements.Values)
            {
                if (eb is ElementSource)
                {
                    ElementSource es = (ElementSource)eb;
                    if (es.Source == origName)
                    {
                        es.Source = source.Name;
                        es.ThumbNail = source.Thumbnail;
                    }
                }
                SourceNameSortedList srcs = eb.Sources;
                int numsrcs = srcs == null ? 0 : srcs.Count;
                if (numsrcs > 0)
                {
                    for (int x = 0; x < numsrcs; x++)
                    {
                        // Source names are also replaced inside each element's Sources list, not
                        // only in the ElementSource's main source.
                        if (srcs.GetByIndex(x) == origName)
                            srcs.SetByIndex(x, source.Name);
                    }
                }
            }
        }
        public void TestValid(SystemMgr sys)
        {
            for (int x = 0; x < Elements.Count; x++)
            {
                ElementBase eb = Elements.GetByIndex(x) as ElementBase;
                eb.Valid = eb.IsValid(sys);
            }
			TestCueDataCount();
        }
		public bool TestCueDataCount()
		{
			int lastCue = 0;
			foreach(ElementBase  eb in Elements.Values)
			{
				int newEnd = eb.StartCue + eb.NumCues;
				if (newEnd > lastCue)
					lastCue = newEnd;
			}
			bool valid = true;
			// Adds empty CueData for every cue up to the last element end that has none. Returns
			// false if any had to be added.
			for (int x = 0; x < lastCue; x++)
			{
				if (!this.CueDatas.ContainsKey(x))
				{
					this.AddCueData(x);
					valid = false;
				}
			}
			return valid;
		}
        /// <summary>
        /// Checks to see if this script uses a particular source
        /// </summary>
        /// <param name="name">name of the source we're looking for</param>
        /// <returns>true if element was found</returns>
        public bool UsesSource(string name)
        {
            foreach (ElementBase el in Elements.Values)
            {
                if (el is ElementSource)
                {
                   ElementSource es = el as ElementSource;
                    if (es != null && es.Source == name)
                        return true;
                }
            }
            return false;
        }

        public List<int> GetLayersInScript(SystemMgr sys)
        {
            List<int> retVal = new List<int>();
            for (int x=0; x<Elements.Count;x++)
            {
                ElementBase e = (ElementBase)Elements.GetByIndex(x);
                for (int l=0; l<e.NumLayers;l++)
                {
                    int lat = e.StartLayer + l;
                    // Layers 0 and 1 are never reported as used by the script.
                    if (lat >= 2)               //always exclude syscols and still
                    {
                        if (!retVal.Contains(lat))
                            retVal.Add(lat);
                    }

                }
            }
            return retVal;
        }

        /// <summary>
        /// run the script file at the given cue.  
        /// </summary>
        public void Run(SystemMgr sys, int cue, bool enableTriggers = true)
        {
            CueData scriptData = GetCueData(cue);
            CueData lastScriptData = GetCueData(cue - 1);
            if (scriptData != null)
            {
                if (scriptData.FunctionKeyIDs != null)
                {
                    // Proccess Simple Automation Notes
                    foreach (int fID in scriptData.FunctionKeyIDs)
                    {
                        FunctionKey fk = sys.GetFunctionKey(fID);
                        if (fk != null)
                            sys.ExecuteFunctionKey(fk.ID, FunctionKeyArgs.Empty);
                    }
                }
            }

            if (scriptData != null &&
                scriptData.PlayItems != null && 
                scriptData.PlayItems.Count > 0)
            {
                SortedList<int,PlayItemCommand> playItemCmds = scriptData.PlayItems;

                // PlayItem commands are grouped by command type in enum order. Each HAL call then
                // gets every item sharing that command at once.
                foreach ( PlayItemCommand cmd in Enum.GetValues(typeof(PlayItemCommand)) )
                {
                    List<PlayItem> playItems = new List<PlayItem>();

                    foreach (int plyID in playItemCmds.Keys)
                    {
                        if (playItemCmds[plyID] == cmd)
                        {
                            PlayItem ply = sys.GetPlayItem(plyID);
                            if (ply != null)
                            {
                                playItems.Add(ply);
                            }
                        }
                    }
                    if (playItems.Count == 0) //skip out if didn't find any
                        continue;

                    switch (cmd)
                    {
                        case PlayItemCommand.Cue:
                            sys.MachineHAL.Cue(playItems.ToArray());
                            break;
                        case PlayItemCommand.Play:
                            sys.MachineHAL.Play(playItems.ToArray());
                            break;
                        case PlayItemCommand.Stop:
                            sys.MachineHAL.Stop(playItems.ToArray());
                            break;
           
                    }
                }
            }

            // NextCueToRun is set before the trigger handling, because ClockUpdate reads the
            // trigger from NextCueToRun-1, which is this cue.
            NextCueToRun = cue + 1;

            // cue-1 is the cue that just finished timing. If it was WaitX and the script is still
            // running, the elapsed countdown is written back into it as a fixed Wait.
            ResolveWaitXTimeIfNeeded(sys, cue - 1);

            // started by wait or time commands, update coundown time before cue commands are issued
            if (scriptData != null && scriptData.TriggerType != CueTrigger.None && enableTriggers == true)
            {
                if (scriptData.TriggerType == CueTrigger.Wait)
                {
                    frameCountDown = scriptData.TriggerTime.GetFrames(sys.VIFieldRate);
                    sys.ScriptManager.AddRunningScript(this);
                } else if (scriptData.TriggerType == CueTrigger.WaitX)
                {
                    frameCountDown = 0;
                    sys.ScriptManager.AddRunningScript(this);
                } else if (scriptData.TriggerType == CueTrigger.Time)
                {
                    // -1 is used when the machine time for clockSourceID is not available;
                    // ClockUpdate fills in the real value later.
                    frameCountDown = -1;
                    sys.ScriptManager.AddRunningScript(this);
                    if (sys != null && sys.MachineHAL != null)
                    {
                        TimeCode machineTime = sys.MachineHAL.GetMachineTime(this.clockSourceID);
						if ( machineTime != null )
						{
							// Example: a trigger at frame 1000 with the machine at frame 900 gives
							// 100. A trigger that is already past gives a negative value.
							int framesToStart = scriptData.TriggerTime.GetTotalFrames() - machineTime.GetTotalFrames();
							frameCountDown = framesToStart;
						}
                    }
                } else if (scriptData.TriggerType == CueTrigger.TimeOfDay)
                {
                    TimeCode framesToStart = scriptData.TriggerTime - 
                        new TimeCode(sys.VIFieldRate, System.DateTime.Now);

                    // A time of day that has already passed is clamped to 1 frame, so the cue
                    // fires on the next frame instead of waiting.
                    frameCountDown = Math.Max(1, framesToStart.GetFrames());

                    sys.ScriptManager.AddRunningScript(this);
                }
            }
            else if (scriptData != null && scriptData.TriggerType == CueTrigger.None && sys.ScriptManager.IsScriptRunning(this))
            {
                sys.ScriptManager.RemoveRunningScript(this);
            }
            else if (scriptData == null && sys.ScriptManager.IsScriptRunning(this))
            {
                sys.ScriptManager.RemoveRunningScript(this);
            }

            this.lastTriggerType = scriptData == null ? CueTrigger.None : scriptData.TriggerType;

            // The stage-two list is cleared under its lock before layers are driven, so a worker
            // still running from the previous cue sees an empty list and stops instead of firing
            // elements staged for an earlier cue.
            lock (this.stageTwoSyncRoot)
            {
                this.stageTwoLayerElements.Clear();
            }

            // we need to know what layers are in use by this script
            SortedList layersChanged = new SortedList();
            List<int> script_UsedLayers = this.GetLayersInScript(sys);
            List<int> slaveLayers = new List<int>();
            SortedList<int, ElementBase> slaveLayerList = new SortedList<int, Vista.SystemManager.ElementBase>();

            foreach (LayerBase l in sys.HAL.Layers)
            {
                if (l.IsBackground)
                    continue;

                // The element on cue+1 is also looked at, so a layer that is empty now but starts
                // an element on the next cue is still prepared. eb takes priority when both exist.
                ElementBase eb = GetElementIntersecting(cue, l.LayerID);
                ElementBase ebOld = GetElementIntersecting(cue - 1, l.LayerID);
                ElementBase ebNew = GetElementIntersecting(cue + 1, l.LayerID);


                if (eb != null) //new script has an element on this later for this cue
                {
                    layersChanged.Add(l.LayerID, eb);
                    processSlaveLayerList(eb, slaveLayers);
                }
                else if (ebNew != null)
                {
                    layersChanged.Add(l.LayerID, ebNew);
                    processSlaveLayerList(ebNew, slaveLayers);
                }
            }


            // A layer that carries its own element on this cue stays in layersChanged and is no
            // longer treated as a slave of another element.
            foreach (int l in layersChanged.Keys)
            {
                if (slaveLayers.Contains(l))
                {
                    slaveLayers.Remove(l);
                }
            }


            foreach (LayerBase l in sys.HAL.Layers)
            {
                if(l.IsBackground)
                    continue;

                // Slave layers of elements on other layers are not driven directly. Their script
                // state is reset so the master element's layer owns the output.
                if (slaveLayers.Contains(l.LayerID))
                {
                    l.LastScript = -1;
                    l.LastCueOffset = -1;
                    l.LastElement = null;
                    continue;
                }

                if (slaveLayerList.ContainsKey(l.LayerID))
                {

                    ElementBase slaveEl = slaveLayerList[l.LayerID];

                    l.LastScript = ID;
                    l.LastCueOffset = cue - slaveEl.StartCue + 1;
                    l.LastElement = slaveEl;

                    continue;
                }

                if (layersChanged.Contains(l.LayerID))
                {
                    ElementBase eb = (ElementBase)layersChanged[l.LayerID];
                    ElementBase ebNext = GetElementIntersecting(cue + 1, l.LayerID);
                    int cueOffset = cue - eb.StartCue + 1;

                    // eb was placed in layersChanged only when non-null, so this test always
                    // passes and the ebNext branch below never runs; cueOffset above is computed
                    // from eb before this test.
                    if (eb != null)
                    {
                        #region internal layer check
                        // this code is used to shut down control layers when something
                        // if active on an internal route. 
                        if (eb is ElementSource)
                        {
                            Source src = sys.GetSource(((ElementSource)eb).Source);

                            // check to see if this source is internal hue and run test
                            if (src != null && src.InputConfigID != -1)
                            {
                                InputConfig ic = sys.GetInputConfig(src.InputConfigID);
                                if (ic != null)
                                {
                                    // A left-eye stereo input claims the layer to its right. That
                                    // layer is recorded in slaveLayerList so a later pass of this
                                    // loop marks it with this script, this element and the
                                    // matching cue offset, instead of clearing it.
                                    if (ic.StereoMode == InputStereoMode.ActiveLeft || ic.StereoMode == InputStereoMode.PassiveLeft)
                                    {
                                        int layerRight = l.LayerID + 1;
                                        if (!slaveLayerList.ContainsKey(layerRight))
                                            slaveLayerList.Add(layerRight, eb);
                                    }
                                }

                                // check to see if the layers InputConfig is internal hue and run test as above
                                ic = sys.GetInputConfigFromLayer(l);
                                if (ic != null)
                                {
                                    // When this layer carries a right-eye input, a left-eye
                                    // control layer to its left that this cue does not drive is
                                    // taken down. It mixes off over 60 when fully scaled and
                                    // visible, and is made transparent otherwise; either way its
                                    // script state is cleared.
                                    if (ic.StereoMode == InputStereoMode.ActiveRight || ic.StereoMode == InputStereoMode.PassiveRight)
                                    {
                                        int layerLeft = l.LayerID - 1;
                                        if (!layersChanged.Contains(layerLeft))
                                        {
                                            LayerBase ctrlLayer = sys.GetLayer(l.ActiveBus, layerLeft);
                                            if (ctrlLayer != null && ctrlLayer.InputConfig != null)
                                            {
                                                InputConfig ctrlConfig = ctrlLayer.InputConfig;
                                                if (ctrlConfig.StereoMode == InputStereoMode.ActiveLeft || ctrlConfig.StereoMode == InputStereoMode.PassiveLeft)
                                                {
                                                    if (ctrlLayer.PixelSpace != null && ctrlLayer.PixelSpace.Scale == 1.0f && ctrlLayer.IsVisible)
                                                    {
                                                        ctrlLayer.MixOff(60);
                                                    }
                                                    else
                                                        ctrlLayer.ApplyTransparency(255);

                                                    ctrlLayer.LastScript = -1;
                                                    ctrlLayer.LastCueOffset = -1;
                                                    ctrlLayer.LastElement = null;
                                                }
                                            }
                                        }
                                    }

                                }
                            }



                        }
                        #endregion

                        // When this is the element's last cue and another element starts on the
                        // next cue, the next element is queued for stage two. It starts only once
                        // this layer has finished mixing off and become invisible.
                        if (ebNext != null && cueOffset == eb.NumCues)
                        {

                            // its the last cue in the element
                            // lets add this next element to the stage test thread

                            lock (this.stageTwoSyncRoot)
                            {
                                this.stageTwoLayerElements.Add(new StageTwoElement(l, ebNext));
                            }

                            l.RunElement(eb, cueOffset, ID);
                        }
                        else
                        {
                            l.RunElement(eb, cueOffset, ID);
                        }
                    }
                    else if (ebNext != null)
                    {
                        l.RunElement(ebNext, 0, ID);
                    }
                }
                else if (script_UsedLayers.Contains(l.LayerID) ||
                        (this.Absolute && !sys.AlwaysRelativeLayers.Contains(l.LayerID)))
                {
                    bool clearLayerState = true;
                    if (l.PixelSpace != null && l.PixelSpace.Scale == 1.0f && l.IsVisible)
                    {
                        // With preview-only scripting, only the preview layer is hidden, and the
                        // program layer's LastScript, LastCueOffset and LastElement are kept.
                        if (sys.PreviewOnlyScriptingEnabled)
                        {
                            // preview only: hide the preview layer instead of mixing off
                            clearLayerState = false;
                            if (l.PreviewLayer != null && l.PreviewLayer.IsVisible)
                                l.PreviewLayer.IsVisible = false;
                        }
                        else
                        {
                            l.MixOff(60);
                        }

                    }
                    else
                        l.ApplyTransparency(255);
                    if (clearLayerState)
                    {
                        l.LastScript = -1;
                        l.LastCueOffset = -1;
                        l.LastElement = null;
                        LayerBase pvwlyr = l.PreviewLayer;
                        if (pvwlyr != null && pvwlyr.IsVisible)
                        {
                            pvwlyr.ApplyTransparency(255);
                            pvwlyr.LastScript = -1;
                            pvwlyr.LastCueOffset = -1;
                            pvwlyr.LastElement = null;
                        }
                    }
                }
            }

            // have stage two elements? Lets run a stage test
            if (stageTwoLayerElements.Count > 0)
            {
                // kick off the stage two process going
                ThreadPool.UnsafeQueueUserWorkItem(new WaitCallback(processStageTwoLayerElements), sys);
            }
        }

        /// <summary>
        /// Run this function on a slave layer list to remove layers which match or are less then
        /// the element start layer. 
        /// </summary>
        /// <param name="element">element need its list of slave layers cleaned up</param>
        /// <param name="slaveLayers">slave layer id list to append to</param>
        private void processSlaveLayerList(ElementBase element,
                                   List<int> slaveLayers)
        {
            #region input checking
            // Slave layers at or below the element's start layer are removed from the element
            // itself, not only left out of the list. The index is not advanced after a removal
            // because the sorted keys shift down.
            if (element == null)
                return;
            if (element.Slaves == null || element.Slaves.Count == 0)
                return;
            #endregion

            int idx = 0;
            while (idx < element.Slaves.Keys.Count)
            {
                int layerID = element.Slaves.Keys[idx];
                if (layerID <= element.StartLayer)
                {
                    element.Slaves.Remove(layerID);
                    continue;
                    // don't increment loop counter cause we just removed an item
                    // and now the list is shorter
                }

                // else move on and add this layer to the slaveLayer list
                idx++;

                if (!slaveLayers.Contains(layerID))
                    slaveLayers.Add(layerID);
            }
        }



        /// <summary>
        /// Run this function each time, to check to see if we need to resolve
        /// any wait_X_time cues. 
        /// </summary>
        public void ResolveWaitXTimeIfNeeded(SystemMgr sys, int cue)
        {
            CueData cd = this.GetCueData(cue);
            if (cd != null && cd.TriggerType == CueTrigger.WaitX && sys.ScriptManager.IsScriptRunning(this))
            {
                // convert wait x time into a regular wait time
                cd.TriggerType = CueTrigger.Wait;
                // frameCountDown is used as an absolute value, since a WaitX countdown that starts
                // at 0 may have gone negative.
                cd.TriggerTime.Set( Math.Abs(this.frameCountDown));
                sys.PerformScriptModified(this.ID, true);
            }
        }
        /// <summary>
        /// Recomputes the Time countdown for the cue last run, and only for the clock this script
        /// follows.
        /// </summary>
        public void ClockUpdate(SystemMgr sys, int clockSourceID, TimeCode time)
        {
            if (this.clockSourceID != clockSourceID)
                return;
            CueData cd = this.GetCueData(NextCueToRun - 1);

            if (cd == null || cd.TriggerType != CueTrigger.Time)
                return;

            long totalFramesToStart = cd.TriggerTime.GetFrames(sys.VIFieldRate);
            long fieldsToTime = time.GetFrames(sys.VIFieldRate);

            //special case, hax to make this work at start
            if (fieldsToTime == 0)
            {
                this.frameCountDown = -1;
                return;
            }

            // Example: a trigger at 500 frames with the clock at 480 leaves 20. A result of 0 or
            // below becomes 1, so a due or overdue cue fires on the next frame.
            int framesLeft = (int)(totalFramesToStart - fieldsToTime);
            if (framesLeft >= 0)
            {
                this.frameCountDown = framesLeft == 0 ? 1 : framesLeft;
                return;
            } else if (framesLeft < 0)
            {
                this.frameCountDown = 1;
                return;
            }
        }

        #region stage two stuff
        

        private object stageTwoSyncRoot = new object();
        private List<ScriptFile.StageTwoElement> stageTwoLayerElements = new List<StageTwoElement>();

        [Serializable]
        protected class StageTwoElement
        {
            public LayerBase Layer;
            public ElementBase Element;

            public int LayerID
            {
                get
                {
                    return this.Layer == null ? -1 : this.Layer.LayerID;
                }
            }

            public StageTwoElement()
            {
            }

            public StageTwoElement(LayerBase layer, ElementBase element)
            {
                this.Layer = layer;
                this.Element = element;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and polls until every staged entry is dropped. An entry is
        /// dropped when its layer is gone or no longer shows this script, or once the layer is
        /// invisible, not running an effect and not mixing; at that point the next element is
        /// started at offset 0.
        /// </summary>
        private void processStageTwoLayerElements(object sys)
        {
            // loop through all elements
            while (stageTwoLayerElements.Count > 0)
            {

                lock (this.stageTwoSyncRoot)
                {
                    int i = 0;
                    while (i < this.stageTwoLayerElements.Count)
                    {
                        StageTwoElement layerElement = stageTwoLayerElements[i];

                        LayerBase layer = layerElement.Layer;
                        bool drop = false;

                        if (layer == null || layer.LastScript != this.ID)
                        {
                            drop = true;
                        }
                        else
                            if (!layer.IsVisible && !layer.EffectRunning && !layer.IsMixing)
                        {
                            //run next command!
                            layer.RunElement(layerElement.Element, 0, this.ID);
                            drop = true;
                        }

                        // get rid of the finished one
                        if (drop)
                        {
                            this.stageTwoLayerElements.RemoveAt(i);
                        }
                        else
                            i++;
                    }
                }      
                
                // only check every 33.33ms
                Thread.Sleep(33);
            }
        }

        #endregion
    }

}
