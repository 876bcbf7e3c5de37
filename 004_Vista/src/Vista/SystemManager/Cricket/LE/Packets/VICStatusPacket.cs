/*
 * Exposes a received VIC status packet as named read-only values. Each property reads one indexed
 * value from the base Packet and returns it raw, or, for a few, masks or shifts it. Indices 0–10
 * hold four device communication error counts, a test iteration count and DVI input measurements.
 * Indices 21, 24 and 25 carry flags in bit 0, 26–45 hold twenty per-link LVDS error counts, 46–47
 * hold two temperatures, and 48–49 hold the last pixel's colour bytes. All members are getters;
 * nothing here writes the packet.
 */
using System;
using Vista.HAL;
using Vista.Diagnostics;

namespace Vista.SystemManager.Cricket.LE.Packets
{
    [Serializable]
    public class VICStatusPacket : Packet
    {
        #region Properties

        /// <summary>
        /// The four communication error counts at indices 0 to 3 are returned as the raw values
        /// stored in the packet.
        /// </summary>
        public UInt16 AMC6821_CommErr
        {
            get { return this[0]; }
        }
        public UInt16 DVI_RX_CommErr
        {
            get { return this[1]; }
        }
        public UInt16 GS4910_CommErr
        {
            get { return this[2]; }
        }
        public UInt16 EL4511_CommErr
        {
            get { return this[3]; }
        }

        public UInt16 CommTestIterations
        {
            get { return this[4]; }
        }

        public UInt16 DVI_InHActiveMeas
        {
            get { return this[5]; }
        }
        public UInt16 DVI_InVActiveMeas
        {
            get { return this[6]; }
        }
        public UInt16 DVI_InFrameCounter
        {
            get { return this[7]; }
        }
        public UInt16 DVI_InTPDataErrorsBlue
        {
            get { return this[8]; }
        }
        public UInt16 DVI_InTPDataErrorsGreen
        {
            get { return this[9]; }
        }
        public UInt16 DVI_InTPDataErrorsRed
        {
            get { return this[10]; }
        }

        /// <summary>
        /// Only bit 0 of index 21 is tested, so higher bits are ignored: 0x0002 reads as false and
        /// 0x0003 as true.
        /// </summary>
        public bool FrameLocked
        {
            get { return (this[21] & 0x01) > 0; }
        }

        public bool LVDSPLLLocked
        {
            get { return (this[24] & 0x01) > 0; }
        }
        public bool LVDSRXTrained
        {
            get { return (this[25] & 0x01) > 0; }
        }
        /// <summary>
        /// Link n of the twenty LVDS error counts is stored at index 26 + n, so link 7 is index 33
        /// and link 19 is index 45.
        /// </summary>
        public UInt16 LVDSErrorLink0
        {
            get { return this[26]; }
        }
        public UInt16 LVDSErrorLink1
        {
            get { return this[27]; }
        }
        public UInt16 LVDSErrorLink2
        {
            get { return this[28]; }
        }
        public UInt16 LVDSErrorLink3
        {
            get { return this[29]; }
        }
        public UInt16 LVDSErrorLink4
        {
            get { return this[30]; }
        }
        public UInt16 LVDSErrorLink5
        {
            get { return this[31]; }
        }
        public UInt16 LVDSErrorLink6
        {
            get { return this[32]; }
        }
        public UInt16 LVDSErrorLink7
        {
            get { return this[33]; }
        }
        public UInt16 LVDSErrorLink8
        {
            get { return this[34]; }
        }
        public UInt16 LVDSErrorLink9
        {
            get { return this[35]; }
        }
        public UInt16 LVDSErrorLink10
        {
            get { return this[36]; }
        }
        public UInt16 LVDSErrorLink11
        {
            get { return this[37]; }
        }
        public UInt16 LVDSErrorLink12
        {
            get { return this[38]; }
        }
        public UInt16 LVDSErrorLink13
        {
            get { return this[39]; }
        }
        public UInt16 LVDSErrorLink14
        {
            get { return this[40]; }
        }
        public UInt16 LVDSErrorLink15
        {
            get { return this[41]; }
        }
        public UInt16 LVDSErrorLink16
        {
            get { return this[42]; }
        }
        public UInt16 LVDSErrorLink17
        {
            get { return this[43]; }
        }
        public UInt16 LVDSErrorLink18
        {
            get { return this[44]; }
        }
        public UInt16 LVDSErrorLink19
        {
            get { return this[45]; }
        }

        /// <summary>
        /// Both temperatures are passed through unscaled, with no unit conversion applied here.
        /// </summary>
        public UInt16 LocalTemp
        {
            get { return this[46]; }
        }
        public UInt16 RemoteTemp
        {
            get { return this[47]; }
        }

        /// <summary>
        /// Green and blue share index 48, with green in the high byte and blue in the low byte, so
        /// 0x12AB gives G = 0x12 and B = 0xAB.
        /// </summary>
        public byte LastPixelG
        {
            get { return (byte)(this[48] >> 8); }
        }
        public byte LastPixelB
        {
            get { return (byte)(this[48] & 0xFF); }
        }
        /// <summary>
        /// Red uses only the low byte of index 49; the mask discards the high byte.
        /// </summary>
        public byte LastPixelR
        {
            get { return (byte)(this[49] & 0xFF); }
        }
        #endregion
    }
}
