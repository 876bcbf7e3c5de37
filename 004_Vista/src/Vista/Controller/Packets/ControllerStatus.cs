/*
 * Gives named read and write access to 16-bit words of a status packet through the base Packet
 * indexer. Words 32–36 and 59–64 each map to one property, and word 64 counts queued UI commands.
 * GetUICueCmd decodes those commands from the word pairs that follow. GetPortStatus reads a word
 * by the port's own number.
 */
using System;
using Vista.HAL;

namespace Vista.Controller.Packets
{
    public class ControllerStatus : Packet
    {
        #region Construction

        public ControllerStatus()
        { }

        public UInt16 JoyX
        {
            get { return this[32]; }
            set { this[32] = value; }
        }

        public UInt16 JoyY
        {
            get { return this[33]; }
            set { this[33] = value; }
        }

        public UInt16 JoyZ
        {
            get { return this[34]; }
            set { this[34] = value; }
        }

        public UInt16 TBar
        {
            get { return this[35]; }
            set { this[35] = value; }
        }

        public UInt16 CfgPromChkSumError
        {
            get { return this[36]; }
            set { this[36] = value; }
        }

        public UInt16 JTagDeviceCount
        {
            get { return this[59]; }
            set { this[59] = value; }
        }

        public UInt16 JTagErrors
        {
            get { return this[60]; }
            set { this[60] = value; }
        }

        public UInt16 I2CProm_TestStat
        {
            get { return this[61]; }
            set { this[61] = value; }
        }

        public UInt16 JTAGProm_TestStat
        {
            get { return this[62]; }
            set { this[62] = value; }
        }

        public UInt16 ExecDiagTest
        {
            get { return this[63]; }
            set { this[63] = value; }
        }

        public UInt16 UIQueCmdCount
        {
            get { return this[64]; }
            set { this[64] = value; }
        }

        public void GetUICueCmd(int index, out byte port, out byte control, out UInt16 val)
        {
            // The queue follows its count (word 64). Each queued UI command takes two words, at
            // 65+2·index and 66+2·index. The high byte of the first word is the port and the low
            // byte is the control.
            UInt16 portctl = this[65 + index * 2];
            UInt16 intValue = this[65 + index * 2 + 1];

            // Example: a first word of 0x0305 gives port 3 and control 5.
            port = (Byte)((portctl >> 8) & 0xff);
            control = (Byte)(portctl & 0xff);
            // Masking with 0xffff leaves the 16-bit word as it is, so val is the second word
            // unchanged.
            val = (UInt16)(intValue & 0xffff);
        }

        public int GetPortStatus(int port)
        {
            // The port number is used directly as the word index, so port 2 reads word 2.
            return this[port];
        }

        #endregion
    }
}
