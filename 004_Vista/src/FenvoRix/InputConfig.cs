using System;
using System.Drawing;

namespace FenvoRix
{
    /// <summary>
    /// Configuration of a video input: the raster timing of the source (totals, active area,
    /// hold-offs, rate), how the input digitizes it (connector, sync, clock phase, DC restore),
    /// picture processing (colour, gamma, keyer), stereo handling and crop offsets.
    /// It is stored by ID in an InputConfigSortedList and serialized through its public
    /// properties, so every setting is a read/write property and a new config holds a usable
    /// 1024x768 at 60 Hz format.
    /// </summary>
    [Serializable]
    public class InputConfig : ICloneable
    {
        public InputConfig()
        {
            ID = -1;
            Name = string.Empty;

            // 1024x768 at 60 Hz (VESA): totals 1344x806, back porch 160, hold-off = sync + back porch
            HActive = 1024;
            VActive = 768;
            HTotal = 1344;
            VTotal = 806;
            HHoldOff = 296;
            VHoldOff = 35;
            HBackPorch = 160;
            VerticalFreq = 60f;
            AspectRatio = 4f / 3f;
            Interlaced = false;

            Connector = InputConnector.HD15;
            SyncType = InputSyncType.AutoDetect;
            ColorSpace = ColorSpace.RGB;
            AutoSync = AutoSyncMode.Manual;

            DCResMode = DCRestoreMode.Automatic;
            DCPulsePos = DCPulsePos.OnBackPorch;
            DCResPulseDelay = 4;
            DCResPulseWidth = HBackPorch - DCResPulseDelay - 8;

            ContrastMaster = 1f;
            BrightnessMaster = 1f;
            Hue = 0f;
            Sat = 1f;
            Gamma = 1f;

            KeyerMode = KeyerMode.Off;
            KeyColor = Color.Black;
            KeyGain = 256;
            KeyColorGain = 256;
            KeyClip = 0;

            StereoMode = InputStereoMode.Off;
        }

        /// <summary>
        /// Copy of every setting including ID and name.
        /// </summary>
        public InputConfig(InputConfig source)
            : this()
        {
            if (source == null)
                return;
            CopyFrom(source, true);
            ID = source.ID;
        }

        #region Identity
        public int ID { get; set; }
        public string Name { get; set; }
        #endregion

        #region Raster timing
        public int HActive { get; set; }
        public int VActive { get; set; }
        public int HTotal { get; set; }
        public int VTotal { get; set; }
        /// <summary>Pixels from the start of horizontal sync to the first active pixel.</summary>
        public int HHoldOff { get; set; }
        /// <summary>Lines from the start of vertical sync to the first active line.</summary>
        public int VHoldOff { get; set; }
        public int HBackPorch { get; set; }
        public float HDelay { get; set; }
        public float VDelay { get; set; }
        public float VerticalFreq { get; set; }
        public bool Interlaced { get; set; }
        public float AspectRatio { get; set; }
        #endregion

        #region Digitizing
        public InputConnector Connector { get; set; }
        public InputSyncType SyncType { get; set; }
        public ColorSpace ColorSpace { get; set; }
        /// <summary>Chroma subsampling of the signal.</summary>
        public Chroma Chroma { get; set; }
        /// <summary>High dynamic range transfer of the signal.</summary>
        public HdrMode HDR { get; set; }
        public ColorRange ColorRange { get; set; }
        public BitDepth BitDepth { get; set; }
        public AutoSyncMode AutoSync { get; set; }
        public bool UseAlternateInputSyncronizationMethod { get; set; }
        public int ClockPhase { get; set; }
        public bool UseManualPllClockPhase { get; set; }
        public int PllClockPhase { get; set; }
        public int SOGPickOff { get; set; }
        public DCRestoreMode DCResMode { get; set; }
        public DCPulsePos DCPulsePos { get; set; }
        public int DCResPulseWidth { get; set; }
        public int DCResPulseDelay { get; set; }
        #endregion

        #region Picture processing
        public ushort NoiseRed { get; set; }
        public ushort DetailEnhance { get; set; }
        public bool IsVMotionDetect { get; set; }
        public bool IsEdgeDetect { get; set; }
        public float ContrastMaster { get; set; }
        public float BrightnessMaster { get; set; }
        public float Hue { get; set; }
        public float Sat { get; set; }
        public float Gamma { get; set; }
        /// <summary>BrightnessMaster, ContrastMaster, Hue and Sat read and written together; saved through them.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public ColorLevelsData Levels
        {
            get => new ColorLevelsData { Brightness = BrightnessMaster, Contrast = ContrastMaster, Hue = Hue, Saturation = Sat };
            set
            {
                BrightnessMaster = value.Brightness;
                ContrastMaster = value.Contrast;
                Hue = value.Hue;
                Sat = value.Saturation;
            }
        }
        #endregion

        #region Keyer
        public KeyerMode KeyerMode { get; set; }
        public Color KeyColor { get; set; }
        public byte KeyRedWindow { get; set; }
        public byte KeyGreenWindow { get; set; }
        public byte KeyBlueWindow { get; set; }
        /// <summary>Gain of the luma key.</summary>
        public ushort KeyGain { get; set; }
        /// <summary>Gain of the colour key.</summary>
        public ushort KeyColorGain { get; set; }
        public ushort KeyClip { get; set; }
        #endregion

        #region Stereo
        public InputStereoMode StereoMode { get; set; }
        public bool StereoInvertEyes { get; set; }
        public bool GenerateStereoSyncWhenMissing { get; set; }
        public StereoFirstEye StereoFirstEye { get; set; }
        public bool AutoResetStereoSignal { get; set; }
        /// <summary>Vertical offset in lines between the two eyes.</summary>
        public int StereoElevation { get; set; }
        #endregion

        #region Crop offsets
        /// <summary>Pixels cropped from each edge of the input on top of the key frame crop.</summary>
        public int CropOffsetLeft { get; set; }
        public int CropOffsetRight { get; set; }
        public int CropOffsetTop { get; set; }
        public int CropOffsetBottom { get; set; }
        #endregion

        /// <summary>
        /// Copies every setting except the ID, including the name.
        /// </summary>
        public void CopyFrom(InputConfig source)
        {
            CopyFrom(source, true);
        }

        /// <summary>
        /// Copies every setting except the ID. The name (the config's metadata) is copied only
        /// when copyMetaData is set.
        /// </summary>
        public void CopyFrom(InputConfig source, bool copyMetaData)
        {
            if (source == null || ReferenceEquals(source, this))
                return;

            if (copyMetaData)
                Name = source.Name;

            HActive = source.HActive;
            VActive = source.VActive;
            HTotal = source.HTotal;
            VTotal = source.VTotal;
            HHoldOff = source.HHoldOff;
            VHoldOff = source.VHoldOff;
            HBackPorch = source.HBackPorch;
            HDelay = source.HDelay;
            VDelay = source.VDelay;
            VerticalFreq = source.VerticalFreq;
            Interlaced = source.Interlaced;
            AspectRatio = source.AspectRatio;

            Connector = source.Connector;
            SyncType = source.SyncType;
            ColorSpace = source.ColorSpace;
            Chroma = source.Chroma;
            HDR = source.HDR;
            ColorRange = source.ColorRange;
            BitDepth = source.BitDepth;
            AutoSync = source.AutoSync;
            UseAlternateInputSyncronizationMethod = source.UseAlternateInputSyncronizationMethod;
            ClockPhase = source.ClockPhase;
            UseManualPllClockPhase = source.UseManualPllClockPhase;
            PllClockPhase = source.PllClockPhase;
            SOGPickOff = source.SOGPickOff;
            DCResMode = source.DCResMode;
            DCPulsePos = source.DCPulsePos;
            DCResPulseWidth = source.DCResPulseWidth;
            DCResPulseDelay = source.DCResPulseDelay;

            NoiseRed = source.NoiseRed;
            DetailEnhance = source.DetailEnhance;
            IsVMotionDetect = source.IsVMotionDetect;
            IsEdgeDetect = source.IsEdgeDetect;
            ContrastMaster = source.ContrastMaster;
            BrightnessMaster = source.BrightnessMaster;
            Hue = source.Hue;
            Sat = source.Sat;
            Gamma = source.Gamma;

            KeyerMode = source.KeyerMode;
            KeyColor = source.KeyColor;
            KeyRedWindow = source.KeyRedWindow;
            KeyGreenWindow = source.KeyGreenWindow;
            KeyBlueWindow = source.KeyBlueWindow;
            KeyGain = source.KeyGain;
            KeyColorGain = source.KeyColorGain;
            KeyClip = source.KeyClip;

            StereoMode = source.StereoMode;
            StereoInvertEyes = source.StereoInvertEyes;
            GenerateStereoSyncWhenMissing = source.GenerateStereoSyncWhenMissing;
            StereoFirstEye = source.StereoFirstEye;
            AutoResetStereoSignal = source.AutoResetStereoSignal;
            StereoElevation = source.StereoElevation;

            CropOffsetLeft = source.CropOffsetLeft;
            CropOffsetRight = source.CropOffsetRight;
            CropOffsetTop = source.CropOffsetTop;
            CropOffsetBottom = source.CropOffsetBottom;
        }

        public InputConfig Clone()
        {
            return new InputConfig(this);
        }

        object ICloneable.Clone() => Clone();

        /// <summary>
        /// Moves one edge of the captured raster by delta pixels (lines for top and bottom);
        /// positive values move the edge right or down. Moving the left or top edge shifts the
        /// hold-off with it so the opposite edge stays in place. The active size never drops
        /// below one pixel and the hold-off never below zero.
        /// </summary>
        public void SetRasterSizePos(OutputEdge edge, int delta)
        {
            switch (edge)
            {
                case OutputEdge.Left:
                    delta = Math.Max(-HHoldOff, Math.Min(delta, HActive - 1));
                    HHoldOff += delta;
                    HActive -= delta;
                    break;
                case OutputEdge.Right:
                    HActive = Math.Max(1, HActive + delta);
                    break;
                case OutputEdge.Top:
                    delta = Math.Max(-VHoldOff, Math.Min(delta, VActive - 1));
                    VHoldOff += delta;
                    VActive -= delta;
                    break;
                case OutputEdge.Bottom:
                    VActive = Math.Max(1, VActive + delta);
                    break;
            }
        }

        /// <summary>
        /// Two configs are equal when every setting that reaches the hardware matches; the ID and
        /// the name are not compared, so a copy stored under another ID (like the alternate eye
        /// of a stereo pair) still equals its original.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as InputConfig, false);
        }

        /// <summary>
        /// Compares the settings as Equals does; with compareIdentity the ID and the name must
        /// match as well.
        /// </summary>
        public bool Equals(InputConfig o, bool compareIdentity)
        {
            if (o == null)
                return false;
            if (ReferenceEquals(o, this))
                return true;
            if (compareIdentity && (ID != o.ID || Name != o.Name))
                return false;

            return HActive == o.HActive && VActive == o.VActive && HTotal == o.HTotal && VTotal == o.VTotal
                && HHoldOff == o.HHoldOff && VHoldOff == o.VHoldOff && HBackPorch == o.HBackPorch
                && HDelay == o.HDelay && VDelay == o.VDelay && VerticalFreq == o.VerticalFreq
                && Interlaced == o.Interlaced && AspectRatio == o.AspectRatio
                && Connector == o.Connector && SyncType == o.SyncType && ColorSpace == o.ColorSpace
                && AutoSync == o.AutoSync && UseAlternateInputSyncronizationMethod == o.UseAlternateInputSyncronizationMethod
                && ClockPhase == o.ClockPhase && UseManualPllClockPhase == o.UseManualPllClockPhase && PllClockPhase == o.PllClockPhase && SOGPickOff == o.SOGPickOff && DCResMode == o.DCResMode
                && DCPulsePos == o.DCPulsePos && DCResPulseWidth == o.DCResPulseWidth && DCResPulseDelay == o.DCResPulseDelay
                && NoiseRed == o.NoiseRed && DetailEnhance == o.DetailEnhance && IsVMotionDetect == o.IsVMotionDetect
                && IsEdgeDetect == o.IsEdgeDetect && ContrastMaster == o.ContrastMaster
                && BrightnessMaster == o.BrightnessMaster && Hue == o.Hue && Sat == o.Sat && Gamma == o.Gamma
                && KeyerMode == o.KeyerMode && KeyColor.ToArgb() == o.KeyColor.ToArgb()
                && KeyRedWindow == o.KeyRedWindow && KeyGreenWindow == o.KeyGreenWindow && KeyBlueWindow == o.KeyBlueWindow
                && KeyGain == o.KeyGain && KeyColorGain == o.KeyColorGain && KeyClip == o.KeyClip
                && StereoMode == o.StereoMode && StereoInvertEyes == o.StereoInvertEyes && GenerateStereoSyncWhenMissing == o.GenerateStereoSyncWhenMissing && StereoFirstEye == o.StereoFirstEye && AutoResetStereoSignal == o.AutoResetStereoSignal && StereoElevation == o.StereoElevation
                && CropOffsetLeft == o.CropOffsetLeft && CropOffsetRight == o.CropOffsetRight
                && CropOffsetTop == o.CropOffsetTop && CropOffsetBottom == o.CropOffsetBottom;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = HActive;
                hash = hash * 31 + VActive;
                hash = hash * 31 + HTotal;
                hash = hash * 31 + VTotal;
                hash = hash * 31 + VerticalFreq.GetHashCode();
                hash = hash * 31 + (Interlaced ? 1 : 0);
                hash = hash * 31 + (int)Connector;
                return hash;
            }
        }

        public override string ToString()
        {
            string name = string.IsNullOrEmpty(Name) ? "Input Config " + ID : Name;
            return string.Format("{0} ({1}x{2}{3} @ {4:0.##} Hz)", name, HActive, VActive, Interlaced ? "i" : "p", VerticalFreq);
        }
    }
}
