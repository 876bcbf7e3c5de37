using System;
using System.Drawing;
using FenvoRix;
using Vista.HAL;

namespace Vista.SystemManager.Cricket.LE.Packets
{
    /// <summary>
    /// Configuration packet of a Cricket FRC input channel. The input words (0-29) are rebuilt
    /// from the input's configuration by SetFromInput on every config write; the HDCP words
    /// (30-32) and the source monitor size (33-34) are set on their own and kept across those
    /// writes, since the same packet instance is written each time.
    /// </summary>
    /// <remarks>
    /// Word layout:
    ///  0 input ID, 1 connector, 2 sync type, 3 HTotal, 4 HActive, 5 VActive, 6 VTotal,
    ///  7 HHoldOff, 8 VHoldOff,
    ///  9 flags: bit 0 interlaced, bit 1 invert stereo eyes, bit 2 alternate input sync,
    ///    bits 4-7 stereo mode,
    ///  10 colour space, 11 clock phase, 12 SOG pick-off,
    ///  13 DC restore: bit 0 manual mode, bit 1 pulse on sync, 14 DC pulse delay, 15 DC pulse width,
    ///  16 contrast (x256), 17 brightness (x256 - 256), 18 hue (x100, signed), 19 saturation (x256),
    ///  20 keyer mode, 21-23 key colour R/G/B, 24 key gain (luma or colour gain per mode),
    ///  25 key clip, 26-28 key R/G/B windows, 29 vertical rate (x100),
    ///  30 HDCP: bit 0 enable, bit 1 repeater mode, 31 downstream devices authenticated,
    ///  32 downstream devices connected, 33/34 source monitor destination width/height.
    /// </remarks>
    [Serializable]
    public class FRCConfigPacket : Packet
    {
        /// <summary>
        /// DataIO words of the hardware-assisted raster measurement (read from location 1000):
        /// first active pixel, active pixels, first active line, active lines.
        /// </summary>
        private const int MeasuredHFirstActive = 0;
        private const int MeasuredHActive = 1;
        private const int MeasuredVFirstActive = 2;
        private const int MeasuredVActive = 3;

        /// <summary>
        /// A measured value more than this fraction away from the format's is not used.
        /// </summary>
        private const float MaxMeasurementDeviation = 0.2f;

        public FRCConfigPacket()
        {
            Type = PacketType.Config;
        }

        #region Input words
        public ushort InputID { get { return this[0]; } set { this[0] = value; } }
        public InputConnector Connector { get { return (InputConnector)this[1]; } set { this[1] = (ushort)value; } }
        public InputSyncType SyncType { get { return (InputSyncType)this[2]; } set { this[2] = (ushort)value; } }
        public ushort HTotal { get { return this[3]; } set { this[3] = value; } }
        public ushort HActive { get { return this[4]; } set { this[4] = value; } }
        public ushort VActive { get { return this[5]; } set { this[5] = value; } }
        public ushort VTotal { get { return this[6]; } set { this[6] = value; } }
        public ushort HHoldOff { get { return this[7]; } set { this[7] = value; } }
        public ushort VHoldOff { get { return this[8]; } set { this[8] = value; } }

        public bool Interlaced { get { return getBit(9, 0); } set { setBit(9, 0, value); } }
        public bool StereoInvertEyes { get { return getBit(9, 1); } set { setBit(9, 1, value); } }
        public bool UseAlternateInputSync { get { return getBit(9, 2); } set { setBit(9, 2, value); } }
        public InputStereoMode StereoMode
        {
            get { return (InputStereoMode)((this[9] >> 4) & 0x0F); }
            set { this[9] = (ushort)((this[9] & ~0x00F0) | (((int)value & 0x0F) << 4)); }
        }
        #endregion

        #region HDCP and source monitor words
        public bool HdcpEnable { get { return getBit(30, 0); } set { setBit(30, 0, value); } }
        public bool HdcpRepeaterMode { get { return getBit(30, 1); } set { setBit(30, 1, value); } }
        /// <summary>Bit per downstream device that passed HDCP authentication.</summary>
        public ushort HdcpDownStreamDevicesAuthenticated { get { return this[31]; } set { this[31] = value; } }
        /// <summary>Bit per downstream device that is connected.</summary>
        public ushort HdcpDownStreamDevicesConnected { get { return this[32]; } set { this[32] = value; } }

        /// <summary>
        /// Size the source monitor scales this input to.
        /// </summary>
        public Size SourceMonDestinationSize
        {
            get { return new Size(this[33], this[34]); }
            set
            {
                this[33] = (ushort)Math.Max(0, Math.Min(ushort.MaxValue, value.Width));
                this[34] = (ushort)Math.Max(0, Math.Min(ushort.MaxValue, value.Height));
            }
        }
        #endregion

        /// <summary>
        /// Fills the input words from the input's address and configuration.
        /// </summary>
        public void SetFromInput(InputCricket input)
        {
            if (input == null)
                return;

            FrameID = (byte)input.SlotID;
            PortID = (byte)input.PortID;
            Type = PacketType.Config;

            InputConfig ic = input.InputConfig;
            if (ic == null)
                return;

            InputID = unchecked((ushort)input.InputID);
            Connector = ic.Connector;
            SyncType = ic.SyncType;
            HTotal = toWord(ic.HTotal);
            HActive = toWord(ic.HActive);
            VActive = toWord(ic.VActive);
            VTotal = toWord(ic.VTotal);
            HHoldOff = toWord(ic.HHoldOff);
            VHoldOff = toWord(ic.VHoldOff);

            Interlaced = ic.Interlaced;
            StereoInvertEyes = ic.StereoInvertEyes;
            UseAlternateInputSync = ic.UseAlternateInputSyncronizationMethod;
            StereoMode = ic.StereoMode;

            this[10] = (ushort)ic.ColorSpace;
            this[11] = toWord(ic.ClockPhase);
            this[12] = unchecked((ushort)ic.SOGPickOff);
            this[13] = (ushort)((ic.DCResMode == DCRestoreMode.Manual ? 1 : 0) | (ic.DCPulsePos == DCPulsePos.OnSync ? 2 : 0));
            this[14] = unchecked((ushort)ic.DCResPulseDelay);
            this[15] = unchecked((ushort)ic.DCResPulseWidth);

            this[16] = toWord((int)Math.Round(ic.ContrastMaster * 256));
            this[17] = unchecked((ushort)(short)Math.Round(ic.BrightnessMaster * 256 - 256));
            this[18] = unchecked((ushort)(short)Math.Round(ic.Hue * 100));
            this[19] = toWord((int)Math.Round(ic.Sat * 256));

            this[20] = (ushort)ic.KeyerMode;
            this[21] = ic.KeyColor.R;
            this[22] = ic.KeyColor.G;
            this[23] = ic.KeyColor.B;
            this[24] = ic.KeyerMode == KeyerMode.Color ? ic.KeyColorGain : ic.KeyGain;
            this[25] = ic.KeyClip;
            this[26] = ic.KeyRedWindow;
            this[27] = ic.KeyGreenWindow;
            this[28] = ic.KeyBlueWindow;
            this[29] = toWord((int)Math.Round(ic.VerticalFreq * 100));
        }

        /// <summary>
        /// Takes the raster the hardware measured (a DataIO read of the measurement block) into
        /// the format found by auto-sync and into the raster words. Each direction is taken only
        /// when both its values are non-zero and within 20% of the format's, so a bad measurement
        /// leaves the format alone. Returns true when either direction was taken.
        /// </summary>
        public bool UpdateRasterData(DataIOPacket measurement, InputConfig config)
        {
            if (measurement == null || config == null)
                return false;

            bool updated = false;

            int hFirst = measurement.GetData(MeasuredHFirstActive);
            int hActive = measurement.GetData(MeasuredHActive);
            if (isClose(hFirst, config.HHoldOff) && isClose(hActive, config.HActive))
            {
                config.HHoldOff = hFirst;
                config.HActive = hActive;
                HHoldOff = toWord(hFirst);
                HActive = toWord(hActive);
                updated = true;
            }

            int vFirst = measurement.GetData(MeasuredVFirstActive);
            int vActive = measurement.GetData(MeasuredVActive);
            if (isClose(vFirst, config.VHoldOff) && isClose(vActive, config.VActive))
            {
                config.VHoldOff = vFirst;
                config.VActive = vActive;
                VHoldOff = toWord(vFirst);
                VActive = toWord(vActive);
                updated = true;
            }

            return updated;
        }

        private static bool isClose(int measured, int expected)
        {
            if (measured <= 0 || expected <= 0)
                return false;
            return Math.Abs(measured - expected) / (float)expected < MaxMeasurementDeviation;
        }

        private static ushort toWord(int value)
        {
            return (ushort)Math.Max(0, Math.Min(ushort.MaxValue, value));
        }

        private bool getBit(int word, int bit)
        {
            return (this[word] & (1 << bit)) != 0;
        }

        private void setBit(int word, int bit, bool value)
        {
            if (value)
                this[word] = (ushort)(this[word] | (1 << bit));
            else
                this[word] = (ushort)(this[word] & ~(1 << bit));
        }
    }
}
