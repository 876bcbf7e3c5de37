/*
 * Reads temperatures and three pass/fail check bits from a status packet's 16-bit words.
 */
using System;

namespace Vista.SystemManager.Cricket.LE.Packets
{
    [Serializable]
    public class IPStatusPacket : Vista.HAL.Packet
    {
        public short LocalTemp
        {
            // Casting the word to short makes values of 0x8000 and above negative, so 0xFFFF reads
            // as -1.
            get { return (short)this[0]; }
        }

        public short RemoteTemp
        {
            get { return (short)this[1]; }
        }

        /// <summary>
        /// bit 0 low == success.  
        /// </summary>
        public bool ChkI2C
        {
            get { return ((this[2] & 0x01) == 0); }
        }

        /// <summary>
        /// Same convention as ChkI2C: a clear bit 0 gives true.
        /// </summary>
        public bool ChkFB0
        {
            get { return ((this[3] & 0x01) == 0); }
        }


        public bool ChkFB1
        {
            get { return ((this[4] & 0x01) == 0); }
        }
    }
}
