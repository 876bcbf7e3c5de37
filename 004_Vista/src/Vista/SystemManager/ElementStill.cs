/*
 * Represents a still-image element that holds one image file name, checks it against the system
 * image folder and its effect settings, and loads that image onto a master layer and its slave
 * layers. CopyFrom backs both the copy constructor and Clone, and it forces the type to Still with
 * one layer. Content matching compares only file names, ignoring case, so different folders do not
 * matter. Loading blocks the calling thread until the data I/O processor is idle after each layer
 * load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using FenvoRix;

namespace Vista.SystemManager
{
    [Serializable]
    public class ElementStill : ElementBase
    {
        /// <summary>
        /// Validation and content matching use only the file-name part of this value. The full
        /// value is what gets passed to the layer load.
        /// </summary>
        public string FileName = string.Empty;

        public ElementStill()
            : base(ElementType.Still)
        {
        }
        public ElementStill(ElementBase copyFrom)
            : base(ElementType.Still)
        {
            this.CopyFrom(copyFrom);
        }
        public override void CopyFrom(ElementBase e)
        {
            base.CopyFrom(e);
            this.Type = ElementType.Still;
            this.NumLayers = 1;
            // When copying from a non-still element, FileName keeps its current value, which is
            // empty for a new instance.
            if (e is ElementStill)
            {
                this.FileName = ((ElementStill)e).FileName;
            }
        }
        public override object Clone()
        {
            ElementStill el = new ElementStill();
            el.CopyFrom(this);
            return el;
        }

        public override bool IsValid(SystemMgr sys)
        {
            if (this.KeyFrames.Count == 0) return false;
            if (this.FileName == string.Empty) return false;
            // The image is looked up by name alone in the image folder, so "C:\a\logo.png" is
            // checked as ImageFolder\logo.png.
            if (!File.Exists(
                    Path.Combine(sys.ImageFolder, Path.GetFileName(this.FileName))
                    )) return false;
            // A negative effect ID means no effect, so only effects that are set get checked.
            if (this.OnEffectID >= 0)
            {
                if (!this.entranceEffectIsValid(sys))
                {
                    return false;
                }
            }
            if (this.OffEffectID >= 0)
            {
                if (!this.exitEffectIsValid(sys))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Repairs the element instead of rejecting it: adds a default key frame at 0 and resets
        /// invalid effects to -1. A missing image file is left as it is.
        /// </summary>
        public override void ForceValid(SystemMgr sys)
        {
            if (this.KeyFrames.Count == 0)
            {
                this.KeyFrames.Add(0, new KeyFrame());
            }
            if (!this.exitEffectIsValid(sys))
            {
                this.OffEffectID = -1;
            }
            if (!this.entranceEffectIsValid(sys))
            {
                this.OnEffectID = -1;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            ElementStill elOther = obj as ElementStill;
            if (elOther == null) return false;
            // This comparison is exact and case-sensitive, unlike the content matching below.
            if (elOther.FileName != this.FileName) return false;
            return base.Equals(obj);
        }

        protected override bool isContentMatched(SystemMgr sys, LayerBase layer,
            int cueOffset)
        {
            return this.isContentMatched(sys, layer, this.FileName);
        }
        protected override bool isSlaveContentMatched(SystemMgr sys,
            LayerBase masterLayer, LayerBase slaveLayer, SlaveLayerConfig config,
            int cueOffset)
        {
            string expectedStill = this.FileName;
            // A slave expects its override content only when the Content flag is set. Otherwise it
            // expects the element's own still.
            if (config != null && config.IsOverrideFlagSet(SlaveLayerFlags.Content))
            {
                expectedStill = config.Content;
            }
            return this.isContentMatched(sys, slaveLayer, expectedStill);
        }

        protected bool isContentMatched(SystemMgr sys, LayerBase layer, 
            string expectedStill)
        {
            // An empty loaded or expected still never counts as a match.
            if (string.IsNullOrEmpty(layer.LoadedStill) || string.IsNullOrEmpty(expectedStill)) 
                return false;
            expectedStill = Path.GetFileName(expectedStill);
            string loadedStill = Path.GetFileName(layer.LoadedStill);
            return (string.Compare(expectedStill, loadedStill, true) == 0);
        }

        protected override bool loadContent(SystemMgr sys, LayerBase masterLayer, int cueOffset)
        {
            // Keyed by layer ID, so layers load in ascending ID order. If a slave ID equals the
            // master's ID, Add throws.
            SortedList<int, string> stills = new SortedList<int, string>();
            stills.Add(masterLayer.LayerID, this.FileName);
            foreach (int layerID in this.Slaves.Keys)
            {
                SlaveLayerConfig config = this.Slaves[layerID];
                if (config != null && config.IsOverrideFlagSet(SlaveLayerFlags.Content))
                {
                    stills.Add(layerID, config.Content);
                }
                else
                {
                    stills.Add(layerID, this.FileName);
                }
            }
            foreach (int layerID in stills.Keys)
            {
                LayerBase layer = sys.GetLayer(masterLayer.ActiveBus, layerID);
                string file = stills[layerID];
                if (layer != null && !string.IsNullOrEmpty(file))
                {
                    string loadedStillFile = Path.GetFileName(layer.LoadedStill);
                    string stillFile = Path.GetFileName(file);
                    // Skips the load only when the layer is frozen and already shows the same
                    // name, ignoring case. For example, a frozen layer showing "Logo.PNG" skips a
                    // load of "logo.png".
                    if (!layer.IsFrozen || (string.Compare(loadedStillFile, stillFile, StringComparison.CurrentCultureIgnoreCase) != 0))
                    {
                        sys.LoadStillOnLayer(masterLayer.ActiveBus, layerID, file);
                        // Polls every 33 ms so that each load finishes before the next layer
                        // starts.
                        while (!DataIOProcessor.IsIdle)
                        {
                            Thread.Sleep(33);
                        }
                    }
                }
            }
            // Returns true even when layers were missing or file names were empty.
            return true;
        }
    }
}
