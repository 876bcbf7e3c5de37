using System;


namespace Vista.HAL.Cricket
{
    /// <summary>
    /// DDR Burn and Burn2 Packet
    /// </summary>
    [Serializable]
    public class ProgramPacket : DataIOPacket
    {
        /// <summary>
        /// 32-bit address composite of RowAddress and</br>
        /// StartColAddress.</br>
        /// </summary>
        public int StartAddress
        {
            // Row address fills the upper 16 bits and column address the lower 16, so row 0x0012
            // with column 0x0034 gives 0x00120034.
            get { return StartColAddr | (RowAddr << 16); }
            set {
                StartColAddr = (ushort)(value);
                RowAddr = (ushort)(value >> 16);
            }
        }
    }
}
