/*
 * An element that drives a block of NumLayers consecutive layers starting at StartLayer, each with
 * its own source and key frame stored under the offset from StartLayer. Run gathers the usable
 * layers and checks which ones already show the right input. It hides any layer that must change,
 * waits for those mixes to finish, and moves every layer into the destination pixel space at once.
 * It then selects sources, waits for inputs to settle, applies or morphs key frames, and shows or
 * hides layers according to the cue offset relative to NumCues. IsValid and ForceValid check and
 * fill the per-offset Sources and KeyFrames entries. UpdateElementKeyFrame writes live layer edits
 * back into this element.
 */
using FenvoRix;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Management;

namespace Vista.SystemManager
{
    [Serializable]
    public class ElementInputArray : ElementBase
    {
        public ElementInputArray()
            : base(ElementType.InputArray)
        {

        }

        public ElementInputArray(ElementBase copyFrom)
            : base(ElementType.InputArray)
        {
            // Type is set again after CopyFrom so the result stays an input array even when
            // CopyFrom carries over another element's type.
            CopyFrom(copyFrom);
            Type = ElementType.InputArray;

            // A single-source element becomes an array whose only entry, offset 0, is that source.
            if (copyFrom is ElementSource)
            {
                // convert to array from single source
                ElementSource es = (ElementSource)copyFrom;
                Sources.Clear();
                Sources.Add(0, es.Source);
            }
        }


        public override void Run(SystemMgr sys, LayerBase masterLayer, int scriptID, int cueOffset)
        {
            this.sys = sys;

            if (Disabled || masterLayer == null || masterLayer.IsBackground)
                return;

            // Only the run for the first layer of the block does any work, and it handles every
            // layer in the range in one pass.
            if (masterLayer.LayerID != StartLayer)
                return;

            // When true, the old pixel space and the layers are both read from the preview side.
            bool inputArrayUseProgram = masterLayer.IsPreviewLayer || sys.PreviewOnlyScriptingEnabled;

            PixelSpace oldPixelSpace = inputArrayUseProgram ? sys.GetPreviewPixelSpace(PixelSpaceID) : sys.GetPixelSpace(PixelSpaceID);
            PixelSpace newPixelSpace = sys.GetPreviewPixelSpace(PixelSpaceID);

            // Cue 0 targets the preview pixel space; later cues stay in the old one. For example,
            // cueOffset 2 keeps layers where they already are.
            PixelSpace destPixelSpace = cueOffset == 0 ? newPixelSpace : oldPixelSpace;

            if (oldPixelSpace == null)
                return;

            List<LayerBase> allLayers = new List<LayerBase>();
            List<KeyFrame> allKeyFrames = new List<KeyFrame>();
            List<Source> allSources = new List<Source>();

            int layerCount = sys.GetLayerCount();
            for (int i = 0; i < NumLayers; i++)
            {
                int curLayerId = i + StartLayer;
                // Offset i maps to layer StartLayer + i. With StartLayer 6, NumLayers 4 and 8
                // layers, only offsets 0 and 1 are processed.
                if (curLayerId >= layerCount)
                    break;

                LayerBase layer = sys.GetLayer(inputArrayUseProgram ? MixerBus.Preview : MixerBus.Program, StartLayer + i);
                if (layer == null || layer.IsBackground)
                    continue;

                KeyFrame kf = GetKeyFrame(i);
                if (kf == null)
                    continue;

                Source source = sys.GetSource(Sources[i]);
                if (source == null)
                    continue;

                // The three lists are appended together, so index i refers to the same layer,
                // source and key frame in each.
                allLayers.Add(layer);
                allSources.Add(source);
                allKeyFrames.Add(kf);
            }

            foreach (LayerBase layer in allLayers)
            {
                // Marking the layer with this element is what later lets UpdateElementKeyFrame
                // accept edits from it.
                layer.LastScript = scriptID;
                layer.LastCueOffset = cueOffset;
                layer.LastElement = this;
            }

            List<bool> layerAlreadyValid = new List<bool>();
            List<bool> layerAlreadyKeyFramed = new List<bool>();
            List<bool> sourceChanged = new List<bool>();

            // This is the bus that is checked for a valid router patch.
            MixerBus bus = cueOffset == 0 || sys.PreviewOnlyScriptingEnabled ? MixerBus.Preview : MixerBus.Program;

            for (int i = 0; i < allLayers.Count; i++)
            {
                LayerBase layer = allLayers[i];
                KeyFrame kf = allKeyFrames[i];
                Source source = allSources[i];

                // Recorded before anything is changed, so the later passes can skip reapplying a
                // key frame the layer already has.
                layerAlreadyKeyFramed.Add(layer.KeyFrame.Equals(kf));

                bool valid = true;

                InputConfig config = sys.GetInputConfig(source.InputConfigID);
                // A layer counts as valid only if it already shows this source unfrozen, with a
                // matching input config and, for routed sources, a valid patch.
                if (layer.CurSource != source.Name || layer.IsFrozen)
                    valid = false;

                if (config == null || !config.Equals(layer.InputConfig))
                    valid = false;
                else if (source.RouterID != -1 && !Peripherals.Routers.RouterPatchHelper.SourcePatchIsValid(sys, bus, layer.LayerID))
                    valid = false;

                // Stored before the pixel-space check, so a layer that only needs moving keeps its
                // source and is not reselected.
                layerAlreadyValid.Add(valid);

                // A pixel-space mismatch also means hiding the layer. Visible full-scale layers
                // mix off at rate 60, and other visible layers have transparency 255 applied.
                if (destPixelSpace != layer.PixelSpace)
                    valid = false;

                if (!valid)
                {
                    if (layer.PixelSpace != null && layer.PixelSpace.Scale == 1.0F && layer.IsVisible)
                        layer.MixOff(60);
                    else if (layer.IsVisible)
                        layer.ApplyTransparency(255);
                }
            }

            // all layers that are going to be visible need to be put into a new pixelspace,
            // all at once (so everything looks like it pops up at once)
            if (destPixelSpace == null)
                return;

            // Blocks this thread, polling every 50 ms with no timeout, until every mix-off has
            // finished.
            while (allLayers.Any(l => l.IsMixing))
                Thread.Sleep(50);

            for (int i = 0; i < allLayers.Count; i++)
            {
                LayerBase layer = allLayers[i];
                sys.AssignLayerToPixelSpace(layer.LayerID, destPixelSpace.ID);
                // The layer is fetched again after reassignment, from Program for a full-scale
                // space and from Preview otherwise, so later steps work on the layer as it now
                // stands.
                allLayers[i] = sys.GetLayer(destPixelSpace.Scale == 1.0F ? MixerBus.Program : MixerBus.Preview, layer.LayerID);
            }
            //使用前场景的条件：当前Take Cue点击后执行
            for (int j = 0; j < allLayers.Count; j++)
            {
                if (cueOffset > 0 && (destPixelSpace.Scale == 1.0F && allLayers[j].IsVisible && layerAlreadyValid[j] && !layerAlreadyKeyFramed[j]))
                    sourceChanged.Add(true);
                else
                    sourceChanged.Add(false);

            }
            //同样也要延迟与时序同步，解决卡顿现象的合理方案，不用大量更改程序框架
            int numLayersChanged = 0;
            // The settle delay starts at 500 ms and rises to 1000 ms if any reselected source uses
            // a composite or S-Video connector. It is slept once for all layers, so three changed
            // layers with one composite input wait 1000 ms in total.
            int delayTime = 500;
            for (int i = 0; i < allLayers.Count; i++)
            {
                if (!layerAlreadyValid[i])
                {
                    LayerBase layer = allLayers[i];
                    // Only layers that were not already valid get their source reselected and
                    // their key frame applied immediately.
                    sys.SelectSource(allSources[i].Name, layer);

                    InputConfig inputConfig = sys.GetInputConfig(allSources[i].InputConfigID);
                    if (inputConfig != null)
                    {
                        if (inputConfig.Connector == InputConnector.Composite || inputConfig.Connector == InputConnector.SVid)
                            delayTime = 1000;
                    }

                    layer.ApplyKeyFrame(allKeyFrames[i]);
                    numLayersChanged++;
                }
            }

            if (numLayersChanged > 0)
                Thread.Sleep(delayTime);

            for (int i = 0; i < allLayers.Count; i++)
            {
                LayerBase layer = allLayers[i];
                // Hidden layers jump straight to their key frame, and visible layers in the old
                // pixel space morph at MixOnRate. Visible layers in the new space jump. Layers
                // that already had the frame are left alone.
                if (!layer.IsVisible)
                {
                    if (!layerAlreadyKeyFramed[i])
                        layer.ApplyKeyFrame(allKeyFrames[i]);
                }
                else if (layer.PixelSpace == oldPixelSpace)
                {
                    if (!layerAlreadyKeyFramed[i])
                        layer.MorphToKeyFrame(allKeyFrames[i], MixOnRate);
                }
                else if (layer.PixelSpace == newPixelSpace)
                {
                    if (newPixelSpace != null && !layerAlreadyKeyFramed[i])
                        layer.ApplyKeyFrame(allKeyFrames[i]);
                }
            }

            foreach (LayerBase layer in allLayers)
            {
                // With NumCues 3: cue 0 shows layers at once, and cue 1 mixes them on at full
                // scale or simply shows them when scaled. Cue 3 in a scaled space shows them.
                // Otherwise a cue at or past NumCues hides the layers and releases them from this
                // element.
                if (cueOffset == 0 && newPixelSpace != null)
                {
                    if (!layer.IsVisible)
                        layer.IsVisible = true;
                }
                else if (cueOffset < NumCues)
                {
                    if (!layer.IsVisible)
                    {
                        if (destPixelSpace.Scale == 1.0F)
                            layer.MixOn(MixOnRate);
                        else
                            layer.IsVisible = true;
                    }
                }
                else if (cueOffset >= NumCues)
                {
                    if (destPixelSpace.Scale != 1.0F && cueOffset == NumCues)
                    {
                        if (!layer.IsVisible)
                            layer.IsVisible = true;
                    }
                    else
                    {
                        if (layer.IsVisible)
                        {
                            if (destPixelSpace.Scale == 1.0F)
                            {
                                layer.MixOff(MixOffRate);
                            }
                            else
                            {
                                layer.IsVisible = false;
                            }
                        }

                        layer.LastElement = null;
                        layer.LastCueOffset = -1;
                    }
                }
                else if (cueOffset > NumCues)
                {
                    if (layer.IsVisible)
                        layer.MixOff(MixOffRate);

                    layer.LastElement = null;
                    layer.LastCueOffset = -1;
                }
            }
        }

        public override bool IsValid(SystemMgr sys)
        {
            this.sys = sys;

            if (sys == null)
                return false;

            int layerCount = sys.GetLayerCount();

            // The block must fit inside the layer count. StartLayer 4 with NumLayers 4 passes with
            // 8 layers, because 8 is not greater than 8.
            if (StartLayer + NumLayers > layerCount)
                return false;

            for (int i = 0; i < NumLayers; i++)
            {
                if (!KeyFrames.ContainsKey(i))
                    return false;

                if (!Sources.ContainsKey(i))
                    return false;
            }

            return true;
        }

        public override void ForceValid(SystemMgr sys)
        {
            base.ForceValid(sys);

            // The fallback source is offset 0's source if it resolves, otherwise the first source
            // in the system. If neither exists, nothing is filled in, not even key frames.
            string source = Sources.ContainsKey(0) ? Sources[0] : string.Empty;

            if (string.IsNullOrEmpty(source) || sys.GetSource(source) == null)
            {
                // find first valid source
                Source src = sys.GetSourceByIndex(0);
                if (src != null)
                {
                    source = src.Name;
                }
                else
                {
                    return;
                }
            }

            for (int i = 0; i < NumLayers; i++)
            {
                if (!KeyFrames.ContainsKey(i))
                    KeyFrames.Add(i, new KeyFrame());

                if (Sources.ContainsKey(i))
                {
                    if (sys.GetSource(Sources[i]) == null)
                    {
                        // An unresolvable source is replaced by removing the entry and adding the
                        // fallback under the same offset.
                        Sources.Remove(i);
                        Sources.Add(i, source);
                    }
                }
                else
                {
                    Sources.Add(i, source);
                }
            }
        }

        public override void UpdateElementKeyFrame(SystemMgr sys, LayerBase layer, KeyFrame keyframe)
        {
            if (sys == null || layer == null || keyframe == null)
                return;

            // Edits are accepted only from a layer this element last ran and only while live
            // updates are enabled.
            if (layer.LastElement != this)
                return;

            if (!sys.LiveUpdatesEnabled)
                return;

            // The layer's offset within the block selects the entry. New offsets get a clone of
            // the frame; existing frames are updated in place through CopyFrom.
            int layerIndex = layer.LayerID - StartLayer;
            if (!KeyFrames.ContainsKey(layerIndex))
            {
                KeyFrames.Add(layerIndex, keyframe.Clone());
            }
            else
            {
                KeyFrames[layerIndex].CopyFrom(keyframe);
            }
        }

        public override void CopyFrom(ElementBase e)
        {
            base.CopyFrom(e);
        }

        public override object Clone()
        {
            // Cloning goes through the copy constructor, so it reuses the same CopyFrom and type
            // handling.
            ElementInputArray ea = new ElementInputArray(this);
            return ea;
        }
    }
}
