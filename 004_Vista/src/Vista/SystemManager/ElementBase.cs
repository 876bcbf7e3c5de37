using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Runtime.Serialization;
using Vista.SystemManager.Net;

namespace Vista.SystemManager
{
    /// <summary>
    /// One block of a script: the content shown on StartLayer (and NumLayers - 1 more layers for
    /// an array or a mixer) over NumCues cues from StartCue.
    /// Cue offsets count from the cue before the element: offset 0 is that cue, when the layer
    /// is made ready out of view; offset 1 is the element's first cue, when it comes on; each
    /// later offset moves it on to the key frame and source that drive that offset; offset
    /// NumCues is its last cue, when it goes off.
    /// KeyFrames and Sources are keyed by cue offset; a cue without an entry keeps the one of the
    /// closest earlier offset (the driving entry). Slaves are other layers that follow the start
    /// layer, each moved by its own offset and able to show other content.
    /// </summary>
    [Serializable]
    public abstract class ElementBase : ICloneable
    {
        #region Members

        public ElementType Type = ElementType.None;
        public string Name = string.Empty;
        public ushort StartCue;
        public ushort StartLayer;
        public ushort NumCues = 2;
        public ushort NumLayers = 1;
        public int PixelSpaceID;
        public string ThumbNail = string.Empty;
        /// <summary>A disabled element keeps its place in the script but does nothing when run.</summary>
        public bool Disabled;

        /// <summary>Effect run when the element comes on, -1 for none.</summary>
        public int OnEffectID = -1;
        /// <summary>Effect run when the element goes off, -1 for none.</summary>
        public int OffEffectID = -1;
        /// <summary>Built-in slide transition to come on with; None uses OnEffectID instead.</summary>
        public SlideTransitionType OnEffectType = SlideTransitionType.None;
        /// <summary>Built-in slide transition to go off with; None uses OffEffectID instead.</summary>
        public SlideTransitionType OffEffectType = SlideTransitionType.None;
        /// <summary>Fields the mix on takes.</summary>
        public int MixOnRate = 60;
        /// <summary>Fields the mix off takes.</summary>
        public int MixOffRate = 60;
        /// <summary>
        /// Keeps this element's own mix rates when the frame's global element settings are on.
        /// </summary>
        public bool OverrideGlobalSettings;

        [RegularXmlArray(typeof(KeyFrame), KeyType = typeof(int))]
        public KeyFrameSortedList KeyFrames = new KeyFrameSortedList();

        [RegularXmlArray(typeof(string), KeyType = typeof(int))]
        public SourceNameSortedList Sources = new SourceNameSortedList();

        /// <summary>
        /// The content of each entry of Sources (a cue, or a layer of an input array) under the
        /// same key: each names a source.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SortedList<int, ContentData> Contents
        {
            get
            {
                SortedList<int, ContentData> contents = new SortedList<int, ContentData>();
                foreach (DictionaryEntry entry in (SortedList)Sources)
                    contents.Add((int)entry.Key, new ContentData() { Name = (string)entry.Value, Type = ContentType.Source });
                return contents;
            }
        }

        [RegularXmlArray(typeof(SlaveLayerConfig), KeyType = typeof(int))]
        public SortedList<int, SlaveLayerConfig> Slaves = new SortedList<int, SlaveLayerConfig>();

        /// <summary>
        /// Whether the element could run when its script was last checked (see ScriptFile.TestValid).
        /// </summary>
        [NonSerialized]
        public bool Valid = true;

        /// <summary>The system manager of the last run, for the helpers that run later.</summary>
        [NonSerialized]
        protected SystemMgr sys;

        #endregion

        #region Construction

        protected ElementBase(ElementType type)
        {
            Type = type;
        }

        #endregion

        #region Copy, compare

        public abstract object Clone();

        /// <summary>
        /// The mix rates the element runs with: the frame's global element rates while they are
        /// enabled and the element does not override them, else its own.
        /// </summary>
        private int mixOnRate(SystemMgr sys)
        {
            SystemConfigFile config = sys == null ? null : sys.ConfigFile;
            return config != null && config.EnableElementsGlobalSettings && !OverrideGlobalSettings ? config.ElementsGlobalMixOnRate : MixOnRate;
        }

        private int mixOffRate(SystemMgr sys)
        {
            SystemConfigFile config = sys == null ? null : sys.ConfigFile;
            return config != null && config.EnableElementsGlobalSettings && !OverrideGlobalSettings ? config.ElementsGlobalMixOffRate : MixOffRate;
        }

        /// <summary>Takes every value of e; the key frames, sources and slaves are copied.</summary>
        public virtual void CopyFrom(ElementBase e)
        {
            if (e == null)
            {
                return;
            }
            Type = e.Type;
            Name = e.Name;
            StartCue = e.StartCue;
            StartLayer = e.StartLayer;
            NumCues = e.NumCues;
            NumLayers = e.NumLayers;
            PixelSpaceID = e.PixelSpaceID;
            ThumbNail = e.ThumbNail;
            Disabled = e.Disabled;
            OnEffectID = e.OnEffectID;
            OffEffectID = e.OffEffectID;
            OnEffectType = e.OnEffectType;
            OffEffectType = e.OffEffectType;
            MixOnRate = e.MixOnRate;
            MixOffRate = e.MixOffRate;
            OverrideGlobalSettings = e.OverrideGlobalSettings;
            Valid = e.Valid;

            KeyFrames.Clear();
            foreach (DictionaryEntry entry in (SortedList)e.KeyFrames)
            {
                KeyFrames.Add((int)entry.Key, (KeyFrame)entry.Value);
            }

            Sources.Clear();
            foreach (DictionaryEntry entry in (SortedList)e.Sources)
            {
                Sources.Add((int)entry.Key, (string)entry.Value);
            }

            Slaves = new SortedList<int, SlaveLayerConfig>();
            if (e.Slaves != null)
            {
                foreach (KeyValuePair<int, SlaveLayerConfig> slave in e.Slaves)
                {
                    Slaves.Add(slave.Key, slave.Value == null ? null : new SlaveLayerConfig(slave.Value));
                }
            }
        }

        public override bool Equals(object obj)
        {
            ElementBase e = obj as ElementBase;
            if (e == null)
            {
                return false;
            }
            if (e.Type != Type || e.Name != Name || e.StartCue != StartCue || e.StartLayer != StartLayer ||
                e.NumCues != NumCues || e.NumLayers != NumLayers || e.PixelSpaceID != PixelSpaceID ||
                e.ThumbNail != ThumbNail || e.Disabled != Disabled ||
                e.OnEffectID != OnEffectID || e.OffEffectID != OffEffectID ||
                e.OnEffectType != OnEffectType || e.OffEffectType != OffEffectType ||
                e.MixOnRate != MixOnRate || e.MixOffRate != MixOffRate ||
                e.OverrideGlobalSettings != OverrideGlobalSettings)
            {
                return false;
            }

            if (e.KeyFrames.Count != KeyFrames.Count || e.Sources.Count != Sources.Count)
            {
                return false;
            }
            for (int i = 0; i < KeyFrames.Count; i++)
            {
                if (!Equals(KeyFrames.GetKey(i), e.KeyFrames.GetKey(i)) ||
                    !Equals(KeyFrames.GetByIndex(i), e.KeyFrames.GetByIndex(i)))
                {
                    return false;
                }
            }
            for (int i = 0; i < Sources.Count; i++)
            {
                if (!Equals(Sources.GetKey(i), e.Sources.GetKey(i)) ||
                    Sources.GetByIndex(i) != e.Sources.GetByIndex(i))
                {
                    return false;
                }
            }

            int slaveCount = Slaves == null ? 0 : Slaves.Count;
            int otherSlaveCount = e.Slaves == null ? 0 : e.Slaves.Count;
            if (slaveCount != otherSlaveCount)
            {
                return false;
            }
            if (slaveCount > 0)
            {
                foreach (KeyValuePair<int, SlaveLayerConfig> slave in Slaves)
                {
                    SlaveLayerConfig other;
                    if (!e.Slaves.TryGetValue(slave.Key, out other) || !Equals(slave.Value, other))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return (int)GetSortKey() ^ ((int)Type << 24);
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? Type.ToString() : Name;
        }

        /// <summary>The key the element is kept under in ScriptFile.Elements.</summary>
        public ulong GetSortKey()
        {
            return ScriptFile.GetSortKey(StartLayer, StartCue);
        }

        #endregion

        #region Key frames and sources

        public void AddKeyFrame(int cueOffset, KeyFrame keyFrame)
        {
            KeyFrames.Add(cueOffset, keyFrame);
        }

        public void AddSource(int cueOffset, string source)
        {
            Sources.Add(cueOffset, source);
        }

        /// <summary>The key frame stored under the offset (or index), null when there is none.</summary>
        public KeyFrame GetKeyFrame(int cueOffset)
        {
            return KeyFrames[cueOffset];
        }

        /// <summary>
        /// The offset of the key frame that drives an absolute cue of the script: the closest one
        /// at or before the cue. For an input array, whose key frames are kept per layer, the
        /// layer's own entry. -1 when there is none.
        /// </summary>
        public int GetDrivingKeyFrameIndex(int layer, int cue)
        {
            if (Type == ElementType.InputArray)
            {
                int index = layer - StartLayer;
                return KeyFrames.ContainsKey(index) ? index : -1;
            }
            return getDrivingIndex(KeyFrames, cue - StartCue + 1);
        }

        /// <summary>The key frame in force at the cue offset, null when there is none.</summary>
        public KeyFrame GetDrivingKeyFrameAtCueOffset(int cueOffset)
        {
            int index = getDrivingIndex(KeyFrames, cueOffset);
            return index < 0 ? null : KeyFrames[index];
        }

        /// <summary>The name of the source in force at the cue offset, null when there is none.</summary>
        public string GetDrivingSourceName(SystemMgr sys, int cueOffset)
        {
            int index = getDrivingIndex(Sources, cueOffset);
            return index < 0 ? null : Sources[index];
        }

        /// <summary>
        /// The name of the source in force at the cue offset. When the element has no entry at or
        /// before the offset its first source is taken, so a mixer that starts on a later entry
        /// still has content.
        /// </summary>
        public string GetDrivingSourceNameAtCueOffset(SystemMgr sys, int cueOffset)
        {
            string name = GetDrivingSourceName(sys, cueOffset);
            if (name == null && Sources.Count > 0)
            {
                name = Sources.GetByIndex(0);
            }
            return name;
        }

        private static int getDrivingIndex(SortedList list, int cueOffset)
        {
            int found = -1;
            for (int i = 0; i < list.Count; i++)
            {
                int key = (int)list.GetKey(i);
                if (key > cueOffset)
                {
                    break;
                }
                found = key;
            }
            return found;
        }

        /// <summary>
        /// Makes room for count cues at the cue offset: the element grows by count cues and the
        /// key frames and sources from the offset on move count cues later.
        /// </summary>
        public virtual void InsertCue(int cueOffset, int count)
        {
            if (count <= 0)
            {
                return;
            }
            NumCues = (ushort)(NumCues + count);
            insertAndMove(KeyFrames, cueOffset, count);
            insertAndMove(Sources, cueOffset, count);
        }

        /// <summary>
        /// Takes count cues out at the cue offset: their key frames and sources go, the later ones
        /// move count cues earlier and the element shrinks, to two cues at least.
        /// </summary>
        public virtual void RemoveCue(int cueOffset, int count)
        {
            if (count <= 0)
            {
                return;
            }
            removeAndMove(KeyFrames, cueOffset, count);
            removeAndMove(Sources, cueOffset, count);
            NumCues = (ushort)Math.Max(2, NumCues - count);
        }

        /// <summary>Moves every entry keyed at or after cueOffset count keys up.</summary>
        protected static void insertAndMove(SortedList list, int cueOffset, int count)
        {
            if (list == null)
            {
                return;
            }
            List<DictionaryEntry> moved = new List<DictionaryEntry>();
            for (int i = list.Count - 1; i >= 0; i--)
            {
                int key = (int)list.GetKey(i);
                if (key < cueOffset)
                {
                    break;
                }
                moved.Add(new DictionaryEntry(key + count, list.GetByIndex(i)));
                list.RemoveAt(i);
            }
            foreach (DictionaryEntry entry in moved)
            {
                list[entry.Key] = entry.Value;
            }
        }

        /// <summary>
        /// Drops the entries keyed from cueOffset to cueOffset + count - 1 and moves the later ones
        /// count keys down.
        /// </summary>
        protected static void removeAndMove(SortedList list, int cueOffset, int count)
        {
            if (list == null)
            {
                return;
            }
            List<DictionaryEntry> moved = new List<DictionaryEntry>();
            for (int i = list.Count - 1; i >= 0; i--)
            {
                int key = (int)list.GetKey(i);
                if (key < cueOffset)
                {
                    break;
                }
                if (key >= cueOffset + count)
                {
                    moved.Add(new DictionaryEntry(key - count, list.GetByIndex(i)));
                }
                list.RemoveAt(i);
            }
            foreach (DictionaryEntry entry in moved)
            {
                list[entry.Key] = entry.Value;
            }
        }

        #endregion

        #region Validity

        /// <summary>Whether the element can run on the system: it needs a key frame.</summary>
        public virtual bool IsValid(SystemMgr sys)
        {
            return KeyFrames.Count > 0;
        }

        /// <summary>Repairs what IsValid finds wrong, where that can be done.</summary>
        public virtual void ForceValid(SystemMgr sys)
        {
            if (KeyFrames.Count == 0)
            {
                KeyFrames.Add(0, new KeyFrame());
            }
        }

        /// <summary>True when no entrance effect is set or the set one exists.</summary>
        protected bool entranceEffectIsValid(SystemMgr sys)
        {
            return OnEffectID < 0 || (sys != null && sys.GetEffect(OnEffectID) != null);
        }

        /// <summary>True when no exit effect is set or the set one exists.</summary>
        protected bool exitEffectIsValid(SystemMgr sys)
        {
            return OffEffectID < 0 || (sys != null && sys.GetEffect(OffEffectID) != null);
        }

        #endregion

        #region Running

        /// <summary>
        /// Whether the layer already shows the element's content for the cue offset: the source
        /// in force at the offset, with no still loaded over it.
        /// </summary>
        protected virtual bool isContentMatched(SystemMgr sys, LayerBase layer, int cueOffset)
        {
            string source = GetDrivingSourceNameAtCueOffset(sys, cueOffset);
            return layer != null && !string.IsNullOrEmpty(source) && layer.CurSource == source &&
                string.IsNullOrEmpty(layer.LoadedStill);
        }

        /// <summary>Puts the element's content for the cue offset on the layer (and its slaves).</summary>
        protected virtual bool loadContent(SystemMgr sys, LayerBase layer, int cueOffset)
        {
            string source = GetDrivingSourceNameAtCueOffset(sys, cueOffset);
            if (sys == null || layer == null || string.IsNullOrEmpty(source))
            {
                return false;
            }
            return sys.SelectSource(source, layer) == SourceSelectionResult.Success;
        }

        /// <summary>Whether a slave layer already shows what the slave should show.</summary>
        protected virtual bool isSlaveContentMatched(SystemMgr sys, LayerBase masterLayer, LayerBase slaveLayer,
            SlaveLayerConfig config, int cueOffset)
        {
            return isContentMatched(sys, slaveLayer, cueOffset);
        }

        /// <summary>
        /// Runs the cue offset on the layer: readies the content out of view on offset 0, brings
        /// it on at offset 1, follows the key frames and sources until the last cue and takes it
        /// off there. Each layer of the element's area calls this; the work is done once, from
        /// the call of the start layer (or any layer when one is given directly by a subclass).
        /// </summary>
        public virtual void Run(SystemMgr sys, LayerBase layer, int scriptID, int cueOffset)
        {
            this.sys = sys;
            if (Disabled || sys == null || layer == null || layer.IsBackground)
            {
                return;
            }

            layer.LastScript = scriptID;
            layer.LastCueOffset = cueOffset;
            layer.LastElement = this;

            KeyFrame keyFrame = GetDrivingKeyFrameAtCueOffset(cueOffset);
            PixelSpace pixelSpace = layer.IsPreviewLayer ? sys.GetPreviewPixelSpace(PixelSpaceID) : sys.GetPixelSpace(PixelSpaceID);

            if (cueOffset <= 0)
            {
                // Ready the layer out of view so the next cue only has to bring it on.
                if (layer.IsVisible && (layer.PixelSpace == null || layer.PixelSpace.Scale == 1f))
                {
                    return;
                }
                layer.ApplyTransparency(255);
                if (pixelSpace != null && layer.PixelSpace != pixelSpace)
                {
                    layer.ApplyPixelSpace(pixelSpace);
                }
                if (!isContentMatched(sys, layer, cueOffset))
                {
                    loadContent(sys, layer, cueOffset);
                }
                if (keyFrame != null)
                {
                    layer.ApplyKeyFrame(keyFrame);
                }
                return;
            }

            if (cueOffset == 1)
            {
                runEntrance(sys, layer, keyFrame, pixelSpace, cueOffset);
                return;
            }

            if (cueOffset < NumCues)
            {
                runChange(sys, layer, cueOffset);
                return;
            }

            runExit(sys, layer, cueOffset);
        }

        private void runEntrance(SystemMgr sys, LayerBase layer, KeyFrame keyFrame, PixelSpace pixelSpace, int cueOffset)
        {
            bool wasShowing = layer.IsVisible && !layer.IsMixingOff;
            bool matched = isContentMatched(sys, layer, cueOffset);

            if (wasShowing && matched && (pixelSpace == null || layer.PixelSpace == pixelSpace))
            {
                // The content is already up: move it where this cue wants it.
                KeyFrame target = KeyFrames[cueOffset] ?? keyFrame;
                if (target != null && !layer.KeyFrame.Equals(target))
                {
                    layer.MorphToKeyFrame(target, target.Duration);
                }
                return;
            }

            if (wasShowing)
            {
                layer.MixOff(mixOffRate(sys));
                waitForMixing(layer);
            }

            if (pixelSpace != null && layer.PixelSpace != pixelSpace)
            {
                layer.ApplyPixelSpace(pixelSpace);
            }
            if (!matched)
            {
                loadContent(sys, layer, cueOffset);
            }

            KeyFrame start = KeyFrames[0] ?? keyFrame;
            if (start != null)
            {
                layer.ApplyKeyFrame(start);
            }
            layer.ApplyBorderSettings(false);

            Effect onEffect = buildEffect(sys, layer, OnEffectType, OnEffectID, cueOffset, mixOnRate(sys), false);
            if (onEffect != null)
            {
                layer.RunEffectOn(onEffect);
            }
            else
            {
                KeyFrame first = KeyFrames[cueOffset];
                if (first != null && start != null && !first.Equals(start))
                {
                    layer.MorphToKeyFrame(first, first.Duration);
                }
            }
            layer.MixOn(mixOnRate(sys));
        }

        private void runChange(SystemMgr sys, LayerBase layer, int cueOffset)
        {
            if (Sources.ContainsKey(cueOffset) && !isContentMatched(sys, layer, cueOffset))
            {
                loadContent(sys, layer, cueOffset);
            }
            KeyFrame target = KeyFrames[cueOffset];
            if (target != null && !layer.KeyFrame.Equals(target))
            {
                layer.MorphToKeyFrame(target, target.Duration);
            }
            if (!layer.IsVisible)
            {
                layer.MixOn(mixOnRate(sys));
            }
        }

        private void runExit(SystemMgr sys, LayerBase layer, int cueOffset)
        {
            KeyFrame finalKeyFrame = KeyFrames[cueOffset];
            if (finalKeyFrame != null && layer.IsVisible)
            {
                layer.MorphToKeyFrame(finalKeyFrame, finalKeyFrame.Duration);
            }
            else
            {
                Effect offEffect = buildEffect(sys, layer, OffEffectType, OffEffectID, cueOffset, mixOffRate(sys), true);
                if (offEffect != null)
                {
                    layer.RunEffectOff(offEffect);
                }
            }
            layer.MixOff(mixOffRate(sys));
        }

        /// <summary>
        /// The effect to come on (or go off) with: the built-in slide transition when one is set,
        /// else the stored effect, else none.
        /// </summary>
        private Effect buildEffect(SystemMgr sys, LayerBase layer, SlideTransitionType type, int effectID, int cueOffset,
            int duration, bool reverse)
        {
            if (type != SlideTransitionType.None && type != SlideTransitionType.Cut)
            {
                SlideEffectBuilder builder = new SlideEffectBuilder();
                CommandProcessor.SlideTargetDefinition target = CommandProcessor.SlideTargetDefinition.BuildForSource(
                    sys, layer.CurSource, PixelSpaceID, GetDrivingKeyFrameAtCueOffset(cueOffset));
                if (target == null)
                {
                    return null;
                }
                target.TransitionType = type;
                target.MixDuration = duration;
                target.TransitionDuration = duration;
                return reverse ? builder.BuildReverseEffect(sys, target) : builder.BuildEffect(sys, target);
            }
            if (effectID >= 0)
            {
                return sys.GetEffect(effectID);
            }
            return null;
        }

        private static void waitForMixing(LayerBase layer)
        {
            // A mix takes its duration in fields; give up after ten seconds at most.
            for (int i = 0; i < 600 && layer.IsMixing; i++)
            {
                Thread.Sleep(16);
            }
        }

        /// <summary>Waits until no layer of the system is mixing, ten seconds at most.</summary>
        protected void waitForAllLayersToCompleteMixing(SystemMgr sys)
        {
            if (sys == null || sys.HAL == null)
            {
                return;
            }
            for (int i = 0; i < 600; i++)
            {
                bool mixing = false;
                foreach (LayerBase layer in sys.HAL.Layers)
                {
                    if (layer != null && layer.IsMixing)
                    {
                        mixing = true;
                        break;
                    }
                }
                if (!mixing)
                {
                    return;
                }
                Thread.Sleep(16);
            }
        }

        #endregion

        #region Start layer hooks

        /// <summary>
        /// The start layer took a new key frame: each slave layer takes it too, moved by the
        /// slave's offset, on the slave's own pixel space when it has one.
        /// </summary>
        public virtual void AfterWriteStartLayerKeyFrame(SystemMgr sys, LayerBase startLayer, KeyFrame keyFrame)
        {
            if (sys == null || startLayer == null || keyFrame == null || Slaves == null)
            {
                return;
            }
            foreach (SlaveLayerConfig config in Slaves.Values)
            {
                if (config == null)
                {
                    continue;
                }
                LayerBase slave = sys.GetLayer(startLayer.ActiveBus, config.LayerID);
                if (slave == null || slave == startLayer)
                {
                    continue;
                }
                KeyFrame slaveKeyFrame = new KeyFrame(keyFrame);
                slaveKeyFrame.HPos += config.HOffset;
                slaveKeyFrame.VPos += config.VOffset;
                if (!slave.KeyFrame.Equals(slaveKeyFrame))
                {
                    slave.ApplyKeyFrame(slaveKeyFrame);
                }
                if (slave.Transparency != startLayer.Transparency)
                {
                    slave.ApplyTransparency(startLayer.Transparency);
                }
            }
        }

        /// <summary>The start layer applied its border: the slave layers do the same.</summary>
        public virtual void AfterStartLayerBorderApply(SystemMgr sys, LayerBase startLayer, bool blockUntilComplete)
        {
            if (sys == null || startLayer == null || Slaves == null)
            {
                return;
            }
            foreach (int layerID in Slaves.Keys)
            {
                LayerBase slave = sys.GetLayer(startLayer.ActiveBus, layerID);
                if (slave != null && slave != startLayer)
                {
                    slave.ApplyBorderSettings(blockUntilComplete);
                }
            }
        }

        /// <summary>
        /// A key frame was changed live on a layer that runs this element: the element keeps it
        /// as the key frame of the cue the layer shows (the closest stored one at or before it).
        /// </summary>
        public virtual void UpdateElementKeyFrame(SystemMgr sys, LayerBase layer, KeyFrame keyframe)
        {
            if (sys == null || layer == null || keyframe == null)
            {
                return;
            }
            if (layer.LastElement != this || !sys.LiveUpdatesEnabled || layer.LayerID != StartLayer)
            {
                return;
            }
            int offset = Math.Max(0, layer.LastCueOffset);
            while (offset > 0 && !KeyFrames.ContainsKey(offset))
            {
                offset--;
            }
            if (KeyFrames[offset] == null)
            {
                KeyFrames.Add(offset, keyframe);
            }
            else
            {
                KeyFrames[offset].CopyFrom(keyframe);
            }
        }

        #endregion
    }
}
