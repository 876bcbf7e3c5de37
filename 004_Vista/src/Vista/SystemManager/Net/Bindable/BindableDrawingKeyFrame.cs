/*
 * Wraps a drawing key frame so that a bindable view can read and edit it, with each property
 * passing straight through to the wrapped object. A setter writes and raises a change notification
 * only when the new value differs from the current one. Two values live in this wrapper and not in
 * the wrapped object. IsDualLayerMode is worked out again whenever the stereo mode, the active
 * size or the loaded still changes. IsPatchValid is refreshed only when UpdateIsValidPatch is
 * called with a client. CopyFrom pulls a whole state in through the same setters and then
 * announces the read-only values it sets directly.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.ComponentModel;

using FenvoRix;
using FenvoRix.Bindable;
using Vista.Peripherals.Routers;
using Vista.Diagnostics;
using Vista.Extensions;

/// <summary>
/// Contains shared code for bindable objects that represent objects within the .net runtime that
/// have global scope
/// </summary>
namespace Vista.SystemManager.Net.Bindable
{
    /// <summary>
    /// Each public property forwards to BaseObject, the wrapped DrawingKeyFrame from the base
    /// wrapper type, except KeyFrame, IsPatchValid and IsDualLayerMode, which are held here.
    /// </summary>
    public class BindableDrawingKeyFrame : BindingWrapper<DrawingKeyFrame>
    {
        /// <summary>
        /// Category name under which IsPatchValid is grouped, apart from the General and Advanced
        /// groups used by the other properties.
        /// </summary>
        private const string debugCategory = "Debug";

        #region Constructors

        public BindableDrawingKeyFrame()
        {
            // The key frame wrapper is built once here and never replaced, because the field is
            // readonly; later copies write into this same instance.
            keyframe = new BindableKeyframe(BaseObject.KeyFrame);
        }
        public BindableDrawingKeyFrame(DrawingKeyFrame source)
        {
            // The source must be assigned before the key frame wrapper is built, because that
            // wrapper is made from the source's own KeyFrame.
            this.BaseObject = source;
            keyframe = new BindableKeyframe(BaseObject.KeyFrame);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Decides dual-layer mode from the wrapped object's stereo mode, its dual-link check and
        /// LoadedStill. It is called by the StereoMode, HActive, VActive and LoadedStill setters
        /// and at the end of CopyFrom. The constructors do not call it, so IsDualLayerMode stays
        /// false until one of those runs.
        /// </summary>
        protected void updateDualLayerMode()
        {

            // A left stereo mode wins over everything else. With ActiveLeft, a loaded still does
            // not turn dual-layer mode off.
            if (BaseObject.StereoMode == InputStereoMode.ActiveLeft || BaseObject.StereoMode == InputStereoMode.PassiveLeft)
            {
                IsDualLayerMode = true;
                return;
            }

            // A dual-link resolution counts only while no still is loaded; null and an empty
            // string both count as no still. With a still named "a.png", this check fails and the
            // mode falls through to false.
            if (BaseObject.IsDualLinkResolution() && String.IsNullOrEmpty(LoadedStill))
            {
                IsDualLayerMode = true;
                return;
            }

            // Only raises IsDualLayerMode's change notification if the mode was true before.
            IsDualLayerMode = false;

        }

        /// <summary>
        /// Refreshes IsPatchValid from router patch data built from the given client. If that data
        /// is not valid, or anything throws, the flag keeps its last value, which starts as true.
        /// </summary>
        public void UpdateIsValidPatch(SystemMgrClient smc)
        {
            try
            {
                // All patch data comes from this one snapshot, so the pixel space, the bus choice
                // and the patch check below all agree.
                var pd = new RouterPatchCalculationData(smc);

                if (pd.IsValid)
                {
                    // The pixel space is looked up by this layer's PixelSpaceID; the lookup may
                    // return null.
                    var ps = pd.DrawingData.GetPixelSpace(PixelSpaceID);
                    // A missing pixel space or a scale of exactly 1 checks against Program; any
                    // other scale, such as 0.5, checks against Preview. The float comparison is
                    // exact, so 0.9999 also selects Preview.
                    MixerBus dstBus = ps == null || ps.Scale == 1f ?
                        MixerBus.Program : MixerBus.Preview;

                    // The patch is checked for this layer's LayerID on the chosen bus.
                    IsPatchValid = RouterPatchHelper.SourcePatchIsValid(pd, dstBus, LayerID);
                }
            }
            catch (Exception e)
            {
                // The failure is only traced as a warning and not rethrown, so a caller cannot
                // tell a failed check from a passing one except by the trace.
                TraceQueue.Trace("Exception checking valid patch: " + e.Message, TracingLevel.Warning, this);
            }
        }

        #endregion

        #region Disabled Base Object Methods

        /// <summary>
        /// Copies a whole key frame state into this wrapper. Most values go through the setters, so
        /// each one raises a notification only if it differs, and HActive, VActive, StereoMode and
        /// LoadedStill may each re-run updateDualLayerMode on the way.
        /// </summary>
        public override void CopyFrom(DrawingKeyFrame copyFrom)
        {
            this.IsWithinPixelSpace = copyFrom.IsWithinPixelSpace;
            this.CloneRect = copyFrom.CloneRect;
            this.LayerID = copyFrom.LayerID;
            this.LayerRect = copyFrom.LayerRect;
            this.AoiRect = copyFrom.AoiRect;
            // Thumbnail is copied before Transparency, which is written as a raw byte because the
            // Transparency setter takes the inverted decimal form.
            this.Thumbnail = copyFrom.Thumbnail;
            // Transparency here is the byte from the source, and it is copied directly onto the
            // wrapped object, so the copy keeps the exact byte value.
            if (BaseObject.Transparency != copyFrom.Transparency)
            {
                BaseObject.Transparency = copyFrom.Transparency;
                OnPropertyChanged("Transparency");
            }
            this.WindowLabel = copyFrom.WindowLabel;
            this.IsFrozen = copyFrom.IsFrozen;
            this.HActive = copyFrom.HActive;
            this.VActive = copyFrom.VActive;
            // The nested key frame is copied into the existing KeyFrame wrapper, so anything bound
            // to that wrapper stays attached.
            this.KeyFrame.CopyFrom(copyFrom.KeyFrame);
            this.PixelSpaceID = copyFrom.PixelSpaceID;
            this.AspectRatio = copyFrom.AspectRatio;
            this.SourceRouterID = copyFrom.SourceRouterID;
            this.SourceRouterInput = copyFrom.SourceRouterInput;
            this.LinearKeySource = copyFrom.LinearKeySource;
            this.LinearKeyRouterID = copyFrom.LinearKeyRouterID;
            this.LinearKeyRouterInput = copyFrom.LinearKeyRouterInput;
            this.InputConfigID = copyFrom.InputConfigID;
            this.ElementType = copyFrom.ElementType;
            this.IsSlave = copyFrom.IsSlave;
            this.AlwaysRelative = copyFrom.AlwaysRelative;
            this.AutoSyncOnTimingChange = copyFrom.AutoSyncOnTimingChange;
            this.StereoMode = copyFrom.StereoMode;
            this.IsHardwarePreview = copyFrom.IsHardwarePreview;
            this.IsBackground = copyFrom.IsBackground;
            this.LastScript = copyFrom.LastScript;
            this.LastCue = copyFrom.LastCue;
            // Source, LoadedStill and LinearKeySource are compared as strings by value, so copying
            // equal text raises no notification.
            this.Source = copyFrom.Source;
            this.LoadedStill = copyFrom.LoadedStill;
            // The frame and the lock have no setters here; they are taken as they are and
            // announced with the properties read from them.
            BaseObject.FrameConfig = copyFrom.FrameConfig;
            // IsLocked has only a getter on this wrapper, so it is written on the wrapped object
            // and announced below.
            BaseObject.IsLocked = copyFrom.IsLocked;
            // IsBackground was already set through its setter above; this write stores the same
            // value again and raises nothing.
            BaseObject.IsBackground = copyFrom.IsBackground;
            // These five notifications are raised every time, changed or not, because their values
            // are set or derived without going through a setter.
            OnPropertyChanged("HardwareType");
            OnPropertyChanged("FrameAOR");
            OnPropertyChanged("IsLocked");
            OnPropertyChanged("IsVisible");
            OnPropertyChanged("IsDrawingApplicable");
            // Dual-layer mode depends on StereoMode, the active size and LoadedStill. Those are
            // all assigned above, so it has to be worked out again only after the last of them is
            // set. Setting HActive, VActive, StereoMode and LoadedStill above already triggers a
            // recompute, but only when the value changes.
            updateDualLayerMode();
        }
        #endregion

        #region Serialized Properties

        /// <summary>
        /// DataMember includes the property in data-contract serialization, and Category groups it
        /// when properties are browsed. Every other serialized property below follows the same
        /// pattern of comparing, writing and then notifying.
        /// </summary>
        [DataMember, Category("Advanced")]
        public Boolean IsWithinPixelSpace
        {
            get
            {
                return BaseObject.IsWithinPixelSpace;
            }
            set
            {
                // Comparing first means that assigning the current value raises no notification.
                if (BaseObject.IsWithinPixelSpace != value)
                {
                    BaseObject.IsWithinPixelSpace = value;

                    OnPropertyChanged("IsWithinPixelSpace");
                }
            }
        }

        /// <summary>
        /// Starts as true, so a layer that was never checked, or whose check failed, reports a
        /// valid patch.
        /// </summary>
        private bool isPatchValid = true;
        [DataMember, Category(debugCategory)]
        public bool IsPatchValid
        {
            get { return isPatchValid; }
            set
            {
                if (isPatchValid != value)
                {
                    isPatchValid = value;
                    OnPropertyChanged("IsPatchValid");
                }
            }
        }

        /// <summary>
        /// Derived value held only here; the public setter can overwrite it, but the next call to
        /// updateDualLayerMode replaces it.
        /// </summary>
        private bool dualLayerMode = false;
        [DataMember, Category("Advanced")]
        public bool IsDualLayerMode
        {
            get { return dualLayerMode; }
            set
            {
                if (dualLayerMode != value)
                {
                    dualLayerMode = value;
                    OnPropertyChanged("IsDualLayerMode");
                }
            }
        }


        /// <summary>
        /// LayerID is the layer that UpdateIsValidPatch checks the patch for.
        /// </summary>
        [DataMember, Category("General")]
        public Int32 LayerID
        {
            get
            {
                return BaseObject.LayerID;
            }
            set
            {
                if (BaseObject.LayerID != value)
                {
                    BaseObject.LayerID = value;
                    OnPropertyChanged("LayerID");
                }
            }
        }

        [DataMember, Category("General")]
        public String Source
        {
            get
            {
                return BaseObject.Source;
            }
            set
            {
                if (BaseObject.Source != value)
                {
                    BaseObject.Source = value;
                    OnPropertyChanged("Source");
                }
            }
        }

        /// <summary>
        /// LoadedStill feeds the dual-link branch of updateDualLayerMode, so a change here re-runs
        /// it. Clearing the still with a dual-link resolution can turn the mode on.
        /// </summary>
        [DataMember, Category("General")]
        public String LoadedStill
        {
            get
            {
                return BaseObject.LoadedStill;
            }
            set
            {
                if (BaseObject.LoadedStill != value)
                {
                    BaseObject.LoadedStill = value;
                    OnPropertyChanged("LoadedStill");
                    // This runs after the still is stored, so the recompute sees the new value.
                    updateDualLayerMode();
                }
            }
        }

        [DataMember, Category("General")]
        public String LinearKeySource
        {
            get
            {
                return BaseObject.LinearKeySource;
            }
            set
            {
                if (BaseObject.LinearKeySource != value)
                {
                    BaseObject.LinearKeySource = value;
                    OnPropertyChanged("LinearKeySource");
                }
            }
        }


        /// <summary>
        /// PixelSpaceID picks the pixel space whose scale decides between the Program and Preview
        /// buses in UpdateIsValidPatch.
        /// </summary>
        [DataMember, Category("General")]
        public Int32 PixelSpaceID
        {
            get
            {
                return BaseObject.PixelSpaceID;
            }
            set
            {
                if (BaseObject.PixelSpaceID != value)
                {
                    BaseObject.PixelSpaceID = value;
                    OnPropertyChanged("PixelSpaceID");
                }
            }
        }
        /// <summary>
        /// A change in active width re-runs updateDualLayerMode after the new width is stored.
        /// </summary>
        [DataMember, Category("General")]
        public Int32 HActive
        {
            get
            {
                return BaseObject.HActive;
            }
            set
            {
                if (BaseObject.HActive != value)
                {
                    BaseObject.HActive = value;
                    OnPropertyChanged("HActive");
                    updateDualLayerMode();
                }
            }
        }

        /// <summary>
        /// A change in active height re-runs updateDualLayerMode after the new height is stored.
        /// </summary>
        [DataMember, Category("General")]
        public Int32 VActive
        {
            get
            {
                return BaseObject.VActive;
            }
            set
            {
                if (BaseObject.VActive != value)
                {
                    BaseObject.VActive = value;
                    OnPropertyChanged("VActive");
                    updateDualLayerMode();
                }
            }
        }

        /// <summary>
        /// Single values are compared exactly, and a NaN never equals itself, so assigning NaN
        /// always writes and notifies.
        /// </summary>
        [DataMember, Category("General")]
        public Single AspectRatio
        {
            get
            {
                return BaseObject.AspectRatio;
            }
            set
            {
                if (BaseObject.AspectRatio != value)
                {
                    BaseObject.AspectRatio = value;
                    OnPropertyChanged("AspectRatio");
                }
            }
        }

        [DataMember, Category("General")]
        public String WindowLabel
        {
            get
            {
                return BaseObject.WindowLabel;
            }
            set
            {
                if (BaseObject.WindowLabel != value)
                {
                    BaseObject.WindowLabel = value;
                    OnPropertyChanged("WindowLabel");
                }
            }
        }

        [DataMember, Category("General")]
        public String Thumbnail
        {
            get
            {
                return BaseObject.Thumbnail;
            }
            set
            {
                if (BaseObject.Thumbnail != value)
                {
                    BaseObject.Thumbnail = value;
                    OnPropertyChanged("Thumbnail");
                }
            }
        }

        /// <summary>
        /// Virtual, so a derived wrapper may replace how the layer rectangle is read or written.
        /// Rectangles compare by position and size.
        /// </summary>
        [DataMember, Category("General")]
        public virtual Rectangle LayerRect
        {
            get
            {
                return BaseObject.LayerRect;
            }
            set
            {
                if (BaseObject.LayerRect != value)
                {
                    BaseObject.LayerRect = value;
                    OnPropertyChanged("LayerRect");
                }
            }
        }

        /// <summary>
        /// Also virtual. Two rectangles are equal only when X, Y, Width and Height all match.
        /// </summary>
        [DataMember, Category("General")]
        public virtual Rectangle CloneRect
        {
            get
            {
                return BaseObject.CloneRect;
            }
            set
            {
                if (BaseObject.CloneRect != value)
                {
                    BaseObject.CloneRect = value;
                    OnPropertyChanged("CloneRect");
                }
            }
        }

        [DataMember, Category("General")]
        public Rectangle AoiRect
        {
            get
            {
                return BaseObject.AoiRect;
            }
            set
            {
                if (BaseObject.AoiRect != value)
                {
                    BaseObject.AoiRect = value;
                    OnPropertyChanged("AoiRect");
                }
            }
        }

        [DataMember, Category("General")]
        public Boolean IsFrozen
        {
            get
            {
                return BaseObject.IsFrozen;
            }
            set
            {
                if (BaseObject.IsFrozen != value)
                {
                    BaseObject.IsFrozen = value;
                    OnPropertyChanged("IsFrozen");
                }
            }
        }

        /// <summary>
        /// Readonly, and the property has no setter, so this wrapper instance lives as long as the
        /// object does. CopyFrom fills it instead of swapping it.
        /// </summary>
        private readonly BindableKeyframe keyframe;
        [DataMember, Category("General")]
        public BindableKeyframe KeyFrame
        {
            get
            {
                return keyframe;
            }
        }

        /// <summary>
        /// Exposed as a decimal from 0 to 1 that runs opposite to the stored byte, so byte 0 reads
        /// as 1 and byte 255 reads as 0.
        /// </summary>
        [DataMember, Category("General")]
        public Decimal Transparency
        {
            get
            {
                // The decimal cast keeps the division exact. A byte of 51 gives 1 - 51/255 = 0.8.
                return 1 - (decimal)BaseObject.Transparency / Byte.MaxValue;
            }
            set
            {
                // An input of 0.8 gives 255 - 204 = 51. An input of 0.5 gives 127.5, which the
                // byte cast cuts to 127, and that reads back as about 0.502. A value that lands
                // below -1 or above 255 after the cut throws OverflowException; an input of 1.5
                // gives -127.5 and throws.
                var newTransparency = (Byte)(Byte.MaxValue - (value * Byte.MaxValue));
                // The comparison is on the converted byte, so two inputs that cut to the same byte
                // raise no notification.
                if (BaseObject.Transparency != newTransparency)
                {
                    BaseObject.Transparency = newTransparency;
                    OnPropertyChanged("Transparency");
                }
            }
        }

        [DataMember, Category("Advanced")]
        public Int32 SourceRouterInput
        {
            get
            {
                return BaseObject.SourceRouterInput;
            }
            set
            {
                if (BaseObject.SourceRouterInput != value)
                {
                    BaseObject.SourceRouterInput = value;
                    OnPropertyChanged("SourceRouterInput");
                }
            }
        }

        [DataMember, Category("Advanced")]
        public Int32 SourceRouterID
        {
            get
            {
                return BaseObject.SourceRouterID;
            }
            set
            {
                if (BaseObject.SourceRouterID != value)
                {
                    BaseObject.SourceRouterID = value;
                    OnPropertyChanged("SourceRouterID");
                }
            }
        }

        [DataMember, Category("Advanced")]
        public Int32 LinearKeyRouterID
        {
            get
            {
                return BaseObject.LinearKeyRouterID;
            }
            set
            {
                if (BaseObject.LinearKeyRouterID != value)
                {
                    BaseObject.LinearKeyRouterID = value;
                    OnPropertyChanged("LinearKeyRouterID");
                }
            }
        }

        [DataMember, Category("Advanced")]
        public Int32 LinearKeyRouterInput
        {
            get
            {
                return BaseObject.LinearKeyRouterInput;
            }
            set
            {
                if (BaseObject.LinearKeyRouterInput != value)
                {
                    BaseObject.LinearKeyRouterInput = value;
                    OnPropertyChanged("LinearKeyRouterInput");
                }
            }
        }

        [DataMember, Category("Advanced")]
        public Int32 InputConfigID
        {
            get
            {
                return BaseObject.InputConfigID;
            }
            set
            {
                if (BaseObject.InputConfigID != value)
                {
                    BaseObject.InputConfigID = value;
                    OnPropertyChanged("InputConfigID");
                }
            }
        }

        [DataMember, Category("Advanced")]
        public ElementType ElementType
        {
            get
            {
                return BaseObject.ElementType;
            }
            set
            {
                if (BaseObject.ElementType != value)
                {
                    BaseObject.ElementType = value;
                    OnPropertyChanged("ElementType");
                }
            }
        }

        [DataMember, Category("Advanced")]
        public Boolean IsSlave
        {
            get
            {
                return BaseObject.IsSlave;
            }
            set
            {
                if (BaseObject.IsSlave != value)
                {
                    BaseObject.IsSlave = value;
                    OnPropertyChanged("IsSlave");
                }
            }
        }

        [DataMember, Category("Advanced")]
        public Boolean AlwaysRelative
        {
            get
            {
                return BaseObject.AlwaysRelative;
            }
            set
            {
                if (BaseObject.AlwaysRelative != value)
                {
                    BaseObject.AlwaysRelative = value;
                    OnPropertyChanged("AlwaysRelative");
                }
            }
        }

        [DataMember, Category("Advanced")]
        public Boolean AutoSyncOnTimingChange
        {
            get
            {
                return BaseObject.AutoSyncOnTimingChange;
            }
            set
            {
                if (BaseObject.AutoSyncOnTimingChange != value)
                {
                    BaseObject.AutoSyncOnTimingChange = value;
                    OnPropertyChanged("AutoSyncOnTimingChange");
                }
            }
        }

        /// <summary>
        /// The stereo mode is the first test in updateDualLayerMode, so a change here re-runs it.
        /// </summary>
        [DataMember, Category("Advanced")]
        public InputStereoMode StereoMode
        {
            get
            {
                return BaseObject.StereoMode;
            }
            set
            {
                if (BaseObject.StereoMode != value)
                {
                    BaseObject.StereoMode = value;
                    OnPropertyChanged("StereoMode");
                    updateDualLayerMode();
                }
            }
        }

        [DataMember, Category("Advanced")]
        public Boolean IsHardwarePreview
        {
            get
            {
                return BaseObject.IsHardwarePreview;
            }
            set
            {
                if (BaseObject.IsHardwarePreview != value)
                {
                    BaseObject.IsHardwarePreview = value;
                    OnPropertyChanged("IsHardwarePreview");
                }
            }
        }

        [DataMember, Category("General")]
        public Boolean IsBackground
        {
            get
            {
                return BaseObject.IsBackground;
            }
            set
            {
                if (BaseObject.IsBackground != value)
                {
                    BaseObject.IsBackground = value;
                    OnPropertyChanged("IsBackground");
                }
            }
        }

        /// <summary>
        /// Written only through this setter; CopyFrom does not include it.
        /// </summary>
        [DataMember, Category("Advanced")]
        public Boolean IsMixer
        {
            get
            {
                return BaseObject.IsMixer;
            }
            set
            {
                if (BaseObject.IsMixer != value)
                {
                    BaseObject.IsMixer = value;
                    OnPropertyChanged("IsMixer");
                }
            }
        }

        [DataMember, Category("General")]
        public Int32 LastScript
        {
            get
            {
                return BaseObject.LastScript;
            }
            set
            {
                if (BaseObject.LastScript != value)
                {
                    BaseObject.LastScript = value;
                    OnPropertyChanged("LastScript");
                }
            }
        }

        [DataMember, Category("General")]
        public Int32 LastCue
        {
            get
            {
                return BaseObject.LastCue;
            }
            set
            {
                if (BaseObject.LastCue != value)
                {
                    BaseObject.LastCue = value;
                    OnPropertyChanged("LastCue");
                }
            }
        }
        #endregion
            /// <summary>The hardware of the frame the layer is on.</summary>
        public HardwareType HardwareType
        {
            // Has no setter; CopyFrom announces it after storing a new frame configuration.
            get { return BaseObject.HardwareType; }
        }

        /// <summary>The area of the frame the layer is on, in VI pixels.</summary>
        public Rectangle FrameAOR
        {
            // Returns Rectangle.Empty when the wrapped object has no frame configuration, so a
            // binding never sees a null frame.
            get { return BaseObject.FrameConfig == null ? Rectangle.Empty : BaseObject.FrameConfig.FrameAOR; }
        }

        public Boolean IsLocked
        {
            // Read-only on the wrapper; CopyFrom writes the wrapped object's flag directly and
            // raises the notification itself.
            get { return BaseObject.IsLocked; }
        }

        /// <summary>Shown at all: not fully transparent.</summary>
        public Boolean IsVisible
        {
            // Has no setter, so nothing here raises its notification except CopyFrom. A change in
            // Transparency alone does not announce IsVisible.
            get { return BaseObject.IsVisible; }
        }

        /// <summary>
        /// Border, shadow and title are drawn for every layer but the pixel space backgrounds.
        /// </summary>
        public Boolean IsDrawingApplicable
        {
            // Read straight from the wrapped object; the wrapper announces it only from CopyFrom.
            get { return BaseObject.IsDrawingApplicable; }
        }
    }
}
