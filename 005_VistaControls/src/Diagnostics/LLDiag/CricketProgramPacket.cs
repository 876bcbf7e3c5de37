/*
 * Reads and writes packet slots as typed properties: slot 0 holds the write operation, and a
 * 32-bit start address is split between two 16-bit fields.
 */
#region Using Directives

using System.Windows.Forms;
using Janus.Windows.GridEX;
using FenvoRix;
using Vista.HAL;

#endregion

namespace Vista.Controls.Diagnostics.LLDiag
{
    public class CricketProgramPacket : DataIOPacket
    {
        public WriteOperation WriteOperation
        {
            get
            {
                return (WriteOperation)this[0];
            }

            set
            {
                this[0] = (ushort)value;
            }
        }

        public int StartAddress
        {
            get
            {
                // Shift binds tighter than OR, so the row is placed in the upper 16 bits: column
                // 0x0010 and row 0x0003 give 0x00030010.
                return StartColAddr | RowAddr << 16;
            }

            set
            {
                // The ushort casts keep only the low 16 bits of each part.
                StartColAddr = (ushort)value;
                RowAddr = (ushort)(value >> 16);
            }
        }        
    }
}
