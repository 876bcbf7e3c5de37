/*
 * Gives names to the fixed header words of a data I/O packet and reads or writes its payload. The
 * first six 16-bit words hold the write flag, read flag, location, row address, start column and
 * word count. Payload words begin at index DATASTART. The byte methods assume word i sits at byte
 * 8 + 2*i of Raw, so the first payload byte is at offset 20.
 */
using System;

namespace Vista.HAL
{
    [Serializable]
    public class DataIOPacket : Packet
    {
        /// <summary>
        /// Word index where the payload starts, just after the six header words.
        /// </summary>
        protected const int DATASTART = 6;
        public const int MAXDATASIZE = 246;

        public DataIOWriteFlag WriteFlag
        {
            get { return (DataIOWriteFlag)this[0]; }
            set { this[0] = (ushort)value; }
        }

        public DataIOReadFlag ReadFlag
        {
            get { return (DataIOReadFlag)this[1]; }
            set { this[1] = (ushort)value; }
        }

        public ushort Location
        {
            get { return this[2]; }
            set { this[2] = value; }
        }

        public ushort RowAddr
        {
            get { return this[3]; }
            set { this[3] = value; }
        }

        public ushort StartColAddr
        {
            get { return this[4]; }
            set { this[4] = value; }
        }

        public ushort NumOfWords
        {
            get { return this[5]; }
            set { this[5] = value; }
        }

        public DataIOPacket() 
            : base() { }

        /// <summary>
        /// dataIndex counts from the payload, so dataIndex 0 is packet word 6.
        /// </summary>
        public void SetData(int dataIndex, ushort val)
        {
            this[dataIndex + DATASTART] = val;
        }

        public ushort GetData(int dataIndex)
        {
            return this[dataIndex + DATASTART];
        }

        /// <summary>
        /// Copies everything from byte 20 to the end of Raw, whatever the current NumOfWords says.
        /// </summary>
        public byte[] GetDataBytes()
        { 
            int start = 8 + (DATASTART * 2);
            int length = Raw.Length - start;
            byte[] buffer = new byte[length];
            Array.Copy(Raw, start, buffer, 0, length);
            return buffer;
        }

        /// <summary>
        /// startIndex counts payload words, and length counts bytes. For example, startIndex 2 with
        /// length 4 copies Raw bytes 24 to 27.
        /// </summary>
        public byte[] GetDataBytes(int startIndex, int length)
        {
            int start = ((DATASTART + startIndex) * 2) + 8;
            byte[] buffer = new byte[length];
            Array.Copy(Raw, start, buffer, 0, length);
            return buffer;
        }

        /// <summary>
        /// startIndex is an offset into the source buffer. The bytes always land at the first
        /// payload byte (offset 20) of Raw.
        /// </summary>
        public void SetDataBytes(byte[] buffer, int startIndex, int length)
        {
            int start = ((DATASTART * 2) + 8);
            Array.Copy(buffer, startIndex, Raw, start, length);
        }
    }
}
