using System;
using System.Linq;

namespace Vista.Controller.Net
{
    public class IPPortStatus
    {
        public const int START = 0x10;  // ethernet packet copied from port 0x10 to 0x17 from Standard UDP Protocol
        public const int LENGTH = 8;    // bytes this status occupies in the UDP packet
        /// <summary>
        /// Port Status values of the hardware panel
        /// </summary>
        public PortStatus Status;
        /// <summary>
        /// Version bits, Control bit, Keylock bit, HWKey bit
        /// </summary>
        public byte KeyCtrlVHWVer;
        /// <summary>
        /// The switch state of the buttons
        /// </summary>
        public ushort SwitchState;
        /// <summary>
        /// The current location of the volume, brightness or red contrast T-Bar in the range
        /// of 0x00 - 0xff inclusive, where 0xff is full volume, brightness or red contrast
        /// </summary>
        public byte TBar;
        /// <summary>
        /// -127 hard left to 127 hard right
        /// </summary>
        public byte JoyX;
        /// <summary>
        /// -127 hard up to 127 hard down
        /// </summary>
        public byte JoyY;
        /// <summary>
        /// -127 hard CW to 127 hard CCW
        /// </summary>
        public byte JoyZ;
        public IPPortStatus(Byte[] data, int portID)
        {
            // Each port's status is an 8-byte slice starting at byte 0x10, so port 2 begins at
            // 0x10 + 16 = 0x20; data must hold at least START + LENGTH * (portID + 1) bytes or
            // this throws.
            int index = IPPortStatus.START + (IPPortStatus.LENGTH * portID);
            this.Status = (PortStatus)(data[index++]);
            this.KeyCtrlVHWVer = data[index++];
            // little endian
            this.SwitchState = data[index++];
            // High byte goes second: bytes 0x34, 0x12 give SwitchState 0x1234.
            this.SwitchState |= (ushort)(data[index++] << 8);
            this.TBar = data[index++];
            this.JoyX = data[index++];
            this.JoyY = data[index++];
            // No post-increment on the last byte, so index ends on the final byte of this port's
            // slice.
            this.JoyZ = data[index];
        }
    }
}
