/*
 * Turns a requested video mode into full horizontal and vertical timing, then exports that timing
 * to input, output and EDID configuration objects. The requested mode is the active width and
 * height, frame rate, interlace flag and reduced-blanking flag. The constructor, and every change
 * to one of those five inputs, runs calculate. calculate recomputes all derived properties through
 * their setters, so each value that changes raises PropertyChanged. The CopyTo methods call
 * calculate again before reading, so values written straight into derived properties never reach
 * the exported objects. ToString builds a short label from the active size, the interlace flag and
 * the requested frame rate.
 */
using System;
using System.Linq;
using System.ComponentModel;
using Vista.Extensions;

namespace FenvoRix
{
    [Serializable()]
    public class VesaFormat : INotifyPropertyChanged
    {
        /// <summary>
        /// Inputs default to 1920x1080 progressive at 59.94 with normal blanking, and the
        /// constructor turns these into the derived timing.
        /// </summary>
        private int hActive = 1920;

        public int HActive
        {
            get { return hActive; }
            set
            {
                // The guard skips calculate when the same value is set again. Listeners get this
                // notification before calculate runs, so derived properties read inside that
                // handler still hold the previous results.
                if (hActive != value)
                {
                    hActive = value;
                    OnPropertyChanged("HActive");
                    calculate();
                }
            }
        }
        private int vActive = 1080;

        public int VActive
        {
            get { return vActive; }
            set
            {
                if (vActive != value)
                {
                    vActive = value;
                    OnPropertyChanged("VActive");
                    calculate();
                }
            }
        }
        /// <summary>
        /// The timing maths sees this value only through findCvtRefreshRate's mapping, so 59.94 and
        /// 60 produce identical timing. ToString and the output RefreshRate use the raw value.
        /// </summary>
        private float frameRate = 59.94f;

        public float FrameRate
        {
            get { return frameRate; }
            set
            {
                if (frameRate != value)
                {
                    frameRate = value;
                    OnPropertyChanged("FrameRate");
                    calculate();
                }
            }
        }
        /// <summary>
        /// When set, calculate halves the active lines per field, doubles the field rate and adds
        /// half a line per field. VTotal then counts both fields.
        /// </summary>
        private bool interlaced;

        public bool Interlaced
        {
            get { return interlaced; }
            set
            {
                if (interlaced != value)
                {
                    interlaced = value;
                    OnPropertyChanged("Interlaced");
                    calculate();
                }
            }
        }
        /// <summary>
        /// When set, calculate uses fixed 160-pixel horizontal blanking, a 32-pixel sync and a
        /// 3-line vertical front porch, with positive H and negative V polarity. Otherwise blanking
        /// follows the duty-cycle formula, with negative H and positive V.
        /// </summary>
        private bool useReducedBlanking;
        public bool UseReducedBlanking
        {
            get { return useReducedBlanking; }
            set
            {
                if (useReducedBlanking != value)
                {
                    useReducedBlanking = value;
                    OnPropertyChanged("UseReducedBlanking");
                    calculate();
                }
            }
        }
        /// <summary>
        /// Recomputed from ToString on every read, since it has no backing field.
        /// </summary>
        public string Name => this.ToString();

        /// <summary>
        /// AspectRatio and every property below it are outputs of calculate. Their setters only
        /// notify, and the next calculate or CopyTo overwrites anything assigned directly.
        /// </summary>
        private float aspectRatio;
        public float AspectRatio
        {
            get { return aspectRatio; }
            set
            {
                if (aspectRatio != value)
                {
                    aspectRatio = value;
                    OnPropertyChanged("AspectRatio");
                }
            }
        }
        private float actualRefreshRate;
        public float ActualRefreshRate
        {
            get { return actualRefreshRate; }
            set
            {
                if (actualRefreshRate != value)
                {
                    actualRefreshRate = value;
                    OnPropertyChanged("ActualRefreshRate");
                }
            }
        }
        private float actualPixelFrequency;
        public float ActualPixelFrequency
        {
            get { return actualPixelFrequency; }
            set
            {
                if (actualPixelFrequency != value)
                {
                    actualPixelFrequency = value;
                    OnPropertyChanged("ActualPixelFrequency");
                }
            }
        }
        private float actualHFrequency;
        public float ActualHFrequency
        {
            get { return actualHFrequency; }
            set
            {
                if (actualHFrequency != value)
                {
                    actualHFrequency = value;
                    OnPropertyChanged("ActualHFrequency");
                }
            }
        }
        private int hTotal;
        public int HTotal
        {
            get { return hTotal; }
            set
            {
                if (hTotal != value)
                {
                    hTotal = value;
                    OnPropertyChanged("HTotal");
                }
            }
        }
        private int hBlanking;
        public int HBlanking
        {
            get { return hBlanking; }
            set
            {
                if (hBlanking != value)
                {
                    hBlanking = value;
                    OnPropertyChanged("HBlanking");
                }
            }
        }
        private int hFrontPorch;
        public int HFrontPorch
        {
            get { return hFrontPorch; }
            set
            {
                if (hFrontPorch != value)
                {
                    hFrontPorch = value;
                    OnPropertyChanged("HFrontPorch");
                }
            }
        }
        private int hBackPorch;
        public int HBackPorch
        {
            get { return hBackPorch; }
            set
            {
                if (hBackPorch != value)
                {
                    hBackPorch = value;
                    OnPropertyChanged("HBackPorch");
                }
            }
        }
        private int hSyncWidth;
        public int HSyncWidth
        {
            get { return hSyncWidth; }
            set
            {
                if (hSyncWidth != value)
                {
                    hSyncWidth = value;
                    OnPropertyChanged("HSyncWidth");
                }
            }
        }
        private SyncPolarity hSyncPolarity;
        public SyncPolarity HSyncPolarity
        {
            get { return hSyncPolarity; }
            set
            {
                if (hSyncPolarity != value)
                {
                    hSyncPolarity = value;
                    OnPropertyChanged("HSyncPolarity");
                }
            }
        }
        /// <summary>
        /// For interlaced modes this is the frame total, twice the per-field total that calculate
        /// uses for the rate figures.
        /// </summary>
        private int vTotal;
        public int VTotal
        {
            get { return vTotal; }
            set
            {
                if (vTotal != value)
                {
                    vTotal = value;
                    OnPropertyChanged("VTotal");
                }
            }
        }
        private int vBlanking;
        public int VBlanking
        {
            get { return vBlanking; }
            set
            {
                if (vBlanking != value)
                {
                    vBlanking = value;
                    OnPropertyChanged("VBlanking");
                }
            }
        }
        private float vFrontPorch;
        public float VFrontPorch
        {
            get { return vFrontPorch; }
            set
            {
                if (vFrontPorch != value)
                {
                    vFrontPorch = value;
                    OnPropertyChanged("VFrontPorch");
                }
            }
        }
        private float vSyncWidth;
        public float VSyncWidth
        {
            get { return vSyncWidth; }
            set
            {
                if (vSyncWidth != value)
                {
                    vSyncWidth = value;
                    OnPropertyChanged("VSyncWidth");
                }
            }
        }
        private float vBackPorch;
        public float VBackPorch
        {
            get { return vBackPorch; }
            set
            {
                if (vBackPorch != value)
                {
                    vBackPorch = value;
                    OnPropertyChanged("VBackPorch");
                }
            }
        }
        private SyncPolarity vSyncPolarity;
        public SyncPolarity VSyncPolarity
        {
            get { return vSyncPolarity; }
            set
            {
                if (vSyncPolarity != value)
                {
                    vSyncPolarity = value;
                    OnPropertyChanged("VSyncPolarity");
                }
            }
        }

        /// <summary>
        /// Works in floating point, with the line period in microseconds, the pixel clock in MHz
        /// and the line rate in kHz. Each step relies on the ones before it, and only the five
        /// input properties feed the result, which is published through the property setters at the
        /// end.
        /// </summary>
        protected void calculate()
        {
            float rb_h_sync = 32f;
            float min_v_bporch = 6.0f;
            float rb_min_v_blank = 460f;
            float min_vsync_bp = 550f;
            float min_vporch_rnd = 3f;
            float c = 40f;
            float j = 20f;
            float k = 128f;
            float m = 600f;
            float rb_h_blank = 160f;
            float clock_step = 0.25f;
            float cell_gran = 8.4999f;
            float rb_v_fporch = 3f;
            float h_sync_percentage = 8f;

            float aspect_ratio = HActive / (float)VActive;

            // The vertical sync width in lines comes from the aspect ratio, so 1920/1080 gives 5.
            float vsync_rnd = findVSyncWidth(aspect_ratio);
            float vsync_rnd_int = (float)Math.Truncate(vsync_rnd);
            float vporch_rnd = (float)Math.Truncate(min_vporch_rnd);
            float interlace = Interlaced ? 0.5f : 0.0f;
            // These fold the four constants above into 30 and 300 for the duty-cycle line.
            float c_prime = (c - j) * k / 256.0f + j;
            float m_prime = k / 256.0f * m;
            float vid_lines = VActive;
            // Active lines per field, so 1080 interlaced becomes 540.
            float vid_lines_rnd = (float)(Interlaced ? Math.Truncate(vid_lines / 2.0f) : Math.Truncate(vid_lines));

            // cell_gran truncates to 8, and the active width is rounded down to a multiple of it,
            // so 1366 becomes 1360. Horizontal totals use the rounded width while HActive keeps
            // 1366.
            int cell_gran_rnd_int = (int)cell_gran;
            int hpixels_rnd = HActive;
            int hpixels_int_rnd = (int)(hpixels_rnd / (float)cell_gran_rnd_int) * cell_gran_rnd_int;
            // The margins stay zero, so they drop out of every sum below.
            float left_margin = 0.0f;
            float right_margin = 0.0f;
            float top_margin = 0.0f;
            float bottom_margin = 0.0f;
            float total_active_pixels = hpixels_int_rnd + left_margin + right_margin;
            float refresh_rate_required = findCvtRefreshRate(FrameRate);
            float vfield_rate_required = Interlaced ? refresh_rate_required * 2.0f : refresh_rate_required;
            // Line period estimate in microseconds. Normal blanking, default mode: (1/60 −
            // 550/1,000,000) / (1080 + 3) × 1,000,000 ≈ 14.88. Reduced blanking: (1,000,000/60 −
            // 460) / 1080 ≈ 15.01.
            float hperiod_estimate = UseReducedBlanking ? (1000000.0f / vfield_rate_required - rb_min_v_blank) / (vid_lines_rnd + top_margin + bottom_margin) : (1.0f / vfield_rate_required - min_vsync_bp / 1000000.0f) / (vid_lines_rnd + 2.0f * top_margin + vporch_rnd + interlace) * 1000000.0f;
            // For the default mode this gives 30 − 300 × 14.88 / 1000 ≈ 25.54 percent.
            float ideal_duty_cycle = c_prime - m_prime * hperiod_estimate / 1000.0f;
            // Blanking is rounded down to a multiple of 16 pixels, and the duty cycle is floored
            // at 20 percent. Default: 1920 × 25.54 / 74.46 / 16 ≈ 41.1, so 41 × 16 = 656.
            float h_blank = UseReducedBlanking ? rb_h_blank : (ideal_duty_cycle < 20.0f ? (float)Math.Truncate(total_active_pixels * 20.0f / 80.0f / (2.0f * cell_gran_rnd_int)) * (2.0f * cell_gran_rnd_int) : (float)Math.Truncate(total_active_pixels * ideal_duty_cycle / (100.0f - ideal_duty_cycle) / (2.0f * cell_gran_rnd_int)) * (2.0f * cell_gran_rnd_int));
            float total_pixels = UseReducedBlanking ? rb_h_blank + total_active_pixels : total_active_pixels + h_blank;
            // Reduced blanking needs at least 460 µs of vertical blanking and at least 3 + sync +
            // 6 lines. Default: 460 / 15.01 truncates to 30, plus 1 gives 31, which beats 14.
            float rb_vbi_estimate = (float)Math.Truncate(rb_min_v_blank / hperiod_estimate) + 1.0f;
            float rb_min_vbi = rb_v_fporch + vsync_rnd_int + min_v_bporch;
            float rb_vbi_lines = Math.Max(rb_min_vbi, rb_vbi_estimate);
            // With normal blanking, sync plus back porch must cover at least 550 µs and at least
            // sync + 6 lines. Default: 550 / 14.88 truncates to 36, plus 1 gives 37, which beats
            // 11.
            float vsync_bp_estimate = (float)Math.Truncate(min_vsync_bp / hperiod_estimate) + 1.0f;
            float vbi_lines = (float)Math.Max(vsync_bp_estimate, vsync_rnd + min_v_bporch);
            // Per-field total: the default is 1080 + 37 + 3 = 1120 and reduced blanking is 1080 +
            // 31 = 1111. Interlaced fields also add the half line.
            float vtotal = UseReducedBlanking ? (rb_vbi_lines + vid_lines_rnd + top_margin + bottom_margin + interlace) : (vid_lines_rnd + top_margin + bottom_margin + vbi_lines + interlace + vporch_rnd);
            float total_v_lines = (Interlaced ? 2.0f : 1.0f) * vtotal;
            // The back porch is half the blanking, the sync is 8 percent of the total rounded down
            // to 8 pixels, and the front porch takes the rest. That gives 328, 200 and 128 for the
            // default mode, and 80, 32 and 48 for reduced blanking.
            float h_back_porch = h_blank / 2.0f;
            float h_sync_rnd = UseReducedBlanking ? rb_h_sync : ((float)Math.Truncate(h_sync_percentage / 100.0f * total_pixels / cell_gran_rnd_int) * cell_gran_rnd_int);
            float h_fporch_rnd = h_blank - h_back_porch - h_sync_rnd;
            // Default vertical values: blanking 37 + 3 = 40, front porch 3, back porch 40 − 3 − 5
            // = 32.
            float vblank = UseReducedBlanking ? rb_vbi_lines : vbi_lines + vporch_rnd;
            float vfporch = UseReducedBlanking ? rb_v_fporch : vporch_rnd;
            float vbporch = vblank - vfporch - (float)Math.Truncate(vsync_rnd);
            // Pixel clock in MHz, rounded down to a 0.25 step. Default: 2576 / 14.88 ≈ 173.1 gives
            // 173.0. Reduced blanking: 60 × 1111 × 2080 / 1,000,000 ≈ 138.65 gives 138.5.
            float actual_pixel_freq = UseReducedBlanking ? clock_step * (float)Math.Truncate(vfield_rate_required * vtotal * total_pixels / 1000000.0f / clock_step) : clock_step * (float)Math.Truncate(total_pixels / hperiod_estimate / clock_step);
            // The rates are recomputed from the rounded clock: 173000 / 2576 ≈ 67.16 kHz, then
            // 67158 / 1120 ≈ 59.96 Hz, which is halved for interlaced frames.
            float actual_h_freq = 1000.0f * actual_pixel_freq / total_pixels;
            float actual_field_rate = 1000.0f * actual_h_freq / vtotal;
            float actual_refresh_rate = Interlaced ? actual_field_rate / 2.0f : actual_field_rate;
            SyncPolarity HSync = UseReducedBlanking ? SyncPolarity.Positive : SyncPolarity.Negative;
            SyncPolarity VSync = UseReducedBlanking ? SyncPolarity.Negative : SyncPolarity.Positive;

            // Each setter raises PropertyChanged only for values that changed. The int casts lose
            // nothing, because the pixel and line counts are already whole here.
            AspectRatio = aspect_ratio;
            ActualRefreshRate = actual_refresh_rate;
            ActualPixelFrequency = actual_pixel_freq;
            ActualHFrequency = actual_h_freq;
            HTotal = (int)total_pixels;
            HBlanking = (int)h_blank;
            HFrontPorch = (int)h_fporch_rnd;
            HSyncWidth = (int)h_sync_rnd;
            HBackPorch = (int)h_back_porch;
            HSyncPolarity = HSync;
            VTotal = (int)total_v_lines;
            VBlanking = (int)vblank;
            VFrontPorch = vfporch;
            VSyncWidth = vsync_rnd_int;
            VBackPorch = vbporch;
            VSyncPolarity = VSync;
        }

        /// <summary>
        /// Multiplies by 1000 and truncates, so only 1333, 1777, 1600, 1250 or 1666 select a
        /// narrower pulse. Any other shape, such as 1366x768 giving 1778, gets 10.
        /// </summary>
        private float findVSyncWidth(float aspectRatio)
        {
			int ratio = (int)(aspectRatio * 1000);
			// 4:3
			if (ratio == 1333)
				return 4;
			// 16:9
			if (ratio == 1777)
				return 5;
            // 16:10
			if (ratio == 1600)
				return 6;
			// 5:4
			if (ratio == 1250)
				return 7;
            // 15:9
			if (ratio == 1666)
				return 8;
            return 10;
        }
        /// <summary>
        /// Compares with exact float equality and returns only 50 or 60. 25 and 50 give 50, while
        /// every other value, including 24 or 30, gives 60.
        /// </summary>
        private float findCvtRefreshRate(float frameRate)
        {
            if (frameRate == 29.97f || frameRate == 59.94f || frameRate == 60f)
                return 60;
            if (frameRate == 25 || frameRate == 50)
                return 50;
            return 60;
        }
        /// <summary>
        /// Running calculate here fills every derived property from the field defaults before any
        /// caller reads them.
        /// </summary>
        public VesaFormat()
        {
            calculate();
        }

        public InputConfig ToInputConfig()
        {
            InputConfig config = new InputConfig();
            CopyTo(config);
            return config;
        }

        /// <summary>
        /// A null config is ignored; otherwise the timing is recomputed before copying.
        /// </summary>
        public void CopyTo(InputConfig config)
        {
            if (config == null)
                return;
            calculate();
            // Hold-offs are sync plus back porch. For the default mode that is 656 − 128 = 528
            // pixels horizontally and 40 − 3 = 37 lines vertically.
            config.HHoldOff = HBlanking - HFrontPorch;
            config.VHoldOff = (int)Math.Round(VBlanking - VFrontPorch);
            config.HActive = HActive;
            config.HTotal = HTotal;
            config.Interlaced = Interlaced;
            config.VerticalFreq = ActualRefreshRate;
            config.SyncType = InputSyncType.AutoDetect;
            config.VActive = VActive;
            config.VTotal = VTotal;
            config.AspectRatio = HActive / (float)VActive;
        }
        public OutputConfigBase ToOutputConfig()
        {
            OutputConfigBase config = new OutputConfigBase();
            CopyTo(config);
            return config;
        }
        /// <summary>
        /// A null config is ignored; calculate runs first so the porches and polarities copied
        /// below are current.
        /// </summary>
        public void CopyTo(OutputConfigBase config)
        {
            if (config == null)
                return;
            calculate();
            config.HActive = HActive;
            config.HFrontPorch = HFrontPorch;
            config.HSyncWidth = HSyncWidth;
            config.HTotal = HTotal;
            config.IsInterlaced = Interlaced;
           
            // The band comes from the requested FrameRate, not from the computed 59.96.
            config.RefreshRate = calculateRate(FrameRate);

            // Because calculate has just run, normal blanking lands on negHposV and reduced
            // blanking on posHnegV.
            if (HSyncPolarity == SyncPolarity.Positive && VSyncPolarity == SyncPolarity.Positive)
                config.SyncType = OutputSyncType.posHV;
            else if (HSyncPolarity == SyncPolarity.Positive && VSyncPolarity == SyncPolarity.Negative)
                config.SyncType = OutputSyncType.posHnegV;
            else if (HSyncPolarity == SyncPolarity.Negative && VSyncPolarity == SyncPolarity.Positive)
                config.SyncType = OutputSyncType.negHposV;
            else
                config.SyncType = OutputSyncType.negHV;

            config.VActive = VActive;
            config.VFrontPorch = VFrontPorch;
            config.VSyncWidth = VSyncWidth;
            config.VTotal = VTotal;
        }

        /// <summary>
        /// Writes into description block index 0.
        /// </summary>
        public void CopyTo(EdidData edid)
        {
            CopyTo(edid, 0);
        }
        /// <summary>
        /// Borders, image size, serration and stereo are left at zero or off. The timing fields
        /// come from the computed properties.
        /// </summary>
        public void CopyTo(EdidData edid, int descriptionBlockIndex)
        {
            // ToOutputConfig runs calculate, so the properties read below are current.
            OutputConfigBase config = ToOutputConfig();
            // PixelClockFrequency keeps only the whole MHz part, so 138.5 becomes 138. The
            // vertical sync width is rounded to an int.
            EdidData.EdidDetailedTimingDescription descriptionBlock  = new EdidData.EdidDetailedTimingDescription
            {
                HBorderSize = 0,
                VBorderSize = 0,
                HImageSizeInMM = 0,
                VImageSizeInMM = 0,
                Serrated = false,

                StereoMode = EdidData.EdidStereoMode.Off,

                HActive = this.HActive,
                HBlanking = this.HBlanking,
                HorizontalPolarity = this.HSyncPolarity.ToEdidPolarity(),
                Interlaced = this.Interlaced,
                HSyncPulseWidth = this.HSyncWidth,
                PixelClockFrequency = (int)this.ActualPixelFrequency,
                VActive = this.VActive,
                VBlanking = this.VBlanking,
                VerticalPolarity = this.VSyncPolarity.ToEdidPolarity(),
                VSyncPulseWidth = (int)Math.Round(this.VSyncWidth)
            };

            edid.SetDescriptionBlock(descriptionBlock, descriptionBlockIndex);
        }

        /// <summary>
        /// Each band's upper bound is exclusive except the FR_30 band, which includes 30, so a
        /// value of exactly 60 maps to FR_60 and 59.94 to FR_59_94.
        /// </summary>
        private VerticalRefreshRate calculateRate(float vFreq)
        {
            // For example, 23.976 gives FR_23_98, 29.97 gives FR_30 and 50 gives FR_50.
            if (vFreq < 24)
                return VerticalRefreshRate.FR_23_98;
            if (vFreq < 25)
                return VerticalRefreshRate.FR_24;
            if (vFreq < 29)
                return VerticalRefreshRate.FR_25;
            if (vFreq <= 30)
                return VerticalRefreshRate.FR_30;
            if (vFreq < 49)
                return VerticalRefreshRate.FR_48;
            if (vFreq < 59)
                return VerticalRefreshRate.FR_50;
            if (vFreq < 60)
                return VerticalRefreshRate.FR_59_94;
            if (vFreq < 96)
                return VerticalRefreshRate.FR_60;
            if (vFreq < 100)
                return VerticalRefreshRate.FR_96;
            if (vFreq < 119)
                return VerticalRefreshRate.FR_100;
            if (vFreq < 120)
                return VerticalRefreshRate.FR_119;
            return VerticalRefreshRate.FR_120;
        }

        /// <summary>
        /// Known sizes get short labels, so the default reads "1080p @ 59.94 hz". 720x485 is
        /// labelled 480i or 480p, and any other size uses width x height.
        /// </summary>
        public override string ToString()
        {
            string formatString;
            if (HActive == 1920 && VActive == 1080)
                formatString = Interlaced ? "1080i" : "1080p";
            else if (HActive == 1280 && VActive == 720)
                formatString = Interlaced ? "720i" : "720p";
            else if (HActive == 720 && VActive == 485)
                formatString = Interlaced ? "480i" : "480p";
            else
                formatString = $"{HActive}x{VActive}";

            return $"{formatString} @ {FrameRate} hz";
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with this instance as sender, and does nothing when there are no
        /// subscribers.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
