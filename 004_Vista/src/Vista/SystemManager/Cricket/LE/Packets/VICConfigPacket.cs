/*
 * Presents a video configuration packet as typed properties over numbered 16-bit words: words 0 to
 * 15 hold reference timing, words 24 to 26 the VI size, and words 27 and 28 a background color.
 * The constructor sets a default VI size and a black background. SetFrameRate writes word 0 and
 * clears reference words 10 to 15. SetVISize converts a pixel size through CricketVIDimensions
 * using the frame rate already stored, so it belongs after SetFrameRate.
 */
using System;
using Vista.HAL;
using FenvoRix;
using System.Drawing;

namespace Vista.SystemManager.Cricket.LE.Packets
{
    [Serializable]
    public class VICConfigPacket : Packet
    {
        public FieldRate Ref_VFreq { get { return PacketExtensions.GetCricketFieldRate(this[0]); } set { this[0] = PacketExtensions.GetCricketValue(value); } }
        public ushort Ref_VTotal { get { return this[1]; } set { this[1] = value; } }
        public ushort Ref_VActive { get { return this[2]; } set { this[2] = value; } }
        public ushort Ref_VFPorch { get { return this[3]; } set { this[3] = value; } }
        public ushort Ref_VSyncWidth { get { return this[4]; } set { this[4] = value; } }
        public ushort Ref_HTotal { get { return this[5]; } set { this[5] = value; } }
        public ushort Ref_HActive { get { return this[6]; } set { this[6] = value; } }
        public ushort Ref_HFPorch { get { return this[7]; } set { this[7] = value; } }
        public ushort Ref_HSyncWidth { get { return this[8]; } set { this[8] = value; } }
        public ushort Ref_SyncType { get { return this[9]; } set { this[9] = value; } }
        /// <summary>
        /// Reads true only when word 10 is exactly 1; writing stores 1 or 0.
        /// </summary>
        public bool Ref_FrameLockEna { get { return (this[10] == 1); } set { this[10] = (ushort)(value == true ? 1 : 0); } }
        public ushort Ref_Interlaced { get { return this[11]; } set { this[11] = value; } }
        public ushort Ref_RefFrameRate { get { return this[12]; } set { this[12] = value; } }
        public ushort Ref_RefVTotal { get { return this[13]; } set { this[13] = value; } }
        public ushort Ref_RefHTotal { get { return this[14]; } set { this[14] = value; } }
        public ushort Ref_RefInterlaced { get { return this[15]; } set { this[15] = value; } }
        public ushort VI_HTotal { get { return this[24]; } set { this[24] = value; } }
        public ushort VI_HActive { get { return this[25]; } set { this[25] = value; } }
        public ushort VI_VActive { get { return this[26]; } set { this[26] = value; } }


        /// <summary>
        /// Word 25 holds the active width divided by 8, so the default of 256 gives 2048 pixels.
        /// </summary>
        public int ActualVI_HActive
        {
            get { return VI_HActive * 8; }
        }

        public int ActualVI_HTotal
        {
            get { return VI_HTotal * 8; }
        }

        //4 bytes backing color.
        public Color SrcMonBackground
        {
            // Word 27 stores blue in its low byte and green in its high byte; word 28 stores red
            // low and alpha high. The getter's local names do not match those channels, but the
            // argument order of FromArgb puts each byte back in place. Black, for example, is
            // stored as 0 in word 27 and 0xFF00 in word 28.
            get 
            {
                byte A = (byte)this[27];
                byte B = (byte)(this[27] >> 8);
                byte C = (byte)this[28];
                byte R = (byte)(this[28] >> 8);
                return Color.FromArgb(R, C, B, A);
            }
            set 
            { 
                this[27] = (ushort)(value.B | value.G << 8);
                this[28] = (ushort)(value.R | value.A << 8);
            }
        }

        public VICConfigPacket() : base()
        {
            SrcMonBackground = Color.Black;
            VI_HTotal = 2165;
            VI_HActive = 2048 / 8;
            VI_VActive = 1202;
        }

        public void SetFrameRate(FieldRate rate)
        {
            Ref_VFreq = rate;

            this[10] = 0;
            this[11] = 0;
            this[12] = 0;
            this[13] = 0;
            this[14] = 0;
            this[15] = 0;
        }

        /// <summary>
        /// Reads Ref_VFreq as it currently stands. The width goes through the rounding and the
        /// divide-by-8 done in CricketVIDimensions.
        /// </summary>
        public void SetVISize(int width, int height)
        {
            CricketVIDimensions convertedSize =
                CricketVIDimensions.FromTargetSize(Ref_VFreq, new Size(width, height));
            VI_HTotal = (ushort)convertedSize.HardwareHTotal;
            VI_HActive = (ushort)convertedSize.HardwareHActive;
            VI_VActive = (ushort)convertedSize.VActive;
        }
    }
    
    /// <summary>
    /// Holds a VI size in the units the packet stores: HActive in pixels, HardwareHActive as
    /// HActive divided by 8 using integer division, and HardwareHTotal, which only FromTargetSize
    /// sets.
    /// </summary>
    public class CricketVIDimensions 
    {
        public int HardwareHTotal 
        {
            get;
            private set;
        }

        public int HActive
        {
            get;
            set;
        }

        public int VActive
        {
            get;
            set;
        }

        public int HardwareHActive
        {
            get { return HActive / 8; }
        }

        /// <summary>
        /// Rounds the width up to a multiple of 24 (e.g. 1000 becomes 1008), then estimates the
        /// total as (clock / field rate - 512) / (height + 5), capped at 0x1fff. If the field rate
        /// were 60 Hz, a 1920x1080 target gives (2604166.7 - 512) / 1085, truncated to 2399, with
        /// HActive 1920 (hardware 240) and VActive 1084.
        /// </summary>
        public static CricketVIDimensions FromTargetSize(FieldRate rate, Size targetSize) 
        {
            int width = targetSize.Width;
            int height = targetSize.Height;

            while (width % 24 != 0) 
            {
                width += 1;
            }

            float fieldRateInHz = VICalculations.GetFieldRate(rate);

            //You must set the clock to run calc on. For the VI, 
            //this will always be 156.25 MHz.
            float clockSpeed = 1.5625E8f;

            int estimatedTotal = (int)Math.Min(0x1fff, (clockSpeed / fieldRateInHz - 512f) / (height + 5));

            return new CricketVIDimensions()
            {
                HardwareHTotal = estimatedTotal,
                HActive = width,
                VActive = height + 4
            };
        }

    }
}
