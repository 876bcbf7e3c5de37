/*
 * Models one mixer layer. It holds the layer's transparency, keyframe geometry, current source or
 * still and pixel space, and turns changes to them into updates once per field. Callers such as
 * MixOn, MixTo, MixOff, ApplyKeyFrame, MorphToKeyFrame and RunEffect only change state while
 * holding mixerLock or effectLock. VerticalIntervalHandler then advances the mix and the effect
 * once per vertical interval. It sends changed keyframe or transparency state to the element whose
 * start layer this is, or raises BackgroundLayerUpdated for a background layer. Elements passed to
 * RunElement run on a dedicated background thread that an AutoResetEvent wakes. A program layer
 * may own a virtual preview layer that follows its startup, shutdown, frame config, vertical
 * intervals and element runs.
 */
namespace FenvoRix {
    using System;
    using System.Collections.Generic;
    using Vista.SystemManager;
    using Vista.Diagnostics;
    using Vista.SystemManager.Cricket.LE;
    using System.Threading;
    using System.Drawing;
    using System.IO;
    
    
    /// <summary>
    /// Implements IComparable by LayerID, so sorting a list of layers puts them in layer id order.
    /// </summary>
    public class LayerBase : InputBase, IComparable {
        /// <summary>
        /// Cue offset from the latest RunElement call. It stays -1 until one arrives, and the
        /// element thread runs nothing while it is negative.
        /// </summary>
        public int LastCueOffset {
            get { return this.lastCueOffset; }
            set { this.lastCueOffset = value; }
        }
        
        public int FrameID {
            get {
                return this.frameID;
            }
        }
        
        public int PortID {
            get {
                return this.portID;
            }
        }
        
        /// <summary>
        /// Slave layer configuration of the element that last ran here, or null when no element has
        /// run yet.
        /// </summary>
        public SortedList<int, SlaveLayerConfig> Slaves {
            get {
                if (this.lastElement != null) {
                    return this.lastElement.Slaves;
                }
                return null;
            }
        }
        
        /// <summary>
        /// Vertical-interval width, stored by Startup. The setter only stores the value and
        /// triggers no update.
        /// </summary>
        public int VIWidth {
            get {
                return this.viWidth;
            }
            set {
                this.viWidth = value;
            }
        }
        
        /// <summary>
        /// These events are cleared by Shutdown, which Startup itself calls first, so handlers must
        /// be attached after Startup.
        /// </summary>
        public event EventHandler PixelSpaceChanged;
        
        public event EventHandler StillBegin;
        
        public event EventHandler StillProgress;
        
        public event EventHandler StillLoaded;
        
        public event EventHandler PromCompleted;
        
        public event EventHandler PromBegin;
        
        public event EventHandler MadeVisible;
        
        public event EventHandler MadeInVisible;
        
        public event EventHandler MadeOpaque;
        
        public event EventHandler EffectCompleted;
        
        public event EventHandler BackgroundLayerUpdated;
        
        /// <summary>
        /// True while the element thread is inside an element run. It is cleared in that loop's
        /// finally block, even after an exception.
        /// </summary>
        public bool ScriptRunning {
            get {
                return this.scriptRunning;
            }
        }
        
        public LayerBase ProgramLayer {
            get {
                return this.programLayer;
            }
        }
        
        public LayerBase PreviewLayer {
            get {
                return this.previewLayer;
            }
        }
        
        /// <summary>
        /// True only for the child layer that the constructor creates: it points back to its
        /// program layer and owns no preview of its own. A layer with neither link counts as a
        /// program layer.
        /// </summary>
        public bool IsPreviewLayer {
            get {
                if ((this.programLayer != null 
                            && (this.previewLayer == null))) {
                    return true;
                }
                return false;
            }
        }
        
        /// <summary>
        /// A still counts as loaded once LoadStill records a non-empty path. ClearStills and failed
        /// lookups reset it to empty.
        /// </summary>
        public bool IsStillLoaded {
            get {
                return !String.IsNullOrEmpty(this.loadedStill);
            }
        }
        
        /// <summary>
        /// Fixed by the layer's role alone. ActiveBus below also accounts for zoom.
        /// </summary>
        public MixerBus Bus {
            get {
                if (!this.IsPreviewLayer) {
                    return MixerBus.Program;
                }
                return MixerBus.Preview;
            }
        }
        
        /// <summary>
        /// Unlike Bus, a program layer reports the preview bus when its pixel space is null or has
        /// any scale other than 1. This is the value RunElement checks before forwarding scripts to
        /// the preview layer.
        /// </summary>
        public MixerBus ActiveBus {
            get {
                if (this.IsPreviewLayer) {
                    return MixerBus.Preview;
                }
                // PGM layers should move to the preview bus if they become zoomed.
                if (((this.ps == null) 
                            || (this.ps.Scale != 1F))) {
                    return MixerBus.Preview;
                }
                return MixerBus.Program;
            }
        }
        
        public ElementBase LastElement {
            get {
                return this.lastElement;
            }
            set {
                this.lastElement = value;
            }
        }
        
        public object Tag {
            get {
                return this.tag;
            }
            set {
                this.tag = value;
            }
        }
        
        public int LayerID {
            get {
                return this.id;
            }
        }
        
        public string DataRoot {
            get {
                return this.dataRoot;
            }
            set {
                this.dataRoot = value;
            }
        }
        
        public string CurSource {
            get {
                return this.curSource;
            }
        }
        
        public float AspectRatio {
            get {
                return this.aspectRatio;
            }
            set {
                this.aspectRatio = value;
            }
        }
        
        public string LoadedStill {
            get {
                return this.loadedStill;
            }
            set {
                this.loadedStill = value;
            }
        }
        
        /// <summary>
        /// Resolved through getFullStillPath, so it is null when no still is loaded or when the
        /// file cannot be found either as given or in the image folder.
        /// </summary>
        public string LoadedStillFullPath {
            get {
                return this.getFullStillPath(this.loadedStill);
            }
        }
        
        public PixelSpace PixelSpace {
            get {
                return this.ps;
            }
        }
        
        /// <summary>
        /// Transparency 255 means fully hidden, so any lower value counts as visible.
        /// </summary>
        public bool IsVisible {
            get {
                return (this.transparency < 255);
            }
            set {
                // Setting this cancels any mix in progress, even when the value already matches.
                // Otherwise the layer jumps straight to 0 or 255, and processTransparencyChange
                // raises the matching made-visible, invisible or opaque event at once instead of
                // waiting for a vertical interval.
                this.mixingNow = false;
                if ((value != this.IsVisible)) {
                    if (value) {
                        this.ApplyTransparency(0);
                    }
                    else {
                        this.ApplyTransparency(255);
                    }
                    this.processTransparencyChange();
                }
            }
        }
        
        public bool IsBackground {
            get {
                return this.isBackground;
            }
            set {
                this.isBackground = value;
            }
        }
        
        /// <summary>
        /// Sets the value through ApplyTransparency, which marks it for the next vertical interval.
        /// The setter does not stop a running mix, and the mix overwrites the value on its next
        /// tick.
        /// </summary>
        public Byte Transparency {
            get {
                return this.transparency;
            }
            set {
                this.ApplyTransparency(value);
            }
        }
        
        public bool IsMixing {
            get {
                return this.mixingNow;
            }
        }
        
        /// <summary>
        /// True while mixing towards fully hidden (255), as started by MixOff or by MixTo with 255.
        /// </summary>
        public bool IsMixingOff {
            get {
                return (this.mixingNow && (this.mixEnd == 255));
            }
        }
        
        /// <summary>
        /// True while mixing towards fully opaque (0), as started by MixOn or by MixTo with 0.
        /// </summary>
        public bool IsMixingOn {
            get {
                return (this.mixingNow && (this.mixEnd == 0));
            }
        }
        
        /// <summary>
        /// Assigning here only stores the effect. ResetEffect clears effectRunning, so the effect
        /// does not play until RunEffect, RunEffectOn or RunEffectOff is used.
        /// </summary>
        public Effect Effect {
            get {
                return this.curEffect;
            }
            set {
                try {
                    System.Threading.Monitor.Enter(this.effectLock);
                    this.ResetEffect();
                    this.curEffect = value;
                    this.effectPosition = 0;
                    this.effectKeyFrame = 0;
                }
                finally {
                    System.Threading.Monitor.Exit(this.effectLock);
                }
            }
        }
        
        public bool EffectRunning {
            get {
                return this.effectRunning;
            }
        }
        
        public KeyFrame KeyFrame {
            get {
                return this.kf;
            }
        }
        
        public bool Touched {
            get {
                return this.touched;
            }
            set {
                this.touched = value;
            }
        }
        
        public FieldRate VIFieldRate {
            get {
                return this.fieldRate;
            }
        }
        
        public int VIHeight {
            get {
                return this.viHeight;
            }
            set {
                this.viHeight = value;
            }
        }
        
        public int Priority {
            get {
                return this.priority;
            }
            set {
                this.priority = value;
            }
        }
        
        public bool IsFrozen {
            get {
                return this.frozen;
            }
            set {
                this.frozen = value;
            }
        }
        
        /// <summary>
        /// Stores the config and, when it is non-null, takes its FrameID. The same config is passed
        /// down to the preview layer so both stay on one frame.
        /// </summary>
        public FrameConfig FrameConfig {
            get {
                return this.frameConfig;
            }
            set {
                this.frameConfig = value;
                if ((value != null)) {
                    this.frameID = value.FrameID;
                }
                TraceQueue.Trace(("FrameConfig set on Layer " 
                                + this.LayerID), TracingLevel.Information, this);
                if ((this.previewLayer != null)) {
                    this.previewLayer.FrameConfig = value;
                }
            }
        }
        
        public bool BordShadSuppress {
            get {
                return this.bordShadSuppress;
            }
            set {
                this.bordShadSuppress = value;
            }
        }
        
        public int LastScript {
            get {
                return this.lastScript;
            }
            set {
                this.lastScript = value;
            }
        }
        
        /// <summary>
        /// Pixel space that the keyframe's positions and sizes are measured against. It is null
        /// until ApplyPixelSpace supplies one.
        /// </summary>
        protected PixelSpace ps;
        
        protected Effect curEffect;
        
        /// <summary>
        /// Set when the keyframe or pixel space changes. VerticalIntervalHandler clears it after
        /// writing the keyframe out.
        /// </summary>
        protected bool frameNeedsUpdate;
        
        protected bool isBackground;
        
        protected bool running;
        
        /// <summary>
        /// 0 is fully opaque and 255 fully hidden. The byte default of 0 means a new layer starts
        /// visible.
        /// </summary>
        protected byte transparency;
        
        /// <summary>
        /// True while processTransition is stepping transparency from mixStart towards mixEnd.
        /// </summary>
        protected bool mixingNow;
        
        /// <summary>
        /// Set by ApplyTransparency and cleared by VerticalIntervalHandler once the change has been
        /// written.
        /// </summary>
        protected bool transparecyNeedsUpdate;
        
        protected Thread elementRunThread;
        
        protected bool effectRunning;
        
        /// <summary>
        /// Tick count inside the current effect keyframe, advanced once per vertical interval by
        /// processEffect.
        /// </summary>
        protected int effectPosition;
        
        /// <summary>
        /// Index of the effect keyframe being played. Together with effectPosition it is reset to 0
        /// whenever the effect is reset.
        /// </summary>
        protected int effectKeyFrame;
        
        protected object tag;
        
        protected ElementBase lastElement;
        
        protected bool touched;
        
        protected int priority;
        
        protected bool frozen;
        
        protected bool lastFrozen;
        
        protected bool bordShadSuppress;
        
        protected FrameConfig frameConfig;
        
        protected int frameID;
        
        protected int portID;
        
        protected int viWidth;
        
        private bool scriptRunning;
        
        protected LayerBase programLayer;
        
        protected LayerBase previewLayer;
        
        /// <summary>
        /// Transparency last seen by processTransparencyChange. Each made-visible, invisible or
        /// opaque event fires only when the value crosses a boundary relative to this.
        /// </summary>
        private int lastProcessedTransparency;
        
        protected KeyFrame kf = new KeyFrame();
        
        protected string curSource = String.Empty;
        
        /// <summary>
        /// Width divided by height; 1.25 is, for example, 800 by 640. GetAbsoluteRectangle divides
        /// the keyframe width by this to get the height.
        /// </summary>
        protected float aspectRatio = 1.25f;
        
        protected string lastThumbnail = String.Empty;
        
        private int lastCueOffset = -1;
        
        /// <summary>
        /// Auto-reset, so several RunElement calls made before the thread wakes collapse into a
        /// single run that uses the latest element, cue and script values.
        /// </summary>
        protected AutoResetEvent elementRunEvent = new AutoResetEvent(false);
        
        private int lastScript = -1;
        
        protected string loadedStill = String.Empty;
        
        /// <summary>
        /// Mix length in vertical intervals, because processTransition advances mixPos by one on
        /// each interval. The default of 60 is sixty fields.
        /// </summary>
        protected int mixDuration = 60;
        
        protected byte mixStart = 255;
        
        protected byte mixEnd;
        
        protected int mixPos;
        
        /// <summary>
        /// Guards the mix fields and transparency. Monitor is reentrant, so processTransition can
        /// call ApplyTransparency while already holding it.
        /// </summary>
        protected MixerLock mixerLock = new MixerLock();
        
        /// <summary>
        /// Guards curEffect and its position. processEffect holds it while calling ResetEffect and
        /// ApplyKeyFrame, which re-enter it on the same thread.
        /// </summary>
        protected object effectLock = new object();
        
        protected FieldRate fieldRate = FieldRate.NTSC;
        
        protected int viHeight = 1024;
        
        protected string dataRoot = @"c:\Spyder\";
        
        /// <summary>
        /// Standalone layer with no system manager. The base gets null, and no preview layer is
        /// ever created for it.
        /// </summary>
        public LayerBase(int id) : 
                base(null, id, null) {
            TraceQueue.Trace("Constructing Calculator Layer.", TracingLevel.Information, this);
            this.id = id;
        }
        
        public LayerBase(Vista.SystemManager.SystemMgr sys, int frameID, int id) : 
                this(sys, frameID, id, false) {
        }
        
        /// <summary>
        /// The isPreview flag stops the child preview layer from creating a preview of its own,
        /// which would otherwise recurse without end.
        /// </summary>
        public LayerBase(Vista.SystemManager.SystemMgr sys, int frameID, int id, bool isPreview) : 
                base(sys, id, null) {
            TraceQueue.Trace("Constructing System Layer.", TracingLevel.Information, this);
            this.frameID = frameID;
            // If the system is in preview physics mode, we will be our own preview, so no need 
            // to construct another layer.  Otherwise, this IS a program layer, so stick a 
            // preview layer on top.
            if (((isPreview == false) 
                        && ((sys != null) 
                        && ((sys.ConfigFile != null) 
                        && sys.ConfigFile.CreateVirtualPreviewLayers)))) {
                // The back-link set next is what makes IsPreviewLayer true on the child.
                this.previewLayer = new LayerBase(sys, frameID, id, true);
                this.previewLayer.programLayer = this;
            }
        }
        
        /// <summary>
        /// Restarts the layer from a clean state. Shutdown runs first, so repeated calls replace
        /// the element thread rather than adding another.
        /// </summary>
        public virtual void Startup(VideoFormatSortedList formatList, FieldRate frameRate, int viHeight, int viWidth) {
            // This will set running == false and kill any threads.
            this.Shutdown();
            // Background layers skip the base input startup. They still get an element thread and
            // still take the format and raster values below.
            if ((this.isBackground == false)) {
                base.Startup();
            }
            this.running = true;
            this.formatList = formatList;
            this.fieldRate = frameRate;
            this.viHeight = viHeight;
            this.viWidth = viWidth;
            TraceQueue.Trace((("Starting Layer " + this.id) 
                            + " Input Channel Threads"), TracingLevel.Information, this);
            // A background thread, so it never keeps the process alive. Its name tags PGM or PVW
            // to tell the two layers apart in thread listings.
            this.elementRunThread = new Thread(new ThreadStart(this.elementRunEntry));
            this.elementRunThread.IsBackground = true;
            this.elementRunThread.Name = ("Element Run Thread Layer " 
                        + (this.LayerID 
                        + (this.IsPreviewLayer ? " (PVW)" : " (PGM)")));
            this.elementRunThread.Priority = System.Threading.ThreadPriority.Normal;
            this.elementRunThread.Start();
            // Run the preview layers too.
            this.ClearStills();
            if ((this.previewLayer != null)) {
                // The preview layer is started with the same formats and raster size, so both
                // buses agree on geometry.
                this.previewLayer.Startup(formatList, frameRate, viHeight, viWidth);
            }
        }
        
        /// <summary>
        /// Stops the element loop, the base input work and the preview layer, then detaches every
        /// event handler.
        /// </summary>
        public override void Shutdown() {
            this.running = false;
            base.Shutdown();
            // Shutdown the preview layers as well.
            if ((this.previewLayer != null)) {
                this.previewLayer.Shutdown();
            }
            this.PixelSpaceChanged = null;
            this.StillBegin = null;
            this.StillProgress = null;
            this.StillLoaded = null;
            this.PromCompleted = null;
            this.PromBegin = null;
            this.MadeVisible = null;
            this.MadeInVisible = null;
            this.MadeOpaque = null;
            this.EffectCompleted = null;
            this.BackgroundLayerUpdated = null;
            // The event is signalled so that WaitOne returns and the loop sees running set to
            // false. If the thread has not ended within 10000 ms, it is aborted.
            if ((this.elementRunThread != null)) {
                this.elementRunEvent.Set();
                if ((this.elementRunThread.Join(10000) == false)) {
                    this.elementRunThread.Abort();
                }
                this.elementRunThread = null;
            }
        }
        
        protected override void autoSync(bool userInitiated) {
            // Disable auto-sync for the background layer
            if (this.isBackground) {
                return;
            }
            base.autoSync(userInitiated);
        }
        
        protected override bool canPollForAutoSyncTimingChange() {
            // disable automatic sync polling for now 
            // we don't handle this well (can cause dipped/blank pictures)
            return false;
        }
        
        protected override InputMeasurementResults getConfigFromMeasurements() {
            // do not pull data for the background layer
            // background layer is used for outputting solid color, etc.
            if (this.isBackground) {
                return null;
            }
            return base.getConfigFromMeasurements();
        }
        
        /// <summary>
        /// Starts a mix from the current transparency to fully opaque. The mix only advances when
        /// VerticalIntervalHandler calls processTransition, so dur counts vertical intervals.
        /// </summary>
        public virtual void MixOn(int dur) {
            try {
                System.Threading.Monitor.Enter(this.mixerLock);
                this.mixPos = 0;
                this.mixDuration = dur;
                this.mixStart = this.transparency;
                this.mixEnd = 0;
                this.mixingNow = true;
            }
            finally {
                System.Threading.Monitor.Exit(this.mixerLock);
            }
        }
        
        /// <summary>
        /// Method to allow transition to a specific value, just like a slider going there.
        /// </summary>
        /// <param name="dur">The duration.</param>
        /// <param name="endTransparency">The end transparency.</param>
        public void MixOn(int dur, Byte endTransparency) {
            this.MixTo(dur, endTransparency);
        }
        
        /// <summary>
        /// Example: with transparency 255, MixTo(60, 128) steps from 255 towards 128 over 60
        /// intervals. A new call restarts from wherever the previous mix had reached.
        /// </summary>
        public virtual void MixTo(int dur, Byte endTransparency) {
            try {
                System.Threading.Monitor.Enter(this.mixerLock);
                this.mixPos = 0;
                this.mixDuration = dur;
                this.mixStart = this.transparency;
                this.mixEnd = endTransparency;
                this.mixingNow = true;
            }
            finally {
                System.Threading.Monitor.Exit(this.mixerLock);
            }
        }
        
        /// <summary>
        /// Same as MixOn, but the target is 255 (fully hidden). IsMixingOff stays true until it
        /// ends.
        /// </summary>
        public virtual void MixOff(int dur) {
            try {
                System.Threading.Monitor.Enter(this.mixerLock);
                this.mixPos = 0;
                this.mixDuration = dur;
                this.mixStart = this.transparency;
                this.mixEnd = 255;
                this.mixingNow = true;
            }
            finally {
                System.Threading.Monitor.Exit(this.mixerLock);
            }
        }
        
        /// <summary>
        /// Drops pending one-shot transparency handlers so that a later mix does not raise an old
        /// caller's event.
        /// </summary>
        public void ClearTransparencyHandlers() {
            this.MadeVisible = null;
            this.MadeInVisible = null;
            this.MadeOpaque = null;
        }
        
        /// <summary>
        /// Only stores the value and marks it dirty. Events are raised by
        /// processTransparencyChange, and the write-out happens in VerticalIntervalHandler.
        /// </summary>
        public void ApplyTransparency(Byte transparency) {
            
            try {
                System.Threading.Monitor.Enter(this.mixerLock);
                this.transparency = transparency;
                this.transparecyNeedsUpdate = true;
            }
            finally {
                System.Threading.Monitor.Exit(this.mixerLock);
            }
        }
        
        /// <summary>
        /// Example: HPos 0.3 gives 2, and HPos -0.5 gives 2.5. The result depends only on the
        /// keyframe's HPos.
        /// </summary>
        public float GetOffscreenOffset(int hSize) {
            if ((this.kf.HPos >= 0)) {
                return 2;
            }
            return (Math.Abs(this.kf.HPos) + 2);
        }
        
        public void MorphToKeyFrame(KeyFrame kf, int dur) {
            this.MorphToKeyFrame(kf, dur, false);
        }
        
        /// <summary>
        /// When CanSmoothTransitionToKeyFrame allows it, the layer builds a two-keyframe effect
        /// that moves from the current position to kf. Otherwise it cuts: mix off, jump to kf, then
        /// mix back on.
        /// </summary>
        public void MorphToKeyFrame(KeyFrame kf, int dur, bool updateElement) {
            KeyFrame tempKf;
            // Don't do it if we're already running that transition (for instance, from a cue).
            if (this.CanSmoothTransitionToKeyFrame(kf)) {
                try {
                    System.Threading.Monitor.Enter(this.effectLock);
                    // Index 1 is the target of a morph effect. If a running effect is already
                    // heading to an equal keyframe, the method returns here, which also skips the
                    // updateElement step.
                    if ((this.effectRunning 
                                && ((this.curEffect != null 
                                && ((this.curEffect.KeyFrames != null 
                                && (this.curEffect.KeyFrames.Count > 1))))))) {
                        tempKf = this.curEffect.KeyFrames[1] as KeyFrame;
                        if (((tempKf != null) 
                                    && tempKf.Equals(kf))) {
                            // we're already heading there, probably from the cue.
                            return;
                        }
                    }
                    this.ResetEffect();
                    this.curEffect = new Effect(25000);
                    if (((this.sys != null) 
                                && (this.sys.ConfigFile != null))) {
                        this.curEffect.MotionType = sys.ConfigFile.ScriptDefaultMotionType;
                        this.curEffect.SpeedType = sys.ConfigFile.ScriptDefaultSpeedType;
                    }
                    // Starts from a copy of the current keyframe and a clone of the target, so
                    // later changes to either do not alter the running morph.
                    this.curEffect.KeyFrames.Add(this.GetKeyFrame());
                    this.curEffect.KeyFrames.Add(kf.Clone());
                    ((KeyFrame)(this.curEffect.KeyFrames[0])).Duration = dur;
                    // Default motion easing is 0.1 out of the start and 0.9 into the end.
                    // Otherwise the easing comes from kf.
                    if (kf.UseDefaultMotionValues) {
                        ((KeyFrame)(this.curEffect.KeyFrames[0])).EaseOut = 0.1f;
                        ((KeyFrame)(this.curEffect.KeyFrames[1])).EaseIn = 0.9f;
                    }
                    else {
                        ((KeyFrame)(this.curEffect.KeyFrames[0])).EaseOut = kf.EaseOut;
                        ((KeyFrame)(this.curEffect.KeyFrames[1])).EaseIn = kf.EaseIn;
                    }
                    this.curEffect.Name = "Morph";
                    // These fixed speed and motion types are assigned after the configured
                    // defaults above, so they are the ones the morph uses.
                    this.curEffect.SpeedType = CalcType.Bezier;
                    this.curEffect.MotionType = CalcType.Linear;
                    this.effectRunning = true;
                }
                finally {
                    System.Threading.Monitor.Exit(this.effectLock);
                }
            }
            else {
                // The cut runs on the thread pool, because it must wait for the mix-off to finish.
                // That takes several vertical intervals, and the vertical-interval thread must
                // keep ticking meanwhile.
                ThreadPool.QueueUserWorkItem(
                    delegate(object state) {
                        this.MixOff(60);
                        // Polls every 10 ms until processTransition reports the mix-off done.
                        while ((this.IsMixing)) {
                            System.Threading.Thread.Sleep(10);
                        }
                        this.ApplyKeyFrame(kf, false);
                        // Border settings are applied while blocking before the mix back on, so
                        // the layer reappears with the new borders in place.
                        this.ApplyBorderSettings(true);
                        this.MixOn(60);
                    }
                    );
            }
            // If we manually change the position, keep all the control panels outside the calc 
            // synced.
            if (updateElement) {
                this.updateElementKeyFrame(kf);
            }
        }
        
        /// <summary>
        /// Subclasses may refuse smooth morphs. MorphToKeyFrame then falls back to a cut through a
        /// mix.
        /// </summary>
        public virtual bool CanSmoothTransitionToKeyFrame(KeyFrame newKf) {
            // By default, let any keyframe be sent to the layer for immediate execution.
            return true;
        }
        
        /// <summary>
        /// Replaces any current effect and starts the new one on the next vertical interval, from
        /// keyframe 0. A null effect just stops whatever was running.
        /// </summary>
        public void RunEffectOn(Effect effect) {
            try {
                System.Threading.Monitor.Enter(this.effectLock);
                this.ResetEffect();
                this.curEffect = effect;
                if ((this.curEffect != null)) {
                    this.effectRunning = true;
                }
            }
            finally {
                System.Threading.Monitor.Exit(this.effectLock);
            }
        }
        
        /// <summary>
        /// Behaves exactly like RunEffectOn: reset, assign, and start when the effect is non-null.
        /// </summary>
        public void RunEffectOff(Effect effect) {
            try {
                System.Threading.Monitor.Enter(effectLock);
                this.ResetEffect();
                this.curEffect = effect;
                if ((this.curEffect != null)) {
                    this.effectRunning = true;
                }
            }
            finally {
                System.Threading.Monitor.Exit(this.effectLock);
            }
        }
        
        /// <summary>
        /// Same steps as RunEffectOn and RunEffectOff.
        /// </summary>
        public void RunEffect(Effect effect) {
            try {
                System.Threading.Monitor.Enter(effectLock);
                this.ResetEffect();
                this.curEffect = effect;
                if ((this.curEffect != null)) {
                    this.effectRunning = true;
                }
            }
            finally {
                System.Threading.Monitor.Exit(this.effectLock);
            }
        }
        
        /// <summary>
        /// Safe to call while effectLock is already held on the same thread. processEffect and the
        /// Effect setter rely on this.
        /// </summary>
        public void ResetEffect() {
            try {
                System.Threading.Monitor.Enter(this.effectLock);
                this.effectRunning = false;
                this.curEffect = null;
                this.effectPosition = 0;
                this.effectKeyFrame = 0;
            }
            finally {
                System.Threading.Monitor.Exit(this.effectLock);
            }
        }
        
        /// <summary>
        /// Both folders rely on DataRoot ending in a directory separator, because plain string
        /// concatenation is used.
        /// </summary>
        public string AlphaStillFolder {
            get {
                return this.DataRoot + @"Images\";
            }
        }
        
        public string StillFolder {
            get {
                return this.DataRoot + @"Images\";
            }
        }
        
        public override void ApplyInputConfig(InputConfig inputConfig) {
            this.ApplyInputConfig(inputConfig, true);
        }
        
        /// <summary>
        /// Background layers ignore input configs. Otherwise the config is copied in, its ID is
        /// taken across explicitly, and both the input config and the keyframe are written out, so
        /// the element that started here sees both.
        /// </summary>
        public virtual void ApplyInputConfig(InputConfig inputConfig, bool updateAlternateEyeIfApplicable) {
            if (this.IsBackground) {
                return;
            }
            TraceQueue.Trace(("Applying Input Config to layer " 
                            + this.id), TracingLevel.Information, this);
            this.ic.CopyFrom(inputConfig);
            this.ic.ID = inputConfig.ID;
            this.AspectRatio = this.ic.AspectRatio;
            this.writeInputConfig();
            this.writeKeyFrame();
        }
        
        /// <summary>
        /// Either the full path, or partial path to where to look.
        /// </summary>
        public virtual void LoadStill(string fileName) {
            // A null path, an empty path or the bare still folder clears the loaded still. A path
            // that exists as given is used directly. Otherwise only the file name is taken and
            // looked for in StillFolder.
            String testFileName;
            if (((fileName == null) 
                        || ((fileName == String.Empty) 
                        || (fileName == this.StillFolder)))) {
                this.loadedStill = "";
                return;
            }
            if (File.Exists(fileName)) {
                testFileName = fileName;
            }
            else {
                // Try a working folder.
                testFileName = this.getFileName(this.StillFolder, fileName);
            }
            TraceQueue.Trace(("Loading Sill " + testFileName), TracingLevel.Information, this);
            // then try the still folder.
            if (File.Exists(testFileName)) {
                try {
                    using (Image image = Image.FromFile(testFileName)) {
                        // Example: a 1920 by 1080 image gives an aspect ratio of about 1.78. The
                        // input's active and total sizes are set to the image size so the whole
                        // picture is shown, with keying and stereo turned off.
                        this.AspectRatio = (image.Width / ((Single)(image.Height)));
                        // If it's in a key input, we MUST modify the HActive/HTotal, and VActive/VTotal values, 
                        // otherwise the image will be SOL.
                        this.InputConfig.HActive = image.Width;
                        this.InputConfig.HTotal = this.InputConfig.HActive;
                        this.InputConfig.VActive = image.Height;
                        this.InputConfig.VTotal = this.InputConfig.VActive;
                        this.InputConfig.KeyerMode = KeyerMode.Off;
                        this.InputConfig.StereoMode = InputStereoMode.Off;
                        this.InputConfig.StereoElevation = 0;
                        this.writeInputConfig();
                        this.ApplyKeyFrame(this.KeyFrame);
                    }
                }
                catch {
                    // A failed image read is only logged. The lines below still freeze the layer
                    // and record the path, so IsStillLoaded becomes true either way.
                    TraceQueue.Trace(("Exception Loading Still " 
                                    + (testFileName + (" on Layer " 
                                    + this.LayerID))), TracingLevel.Information, this);
                }
                this.frozen = true;
                this.loadedStill = testFileName;
                this.lastThumbnail = testFileName;
            }
            else {
                TraceQueue.Trace(("Still doesn't exist " + testFileName), TracingLevel.Information, this);
            }
        }
        
        /// <summary>
        /// Empty in this class; subclasses override it to load a still into scaler hardware.
        /// </summary>
        public virtual void LoadStillToScaler(string fileName) {
        }
        
        /// <summary>
        /// Clears image stuff.  When a video source is applied, the image is cleared,
        /// but not the key frame.
        /// </summary>
        public virtual void ClearStills() {
            this.loadedStill = String.Empty;
        }
        
        /// <summary>
        /// Empty hook; subclasses override it to capture a still.
        /// </summary>
        public virtual void CaptureStill(string fileName) {
        }
        
        /// <summary>
        /// Empty hook; subclasses override it to capture a thumbnail.
        /// </summary>
        public virtual void CaptureThumbnail(string fileName) {
        }
        
        /// <summary>
        /// Sets the pixel space from which the control knobs pull information.
        /// </summary>
        /// <param name="ps">The pixel space this layer belongs to.  </param>
        public virtual void ApplyPixelSpace(PixelSpace ps) {
            // A null pixel space is ignored, and the previous one is kept.
            if (ps == null) {
                return;
            }
            // Notify our listeners if they should reconfigure stuff.
            bool changed = (this.ps != ps);
            this.ps = ps;
            // A background layer is recentred and sized to the whole pixel-space width. Its aspect
            // ratio is matched to that space, so it covers the space exactly.
            if (this.IsBackground) {
                // To prevent another Layer from being enlarged to fix the pixel space,
                this.KeyFrame.HPos = 0;
                this.KeyFrame.VPos = 0;
                this.KeyFrame.HSize = ps.Rect.Width;
                this.aspectRatio = (ps.Rect.Width
                            / ((Single)(ps.Rect.Height)));
            }
            if (changed) {
                this.frameNeedsUpdate = true;
                this.firePixelSpaceChanged();
            }
        }
        
        /// <summary>
        /// Gets the absolute rectangle of the image that this layer applies.  Panning and Scanning 
        /// are NOT taken into account here; this is the rectangle based soley off of the keyframe 
        /// information (panel knob settings).
        /// </summary>
        public Rectangle GetAbsoluteRectangle() {
            // Example: a pixel space of (0,0,1920,1080) with scale 1, HSize 800, aspect ratio 1.25
            // and offset 0 gives a height of 640. With HPos and VPos at 0 the centre is (960,540),
            // so with no crop the result is (560,220,800,640).
            if (((this.ps == null) 
                        || (this.kf == null))) {
                return new Rectangle(0, 0, 0, 0);
            }
            float halfWidthAbs = (((Single)(this.ps.Rect.Width)) / 2);
            // Midpoint of the frame's pixel space used for global coordinates
            float midPX = (this.ps.Rect.X + halfWidthAbs);
            float halfHeightAbs = (((Single)(this.ps.Rect.Height)) / 2);
            float midPY = (this.ps.Rect.Y + halfHeightAbs);
            float totWidth;
            // HSize is relative to the "local" coordinate system of 800 width or whatever.
            if ((this.ps.Scale == 1)) {
                totWidth = this.kf.HSize;
            }
            else {
                totWidth = (this.kf.HSize * this.ps.Scale);
            }
            // Height comes from width divided by the aspect ratio plus the keyframe's offset. An
            // offset that makes the sum zero would divide by zero.
            float totHeight = ((float)(totWidth / (this.AspectRatio + this.kf.AspectRatioOffset)));
            float cropSizeH = ((float)(totHeight * this.kf.TopCrop));
            float cropSizeL = ((float)(totWidth * this.kf.LeftCrop));
            float cropSizeV = ((float)(totHeight * this.kf.BottomCrop));
            float cropSizeR = ((float)(totWidth * this.kf.RightCrop));
            // HPos and VPos are measured in half-widths and half-heights of the pixel space. HPos
            // 1 puts the image centre on the right edge, and -1 on the left edge.
            float imgMidX = (midPX + (this.kf.HPos * halfWidthAbs));
            float imgMidY = (midPY + (this.kf.VPos * halfHeightAbs));
            float imgWidth = ((totWidth 
                        - cropSizeL) 
                        - cropSizeR);
            // Crops totalling more than the full size are clamped to a zero-size image rather than
            // a negative one.
            if ((imgWidth < 0)) {
                imgWidth = 0;
            }
            float imgHeight = ((totHeight 
                        - cropSizeH) - cropSizeV);
            if ((imgHeight < 0)) {
                imgHeight = 0;
            }
            int rectX;
            int rectY;
            // Anchor 0 keeps the cropped image centred on the keyframe position. Example with
            // LeftCrop 0.1 on the 800-wide case: width 720, X = 960 - 360 = 600. Any other anchor
            // keeps the uncropped placement and cuts into it, giving X = 960 - 400 + 80 = 640.
            if ((this.kf.CropAnchor == 0)) {
                rectX = ((int)(Math.Round(((double)((imgMidX - (imgWidth / 2)))))));
                rectY = ((int)(Math.Round(((double)((imgMidY - (imgHeight / 2)))))));
                return new Rectangle(rectX, rectY, ((int)(Math.Round(((double)(imgWidth))))), ((int)(Math.Round(((double)(imgHeight))))));
            }
            else {
                // We're cropping our "global" anchored image on the local sub-region.
                rectX = ((int)(Math.Round(((double)((imgMidX - (totWidth / 2) + cropSizeL))))));
                rectY = ((int)(Math.Round(((double)((imgMidY - (totHeight / 2) + cropSizeH))))));
                return new Rectangle(rectX, rectY, ((int)(Math.Round(((double)(imgWidth))))), ((int)(Math.Round(((double)(imgHeight))))));
            }
        }
        
        /// <summary>
        /// Gets the absolute rectangle of our AOI, taking all key frame power panel settings into account.
        /// </summary>
        public Rectangle GetAOIRectangle() {
            // Area of the input picture that is shown, in input pixels. Zoom narrows it around the
            // centre, pan shifts it, and it is pushed back inside the input's edges before crops
            // and crop offsets are applied.
            if (((this.kf == null) 
                        || (this.ic == null))) {
                return Rectangle.Empty;
            }
            // Pull the H/VActive at first.  If it's a Cricket hardware type, it may change later.
            int imageWidth = this.ic.HActive;
            int imageHeight = this.ic.VActive;
            // For this hardware family, an attached linear key input can only make the usable area
            // smaller. The smaller of the two active sizes is taken on each axis.
            if ((this is LayerCricketBase)) {
                // Set our H/VActive information.  If the current element is a Linear Key, we will be using
                // the key information instead of the video input information.
                LayerCricketBase ckb = (LayerCricketBase)this;
                if ((ckb.CurrentLinearKeyInput != null)) {
                    InputConfig linearKeyConfig = ckb.CurrentLinearKeyInput.InputConfig;
                    if ((linearKeyConfig != null)) {
                        if ((linearKeyConfig.HActive < imageWidth)) {
                            imageWidth = linearKeyConfig.HActive;
                        }
                        if ((linearKeyConfig.VActive < imageHeight)) {
                            imageHeight = linearKeyConfig.VActive;
                        }
                    }
                }
            }
            // Don't let it shrink too much:
            if ((this.kf.Zoom < 1)) {
                // This clamps the stored keyframe itself, not a local copy, so everything that
                // reads it afterwards also sees a zoom of at least 1.
                this.kf.Zoom = 1;
            }
            // The width/height of the area of interest, in pixels.
            float aoiWidth = ((1 / this.kf.Zoom) * imageWidth);
            float aoiHeight = ((1 / this.kf.Zoom) * imageHeight);
            // Now, calculate the upper left based on the width, the center, and the pan adjustment.
            // Then, clamp it to never go off the left edge.
            int left = ((int)(Math.Round(((double)((((imageWidth - aoiWidth) / 2) 
                            + this.kf.PanH))))));
            if ((left < 0)) {
                left = 0;
            }
            int right = ((int)(Math.Round(((double)((left + aoiWidth))))));
            // Example: 1920 by 1080 active with zoom 2 gives a 960 by 540 window at left 480. With
            // PanH 600, left becomes 1080 and right 2040, which passes the edge, so the window is
            // pushed back to left 960 and right 1920.
            if ((right > this.ic.HActive)) {
                right = imageWidth;
                left = (imageWidth - ((int)(aoiWidth)));
            }
            // Same thing for the Y axis.
            int top = ((int)(Math.Round(((double)((((imageHeight - aoiHeight) / 2) 
                            + this.kf.PanV))))));
            if ((top < 0)) {
                top = 0;
            }
            int bot = ((int)(Math.Round(((double)((top + aoiHeight))))));
            if ((bot > this.ic.VActive)) {
                bot = imageHeight;
                top = (imageHeight - ((int)(aoiHeight)));
            }
            // Keyframe crops are fractions of the zoomed window. LeftCrop 0.1 on a width of 960
            // moves left in by 96, plus the input's own crop offset.
            left = left + ((int)(Math.Round((this.kf.LeftCrop * aoiWidth)))) 
                        + this.ic.CropOffsetLeft;
            right = (right 
                        - (((int)(Math.Round((this.kf.RightCrop * aoiWidth)))) 
                        + this.ic.CropOffsetRight));
            top = (top 
                        + (((int)(Math.Round((this.kf.TopCrop * aoiHeight)))) 
                        + this.ic.CropOffsetTop));
            bot = (bot 
                        - (((int)(Math.Round((this.kf.BottomCrop * aoiHeight)))) 
                        + this.ic.CropOffsetBottom));
            // Crossed edges are collapsed to a zero-size rectangle rather than a negative width or
            // height.
            if ((right < left)) {
                right = left;
            }
            if ((bot < top)) {
                bot = top;
            }
            return new Rectangle(left, top, (right - left), (bot - top));
        }
        
        /// <summary>
        /// Places the clone image of a layer from its absolute rectangle: mirrored about the
        /// pixel-space centre, or shifted by a fraction of half the width. Any other clone mode
        /// returns the rectangle unchanged.
        /// </summary>
        public Rectangle GetCloneRectangle(Rectangle absolute) {
            if (((this.ps == null) 
                        || (this.kf == null))) {
                return new Rectangle(0, 0, 0, 0);
            }
            // Midpoint of the frame's pixel space used for global coordinates
            int halfWidth = (this.ps.Rect.Width / 2);
            int midPX = (this.ps.Rect.X + halfWidth);
            // In this pixel-space mode on non-Cricket hardware, no clone is produced unless the
            // input has a stereo mode set.
            if ((this.ps.SSOMode1 && (this.sys.HardwareType != HardwareType.Cricket))) {
                if (((this.ic == null) 
                            || (this.ic.StereoMode == InputStereoMode.Off))) {
                    return Rectangle.Empty;
                }
            }
            Rectangle result = absolute;
            // Example: centre 960, absolute X 100 and width 400 gives X = 960 + 860 - 400 = 1420.
            // The clone's right edge at 1820 mirrors the original's left edge at 100.
            if ((this.KeyFrame.CloneMode == CloneMode.Mirror)) {
                result.X = (midPX + ((midPX 
                            - absolute.X) - absolute.Width));
            }
            else {
                // Example: a half width of 960 and a CloneOffset of 0.5 shift the clone 480 pixels
                // to the right.
                if ((this.KeyFrame.CloneMode == CloneMode.Offset)) {
                    result.X = (absolute.X 
                                + ((int)((halfWidth * this.kf.CloneOffset))));
                }
            }
            return result;
        }
        
        public void ApplySource(string source) {
            this.ApplySource(source, false);
        }
        
        /// <summary>
        /// A null source is ignored. Otherwise it becomes CurSource, and with updateElement it is
        /// also written into the last element so outside controls stay in step.
        /// </summary>
        public virtual void ApplySource(string source, bool updateElement) {
            if ((source == null)) {
                return;
            }
            this.curSource = source;
            if (updateElement) {
                this.updateElementSource(source);
            }
        }
        
        public void ApplyKeyFrame(KeyFrame keyFrame) {
            this.ApplyKeyFrame(keyFrame, false);
        }
        
        /// <summary>
        /// Keeps a clone, so later changes by the caller do not alter the layer. The change reaches
        /// the hardware through frameNeedsUpdate on the next vertical interval.
        /// </summary>
        public virtual void ApplyKeyFrame(KeyFrame keyFrame, bool updateElement) {
            if ((keyFrame == null)) {
                return;
            }
            this.kf = ((KeyFrame)(keyFrame.Clone()));
            this.frameNeedsUpdate = true;
            if (updateElement) {
                this.updateElementKeyFrame(this.kf);
            }
        }
        
        public virtual void ApplyBorderSettings() {
            this.ApplyBorderSettings(false);
        }
        
        /// <summary>
        /// Border settings belong to the element and are applied only when this layer is that
        /// element's start layer.
        /// </summary>
        public virtual void ApplyBorderSettings(bool blockUntilComplete) {
            if (((this.lastElement != null) 
                        && (this.lastElement.StartLayer == this.LayerID))) {
                this.lastElement.AfterStartLayerBorderApply(this.sys, this, blockUntilComplete);
            }
        }
        
        /// <summary>
        /// Returns a copy, so callers cannot change the layer's keyframe without going through
        /// ApplyKeyFrame.
        /// </summary>
        public KeyFrame GetKeyFrame() {
            return ((KeyFrame)(this.kf.Clone()));
        }
        
        /// <summary>
        /// Background layers have no input raster to adjust. For other layers the edge change is
        /// applied and then written at once.
        /// </summary>
        public virtual void SetRasterSizePos(OutputEdge edge, int delta) {
            if (this.isBackground) {
                return;
            }
            this.InputConfig.SetRasterSizePos(edge, delta);
            this.writeInputConfig();
        }
        
        public string LastThumbnail {
            get {
                return this.lastThumbnail;
            }
            set {
                this.lastThumbnail = value;
            }
        }
        
        /// <summary>
        /// Ids 0 and 1 are background layers; later ids are numbered from 1. Example: id 0 is
        /// "Background Layer 1", id 1 is "Background Layer 2" and id 2 is "Layer 1".
        /// </summary>
        public override string ToString() {
            if ((this.id < 2)) {
                return ("Background Layer " 
                            + (this.id + 1));
            }
            else {
                return ("Layer " + (this.id - 1));
            }
        }
        
        /// <summary>
        /// Captures the layer's current content as a new element. A loaded still wins over a
        /// source, and the current keyframe is stored at offset 0 in either case.
        /// </summary>
        public ElementBase CreateElementFromLayer(SystemMgr sys) {
            ElementBase element = null;
            if (((this.LoadedStill != null) 
                        && (this.LoadedStill != String.Empty))) {
                element = new ElementStill();
                element.StartLayer = ((UInt16)(this.LayerID));
                ((ElementStill)(element)).FileName = this.LoadedStill;
                element.KeyFrames.Add(0, this.kf);
                element.ThumbNail = this.LoadedStill;
            }
            else {
                // CurSource starts as an empty string rather than null, so this branch is taken
                // whenever no still is loaded.
                if ((this.CurSource != null)) {
                    element = new ElementSource(this);
                    Source source = sys.Sources[this.CurSource];
                    ((ElementSource)(element)).Source = this.CurSource;
                    element.AddSource(0, this.CurSource);
                    element.AddKeyFrame(0, this.kf);
                    if ((source != null)) {
                        element.ThumbNail = source.Thumbnail;
                    }
                }
            }
            // Link the newly constructed element to the program pixel space if 
            // necessary.
            PixelSpace ps = sys.PreviewPixelSpaces.GetProgramPixelSpace(this.PixelSpace.ID);
            if ((ps != null)) {
                element.PixelSpaceID = ps.ID;
            }
            else {
                element.PixelSpaceID = this.PixelSpace.ID;
            }
            return element;
        }
        
        /// <summary>
        /// Hands the element to the element run thread of this layer, or to the preview layer
        /// when preview-only scripting is enabled on the program bus.
        /// </summary>
        /// <param name="element">The element to transition to.  This is an element stored in preview.</param>
        public void RunElement(ElementBase element, int cueOffset, int scriptID) {
            // With preview-only scripting on, a layer showing on the program bus passes the
            // element to its preview layer instead of running it itself.
            if ((sys.PreviewOnlyScriptingEnabled 
                        && (this.ActiveBus == MixerBus.Program))) {
                // The user wants to see a straight rendition of what the scripting engine is telling
                // us to do.
                if ((this.previewLayer != null)) {
                    this.previewLayer.RunElement(element, cueOffset, scriptID);
                    return;
                }
            }
            else {
                // Only stores the request and wakes the element thread, which reads these fields
                // when it runs. Values stored before it wakes replace earlier ones.
                this.lastElement = element;
                this.lastCueOffset = cueOffset;
                this.lastScript = scriptID;
                this.elementRunEvent.Set();
            }
        }
        
        /// <summary>
        /// Called ASAP after the VI comes in, this method provides an opportunity for layers 
        /// to perform some operations, such as change a transition when requested.
        /// </summary>
        public virtual void VerticalIntervalHandler() {
            // Order matters: the mix step and the effect step set the dirty flags first, so the
            // flush below writes their results in the same interval.
            this.processTransition();
            this.processEffect();
            // Both flags are cleared together and answered with a single write: an event for a
            // background layer, or a keyframe write otherwise. Touched is left set for others to
            // read and reset.
            if ((this.transparecyNeedsUpdate 
                        || this.frameNeedsUpdate)) {
                this.touched = true;
                this.transparecyNeedsUpdate = false;
                this.frameNeedsUpdate = false;
                if (this.IsBackground) {
                    this.fireBackgroundUpdated();
                }
                else {
                    this.writeKeyFrame();
                }
            }
            // Notify preview layers that the VI has happened.
            if ((this.previewLayer != null)) {
                // The preview layer gets its tick only after this layer has finished its own.
                this.previewLayer.VerticalIntervalHandler();
            }
        }
        
        protected virtual void fireStillProgress(string msg, int pos, int total) {
            if ((this.StillProgress != null)) {
                // The fraction is pos divided by total in floating point. Example: 25 of 100
                // reports 0.25.
                this.StillProgress(this, new ProgressEventArgs(msg, ((float)(pos / ((float)(total))))));
            }
        }
        
        /// <summary>
        /// Create a pathy thingy.
        /// </summary>
        /// <param name="path">The path that should be used.  </param>
        /// <param name="fileName">The file name that should be used.  THIS SHOULD NEVER HAVE THE PATH IN IT.  </param>
        /// <returns>Returns the concatenated path, along with the so called proper directory separator.  </returns>
        protected string getFileName(string path, string fileName) {
            // The directory part of fileName is stripped, and path must already end with a
            // separator. Example: a full path ending in a.png becomes the folder followed by
            // a.png.
            return (path + Path.GetFileName(fileName));
        }
        
        protected void fireStillBegin(string msg) {
            if ((this.StillBegin != null)) {
                this.StillBegin(this, new EventArgs());
            }
        }
        
        protected void fireStillComplete(string msg) {
            // The message is only traced; handlers receive empty EventArgs.
            TraceQueue.Trace(("Still Complete " + msg), TracingLevel.Information, this);
            if ((this.StillLoaded != null)) {
                this.StillLoaded(this, new EventArgs());
            }
        }
        
        protected void firePromBegin(string msg) {
            if ((this.PromBegin != null)) {
                this.PromBegin(this, new EventArgs());
            }
        }
        
        protected void firePromComplete(string msg) {
            // The message is only traced; handlers receive empty EventArgs.
            TraceQueue.Trace(("Prom Complete " + msg), TracingLevel.Information, this);
            if ((this.PromCompleted != null)) {
                this.PromCompleted(this, new EventArgs());
            }
        }

        /// <summary>
        /// The element that started on this layer is told first, then InputConfigLoaded listeners
        /// are notified.
        /// </summary>
        protected override void writeInputConfig() {
            ElementSource elementSource = this.lastElement as ElementSource;
            if ((elementSource != null
                && (elementSource.StartLayer == this.LayerID))) {
                elementSource.AfterLoadStartLayerSource(this.sys, this);
            }
            this.OnInputConfigLoaded(new EventArgs());
        }
        
        /// <summary>
        /// The keyframe is sent only to an element whose start layer is this one. With no element
        /// run yet, nothing is written.
        /// </summary>
        protected virtual void writeKeyFrame() {
            if (((this.lastElement != null) 
                        && (this.lastElement.StartLayer == this.LayerID))) {
                this.lastElement.AfterWriteStartLayerKeyFrame(this.sys, this, this.kf);
            }
        }
        
        /// <summary>
        /// Transparency has no write path of its own here. A background layer raises its update
        /// event, and any other layer rewrites its keyframe.
        /// </summary>
        protected virtual void writeTransparency() {
            if (this.isBackground) {
                this.fireBackgroundUpdated();
                return;
            }
            this.writeKeyFrame();
        }
        
        protected void fireBackgroundUpdated() {
            if ((this.BackgroundLayerUpdated != null)) {
                this.BackgroundLayerUpdated(this, new EventArgs());
            }
        }
        
        /// <summary>
        /// Each wake-up takes one element request. With no element, the layer waits for any running
        /// mix and then fades itself out. With a cue offset of 0 or more, the element runs on this
        /// thread.
        /// </summary>
        private void elementRunEntry() {
            while (this.running) {
                this.elementRunEvent.WaitOne();
                if ((this.running == false)) {
                    return;
                }
                // Snapshots for the preview hand-off in finally, so a RunElement call arriving
                // during the run cannot change what is passed on.
                ElementBase lastElementLocal = this.lastElement;
                int lastScriptLocal = this.lastScript;
                int lastCueOffsetLocal = this.lastCueOffset;
                try {
                    this.scriptRunning = true;
                    if ((this.lastElement == null)) {
                        while (this.IsMixing) {
                            System.Threading.Thread.Sleep(16);
                        }
                        // Mix off if not already doing so; this handles freeze on output.
                        if (this.IsVisible) {
                            this.MixOff(30);
                            // 30 intervals of mix-off fit inside this roughly one-second pause at
                            // typical field rates, so the fade finishes before the next request is
                            // taken.
                            Thread.Sleep(990);
                        }
                        continue;
                    }
                    if (((this.lastElement != null) 
                                && (this.lastCueOffset >= 0))) {
                        // Run blocks this thread for the length of the element. New requests
                        // meanwhile only update the fields and leave the event set for the next
                        // loop.
                        this.lastElement.Run(this.sys, this, this.lastScript, this.lastCueOffset);
                        continue;
                    }
                    if ((this.lastCueOffset < 0)) {
                        continue;
                    }
                }
                catch (Exception ex) {
                    TraceQueue.Trace(("Exception loading image to layer: " 
                                    + ex.Message), TracingLevel.Warning, this);
                }
                finally {
                    // Because continue still passes through finally, the preview layer is handed
                    // every element this layer handled, including the null case.
                    this.scriptRunning = false;
                    // Tell our preview layer to perform as we do...
                    if ((this.previewLayer != null)) {
                        // The preview copy gets the cue offset plus one. Example: program cue 0
                        // makes the preview run cue 1, which keeps preview one cue ahead.
                        this.previewLayer.RunElement(lastElementLocal, (lastCueOffsetLocal + 1), lastScriptLocal);
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes a manual source change into the last element. A source element simply takes the
        /// new source, while a mixer element stores it at the cue slot in effect. Other element
        /// types are left unchanged.
        /// </summary>
        private void updateElementSource(string source) {
            if ((this.lastElement == null)) {
                return;
            }
            // Handle like a change
            // Are we a source?
            if ((this.lastElement is ElementSource)) {
                ((ElementSource)(this.lastElement)).Source = source;
            }
            else {
                // Are we a mixer?
                if ((this.lastElement is ElementMixer)) {
                    // Searches down from the current cue for the nearest slot that already has a
                    // source. Example: cue 5 with sources at 0 and 3 settles on 3, and a cue with
                    // nothing at or below it ends at 0.
                    int offset = this.lastCueOffset;
                    // Replace source with this offset?
                    for (; (((offset > 0) 
                                && !this.lastElement.Sources.Contains(offset))); offset--) {
                    }
                    // Was nothing found at offset[0]?
                    if ((this.lastElement.Sources.Count == 0)) {
                        this.lastElement.Sources.Add(0, source);
                        offset = 0;
                    }
                    this.lastElement.Sources.Add(offset, source);
                }
            }
        }
        
        /// <summary>
        /// Method to update our element's keyframe.
        /// </summary>
        /// <param name="keyFrame">The new keyframe from which to base our legacy data upon.</param>
        private void updateElementKeyFrame(KeyFrame keyFrame) {
            // No element means nothing to sync. Otherwise the element decides how to fold the
            // keyframe into its own data.
            if ((this.lastElement == null)) {
                return;
            }
            this.lastElement.UpdateElementKeyFrame(this.sys, this, keyFrame);
        }
        
        /// <summary>
        /// This method was written to avoid a deadlock.
        /// </summary>
        private void raiseEffectCompletedAsync() {
            // After Shutdown the event is not raised. Otherwise the handler is queued to the
            // thread pool, because processEffect calls this while holding effectLock and a handler
            // that started a new effect would block on it.
            if ((this.running == false)) {
                return;
            }
            ThreadPool.QueueUserWorkItem(new WaitCallback(
                        delegate(object state) {
                            try {
                                if ((this.EffectCompleted != null)) {
                                    this.EffectCompleted(this, new EventArgs());
                                }
                                // Cleared after one call, so each run needs a fresh subscription.
                                this.EffectCompleted = null;// Only once: user must reassign each time they run something utilizing this handler.
                            }
                            catch {
                                TraceQueue.Trace(("Exception in Effect Completed Thread"), TracingLevel.Error, this);
                            }
                        }
                        ));
        }
        
        /// <summary>
        /// Called once per vertical interval. It applies the effect at the current keyframe and
        /// position, then advances the position, moves to the next keyframe, loops, or finishes and
        /// applies the final keyframe.
        /// </summary>
        private void processEffect() {
            KeyFrame kf;
            try {
                System.Threading.Monitor.Enter(this.effectLock);
                if (this.effectRunning) {
                    // An effect with no keyframes left is reset, so that later intervals stop
                    // entering this block.
                    if (((this.curEffect == null) 
                                || (this.effectKeyFrame >= this.curEffect.KeyFrames.Count))) {
                        // We can't anymore, so return.  Kill the effect so this doesn't get called forever.
                        this.ResetEffect();
                        return;
                    }
                    // Holdoff delays the start by one interval per unit. It counts down on the
                    // effect object itself.
                    if ((this.curEffect.Holdoff > 0)) {
                        this.curEffect.Holdoff--;
                        return;
                    }
                    kf = ((KeyFrame)(this.curEffect.KeyFrames[this.effectKeyFrame]));
                    if ((kf == null)) {
                        return;
                    }
                    Transforms.Transform(this.curEffect, this, this.effectKeyFrame, this.effectPosition);
                    // Example: a keyframe with Duration 60 is transformed at positions 0 through
                    // 60, and at 60 playback moves to the next keyframe. Later keyframes start at
                    // position 1, so their first tick does not repeat the previous keyframe's
                    // endpoint.
                    if ((this.effectPosition >= kf.Duration)) {
                        this.effectKeyFrame++;
                        this.effectPosition = 1;
                        
                        // Is the effect ending/looping?
                        if ((this.effectKeyFrame == this.curEffect.KeyFrames.Count 
                                    && this.curEffect.IsLoop)) {
                            this.effectPosition = 1;
                            this.effectKeyFrame = 0;
                        }
                        // Is the effect done?
                        if ((this.effectKeyFrame == (this.curEffect.KeyFrames.Count - 1)
                                    && !this.curEffect.IsLoop)) {
                            this.ApplyKeyFrame((this.Effect.KeyFrames[this.effectKeyFrame] as KeyFrame));
                            this.effectRunning = false;
                            this.effectPosition = 0;
                            this.effectKeyFrame = 0;
                            this.curEffect = null;
                            this.raiseEffectCompletedAsync();
                        }
                    }
                    else {
                        this.effectPosition++;
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this.effectLock);
            }
        }
        
        /// <summary>
        /// Advances a running mix by one step per vertical interval and applies the resulting
        /// transparency.
        /// </summary>
        private void processTransition() {
            byte outputTransparency;
            try {
                System.Threading.Monitor.Enter(this.mixerLock);
                if (this.mixingNow) {
                    this.mixPos++;
                    // The step passes the fraction mixPos divided by mixDuration together with the
                    // start and end values. Example: tick 30 of 60 passes 0.5.
                    outputTransparency = ((Byte)(Vista.Drawing.Drawing2D.Transforms.Linear((this.mixPos
                                        / ((Single)(this.mixDuration))), this.mixStart, this.mixEnd)));
                    this.ApplyTransparency(outputTransparency);
                    // Stop mixing.
                    if (((outputTransparency == this.mixEnd) 
                                || (this.mixPos >= this.mixDuration))) {
                        this.mixingNow = false;
                    }
                    // The made events are checked on every tick, so each boundary crossing is
                    // reported while the mix runs.
                    this.processTransparencyChange();
                }
            }
            finally {
                System.Threading.Monitor.Exit(this.mixerLock);
            }
        }
        
        /// <summary>
        /// Handles when transparency has changed.  This is extended this to meet MIU functionality 
        /// because MixOn > MixOff, > MixOn > Loop causes the MadeInVisible event to be raised twice.
        /// </summary>
        private void processTransparencyChange() {
            // After Shutdown no events are raised, and lastProcessedTransparency is left as it
            // was.
            if (this.running == false) {
                return;
            }
            try {
                // Raise the appropriate "made" event.
                if (this.transparency == 0xFF 
                            && lastProcessedTransparency != 0xFF) {
                    if (this.MadeInVisible != null) {
                        // Raise the event.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(
                            delegate(object state) {
                            try { 
                                this.MadeInVisible(this, new EventArgs()); 
                                // Only once per mix:
                                this.MadeInVisible = null;
                            }
                            catch(Exception ex) {
                                TraceQueue.Trace("Exception raising MadeInVisible: " + ex.Message, TracingLevel.Warning);
                            }
                        }));
                    }
                }
                else if (this.transparency == 0 && lastProcessedTransparency != 0 && this.MadeOpaque != null) {
                    if( this.MadeOpaque != null ) {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(
                          delegate(object state) {
                            try { 
                              this.MadeOpaque(this, new EventArgs());
                              // Only once per mix:
                              this.MadeOpaque = null;
                            }
                            catch(Exception ex) {
                              TraceQueue.Trace("Exception raising MadeOpaque: " + ex.Message, TracingLevel.Warning);
                            }
                          }));
                    }
                }
                else if( this.transparency < 255 && lastProcessedTransparency == 255 && this.MadeVisible != null) {
                    // Raise the event.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(
                      delegate(object state) {
                        try { 
                          this.MadeVisible(this, new EventArgs());
                          // Only once per mix:
                          this.MadeVisible = null;
                        }
                        catch(Exception ex) {
                          TraceQueue.Trace("Exception raising MadeVisible: " + ex.Message, TracingLevel.Warning);
                        }
                      }));
                }
                // Recording the value even when no event fired means a later tick at the same
                // value raises nothing.
                lastProcessedTransparency = transparency;
            }
            catch {
                TraceQueue.Trace(("Exception in Transparency Changed Handler"), TracingLevel.Error, this);
            }
        }
        
        /// <summary>
        /// Handlers are called on the caller's thread with null event arguments. Exceptions are
        /// logged rather than passed back to ApplyPixelSpace.
        /// </summary>
        private void firePixelSpaceChanged() {
            if ((this.PixelSpaceChanged != null)) {
                try {
                    this.PixelSpaceChanged(this, null);
                }
                catch (Exception eex) {
                    TraceQueue.Trace("Exception in PixelSpaceChanged: " 
                                    + eex.Message, TracingLevel.Error, this);
                }
            }
        }
        
        /// <summary>
        /// Returns the name as given when the file exists. Otherwise it looks for the bare file
        /// name in the system image folder, or in a fixed default folder when there is no system
        /// manager. It returns null when neither location has the file.
        /// </summary>
        protected string getFullStillPath(string fileName) {
            if (String.IsNullOrEmpty(fileName)) { return null; }
            // If the path appears to exist (absolute path), we're good to go.
            if (File.Exists(fileName)) {
                return fileName;
            }
            // Try the image folder as well.
            string imgPath;
            if (this.sys != null) {
                imgPath = this.sys.ImageFolder;
            }
            else {
                imgPath = "c:\\spyder\\images";
            }
            string testFn = Path.Combine(imgPath, Path.GetFileName(fileName));
            if (File.Exists(testFn)) {
                return testFn;
            }
            return null;
        }
        
        /// <summary>
        /// Sort the layers by layer id for preview (standard/new) rendering.
        /// </summary>
        public Int32 CompareTo(object obj) {
            // Orders layers by ascending LayerID. Any object that is not a layer compares as less
            // than this one.
            LayerBase other = obj as LayerBase;
            if (other != null) {
                return LayerID.CompareTo(other.LayerID);
            }
            return -1;
        }
    }
}
