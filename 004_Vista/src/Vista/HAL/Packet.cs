using System;
using System.Text;
using System.Xml.Serialization;
using Vista.Runtime.Serialization;

namespace Vista.HAL
{
    /// <summary>
    /// A holding data structure for packets used in HAL.
    /// Includes the transmit and receive packets, along with
    /// additional FB configuration and calibration packets
    /// </summary>
    [Serializable]
    public class Packet
    {
        /// <summary>
        /// Standard CPLD header length.
        /// All CPLDs use the same header bytes to define
        /// the destination and packet type.
        /// </summary>
        public const int HEADERBYTES = 8;

        /// <summary>
        /// DataBytes available for use in a packet
        /// </summary>
        /// <remarks>
        /// A Packet consists of 512 bytes of which 
        /// 8 are reserved for header bytes, 2 for the 
        /// mailbox return. Leaving 502 for data transfers.
        /// Includes source encoding bytes
        /// </remarks>
        public const int DataBytes = 502;

        /// <summary>
        /// Number of available 16 bit data words
        /// in a packet.
        /// </summary>
        public const int DataWords = DataBytes / 2;

        /// <summary>
        /// Byte View of the Packet.
        /// </summary>
        /// <remarks>
        /// Used in raw serial port communications
        /// </remarks>
        [RegularXmlSerializable(false)]
        public byte[] Raw = new byte[512];

        /// <summary>
        /// A packet identifier.
        /// </summary>
        /// <remarks>
        /// Used to associate packets with data frames in a video signal.
        /// </remarks>
        [RegularXmlSerializable(false)]
        public byte FrameID
        {
            get
            {
                return Raw[0];
            }
            set
            {
                Raw[0] = value;
            }
        }

        /// <summary>
        /// The Logical port ID of what port on a FPGA the packet should be sent to.
        /// </summary>
        [RegularXmlSerializable(false)]
        public byte PortID
        {
            get
            {
                return Raw[1];
            }
            set
            {
                Raw[1] = value;
            }
        }

        /// <summary>
        /// The packet type.
        /// </summary>
        [RegularXmlSerializable(false)]
        public PacketType Type
        {
            get
            {
                // The cast does not check the value, so a byte with no matching PacketType member
                // still comes back as that number; RawType reads the same byte without the cast.
                return (PacketType)Raw[2];
            }
            set
            {
                Raw[2] = (byte)value;
            }
        }

        [RegularXmlSerializable(false)]
        public byte RawType
        {
            get
            {
                return Raw[2];
            }
            set
            {
                Raw[2] = value;
            }
        }

        /// <summary>
        /// The packet direction(0 - Read, 1 - Write)
        /// </summary>
        /// <remarks>
        /// The CPLD has only two logical directions.
        /// (0 - Read, 1 - Write) != True/False
        /// </remarks>
        [RegularXmlSerializable(false)]
        public bool Write
        {
            get
            {
                // Any value other than exactly 1, including 2 or 0xFF, reads as false.
                return Raw[3] == 1;
            }
            set
            {
                // Only 0 or 1 is ever stored, which keeps the byte within the two directions the
                // CPLD accepts.
                if (value)
                    Raw[3] = 1;
                else
                    Raw[3] = 0;
            }
        }

        /// <summary>
        /// The amount of data in the packet sent to the CPLD.
        /// </summary>
        /// <remarks>
        /// All packets contain the same number of bytes.
        /// This value is PacketSize - HeaderSize + 1 encoded.
        /// </remarks>
        [RegularXmlSerializable(false)]
        public byte Size
        {
            get
            {
                return Raw[4];
            }
            set
            {
                Raw[4] = value;
            }
        }

        /// <summary>
        /// The first 8 bit value sent to the CPLD
        /// </summary>
        [RegularXmlSerializable(false)]
        public byte Value1
        {
            get
            {
                return Raw[5];
            }
            set
            {
                Raw[5] = value;
            }
        }

        /// <summary>
        /// The first key byte
        /// </summary>
        [RegularXmlSerializable(false)]
        public byte Key0
        {
            get
            {
                return Raw[6];
            }
            set
            {
                Raw[6] = value;
            }
        }

        /// <summary>
        /// The second key byte
        /// </summary>
        [RegularXmlSerializable(false)]
        public byte Key1
        {
            get
            {
                return Raw[7];
            }
            set
            {
                Raw[7] = value;
            }
        }

        /// <summary>
        /// A writable indexer for accessing elements in a packet.
        /// </summary>
        /// <param name="index">
        /// A zero based index. Excludes header elements.
        /// Accesses the first two bytes in the packet as a word.
        /// for word access[x], element[x][15..8] = byte[x + 9]
        /// and element[x][7..0] = byte[x + 8]
        /// </param>
        /// <returns></returns>
        [RegularXmlSerializable(false)]
        public virtual ushort this[int index]
        {
            get
            {
                // Word x is little-endian at bytes 8+2x (low) and 9+2x (high); word 0 with
                // Raw[8]=0x34 and Raw[9]=0x12 reads 0x1234. Indexes 0 to 251 fit in the 512-byte
                // array, and 252 or above, or any negative index, throws IndexOutOfRangeException.
                return (ushort)(Raw[(index * 2) + 8] + (Raw[(index * 2) + 9] << 8));
            }
            set 
            {
                // The low byte goes first, so setting word 3 to 0x0102 stores 0x02 at Raw[14] and
                // 0x01 at Raw[15].
                Raw[(index * 2) + 8] = (byte)(value & 0xFF);
                Raw[(index * 2) + 9] = (byte)(value >> 8);
            }
        }

        public Packet()
        {
        }

        /// <summary>
        /// Writes the bytes of the packet as hexadecimal strings, one per line.
        /// </summary>
        /// <returns>A string of hexadecimal bytes.</returns>
        public string WriteRawBytesToHexString()
        {
            StringBuilder sb = new StringBuilder();

            // All 512 raw bytes are written, header included, with two uppercase hex digits and
            // CRLF per byte.
            foreach (byte element in Raw)
            {
                sb.AppendFormat("{0:X2}\r\n", element);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes the data words of the packet as decimal strings, one per line.
        /// </summary>
        /// <returns>A string containing indexed decimal values separated by line breaks.</returns>
        public string WriteDataWordsToDecimalString()
        {
            StringBuilder sb = new StringBuilder();

            // Only the DataWords words (0 to 250) are listed, so the last two bytes of Raw are not
            // shown here.
            for (int index = 0; index < Packet.DataWords; index++)
            {
                // Each line is a zero-padded three-digit index, then the word as unsigned decimal,
                // for example "007: 4660".
                sb.AppendFormat("{0:D3}: {1}\r\n", index, this[index]);
            }

            return sb.ToString();
        }
    }
}
