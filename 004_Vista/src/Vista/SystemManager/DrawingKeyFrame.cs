/*
 * Snapshots a layer's state into plain, serializable fields so a client can draw it without the
 * layer itself. Update reads a LayerBase and, when a SystemMgr is given, also resolves the lock
 * state, membership in the always-relative layers and the router inputs of the source and its
 * linear key source. CopyFrom duplicates another snapshot by filling this one's own FrameConfig
 * and KeyFrame objects. Equals compares every stored field. Update never writes CurrentInputID,
 * LayerIndex, HdcpAuthenticated or AutoSyncOnTimingChange; only CopyFrom and direct assignment
 * change them.
 */
using System;
using System.Drawing;
using FenvoRix;
using Vista.Extensions;

namespace Vista.SystemManager
{
    /// <summary>
    /// What a client needs to draw one layer: its key frame, where it lands on the canvas (layer,
    /// area of interest and clone rectangles), what it shows and how, and which frame it sits on.
    /// DrawingData keeps one per program layer and one per preview layer and sends them to the
    /// clients.
    /// </summary>
    [Serializable]
    public class DrawingKeyFrame
    {
        public int Priority;
        public int HActive;
        public int VActive;
        /// <summary>
        /// IDs here default to -1. Update also writes -1 where the layer has no effect, pixel
        /// space, input config or matching source.
        /// </summary>
        public int LayerID = -1;
        public int PixelSpaceID = -1;
        public int EffectID = -1;
        public int LastScript = -1;
        public int LastCue = -1;
        /// <summary>
        /// String fields start empty, and Update maps a null from the layer to empty. Without that,
        /// a cleared value and a never-set one would not compare equal under ==.
        /// </summary>
        public string Thumbnail = string.Empty;
        public string WindowLabel = string.Empty;
        public string Source = string.Empty;
        public string LoadedStill = string.Empty;
        /// <summary>True while a still, not a source, is loaded on the layer.</summary>
        public bool IsStillLoaded => !string.IsNullOrEmpty(LoadedStill);
        /// <summary>
        /// Router ID and input of the layer's source, looked up through SystemMgr.GetSource by the
        /// Source name. Both stay -1 when no SystemMgr is passed or the source is not found.
        /// </summary>
        public int SourceRouterID = -1;
        public int SourceRouterInput = -1;
        public int InputConfigID = -1;
        /// <summary>
        /// Set only when the source names a linear key source other than itself. The two router
        /// fields below stay -1 if that key source cannot be found.
        /// </summary>
        public string LinearKeySource = string.Empty;
        public int LinearKeyRouterID = -1;
        public int LinearKeyRouterInput = -1;
        /// <summary>
        /// Defaults to 4:3, about 1.333, until Update writes the layer's own ratio.
        /// </summary>
        public float AspectRatio = 4f / 3f;
        /// <summary>
        /// LayerRect, AoiRect and CloneRect are all Rectangle.Empty when the layer had no pixel
        /// space at the last Update.
        /// </summary>
        public Rectangle LayerRect;
        public Rectangle AoiRect;
        public Rectangle CloneRect;
        public ElementType ElementType = ElementType.None;
        /// <summary>0 shows the layer fully, 255 hides it.</summary>
        public byte Transparency = 255;
        /// <summary>The layer shows at all: it is not fully transparent.</summary>
        public bool IsVisible
        {
            get { return Transparency != 255; }
        }
        public bool IsMixer;
        public bool IsFrozen;
        public bool IsLocked;
        /// <summary>Every layer can freeze: its input configuration carries the freeze flag.</summary>
        public bool HasFrameBuffer
        {
            get { return true; }
        }
        /// <summary>The layer follows the start layer of its element.</summary>
        public bool IsSlave;
        /// <summary>Absolute scripts leave the layer alone.</summary>
        public bool AlwaysRelative;
        public bool AutoSyncOnTimingChange;
        public bool IsBackground;
        /// <summary>A preview layer that has hardware of its own, not a model of the next cue.</summary>
        public bool IsHardwarePreview;
        public bool IsMixing;
        /// <summary>The layer rectangle lies inside its pixel space.</summary>
        public bool IsWithinPixelSpace;
        public bool HdcpAuthenticated;
        /// <summary>The layer's input sees a signal on its connector.</summary>
        public bool InputConnectionDetected;
        /// <summary>
        /// The system-wide ID of the input the layer's source comes in on (see
        /// DrawingData.GetInputIDs), -1 when it has none.
        /// </summary>
        public int CurrentInputID = -1;
        /// <summary>The layer's place among the layers of its frame from 0, -1 for a background.</summary>
        public int LayerIndex = -1;
        /// <summary>Border, shadow and title are drawn for every layer but the pixel space backgrounds.</summary>
        public bool IsDrawingApplicable
        {
            get { return !IsBackground; }
        }
        public InputStereoMode StereoMode = InputStereoMode.Off;
        /// <summary>The frame the layer is on.</summary>
        public DrawingFrame FrameConfig = new DrawingFrame();
        /// <summary>
        /// Update and CopyFrom copy into FrameConfig and KeyFrame rather than replacing them, so a
        /// reference taken earlier sees the new values. CopyFrom therefore needs both to be
        /// non-null.
        /// </summary>
        public KeyFrame KeyFrame = new KeyFrame();

        public DrawingKeyFrame()
        {
        }

        public DrawingKeyFrame(DrawingKeyFrame copyFrom)
        {
            CopyFrom(copyFrom);
        }

        /// <summary>Shown at all: not fully transparent.</summary>
        public bool Visible
        {
            get { return Transparency < 255; }
        }

        /// <summary>The frame group whose renewal this layer follows.</summary>
        public int RenewMasterFrameID
        {
            // Returns -1 once FrameConfig has been set to null.
            get { return FrameConfig == null ? -1 : FrameConfig.RenewMasterFrameID; }
        }

        /// <summary>The hardware of the frame the layer is on.</summary>
        public HardwareType HardwareType
        {
            get
            {
                // No frame, or an Unknown model, gives Virtual. Any known model gives Cricket when
                // IsX20Frame holds for it, else Spider0806.
                if (FrameConfig == null || FrameConfig.Model == SpyderModels.Unknown)
                {
                    return HardwareType.Virtual;
                }
                return FrameConfig.Model.IsX20Frame() ? HardwareType.Cricket : HardwareType.Spider0806;
            }
        }

        /// <summary>Takes the state of the layer (a program or a preview layer) from the system.</summary>
        public void Update(LayerBase layer, SystemMgr sys)
        {
            // A null layer leaves every field untouched. A layer without a pixel space or an input
            // config instead has those fields reset.
            if (layer == null)
            {
                return;
            }
            LayerID = layer.LayerID;
            Priority = layer.Priority;
            Transparency = layer.Transparency;
            IsFrozen = layer.IsFrozen;
            IsBackground = layer.IsBackground;
            IsMixing = layer.IsMixing;
            // Only an instance of a LayerBase subclass counts as a hardware preview; a preview
            // layer that is a plain LayerBase does not.
            IsHardwarePreview = layer.IsPreviewLayer && layer.GetType() != typeof(LayerBase);
            InputConnectionDetected = layer.InputConnectionDetected;
            LastScript = layer.LastScript;
            LastCue = layer.LastCueOffset;
            EffectID = layer.Effect == null ? -1 : layer.Effect.ID;
            Thumbnail = layer.LastThumbnail ?? string.Empty;
            Source = layer.CurSource ?? string.Empty;
            LoadedStill = layer.LoadedStill ?? string.Empty;
            // A loaded still wins the label, e.g. LoadedStill "stills/logo.png" gives "logo";
            // otherwise the source name is used. This reads the LoadedStill assigned just above,
            // so it must come after that line.
            WindowLabel = !string.IsNullOrEmpty(LoadedStill) ? System.IO.Path.GetFileNameWithoutExtension(LoadedStill) : Source;
            AspectRatio = layer.AspectRatio;
            PixelSpaceID = layer.PixelSpace == null ? -1 : layer.PixelSpace.ID;

            KeyFrame.CopyFrom(layer.KeyFrame);

            ElementBase element = layer.LastElement;
            ElementType = element == null ? ElementType.None : element.Type;
            IsMixer = element is ElementMixer;
            // A slave is a layer listed in the element's Slaves that is not the element's start
            // layer. The start layer is never a slave, even when it is listed.
            IsSlave = element != null && element.StartLayer != layer.LayerID && element.Slaves != null &&
                element.Slaves.ContainsKey(layer.LayerID);

            // Without an input config, the ID, size and stereo mode are reset so the values of an
            // earlier source do not linger.
            InputConfig config = layer.InputConfig;
            if (config != null)
            {
                InputConfigID = config.ID;
                HActive = config.HActive;
                VActive = config.VActive;
                StereoMode = config.StereoMode;
            }
            else
            {
                InputConfigID = -1;
                HActive = 0;
                VActive = 0;
                StereoMode = InputStereoMode.Off;
            }

            // These are reset before the lookup so a layer whose source changed or vanished does
            // not keep the router inputs of the old one.
            SourceRouterID = -1;
            SourceRouterInput = -1;
            LinearKeySource = string.Empty;
            LinearKeyRouterID = -1;
            LinearKeyRouterInput = -1;
            if (sys != null)
            {
                // When sys is null, AlwaysRelative and IsLocked keep their previous values while
                // the router fields stay reset.
                AlwaysRelative = sys.AlwaysRelativeLayers != null && sys.AlwaysRelativeLayers.Contains(layer.LayerID);
                IsLocked = sys.IsLayerLocked(layer.LayerID);
                // An empty Source skips the lookup, so GetSource is never asked for an empty name.
                FenvoRix.Source source = string.IsNullOrEmpty(Source) ? null : sys.GetSource(Source);
                if (source != null)
                {
                    SourceRouterID = source.RouterID;
                    SourceRouterInput = source.RouterInput;
                    // A source that names itself as its own key is treated as having no separate
                    // key.
                    if (!string.IsNullOrEmpty(source.LinearKeySource) && source.LinearKeySource != source.Name)
                    {
                        LinearKeySource = source.LinearKeySource;
                        FenvoRix.Source keySource = sys.GetSource(source.LinearKeySource);
                        if (keySource != null)
                        {
                            LinearKeyRouterID = keySource.RouterID;
                            LinearKeyRouterInput = keySource.RouterInput;
                        }
                    }
                }
            }

            // With no frame config on the layer, FrameConfig keeps the values of the previous
            // frame.
            if (layer.FrameConfig != null)
            {
                FrameConfig.CopyFrom(layer.FrameConfig);
            }

            if (layer.PixelSpace != null)
            {
                // CloneRect is derived from the absolute rectangle just obtained.
                // IsWithinPixelSpace needs that whole rectangle inside PixelSpace.Rect, so one
                // that overhangs by a single pixel gives false.
                LayerRect = layer.GetAbsoluteRectangle();
                AoiRect = layer.GetAOIRectangle();
                CloneRect = layer.GetCloneRectangle(LayerRect);
                IsWithinPixelSpace = layer.PixelSpace.Rect.Contains(LayerRect);
            }
            else
            {
                LayerRect = Rectangle.Empty;
                AoiRect = Rectangle.Empty;
                CloneRect = Rectangle.Empty;
                IsWithinPixelSpace = false;
            }
        }

        public void CopyFrom(DrawingKeyFrame copyFrom)
        {
            // A null copy source leaves the snapshot as it is.
            if (copyFrom == null)
            {
                return;
            }
            Priority = copyFrom.Priority;
            HActive = copyFrom.HActive;
            VActive = copyFrom.VActive;
            LayerID = copyFrom.LayerID;
            PixelSpaceID = copyFrom.PixelSpaceID;
            EffectID = copyFrom.EffectID;
            LastScript = copyFrom.LastScript;
            LastCue = copyFrom.LastCue;
            Thumbnail = copyFrom.Thumbnail;
            WindowLabel = copyFrom.WindowLabel;
            Source = copyFrom.Source;
            LoadedStill = copyFrom.LoadedStill;
            SourceRouterID = copyFrom.SourceRouterID;
            SourceRouterInput = copyFrom.SourceRouterInput;
            InputConfigID = copyFrom.InputConfigID;
            LinearKeySource = copyFrom.LinearKeySource;
            LinearKeyRouterID = copyFrom.LinearKeyRouterID;
            LinearKeyRouterInput = copyFrom.LinearKeyRouterInput;
            AspectRatio = copyFrom.AspectRatio;
            LayerRect = copyFrom.LayerRect;
            AoiRect = copyFrom.AoiRect;
            CloneRect = copyFrom.CloneRect;
            ElementType = copyFrom.ElementType;
            Transparency = copyFrom.Transparency;
            IsMixer = copyFrom.IsMixer;
            IsFrozen = copyFrom.IsFrozen;
            IsLocked = copyFrom.IsLocked;
            IsSlave = copyFrom.IsSlave;
            AlwaysRelative = copyFrom.AlwaysRelative;
            AutoSyncOnTimingChange = copyFrom.AutoSyncOnTimingChange;
            IsBackground = copyFrom.IsBackground;
            IsHardwarePreview = copyFrom.IsHardwarePreview;
            IsMixing = copyFrom.IsMixing;
            IsWithinPixelSpace = copyFrom.IsWithinPixelSpace;
            HdcpAuthenticated = copyFrom.HdcpAuthenticated;
            InputConnectionDetected = copyFrom.InputConnectionDetected;
            CurrentInputID = copyFrom.CurrentInputID;
            LayerIndex = copyFrom.LayerIndex;
            StereoMode = copyFrom.StereoMode;
            // These two are filled in place rather than taking the source's instances.
            FrameConfig.CopyFrom(copyFrom.FrameConfig);
            KeyFrame.CopyFrom(copyFrom.KeyFrame);
        }

        public override bool Equals(object obj)
        {
            DrawingKeyFrame d = obj as DrawingKeyFrame;
            if (d == null)
            {
                return false;
            }
            // Every stored field takes part, with AspectRatio compared exactly as a float. The
            // static object.Equals on the last two treats two null references as equal and
            // otherwise defers to the Equals of DrawingFrame and KeyFrame.
            return Priority == d.Priority && HActive == d.HActive && VActive == d.VActive &&
                LayerID == d.LayerID && PixelSpaceID == d.PixelSpaceID && EffectID == d.EffectID &&
                LastScript == d.LastScript && LastCue == d.LastCue &&
                Thumbnail == d.Thumbnail && WindowLabel == d.WindowLabel && Source == d.Source &&
                LoadedStill == d.LoadedStill && SourceRouterID == d.SourceRouterID &&
                SourceRouterInput == d.SourceRouterInput && InputConfigID == d.InputConfigID &&
                LinearKeySource == d.LinearKeySource && LinearKeyRouterID == d.LinearKeyRouterID &&
                LinearKeyRouterInput == d.LinearKeyRouterInput && AspectRatio == d.AspectRatio &&
                LayerRect == d.LayerRect && AoiRect == d.AoiRect && CloneRect == d.CloneRect &&
                ElementType == d.ElementType && Transparency == d.Transparency &&
                IsMixer == d.IsMixer && IsFrozen == d.IsFrozen && IsLocked == d.IsLocked && IsSlave == d.IsSlave &&
                AlwaysRelative == d.AlwaysRelative && AutoSyncOnTimingChange == d.AutoSyncOnTimingChange &&
                IsBackground == d.IsBackground && IsHardwarePreview == d.IsHardwarePreview &&
                IsMixing == d.IsMixing && IsWithinPixelSpace == d.IsWithinPixelSpace &&
                HdcpAuthenticated == d.HdcpAuthenticated && StereoMode == d.StereoMode &&
                InputConnectionDetected == d.InputConnectionDetected && CurrentInputID == d.CurrentInputID &&
                LayerIndex == d.LayerIndex &&
                Equals(FrameConfig, d.FrameConfig) && Equals(KeyFrame, d.KeyFrame);
        }

        public override int GetHashCode()
        {
            // Uses only fields that Equals also compares, so equal snapshots hash alike. Example:
            // LayerID 3, PixelSpaceID 1 and Transparency 255 give 3 ^ 256 ^ 16711680 = 16711939.
            return LayerID ^ (PixelSpaceID << 8) ^ (Transparency << 16);
        }

        public override string ToString()
        {
            // Shows the still path when one is loaded, else the source name, e.g. "Layer 3:
            // Camera1".
            return string.Format("Layer {0}: {1}", LayerID, string.IsNullOrEmpty(LoadedStill) ? Source : LoadedStill);
        }
    }
}
