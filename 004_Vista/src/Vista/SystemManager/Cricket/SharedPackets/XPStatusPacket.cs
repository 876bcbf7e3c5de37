/*
 * Decodes a status packet by reading indexed words, without setting any of them. Words 0 and 1
 * split into a revision from bits 4–11 and a 4-bit build; for example, 0x123 gives revision 0x12
 * and build 3. Words 2 and 3 are cast to signed temperatures. In words 5 and 6 a clear bit 0 reads
 * as true.
 */
using System;
using Vista.HAL;

namespace Vista.SystemManager.Cricket.SharedPackets
{
    [Serializable()]
    public class XPStatusPacket : Packet
    {
        public ushort CPLDRevision
        {
            get { return (ushort)((this[0 + 0] >> 4) & 0xFF); }
        }
        public ushort CPLDBuild
        {
            get { return (ushort)(this[0 + 0] & 0x0F); }
        }

        public ushort ZM7308Revision
        {
            get { return (ushort)((this[0 + 1] >> 4) & 0xFF); }
        }
        public ushort ZM7308Build
        {
            get { return (ushort)(this[0 + 1] & 0x0F); }
        }

        public short LocalTemp
        {
            get { return (Int16)this[0 + 2]; }
        }
        public short RemoteTemp
        {
            get { return (Int16)this[0 + 3]; }
        }

        [Flags]
        public enum I2CErrorStatus
        {
            OK = 0,
            AMC6821 = 1,
            EEPROM = 2,
            ZM7308 = 4
        }

        public I2CErrorStatus ChkI2C
        {
            // Masking with 0x07 keeps only the three defined flags, so higher bits in word 4 never
            // appear as undefined enum values.
            get { return (I2CErrorStatus)(this[0 + 4] & 0x07); }
        }

        public Boolean RunningFromMainFlash
        {
            get { return (this[0 + 5] & 0x01) == 0; }
        }

        public Boolean ProtectedFlashLocked
        {
            get { return (this[0 + 6] & 0x01) == 0; }
        }
    }
}
