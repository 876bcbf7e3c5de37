/*
 * Keeps a catalogue of video timings keyed by VideoFormatType and turns them into InputConfig
 * objects. Each VideoFormat holds active and total sizes, delays, rate, colour space and aspect
 * ratio; the sorted list stores clones of the formats it is given and raises Changed on each add
 * and on each removal of a present key. The constructor calls ResetToFactory, so every new list
 * starts with the full catalogue. The GetBestMatch methods pick an entry from measured analog
 * timing, DVI sizes or an SDI code, and all hand the chosen format to InputConfigFromFormat, which
 * derives the hold-off values. An extension at the end turns a refresh-rate enum member into a
 * float.
 */
using System;
using System.Collections;

namespace FenvoRix
{
    /// <summary>
    /// Describes a video format
    /// </summary>
    public class VideoFormat : ICloneable
    {
        /// <summary>
        /// Create an empty instance of the video format
        /// </summary>
        public VideoFormat()
        {
        }

        /// <summary>
        /// Video format database identifier
        /// </summary>
        public int ID = -1;

        /// <summary>
        /// Name of the video format
        /// </summary>
        public string Name = string.Empty;

        /// <summary>
        /// Colorspace of the video format
        /// </summary>
        public ColorSpace Colorspace;

        /// <summary>
        /// Vertical Frequency
        /// </summary>
        public float VerticalFreq = 59.94f;

        /// <summary>
        /// Total number of scanlines
        /// </summary>
        public int VTotal;
        /// <summary>
        /// Active number of scanlines
        /// </summary>
        public int VActive;
        /// <summary>
        /// Horizontal total per scanline, active pixels plus blanking; InputConfigFromFormat
        /// subtracts HActive and HDelay from it to get HHoldOff.
        /// </summary>
        public int HTotal;
        /// <summary>
        /// Active horizontal pixels per scanline
        /// </summary>
        public int HActive;
        /// <summary>
        /// Aspect ratio of 4:3 or 16:9, or whatever else.
        /// </summary>
        public float AspectRatio;
        /// <summary>
        /// Amount of vertical delay
        /// </summary>
        public float VDelay;
        /// <summary>
        /// Amount of horizontal delay
        /// </summary>
        public float HDelay;
        /// <summary>
        /// Is it 2:1 interlaced?
        /// </summary>
        public bool Interlaced;

        /// <summary>
        /// Di Standard - not implemented
        /// </summary>
        public int DIStd = -1;

        /// <summary>
        /// Copies one video format to another
        /// </summary>
        /// <param name="format">Source format</param>
        public virtual void CopyFrom(VideoFormat format)
        {
            // Every field except ID is copied, so the target keeps its own ID; a null format
            // throws NullReferenceException here.
            this.AspectRatio = format.AspectRatio;
            this.Interlaced = format.Interlaced;
            this.Colorspace = format.Colorspace;
            this.VerticalFreq = format.VerticalFreq;
            this.HActive = format.HActive;
            this.HDelay = format.HDelay;
            this.HTotal = format.HTotal;
            this.VActive = format.VActive;
            this.VDelay = format.VDelay;
            this.VTotal = format.VTotal;
            this.Name = format.Name;
            this.DIStd = format.DIStd;
        }

        #region ICloneable Members

        /// <summary>
        /// Clone this instance
        /// </summary>
        /// <returns>A clone of this instance</returns>
        public object Clone()
        {
            // Because CopyFrom skips ID, the clone's ID stays at -1.
            VideoFormat newFormat = new VideoFormat();
            newFormat.CopyFrom(this);
            return newFormat;
        }

        #endregion

        /// <summary>
        /// An input config with this format's timing, as VideoFormatSortedList.InputConfigFromFormat
        /// builds it (ID -1, hold-off the part of the total left after active and delay), on the
        /// given connector.
        /// </summary>
        public InputConfig ToInputConfig(InputConnector connector)
        {
            // Each call builds a whole new list, whose constructor fills the full factory
            // catalogue, only to reach InputConfigFromFormat, which reads none of the list's
            // entries.
            InputConfig config = new VideoFormatSortedList().InputConfigFromFormat(this);
            config.Connector = connector;
            return config;
        }

        /// <summary>
        /// Returns the string representation of this instance.
        /// </summary>
        /// <returns>
        /// String representation of this instance.
        /// </returns>
        public override string ToString()
        {
            // A Name set to null gives null here.
            return this.Name;
        }
    }

    /// <summary>
    /// Keys are VideoFormatType values, which SortedList orders by enum value, so index order and
    /// value enumeration follow the enum rather than the order entries were added.
    /// </summary>
    public class VideoFormatSortedList : SortedList
    {
        /// <summary>
        /// Raised after Add stores an entry and after Remove deletes one; Clear and a Remove of a
        /// missing key raise nothing.
        /// </summary>
        public event EventHandler Changed = null;
        
        #region constructor

        public VideoFormatSortedList() : base()
        {
			// The fill runs before any handler can be attached, so it raises no Changed events.
			ResetToFactory();
        }

        #endregion

        #region Add/Remove/GetEnumerator

        public void Add(VideoFormatType id, VideoFormat videoFormat)
        {
            // Stores a clone, so later changes to the caller's object do not reach the catalogue;
            // a key already present makes SortedList.Add throw ArgumentException and Changed is
            // not raised.
            base.Add(id, videoFormat.Clone());

			if (Changed != null)
            {
                Changed(this, new EventArgs());
            }
        }

        public void Remove(VideoFormatType ID)
        {
            // A missing key is ignored without an event.
            if (base.ContainsKey(ID) == true)
            {
                base.Remove(ID);
			    
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        public VideoFormat this[VideoFormatType ID]
        {
            get
            {
                // Returns null for a missing key instead of throwing; the as cast also gives null
                // if a non-VideoFormat value was stored through the base.
                if (base.ContainsKey(ID) == false)
                {
                    return null;
                }
                return base[ID] as VideoFormat;
            }
        }

        public VideoFormat GetByIndex(int index)
        {
            // Out-of-range indexes give null instead of the exception SortedList.GetByIndex would
            // throw; index order is key order.
            if (index < 0 || index >= base.Count)
            {
                return null;
            }
            return base.GetByIndex(index) as VideoFormat;
        }

        public VideoFormat GetByName(string name)
        {
            // Linear scan in key order; the first entry whose Name matches exactly, case included,
            // wins, and null means no match.
            foreach (VideoFormat format in this.Values)
            {
                if (format.Name == name)
                {
                    return format;
                }
            }
            return null;
        }

        public ArrayList GetByVActive(int vActive)
        {
            // Collects every entry with this active line count in key order; no match gives an
            // empty list, not null.
            ArrayList ret = new ArrayList();

            foreach (VideoFormat format in this.Values)
            {
                if (format.VActive == vActive)
                {
                    ret.Add(format);
                }
            }
            return ret;
        }

        public ArrayList GetNameList()
        {
            ArrayList ret = new ArrayList();

            foreach (VideoFormat format in this.Values)
            {
                // One name per entry in key order, duplicates kept.
                ret.Add(format.Name);
            }
            return ret;
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerates the stored VideoFormat values rather than key/value pairs; it hides the
            // base method, so foreach over a variable of this type yields VideoFormat, while
            // enumeration through IEnumerable or IDictionary still gets the base's entries.
            return this.Values.GetEnumerator();
        }

        #endregion

        #region Reset To Factory

		public void ResetToFactory()
		{
			// Clear drops every entry, including any added since construction, and raises nothing;
			// each Add below raises Changed once if a handler is attached.
			Clear();
			// Arguments are key, name, HActive, VActive, rate, HTotal, VTotal, HDelay, VDelay,
			// colour space and aspect ratio; this entry later yields hold-offs of 832 - 640 - 32 =
			// 160 pixels and 445 - 350 - 32 = 63 lines.
			Add(VideoFormatType.VF_640x350_85, "640x350(85)", 640, 350, 85.08f, 832, 445, 32f, 32f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_640x400_85, "640x400(85)", 640, 400, 85.08f, 832, 445, 32f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_720x400_85, "720x400(85)", 720, 400, 85.039f, 936, 446, 36f, 1f, ColorSpace.RGB, 1.333f);
			// Interlaced entries use the longer overload, which takes the interlace flag and a
			// DIStd value before the aspect ratio; this one gives hold-offs 858 - 720 - 16 = 122
			// and 525 - 486 - 3 = 36.
			Add(VideoFormatType.VF_NTSC601_30, "NTSC601(30)", 720, 486, 29.97f, 858, 525, 16f, 3f, ColorSpace.BETA60, true, 0, 1.333f);
			Add(VideoFormatType.VF_525p, "525p(60)", 720, 486, 59.94f, 858, 525, 16f, 3f, ColorSpace.BETA60, 1.333f);
			Add(VideoFormatType.VF_VGA_60, "VGA(60)", 640, 480, 59.94f, 800, 525, 16f, 10f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_VGA_72, "VGA(72)", 640, 480, 72.809f, 832, 520, 24f, 9f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_VGA_75, "VGA(75)", 640, 480, 75f, 840, 500, 16f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_VGA_85, "VGA(85)", 640, 480, 85.008f, 832, 509, 56f, 1f, ColorSpace.RGB, 1.333f);
			// Fractional delays are truncated when hold-offs are derived: VDelay 2.5 counts as 2,
			// so VHoldOff is 625 - 576 - 2 = 47.
			Add(VideoFormatType.VF_PAL601_50, "PAL601(50)", 720, 576, 25f, 864, 625, 12f, 2.5f, ColorSpace.BETA50, true, 4, 1.333f);
			Add(VideoFormatType.VF_625p_60, "625p(60)", 720, 576, 50f, 864, 625, 12f, 3f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_SVGA_56, "SVGA(56)", 800, 600, 56.25f, 1024, 625, 24f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_SVGA_60, "SVGA(60)", 800, 600, 60.317f, 1056, 628, 40f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_SVGA_72, "SVGA(72)", 800, 600, 72.188f, 1040, 666, 56f, 37f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_SVGA_75, "SVGA(75)", 800, 600, 75f, 1056, 625, 16f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_SVGA_85, "SVGA(85)", 800, 600, 85.061f, 1048, 631, 32f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_XGAi_43, "XGA(43i)", 1024, 768, 43.479f, 1264, 817, 8f, 0f, ColorSpace.RGB, true, 0, 1.333f);
			Add(VideoFormatType.VF_XGA_60, "XGA(60)", 1024, 768, 60.004f, 1344, 806, 24f, 3f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_XGA_70, "XGA(70)", 1024, 768, 70.069f, 1328, 806, 24f, 3f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_XGA_75, "XGA(75)", 1024, 768, 75.029f, 1312, 800, 16f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_XGA_85, "XGA(85)", 1024, 768, 84.997f, 1376, 808, 48f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_1152x864_75, "1152x864(75)", 1152, 864, 75f, 1600, 900, 64f, 1f, ColorSpace.RGB, 1.333f);
			// The three 720p entries share VTotal 750 and differ in HTotal and rate, which is how
			// GetBestMatchAnalog tells them apart: 50 x 750 = 37500 against 59.94 x 750 = about
			// 44955 and 60 x 750 = 45000 lines per second.
			Add(VideoFormatType.VF_720p_50, "720p(50)", 1280, 720, 50f, 1980, 750, 440f, 5f, ColorSpace.S_272, 1.777f);
			Add(VideoFormatType.VF_720p_59, "720p(59.94)", 1280, 720, 59.94f, 1650, 750, 70f, 5f, ColorSpace.S_272, 1.777f);
			Add(VideoFormatType.VF_720p_60, "720p(60)", 1280, 720, 60f, 1650, 750, 70f, 5f, ColorSpace.S_272, 1.777f);
			Add(VideoFormatType.VF_1280x960_60, "1280x960(60)", 1280, 960, 60f, 1800, 1000, 96f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_1280x960_85, "1280x960(85)", 1280, 960, 85.002f, 1728, 1011, 64f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_SXGA_60, "SXGA(60)", 1280, 1024, 60.02f, 1688, 1066, 48f, 1f, ColorSpace.RGB, 1.25f);
			Add(VideoFormatType.VF_SXGA_75, "SXGA(75)", 1280, 1024, 75.025f, 1688, 1066, 16f, 1f, ColorSpace.RGB, 1.25f);
			Add(VideoFormatType.VF_SXGA_85, "SXGA(85)", 1280, 1024, 85.024f, 1728, 1072, 64f, 1f, ColorSpace.RGB, 1.25f);
			Add(VideoFormatType.VF_UXGA_60, "UXGA(60)", 1600, 1200, 60f, 2160, 1250, 64f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_UXGA_65, "UXGA(65)", 1600, 1200, 65f, 2160, 1250, 64f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_UXGA_70, "UXGA(70)", 1600, 1200, 70f, 2160, 1250, 64f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_UXGA_75, "UXGA(75)", 1600, 1200, 75f, 2160, 1250, 64f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_UXGA_85, "UXGA(85)", 1600, 1200, 85f, 2160, 1250, 64f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_1792x1344_60, "1792x1344(60)", 1792, 1344, 60f, 2448, 1394, 128f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_1792x1344_75, "1792x1344(75)", 1792, 1344, 74.997f, 2456, 1417, 96f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_1856x1392_60, "1856x1392(60)", 1856, 1392, 59.995f, 2528, 1439, 96f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_1856x1392_75, "1856x1392(75)", 1856, 1392, 75f, 2560, 1500, 128f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_1920x1440_60, "1920x1440(60)", 1920, 1440, 60f, 2600, 1500, 128f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_1920x1440_75, "1920x1440(75)", 1920, 1440, 75f, 2640, 1500, 144f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_QXGA_60, "QXGA(60)", 2048, 1536, 60f, 2333, 1600, 64f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_1080i_25, "1080i(25)", 1920, 1080, 25f, 2640, 1125, 484f, 2f, ColorSpace.S_272, true, 26, 1.777f);
			Add(VideoFormatType.VF_1080i_29, "1080i(29.94)", 1920, 1080, 29.94f, 2200, 1125, 44f, 2f, ColorSpace.S_272, true, 24, 1.777f);
			Add(VideoFormatType.VF_1080i_30, "1080i(30)", 1920, 1080, 30f, 2200, 1125, 44f, 2f, ColorSpace.S_272, true, 24, 1.777f);
			// The low-rate 1080p entries keep VTotal 1125, so their line rates, such as 23.976 x
			// 1125 = about 26973, sit far below the 60 Hz entry's 67500.
			Add(VideoFormatType.VF_1080p_23, "1080p(23.976)", 1920, 1080, 23.976f, 2750, 1125, 594f, 2f, ColorSpace.S_272, 1.777f);
			Add(VideoFormatType.VF_1080p_24, "1080p(24)", 1920, 1080, 24f, 2750, 1125, 594f, 2f, ColorSpace.S_272, 1.777f);
			Add(VideoFormatType.VF_1080p_25, "1080p(25)", 1920, 1080, 25f, 2640, 1125, 484f, 2f, ColorSpace.S_272, 1.777f);
			Add(VideoFormatType.VF_1080p_30, "1080p(30)", 1920, 1080, 30f, 2200, 1125, 44f, 2f, ColorSpace.S_272, 1.777f);
			Add(VideoFormatType.VF_1080p_50, "1080p(50)", 1920, 1080, 50f, 2640, 1125, 484f, 2f, ColorSpace.S_272, 1.777f);
			Add(VideoFormatType.VF_1080p_59, "1080p(59.94)", 1920, 1080, 59.94f, 2200, 1125, 44f, 2f, ColorSpace.S_272, 1.777f);
			Add(VideoFormatType.VF_1080p_60, "1080p(60)", 1920, 1080, 60f, 2200, 1125, 44f, 2f, ColorSpace.S_272, 1.777f);
			Add(VideoFormatType.VF_1400x1050_60, "1400x1050(60)", 1400, 1050, 59.981f, 1864, 1089, 88f, 3f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_1920x1200_60, "1920x1200(60)", 1920, 1200, 60f, 2592, 1245, 136f, 3f, ColorSpace.RGB, 1.6f);
			Add(VideoFormatType.VF_1400x1050_60_2, "1400x1050(60)_2", 1400, 1050, 60.02f, 1688, 1066, 48f, 1f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_1360x1024_75, "1360x1024(75)", 1360, 1024, 75f, 1800, 1065, 32f, 3f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_1366x1024_60, "1366x1024(60)", 1366, 1024, 60f, 1840, 1087, 64f, 3f, ColorSpace.RGB, 1.333f);
			Add(VideoFormatType.VF_848x480_60, "848x480(60)", 848,480, 60f, 1088,517, 48f, 3f, ColorSpace.RGB, 1.777f);
            Add(VideoFormatType.VF_852x480_60, "852x480(60)", 852,480, 60f, 1064, 530, 20f, 3f, ColorSpace.RGB, 1.777f);
			Add(VideoFormatType.VF_960x540_60, "960x540(60)", 960,540, 60f, 1100, 563, 44f, 4f, ColorSpace.RGB, 1.777f);
			Add(VideoFormatType.VF_1024x576_60, "1024x576(60)", 1024,576, 60f, 1392, 734, 103f, 3f, ColorSpace.RGB, 1.777f);
			Add(VideoFormatType.VF_1024x576_72, "1024x576(72)", 1024,576, 72f, 1392, 734, 103f, 3f, ColorSpace.RGB, 1.777f);
			Add(VideoFormatType.VF_1280x768_56, "1280x768(56)", 1280,768, 56.253f, 1688, 802, 24f, 3f, ColorSpace.RGB, 1.667f);
			Add(VideoFormatType.VF_1280x768_60, "1280x768(60)", 1280,768, 59.833f, 1688, 802, 48f, 3f, ColorSpace.RGB, 1.667f);
			Add(VideoFormatType.VF_1360x765_60, "1360x765(60)", 1360,765, 59.989f, 1792, 795, 48f, 3f, ColorSpace.RGB, 1.777f);
            Add(VideoFormatType.VF_1365x768_60, "1365x768(60)", 1366,768, 59.989f, 1792, 795, 49f, 3f, ColorSpace.RGB, 1.777f);
			Add(VideoFormatType.VF_1366x768_60, "1366x768(60)", 1366,768, 60.098f, 1800, 795, 74f, 1f, ColorSpace.RGB, 1.777f);
			Add(VideoFormatType.VF_1920x1080_60, "1920x1080(60)", 1920,1080, 60f, 2200, 1120, 128f, 3f, ColorSpace.RGB, 1.777f);
			// Entries from here on have zero delays, so their hold-offs are simply total minus
			// active, for example 2208 - 2048 = 160 and 1235 - 1200 = 35.
			Add(VideoFormatType.VF_2048x1200_60, "2048x1200(60)", 2048,1200, 60f, 2208, 1235, 0f, 0f, ColorSpace.RGB, 1.7066f);
            Add(VideoFormatType.VF_2560x1600_60, "2560x1600(60)", 2560, 1600, 60f, 2720, 1646, 0f, 0f, ColorSpace.RGB, 1.6f);
            Add(VideoFormatType.VF_1680x1050_60, "1680x1050(60)", 1680, 1050, 60f, 2240, 1089, 0f, 0f, ColorSpace.RGB, 1.6f);
            // GetBestMatchAnalog never offers this entry, since a vTotal above 1600 maps only to
            // the 2560x1600 entry.
            Add(VideoFormatType.Smart4K60, "3840x2160(60)", 3840, 2160, 60f, 4400, 2250, 0f, 0f, ColorSpace.RGB, 1.777f);

        }

		#endregion

        #region   utility functions

        public InputConfig InputConfigFromFormat(VideoFormatType type)
        {
            // Returns null when the type is not in the catalogue.
            VideoFormat format = this[type];
            if(format == null) return null;

            return InputConfigFromFormat(format);
        }

        public InputConfig InputConfigFromFormat(VideoFormat src)
        {
            // Builds a fresh InputConfig with ID -1; DIStd is not carried over.
            InputConfig formatConfig = new InputConfig();

            formatConfig.AspectRatio = src.AspectRatio;
            formatConfig.ColorSpace  = src.Colorspace;
            formatConfig.HActive     = src.HActive;
            formatConfig.HDelay      = src.HDelay;
            formatConfig.HTotal      = src.HTotal;
            formatConfig.ID          = -1;
            formatConfig.Interlaced  = src.Interlaced;
            formatConfig.Name        = src.Name;
            formatConfig.VActive     = src.VActive;
            formatConfig.VDelay      = src.VDelay;
            formatConfig.VerticalFreq= src.VerticalFreq;
            formatConfig.VTotal      = src.VTotal;
            // The (int) cast truncates the delay, dropping its fractional part; a delay larger
            // than the blanking gives a negative hold-off, and nothing here clamps it.
            formatConfig.VHoldOff    = src.VTotal - src.VActive - (int)src.VDelay;
            formatConfig.HHoldOff    = src.HTotal - src.HActive - (int)src.HDelay;
            return formatConfig;
        }


        /// <summary>
        /// Stores a clone through Add and returns the stored clone, not the local object, so edits
        /// to the returned value change the catalogue entry; a duplicate id throws from
        /// SortedList.Add.
        /// </summary>
        public virtual VideoFormat Add(VideoFormatType id, string Name, int HActive, int VActive,
                                       float Vert, int HTotal, int VTotal, float HDelay, float VDelay,
                                       ColorSpace Colorspace, bool Interlaced, int diStd, float aspectRatio)
        {
            VideoFormat format = new VideoFormat();

            format.ID = (int)id;
            format.Name = Name;
            format.HActive = HActive;
            format.VActive = VActive;
            format.VerticalFreq = Vert;
            format.HTotal = HTotal;
            format.VTotal = VTotal;
            format.HDelay = HDelay;
            format.VDelay = VDelay;
            format.Colorspace = Colorspace;
            format.Interlaced = Interlaced;
            format.DIStd = diStd;
            format.AspectRatio = aspectRatio;
            Add(id, format);

            return this[id];
        }

        public VideoFormat Add(VideoFormatType id, string sName, int hActive, int nVActive,
                               float fVert, int nHTotal, int nVTotal, float fHDelay,
                               float fVDelay, ColorSpace enCSC, float aspectRatio)
        {
            // The short overload makes a progressive format with DIStd -1.
            return Add(id, sName, hActive, nVActive, fVert, nHTotal, nVTotal, fHDelay, fVDelay, enCSC, false, -1, aspectRatio);
        }

        /// <summary>
        /// Groups candidates by interlace flag and vTotal, then picks the one whose line rate,
        /// VerticalFreq times VTotal truncated to an integer, is closest to hFreq, so hFreq is
        /// expected in lines per second.
        /// </summary>
        public InputConfig GetBestMatchAnalog(int hFreq, int vTotal, int vActive, bool isInterlaced)
        {
            ArrayList formats = new ArrayList();
            VideoFormat format;

            // Interlaced ranges: above 1080 gives the 1080i entries, 769 to 1080 the 43 Hz XGA,
            // 526 to 768 PAL and anything up to 525 NTSC; a vTotal of 625 therefore lands on
            // PAL601.
            if(isInterlaced)
            {
                if (vTotal > 1080)
                {
                    formats.Add(this[VideoFormatType.VF_1080i_25]);
                    formats.Add(this[VideoFormatType.VF_1080i_29]);
                    formats.Add(this[VideoFormatType.VF_1080i_30]);
                }
                else if(vTotal > 768)
                {
                    formats.Add(this[VideoFormatType.VF_XGAi_43]);
                }
                else if(vTotal > 525)
                {
                    formats.Add(this[VideoFormatType.VF_PAL601_50]);
                }
                else
                {
                    formats.Add(this[VideoFormatType.VF_NTSC601_30]);
                }
            }
            else if (vTotal == 1125 || vTotal == 1130)
            {
                // The exact 1125, 1130 and 750 tests come before the range tests; otherwise 1125
                // would fall into the above-1100 group and get only 1920x1080(60).
                formats.Add(this[VideoFormatType.VF_1080p_23]);
                formats.Add(this[VideoFormatType.VF_1080p_24]);
                formats.Add(this[VideoFormatType.VF_1080p_25]);
                formats.Add(this[VideoFormatType.VF_1080p_30]);
                formats.Add(this[VideoFormatType.VF_1080p_50]);
                formats.Add(this[VideoFormatType.VF_1080p_59]);
                formats.Add(this[VideoFormatType.VF_1080p_60]);
            
            }
            else if (vTotal == 750)
            {
                formats.Add(this[VideoFormatType.VF_720p_50]);
                formats.Add(this[VideoFormatType.VF_720p_59]);
                formats.Add(this[VideoFormatType.VF_720p_60]);
            }
            else if (vTotal > 1600)
            {
                formats.Add(this[VideoFormatType.VF_2560x1600_60]);
            }
            else if (vTotal > 1536)
            {
                formats.Add(this[VideoFormatType.VF_QXGA_60]);
            }
            else if(vTotal > 1200)
            {
                // Between 1201 and 1536 lines, exactly 1250 selects the UXGA rates and any other
                // count the 1920x1200 entry.
                if (vTotal == 1250)
                {
                    formats.Add(this[VideoFormatType.VF_UXGA_60]);
                    formats.Add(this[VideoFormatType.VF_UXGA_65]);
                    formats.Add(this[VideoFormatType.VF_UXGA_70]);
                    formats.Add(this[VideoFormatType.VF_UXGA_75]);
                    formats.Add(this[VideoFormatType.VF_UXGA_85]);
                }
                else
                {
                    formats.Add(this[VideoFormatType.VF_1920x1200_60]);
                }
            }
            else if (vTotal > 1100)
            {
                formats.Add(this[VideoFormatType.VF_1920x1080_60]);
            }
            else if (vTotal > 1024)
            {
                // Between 1025 and 1100 lines the active count decides: up to 1024 active lines
                // gives the 1024-line formats, more gives the 1050-line ones.
                if (vActive <= 1024)
                {
                    formats.Add(this[VideoFormatType.VF_SXGA_60]);
                    formats.Add(this[VideoFormatType.VF_1366x1024_60]);
                    formats.Add(this[VideoFormatType.VF_SXGA_75]);
                    formats.Add(this[VideoFormatType.VF_1360x1024_75]);
                    formats.Add(this[VideoFormatType.VF_SXGA_85]);
                }
                else
                {
                    formats.Add(this[VideoFormatType.VF_1400x1050_60]);
                    formats.Add(this[VideoFormatType.VF_1400x1050_60_2]);
                    formats.Add(this[VideoFormatType.VF_1680x1050_60]);
                }
            }
            else if(vTotal > 960)
            {
                formats.Add(this[VideoFormatType.VF_1280x960_60]);
                formats.Add(this[VideoFormatType.VF_1280x960_85]);
            }
            else if(vTotal > 864)
            {
                formats.Add(this[VideoFormatType.VF_1152x864_75]);
            }
            else if(vTotal > 768)
            {
                formats.Add(this[VideoFormatType.VF_1280x768_56]);
                formats.Add(this[VideoFormatType.VF_1365x768_60]);
                formats.Add(this[VideoFormatType.VF_1366x768_60]);
                formats.Add(this[VideoFormatType.VF_1280x768_60]);
                formats.Add(this[VideoFormatType.VF_XGA_60]);
                formats.Add(this[VideoFormatType.VF_XGA_70]);
                formats.Add(this[VideoFormatType.VF_XGA_75]);
                formats.Add(this[VideoFormatType.VF_XGA_85]);
            }
            else if(vTotal > 600)
            {
                // Between 601 and 768 lines, 576 or fewer active lines selects the 1024x576
                // entries and otherwise SVGA.
                if (vActive <= 576)
                {
                    formats.Add(this[VideoFormatType.VF_1024x576_60]);
                    formats.Add(this[VideoFormatType.VF_1024x576_72]);
                }
                else
                {
                    formats.Add(this[VideoFormatType.VF_SVGA_56]);
                    formats.Add(this[VideoFormatType.VF_SVGA_60]);
                    formats.Add(this[VideoFormatType.VF_SVGA_75]);
                    formats.Add(this[VideoFormatType.VF_SVGA_72]);
                    formats.Add(this[VideoFormatType.VF_SVGA_85]);
                }
            }
            else if(vTotal > 540)
            {
                formats.Add(this[VideoFormatType.VF_960x540_60]);
            }
            else if(vTotal > 525)
            {
                formats.Add(this[VideoFormatType.VF_852x480_60]);
            }
            else if(vTotal > 480)
            {
                formats.Add(this[VideoFormatType.VF_848x480_60]);
                formats.Add(this[VideoFormatType.VF_VGA_60]);
                formats.Add(this[VideoFormatType.VF_VGA_75]);
                formats.Add(this[VideoFormatType.VF_VGA_72]);
                formats.Add(this[VideoFormatType.VF_VGA_85]);
            }
            else if(vActive <= 350)
            {
                // At 480 total lines or fewer only vActive is consulted: 350 or fewer gives
                // 640x350, anything else the two 400-line entries.
                formats.Add(this[VideoFormatType.VF_640x350_85]);
            }
            else
            {
                formats.Add(this[VideoFormatType.VF_640x400_85]);
                formats.Add(this[VideoFormatType.VF_720x400_85]);
            }

            // Entries removed from the catalogue come back null and are dropped, so with no
            // candidate left the result is null.
            while(formats.Contains(null)) formats.Remove(null);
            if(formats.Count == 0) return null;

            // The first candidate seeds the minimum; the loop replaces only on a strictly smaller
            // delta, so ties go to the earlier candidate in the order listed above.
            format = (VideoFormat)formats[0];
            int totalScan = (int)(format.VerticalFreq * format.VTotal);
            int nDelta = Math.Abs(hFreq - totalScan);
            int nMinimum = nDelta;

            // With progressive vTotal 1125 and hFreq 67500, 1080p(60) gives 60 x 1125 = 67500,
            // delta 0, beating 1080p(59.94) at about 67432.
            foreach(VideoFormat fl in formats)
            {
                totalScan = (int)(fl.VerticalFreq * fl.VTotal);
                nDelta = Math.Abs(hFreq - totalScan);
                if (nDelta < nMinimum)
                {
                    nMinimum = nDelta;
	                format = fl;
                }
            }

            return InputConfigFromFormat(format);
        }

        public InputConfig GetBestMatchDVI(int hActive, int vActive)
        {
            VideoFormat format = null;

            // A zero width or height falls back to the catalogue's SXGA(60) timing.
            if(hActive == 0 || vActive == 0)
            {
                format = this[VideoFormatType.VF_SXGA_60];
            }

            // Otherwise, or when that entry is missing, a 60 Hz RGB progressive format is built
            // with totals equal to the active sizes, so both hold-offs come out 0; 1920x1080 is
            // named DVI (1920x1080) with aspect about 1.778.
            if(format == null)
            {
                format = new VideoFormat();
                format.ID = -1;
                format.Name = "DVI (" + hActive + "x" + vActive + ")";
                format.HActive = hActive;
                format.VActive = vActive;
                format.VerticalFreq = 60f;
                format.HTotal = hActive;
                format.VTotal = vActive;
                format.HDelay = 0f;
                format.VDelay = 0f;
                format.Colorspace = ColorSpace.RGB;
                format.Interlaced = false;
                format.DIStd = -1;
                // Float division: a zero vActive, reached only when the SXGA entry is absent,
                // gives infinity or NaN instead of throwing.
                format.AspectRatio = hActive / (float)vActive;
            }
            return InputConfigFromFormat(format);
        }

        public InputConfig GetBestMatchSDI(int code)
        {
            VideoFormat format = null;

            switch(code)
            {
                // Codes not listed fall to NTSC601; entries taken straight from the catalogue are
                // only read by InputConfigFromFormat.
                default:                format = this[VideoFormatType.VF_NTSC601_30]; break;

                case 29:                format = this[VideoFormatType.VF_1080i_30];   break;

                // VActive 507 leaves VHoldOff at 525 - 507 - 3 = 15.
                case 23:
                case 25:
                // Values assigned in this switch are written to a clone of the catalogue's entry,
                // so the catalogue itself keeps its timing.
                case 27:                format = (VideoFormat)this[VideoFormatType.VF_NTSC601_30].Clone(); format.VActive = 507; break;

                case 10:
                case 21:                format = this[VideoFormatType.VF_1080i_30];  break;

                case 11:                format = this[VideoFormatType.VF_1080p_30]; break;

                case 30:                format = this[VideoFormatType.VF_NTSC601_30]; break;

                case 26:
                case 24:                format = this[VideoFormatType.VF_PAL601_50]; break;

                case 22:                format = this[VideoFormatType.VF_NTSC601_30]; break;

                case 12:
                case 20:                format = this[VideoFormatType.VF_1080i_25]; break;

                case 13:
                case 14:
                case 15:                format = this[VideoFormatType.VF_1080p_25]; break;

                case 16:
                case 17:
                case 18:
                case 19:                format = this[VideoFormatType.VF_1080p_24]; break;

                case 0:
                // The 720p variants reuse the 720p(60) entry with a new HTotal and rate; code 2 or
                // 3, for example, gives HTotal 3300 at 30 Hz and so HHoldOff 3300 - 1280 - 70 =
                // 1950.
                case 1:                 format = (VideoFormat)this[VideoFormatType.VF_720p_60].Clone(); format.HTotal = 1650; format.VerticalFreq = 60; break;

                case 2:
                case 3:                 format = (VideoFormat)this[VideoFormatType.VF_720p_60].Clone(); format.HTotal = 3300; format.VerticalFreq = 30; break;

                case 4:
                case 5:                 format = (VideoFormat)this[VideoFormatType.VF_720p_60].Clone(); format.HTotal = 1980; format.VerticalFreq = 50; break;

                case 6:
                case 7:                 format = (VideoFormat)this[VideoFormatType.VF_720p_60].Clone(); format.HTotal = 3960; format.VerticalFreq = 25; break;

                case 8:
                case 9:                 format = (VideoFormat)this[VideoFormatType.VF_720p_60].Clone(); format.HTotal = 4125; format.VerticalFreq = 24; break;
            }

            // Null only when the selected catalogue entry has been removed; the cloning cases
            // throw NullReferenceException in that situation instead.
            if(format == null)
            {
                return null;
            }

            return InputConfigFromFormat(format);
        }

        #endregion
    }

    /// <summary>
    /// Yields the same number text as OutputConfigBase.RefreshRateFriendlyName, parsed to a float.
    /// </summary>
    public static class VerticalRefreshRateExtensions
    {
        /// <summary>
        /// Derives the number from the enum member's name, so FR_59_94 becomes "59.94" and parses
        /// to 59.94 under any culture. A member renamed away from the FR_ and underscore pattern
        /// makes Single.Parse throw FormatException.
        /// </summary>
        public static float ToFloat(this VerticalRefreshRate refreshRate)
        {
            string temp = refreshRate.ToString().Replace("FR_", String.Empty).Replace('_', '.');
            return Single.Parse(temp, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
