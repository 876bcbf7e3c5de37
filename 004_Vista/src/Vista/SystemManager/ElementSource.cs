using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;
using System.Diagnostics;
using System.IO;

using FenvoRix;
using Vista.Diagnostics;
using Vista.Extensions;
using Vista.Peripherals.Routers;
using Vista.SystemManager.Cricket.LE;

namespace Vista.SystemManager
{
    [Serializable()]
    public class ElementSource : ElementBase
    {
        public string Source = string.Empty;
        private string alphaMask = string.Empty;

        #region Constructors
        public ElementSource()
            : base(ElementType.Source)
        {
        }
        public ElementSource(LayerBase layer)
            : base(ElementType.Source)
        {
            // The element is captured from the layer's current state at cue offset 0, and the
            // layer then records this element as its last one.
            this.KeyFrames.Add(0, layer.KeyFrame);
            this.Source = layer.CurSource;
            this.Sources.Add(0, layer.CurSource);
            this.StartLayer = (ushort)layer.LayerID;
            if (layer.PixelSpace != null)
            {
                this.PixelSpaceID = layer.PixelSpace.ID;
            }
            layer.LastElement = this;
        }
        public ElementSource(ElementBase copyFrom)
            : base(ElementType.Source)
        {
            base.CopyFrom(copyFrom);
            // Type and layer count are reset after copying so any element copied in becomes a
            // single-layer source element.
            this.Type = ElementType.Source;
            this.NumLayers = 1;
            // The first source of the copied element becomes the configured source; Sources must
            // hold key 0.
            this.Source = copyFrom.Sources[0];
        }
        #endregion

        public string AlphaMask
        {
            get
            {
                return this.alphaMask;
            }
            set
            {
                // Only the file name is kept, so any directory part of the assigned path is
                // dropped.
                this.alphaMask = System.IO.Path.GetFileName(value);
            }
        }
        #region Overridden Methods

        public override string ToString()
        {
            return base.ToString() + " (" + this.Source + ")";
        }

        public override void CopyFrom(ElementBase e)
        {
            base.CopyFrom(e);
            // The cast throws if e is not an ElementSource.
            this.Source = ((ElementSource)e).Source;
            this.AlphaMask = ((ElementSource)e).AlphaMask;
        }

        public override object Clone()
        {
            ElementSource newSource = new ElementSource();
            newSource.CopyFrom(this);
            return newSource;
        }

        public override bool IsValid(SystemMgr sys)
        {
            // must have at least one source and key frame
            if (this.Sources.Count == 0 || this.KeyFrames.Count == 0)
            {
                return false;
            }

            // Make sure the configured Source is in the system
            if (!sys.Sources.ContainsKey(this.Source))
            {
                return false;
            }

            // Validate Source Router Patch IF in routing presentation space
            Source source = sys.Sources[this.Source];
            if (source != null)
            {
                // only validate sources that are directly routed
                if (source.RouterID < 0)
                {
                    // A directly routed source is valid only on the layer numbered two above its
                    // router input; e.g. router input 3 must start on layer 5.
                    int routerInput = source.RouterInput + 2;
                    if (routerInput != this.StartLayer)
                    {
                        return false;
                    }
                }
            }

            LayerBase startLayer = sys.GetLayer(this.StartLayer);
            if (startLayer != null && startLayer.FrameConfig != null)
            {
                // Cricket X20 layers have special requirements
                if (startLayer.FrameConfig.Model.IsX20Frame())
                {
                    // X20 frames accept a dual-link resolution only when the start layer is a
                    // valid dual-link primary layer.
                    InputConfig config = sys.GetInputConfig(source.InputConfigID);
                    if (config != null && config.IsDualLinkResolution() && !LayerCricketBase.IsValidDualLinkPrimaryLayer(this.StartLayer))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public override void ForceValid(SystemMgr sys)
        {
            // must have at least one source and key frame
            if (!this.IsValid(sys))
            {
                if (this.Sources.Count == 0)
                {
                    // Lookup by index 0 takes the first system source; a default "Source 1" with
                    // no router or config is added only when that lookup yields null.
                    Source source = sys.Sources[0];
                    if (source == null)
                    {
                        sys.Sources.Add(new Source("Source 1", -1, -1, -1));
                        source = sys.Sources[0];
                    }
                    this.Sources.Add(0, source.Name);
                }
                if (this.KeyFrames.Count == 0)
                {
                    KeyFrame kf = new KeyFrame();
                    // A new key frame is given a horizontal size of 600 so the element is not
                    // zero-sized.
                    kf.HSize = 600;
                    this.AddKeyFrame(0, kf);
                }
            }
        }
        /// <summary>
        /// Hashing uses only the base fields, so equal elements with different sources or masks
        /// still hash alike, which keeps hashing consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override bool Equals(Object obj)
        {
            ElementSource compare = obj as ElementSource;
            if (compare == null)
            {
                return false;
            }

            // The stored mask file names are compared directly, so the comparison is case
            // sensitive.
            if (compare.alphaMask != this.alphaMask)
            {
                return false;
            }
            if (compare.Source != this.Source)
            {
                return false;
            }

            return base.Equals(obj);
        }
        #endregion

        public virtual void AfterLoadStartLayerSource(SystemMgr sys, LayerBase startLayer)
        {
            try
            {
                // Slaves can be null after deserialization, so an empty list is created before
                // iterating.
                if (this.Slaves == null)
                {
                    this.Slaves = new SortedList<int, SlaveLayerConfig>();
                }

                // Any exception from a slave aborts the remaining slaves and is only traced, so
                // loading the start layer is not failed by slave problems.
                foreach (int slavelayer in this.Slaves.Keys)
                {
                    LayerBase layer = sys.GetLayer(startLayer.ActiveBus, slavelayer);
                    SlaveLayerConfig config = this.Slaves[slavelayer];
                    if (config != null && layer != null)
                    {
                        layer.LastElement = this;
                        layer.LastCueOffset = startLayer.LastCueOffset;
                        layer.LastScript = startLayer.LastScript;

                        string content = string.Empty;
                        // Slaves show the master's current source unless their config overrides
                        // content.
                        if (config.IsOverrideFlagSet(SlaveLayerFlags.Content))
                        {
                            content = config.Content;
                        }
                        else
                        {
                            content = startLayer.CurSource;
                        }

                        // A frozen layer, a different source or an invalid patch forces a full
                        // reload; otherwise only a changed input config is reapplied, avoiding a
                        // needless reroute.
                        if (layer.IsFrozen || string.Compare(layer.CurSource, content) != 0 ||
                             RouterPatchHelper.SourcePatchIsValid(sys, layer.ActiveBus, layer.LayerID) == false)
                        {
                            this.loadContent(sys, layer, -1, content);
                        }
                        else
                        {
                            // already routed, but may need to update the input config
                            Source source = sys.GetSource(content);
                            if (source != null && source.InputConfigID != -1)
                            {
                                InputConfig newConfig = sys.GetInputConfig(source.InputConfigID);
                                if (newConfig != null && !newConfig.Equals(layer.InputConfig))
                                {
                                    sys.ApplyInputConfig(startLayer.ActiveBus, slavelayer, newConfig);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception processing Slave Load Source: " + e.Message);
            }
        }

        protected override bool isContentMatched(SystemMgr sys, LayerBase layer, int cueOffset)
        {
            return this.isContentMatched(sys, layer, this.Source, cueOffset);
        }
        protected override bool isSlaveContentMatched(SystemMgr sys, LayerBase masterLayer, LayerBase slaveLayer, SlaveLayerConfig config, int cueOffset)
        {
            string expectedContent = this.Source;
            if (config != null && config.IsOverrideFlagSet(SlaveLayerFlags.Content))
            {
                expectedContent = config.Content;
            }
            return this.isContentMatched(sys, slaveLayer, expectedContent, cueOffset);
        }

        protected bool isContentMatched(SystemMgr sys, LayerBase layer, string expectedSource, int cueOffset)
        {
            Source source = sys.Sources[expectedSource];
            if (source == null)
            {
                return false;
            }

            // If the layer is not routed with the expected source, then it
            // is not matched.
            if (string.Compare(layer.CurSource, expectedSource) != 0)
            {
                return false;
            }

            // Is the layer in a non linear state? If so return false.
            // A layer that is frozen is considered non-linear.
            //
            if (cueOffset == 0 && layer.IsFrozen == true)
            {
                return false;
            }

            // If the layer is loaded with a still, we also need to 
            // call LoadContent to unload the still.
            if (string.IsNullOrEmpty(layer.LoadedStill) == false)
            {
                // The layer currently has a still loaded, so we need
                // to call load content for it.
                return false;
            }

            // If the source config is not valid we cant load with XPoint.
            // but we still have to tell the system manager to load the
            // source called LoadSource(bus, layer, source, -1) so that
            // it sets the last cue.  In this case we return false.
            if (source.InputConfigID == -1 && cueOffset == -1)
            {
                // A source with no input config cannot be loaded with a crosspoint only, so a cue
                // load (offset -1) is reported as unmatched so that loading still records the last
                // cue.
                return false;
            }

            // Make sure the configuration is the same.
            InputConfig config = sys.InputConfigs[source.InputConfigID];
            if (layer.InputConfig.Equals(config) == false)
            {
                // Configuration is not correct, so we need to call LoadContent
                // on this layer.
                return false;
            }
            // Is layer patch up to date?  Ignore patching if in previews only scripting mode on program cuts
            if (source.RouterID != -1)
            {
                // the direct patch check does not work in preview as it will be on output.  Use preview to check
                // the state

                MixerBus routerBus = cueOffset == 0 || sys.PreviewOnlyScriptingEnabled ? MixerBus.Preview : MixerBus.Program;
                if (RouterPatchHelper.SourcePatchIsValid(sys, routerBus, layer.LayerID) == false)
                {
                    // In memory patch doesn't match source.  Return that layer
                    // isn't correct to load content on.
                    return false;
                }
            }

            // Special Check for Cricket X20.  Make sure CCU match config
            if (layer is LayerCricketBase)
            {
                // For left-eye stereo modes the next layer (LayerID + 1) is the second CCU and
                // must hold the alternate-eye config derived from this one.
                if (config.StereoMode == InputStereoMode.ActiveLeft ||
                    config.StereoMode == InputStereoMode.PassiveLeft)
                {
                    LayerBase ccu2 = sys.GetLayer(layer.ActiveBus, layer.LayerID + 1);

                    InputConfig expected = config.GenerateStereoAlternateEyeForX20();
                    if (!ccu2.InputConfig.Equals(expected))
                    {
                        // CCU Expectations Are NOT Met.
                        return false;
                    }
                }
                else
                {
                    // Nothing to do since single eye right is CCU1
                    // Primary and Unlocked are also handled by CCU1.
                }
            }
            return true;
        }

        protected override bool loadContent(SystemMgr sys, LayerBase layer, int cueOffset)
        {
            return this.loadContent( sys, layer, cueOffset, this.Source );
        }
        protected bool loadContent(SystemMgr sys, LayerBase layer, int cueOffset, string sourceName)
        {
            // get the source
            Source source = sys.GetSource(sourceName);
            // Returning false leaves the layer as it was; no selection is attempted for a source
            // that no longer exists.
            if (source == null)
            {
                // Source is gone
                return false;
            }

            // get the input config
            InputConfig config = sys.GetInputConfig(source.InputConfigID);

            // set post source select delay
            int delay = 500;
            // Composite and S-Video inputs get a one second settle time instead of the default 500
            // ms, applied after every successful select.
            if ((config != null) && (config.Connector == InputConnector.Composite || config.Connector == InputConnector.SVid))
            {
                // always delay after loading a composite source
                delay = 1000; // A second delay on top of 60 ms Patch delay
            }

            // Loop until the Patch succeeds or until Max Time has elapsed.
            for (int loop = 0; loop < 10; loop++)
            {
                // At most ten attempts are made; failures before the last sleep 60 ms and wait for
                // mixing, so the retry wait is about 540 ms plus mixer time before giving up.
                var result = sys.SelectSource(sourceName, layer);
                if (result == SourceSelectionResult.Success)
                {
                    if (loop > 0)
                    {
                        // The reported delay counts 60 ms per attempt including the successful
                        // one, e.g. success on the third try reports 180ms, which excludes time
                        // spent waiting for mixers.
                        var msg = string.Format("Layer {0}: Routing patch was delayed {1}ms ({2} attempts) before patch succeeded",
                            layer.LayerID, 60 * (loop + 1), loop + 1);
                        TraceQueue.Trace(msg, TracingLevel.Warning, this);
                    }

                    // source has been selected
                    // just sleep <delay>ms following select
                    Thread.Sleep(delay);

                    return true;
                }
                else
                {
                    // The last attempt only logs the timeout and does not sleep, since the loop
                    // ends and false is returned.
                    if (loop == 9)
                    {
                        var msg = string.Format("Layer {0}: Patch attempts timing out after {1}ms ({2} attempts).", 
                            layer.LayerID, 60 * (loop + 1), loop + 1);
                        TraceQueue.Trace(msg, TracingLevel.Warning, this);
                    }
                    else
                    {
                        //a failure occurred that the SelectSource can handle, but may need to wait for some mixer events to complete.
                        Thread.Sleep(60);

                        //smooth out the wait time by checking mixers.
                        this.waitForAllLayersToCompleteMixing(sys);
                    }
                }
            }

            return false;
        }
    }
}
