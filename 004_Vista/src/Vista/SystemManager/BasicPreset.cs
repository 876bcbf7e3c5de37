using System;
using System.Collections;
using System.Xml.Serialization;

using FenvoRix;
using Vista.Runtime.Serialization;


namespace Vista.SystemManager
{
    /// <summary>
    /// The BasicPreset class is a container that stores the current layer states. It has functions
    /// to handle 'learning' (stores all layer states), and 'applying' (adjusts all layer states).
    /// </summary>
    [Serializable]
    public class BasicPreset : ICloneable
    {
        #region Public Fields

        /// <summary>
        /// Gets or sets the unique ID of the preset.
        /// </summary>
        /// <value>The ID.</value>
        public int ID
        {
            // The ID is not checked for uniqueness here; a default-constructed preset carries -1.
            get { return id; }
            set { id = value; }
        }

        protected string name;

        /// <summary>
        /// Gets or sets the name of the preset.
        /// </summary>
        /// <value>Name of the preset</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The getter hands out the live list, so callers that add or remove entries change this
        /// preset directly.
        /// </summary>
        [RegularXmlArrayAttribute(typeof(BasicPresetElement))]
        public ArrayList Elements
        {
            get { return elements; }
        }

        #endregion Public Fields

        #region Protected Fields

        /// <summary>
        /// The unique ID of the preset.
        /// </summary>
        protected int id;

        /// <summary>
        /// Element storage.
        /// </summary>
        protected ArrayList elements = new ArrayList();

        #endregion Protected Fields


        #region Public Constructors

        /// <summary>
        /// The preset is built by learning the current layer states of sys at once; sys must not be
        /// null.
        /// </summary>
        public BasicPreset(SystemMgr sys)
        {
            LearnPreset(sys);
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public BasicPreset() : this(String.Empty, -1) { }

        public BasicPreset(string name, int id)
        {
            this.name = name;
            this.id = id;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="src">Source of the copy</param>
        public BasicPreset(BasicPreset src)
        {
            //Clear the previous elements
            elements.Clear();

            // Only the references are copied, so the clone shares its BasicPresetElement objects
            // with the source.
            foreach (BasicPresetElement e in src.Elements)
            {
                Elements.Add(e); // Add elements to the collection.
            }

            //Copy the other values in the structure.
            this.name = src.name;
            this.id = src.id;
        }
        #endregion Public Constructors

        #region Light Table Presets Stuff

        #region ICloneable Members

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The result is shallow: both presets share the same element objects.
            return new BasicPreset(this);
        }

        #endregion ICloneable Members

        /// <summary>
        /// Applies the basic preset.
        /// </summary>
        /// <param name="sys">SystemMgr.</param>
        public void ApplyPreset(SystemMgr sys)
        {
            // With no system manager there are no layers to drive, so nothing happens.
            if (sys == null) return;

            foreach (BasicPresetElement e in elements)
            {
                // Elements whose layer has gone, or has become a background layer, are skipped
                // silently.
                LayerBase l = sys.HAL.Layers[e.LayerID];
                if (l != null && !l.IsBackground)
                {
                    PixelSpace ps = sys.PixelSpaces[e.PixelSpaceID];

                    if (ps != null)
                    {
                        // Each layer is hidden before the pixel space and key frame change, so the
                        // intermediate state is never shown, then set to the stored visibility.
                        l.ClearTransparencyHandlers();
                        l.IsVisible = false;
                        l.ApplyPixelSpace(ps);
                        l.ApplyKeyFrame(e.KeyFrame);
                        l.IsVisible = e.IsVisible;
                    }
                }
            }
        }

        /// <summary>
        /// A zero duration falls back to the instant cut; any other duration applies to the layers
        /// whose bits are set in the low 32-bit mask.
        /// </summary>
        public void ApplyPreset(SystemMgr sys, int dur)
        {
            if (dur == 0)
            {
                ApplyPreset(sys);
                return;
            }
            ApplyPreset(sys, dur, 0xFFFFFFFF);
        }

        /// <summary>
        /// Layer n is applied only when bit n of mask is set; for example, a mask of 0x5 covers
        /// layers 0 and 2.
        /// </summary>
        public void ApplyPreset(SystemMgr sys, int dur, ulong mask)
        {
            if (dur == 0)
            {
                ApplyPreset(sys);
                return;
            }

            foreach (BasicPresetElement e in elements)
            {
                LayerBase l = sys.HAL.Layers[e.LayerID];
                // Layers whose ID is 64 or higher wrap in the shift, so they test against a lower
                // bit.
                if (l != null && !l.IsBackground && (mask & (1ul << l.LayerID)) != 0) // Only bother if the layer is a foreground layer and masked for application
                {
                    l.ClearTransparencyHandlers(); // Preset applications is always a complete takeover.

                    PixelSpace ps = sys.GetPixelSpace(e.PixelSpaceID);
                    // A pixel space change cannot be faded, so the layer is hidden and cut to the
                    // new key frame; the visibility branches below then decide the transition.
                    if (l.PixelSpace != ps) // Only bother calling apply if the pixelspace is different
                    {
                        l.IsVisible = false;
                        l.ApplyPixelSpace(ps);
                        l.ApplyKeyFrame(e.KeyFrame);
                    }

                    // After a pixel space change IsVisible is false, so only the mix-on branch can
                    // run for that layer.
                    if (l.IsVisible && !e.IsVisible) // need to mix off
                    {
                        l.MixOff(dur);
                    }

                    else if (l.IsVisible && e.IsVisible) // need to morph
                    {
                        // A visible layer that is partly transparent is first snapped to opaque so
                        // the morph starts from a solid layer.
                        if (l.Transparency != 0) // New source type, needs to snap to 0.
                        {
                            l.MixOn(dur, 0);
                        }
                        l.MorphToKeyFrame(e.KeyFrame, dur);
                    }
                    else if (l.Transparency > 0 && e.IsVisible) // need to mix on
                    {
                        // A partly faded layer morphs while it mixes on; a fully transparent one
                        // (255) jumps to the key frame because the move would not be seen.
                        if (l.Transparency < 255)
                        {
                            l.MorphToKeyFrame(e.KeyFrame, dur);
                        }
                        else
                        {
                            l.ApplyKeyFrame(e.KeyFrame);
                        }
                        l.MixOn(dur);
                    }
                }
            }
        }

        /// <summary>
        /// Learns the preset.
        /// </summary>
        public void LearnPreset(SystemMgr sys)
        {
            // The default mask covers layers 0 to 31.
            LearnPreset(sys, 0xFFFFFFFF);
        }

        public void LearnPreset(SystemMgr sys, ulong mask)
        {
            // Learning replaces the previous contents; if no layer qualifies, the preset ends up
            // empty.
            elements.Clear();
            int count = sys.HAL.Layers.Count;
            for (int i = 0; i < count; i++)
            {
                // The shift is done on int, so layers 32 and up wrap to a lower bit and are not
                // masked independently.
                if (((long)mask & (1 << i)) != 0)
                {
                    LayerBase layer = sys.HAL.Layers[i];
                    // Only foreground layers at a scale of exactly 1 are stored; scaled layers are
                    // left out of the preset.
                    if (layer != null && !layer.IsBackground && layer.PixelSpace != null && layer.PixelSpace.Scale == 1f)
                    {
                        elements.Add(new BasicPresetElement(layer));
                    }
                }
            }
        }
        #endregion

        #region Other Functions

        public override string ToString()
        {
            return Name;
        }
        #endregion

        /// <summary>
        /// Two presets are equal when name, ID and the elements, in order, all match.
        /// </summary>
        public override bool Equals(object obj)
        {
            BasicPreset src = obj as BasicPreset;
            if (src == null)
                return false;

            if (this.name != src.name) return false;
            if (this.id != src.id) return false;
            if (this.elements.Count != src.elements.Count) return false;
                          
            for(int i = 0; i < Elements.Count; i++)
            {
                BasicPresetElement a = Elements[i] as BasicPresetElement;
                BasicPresetElement b = src.elements[i] as BasicPresetElement;

                if (!a.Equals(b)) return false;
            }
            return true;
        }

        /// <summary>
        /// The hash is the reference hash, so equal presets can still hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
