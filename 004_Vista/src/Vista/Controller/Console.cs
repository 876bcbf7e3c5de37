/*
 * Drives a hardware control surface made of 21 segments: sixteen Segment2x8CD keypads on ports 0
 * to 15, four Segment4x4CD keypads on ports 16 to 19 and one SegmentEncoder on port 20. Input
 * arrives through ButtonAction, RotaryAction and JoyAction. Button events are routed by port and
 * by each segment's ConfigA mode to private button handlers, which change console state or call
 * the system manager. Each button event ends with Refresh, which redraws every segment through the
 * matching private update method. Shared state lives in public fields (property layer, delegation,
 * entry text, mode flags, pressed bitmasks) and in activeRegs, which holds the active register
 * index for each register type. Startup must come first, because it attaches the system manager
 * that several methods dereference without a null check; until then the data property returns a
 * local empty map.
 */
namespace Vista.Controller
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using FenvoRix;
    using Vista.Controller.Modules;

    /// <summary>
    /// Segments are keyed by port id in a SortedList. Ports run from 0 to 20 without gaps, so
    /// Refresh and getSourceSegmentMaster can use a loop counter as the key and get the segment on
    /// that port. Register indexes are 0-based everywhere in this class and are shown to the
    /// operator as index plus one.
    /// </summary>
    public class Console
    {
        #region Constants

        /// <summary>
        /// These four ports are the Segment4x4CD keypads the constructor creates after the sixteen
        /// Segment2x8CD ones. ButtonAction and UpdateSegment pick a keypad's handler by comparing
        /// its PortID with these values, so changing a port here also moves its handler.
        /// LAYER_EDIT_KEYPAD_PORT also serves as a count of 16 in the constructor, updateEntry and
        /// the name editor.
        /// </summary>
        public const int DELEGATION_KEYPAD_PORT = 18;
        public const int ENTRY_KEYPAD_PORT = 19;
        public const int LAYER_EDIT_KEYPAD_PORT = 16;
        public const int LAYER_EDIT2_KEYPAD_PORT = 17;
        /// <summary>
        /// Port of the single SegmentEncoder, which has no button handler and is drawn by
        /// updateEncoder; RotaryAction does not look at its port argument at all.
        /// </summary>
        public const int ENCODER_PORT = 20;

        /// <summary>
        /// Dead-band widths for the joystick axes. JoyAction subtracts them from each axis's
        /// distance to the centre value 128, so small deflections near the centre produce no
        /// movement.
        /// </summary>
        public const int JOY_X_WINDOW = 5;
        public const int JOY_Y_WINDOW = 5;
        public const int JOY_Z_WINDOW = 5;
        public const int TBAR_WINDOW = 5;

        #endregion

        #region Members

        public int LastUDPRevision;
        public int StatusPacketCount;
        public string IPAddress = string.Empty;
        public DateTime LastStatus = new DateTime(0);
        public DateTime IgnoreJoyTill = DateTime.Now;

        /// <summary>
        /// System manager handed to Startup. It is null before Startup and after Shutdown, and at
        /// those times the data property falls back to dummyData.
        /// </summary>
        private Vista.SystemManager.SystemMgr sys;

        #endregion

        #region Event Members

        /// <summary>
        /// Raised with the ConsoleLayouts flag after this console saves or deletes a layout. It is
        /// separate from the system manager's DataObjectChanged event, which this console listens
        /// to in sys_DataObjectChanged.
        /// </summary>
        public event Vista.SystemManager.DataObjectChangeHandler DataChanged;

        /// <summary>
        /// Wraps the flags in event args so callers can pass a DataTypes value directly.
        /// </summary>
        protected void OnDataChanged(FenvoRix.DataTypes changeTypes)
        {
            this.OnDataChanged(new Vista.SystemManager.DataObjectChangedEventArgs(
                    changeTypes));
        }

        /// <summary>
        /// Copies nothing and checks for subscribers first, so raising with no subscribers does
        /// nothing.
        /// </summary>
        protected void OnDataChanged(Vista.SystemManager.DataObjectChangedEventArgs e)
        {
            if (this.DataChanged != null)
            {
                this.DataChanged(this, e);
            }
        }

        /// <summary>
        /// Raised once at the end of each Refresh, after every segment has been updated. Shutdown
        /// clears all subscribers, and Startup calls Shutdown, so handlers must subscribe after
        /// Startup.
        /// </summary>
        public event EventHandler RefreshComplete;

        protected void OnRefreshComplete(EventArgs e)
        {
            if (this.RefreshComplete != null)
            {
                this.RefreshComplete(this, e);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The Active* properties read and write entries in activeRegs. The getters cast the boxed
        /// value back to int, so each entry must hold an int; the constructor seeds every register
        /// type with 0.
        /// </summary>
        public int ActiveLayout
        {
            get
            {
                return (int)this.activeRegs[FenvoRix.RegTypes.Layout];
            }

            set
            {
                this.activeRegs[FenvoRix.RegTypes.Layout] = value;
            }
        }

        public int ActiveCmdKey
        {
            get
            {
                return (int)this.activeRegs[FenvoRix.RegTypes.CmdKey];
            }

            set
            {
                this.activeRegs[FenvoRix.RegTypes.CmdKey] = value;
            }
        }

        public int ActiveFunctionKey
        {
            get
            {
                return (int)this.activeRegs[FenvoRix.RegTypes.FuncKey];
            }

            set
            {
                this.activeRegs[FenvoRix.RegTypes.FuncKey] = value;
            }
        }

        public int ActiveTreatment
        {
            get
            {
                return (int)this.activeRegs[FenvoRix.RegTypes.Treat];
            }
            set
            {
                this.activeRegs[FenvoRix.RegTypes.Treat] = value;
            }
        }

        public int ActiveSource
        {
            get
            {
                return (int)this.activeRegs[FenvoRix.RegTypes.Source];
            }
            set
            {
                this.activeRegs[FenvoRix.RegTypes.Source] = value;
            }
        }

        #region Layer Adjustment Properties

        /// <summary>
        /// Layer id that the encoders, joystick, treatments, function keys and layer editor act on.
        /// Layer ids in this class start at 2: bank entry i on a layer or dual-layer segment maps
        /// to layer i + 2, and the labels show the id minus one.
        /// </summary>
        public int PropertyLayer = 2;

        /// <summary>
        /// Selects which four keyframe values RotaryAction changes and which labels updateEncoder
        /// shows. buttonLayerEditor sets it from controls 4 to 8 as the control number minus 4.
        /// </summary>
        public LayerAdjustTypes PropertyLayerMode = LayerAdjustTypes.SizePosition;

        #endregion

        #region Button Pressed Properties

        /// <summary>
        /// Bitmask of held top-row buttons on layer (ConfigA 7) segments. Bit n stands for layer n
        /// + 2; for example, bits 0 and 2 mean layers 2 and 4. When it is nonzero, ApplyTreatment
        /// targets these layers instead of PropertyLayer.
        /// </summary>
        public uint LayersPressed = 0;
        public uint LayersActive = 0;
        /// <summary>
        /// StoreMode and DeleteMode are toggled from the delegation keypad and are cleared by
        /// enterNextPressed after one store or delete. StorePressed is true only while STORE is
        /// held, and buttonCommandKey reads it to learn a command key instead of running it.
        /// </summary>
        public bool StoreMode = false;
        public bool StorePressed = false;
        public bool EditMode = false;
        public bool BankMode = false;
        public bool DeleteMode = false;
        /// <summary>
        /// BankPressed is true while BANK is held. In that state a digit on the entry keypad sets
        /// BankOffset to ten times the digit (for example, 3 gives 30) instead of adding to
        /// EntryText.
        /// </summary>
        public bool BankPressed = false;
        public int BankOffset = 0;
        /// <summary>
        /// Passed unchanged to the system manager calls that apply treatments, move windows and
        /// colocate layers.
        /// </summary>
        public bool UpdateElements = false;

        #endregion

        #region Register Delegation

        /// <summary>
        /// Register type that the entry keypad, store, delete and take act on. The delegation
        /// keypad's buttons 4 to 11 change it, and the default is CmdKey.
        /// </summary>
        public RegTypes Delegation = RegTypes.CmdKey;

        /// <summary>
        /// Digits typed on the entry keypad. enterNextPressed and takePressed read them as a
        /// 1-based register number and clear them after use. While naming, the text is instead
        /// copied into the active register's Name.
        /// </summary>
        public string EntryText = string.Empty;

        #endregion

        #region ConfigMode

        /// <summary>
        /// When true, every Segment2x8CD shows and handles its own mode and bank selection instead
        /// of its normal function. buttonRegTypes keeps it equal to EditMode while the delegation
        /// is Layout.
        /// </summary>
        private bool configMode = false;

        public bool ConfigMode
        {
            get
            {
                return this.configMode;
            }

            set
            {
                if (this.configMode != value)
                {
                    this.configMode = value;
                }
            }
        }

        #endregion

        #region NamePressed

        public bool NamePressed
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region DrawingData

        /// <summary>
        /// Latest drawing data from the system manager. updateCommandKey reads command key states
        /// from it, and it stays null until the first DrawingDataChanged event.
        /// </summary>
        private Vista.SystemManager.DrawingData drawingData;

        #endregion

        #region DevicesPressed

        /// <summary>
        /// Bit per device index 0 to 7 for device buttons held on a transition segment. While it is
        /// nonzero, a devices segment on bank 0 switches to the device configuration view.
        /// </summary>
        public UInt32 DevicesPressed = 0;

        #endregion

        #region DeviceConfigMode

        /// <summary>
        /// Chooses which of three colour slots updateDeviceConfig highlights. Buttons 5, 6 and 7 in
        /// the configuration view set it to 0, 1 and 2, and the device type can clamp it back.
        /// </summary>
        public int DeviceConfigMode = 0;

        #endregion

        #region ActiveRegs

        /// <summary>
        /// Keyed by RegTypes; each value is a boxed int register index. The displayed number is
        /// this index plus one.
        /// </summary>
        private SortedList activeRegs = new SortedList();
        public SortedList ActiveRegs
        {
            get
            {
                return this.activeRegs;
            }

            // A replacement list must hold an int for every register type this class reads.
            // Unboxing a missing entry, which comes back as null, throws NullReferenceException.
            set
            {
                this.activeRegs = value;
            }
        }

        #endregion

        #region Segments

        private SortedList segments = new SortedList();
        public SortedList Segments
        {
            get
            {
                return this.segments;
            }

            set
            {
                this.segments = value;
            }
        }

        #endregion

        #region Data

        /// <summary>
        /// Empty map returned by data while no system manager is attached, so lookups before
        /// Startup read an empty map instead of a null.
        /// </summary>
        FenvoRix.RegisterDataMap dummyData = new RegisterDataMap();
        private RegisterDataMap data
        {
            get
            {
                if (this.sys == null)
                    return this.dummyData;
                return this.sys.RegDataMap;
            }
        }

        #endregion

        #endregion

        #region Methods

        #region Constructor

        /// <summary>
        /// Segments are added with SortedList.Add, which throws on a duplicate key, so every PortID
        /// must be unique.
        /// </summary>
        public Console()
        {
            // create segments
            for (int i = 0; i < LAYER_EDIT_KEYPAD_PORT; i++)
            {
                Segment seg = new Modules.Segment2x8CD(i);
                this.segments.Add(seg.PortID, seg);
            }

            // Ports 16 to 19 get the four Segment4x4CD keypads that the *_KEYPAD_PORT constants
            // refer to.
            for (int i = 0; i < 4; i++)
            {
                Segment seg = new Modules.Segment4x4CD(i + LAYER_EDIT_KEYPAD_PORT);
                this.segments.Add(seg.PortID, seg);
            }

            Segment seg3 = new Modules.SegmentEncoder(ENCODER_PORT);
            this.segments.Add(seg3.PortID, seg3);

            // create registers
            string[] typeNames = Enum.GetNames(typeof(RegTypes));
            // The keys are (RegTypes)0 up to the number of enum names minus one, each starting at
            // index 0. A lookup by a named RegTypes value finds an entry only when its numeric
            // value falls in that range.
            for (int i = 0; i < typeNames.Length; i++)
            {
                this.activeRegs.Add(
                        (RegTypes)i, 0);
            }
        }

        #endregion

        #region Operations

        /// <summary>
        /// Shutdown runs first, so calling Startup again detaches the handlers from any earlier
        /// manager and drops RefreshComplete subscribers. With a null manager the console stays
        /// detached and data keeps returning dummyData.
        /// </summary>
        public void Startup(Vista.SystemManager.SystemMgr sys)
        {
            this.Shutdown();

            this.sys = sys;

            if (sys != null)
            {
                // hook up the events
                sys.DrawingDataChanged +=
                        new Vista.SystemManager.DrawingDataUpdateHandler(
                        sys_DrawingDataChanged);
                sys.DataObjectChanged +=
                        new Vista.SystemManager.DataObjectChangeHandler(
                        sys_DataObjectChanged);

                // load the first layout
                this.data.RecallLayout(0, this);
            }
        }

        /// <summary>
        /// Removing a newly created delegate with the same target and method detaches the earlier
        /// one, because delegate equality compares target and method.
        /// </summary>
        public void Shutdown()
        {
            if (this.sys != null)
            {
                // detach the events
                this.sys.DrawingDataChanged -=
                        new Vista.SystemManager.DrawingDataUpdateHandler(
                        sys_DrawingDataChanged);
                this.sys.DataObjectChanged -=
                        new Vista.SystemManager.DataObjectChangeHandler(
                        sys_DataObjectChanged);
                this.sys = null;
            }

            // clear the event handlers
            this.RefreshComplete = null;
        }

        /// <summary>
        /// Returns the attached manager's register map, or dummyData when none is attached.
        /// </summary>
        public FenvoRix.RegisterDataMap GetData()
        {
            return this.data;
        }

        /// <summary>
        /// Resets held-button state (layer, bank and device bitmasks, and each segment's Pressed
        /// bits). Toggled modes such as StoreMode, BankMode and EditMode are left as they are.
        /// </summary>
        public void ClearPressed()
        {
            this.LayersPressed = 0;

            this.BankPressed = false;

            this.DevicesPressed = 0;

            foreach (Segment seg in this.segments.Values)
            {
                seg.Pressed = 0;
            }
        }

        /// <summary>
        /// Every event updates the segment's Pressed bitmask before any handler runs, so handlers
        /// and shift checks see the current press. Refresh runs at the end in every case. A port
        /// with no segment gives null from the SortedList indexer, so neither branch matches and
        /// only Refresh runs.
        /// </summary>
        public virtual void ButtonAction(int port, int control, bool pressed)
        {
            Segment seg = this.segments[port] as Segment;

            if (seg is Vista.Controller.Modules.Segment2x8CD)
            {
                if (pressed)
                {
                    // Bit n of Pressed mirrors control n. For example, pressing control 12 sets
                    // 0x1000 and releasing it clears that bit again.
                    seg.Pressed |= (ushort)(1 << control);
                }
                else
                {
                    seg.Pressed &= (ushort)~(1 << control);
                }

                // Order of precedence: config mode overrides everything, then the name editor on
                // ports 5 to 7, then the segment's ConfigA mode. UpdateSegment uses the same
                // order, and the two must stay in step so that drawn buttons match what they do.
                if (this.ConfigMode)
                {
                    this.buttonSegmentConfig(seg, control, pressed);
                }
                else if (this.NamePressed &&
                        (port >= 5 && port <= 7))
                {
                    this.buttonNameEditor(seg, control, pressed);
                }
                else if (seg.ConfigA == 0)
                {
                    // SOURCE SELECT
                    this.buttonSource(seg, control, pressed);
                }
                else if (seg.ConfigA == 1)
                {
                    // TREATMENT SELECT
                    this.buttonTreatment(seg, control, pressed);
                }
                else if (seg.ConfigA == 2)
                {
                    // COMMAND KEY
                    this.buttonCommandKey(seg, control, pressed);
                }
                else if (seg.ConfigA == 6)
                {
                    // DUAL LAYER
                    this.buttonDualLayer(seg, control, pressed);
                }
                else if (seg.ConfigA == 7)
                {
                    // LAYER
                    this.buttonLayer(seg, control, pressed);
                }
                else if (seg.ConfigA == 4)
                {
                    // TRANSITION
                    this.buttonTransition(seg, control, pressed);
                }
                else if (seg.ConfigA == 5)
                {
                    // DEVICES
                    this.buttonDevices(seg, control, pressed);
                }
                else if (seg.ConfigA == 3)
                {
                    // FUNCTION KEYS
                    this.buttonFunctionKey(seg, control, pressed);
                }
            }
            else if (seg is Vista.Controller.Modules.Segment4x4CD)
            {
                if (pressed)
                {
                    seg.Pressed |= (ushort)(1 << control);
                }
                else
                {
                    seg.Pressed &= (ushort)~(1 << control);
                }

                // The 4x4 keypads are routed by fixed port, not by ConfigA.
                if (seg.PortID == DELEGATION_KEYPAD_PORT)
                {
                    this.buttonRegTypes(seg, control, pressed);
                }
                else if (seg.PortID == ENTRY_KEYPAD_PORT)
                {
                    this.buttonEntry(seg, control, pressed);
                }
                else if (seg.PortID == LAYER_EDIT_KEYPAD_PORT)
                {
                    this.buttonLayerEditor(seg, control, pressed);
                }
                else if (seg.PortID == LAYER_EDIT2_KEYPAD_PORT)
                {
                    this.buttonLayerEditor2(seg, control, pressed);
                }
            }

            // Redraws all segments after each button, because a press on one segment often changes
            // what others show.
            this.Refresh();
        }

        /// <summary>
        /// Controls 224 to 227 are the four encoder knobs, and PropertyLayerMode decides what each
        /// knob changes on the PropertyLayer's keyframe. After any change the keyframe is
        /// re-applied through ApplyKeyFrame. This method reads sys without a null check, so it
        /// needs Startup with a manager.
        /// </summary>
        public virtual void RotaryAction(int port, int control, int val)
        {
            // The raw value is taken as a signed 16-bit delta, so 65535 becomes -1 and 65534
            // becomes -2.
            short iVal = (short)val;

            if (this.PropertyLayerMode == LayerAdjustTypes.SizePosition)
            {
                LayerBase layer = this.sys.GetLayer(this.PropertyLayer);
                if (layer != null)
                {
                    // Size grows or shrinks by the raw delta and is floored at 0. For example,
                    // HSize 3 with a delta of -5 becomes 0.
                    if (control == 224)
                    {
                        int hsize = layer.KeyFrame.HSize + iVal;
                        if (hsize < 0)
                            hsize = 0;
                        layer.KeyFrame.HSize = hsize;
                    }
                    else if (control == 225)
                    {
                        // Position moves in thousandths per step, so a delta of 25 adds 0.025.
                        // Positions and the aspect offset are not clamped.
                        layer.KeyFrame.HPos += iVal / 1000.0f;
                    }
                    else if (control == 226)
                    {
                        layer.KeyFrame.VPos += iVal / 1000.0f;
                    }
                    else if (control == 227)
                    {
                        layer.KeyFrame.AspectRatioOffset += iVal / 1000.0f;
                    }

                    // Runs even when the control matched none of the four knobs, which re-applies
                    // the unchanged keyframe.
                    layer.ApplyKeyFrame(layer.KeyFrame);
                }
            }
            else if (this.PropertyLayerMode == LayerAdjustTypes.BorderSizeColor)
            {
                LayerBase layer = this.sys.GetLayer(this.PropertyLayer);
                if (layer != null)
                {
                    if (control == 224)
                    {
                        // Border thickness stays within 0 to 100; for example, 98 with a delta of
                        // 5 becomes 100.
                        int bw = layer.KeyFrame.BorderThickness + iVal;
                        if (bw < 0)
                            bw = 0;
                        else if (bw > 100)
                            bw = 100;
                        layer.KeyFrame.BorderThickness = bw;
                    }
                    else if (control == 225)
                    {
                        // Each colour channel is clamped to 0..255 before the byte cast, so the
                        // cast cannot wrap; for example, 250 + 10 gives 255, not 4.
                        int r = layer.KeyFrame.BorderRed + iVal;
                        if (r > 255)
                            r = 255;
                        if (r < 0)
                            r = 0;
                        layer.KeyFrame.BorderRed = (byte)r;
                    }
                    else if (control == 226)
                    {
                        int g = layer.KeyFrame.BorderGreen + iVal;
                        if (g > 255)
                            g = 255;
                        if (g < 0)
                            g = 0;
                        layer.KeyFrame.BorderGreen = (byte)g;
                    }
                    else if (control == 227)
                    {
                        int b = layer.KeyFrame.BorderBlue + iVal;
                        if (b > 255)
                            b = 255;
                        if (b < 0)
                            b = 0;
                        layer.KeyFrame.BorderBlue = (byte)b;
                    }

                    layer.ApplyKeyFrame(layer.KeyFrame);
                }
            }
            else if (this.PropertyLayerMode == LayerAdjustTypes.BorderStyle)
            {
                LayerBase layer = this.sys.GetLayer(this.PropertyLayer);
                if (layer != null)
                {
                    if (control == 224)
                    {
                        // h-bezel
                        int v = layer.KeyFrame.BorderLumaOSLeft + iVal;
                        if (v > 255)
                            v = 255;
                        else if (v < 0)
                            v = 0;

                        layer.KeyFrame.BorderLumaOSLeft = v;
                        layer.KeyFrame.BorderLumaOSRight = v;
                    }
                    else if (control == 225)
                    {
                        // v-bezel
                        int v = layer.KeyFrame.BorderLumaOSTop + iVal;
                        if (v > 255)
                            v = 255;
                        else if (v < 0)
                            v = 0;

                        layer.KeyFrame.BorderLumaOSTop = v;
                        layer.KeyFrame.BorderLumaOSBot = v;
                    }
                    else if (control == 226)
                    {
                        // in-soft
                        int hs = layer.KeyFrame.BorderInsideSoftness + iVal;
                        if (hs < 0)
                            hs = 0;
                        else if (hs > 255)
                            hs = 255;

                        layer.KeyFrame.BorderInsideSoftness = hs;
                    }
                    else if (control == 227)
                    {
                        // out-soft
                        int os = layer.KeyFrame.BorderOutsideSoftness + iVal;
                        if (os < 0)
                            os = 0;
                        else if (os > 128)
                            os = 128;

                        layer.KeyFrame.BorderOutsideSoftness = os;
                    }

                    layer.ApplyKeyFrame(layer.KeyFrame);
                }
            }
            else if (this.PropertyLayerMode == LayerAdjustTypes.Crop)
            {
                LayerBase layer = this.sys.GetLayer(this.PropertyLayer);
                if (layer != null)
                {
                    if (control == 224)
                    {
                        // Crops move in thousandths per step and are clamped to 0.0..1.0. For
                        // example, 0.998 with a delta of 5 gives 1.0.
                        float crop = layer.KeyFrame.TopCrop + (float)(iVal / 1000.0f);
                        if (crop > 1.0f)
                            crop = 1.0f;
                        else if (crop < 0.0f)
                            crop = 0.0f;

                        layer.KeyFrame.TopCrop = crop;
                    }
                    else if (control == 225)
                    {
                        float crop = layer.KeyFrame.LeftCrop + (float)(iVal / 1000.0f);
                        if (crop > 1.0f)
                            crop = 1.0f;
                        else if (crop < 0.0f)
                            crop = 0.0f;

                        layer.KeyFrame.LeftCrop = crop;
                    }
                    else if (control == 226)
                    {
                        float crop = layer.KeyFrame.BottomCrop + (float)(iVal / 1000.0f);
                        if (crop > 1.0f)
                            crop = 1.0f;
                        else if (crop < 0.0f)
                            crop = 0.0f;

                        layer.KeyFrame.BottomCrop = crop;
                    }
                    else if (control == 227)
                    {
                        float crop = layer.KeyFrame.RightCrop + (float)(iVal / 1000.0f);
                        if (crop > 1.0f)
                            crop = 1.0f;
                        else if (crop < 0.0f)
                            crop = 0.0f;

                        layer.KeyFrame.RightCrop = crop;
                    }

                    layer.ApplyKeyFrame(layer.KeyFrame);
                }
            }
            else if (this.PropertyLayerMode == LayerAdjustTypes.Shadow)
            {
                LayerBase layer = this.sys.GetLayer(this.PropertyLayer);
                if (layer != null)
                {
                    if (control == 224)
                    {
                        // Shadow offsets may be negative, within -255..255. Softness and
                        // transparency are clamped to 0..255.
                        int h = layer.KeyFrame.ShadowHOffset + iVal;
                        if (h > 255)
                            h = 255;
                        else if (h < -255)
                            h = -255;
                        layer.KeyFrame.ShadowHOffset = h;
                    }
                    else if (control == 225)
                    {
                        int v = layer.KeyFrame.ShadowVOffset + iVal;
                        if (v > 255)
                            v = 255;
                        else if (v < -255)
                            v = -255;
                        layer.KeyFrame.ShadowVOffset = v;
                    }
                    else if (control == 226)
                    {
                        int s = layer.KeyFrame.ShadowSoftness + iVal;
                        if (s < 0)
                            s = 0;
                        else if (s > 255)
                            s = 255;
                        layer.KeyFrame.ShadowSoftness = s;
                    }
                    else if (control == 227)
                    {
                        int t = layer.KeyFrame.ShadowTransparency + iVal;
                        if (t < 0)
                            t = 0;
                        else if (t > 255)
                            t = 255;
                        layer.KeyFrame.ShadowTransparency = t;
                    }

                    layer.ApplyKeyFrame(layer.KeyFrame);
                }
            }
        }

        /// <summary>
        /// Axes are centred at 128. X and Y bump the PropertyLayer's position with relative
        /// coordinates, and Z bumps its size; nothing happens at centre or without a manager.
        /// </summary>
        public virtual void JoyAction(int x, int y, int z)
        {
            if (this.sys == null)
            {
                return;
            }
            // BumpWindows takes a list of layer ids; here it holds only the property layer.
            List<int> layerIDs = new List<int>();
            layerIDs.Add(this.PropertyLayer);

            LayerBase layer = this.sys.GetLayer(this.PropertyLayer);

            if (layer != null)
            {
                if ((x != 128) || (y != 128))
                {
                    // Worked example: x = 140 gives 12, minus the window of 5 gives 7, so HOffset
                    // is 0.007. x = 130 gives 2, which the dead band turns into 0.
                    int xm = x - 128;
                    int ym = y - 128;

                    if (xm > 0)
                    {
                        xm = Math.Max(0, xm - JOY_X_WINDOW);
                    }
                    else if (xm < 0)
                    {
                        xm = Math.Min(0, xm + JOY_X_WINDOW);
                    }
                    if (ym > 0)
                    {
                        ym = Math.Max(0, ym - JOY_Y_WINDOW);
                    }
                    else if (ym < 0)
                    {
                        ym = Math.Min(0, ym + JOY_Y_WINDOW);
                    }

                    // The vertical offset is divided by -1000, so pushing y above 128 gives a
                    // negative VOffset. For example, y = 120 gives -8, then -3 after the dead
                    // band, so VOffset is 0.003.
                    this.sys.BumpWindows(layerIDs, new Vista.SystemManager.LayerRepositionOptions()
                    {
                        HOffset = xm / 1000f,
                        VOffset = ym / -1000f,
                        UpdateElements = UpdateElements,
                        OffsetType = SystemManager.LayerOffsetType.RelativeCoordiates
                    });
                }

                if (z != 128)
                {
                    // Z uses the same dead band and is passed as a whole-number HResize, without
                    // the scaling used for position.
                    int zm = z - 128;

                    if (zm > 0)
                    {
                        zm = Math.Max(0, zm - JOY_Z_WINDOW);
                    }
                    else if (zm < 0)
                    {
                        zm = Math.Min(0, zm + JOY_Z_WINDOW);
                    }

                    this.sys.BumpWindows(layerIDs, new Vista.SystemManager.LayerResizeOptions()
                    {
                        HResize = zm,
                        UpdateElements = UpdateElements
                    });
                }
            }
        }

        public virtual void TBarAction(int val)
        {
        }

        /// <summary>
        /// Redraws every segment, then raises RefreshComplete. ButtonAction, LoadPanelLayout and
        /// sys_DrawingDataChanged all call it.
        /// </summary>
        public virtual void Refresh()
        {
            // Runs before drawing so that the segment views read mixer devices whose top and
            // bottom layers have already been swapped where needed.
            this.normalizeDeviceTopBottom();

            // refresh all segments
            for (int i = 0; i < this.segments.Count; i++)
            {
                // i is used as a key, not a position; this works because port keys run 0..20
                // without gaps.
                Segment seg = this.segments[i] as Segment;

                if (seg != null)
                {
                    // An exception in one segment is traced and the loop goes on, so one failing
                    // segment does not stop the rest from being redrawn.
                    try
                    {
                        this.UpdateSegment(seg);
                        seg.Refresh();

                    }
                    catch (Exception ex)
                    {
                        Diagnostics.TraceQueue.Trace(
                                string.Format(
                                "Exception updating Segment on port {0}: {1}",
                                seg.PortID,
                                ex.Message),
                                Diagnostics.TracingLevel.Error,
                                this);
                    }
                }
            }

            this.OnRefreshComplete(EventArgs.Empty);
        }

        /// <summary>
        /// Stores the current panel as layout id, makes id the active layout and raises DataChanged
        /// so listeners reload their layout lists.
        /// </summary>
        public void SavePanelLayoutAs(int id)
        {
            this.data.LearnLayout(id, this);

            this.activeRegs[FenvoRix.RegTypes.Layout] = id;

            this.OnDataChanged(FenvoRix.DataTypes.ConsoleLayouts);
        }

        /// <summary>
        /// Recalls the layout, records it as active, then redraws the panel.
        /// </summary>
        public void LoadPanelLayout(int id)
        {
            this.data.RecallLayout(id, this);
            this.activeRegs[FenvoRix.RegTypes.Layout] = id;
            this.Refresh();
        }

        /// <summary>
        /// Removes a layout. If it is the active one, the layout before it in key order is loaded
        /// first, or the layout after it when it is at index 0. Example: keys 0, 3, 5 with 3 active
        /// load 0, then remove 3. An unknown id does nothing.
        /// </summary>
        public void DeletePanelLayout(int id)
        {
            if (this.data.Layouts.ContainsKey(id))
            {
                int idx = this.data.Layouts.IndexOfKey(id);

                if (id == (int)this.activeRegs[FenvoRix.RegTypes.Layout])
                {
                    int newidx = idx - 1;

                    if (newidx < 0)
                    {
                        newidx = idx + 1;
                    }

                    if (this.data.Layouts.Count == 0)
                    {
                        this.SavePanelLayoutAs(0);
                        newidx = 0;
                    }

                    if (newidx < this.data.Layouts.Count)
                    {
                        int nextReg = (int)this.data.Layouts.GetKey(newidx);
                        this.LoadPanelLayout(nextReg);
                    }
                }

                // Removal comes after the neighbour is loaded. If only the active layout exists
                // (for example, just key 0), no neighbour is found, nothing is loaded and the
                // layout is still removed.
                this.data.Layouts.Remove(id);
                this.OnDataChanged(FenvoRix.DataTypes.ConsoleLayouts);
            }
        }

        /// <summary>
        /// Passes the manager and register type to the data map's Automap.
        /// </summary>
        public void Automap(FenvoRix.RegTypes type)
        {
            this.data.Automap(this.sys, type);
        }

        /// <summary>
        /// Only sets the active treatment index; it does not apply anything to a layer.
        /// </summary>
        public void LoadTreatment(int id)
        {
            this.ActiveTreatment = id;
        }
        /// <summary>
        /// Looks the register up by Delegation but removes it from the treatment list.
        /// enterNextPressed calls this only when Delegation is Treat, so there both refer to the
        /// treatment list.
        /// </summary>
        public void DeleteTreatment(int id)
        {
            FenvoRix.Register reg = this.data.GetRegister(
                    this.Delegation, id);

            if (reg != null)
            {
                this.sys.RemoveTreatment(reg.LookupID);
                this.data.RemoveRegister(FenvoRix.RegTypes.Treat, id);
            }
        }

        /// <summary>
        /// Captures the PropertyLayer's treatment from the Program bus and stores it under
        /// registerID, creating the register if it does not exist, then makes it the active
        /// treatment. It returns early with no manager.
        /// </summary>
        public void SaveTreatmentAs(int registerID)
        {
            if (this.sys == null ||
                    this.data == null)
            {
                return;
            }

            Treatment tx = this.sys.GetTreatmentFromLayer(
                    FenvoRix.MixerBus.Program,
                    this.PropertyLayer);

            FenvoRix.Register reg =
                    this.data.GetRegister(
                    FenvoRix.RegTypes.Treat,
                    registerID);

            // For a new register, the treatment is added with ID -1 and the register is built from
            // tx.ID as it stands after AddTreatment. Its name is the 1-based number, so registerID
            // 4 is named "5".
            if (reg == null)
            {
                tx.ID = -1;
                this.sys.AddTreatment(-1, tx);
                reg = new FenvoRix.Register(
                        FenvoRix.RegTypes.Treat,
                        tx.ID,
                        Convert.ToString(registerID + 1));
            }
            else
            {
                // An existing register keeps its LookupID, so the stored treatment under that id
                // is replaced by the captured one.
                tx.ID = reg.LookupID;
                this.sys.AddTreatment(tx.ID, tx);
            }

            // Runs for both new and existing registers, so the register is stored under registerID
            // either way.
            this.data.AddRegister(
                    FenvoRix.RegTypes.Treat,
                    registerID,
                    reg);

            this.ActiveTreatment = registerID;
        }

        /// <summary>
        /// Makes regID the active treatment, then applies its stored treatment on the Program bus,
        /// either to PropertyLayer or, while layer buttons are held, to every held layer. A target
        /// layer that is OFF is put on PVW with the argument 60.
        /// </summary>
        public void ApplyTreatment(int regID)
        {
            this.ActiveTreatment = regID;

            FenvoRix.Register reg =
                    this.data.GetRegister(
                    FenvoRix.RegTypes.Treat,
                    this.ActiveTreatment);

            if (reg != null)
            {
                if (this.LayersPressed == 0)
                {
                    this.sys.ApplyTreatment(
                            FenvoRix.MixerBus.Program,
                            this.PropertyLayer,
                            reg.LookupID,
                            this.UpdateElements);

                    FenvoRix.LayerBus bus =
                            this.sys.GetLayerBus(
                            this.PropertyLayer);
                    if (bus == LayerBus.OFF)
                    {
                        this.sys.SetLayerBus(
                                this.PropertyLayer,
                                LayerBus.PVW,
                                60);
                    }
                }
                else
                {
                    // Bit i of LayersPressed maps to layer i + 2, so the loop covers the layer
                    // count minus the two ids below 2. For example, LayersPressed 0b101 applies to
                    // layers 2 and 4.
                    int layerCount = this.sys.GetLayerCount() - 2;

                    for (int i = 0;
                            i < layerCount;
                            i++)
                    {
                        if ((this.LayersPressed & ((ulong)1 << i)) > 0)
                        {
                            this.sys.ApplyTreatment(
                                    FenvoRix.MixerBus.Program,
                                    i + 2,
                                    reg.LookupID,
                                    this.UpdateElements);

                            FenvoRix.LayerBus bus =
                                            this.sys.GetLayerBus(
                                            i + 2);
                            if (bus == LayerBus.OFF)
                            {
                                this.sys.SetLayerBus(
                                        i + 2,
                                        LayerBus.PVW,
                                        60);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes regID the active function key and executes it with the PropertyLayer as its only
        /// layer argument. Nothing runs when the register or the function key is missing.
        /// </summary>
        public void RunFunctionKey(int regID)
        {
            this.ActiveFunctionKey = regID;

            FenvoRix.Register reg = this.data.GetRegister(
                    FenvoRix.RegTypes.FuncKey,
                    regID);

            if (reg != null)
            {
                Vista.SystemManager.FunctionKey funcKey =
                        this.sys.GetFunctionKey(reg.LookupID);

                if (funcKey != null)
                {
                    Vista.SystemManager.FunctionKeyArgs args = new SystemManager.FunctionKeyArgs(new int[] { this.PropertyLayer });
                    this.sys.ExecuteFunctionKey(reg.LookupID, args);
                }
            }
        }

        public void LoadCommandKey(int regID)
        {
            this.ActiveCmdKey = regID;
        }

        /// <summary>
        /// Maps true to cue 1 and false to cue 0. takePressed and buttonCommandKey use this
        /// overload.
        /// </summary>
        public void RunCommandKey(int regID, bool program)
        {
            int cue = program ? 1 : 0;
            this.RunCommandKey(regID, cue);
        }

        /// <summary>
        /// Runs the script behind command key register regID at the given cue. buttonRegTypes
        /// passes neighbouring cue values through this overload to step through cues.
        /// </summary>
        public void RunCommandKey(int regID, int cue)
        {
            FenvoRix.Register reg = this.data.GetRegister(
                    FenvoRix.RegTypes.CmdKey,
                    regID);

            this.ActiveCmdKey = regID;

            if (reg != null)
            {
                Vista.SystemManager.CommandKey cmdKey =
                        this.sys.GetCommandKey(reg.LookupID);

                // if this is a Script Command Key
                if (cmdKey is Vista.SystemManager.CommandKeyScript)
                {
                    Vista.SystemManager.CommandKeyScript cmdScript = cmdKey as Vista.SystemManager.CommandKeyScript;

                    this.sys.RunScript(cmdScript.ScriptID, cue);
                }
                else
                {
                    this.sys.RunScript(reg.LookupID, cue);
                }
            }
        }

        /// <summary>
        /// Creates a command key register at regID only when none exists and a manager with a
        /// script manager is attached. It then asks the script manager to capture the screens into
        /// it and reports the script as modified. An existing register is left unchanged.
        /// </summary>
        public void LearnCmdKey(int regID)
        {
            FenvoRix.Register reg = this.data.GetRegister(
                    FenvoRix.RegTypes.CmdKey,
                    regID);

            this.ActiveCmdKey = regID;

            if (reg == null &&
                    this.sys != null &&
                    this.sys.ScriptManager != null)
            {
                reg = new FenvoRix.Register(FenvoRix.RegTypes.CmdKey);
                this.data.AddRegister(FenvoRix.RegTypes.CmdKey, regID, reg);
                this.sys.ScriptManager.ScreensToCmdKey(regID, true);

                this.sys.PerformScriptModified(regID, true);
            }
        }

        public void DeleteCmdKey(int regID)
        {
            FenvoRix.Register reg = this.data.GetRegister(
                    FenvoRix.RegTypes.CmdKey,
                    regID);

            this.ActiveCmdKey = regID;
        }

        public void LoadSource(int regID)
        {
            this.ActiveSource = regID;
        }

        public void SaveSource(int regID)
        {
        }

        public void DeleteSource(int regID)
        {
        }

        /// <summary>
        /// The source register's Name is used as the source's lookup name. If either the register
        /// or the source is missing, the layer keeps its source.
        /// </summary>
        public void ApplySource(int layerID, int regID)
        {
            FenvoRix.LayerBase layer =
                this.sys.GetLayer(layerID);

            FenvoRix.Register reg = this.data.GetRegister(
                    FenvoRix.RegTypes.Source,
                    regID);

            if (reg != null)
            {
                FenvoRix.Source source =
                        this.sys.GetSource(reg.Name);

                if (source != null)
                {
                    this.sys.SelectSource(source.Name, layer);
                }
            }
        }

        #region Layer Methods

        /// <summary>
        /// Calls the manager only when the requested state differs from the layer's current one, so
        /// repeating the same request does nothing. Freezing always targets the Program bus.
        /// </summary>
        public void LayerFreeze(int layerID, bool frozen)
        {
            LayerBase layer = this.sys.GetLayer(layerID);

            if (layer != null &&
                    layer.IsFrozen != frozen)
            {
                this.sys.LayerFreeze(
                        MixerBus.Program,
                        layer.LayerID,
                        frozen);
            }
        }

        /// <summary>
        /// A missing layer counts as not frozen.
        /// </summary>
        public bool IsLayerFrozen(int layerID)
        {
            LayerBase layer = this.sys.GetLayer(layerID);

            return layer != null && layer.IsFrozen;
        }

        #endregion

        /// <summary>
        /// Reports a mixer device's preview and program buses through the manager. A missing device
        /// id, or an entry that is not a ControlDevice, reports OFF for both.
        /// </summary>
        public void GetMixerBus(
                int deviceID,
                out LayerBus pvwBus,
                out LayerBus pgmBus)
        {
            if (this.data.Devices.ContainsKey(deviceID))
            {
                FenvoRix.ControlDevice device =
                        this.data.Devices[deviceID]
                        as FenvoRix.ControlDevice;

                if (device != null)
                {
                    this.sys.GetMixerBus(
                            device,
                            out pvwBus,
                            out pgmBus);
                    return;
                }
            }

            pvwBus = LayerBus.OFF;
            pgmBus = LayerBus.OFF;
        }

        #region Key Labels

        /// <summary>
        /// Indexes run row by row over the 4x4 entry keypad: 7 8 9 and an empty key, 4 5 6 and an
        /// empty key, 1 2 3 and Take PGM, then Clear, 0, Enter Next and Take PVW. buttonEntry and
        /// getEntryNumericControlID use the same positions.
        /// </summary>
        public SortedList GetEntryButtonLabels()
        {
            return new SortedList
            {
                    { 0, "7" },
                    { 1, "8" },
                    { 2, "9" },
                    { 3, "" },
                    { 4, "4" },
                    { 5, "5" },
                    { 6, "6" },
                    { 7, "" },
                    { 8, "1" },
                    { 9, "2" },
                    { 10, "3" },
                    { 11, "Take PGM" },
                    { 12, "Clear" },
                    { 13, "0" },
                    { 14, "Enter Next" },
                    { 15, "Take PVW"}
            };
        }

        #endregion

        #endregion

        #region Implementation

        /// <summary>
        /// Clears a segment through its own Clear; overridable by subclasses.
        /// </summary>
        protected virtual void ClearSegment(Segment seg)
        {
            seg.Clear();
        }

        /// <summary>
        /// Chooses the drawing routine in the same order ButtonAction uses to choose the handler,
        /// plus the encoder, which has no button handler. A change to one dispatch needs the
        /// matching change in the other.
        /// </summary>
        protected virtual void UpdateSegment(Segment seg)
        {
            if (seg is Vista.Controller.Modules.Segment2x8CD)
            {
                if (this.ConfigMode)
                {
                    this.updateSegmentConfig(seg);
                }
                else if (this.NamePressed &&
                        (seg.PortID >= 5 && seg.PortID <= 7))
                {
                    this.updateNameEditor(seg);
                }
                else if (seg.ConfigA == 0)
                {
                    // SOURCE SELECT
                    this.updateSource(seg);
                }
                else if (seg.ConfigA == 1)
                {
                    // TREATMENT SELECT
                    this.updateTreatment(seg);
                }
                else if (seg.ConfigA == 2)
                {
                    // COMMAND KEY
                    this.updateCommandKey(seg);
                }
                else if (seg.ConfigA == 6)
                {
                    // DUAL LAYER
                    this.updateDualLayer(seg);
                }
                else if (seg.ConfigA == 7)
                {
                    // LAYER
                    this.updateLayer(seg);
                }
                else if (seg.ConfigA == 4)
                {
                    // TRANSITION
                    this.updateTransition(seg);
                }
                else if (seg.ConfigA == 5)
                {
                    // DEVICES
                    this.updateDevices(seg);
                }
                else if (seg.ConfigA == 3)
                {
                    // FUNCTION KEYS
                    this.updateFunctionKeys(seg);
                }
            }
            else if (seg is Vista.Controller.Modules.Segment4x4CD)
            {
                if (seg.PortID == DELEGATION_KEYPAD_PORT)
                {
                    this.updateRegTypes(seg);
                }
                else if (seg.PortID == ENTRY_KEYPAD_PORT)
                {
                    this.updateEntry(seg);
                }
                else if (seg.PortID == LAYER_EDIT_KEYPAD_PORT)
                {
                    this.updateLayerEditor(seg);
                }
                else if (seg.PortID == LAYER_EDIT2_KEYPAD_PORT)
                {
                    this.updateLayerEditor2(seg);
                }
            }
            else if (seg is Vista.Controller.Modules.SegmentEncoder)
            {
                this.updateEncoder(seg);
            }
        }

        /// <summary>
        /// Returns the register at the active index of the current delegation, or null when that
        /// list is missing or has no such entry.
        /// </summary>
        private FenvoRix.Register getActiveRegister()
        {
            SortedList regList =
                    this.data.GetRegisterList(
                    this.Delegation);

            int regID = (int)this.activeRegs[this.Delegation];

            if (regList != null &&
                    regList.ContainsKey(regID))
            {
                return (FenvoRix.Register)regList[regID];
            }
            else
            {
                return null;
            }
        }

        private void storeRegister(int regID, FenvoRix.RegTypes type)
        {
            // create, name, and store a register using the active treatment
            FenvoRix.Register reg =
                    this.data.GetRegister(
                    type, regID);

            if (reg == null)
            {
                // store the register
                int activeReg = (int)this.activeRegs[type];

                reg = new FenvoRix.Register(this.Delegation);

                SortedList regs = this.data.GetRegisterList(
                        this.Delegation);
                regs.Add(activeReg, reg);
            }
        }

        /// <summary>
        /// Runs the Enter Next key for the current delegation. A typed number selects that register
        /// directly. With no typed number and outside store mode, the next used id after the
        /// current one is chosen. The register is then stored, deleted or loaded depending on the
        /// mode, and EntryText is cleared.
        /// </summary>
        private void enterNextPressed()
        {
            bool autoInc = true;
            int regID = (int)this.activeRegs[this.Delegation];

            if (this.EntryText != string.Empty)
            {
                if (!this.NamePressed)
                {
                    try
                    {
                        // Worked example: EntryText "12" gives index 11; in bank mode with
                        // BankOffset 30 it becomes 41. "0" gives -1, which is raised to 0.
                        int offset = Convert.ToInt32(this.EntryText) - 1;
                        if (this.BankMode)
                        {
                            offset += this.BankOffset;
                        }
                        if (offset < 0)
                            offset = 0;

                        regID = offset;
                    }
                    catch
                    {
                        // Text that Convert.ToInt32 rejects ends the call without clearing
                        // EntryText, so the operator can correct it with Clear.
                        return;
                    }
                }
                // Any typed text turns off auto-increment, and so does store mode with no text,
                // which then stores at the current active index.
                autoInc = false;
            }
            else if (this.StoreMode)
            {
                autoInc = false;
            }

            if (this.Delegation == RegTypes.Layout)
            {
                if (autoInc)
                {
                    regID =
                            this.data.GetNextUsedID(
                            (int)this.activeRegs[
                            FenvoRix.RegTypes.Layout],
                            this.data.Layouts,
                            true);
                }

                // Store and delete act once: each clears its mode after use, so the next Enter
                // Next loads again.
                if (this.StoreMode)
                {
                    this.SavePanelLayoutAs(regID);
                    this.StoreMode = false;
                }
                else if (this.DeleteMode)
                {
                    this.DeletePanelLayout(regID);
                    this.DeleteMode = false;
                }
                else
                {
                    this.LoadPanelLayout(regID);
                }
            }
            else if (this.Delegation == RegTypes.Treat)
            {
                if (autoInc)
                {
                    regID =
                            this.data.GetNextUsedID(
                            this.ActiveTreatment,
                            this.data.TreatmentRegs,
                            true);
                }

                if (this.StoreMode)
                {
                    this.SaveTreatmentAs(regID);
                    this.StoreMode = false;
                }
                else if (this.DeleteMode)
                {
                    this.DeleteTreatment(regID);
                    this.DeleteMode = false;
                }
                else
                {
                    this.LoadTreatment(regID);
                }
            }
            else if (this.Delegation == RegTypes.CmdKey)
            {
                if (autoInc)
                {
                    regID =
                            this.data.GetNextUsedID(
                            this.ActiveCmdKey,
                            this.data.CommandKeyRegs,
                            true);
                }

                if (this.StoreMode)
                {
                    this.LearnCmdKey(regID);
                    this.StoreMode = false;
                }
                else if (this.DeleteMode)
                {
                    this.DeleteCmdKey(regID);
                    this.DeleteMode = false;
                }
                else
                {
                    this.LoadCommandKey(regID);
                }
            }
            else if (this.Delegation == RegTypes.Source)
            {
                if (autoInc)
                {
                    regID =
                            this.data.GetNextUsedID(
                            this.ActiveSource,
                            this.data.SourceRegs,
                            true);
                }

                if (this.StoreMode)
                {
                    this.SaveSource(regID);
                    this.StoreMode = false;
                }
                else if (this.DeleteMode)
                {
                    this.DeleteSource(regID);
                    this.DeleteMode = false;
                }
                else
                {
                    this.LoadSource(regID);
                }
            }

            // Reached on every path except a parse failure, so the typed number is used only once.
            this.EntryText = string.Empty;
        }

        /// <summary>
        /// With typed text, Clear erases it. With no text in store mode, it fills in the first free
        /// register id of the current delegation as a 1-based number; for example, free id 6 shows
        /// "7".
        /// </summary>
        private void clearFreePressed()
        {
            if (this.NamePressed)
            {
                if (this.EntryText != string.Empty)
                {
                    this.EntryText = this.EntryText.Remove(this.EntryText.Length - 1, 1);
                }
            }
            else if (this.EntryText != string.Empty)
            {
                this.EntryText = string.Empty;
            }
            else if (this.StoreMode)
            {
                SortedList regs =
                    this.data.GetRegisterList(
                    this.Delegation);

                if (regs != null)
                {
                    this.EntryText =
                            Convert.ToString(
                            this.data.GetFreeID(regs) + 1);
                }
            }
        }

        /// <summary>
        /// Runs the register named by EntryText, or the active one when no text is typed. Treat
        /// applies the treatment, CmdKey runs the command key with pgm as the cue choice, and
        /// Source applies to PropertyLayer. Other delegations only consume the text.
        /// </summary>
        private void takePressed(bool pgm)
        {
            int regID = (int)this.activeRegs[this.Delegation];

            if (this.EntryText != string.Empty)
            {
                if (!this.NamePressed)
                {
                    try
                    {
                        // The floor at 0 comes before the bank offset here. With BankOffset 30,
                        // "0" gives -1, then 0, then 30.
                        int offset = Convert.ToInt32(this.EntryText) - 1;

                        if (offset < 0)
                            offset = 0;

                        if (this.BankMode)
                            offset += this.BankOffset;

                        regID = offset;
                    }
                    catch
                    {
                        return;
                    }
                }

                // Cleared before acting, so the typed number is not reused on the next take.
                this.EntryText = string.Empty;
            }

            if (this.sys != null)
            {
                if (this.Delegation == RegTypes.Treat)
                {
                    this.ApplyTreatment(regID);
                }
                else if (this.Delegation == RegTypes.CmdKey)
                {
                    this.RunCommandKey(regID, pgm);
                }
                else if (this.Delegation == RegTypes.Source)
                {
                    this.ApplySource(
                            this.PropertyLayer,
                            regID);
                }
            }
        }

        private PaletteColors delegationColor()
        {
            return this.delegationColor(this.Delegation);
        }

        /// <summary>
        /// Maps each register type to its palette colour; any other type gets On.
        /// </summary>
        private PaletteColors delegationColor(FenvoRix.RegTypes type)
        {
            if (type == RegTypes.Layout)
            {
                return PaletteColors.Layout;
            }
            else if (type == RegTypes.TransDur)
            {
                return PaletteColors.Config;
            }
            else if (type == RegTypes.CmdKey)
            {
                return PaletteColors.CmdKeys;
            }
            else if (type == RegTypes.DDR)
            {
                return PaletteColors.DDR;
            }
            else if (type == RegTypes.Effect)
            {
                return PaletteColors.Effect;
            }
            else if (type == RegTypes.FuncKey)
            {
                return PaletteColors.FuncKey;
            }
            else if (type == RegTypes.Source)
            {
                return PaletteColors.Source;
            }
            else if (type == RegTypes.Treat)
            {
                return PaletteColors.Treat;
            }

            return PaletteColors.On;
        }

        /// <summary>
        /// Turns a digit into the entry keypad control that carries that label, matching
        /// GetEntryButtonLabels; for example, 5 gives 5 and 0 gives 13.
        /// </summary>
        private int getEntryNumericControlID(int number)
        {
            switch (number)
            {
                case 0:
                    return 13;
                case 1:
                    return 8;
                case 2:
                    return 9;
                case 3:
                    return 10;
                case 4:
                    return 4;
                case 5:
                    return 5;
                case 6:
                    return 6;
                case 7:
                    return 0;
                case 8:
                    return 1;
                case 9:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// All three flags start true and each is cleared by the first device of another type. An
        /// empty list clears all three, so an empty selection never counts as uniform.
        /// </summary>
        private void getDeviceSimilarities(SortedList devices, out bool allLayers, out bool allMixers, out bool allDualLayers)
        {
            allLayers = true;
            allMixers = true;
            allDualLayers = true;

            foreach (FenvoRix.ControlDevice dev in devices.Values)
            {
                if (dev.Type != FenvoRix.DeviceTypes.LYR)
                {
                    allLayers = false;
                }
                if (dev.Type != FenvoRix.DeviceTypes.MIXR)
                {
                    allMixers = false;
                }
                if (dev.Type != FenvoRix.DeviceTypes.DLYR)
                {
                    allDualLayers = false;
                }
            }

            if (devices.Count == 0)
            {
                allLayers = false;
                allMixers = false;
                allDualLayers = false;
            }
        }

        /// <summary>
        /// Changes device data on each Refresh. For every mixer device it swaps TopLayer and
        /// BotLayer when the top layer is on PVW and the bottom on PGM, or when the top is OFF and
        /// the bottom on PVW. In both cases the layer on the later bus ends up as TopLayer.
        /// </summary>
        private void normalizeDeviceTopBottom()
        {
            // ensure all devices with a Mixer on it are stored
            // correctly in PVW (TOP) and PGM (BOTTOM)
            foreach (ControlDevice device in this.data.Devices.Values)
            {
                if (device.Type == FenvoRix.DeviceTypes.MIXR)
                {
                    LayerBus pvwBus = this.sys.GetLayerBus(device.TopLayer);
                    LayerBus pgmBus = this.sys.GetLayerBus(device.BotLayer);

                    if (pgmBus == LayerBus.PGM &&
                            pvwBus == LayerBus.PVW)
                    {
                        // swap the layers
                        int tmp = device.BotLayer;
                        device.BotLayer = device.TopLayer;
                        device.TopLayer = tmp;
                    }
                    else if (pgmBus == LayerBus.PVW &&
                            pvwBus == LayerBus.OFF)
                    {
                        // swap the layers
                        int tmp = device.BotLayer;
                        device.BotLayer = device.TopLayer;
                        device.TopLayer = tmp;
                    }
                }
            }
        }

        #region Update Methods

        /// <summary>
        /// Keeps the new drawing data for command key states and redraws. Any exception from the
        /// redraw is swallowed here, so the manager's event raising is not interrupted.
        /// </summary>
        private void sys_DrawingDataChanged(object sender, Vista.SystemManager.DrawingData e)
        {
            try
            {
                this.drawingData = e;
                this.Refresh();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the device for the lowest set bit among bits 0 to 7 of DevicesPressed; for
        /// example, 0b0110 gives device 1. With no bit set, device 0 is used, and null is returned
        /// when that id is not in the device map.
        /// </summary>
        private ControlDevice getFirstPressedDevice()
        {
            int deviceId = 0;

            for (int i = 0; i < 8; i++)
            {
                if ((this.DevicesPressed & (1 << i)) > 0)
                {
                    deviceId = i;
                    break;
                }
            }

            ControlDevice dvc = null;
            if (this.data.Devices.ContainsKey(deviceId))
            {
                dvc = this.data.Devices[deviceId]
                    as ControlDevice;
            }

            return dvc;
        }

        /// <summary>
        /// Works like getFirstPressedDevice but reads the segment's FlagsA bitmask, which
        /// buttonTransition copies from DevicesPressed on each device press.
        /// </summary>
        private ControlDevice getFirstSelectedDevice(Segment seg)
        {
            int deviceId = 0;
            for (int i = 0; i < 8; i++)
            {
                if ((seg.FlagsA & (1 << i)) > 0)
                {
                    deviceId = i;
                    break;
                }
            }

            ControlDevice dvc = null;
            if (this.data.Devices.ContainsKey(deviceId))
            {
                dvc = this.data.Devices[deviceId]
                    as ControlDevice;
            }

            return dvc;
        }

        /// <summary>
        /// Collects the devices whose bits are set in the segment's FlagsA, keyed by device index.
        /// Set bits with no device in the map are skipped.
        /// </summary>
        private SortedList getActiveDevices(Segment seg)
        {
            SortedList devices = new SortedList();

            for (int i = 0; i < 8; i++)
            {
                if ((seg.FlagsA & (1 << i)) > 0)
                {
                    if (this.data.Devices.ContainsKey(i))
                    {
                        devices.Add(
                            i,
                            (FenvoRix.ControlDevice)this.data.Devices[i]);
                    }
                }
            }

            return devices;
        }

        /// <summary>
        /// Finds the first segment, in port order, in dual-layer, layer or transition mode (ConfigA
        /// 6, 7 or 4) that has its PROP button held. Those buttons are bits 12 and 4, so the mask
        /// is 4112.
        /// </summary>
        private Segment propertyHeldOnSegment()
        {
            foreach (Segment seg in this.segments.Values)
            {
                if ((seg.ConfigA == 6) ||
                        (seg.ConfigA == 7) ||
                        (seg.ConfigA == 4))
                {
                    uint val = (1 << 12) | (1 << 4);

                    // check if any bits are pressed
                    if ((seg.Pressed & val) > 0)
                    {
                        return seg;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Picks the segment whose selected devices a source segment acts on. A segment with PROP
        /// held wins. Otherwise it is the first segment at or above the source's own port whose
        /// mode is DLYR or TRAN, or null when there is none.
        /// </summary>
        private Segment getSourceSegmentMaster(Segment src)
        {
            // check if a property is being held on a segment
            Segment prop;
            if ((prop = this.propertyHeldOnSegment()) != null)
            {
                return prop;
            }

            // for all endpoint editors
            for (int i = src.PortID;
                    i < this.segments.Count;
                    i++)
            {
                Segment dEnd = this.segments[i] as Segment;

                if (dEnd != null)
                {
                    SubControllerTypes mode = (SubControllerTypes)dEnd.ConfigA;
                    if ((mode == SubControllerTypes.DLYR) ||
                            (mode == SubControllerTypes.TRAN))
                    {
                        return dEnd;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// LYR devices take one column on the devices segment; every other type takes two.
        /// </summary>
        private int getDeviceLayerCount(FenvoRix.DeviceTypes type)
        {
            if (type == DeviceTypes.LYR)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        /// <summary>
        /// Packs devices in map order into rows of 8 columns and returns those on row page, keyed
        /// by their position among all devices. Example: three MIXR and one LYR fill 7 columns. A
        /// fifth MIXR would need 9, so it starts row 1 with colMax raised to 15 and is returned
        /// under key 4 for page 1.
        /// </summary>
        private SortedList getDevicesOnPage(int page)
        {
            SortedList devs = new SortedList();

            // calculate the page offset
            int row = 0;
            int col = 0;
            int idx = 0;
            int colMax = 8;

            foreach (ControlDevice dev in this.data.Devices.Values)
            {
                int lCount = this.getDeviceLayerCount(dev.Type);

                if (col + lCount > colMax)
                {
                    row++;
                    colMax = col + 8;
                }

                col += lCount;

                if (row == page)
                {
                    devs.Add(idx, dev);
                }

                idx++;
            }

            return devs;
        }

        /// <summary>
        /// PVW and PGM get their bus colours; any other bus, including OFF, gets LayerOff.
        /// </summary>
        private PaletteColors busColor(LayerBus bus)
        {
            if (bus == LayerBus.PVW)
            {
                return PaletteColors.Preview;
            }
            else if (bus == LayerBus.PGM)
            {
                return PaletteColors.Program;
            }
            else
            {
                return PaletteColors.LayerOff;
            }
        }

        /// <summary>
        /// Config view of a Segment2x8CD. The top row lists seven SubControllerTypes names and
        /// marks the current ConfigA, and the bottom row lists seven banks of 8 and marks ConfigB.
        /// Buttons 7 and 15 are SHFT keys that flip each row between entries 0 to 6 and 7 to 13. As
        /// in the other update methods, the last SetButton argument is false for the selected
        /// entry.
        /// </summary>
        private void updateSegmentConfig(Segment seg)
        {
            PaletteColors on = PaletteColors.Layout;
            PaletteColors selOn = PaletteColors.On;
            PaletteColors off = PaletteColors.Off;

            // return the names of the sub types
            string[] modeNames =
                    Enum.GetNames(typeof(SubControllerTypes));

            // mode 1 bits
            bool shift1 = ((seg.Pressed & 128) > 0);

            // mode 2 bits
            bool shift2 = ((seg.Pressed & (1 << 15)) > 0);

            // mode 1 shift full
            bool shiftFull1 = (seg.ConfigA >= 7);

            // mode 2 shift full
            bool shiftFull2 = (seg.ConfigB >= 7);

            int startIdxA = 0;

            // The page holding the current value shows by default, and holding SHFT shows the
            // other page. For example, ConfigA 8 shows names 7 to 13 with entry 8 marked on button
            // 1.
            if (shiftFull1)
            {
                // start at the beginning
                if (!shift1)
                {
                    startIdxA = 7;
                }
                else
                {
                    startIdxA = 0;
                }
            }
            else
            {
                // start at the end
                if (shift1)
                {
                    startIdxA = 7;
                }
                else
                {
                    startIdxA = 0;
                }
            }
            
            for (int i = startIdxA;
                    i < startIdxA + 7;
                    i++)
            {
                PaletteColors ltColor = off;

                string txt = string.Empty;

                // Indexes beyond the number of mode names leave the button blank and Off.
                if (i < modeNames.Length)
                {
                    txt = modeNames[i];

                    if (seg.ConfigA == i)
                    {
                        ltColor = selOn;
                    }
                    else
                    {
                        ltColor = on;
                    }
                }

                seg.SetButton(
                        i % 7,
                        txt,
                        ltColor,
                        ltColor,
                        seg.ConfigA != i);
            }

            seg.SetButton(7, "SHFT", on, on, !shift1);

            int startIdxB = 0;

            if (shiftFull2)
            {
                if (!shift2)
                {
                    startIdxB = 7;
                }
                else
                {
                    startIdxB = 0;
                }
            }
            else
            {
                if (shift2)
                {
                    startIdxB = 7;
                }
                else
                {
                    startIdxB = 0;
                }
            }

            int width = 8;
            for (int i = startIdxB; i < startIdxB + 7; i++)
            {
                PaletteColors ltColor = off;

                // Bank labels give the first 1-based entry of the bank; for example, bank 3 reads
                // "25-" and bank 7 reads "57-".
                string txt = Convert.ToString(
                        (i * width) + 1) + "-";

                if (i == seg.ConfigB)
                {
                    ltColor = selOn;
                }
                else
                {
                    ltColor = on;
                }

                seg.SetButton(
                        (i % 7) + 8,
                        txt,
                        ltColor,
                        ltColor,
                        seg.ConfigB != i);
            }

            seg.SetButton(15, "SHFT", on, on, startIdxB != 7);

            seg.SetDisplayFromButtons();
        }

        /// <summary>
        /// Applies a config-view press. Top-row buttons 0 to 6 choose ConfigA and bottom-row
        /// buttons 8 to 14 choose ConfigB, on the page that updateSegmentConfig shows for the
        /// current shift state. The SHFT buttons themselves act only through their held bits.
        /// </summary>
        private void buttonSegmentConfig(Segment seg, int control, bool pressed)
        {
            if (pressed)
            {
                if (control < 7)
                {
                    int oldVal = seg.ConfigA;

                    bool shift1
                        = ((seg.Pressed & 128) > 0);

                    // mode 1 shift full
                    bool layerDelta1 = (seg.ConfigA >= 7);

                    if (layerDelta1)
                    {
                        if (shift1)
                        {
                            seg.ConfigA = control;
                        }
                        else
                        {
                            seg.ConfigA = control + 7;
                        }
                    }
                    else
                    {
                        if (shift1)
                        {
                            seg.ConfigA = control + 7;
                        }
                        else
                        {
                            seg.ConfigA = control;
                        }
                    }

                    int enumLength =
                            Enum.GetValues(
                            typeof(SubControllerTypes)).Length;

                    // A choice past the last SubControllerTypes value is undone. For example, with
                    // ConfigA 2 and SHFT held, control 6 would give 13, and ConfigA returns to 2
                    // when the enum has 13 or fewer values.
                    if (seg.ConfigA >= enumLength)
                    {
                        seg.ConfigA = oldVal;
                        return;
                    }
                }
                else if (control >= 8 && control < 15)
                {
                    // mode 2 bits
                    bool shift2 =
                            (seg.Pressed & (1 << 15)) > 0;

                    // mode 2 shift full
                    bool layerMasterFull =
                            (seg.ConfigB >= 7);

                    // ConfigC is always one more than ConfigB, which makes the dual-layer view's
                    // two layers adjacent. For example, control 10 without SHFT while ConfigB is
                    // below 7 gives ConfigB 2 and ConfigC 3.
                    if (layerMasterFull)
                    {
                        if (shift2)
                        {
                            // top is 1-8
                            seg.ConfigB = control - 8;
                            seg.ConfigC = control - 7;
                        }
                        else
                        {
                            // bottom is 9-16
                            seg.ConfigB = control - 8 + 7;
                            seg.ConfigC = control - 7 + 7;
                        }
                    }
                    else
                    {
                        if (shift2)
                        {
                            // bottom 9-16
                            seg.ConfigB = control - 8 + 7;
                            seg.ConfigC = control - 7 + 7;
                        }
                        else
                        {
                            // top 1 - 16
                            seg.ConfigB = control - 8;
                            seg.ConfigC = control - 7;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Source view for bank ConfigB (8 sources per bank). The top row shows each source against
        /// the preview side of the devices selected on the master segment, the bottom row shows it
        /// against the program side, and the register names are split across both rows. Colours
        /// come from the bus of the layer currently showing that source.
        /// </summary>
        private void updateSource(Segment seg)
        {
            // get active source bank
            int baseDex = seg.ConfigB * 8;

            Segment master = this.getSourceSegmentMaster(seg);
            SortedList pvwDeviceList;
            
            if (master == null)
            {
                pvwDeviceList = new SortedList(0);
            }
            else
            {
                // check if anything is selected
                pvwDeviceList = this.getActiveDevices(master);
            }

            ArrayList hasSrcList = new ArrayList();
            ArrayList pgmSrcList = new ArrayList();
            ArrayList srcNameList = new ArrayList();

            for (int i = 0; i < 8; i++)
            {
                PaletteColors pvwColor = PaletteColors.On;
                PaletteColors pgmColor = PaletteColors.On;

                // A bank entry with no register shows its 1-based number, for example 17 for the
                // first entry of bank 2.
                string labelText = Convert.ToString((i + baseDex + 1));

                FenvoRix.Register reg = this.data.GetRegister(
                        FenvoRix.RegTypes.Source,
                        i + baseDex);

                if (reg != null)
                {
                    labelText = reg.Name;

                    foreach (ControlDevice dvc in
                            pvwDeviceList.Values)
                    {
                        FenvoRix.LayerBase topLayer =
                                this.sys.GetLayer(dvc.TopLayer);
                        FenvoRix.LayerBase botLayer =
                                this.sys.GetLayer(dvc.BotLayer);

                        if (topLayer != null &&
                                botLayer != null)
                        {
                            LayerBus topBus =
                                    this.sys.GetLayerBus(
                                    dvc.TopLayer);
                            LayerBus botBus =
                                    this.sys.GetLayerBus(
                                    dvc.BotLayer);

                            PaletteColors prevPvwColor = pvwColor;
                            PaletteColors prevPgmColor = pgmColor;

                            // A mixer whose top layer is on PVW shows the same colour in both rows
                            // for this source.
                            if (dvc.Type == DeviceTypes.MIXR &&
                                    topBus == LayerBus.PVW)
                            {
                                if (topLayer.CurSource == reg.Name)
                                {
                                    pvwColor = this.busColor(topBus);
                                }
                                pgmColor = pvwColor;
                            }
                            else
                            {
                                if (topLayer.CurSource == reg.Name)
                                {
                                    pvwColor = this.busColor(topBus);
                                }
                                if (botLayer.CurSource == reg.Name)
                                {
                                    pgmColor = this.busColor(botBus);
                                }
                            }

                            // Across several selected devices, a colour already at Program is kept
                            // over a later Preview or On, and a Preview is kept over a later On.
                            if (pvwColor == PaletteColors.On)
                            {
                                if (prevPvwColor == PaletteColors.Preview ||
                                        prevPvwColor == PaletteColors.Program)
                                {
                                    pvwColor = prevPvwColor;
                                }
                            }
                            if (pvwColor == PaletteColors.Preview ||
                                    pvwColor == PaletteColors.On)
                            {
                                if (prevPvwColor == PaletteColors.Program)
                                {
                                    pvwColor = prevPvwColor;
                                }
                            }

                            if (pgmColor == PaletteColors.On)
                            {
                                if (prevPgmColor == PaletteColors.Preview ||
                                        prevPgmColor == PaletteColors.Program)
                                {
                                    pgmColor = prevPgmColor;
                                    continue;
                                }
                            }
                            if (pgmColor == PaletteColors.Preview ||
                                    pgmColor == PaletteColors.On)
                            {
                                if (prevPgmColor == PaletteColors.Program)
                                {
                                    pgmColor = prevPgmColor;
                                }
                            }
                        }
                    }

                    hasSrcList.Add(pvwColor);
                    pgmSrcList.Add(pgmColor);
                }
                else
                {
                    hasSrcList.Add(pvwColor);
                    pgmSrcList.Add(pgmColor);
                }

                srcNameList.Add(labelText);
            }

            for (int i = 0; i < 8; i++)
            {
                PaletteColors pvwColor = (PaletteColors)hasSrcList[i];
                PaletteColors pgmColor = (PaletteColors)pgmSrcList[i];
                string labelText = (string)srcNameList[i];

                // The last argument is true only while the colour is still On, that is, when no
                // selected layer shows this source.
                seg.SetButton(
                    i,
                    FenvoRix.Label8Char.Line1FromLabel(labelText),
                    pvwColor,
                    pvwColor,
                    (pvwColor == PaletteColors.On));
                seg.SetButton(
                    i + 8,
                    FenvoRix.Label8Char.Line2FromLabel(labelText),
                    pgmColor,
                    pgmColor,
                    (pgmColor == PaletteColors.On));
            }

            seg.SetDisplayFromButtons();
        }

        /// <summary>
        /// Applies source baseDex + column to the devices selected on the master segment. For
        /// example, bank 2 and control 11 select source 19. The top row targets each device's
        /// TopLayer; the bottom row targets BotLayer, except for a mixer whose top layer is on PVW,
        /// which gets the source on TopLayer.
        /// </summary>
        private void buttonSource(Segment seg, int controlID, bool pressed)
        {
            // get active source bank
            int baseDex = seg.ConfigB * 8;

            int srcId;
            if (controlID < 8)
            {
                srcId = baseDex + controlID;
            }
            else
            {
                srcId = baseDex + controlID - 8;
            }

            bool isPvw = (controlID < 8);

            Segment master = this.getSourceSegmentMaster(seg);

            if (master != null)
            {
                // check if anything is selected
                SortedList pvwDeviceList =
                        this.getActiveDevices(master);

                foreach (ControlDevice dvc in pvwDeviceList.Values)
                {
                    LayerBus topBus =
                            this.sys.GetLayerBus(
                            dvc.TopLayer);

                    if (isPvw ||
                            (dvc.Type == DeviceTypes.MIXR &&
                            topBus == LayerBus.PVW))
                    {
                        this.ApplySource(dvc.TopLayer, srcId);
                    }
                    else
                    {
                        this.ApplySource(dvc.BotLayer, srcId);
                    }
                }
            }
        }

        /// <summary>
        /// Function key view for bank ConfigB. The top row shows names and reflects held buttons,
        /// and the bottom row shows the second label line with the bank-selector button for ConfigB
        /// highlighted.
        /// </summary>
        private void updateFunctionKeys(Segment seg)
        {
            // get active book bank
            int baseDex = seg.ConfigB * 8;

            LayerBase layer = this.sys.GetLayer(
                    this.PropertyLayer);

            for (int i = 0; i < 8; i++)
            {
                bool pvwOn = true;
                string labelText;

                FenvoRix.Register reg = this.data.GetRegister(
                        FenvoRix.RegTypes.FuncKey,
                        baseDex + i);

                if (reg != null)
                {
                    labelText = reg.Name;
                }
                else
                {
                    labelText = Convert.ToString(baseDex + i + 1);
                }

                bool pressed = ((seg.Pressed & (1 << i)) > 0);

                if (pressed)
                {
                    pvwOn = false;
                }

                seg.SetButton(
                    i,
                    FenvoRix.Label8Char.Line1FromLabel(labelText),
                    PaletteColors.FuncKey,
                    PaletteColors.FuncKey,
                    pvwOn);

                // The bottom-row button whose column equals ConfigB is coloured differently,
                // because bottom-row presses choose the bank in buttonFunctionKey.
                PaletteColors row2 =
                        (PaletteColors)((i == seg.ConfigB) ? 12 : 1);
                seg.SetButton(
                        i + 8,
                        FenvoRix.Label8Char.Line2FromLabel(labelText),
                        row2,
                        row2,
                        true);
            }

            seg.SetDisplayFromButtons();
        }

        /// <summary>
        /// A top-row press runs function key baseDex + column; for example, bank 1 and control 2
        /// run key 10. A bottom-row press switches the bank to the column number. Releases do
        /// nothing.
        /// </summary>
        private void buttonFunctionKey(Segment seg, int controlID, bool pressed)
        {
            if (pressed)
            {
                int baseDex = seg.ConfigB * 8;
                int absDex = (controlID + baseDex);

                if (controlID < 8)
                {
                    this.ActiveFunctionKey = absDex;

                    this.RunFunctionKey(absDex);
                }
                else
                {
                    seg.ConfigB = controlID - 8;
                }
            }
        }

        /// <summary>
        /// Treatment view for bank ConfigB. An entry whose stored treatment matches the
        /// PropertyLayer's current keyframe takes that layer's bus colour and is marked, and a held
        /// button is marked too.
        /// </summary>
        private void updateTreatment(Segment seg)
        {
            int baseDex = seg.ConfigB * 8;

            FenvoRix.LayerBase layer = this.sys.GetLayer(
                    this.PropertyLayer);

            for (int i = 0; i < 8; i++)
            {
                PaletteColors ltColor = PaletteColors.Treat;

                string txt = Convert.ToString(baseDex + i + 1);
                bool pvwOn = true;

                FenvoRix.Register reg =
                        this.data.GetRegister(
                        FenvoRix.RegTypes.Treat,
                        baseDex + i);

                if (reg != null)
                {
                    txt = reg.Name;

                    FenvoRix.Treatment tx =
                            this.sys.GetTreatment(reg.LookupID);

                    if (layer != null &&
                            tx != null &&
                            tx.Matches(layer.KeyFrame))
                    {
                        FenvoRix.LayerBus bus =
                                this.sys.GetLayerBus(
                                this.PropertyLayer);

                        ltColor = this.busColor(bus);

                        pvwOn = false;
                    }
                }

                bool pressed = ((seg.Pressed & (1 << i)) > 0);

                if (pressed)
                {
                    pvwOn = false;
                }

                seg.SetButton(
                        i,
                        FenvoRix.Label8Char.Line1FromLabel(txt),
                        ltColor,
                        ltColor,
                        pvwOn);

                PaletteColors row2 =
                        (PaletteColors)((i == seg.ConfigB) ? 10 : 1);
                seg.SetButton(
                        i + 8,
                        FenvoRix.Label8Char.Line2FromLabel(txt),
                        row2,
                        row2,
                        true);
            }

            seg.SetDisplayFromButtons();
        }

        /// <summary>
        /// A top-row press stores the property layer's treatment when STORE (bit 12 of the
        /// delegation keypad) is held, and otherwise applies the treatment. A bottom-row press
        /// selects the bank.
        /// </summary>
        private void buttonTreatment(Segment seg, int controlID, bool pressed)
        {
            if (pressed)
            {
                int baseDex = seg.ConfigB * 8;

                int absDex = (controlID + baseDex);

                if (controlID < 8)
                {
                    Segment store = (Segment)this.segments[
                            DELEGATION_KEYPAD_PORT];
                    if ((store.Pressed & (1 << 12)) > 0)
                    {
                        this.ActiveTreatment = absDex;
                        this.SaveTreatmentAs(this.ActiveTreatment);
                    }
                    else
                    {
                        this.ApplyTreatment(absDex);
                    }
                }
                else
                {
                    seg.ConfigB = controlID - 8;
                }
            }
        }

        /// <summary>
        /// Command key view for bank ConfigB. Each key's two states come from the last drawing data
        /// by its script id and colour the two rows separately; both stay off when no drawing data
        /// has arrived yet or the key is not a script key.
        /// </summary>
        private void updateCommandKey(Segment seg)
        {
            // get active book bank
            int baseDex = seg.ConfigB * 8;

            for (int i = 0; i < 8; i++)
            {
                // true = on
                bool absOn = false;
                // true = on
                bool relOn = false;
                string txt = Convert.ToString(baseDex + i + 1);

                FenvoRix.Register reg =
                        this.data.GetRegister(
                        FenvoRix.RegTypes.CmdKey,
                        baseDex + i);

                if (reg != null)
                {
                    if (this.drawingData != null)
                    {
                        Vista.SystemManager.CommandKeyScript ck =
                                this.sys.GetCommandKey(reg.LookupID)
                                as SystemManager.CommandKeyScript;

                        if (ck != null)
                        {
                            this.drawingData.GetCommandKeyState(
                                    ck.ScriptID,
                                    out absOn,
                                    out relOn);
                        }
                    }

                    txt = reg.Name;
                }

                PaletteColors PaletteColorsRow2 =
                        (PaletteColors)(absOn ? 3 : 6);
                PaletteColors PaletteColorsRow1 =
                        (PaletteColors)(relOn ? 2 : 6);

                seg.SetButton(
                        i,
                        FenvoRix.Label8Char.Line1FromLabel(txt),
                        PaletteColorsRow1,
                        PaletteColorsRow1,
                        !relOn);
                seg.SetButton(
                        i + 8,
                        FenvoRix.Label8Char.Line2FromLabel(txt),
                        PaletteColorsRow2,
                        PaletteColorsRow2,
                        !absOn);
            }

            seg.SetDisplayFromButtons();
        }

        /// <summary>
        /// Top-row presses pass true and bottom-row presses pass false to RunCommandKey, so cues 1
        /// and 0, for key baseDex + column. While STORE is held the key is learned instead.
        /// </summary>
        private void buttonCommandKey(Segment seg, int controlID, bool pressed)
        {
            // get active book bank
            int baseDex = seg.ConfigB * 8;

            if (pressed)
            {
                bool absolute = (controlID < 8) ? true : false;

                int absIdx = (controlID < 8) ?
                        controlID + baseDex :
                        controlID - 8 + baseDex;

                if (this.StorePressed)
                {
                    this.LearnCmdKey(absIdx);
                }
                else
                {
                    this.RunCommandKey(absIdx, absolute);
                }
            }
        }

        /// <summary>
        /// Dual-layer view: the top row controls layer ConfigB + 2 and the bottom row layer ConfigC
        /// + 2, with shift, freeze, PROP and OFF/PVW/PGM buttons for each. The generic buttons 5 to
        /// 7 are drawn first and then replaced by the bus state below.
        /// </summary>
        private void updateDualLayer(Segment seg)
        {
            PaletteColors on = PaletteColors.LayerSC;

            // for the prop buttons
            bool layerMasterProp = ((seg.Pressed & (1 << 12)) > 0);
            bool layerSlaveProp = ((seg.Pressed & (1 << 4)) > 0);

            // for the shifts
            bool layerMasterShift = ((seg.Pressed & (1 << 8)) > 0);
            bool layerSlaveShift = ((seg.Pressed & (1 << 0)) > 0);

            // get active layer bank
            int hLayer = seg.ConfigB + 2;
            int vLayer = seg.ConfigC + 2;

            FenvoRix.LayerBase layerV = this.sys.GetLayer(vLayer);
            FenvoRix.LayerBase layerH = this.sys.GetLayer(hLayer);

            bool frozenV = false;
            bool frozenH = false;

            if (layerV != null)
            {
                frozenV = layerV.IsFrozen;
            }
            if (layerH != null)
            {
                frozenH = layerH.IsFrozen;
            }

            seg.SetButton(
                    0,
                    string.Empty,
                    on,
                    on,
                    !layerSlaveShift);
            seg.SetButton(
                    8,
                    "SHFT",
                    on,
                    on,
                    !layerMasterShift);

            seg.SetButton(
                    2,
                    string.Empty,
                    PaletteColors.Off,
                    PaletteColors.Off,
                    true);
            seg.SetButton(
                    3,
                    string.Empty,
                    PaletteColors.Off,
                    PaletteColors.Off,
                    true);

            seg.SetButton(
                    1,
                    string.Empty,
                    on,
                    on,
                    !frozenH);
            seg.SetButton(
                    9,
                    "FRZ",
                    on,
                    on,
                    !frozenV);

            seg.SetButton(
                    10,
                    string.Empty,
                    PaletteColors.Off,
                    PaletteColors.Off,
                    true);
            seg.SetButton(
                    11,
                    string.Empty,
                    PaletteColors.Off,
                    PaletteColors.Off,
                    true);

            if (this.PropertyLayer == hLayer)
            {
                seg.SetButton(4,
                        string.Empty,
                        PaletteColors.PropertyLayer,
                        PaletteColors.PropertyLayer,
                        !layerSlaveProp);
            }
            else
            {
                seg.SetButton(4,
                        string.Empty,
                        PaletteColors.PropertyUnselected,
                        PaletteColors.PropertyUnselected,
                        true);
            }

            // OFF
            seg.SetButton(5,
                    string.Empty,
                    on,
                    on,
                    true);

            // PVW
            seg.SetButton(6,
                    string.Empty,
                    on,
                    on,
                    true);

            // PROGRAM
            seg.SetButton(7,
                    string.Empty,
                    on,
                    on,
                    true);

            if (this.PropertyLayer == vLayer)
            {
                seg.SetButton(12,
                        "PROP",
                        PaletteColors.PropertyLayer,
                        PaletteColors.PropertyLayer,
                        !layerMasterProp);
            }
            else
            {
                seg.SetButton(12,
                        "PROP",
                        PaletteColors.PropertyUnselected,
                        PaletteColors.PropertyUnselected,
                        false);
            }

            LayerBus busV =
                    this.sys.GetLayerBus(vLayer);
            if (busV == LayerBus.OFF)
            {
                // OFF
                seg.SetButton(13,
                        "OFF",
                        PaletteColors.LayerOff,
                        PaletteColors.LayerOff,
                        false);

                // PVW
                seg.SetButton(14,
                        "PVW",
                        on,
                        on,
                        true);

                // PROGRAM
                seg.SetButton(15,
                        "PGM",
                        on,
                        on,
                        true);
            }
            else if (busV == LayerBus.PVW)
            {
                // OFF
                seg.SetButton(13,
                        "OFF",
                        on,
                        on,
                        true);

                // PVW
                seg.SetButton(14,
                        "PVW",
                        PaletteColors.Preview,
                        PaletteColors.Preview,
                        false);

                // PROGRAM
                seg.SetButton(15,
                        "PGM",
                        on,
                        on,
                        true);
            }
            else if (busV == LayerBus.PGM)
            {
                // OFF
                seg.SetButton(13,
                        "OFF",
                        on,
                        on,
                        true);

                // PVW
                seg.SetButton(14,
                        "PVW",
                        on,
                        on,
                        true);

                // PROGRAM
                seg.SetButton(15,
                        "PGM",
                        PaletteColors.Program,
                        PaletteColors.Program,
                        false);
            }

            // do the same for the hlayer
            busV =
                    this.sys.GetLayerBus(hLayer);
            if (busV == LayerBus.OFF)
            {
                // OFF
                seg.SetButton(5,
                        "OFF",
                        PaletteColors.LayerOff,
                        PaletteColors.LayerOff,
                        false);

                // PVW
                seg.SetButton(6,
                        "PVW",
                        on,
                        on,
                        true);

                // PROGRAM
                seg.SetButton(7,
                        "PGM",
                        on,
                        on,
                        true);
            }
            else if (busV == LayerBus.PVW)
            {
                // OFF
                seg.SetButton(5,
                        "OFF",
                        on,
                        on,
                        true);

                // PVW
                seg.SetButton(6,
                        "PVW",
                        PaletteColors.Preview,
                        PaletteColors.Preview,
                        false);

                // PROGRAM
                seg.SetButton(7,
                        "PGM",
                        on,
                        on,
                        true);
            }
            else if (busV == LayerBus.PGM)
            {
                // OFF
                seg.SetButton(5,
                        "OFF",
                        on,
                        on,
                        true);

                // PVW
                seg.SetButton(6,
                        "PVW",
                        on,
                        on,
                        true);

                // PROGRAM
                seg.SetButton(7,
                        "PGM",
                        PaletteColors.Program,
                        PaletteColors.Program,
                        false);
            }

            seg.SetDisplayFromButtons();

            // The last display column shows each layer's 1-based bank number in hexadecimal; for
            // example, ConfigB 10 shows "b".
            seg.OverwriteDisplayText(
                    0,
                    39,
                    Convert.ToString(seg.ConfigB + 1, 16));
            seg.OverwriteDisplayText(
                    1,
                    39,
                    Convert.ToString(seg.ConfigC + 1, 16));
        }

        /// <summary>
        /// Maps presses on the dual-layer view. PROP selects the property layer, FRZ toggles
        /// freeze, and each bus button sets that layer's bus with the argument 60 and also makes it
        /// the property layer. Releases do nothing.
        /// </summary>
        private void buttonDualLayer(Segment seg, int controlID, bool pressed)
        {
            // get active layer bank
            int hLayer = seg.ConfigB + 2;
            int vLayer = seg.ConfigC + 2;

            switch (controlID)
            {
                // PROP COLUMN 1
                case 4:
                    if (pressed)
                    {
                        this.PropertyLayer = hLayer;
                    }
                    break;
                case 12:
                    if (pressed)
                    {
                        this.PropertyLayer = vLayer;
                    }
                    break;

                case 1:
                    if (pressed)
                    {
                        this.LayerFreeze(hLayer, !this.IsLayerFrozen(hLayer));
                    }
                    break;
                case 9:
                    if (pressed)
                    {
                        this.LayerFreeze(vLayer, !this.IsLayerFrozen(vLayer));
                    }
                    break;
                case 5:
                    if (pressed)
                    {
                        this.sys.SetLayerBus(hLayer, LayerBus.OFF, 60);
                        this.PropertyLayer = hLayer;
                    }
                    break;
                case 6:
                    if (pressed)
                    {
                        this.sys.SetLayerBus(hLayer, LayerBus.PVW, 60);
                        this.PropertyLayer = hLayer;
                    }
                    break;
                case 7:
                    if (pressed)
                    {
                        this.sys.SetLayerBus(hLayer, LayerBus.PGM, 60);
                        this.PropertyLayer = hLayer;
                    }
                    break;

                case 13:
                    if (pressed)
                    {
                        this.sys.SetLayerBus(vLayer, LayerBus.OFF, 60);
                        this.PropertyLayer = vLayer;
                    }
                    break;
                case 14:
                    if (pressed)
                    {
                        this.sys.SetLayerBus(vLayer, LayerBus.PVW, 60);
                        this.PropertyLayer = vLayer;
                    }
                    break;
                case 15:
                    if (pressed)
                    {
                        this.sys.SetLayerBus(vLayer, LayerBus.PGM, 60);
                        this.PropertyLayer = vLayer;
                    }
                    break;
            }
        }

        private void updateMixer(Segment seg)
        {
        }

        private void buttonMixer(Segment seg, int controlID, bool pressed)
        {
        }

        private void updatePixelSpace(Segment seg)
        {
            // get active layer bank
            int pd = seg.ConfigB * 8 + 1;

            seg.SetButton(0, "PS-" + pd++, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(1, "PS-" + pd++, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(2, "PS-" + pd++, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(3, "PS-" + pd++, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(4, "PS-" + pd++, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(5, "PS-" + pd++, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(6, "PS-" + pd++, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(7, "PS-" + pd++, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(8, string.Empty, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(9, string.Empty, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(10, string.Empty, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(11, string.Empty, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(12, string.Empty, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(13, string.Empty, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(14, string.Empty, PaletteColors.On, PaletteColors.On, true);
            seg.SetButton(15, string.Empty, PaletteColors.On, PaletteColors.On, true);

            seg.SetDisplayFromButtons();
        }

        private void buttonPixelSpace(Segment seg, int controlID, bool pressed)
        {
        }

        /// <summary>
        /// Layer view for bank ConfigB. The top row shows the bus of layers baseDex + 2 onward, and
        /// the bottom row marks the one that is the property layer. Labels subtract one, so layer 2
        /// reads "L 1".
        /// </summary>
        private void updateLayer(Segment seg)
        {
            // get active layer bank
            int baseDex = seg.ConfigB * 8;

            for (int i = 0; i < 8; i++)
            {
                int actualId = baseDex + i + 2;
                PaletteColors row2 = PaletteColors.PropertyUnselected;

                if (actualId == this.PropertyLayer)
                {
                    row2 = PaletteColors.PropertyLayer;
                }

                FenvoRix.LayerBus bus =
                        this.sys.GetLayerBus(
                        actualId);

                string txt = "L " + (actualId - 1);
                if (bus == LayerBus.OFF)
                {
                    seg.SetButton(
                        i,
                        txt,
                        PaletteColors.LayerOff,
                        PaletteColors.LayerOff,
                        true);
                }
                else if (bus == LayerBus.PVW)
                {
                    seg.SetButton(
                        i,
                        txt,
                        PaletteColors.Preview,
                        PaletteColors.Preview,
                        false);
                }
                else if (bus == LayerBus.PGM)
                {
                    seg.SetButton(
                        i,
                        txt,
                        PaletteColors.Program,
                        PaletteColors.Program,
                        false);
                }

                seg.SetButton(
                        i + 8,
                        string.Empty,
                        row2,
                        row2,
                        true);
            }

            seg.SetDisplayFromButtons();
        }

        /// <summary>
        /// Top-row buttons are held selectors. Bit baseDex + column in LayersPressed stands for
        /// layer baseDex + column + 2, the same mapping ApplyTreatment reads. Bottom-row presses
        /// make that layer the property layer.
        /// </summary>
        private void buttonLayer(Segment seg, int controlID, bool pressed)
        {
            int actualId;

            if (controlID < 8)
            {
                actualId = controlID + (seg.ConfigB * 8);

                if (pressed)
                {
                    this.LayersPressed = LayersPressed | (uint)(1 << actualId);
                }
                else
                {
                    this.LayersPressed = LayersPressed & (uint)~(1 << actualId);
                }
            }
            else
            {
                actualId = controlID - 8 + (seg.ConfigB * 8) + 2;

                if (pressed)
                {
                    this.PropertyLayer = actualId;
                }
            }
        }

        /// <summary>
        /// Delegation keypad view. It shows register-type-specific buttons in 0 to 3, the eight
        /// delegation buttons in 4 to 11, and Store, Bank, Edit and Delete in 12 to 15. The
        /// four-row display shows the type and 1-based index, the register name, the mode with
        /// typed text, and the labels of buttons 0 to 3.
        /// </summary>
        private void updateRegTypes(Segment seg)
        {
            seg.Clear();

            FenvoRix.RegTypes regType = this.Delegation;
            string regName = regType.ToString();
            string clipName = "EMPTY";

            // In bank mode the mode text gets a prefix such as "BANK 30 ".
            string bank = this.BankMode ?
                string.Format("BANK {0} ", this.BankOffset)
                : string.Empty;

            string entry = bank;

            int active =
                (int)this.activeRegs[regType];

            FenvoRix.Register reg =
                    this.getActiveRegister();

            PaletteColors on =
                    this.delegationColor();
            PaletteColors off =
                    PaletteColors.On;

            if (this.NamePressed)
            {
                entry += "Naming";
            }
            else if (this.StoreMode)
            {
                entry += "Store";
            }
            else if (this.DeleteMode)
            {
                entry += "Delete";
            }
            else if (this.EditMode)
            {
                entry += "Edit";
            }
            else
            {
                entry += "Load";
            }

            entry += this.EntryText;

            // For treatments, buttons 0 to 3 show which parts of the active treatment are enabled.
            // When the treatment cannot be found, all four show as off.
            if (regType == FenvoRix.RegTypes.Treat)
            {
                if (reg != null)
                {
                    FenvoRix.Treatment tx =
                            this.sys.GetTreatment(reg.LookupID);

                    if (tx == null)
                    {
                        seg.SetButton(0, "SPOS", on, on, true);
                        seg.SetButton(1, "BORD", on, on, true);
                        seg.SetButton(2, "SHAD", on, on, true);
                        seg.SetButton(3, "CLCR", on, on, true);
                    }
                    else
                    {
                        seg.SetButton(0, "SPOS", on, on, !tx.PositionActive);
                        seg.SetButton(1, "BORD", on, on, !tx.BorderActive);
                        seg.SetButton(2, "SHAD", on, on, !tx.ShadowActive);
                        seg.SetButton(3, "CROP", on, on, !tx.CropActive);
                    }
                }
            }
            else if (regType == FenvoRix.RegTypes.CmdKey)
            {
                if (reg != null)
                {
                    Vista.SystemManager.CommandKey ck =
                            this.sys.GetCommandKey(reg.LookupID);

                    if (ck is Vista.SystemManager.CommandKeyScript)
                    {
                        Vista.SystemManager.CommandKeyScript cks =
                                ck as Vista.SystemManager.CommandKeyScript;

                        if (this.sys != null &&
                                this.sys.ScriptManager != null &&
                                this.sys.ScriptManager.NextCueLabel != null &&
                                this.sys.ScriptManager.LastScriptID == cks.ScriptID)
                        {
                            // When the active command key is the script last run, the next cue
                            // label is appended after the mode text, which is padded to 7
                            // characters.
                            entry = string.Format(
                                "{0, -7}->{1, -10}",
                                entry,
                                this.sys.ScriptManager.NextCueLabel);
                        }

                        if (cks != null)
                        {
                            seg.SetButton(
                                    0,
                                    "ABS",
                                    on,
                                    on,
                                    !cks.Absolute);
                            seg.SetButton(
                                    1,
                                    "REL",
                                    on,
                                    on,
                                    cks.Absolute);

                            // The cue-step arrows appear only when the last script has cues, and
                            // only in a direction where another cue exists.
                            if (this.sys != null &&
                                    this.sys.ScriptManager != null &&
                                    this.sys.ScriptManager.LastScriptCueCount > 0)
                            {
                                if (this.sys.ScriptManager.LastScriptCue > 0)
                                {
                                    seg.SetButton(
                                            2,
                                            " << ",
                                            on,
                                            on,
                                            false);
                                }

                                if (this.sys.ScriptManager.LastScriptCue <
                                        this.sys.ScriptManager.LastScriptCueCount - 1)
                                {
                                    seg.SetButton(
                                            3,
                                            " >> ",
                                            on,
                                            on,
                                            false);
                                }
                            }
                        }
                        else
                        {
                            seg.SetButton(0, "ABS", on, on, true);
                            seg.SetButton(1, "REL", on, on, true);
                        }
                    }
                }
            }

            // Button i + 4 is marked when the delegation's numeric value is i.
            for (int i = 0; i < 8; i++)
            {
                if (i == (int)regType)
                {
                    seg.SetButton(i + 4, string.Empty, on, on, !(i == (int)regType));
                }
                else
                {
                    seg.SetButton(i + 4, string.Empty, off, off, !(i == (int)regType));
                }
            }

            seg.SetButton(12, string.Empty, on, on, !this.StoreMode);
            seg.SetButton(13, string.Empty, on, on, !this.BankMode);
            seg.SetButton(14, string.Empty, on, on, !this.EditMode);
            seg.SetButton(15, string.Empty, on, on, !this.DeleteMode);

            if (reg != null)
            {
                if (reg.Name == null)
                    clipName = string.Empty;
                else
                    clipName = reg.Name;
            }

            // Worked example: Treat at index 4 gives "Treat     REG (   5)". The name is padded to
            // 10 characters and the number is right-aligned in 4.
            string row1 = string.Format(
                    "{0, -10}REG ({1,4})",
                    regName,
                    active + 1);
            string row2 = clipName;
            string row3 = entry;
            string row4 = string.Empty;
            // Row four lists the first four button labels, each cut to 4 characters and padded to
            // 5, for example "SPOS BORD SHAD CROP ".
            for (int i = 0; i < 4; i++)
            {
                string but = ((Vista.Controller.Modules.ColorButton)seg.ColorButtons[i]).Text;

                if (but.Length > 4)
                {
                    but = but.Substring(0, 4);
                }

                but = but.PadRight(5, ' ');

                row4 += but;
            }

            seg.SetDisplay(row1, row2, row3, row4);
        }

        /// <summary>
        /// Handles the delegation keypad. Buttons 0 to 3 act on the active treatment or command
        /// key, depending on the delegation. Buttons 4 to 11 change the delegation and clear
        /// EntryText. Buttons 12 to 15 toggle Store, Bank, Edit and Delete.
        /// </summary>
        private void buttonRegTypes(Segment seg, int controlID, bool pressed)
        {
            // Each press toggles one part of the active treatment: position, border, shadow or
            // crop.
            if (this.Delegation == FenvoRix.RegTypes.Treat)
            {
                if (pressed != false)
                {
                    FenvoRix.Register treatReg = this.data.GetRegister(
                            FenvoRix.RegTypes.Treat,
                            this.ActiveTreatment);

                    if (treatReg != null)
                    {
                        FenvoRix.Treatment tx =
                                this.sys.GetTreatment(treatReg.LookupID);

                        if (tx != null)
                        {
                            if (controlID == 0)
                            {
                                tx.PositionActive = !tx.PositionActive;
                            }
                            else if (controlID == 1)
                            {
                                tx.BorderActive = !tx.BorderActive;
                            }
                            else if (controlID == 2)
                            {
                                tx.ShadowActive = !tx.ShadowActive;
                            }
                            else if (controlID == 3)
                            {
                                tx.CropActive = !tx.CropActive;
                            }
                        }
                    }
                }
            }
            else if (this.Delegation == FenvoRix.RegTypes.CmdKey)
            {
                if (pressed != false)
                {
                    FenvoRix.Register cmdKeyReg =
                            this.data.GetRegister(
                            FenvoRix.RegTypes.CmdKey,
                            this.ActiveCmdKey);

                    if (cmdKeyReg != null)
                    {
                        Vista.SystemManager.CommandKey ck =
                                this.sys.GetCommandKey(cmdKeyReg.LookupID);

                        if (ck is Vista.SystemManager.CommandKeyScript)
                        {
                            Vista.SystemManager.CommandKeyScript cksr =
                                    ck as Vista.SystemManager.CommandKeyScript;

                            if (cksr != null &&
                                    this.sys != null &&
                                    this.sys.ScriptManager != null &&
                                    cksr.ScriptID == this.sys.ScriptManager.LastScriptID &&
                                    this.sys.ScriptManager.LastScriptCueCount > 0)
                            {
                                // Only for the script that ran last and has cues: ABS and REL set
                                // the script file's Absolute flag, and the arrows rerun the active
                                // key one cue down or up.
                                if (controlID == 0)
                                {
                                    // ABS
                                    Vista.SystemManager.ScriptFile sf =
                                            this.sys.ScriptManager.Scripts[cksr.ScriptID];
                                    if (sf != null)
                                    {
                                        sf.Absolute = true;
                                    }
                                }
                                else if (controlID == 1)
                                {
                                    // REL
                                    Vista.SystemManager.ScriptFile sf =
                                            this.sys.ScriptManager.Scripts[cksr.ScriptID];
                                    if (sf != null)
                                    {
                                        sf.Absolute = false;
                                    }
                                }
                                else if (controlID == 2)
                                {
                                    // DOWN
                                    if (this.sys.ScriptManager.LastScriptCue > 0)
                                    {
                                        this.RunCommandKey(
                                                this.ActiveCmdKey,
                                                this.sys.ScriptManager.LastScriptCue - 1);
                                    }
                                }
                                else if (controlID == 3)
                                {
                                    // UP
                                    if (this.sys.ScriptManager.LastScriptCueCount >
                                            this.sys.ScriptManager.LastScriptCue - 1)
                                    {
                                        this.RunCommandKey(
                                                this.ActiveCmdKey,
                                                this.sys.ScriptManager.LastScriptCue + 1);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            switch (controlID)
            {
                // RegType buttons
                case 4:
                    this.Delegation = FenvoRix.RegTypes.Effect;
                    this.EntryText = string.Empty;
                    break;
                case 5:
                    this.Delegation = FenvoRix.RegTypes.DDR;
                    this.EntryText = string.Empty;
                    break;
                case 6:
                    this.Delegation = FenvoRix.RegTypes.Layout;
                    this.EntryText = string.Empty;
                    break;
                case 7:
                    this.Delegation = FenvoRix.RegTypes.TransDur;
                    this.EntryText = string.Empty;
                    break;
                case 8:
                    this.Delegation = FenvoRix.RegTypes.CmdKey;
                    this.EntryText = string.Empty;
                    break;
                case 9:
                    this.Delegation = FenvoRix.RegTypes.Treat;
                    this.EntryText = string.Empty;
                    break;
                case 10:
                    this.Delegation = FenvoRix.RegTypes.Source;
                    this.EntryText = string.Empty;
                    break;
                case 11:
                    this.Delegation = FenvoRix.RegTypes.FuncKey;
                    this.EntryText = string.Empty;
                    break;

                // STORE
                case 12:
                    if (pressed)
                    {
                        this.StorePressed = true;
                        this.StoreMode = !this.StoreMode;
                        this.DeleteMode = false;
                    }
                    else
                    {
                        this.StorePressed = false;
                    }
                    break;

                // BANK
                case 13:
                    if (pressed)
                    {
                        this.BankMode = !this.BankMode;
                    }

                    this.BankPressed = pressed;
                    this.EntryText = string.Empty;
                    break;

                // EDIT
                case 14:
                    if (pressed)
                    {
                        this.EditMode = !this.EditMode;
                    }

                    if (this.Delegation == FenvoRix.RegTypes.Layout &&
                            this.ConfigMode != this.EditMode)
                    {
                        this.ConfigMode = this.EditMode;
                    }

                    if (!this.EditMode)
                    {
                        // in case we need to create a short cut
                        FenvoRix.Register reg = this.getActiveRegister();
                        int regID = (int)this.activeRegs[this.Delegation];
                        if (reg == null)
                        {
                            reg =
                                    new FenvoRix.Register(
                                    this.Delegation);

                            this.data.AddRegister(
                                this.Delegation,
                                regID,
                                reg);
                        }

                        // For layouts, the current panel is saved into the active layout and then
                        // reloaded.
                        if (this.Delegation == FenvoRix.RegTypes.Layout)
                        {
                            int activeReg =
                                    (int)this.activeRegs[FenvoRix.RegTypes.Layout];

                            this.SavePanelLayoutAs(activeReg);
                            this.LoadPanelLayout(activeReg);
                        }
                        else if (this.Delegation == FenvoRix.RegTypes.Treat)
                        {
                            // A treatment copy takes the next id after the highest existing key;
                            // for example, keys 0, 2 and 7 give 8, and an empty list gives 0. The
                            // active register is then pointed at the new treatment.
                            FenvoRix.TreatmentSortedList txregs = this.sys.Treatments;
                            int newid = 0;
                            if (txregs.Count > 0)
                                newid = (int)txregs.GetKey(
                                        txregs.Count - 1) + 1;

                            // copy the treatment
                            FenvoRix.Treatment tx =
                                    this.sys.GetTreatmentFromLayer(
                                            MixerBus.Program,
                                            this.PropertyLayer);

                            tx.ID = newid;
                            reg.LookupID = newid;

                            this.sys.AddTreatment(newid, tx);
                        }
                    }
                    break;

                // DELETE
                case 15:
                    if (pressed)
                    {
                        this.StoreMode = false;
                        this.DeleteMode = !this.DeleteMode;
                    }
                    break;
            }
        }

        /// <summary>
        /// Entry keypad view. All 16 keys take the delegation colour. In bank mode the digit key
        /// for the active register inside the current bank is marked; otherwise held keys are
        /// marked.
        /// </summary>
        private void updateEntry(Segment seg)
        {
            PaletteColors color =
                    this.delegationColor();

            int active =
                    (int)this.activeRegs[this.Delegation] + 1;

            for (int i = 0; i < LAYER_EDIT_KEYPAD_PORT; i++)
            {
                PaletteColors thisColor = color;

                // Layout delegation turns off the empty key and both take keys, since takePressed
                // does nothing for layouts.
                if (this.Delegation == FenvoRix.RegTypes.Layout)
                {
                    switch (i)
                    {
                        case 7:
                        case 11:
                        case 15:
                            thisColor = PaletteColors.Off;
                            break;
                    }
                }

                if (this.BankMode)
                {
                    if (!this.StoreMode)
                        if (i == 12 || i == 14)
                            thisColor = PaletteColors.Off;

                    // Worked example: BankOffset 30 with the active index 34 gives a 1-based 35,
                    // digit 5, which is control 5.
                    if (active >= this.BankOffset &&
                            active <= this.BankOffset + 9)
                    {
                        int doNotPress =
                                active - this.BankOffset;

                        int key =
                                this.getEntryNumericControlID(doNotPress);

                        seg.SetButton(
                                i,
                                string.Empty,
                                thisColor,
                                thisColor,
                                i != key);
                    }
                    else
                    {
                        seg.SetButton(
                                i,
                                string.Empty,
                                thisColor,
                                thisColor,
                                (seg.Pressed & (1 << i)) > 0 ? false : true);
                    }
                }
                else
                {
                    seg.SetButton(
                            i,
                            string.Empty,
                            thisColor,
                            thisColor,
                            (seg.Pressed & (1 << i)) > 0 ? false : true);
                }
            }
        }

        /// <summary>
        /// Handles the entry keypad. Digits add to EntryText, or set BankOffset while BANK is held.
        /// Control 3 commits the name on release, 11 and 15 take to program or preview, 12 clears,
        /// and 14 is Enter Next.
        /// </summary>
        private void buttonEntry(Segment seg, int controlID, bool pressed)
        {
            if (controlID == 3)
            {
                // we are explicitly unpressing name
                if (!pressed)
                {
                    // On release of control 3, any typed text becomes the active register's name
                    // and is then cleared.
                    if (this.EntryText != string.Empty)
                    {
                        FenvoRix.Register reg =
                                this.getActiveRegister();

                        if (reg != null)
                        {
                            reg.Name = this.EntryText;
                        }

                        this.EntryText = string.Empty;
                    }
                }
            }
            else if (pressed)
            {
                switch (controlID)
                {
                    case 0:
                        // 7
                        if (this.BankPressed)
                        {
                            this.BankOffset = 70;
                        }
                        else
                        {
                            this.EntryText += "7";
                        }
                        break;
                    case 1:
                        // 8
                        if (this.BankPressed)
                        {
                            this.BankOffset = 80;
                        }
                        else
                        {
                            this.EntryText += "8";
                        }
                        break;
                    case 2:
                        // 9
                        if (this.BankPressed)
                        {
                            this.BankOffset = 90;
                        }
                        else
                        {
                            this.EntryText += "9";
                        }
                        break;
                    case 4:
                        // 4
                        if (this.BankPressed)
                        {
                            this.BankOffset = 40;
                        }
                        else
                        {
                            this.EntryText += "4";
                        }
                        break;
                    case 5:
                        // 5
                        if (this.BankPressed)
                        {
                            this.BankOffset = 50;
                        }
                        else
                        {
                            this.EntryText += "5";
                        }
                        break;
                    case 6:
                        // 6
                        if (this.BankPressed)
                        {
                            this.BankOffset = 60;
                        }
                        else
                        {
                            this.EntryText += "6";
                        }
                        break;
                    case 8:
                        // 1
                        if (this.BankPressed)
                        {
                            this.BankOffset = 10;
                        }
                        else
                        {
                            this.EntryText += "1";
                        }
                        break;
                    case 9:
                        // 2
                        if (this.BankPressed)
                        {
                            this.BankOffset = 20;
                        }
                        else
                        {
                            this.EntryText += "2";
                        }
                        break;
                    case 10:
                        // 3
                        if (this.BankPressed)
                        {
                            this.BankOffset = 30;
                        }
                        else
                        {
                            this.EntryText += "3";
                        }
                        break;
                    case 11:
                        // take
                        this.takePressed(true);
                        break;
                    case 12:
                        // clear
                        this.clearFreePressed();
                        break;
                    case 13:
                        // 0
                        if (this.BankPressed)
                        {
                            this.BankOffset = 0;
                        }
                        else
                        {
                            this.EntryText += "0";
                        }
                        break;

                    case 14:
                        this.enterNextPressed();
                        break;
                    case 15:
                        this.takePressed(false);
                        break;
                }

                // In bank mode, outside store and delete and with BANK not held, a digit loads at
                // once. For example, digit 5 with BankOffset 30 loads index 34.
                if (this.BankMode &&
                        !this.StoreMode &&
                        !this.DeleteMode &&
                        !this.BankPressed)
                {
                    if (controlID == 0 ||
                            controlID == 1 ||
                            controlID == 2 ||
                            controlID == 4 ||
                            controlID == 5 ||
                            controlID == 6 ||
                            controlID == 8 ||
                            controlID == 9 ||
                            controlID == 10 ||
                            controlID == 13)
                    {
                        this.enterNextPressed();
                    }
                }
            }
        }

        /// <summary>
        /// Layer editor view for the PropertyLayer. It shows the layer's state (PVW when visible
        /// and scaled, PGM when visible at scale 1, otherwise OFF), the adjustment-mode buttons 4
        /// to 8, and connector indicators taken from the layer's source input.
        /// </summary>
        private void updateLayerEditor(Segment seg)
        {
            FenvoRix.LayerBase layer =
                    this.sys.GetLayer(
                    this.PropertyLayer);

            if (layer != null &&
                    layer.PixelSpace != null)
            {
                PaletteColors ltColor = PaletteColors.PropertyLayer;
                seg.SetButton(0, string.Empty, ltColor, ltColor, true);

                bool pvwOn = layer.IsVisible && (layer.PixelSpace.Scale != 1.0f);
                bool pgmOn = layer.IsVisible && (layer.PixelSpace.Scale == 1.0f);
                bool offOn = !pvwOn && !pgmOn;

                if (pvwOn)
                {
                    seg.SetButton(1, string.Empty, ltColor, ltColor, !offOn);
                    seg.SetButton(2, string.Empty, PaletteColors.Preview, PaletteColors.Preview, !pvwOn);
                    seg.SetButton(3, string.Empty, ltColor, ltColor, !pgmOn);
                }
                else if (pgmOn)
                {
                    seg.SetButton(1, string.Empty, ltColor, ltColor, !offOn);
                    seg.SetButton(2, string.Empty, ltColor, ltColor, !pvwOn);
                    seg.SetButton(3, string.Empty, PaletteColors.Program, PaletteColors.Program, !pgmOn);
                }
                else if (offOn)
                {
                    seg.SetButton(1, string.Empty, PaletteColors.LayerOff, PaletteColors.LayerOff, !offOn);
                    seg.SetButton(2, string.Empty, ltColor, ltColor, !pvwOn);
                    seg.SetButton(3, string.Empty, ltColor, ltColor, !pgmOn);
                }

                // Buttons 4 to 8 stand for PropertyLayerMode values 0 to 4, and the current mode
                // is marked.
                for (int i = 4; i < 9; i++)
                {
                    if (((int)this.PropertyLayerMode) == i - 4)
                    {
                        seg.SetButton(i, string.Empty, PaletteColors.Treat, PaletteColors.Treat, false);
                    }
                    else
                    {
                        seg.SetButton(i, string.Empty, PaletteColors.On, PaletteColors.On, true);
                    }
                }

                seg.SetButton(9, string.Empty, PaletteColors.On, PaletteColors.On, true);
                seg.SetButton(10, string.Empty, PaletteColors.On, PaletteColors.On, true);
                seg.SetButton(11, string.Empty, PaletteColors.On, PaletteColors.On, true);

                FenvoRix.Source src = this.sys.GetSource(layer.CurSource);
                if (src != null)
                {
                    FenvoRix.InputConfig inCfg = this.sys.GetInputConfig(src.InputConfigID);

                    if (inCfg != null)
                    {
                        FenvoRix.LayerBus bus = this.sys.GetLayerBus(layer.LayerID);
                        PaletteColors busColor = this.busColor(bus);

                        if (inCfg.Connector == InputConnector.HDMI)
                        {
                            seg.SetButton(9, string.Empty, busColor, busColor, false);
                        }
                        if (inCfg.Connector == InputConnector.SDI)
                        {
                            seg.SetButton(10, string.Empty, busColor, busColor, false);
                        }
                        if (inCfg.Connector == InputConnector.SDI)
                        {
                            seg.SetButton(11, string.Empty, busColor, busColor, false);
                        }
                    }
                }
            }
            else
            {
                // Without a layer or pixel space, every button is drawn unmarked in the property
                // colour.
                for (int i = 0; i < 16; i++)
                {
                    seg.SetButton(i, string.Empty, PaletteColors.PropertyLayer, PaletteColors.PropertyLayer, true);
                }
            }

            // The label subtracts one, so layer 2 shows as "Layer 1".
            seg.SetDisplay("Layer " + (this.PropertyLayer - 1), string.Empty);
        }

        /// <summary>
        /// Presses 1 to 3 set the property layer's bus to OFF, PVW or PGM with the argument 60.
        /// Presses 4 to 8 choose the encoder adjustment mode as control minus 4.
        /// </summary>
        private void buttonLayerEditor(Segment seg, int controlID, bool pressed)
        {
            if (pressed)
            {
                if (controlID == 0)
                {
                    // layer on
                    return;
                }
                else if (controlID == 1)
                {
                    // layer off
                    this.sys.SetLayerBus(this.PropertyLayer, LayerBus.OFF, 60);
                }
                else if (controlID == 2)
                {
                    // pvw
                    this.sys.SetLayerBus(this.PropertyLayer, LayerBus.PVW, 60);
                }
                else if (controlID == 3)
                {
                    // pgm
                    this.sys.SetLayerBus(this.PropertyLayer, LayerBus.PGM, 60);
                }
                else if (controlID >= 4 && controlID <= 8)
                {
                    // position size
                    this.PropertyLayerMode = (LayerAdjustTypes)(controlID - 4);
                }
                else if (controlID == 9)
                {
                    // frame sequence
                    return;
                }
                else if (controlID == 10)
                {
                    // still
                    return;
                }
            }
        }

        /// <summary>
        /// Buttons 1 to 15 follow their held state. Button 0 shows the manager's OpMonOverlay flag
        /// and button 3 its PreviewOnlyScriptingEnabled flag.
        /// </summary>
        private void updateLayerEditor2(Segment seg)
        {
            for (int i = 1; i < 16; i++)
            {
                seg.SetButton(i, string.Empty, PaletteColors.On,
                        PaletteColors.On,
                        (seg.Pressed & (1 << i)) > 0 ? false : true);
            }

            if (this.sys == null)
            {
                return;
            }

            seg.SetButton(
                    0,
                    string.Empty,
                    PaletteColors.On,
                    PaletteColors.On,
                    this.sys.OpMonOverlay ? false : true);

            // only show if we have a virtual video card
            if (this.sys.PreviewOnlyScriptingEnabled)
            {
                seg.SetButton(
                        3,
                        string.Empty,
                        PaletteColors.Preview,
                        PaletteColors.Preview,
                        false);
            }
            else
            {
                seg.SetButton(
                        3,
                        string.Empty,
                        PaletteColors.On,
                        PaletteColors.On,
                        true);
            }
        }

        /// <summary>
        /// Button 0 toggles OpMonOverlay and button 3 toggles PreviewOnlyScriptingEnabled on the
        /// manager.
        /// </summary>
        private void buttonLayerEditor2(Segment seg, int controlID, bool pressed)
        {
            if (pressed)
            {
                if (controlID == 0)
                {
                    this.sys.OpMonOverlay = !this.sys.OpMonOverlay;
                }
                if (controlID == 3)
                {
                    this.sys.PreviewOnlyScriptingEnabled = !this.sys.PreviewOnlyScriptingEnabled;
                }
            }

        }

        /// <summary>
        /// Transition view for the devices selected on this segment. In clip mode, buttons 0 to 3
        /// and 8 to 11 show options for the first selected device; otherwise they show the types of
        /// devices 0 to 7. The PROP and bus buttons reflect the combined bus state of the
        /// selection, and buttons 13 to 15 depend on whether the selection is all mixers, all
        /// layers or all dual layers.
        /// </summary>
        private void updateTransition(Segment seg)
        {
            SortedList devices = this.getActiveDevices(seg);
            ControlDevice virtField = this.getFirstSelectedDevice(seg);

            PaletteColors layerProp = PaletteColors.LayerSC;
            PaletteColors layerOff = PaletteColors.LayerSC;
            PaletteColors layerPvw = PaletteColors.LayerSC;
            PaletteColors layerPgm = PaletteColors.LayerSC;

            bool topLayer = false;
            bool botLayer = false;

            // Clip mode is the stored bit 0 of ModesA, inverted while either PROP button is held.
            bool property = ((seg.Pressed & (1 << 12)) > 0) ||
                    ((seg.Pressed & (1 << 4)) > 0);
            bool clip = ((seg.ModesA & (1 << 0)) > 0);

            if (property)
            {
                clip = !clip;
            }

            // ITEM EFFECT AREA                 CLIP WIDGET AREA
            if (clip)
            {
                // show the clip widget
                layerProp = PaletteColors.Effect;

                bool pvwShift = (seg.Pressed & (1 << 0)) > 0;
                bool pgmShift = (seg.Pressed & (1 << 8)) > 0;

                bool colocated = false;
                bool freeze = false;
                bool morph = false;
                bool thru = false;

                if (virtField != null)
                {
                    colocated =
                            this.sys.IsColocated(
                            virtField.TopLayer,
                            virtField.BotLayer);
                    freeze =
                            this.IsLayerFrozen(virtField.TopLayer);
                    morph = virtField.MorphEnabled;
                    thru = virtField.ThruBlack;
                }

                seg.SetButton(0, string.Empty, layerProp, layerProp, !pvwShift);
                seg.SetButton(
                        1,
                        string.Empty,
                        layerProp,
                        layerProp,
                        !freeze);
                seg.SetButton(2, "TBLK", layerProp, layerProp, !thru);
                seg.SetButton(
                        3,
                        string.Empty,
                        layerProp,
                        layerProp,
                        !colocated);

                // The bottom-row freeze shows the first device's bottom layer, while the top row
                // shows its top layer.
                freeze = virtField != null && this.IsLayerFrozen(virtField.BotLayer);

                seg.SetButton(8, "SHFT", layerProp, layerProp, !pgmShift);
                seg.SetButton(9, "FRZ", layerProp, layerProp, !freeze);
                seg.SetButton(
                        10,
                        "MRPH",
                        layerProp,
                        layerProp,
                        !morph);
                seg.SetButton(11, "COLO", layerProp, layerProp, !colocated);
            }

            // COMMON KEY AREA
            // configure all the devices
            for (int i = 0; i < 8; i++)
            {
                FenvoRix.ControlDevice dvc = this.data.GetDevice(i);

                bool on = true;
                PaletteColors ltColor = PaletteColors.On;

                if (devices.ContainsKey(i))
                {
                    on = false;
                    ltColor = PaletteColors.CmdKeys;

                    LayerBus pvbus = LayerBus.OFF;
                    LayerBus pgbus = LayerBus.OFF;

                    if (dvc.Type == DeviceTypes.MIXR)
                    {
                        this.GetMixerBus(i, out pvbus, out pgbus);
                    }
                    else if (dvc.Type == DeviceTypes.DLYR)
                    {
                        pvbus =
                                this.sys.GetLayerBus(dvc.BotLayer);
                        pgbus =
                                this.sys.GetLayerBus(dvc.TopLayer);
                    }
                    else if (dvc.Type == DeviceTypes.LYR)
                    {
                        pvbus =
                                this.sys.GetLayerBus(dvc.TopLayer);
                        pgbus =
                                this.sys.GetLayerBus(dvc.TopLayer);
                    }

                    // Across the selected devices the OFF, PVW and PGM colours only switch on,
                    // never back, so one device on PGM lights PGM for the whole selection.
                    if (pvbus == LayerBus.OFF &&
                            pgbus == LayerBus.OFF)
                    {
                        layerOff = PaletteColors.LayerOff;
                    }
                    if (pvbus == LayerBus.PVW ||
                            pgbus == LayerBus.PVW)
                    {
                        layerPvw = PaletteColors.Preview;
                    }
                    if (pvbus == LayerBus.PGM ||
                            pgbus == LayerBus.PGM)
                    {
                        layerPgm = PaletteColors.Program;
                    }
                }

                if (!clip)
                {
                    if (i < 4)
                    {
                        seg.SetButton(
                                i,
                                dvc.Type.ToString(),
                                ltColor,
                                ltColor,
                                on);
                    }
                    else
                    {
                        seg.SetButton(
                                i - 4 + 8,
                                dvc.Type.ToString(),
                                ltColor,
                                ltColor,
                                on);
                    }
                }
            }

            if (virtField != null)
            {
                topLayer =
                        (virtField.TopLayer ==
                        this.PropertyLayer);
                botLayer =
                        (virtField.BotLayer ==
                        this.PropertyLayer);
            }

            bool allLayers = true;
            bool allMixers = true;
            bool allDualLayers = true;

            this.getDeviceSimilarities(
                    devices,
                    out allLayers,
                    out allMixers,
                    out allDualLayers);

            // TOP PROP
            PaletteColors prop2 =
                    (PaletteColors)(topLayer ? 4 : 14);
            seg.SetButton(4, "PROP", prop2, prop2, prop2 == PaletteColors.LayerSC);

            // OFF, PVW, PGM TOP COLORS
            if (allDualLayers)
            {
                layerOff = PaletteColors.LayerSC;
                layerPvw = PaletteColors.LayerSC;
                layerPgm = PaletteColors.LayerSC;
                foreach (ControlDevice dev in devices.Values)
                {
                    LayerBus toppv = this.sys.GetLayerBus(dev.TopLayer);

                    if (toppv == LayerBus.OFF)
                    {
                        layerOff = PaletteColors.LayerOff;
                    }
                    else if (toppv == LayerBus.PVW)
                    {
                        layerPvw = PaletteColors.Preview;
                    }
                    else if (toppv == LayerBus.PGM)
                    {
                        layerPgm = PaletteColors.Program;
                    }
                }
                seg.SetButton(5, "OFF", layerOff, layerOff, layerOff == PaletteColors.LayerSC);
                seg.SetButton(6, "PVW", layerPvw, layerPvw, layerPvw == PaletteColors.LayerSC);
                seg.SetButton(7, "PGM", layerPgm, layerPgm, layerPgm == PaletteColors.LayerSC);
            }
            else
            {
                seg.SetButton(5, "OFF", layerOff, layerOff, layerOff == PaletteColors.LayerSC);
                seg.SetButton(6, "PVW", layerPvw, layerPvw, layerPvw == PaletteColors.LayerSC);
                seg.SetButton(7, "PGM", layerPgm, layerPgm, layerPgm == PaletteColors.LayerSC);
            }

            // BOTTOM PROP
            PaletteColors prop = (PaletteColors)(botLayer ? 4 : 14);
            seg.SetButton(12, "PROP", prop, prop, prop == PaletteColors.LayerSC);

            // All mixers get NEXT, CUT and AUTO; all single layers get only NEXT; all dual layers
            // get the bottom layers' OFF, PVW and PGM.
            if (allMixers)
            {
                // NEXT
                seg.SetButton(13, "NEXT", PaletteColors.LayerSC, PaletteColors.LayerSC, true);

                // CUT
                seg.SetButton(14, "CUT", PaletteColors.Program, PaletteColors.Program, !((seg.Pressed & (1 << 14)) > 0));

                // AUTO
                seg.SetButton(15, "AUTO", PaletteColors.Program, PaletteColors.Program, !((seg.Pressed & (1 << 15)) > 0));
            }
            else if (allLayers)
            {
                // NEXT
                seg.SetButton(13, "NEXT", PaletteColors.LayerSC, PaletteColors.LayerSC, true);

                // CUT
                seg.SetButton(14, string.Empty, PaletteColors.Off, PaletteColors.Off, true);

                // AUTO
                seg.SetButton(15, string.Empty, PaletteColors.Off, PaletteColors.Off, true);
            }
            else if (allDualLayers)
            {
                layerOff = PaletteColors.On;
                layerPvw = PaletteColors.On;
                layerPgm = PaletteColors.On;
                foreach (ControlDevice dev in devices.Values)
                {
                    LayerBus toppv = this.sys.GetLayerBus(dev.BotLayer);

                    if (toppv == LayerBus.OFF)
                    {
                        layerOff = PaletteColors.LayerOff;
                    }
                    else if (toppv == LayerBus.PVW)
                    {
                        layerPvw = PaletteColors.Preview;
                    }
                    else if (toppv == LayerBus.PGM)
                    {
                        layerPgm = PaletteColors.Program;
                    }
                }
                seg.SetButton(13, "OFF", layerOff, layerOff, layerOff == PaletteColors.On);
                seg.SetButton(14, "PVW", layerPvw, layerPvw, layerPvw == PaletteColors.On);
                seg.SetButton(15, "PGM", layerPgm, layerPgm, layerPgm == PaletteColors.On);
            }

            seg.SetDisplayFromButtons();
        }

        /// <summary>
        /// Handles the transition view. Holding both PROP buttons and pressing one toggles the
        /// stored clip mode. In clip mode the side buttons change options on the selected devices;
        /// otherwise they select devices. Buttons 4 to 7 and 12 to 15 then set property layers,
        /// buses or transitions for the selection.
        /// </summary>
        private void buttonTransition(Segment seg, int control, bool pressed)
        {
            // property combo buttons
            bool topProp = (seg.Pressed & (1 << 4)) > 0;
            bool botProp = (seg.Pressed & (1 << 12)) > 0;

            // shift is true while either PROP button is held, and shiftCommon only while both are
            // held.
            bool shift = topProp ? true : botProp;
            bool shiftCommon = !topProp ? false : botProp;

            SortedList devices = this.getActiveDevices(seg);

            bool allLayers = true;
            bool allMixers = true;
            bool allDualLayers = true;

            this.getDeviceSimilarities(
                    devices,
                    out allLayers,
                    out allMixers,
                    out allDualLayers);

            if (shiftCommon)
            {
                // extra options
                if (pressed)
                {
                    if (control == 4 || control == 12)
                    {
                        if ((seg.ModesA & (1 << 0)) > 0)
                        {
                            seg.ModesA &= ~(UInt32)(1 << 0);
                        }
                        else
                        {
                            seg.ModesA |= 1 << 0;
                        }
                    }
                }
            }

            bool clearClip = ((seg.ModesA & (1 << 0)) > 0);

            if (shift)
            {
                clearClip = !clearClip;
            }

            if (clearClip)
            {
                // always allow selection of the idx's
                if (!((control >= 0 && control <= 3) ||
                        (control >= 8 && control <= 11)) ||
                        (pressed && control == 0))
                {
                    // don't allow selection of off
                    // except for top level

                }
                else if (pressed && control == 1)
                {
                    // Every selected device's top layer gets the opposite of the first selected
                    // device's top-layer freeze state, so mixed states end up uniform.
                    ControlDevice dev = this.getFirstSelectedDevice(seg);

                    if (dev != null)
                    {
                        bool value = !this.IsLayerFrozen(dev.TopLayer);

                        foreach (ControlDevice cdev in devices.Values)
                        {
                            this.LayerFreeze(cdev.TopLayer, value);
                        }
                    }
                }
                else if (pressed && control == 2)
                {
                    // ThruBlack is flipped from the first mixer's value and that one value is
                    // written to every selected mixer; non-mixers are skipped.
                    bool first = true;
                    bool thru = true;
                    foreach (ControlDevice cdev in devices.Values)
                    {
                        if (cdev.Type == DeviceTypes.MIXR)
                        {
                            if (first)
                            {
                                thru = !cdev.ThruBlack;
                                first = false;
                            }

                            cdev.ThruBlack = thru;
                        }
                    }
                }
                else if (pressed && control == 3)
                {
                    // Button 3 colocates top onto bottom for every non-LYR device, and button 11
                    // colocates bottom onto top for every selected device.
                    foreach (ControlDevice cdev in devices.Values)
                    {
                        if (cdev.Type != DeviceTypes.LYR)
                        {
                            this.sys.Colocate(
                                    cdev.TopLayer,
                                    cdev.BotLayer,
                                    this.UpdateElements);
                        }
                    }
                }
                else if (pressed && control == 8)
                {
                }
                else if (pressed && control == 9)
                {
                    // Freezes bottom layers, or the single layer of an LYR device, to the opposite
                    // of the first selected device's state.
                    ControlDevice dev = this.getFirstSelectedDevice(seg);

                    if (dev != null)
                    {
                        int lid =
                            dev.Type == DeviceTypes.LYR ?
                            dev.TopLayer : dev.BotLayer;

                        bool value = !this.IsLayerFrozen(lid);

                        foreach (ControlDevice cdev in devices.Values)
                        {
                            if (cdev.Type == DeviceTypes.LYR)
                            {
                                this.LayerFreeze(cdev.TopLayer, value);
                            }
                            else
                            {
                                this.LayerFreeze(cdev.BotLayer, value);
                            }
                        }
                    }
                }
                else if (pressed && control == 10)
                {
                    bool first = true;
                    bool morph = true;
                    foreach (ControlDevice cdev in devices.Values)
                    {
                        if (cdev.Type == DeviceTypes.MIXR)
                        {
                            if (first)
                            {
                                morph = !cdev.MorphEnabled;
                                first = false;
                            }

                            cdev.MorphEnabled = morph;
                        }
                    }
                }
                else if (pressed && control == 11)
                {
                    foreach (ControlDevice cdev in devices.Values)
                    {
                        this.sys.Colocate(
                            cdev.BotLayer,
                            cdev.TopLayer,
                            this.UpdateElements);
                    }
                }
            }
            else
            {
                // Side buttons select devices 0 to 7; for example, control 9 gives device 5. A
                // press on a missing index creates a mixer on layers 2 and 3.
                if (control < 4 || (control >= 8 && control < 12))
                {
                    ControlDevice dvc = null;

                    int true_dex =
                            (control < 8) ? control : control - 4;

                    if (pressed)
                    {
                        // create a new device
                        if (this.data.Devices.ContainsKey(true_dex))
                        {
                            dvc = this.data.Devices[true_dex] as ControlDevice;
                            dvc.Name = dvc.Type.ToString();
                        }
                        else
                        {
                            dvc =
                                    new ControlDevice();

                            dvc.Type = DeviceTypes.MIXR;
                            dvc.Name = dvc.Type.ToString();
                            dvc.TopLayer = 2;
                            dvc.BotLayer = 3;

                            this.data.Devices.Add(true_dex, dvc);
                        }

                        // FlagsA is updated only on press, so a released device stays selected in
                        // the view while its DevicesPressed bit is cleared.
                        this.DevicesPressed |= (UInt32)(1 << true_dex);
                        seg.FlagsA = this.DevicesPressed;
                    }
                    else
                    {
                        this.DevicesPressed &= ~(UInt32)(1 << true_dex);
                    }

                    // The newly pressed device makes its top layer the property layer when that
                    // layer is on PVW or OFF, and its bottom layer otherwise.
                    if (pressed && dvc != null)
                    {
                        // put the global property on the selected
                        // thing here that's in PVW, if it's on PVW
                        LayerBus busd = this.sys.GetLayerBus(dvc.TopLayer);
                        if (busd == LayerBus.PVW ||
                                busd == LayerBus.OFF)
                        {
                            this.PropertyLayer = dvc.TopLayer;
                        }
                        else
                        {
                            this.PropertyLayer = dvc.BotLayer;
                        }
                    }
                }
            }

            if (pressed)
            {
                if (control == 4)
                {
                    // top layer property
                    ControlDevice dev = this.getFirstSelectedDevice(seg);

                    if (dev != null)
                    {
                        this.PropertyLayer = dev.TopLayer;
                    }
                }
                else if (control == 5)
                {
                    // top layer off
                    if (allDualLayers)
                    {
                        foreach (ControlDevice cdev in devices.Values)
                        {
                            this.sys.SetLayerBus(cdev.TopLayer, LayerBus.OFF, 60);
                        }
                    }
                    else
                    {
                        this.sys.SetDeviceBus(devices, LayerBus.OFF, 60);
                    }
                }
                else if (control == 6)
                {
                    // top layer pvw
                    if (allDualLayers)
                    {
                        foreach (ControlDevice cdev in devices.Values)
                        {
                            this.sys.SetLayerBus(cdev.TopLayer, LayerBus.PVW, 60);
                        }
                    }
                    else
                    {
                        this.sys.SetDeviceBus(devices, LayerBus.PVW, 60);
                    }
                }
                else if (control == 7)
                {
                    // top layer program
                    if (allDualLayers)
                    {
                        foreach (ControlDevice cdev in devices.Values)
                        {
                            this.sys.SetLayerBus(cdev.TopLayer, LayerBus.PGM, 60);
                        }
                    }
                    else
                    {
                        this.sys.SetDeviceBus(devices, LayerBus.PGM, 60);
                    }
                }
                else if (control == 12)
                {
                    // bottom layer property
                    ControlDevice dev = this.getFirstSelectedDevice(seg);

                    if (dev != null)
                    {
                        this.PropertyLayer = dev.BotLayer;
                    }
                }
                if (pressed)
                {
                    // For all mixers, CUT calls AutoTrans with 0 and AUTO with 60. For all dual
                    // layers, buttons 13 to 15 set each bottom layer to OFF, PVW or PGM. Mixed
                    // selections do nothing here.
                    if (control == 13 || control == 14 || control == 15)
                    {
                        if (allMixers)
                        {
                            if (pressed && control == 13)
                            {
                            }
                            else if (pressed && control == 14)
                            {
                                this.sys.AutoTrans(devices, 0);
                            }
                            else if (pressed && control == 15)
                            {
                                this.sys.AutoTrans(devices, 60);
                            }
                        }
                        else
                        {
                            if (allDualLayers)
                            {
                                if (pressed && control == 13)
                                {
                                    foreach (ControlDevice cdev in devices.Values)
                                    {
                                        this.sys.SetLayerBus(cdev.BotLayer, LayerBus.OFF, 60);
                                    }
                                }
                                else if (pressed && control == 14)
                                {
                                    foreach (ControlDevice cdev in devices.Values)
                                    {
                                        this.sys.SetLayerBus(cdev.BotLayer, LayerBus.PVW, 60);
                                    }
                                }
                                else if (pressed && control == 15)
                                {
                                    foreach (ControlDevice cdev in devices.Values)
                                    {
                                        this.sys.SetLayerBus(cdev.BotLayer, LayerBus.PGM, 60);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Device configuration view for the first held device. Buttons 0 to 3 show DeviceTypes
        /// names with the current type marked, buttons 5 to 6 choose the colour slot, and buttons 8
        /// to 15 show layers 2 to 9 coloured by their role in the device.
        /// </summary>
        private void updateDeviceConfig(Segment seg)
        {
            ControlDevice dvc = this.getFirstPressedDevice();

            string[] modeNames = Enum.GetNames(typeof(DeviceTypes));

            for (int i = 0; i < 4; i++)
            {
                bool pvwOn = false;
                if (dvc != null)
                {
                    pvwOn = (int)dvc.Type == i;
                }
                if (modeNames.Length > i)
                {
                    seg.SetButton(
                        i,
                        modeNames[i],
                        PaletteColors.On,
                        PaletteColors.On,
                        !pvwOn);
                }
                else
                {
                    seg.SetButton(
                        i,
                        string.Empty,
                        PaletteColors.Off,
                        PaletteColors.Off,
                        true);
                }
            }

            seg.SetButton(
                    4,
                    string.Empty,
                    PaletteColors.Off,
                    PaletteColors.Off,
                    true);

            if (dvc != null)
            {
                int maxLayers = 1;
                PaletteColors pvwColor =
                        (PaletteColors)(this.DeviceConfigMode == 0 ? 5 : 13);
                PaletteColors pgmColor =
                        (PaletteColors)(this.DeviceConfigMode == 1 ? 5 : 13);
                PaletteColors keyColor =
                        (PaletteColors)(this.DeviceConfigMode == 2 ? 5 : 13);

                int bot = dvc.BotLayer;
                int top = dvc.TopLayer;
                int key = dvc.KeyLayer;

                seg.SetButton(
                        7,
                        string.Empty,
                        PaletteColors.Off,
                        PaletteColors.Off,
                        true);

                // DeviceConfigMode is clamped to what the type supports: LYR uses only 0, DLYR 0
                // or 1, and a mixer any nonzero value becomes 1.
                if (dvc.Type == DeviceTypes.LYR)
                {
                    maxLayers = 1;

                    if (this.DeviceConfigMode > 0)
                    {
                        this.DeviceConfigMode = 0;
                    }

                    seg.SetButton(5, "LYR", pvwColor, pvwColor, false);
                }
                else if (dvc.Type == DeviceTypes.DLYR)
                {
                    maxLayers = 2;

                    if (this.DeviceConfigMode > 1)
                    {
                        this.DeviceConfigMode = 0;
                    }

                    // set PVW and PGM mode
                    seg.SetButton(5, "TOP", pvwColor, pvwColor, false);
                    seg.SetButton(6, "BOT", pgmColor, pgmColor, false);
                }
                else if (dvc.Type == DeviceTypes.MIXR)
                {
                    maxLayers = 2;

                    if (this.DeviceConfigMode > 0)
                    {
                        this.DeviceConfigMode = 1;
                    }

                    // set PVW and PGM mode
                    seg.SetButton(5, "PVW", pvwColor, pvwColor, false);
                    seg.SetButton(6, "PGM", pgmColor, pgmColor, false);
                }

                PaletteColors led = PaletteColors.On;
                // Layer button i stands for layer i + 2 and is labelled "L-" with i + 1. Layers
                // not used by the device stay unmarked.
                for (int i = 0; i < 8; i++)
                {
                    led = PaletteColors.On;

                    int layerId = i + 2;

                    if (layerId == bot)
                    {
                        led = pvwColor;
                    }
                    else if (maxLayers > 1 && layerId == top)
                    {
                        led = pgmColor;
                    }
                    else if (maxLayers > 2 && layerId == key)
                    {
                        led = keyColor;
                    }

                    seg.SetButton(
                            i + 8,
                            "L-" + (i + 1),
                            led,
                            led,
                            led != pvwColor &&
                            led != pgmColor &&
                            led != keyColor);
                }
            }

            seg.SetDisplayFromButtons();
        }

        /// <summary>
        /// Acts on the first held device on press only. Buttons 0 to 2 set the type, and an LYR
        /// device gets its bottom layer equal to its top.
        /// </summary>
        private void buttonDeviceConfig(Segment seg, int controlID, bool pressed)
        {
            if (!pressed)
                return;

            ControlDevice dvc = this.getFirstPressedDevice();

            if (dvc == null)
            {
                return;
            }

            if (controlID == 0)
            {
                dvc.Type = DeviceTypes.LYR;
                dvc.BotLayer = dvc.TopLayer;
            }
            else if (controlID == 1)
            {
                dvc.Type = DeviceTypes.DLYR;
            }
            else if (controlID == 2)
            {
                dvc.Type = DeviceTypes.MIXR;
            }
            else
            {
                if (controlID == 5)
                {
                    this.DeviceConfigMode = 0;
                }
                else if (controlID == 6)
                {
                    this.DeviceConfigMode = 1;
                }
                else if (controlID == 7)
                {
                    this.DeviceConfigMode = 2;
                }

                // Layer buttons start at layer 2. For example, control 10 gives layer 4, so a
                // mixer or dual layer becomes top 4 and bottom 5, and an LYR becomes 4 and 4.
                if (controlID >= 8)
                {
                    int layer = (controlID - 8) + 2;

                    if (dvc.Type == DeviceTypes.LYR)
                    {
                        dvc.TopLayer = layer;
                        dvc.BotLayer = layer;
                    }
                    else if (dvc.Type == DeviceTypes.DLYR)
                    {
                        dvc.TopLayer = layer;
                        dvc.BotLayer = layer + 1;
                    }
                    else if (dvc.Type == DeviceTypes.MIXR)
                    {
                        dvc.TopLayer = layer;
                        dvc.BotLayer = layer + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Puts a character table across the name-editor ports 5 to 7, 16 characters per port.
        /// Characters past the end of the table leave the button blank.
        /// </summary>
        private void updateNameEditor(Segment seg)
        {
            char[] allChars = new char[] {
                'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'Y', 'Z', '-', '*', '/', '\\', '|', ' ',
                'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', '0', '1', '2', '3', '4', '5', '6', '7',
                'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', '8', '9'};

            // For example, port 6 starts at index 16 ('I') and port 7 at index 32 ('Q').
            int offset = (seg.PortID - 5) * LAYER_EDIT_KEYPAD_PORT;

            for (int i = 0; i < LAYER_EDIT_KEYPAD_PORT; i++)
            {
                string txt = string.Empty;

                if (i + offset < allChars.Length)
                {
                    txt += allChars[i + offset];
                }

                seg.SetButton(
                        i,
                        txt,
                        PaletteColors.On,
                        PaletteColors.On,
                        true);
            }

            seg.SetDisplayFromButtons();
        }

        /// <summary>
        /// Appends the pressed button's label to EntryText, which buttonEntry stores as the
        /// register name when control 3 is released.
        /// </summary>
        private void buttonNameEditor(Segment seg, int controlID, bool pressed)
        {
            if (!pressed)
                return;

            this.EntryText += ((Vista.Controller.Modules.ColorButton)seg.ColorButtons[controlID]).Text;
        }

        /// <summary>
        /// Devices view for page ConfigB. An LYR device takes one column; DLYR and mixer devices
        /// take two, with the bottom layer first and the top second. The top row shows each layer's
        /// bus and the bottom row marks the property layer. Unused columns are blanked.
        /// </summary>
        private void updateDevices(Segment seg)
        {
            // While a device is held, page 0 shows the configuration view instead.
            if ((this.DevicesPressed > 0) && (seg.ConfigB == 0))
            {
                this.updateDeviceConfig(seg);
                return;
            }

            PaletteColors off = PaletteColors.LayerSC;

            SortedList devices = this.getDevicesOnPage(seg.ConfigB);

            int devIdx = 0;

            foreach (FenvoRix.ControlDevice dev in devices.Values)
            {
                int numLayers = this.getDeviceLayerCount(dev.Type);

                // A device that would run past column 8 ends the page.
                if (devIdx + numLayers > 8)
                {
                    break;
                }

                off = PaletteColors.LayerOff;

                if (dev.Type == DeviceTypes.LYR)
                {
                    // get layer info
                    FenvoRix.LayerBus topLayerBus =
                            this.sys.GetLayerBus(dev.TopLayer);
                    off = this.busColor(topLayerBus);

                    seg.SetButton(
                        devIdx,
                        dev.Name,
                        off,
                        off,
                        off == PaletteColors.LayerOff);

                    // PROP
                    off = (PaletteColors)((dev.TopLayer == this.PropertyLayer) ? 4 : 14);
                    seg.SetButton(
                        devIdx + 8,
                        dev.Name,
                        off,
                        off,
                        off == PaletteColors.LayerSC);

                    devIdx += numLayers;
                }
                else if (dev.Type == DeviceTypes.DLYR)
                {
                    // get layer info
                    FenvoRix.LayerBus topLayerBus =
                            this.sys.GetLayerBus(dev.BotLayer);
                    off = this.busColor(topLayerBus);

                    seg.SetButton(
                            devIdx,
                            dev.Name,
                            off,
                            off,
                            off == PaletteColors.LayerOff);

                    // PROP
                    off = (PaletteColors)((dev.BotLayer == this.PropertyLayer) ? 4 : 14);
                    seg.SetButton(
                            devIdx + 8,
                            "BOT",
                            off,
                            off,
                            off == PaletteColors.LayerSC);

                    // get layer info
                    topLayerBus =
                            this.sys.GetLayerBus(dev.TopLayer);
                    off = this.busColor(topLayerBus);

                    seg.SetButton(
                            devIdx + 1,
                            string.Empty,
                            off,
                            off,
                            off == PaletteColors.LayerOff);

                    // PROP
                    off = (PaletteColors)((dev.TopLayer == this.PropertyLayer) ? 4 : 14);
                    seg.SetButton(
                            devIdx + 9,
                            "TOP",
                            off,
                            off,
                            off == PaletteColors.LayerSC);

                    devIdx += numLayers;
                }
                else if (dev.Type == DeviceTypes.MIXR)
                {
                    // get layer info
                    FenvoRix.LayerBus botLayerBus =
                            this.sys.GetLayerBus(dev.BotLayer);

                    off = this.busColor(botLayerBus);

                    seg.SetButton(
                        devIdx,
                        dev.Name,
                        off,
                        off,
                        off == PaletteColors.LayerOff);

                    // PROP
                    off = (PaletteColors)((dev.BotLayer == this.PropertyLayer) ? 4 : 14);
                    seg.SetButton(
                        devIdx + 8,
                        "PVW",
                        off,
                        off,
                        off == PaletteColors.LayerSC);

                    // get layer info
                    botLayerBus =
                            this.sys.GetLayerBus(dev.TopLayer);

                    off = this.busColor(botLayerBus);

                    seg.SetButton(
                        devIdx + 1,
                        string.Empty,
                        off,
                        off,
                        off == PaletteColors.LayerOff);

                    // PROP
                    off = (PaletteColors)((dev.TopLayer == this.PropertyLayer) ? 4 : 14);
                    seg.SetButton(
                        devIdx + 9,
                        "PGM",
                        off,
                        off,
                        off == PaletteColors.LayerSC);

                    devIdx += numLayers;
                }

                if (devIdx > 8)
                {
                    break;
                }
            }

            // Columns after the last drawn device are set Off so nothing from an earlier page
            // remains.
            for (; devIdx < 8; devIdx++)
            {
                seg.SetButton(
                        devIdx,
                        string.Empty,
                        PaletteColors.Off,
                        PaletteColors.Off,
                        true);
                seg.SetButton(
                        devIdx + 8,
                        string.Empty,
                        PaletteColors.Off,
                        PaletteColors.Off,
                        true);
            }

            seg.SetDisplayFromButtons();
        }

        /// <summary>
        /// Maps a press in either row to the device column as updateDevices drew it: an LYR gives
        /// its top layer, and the first and second columns of a two-layer device give its bottom
        /// and top layers as the property layer.
        /// </summary>
        private void buttonDevices(Segment seg, int controlID, bool pressed)
        {
            if ((this.DevicesPressed > 0) && (seg.ConfigB == 0))
            {
                this.buttonDeviceConfig(seg, controlID, pressed);
                return;
            }

            if (pressed)
            {
                int idx = 0;

                SortedList devices = this.getDevicesOnPage(seg.ConfigB);

                foreach (FenvoRix.ControlDevice dev in devices.Values)
                {
                    int numLayers = this.getDeviceLayerCount(dev.Type);

                    if (dev.Type == DeviceTypes.LYR)
                    {
                        if (controlID == idx ||
                                (controlID - 8) == idx)
                        {
                            this.PropertyLayer = dev.TopLayer;
                        }
                    }
                    else if (dev.Type == DeviceTypes.MIXR)
                    {
                        if (controlID == idx ||
                                (controlID - 8) == idx)
                        {
                            this.PropertyLayer = dev.BotLayer;
                        }
                        else if (controlID == idx + 1 ||
                                (controlID - 8) == idx + 1)
                        {
                            this.PropertyLayer = dev.TopLayer;
                        }
                    }
                    else if (dev.Type == DeviceTypes.DLYR)
                    {
                        if (controlID == idx ||
                                (controlID - 8) == idx)
                        {
                            this.PropertyLayer = dev.BotLayer;
                        }
                        else if (controlID == idx + 1 ||
                                (controlID - 8) == idx + 1)
                        {
                            this.PropertyLayer = dev.TopLayer;
                        }
                    }

                    idx += numLayers;
                }
            }
        }

        /// <summary>
        /// Encoder display: labels for the current PropertyLayerMode on the first row and the
        /// property layer's values on the second. Positions and crops use percent format, so 0.25
        /// shows as 25 percent, and the aspect offset shows three decimals.
        /// </summary>
        private void updateEncoder(Segment seg)
        {
            string[] row1 = new string[4];
            string[] row2 = new string[4];

            FenvoRix.LayerBase layer =
                this.sys.GetLayer(this.PropertyLayer);

            if (this.PropertyLayerMode == LayerAdjustTypes.SizePosition)
            {
                row1[0] = "Size";
                row1[1] = "H-Pos";
                row1[2] = "V-Pos";
                row1[3] = "AR-Offset";

                if (layer != null)
                {
                    row2[0] = Convert.ToString(layer.KeyFrame.HSize);
                    row2[1] = layer.KeyFrame.HPos.ToString("p");
                    row2[2] = layer.KeyFrame.VPos.ToString("p");
                    row2[3] = layer.KeyFrame.AspectRatioOffset.ToString("f3");
                }
            }
            else if (this.PropertyLayerMode == LayerAdjustTypes.BorderSizeColor)
            {
                row1[0] = "Thickness";
                row1[1] = "Red";
                row1[2] = "Green";
                row1[3] = "Blue";

                if (layer != null)
                {
                    row2[0] = layer.KeyFrame.BorderThickness.ToString();
                    row2[1] = layer.KeyFrame.BorderRed.ToString();
                    row2[2] = layer.KeyFrame.BorderGreen.ToString();
                    row2[3] = layer.KeyFrame.BorderBlue.ToString();
                }
            }
            else if (this.PropertyLayerMode == LayerAdjustTypes.BorderStyle)
            {
                row1[0] = "H-Bezel";
                row1[1] = "V-Bezel";
                row1[2] = "In-Soft";
                row1[3] = "Out-Soft";

                if (layer != null)
                {
                    row2[0] = layer.KeyFrame.BorderLumaOSLeft.ToString();
                    row2[1] = layer.KeyFrame.BorderLumaOSTop.ToString();
                    row2[2] = layer.KeyFrame.BorderInsideSoftness.ToString();
                    row2[3] = layer.KeyFrame.BorderOutsideSoftness.ToString();
                }
            }
            else if (this.PropertyLayerMode == LayerAdjustTypes.Shadow)
            {
                row1[0] = "H-Offset";
                row1[1] = "V-Offset";
                row1[2] = "Softness";
                row1[3] = "Trans";

                if (layer != null)
                {
                    row2[0] = layer.KeyFrame.ShadowHOffset.ToString();
                    row2[1] = layer.KeyFrame.ShadowVOffset.ToString();
                    row2[2] = layer.KeyFrame.ShadowSoftness.ToString();
                    row2[3] = layer.KeyFrame.ShadowTransparency.ToString();
                }
            }
            else if (this.PropertyLayerMode == LayerAdjustTypes.Crop)
            {
                row1[0] = "Top";
                row1[1] = "Left";
                row1[2] = "Bottom";
                row1[3] = "Right";

                if (layer != null)
                {
                    row2[0] = layer.KeyFrame.TopCrop.ToString("p");
                    row2[1] = layer.KeyFrame.LeftCrop.ToString("p");
                    row2[2] = layer.KeyFrame.BottomCrop.ToString("p");
                    row2[3] = layer.KeyFrame.RightCrop.ToString("p");
                }
            }

            // Each cell is padded to 9 characters and separated by a space, so four cells fill 39
            // columns per row.
            seg.SetDisplay(string.Format("{0, -9} {1, -9} {2, -9} {3, -9}", row1[0], row1[1], row1[2], row1[3]),
                string.Format("{0, -9} {1, -9} {2, -9} {3, -9}", row2[0], row2[1], row2[2], row2[3])
                );
        }
        #endregion

        #endregion

        #region Event Handlers

        /// <summary>
        /// When the manager reports a layout change, the active layout is reloaded into the panel,
        /// which also redraws it.
        /// </summary>
        void sys_DataObjectChanged(object sender, SystemManager.DataObjectChangedEventArgs e)
        {
            if ((e.ChangeTypes & FenvoRix.DataTypes.ConsoleLayouts) > 0)
            {
                this.LoadPanelLayout(this.ActiveLayout);
            }
        }

        #endregion

        #endregion
    }
}
