/*
 * Gives named, typed access to the 16-bit words of a control status packet, each property reading
 * or writing fixed word positions through the StatusPacket indexer. Boolean flags come either from
 * a whole word compared with zero or one, or from single bits of the IC test words, where a clear
 * bit reads as true. The mailbox block, test control word, JTAG error count and expansion packet
 * counters also have setters so the packet can be filled in as well as read; the other properties
 * are read-only.
 */
namespace Vista.HAL.Spider
{
    using System;
    using System.Net;

    [Serializable]
    public class ControlStatusPacket : StatusPacket
    {
        //IC Test Status Masks
        public const ushort ICTEST_IC = 0xEC02;
        public const ushort ICTEST_TEMP = 0xEC01;
        public const ushort ICTEST_COMPLETE = 0x0000;

        public UInt16 FrameIDR
        {
            get
            {
                return this[2];
            }
        }

        public bool Genlocked
        {
            get
            {
                // Any nonzero word counts as true here and for MasterMode, while the
                // expansion-detected flags need exactly 1, so a word of 2 reads as genlocked but
                // not detected.
                if (this[3] == 0)
                    return false;
                else
                    return true;
            }
        }

        public bool MasterMode
        {
            get
            {
                if (this[4] == 0)
                    return false;
                else
                    return true;
            }
        }

        public UInt16 JTagErrors
        {
            get
            {
                return this[5];
            }
            set
            {
                this[5] = value;
            }
        }

        public UInt16 VIHTotal
        {
            get
            {
                // The word is doubled as an int and cast back, which in an unchecked context keeps
                // only the low 16 bits: 0x9000 gives 0x12000, returned as 0x2000.
                return (UInt16)(this[6] * 2);
            }
        }

        public UInt16 ExpansionInLostCount
        {
            get
            {
                return this[7];
            }
        }

        public bool ExpansionInDetected
        {
            get
            {
                if (this[8] == 1)
                    return true;
                else
                    return false;
            }
        }

        public bool ExpansionOutDetected
        {
            get
            {
                if (this[9] == 1)
                    return true;
                else
                    return false;
            }
        }

        public bool ICTEST_Temp_BusReady
        {
            // The IC test flags read words 16 to 18, three per word on bits 0 to 2, and return
            // true when the bit is clear. Example: word 16 of 0x0005 gives BusReady false, MfgID
            // true and ReadWrite false.
            get { return (this[16] & 0x0001) == 0; }
        }

        public bool ICTEST_Temp_MfgID
        {
            get { return (this[16] & 0x0002) == 0; }
        }

        public bool ICTEST_Temp_ReadWrite
        {
            get { return (this[16] & 0x0004) == 0; }
        }

        public bool ICTEST_OneWire_BusReady
        {
            get { return (this[17] & 0x0001) == 0; }
        }

        public bool ICTEST_OneWire_Read
        {
            get { return (this[17] & 0x0002) == 0; }
        }

        public bool ICTEST_OneWire_ReadWrite
        {
            get { return (this[17] & 0x0004) == 0; }
        }


        public bool ICTEST_Prom_BusReady
        {
            get { return (this[18] & 0x0001) == 0; }
        }

        public bool ICTEST_Prom_Read
        {
            get { return (this[18] & 0x0002) == 0; }
        }

        public bool ICTEST_Prom_ReadWrite
        {
            get { return (this[18] & 0x0004) == 0; }
        }

        public UInt16 ICTest_TestControl
        {
            get
            {
                return this[31];
            }
            set
            {
                this[31] = value;
            }
        }

        /// <summary>
        /// Words 32 to 38 form a read-write mailbox block: frame ID, port flags, four IP address
        /// words and license flags.
        /// </summary>
        public UInt16 MailBox_FrameID
        {
            get
            {
                return this[32];
            }
            set
            {
                this[32] = value;
            }
        }

        public UInt16 MailBox_PortFlags
        {
            get
            {
                return this[33];
            }
            set
            {
                this[33] = value;
            }
        }

        public IPAddress MailBox_IPAddress
        {
            get
            {
                // Each address byte sits in its own word and the cast keeps only the low 8 bits,
                // so a word of 0x01C0 becomes 0xC0.
                byte[] ipBytes = new byte[] { (byte)this[34], (byte)this[35], (byte)this[36], (byte)this[37] };
                return new IPAddress(ipBytes);
            }
            set
            {
                // A null value, or an address whose bytes are not four long such as a 16-byte IPv6
                // one, leaves the words unchanged without an error.
                if (value != null)
                {
                    byte[] ipBytes = value.GetAddressBytes();

                    if (ipBytes.Length == 4)
                    {
                        // Byte 0 goes to word 34, keeping the order GetAddressBytes returns.
                        this[34] = ipBytes[0];
                        this[35] = ipBytes[1];
                        this[36] = ipBytes[2];
                        this[37] = ipBytes[3];
                    }
                }
            }
        }

        public UInt16 MailBox_LicenseFlags
        {
            get
            {
                return this[38];
            }
            set
            {
                this[38] = value;
            }
        }

        public UInt16 FramePeriod
        {
            get
            {
                return this[130];

            }
        }

        public UInt16 FrameLockErrorCount
        {
            get
            {
                return this[141];
            }
        }

        public UInt16 RefLockErrorCount
        {
            get
            {
                return this[142];
            }
        }

        public UInt16 ExpansionBadPacketCount
        {
            get
            {
                return this[143];
            }
            set
            {
                // Unlike the frame and reference lock error counts, the three expansion packet
                // counters can be written, for example back to zero.
                this[143] = value;
            }
        }

        public UInt16 ExpansionGoodPacketCount
        {
            get
            {
                return this[144];
            }
            set
            {
                this[144] = value;
            }
        }

        public UInt16 ExpansionPacketCount
        {
            get
            {
                return this[145];
            }
            set
            {
                this[145] = value;
            }
        }
    }
}
