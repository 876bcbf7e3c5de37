using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Vista.HAL;

namespace Vista.SystemManager.Cricket.LE
{
    /// <summary>
    /// Provides helper methods to read and write systems data from a slot
    /// </summary>
    public class CricketSlotInfo
    {
        #region Constants

        /// <summary>
        /// Header for beginning of block within the slot information data
        /// </summary>
        private const ushort DataKey0 = 0x1234;

        /// <summary>
        /// Trailer for end of block within the slot information data
        /// </summary>
        private const ushort DataKey1 = 0xABCD;

        /// <summary>
        /// The number of words allocated for storage of slot info
        /// </summary>
        public const int NumberOfWords = 20;

        #endregion

        /// <summary>
        /// Packet containing all slot information
        /// </summary>
        private readonly DataIOPacket packet;

        #region Public "Properties" (Accessors/Setters)

        /// <summary>
        /// Underlying data packet
        /// </summary>
        public DataIOPacket Packet
        {
            get
            {
                return packet;
            }
        }

        /// <summary>
        /// Flag indicating if data stored in the supplied packet are valid
        /// </summary>
        public bool IsDataValid
        {
            // Data counts as valid only when word 0 holds DataKey0 and word 1 holds DataKey1, in
            // that order.
            get
            {
                ushort w0 = packet.GetData(0);
                ushort w1 = packet.GetData(1);

                if (w0 == DataKey0 && w1 == DataKey1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value == true)
                {
                    packet.SetData(0, DataKey0);
                    packet.SetData(1, DataKey1);
                }
                else
                {
                    packet.SetData(0, 0);
                    packet.SetData(1, 0);
                }
            }
        }

        /// <summary>
        /// Hardware serial number, as programmed into the FPGA
        /// </summary>
        public string SerialNumber
        {
            get
            {
                // Words 2 to 11 hold the serial number, packed two characters per word, so it
                // holds at most 20 characters.
                return readString(packet, 2, 10);
            }
            set
            {
                writeString(packet, value, 2, 10);
            }
        }

        /// <summary>
        /// Hardware revision string (version, dash, revision)
        /// </summary>
        public string HardwareRevision
        {
            get
            {
                // Words 12 to 16 hold the revision, so it holds at most 10 characters. Words 17 to
                // 19 of the 20-word block are not used here.
                return readString(packet, 12, 5);
            }
            set
            {
                writeString(packet, value, 12, 5);
            }
        }

        #endregion

        /// <summary>
        /// Constructs default object
        /// </summary>
        public CricketSlotInfo()
        {
            this.packet = new DataIOPacket();
            // A new packet is stamped with the validity keys so that string fields written
            // afterwards can be read back.
            this.IsDataValid = true;
        }

        /// <summary>
        /// Constructs a new object wrapped around the supplied slot info byte array
        /// </summary>
        /// <param name="packet">packet to wrap around</param>
        public CricketSlotInfo(DataIOPacket packet)
        {
            // The packet is wrapped as given and its keys are not written; whether it reads as
            // valid depends on the data it already holds.
            this.packet = packet;
        }

        /// <summary>
        /// Creates a transposition list of the minimum revision level per hardware version to support HDCP.
        /// </summary>
        /// <param name="slotID">Slot number</param>
        /// <returns>SordtedList containing hardware version paired with the minimum revision level for that version</returns>
        private static SortedList<int, char> getMinimumHdcpRevisionLevels(int slotID)
        {
            SortedList<int, char> list = new SortedList<int, char>();

            // Slots below 8 use one set of minimum revision letters and all other slots use a
            // second set, which also lists hardware version 6.
            if (slotID < 8)
            {
                // These versions of hardware are capable of supporting HDCP for certain revisions
                list.Add(2, 'I');
                list.Add(3, 'F');
                list.Add(4, 'F');
                list.Add(5, 'C');
            }
            else
            {
                list.Add(2, 'H');
                list.Add(3, 'F');
                list.Add(4, 'F');
                list.Add(5, 'B');
                list.Add(6, 'B');
            }

            return list;
        }

        /// <summary>
        /// Parses the HardwareRevision string into an integer hardware version and a string revision.
        /// </summary>
        /// <param name="hardwareRevision">Input string</param>
        /// <param name="hardware">Parsed hardware version</param>
        /// <param name="revision">Parsed revision string</param>
        /// <returns>TRUE if parsing succeeded, FALSE otherwise</returns>
        public static bool TryParseHardwareRevision(string hardwareRevision, out int hardware, out string revision)
        {
            hardware = -1;
            revision = String.Empty;

            if (String.IsNullOrEmpty(hardwareRevision))
            {
                return false;
            }

            // Explode the string
            int i = 0;

            string rawVersion = String.Empty;

            // Leading digits form the version. Letters that follow form the revision, and scanning
            // stops at the first non-letter, so "3-F" fails to parse while "3F-x" gives 3 and "F".
            for (; i < hardwareRevision.Length; i++)
            {
                char c = hardwareRevision[i];
                if (!Char.IsNumber(c))
                {
                    break;
                }

                rawVersion += c;
            }

            revision = String.Empty;

            for (; i < hardwareRevision.Length; i++)
            {
                char c = hardwareRevision[i];
                if (!Char.IsLetter(c))
                {
                    break;
                }

                revision += c;
            }

            if (String.IsNullOrEmpty(rawVersion) || String.IsNullOrEmpty(revision))
            {
                return false;
            }

            // A digit run too long for an int makes this parse fail, so the method returns false.
            if (!int.TryParse(rawVersion, out hardware))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether the hardware supports HDCP by examining the hardware revision string
        /// </summary>
        /// <param name="slotID">Slot number</param>
        /// <param name="hardwareRevision">Input string</param>
        /// <returns>TRUE if supports HDCP, FALSE otherwise</returns>
        public static bool IsHardwareRevisionHdcpCapable(int slotID, string hardwareRevision)
        {
            int hardware;
            string revision;
            if (!TryParseHardwareRevision(hardwareRevision, out hardware, out revision))
            {
                return false;
            }

            SortedList<int, char> minRevLevels = getMinimumHdcpRevisionLevels(slotID);
            if (minRevLevels == null)
            {
                return false;
            }

            if (minRevLevels.ContainsKey(hardware))
            {
                // A revision of two or more letters counts as later than any single-letter minimum
                // and is treated as capable.
                if (revision.Length > 1)
                {
                    return true;
                }
                else
                {
                    // For two sets of letters, you can simply compare characters -
                    // you know letter A was revised to board B and so forth,
                    // so we don't need to worry about "things between A and B"
                    return Char.ToUpper(revision[0]) >= minRevLevels[hardware];
                }
            }
            else if (hardware > minRevLevels.Keys.Max())
            {
                // These versions of hardware are further along than expected - they support HDCP
                return true;
            }
            else
            {
                // These versions of hardware are earlier than expected - they detected that this hardware can not support HDCP
                return false;
            }
        }

        /// <summary>
        /// Determines whether the specified slot (based upon its slotID and hardwareVersion) and determines the minimum clean revision level for HDCP.
        /// </summary>
        /// <param name="slotID">Slot number</param>
        /// <param name="hardwareVersion">Hardware version</param>
        /// <param name="hardwareCanSupportHdcp">OUTPUT hardwareCanSupportHdcp</param>
        /// <param name="minRevLevel">OUTPUT minRevLevel</param>
        public static void GetMinimumSupportedRevisionForHdcp(int slotID, int hardwareVersion, out bool hardwareCanSupportHdcp, out string minRevLevel)
        {
            hardwareCanSupportHdcp = false;
            minRevLevel             = String.Empty;

            SortedList<int, char> minRevLevels = getMinimumHdcpRevisionLevels(slotID);
            if (minRevLevels == null)
            {
                return;
            }

            // Versions below the lowest key are not capable. A version above the highest key is
            // further along than expected and is capable at any revision.
            if (hardwareVersion < minRevLevels.Keys.Min())
            {
                // This board is not of capable hardware types
                hardwareCanSupportHdcp  = false;
                return;
            }

            hardwareCanSupportHdcp = true;
            char level;
            if (minRevLevels.TryGetValue(hardwareVersion, out level))
            {
                minRevLevel        = level.ToString();
            }
        }

        #region Data Storage and Access

        /// <summary>
        /// Reads the string contents from the specified packet at the specified offset, up to the specified length
        /// </summary>
        /// <param name="pkt">pkt</param>
        /// <param name="startWord">startWord</param>
        /// <param name="maxWords">maxWords</param>
        /// <returns>string</returns>
        protected  string readString(DataIOPacket pkt, int startWord, int maxWords)
        {
            // If the key words are not present, every string field reads as empty regardless of
            // what the packet holds.
            if (!IsDataValid)
            {
                return String.Empty;
            }

            StringBuilder bldr = new StringBuilder();

            for (int i = 0; i < maxWords; i++)
            {
                // Each word carries two characters, high byte first. A zero byte ends the string,
                // so an odd-length string is ended by the zero low byte written in its last word.
                ushort c = pkt.GetData(startWord + i);

                // Only the low 8 bits of each character survive a round trip, because writeString
                // shifts the whole char into the high byte.
                char c0 = (char)((c >> 8) & 0xFF);
                if (c0 == 0)
                {
                    break;
                }

                bldr.Append(c0);

                char c1 = (char)(c & 0xFF);
                if (c1 == 0)
                {
                    break;
                }

                bldr.Append(c1);
            }

            return bldr.ToString();
        }

        /// <summary>
        /// Writes the specified string to the specified offset in the supplied packet
        /// </summary>
        /// <param name="pkt">pkt</param>
        /// <param name="value">value</param>
        /// <param name="startWord">startWord</param>
        /// <param name="maxWords">maxWords</param>
        protected  void writeString(DataIOPacket pkt, string value, int startWord, int maxWords)
        {
            // Ensure proper inputs
            if (value == null)
            {
                value = String.Empty;
            }

            // The limit is two characters per word, so 10 words allow 20 characters. A longer
            // string throws before anything is written.
            if (value.Length > (maxWords * 2))
            {
                throw new ArgumentOutOfRangeException("value", "Supplied string was longer than the allowed number of characters");
            }

            // Make sure the string is a fixed length
            int pos = 0;

            // All maxWords words are always written, and unused words are zeroed, so a shorter
            // value leaves none of the previous contents behind.
            for (int i = 0; i < maxWords; i++)
            {
                ushort word = 0;

                if (pos < value.Length)
                {
                    word |= (ushort)(value[pos++] << 8);
                }

                if (pos < value.Length)
                {
                    word |= value[pos++];
                }

                pkt.SetData(startWord + i, word);
            }
        }

        #endregion
    }
}
