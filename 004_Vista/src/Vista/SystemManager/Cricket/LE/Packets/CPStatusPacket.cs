using System;
using System.Collections.Generic;
using System.Linq;

namespace Vista.SystemManager.Cricket.LE.Packets
{
    [Serializable]
    public class CPStatusPacket : Vista.HAL.Packet
    {
        public int CPLDBuild
        {
            get
            {
                // Word 0 holds the build in its low 4 bits and the revision above it, so 0x0123
                // gives build 3 and revision 0x12.
                return (this[0] & 0x000f);
            }

        }

        public int CPLDRevision
        {
            get
            {
                return ((this[0] >> 4) & 0xff);
            }

        }

        public ushort ZM7308Revision
        {
            // Word 1 uses the same layout as word 0, with the revision above the low 4 build bits.
            get { return (ushort)((this[1] >> 4) & 0xFF); }
        }

        public ushort ZM7308Build
        {
            get { return (ushort)(this[1] & 0x000f); }
        }

        public bool OPBInitialized
        {
            get
            {
                // Only bit 0 is compared, so other bits set in the word do not change the result.
                return (this[2] & 0x0001) == 1;
            }
        }

        public ushort LocalTemp
        {
            get
            {
                return this[3];
            }
        }

        public ushort RemoteTemp
        {
            get
            {
                return this[4];
            }
        }

        public bool RunningFromMainFlash
        {
            get
            {
                // A cleared bit 0 means the board is running from main flash.
                return (this[5] & 0x01) == 0;
            }
        }

        /// <summary>
        /// Indicates whether the protected flash controller is programmed to
        /// prevent writing the flash contents.</br>
        /// true means that writing to the flash is enabled</br>
        /// false means that writing to the flash is prevented.
        /// </summary>
        public bool ProtectedFlashLocked
        {
            get
            {
                return (this[6] & 0x01) == 0;
            }
        }

        public ushort LastFrontPanelPortUpdated
        {
            get
            {
                return this[7];
            }
        }

        public PanelPortStatus Port0Status
        {
            get
            {
                // Each call builds a new view over this packet, and that view reads the packet's
                // data whenever its properties are read.
                return new PanelPortStatus(this, 0);
            }
        }

        public PanelPortStatus Port1Status
        {
            get
            {
                return new PanelPortStatus(this, 1);
            }
        }

        public PanelPortStatus Port2Status
        {
            get
            {
                return new PanelPortStatus(this, 2);
            }
        }

        public ushort AMC6821_5_CommErrors
        {
            get
            {
                // Words 24 to 31 each hold the communication error count of one device.
                return this[24];
            }
        }

        public ushort PROM_CommErrors
        {
            get
            {
                return this[25];
            }
        }

        public ushort PS0_EEPROM_CommErrors
        {
            get
            {
                return this[26];
            }
        }

        public ushort Zm7308_CommErrors
        {
            get
            {
                return this[27];
            }
        }

        public ushort AMC6821_6_CommErrors
        {
            get
            {
                return this[28];
            }
        }

        public ushort PS0_Status_CommErrors
        {
            get
            {
                return this[29];
            }
        }

        public ushort PS1_EEPROM_CommErrors
        {
            get
            {
                return this[30];
            }
        }

        public ushort PS1_Status_CommErrors
        {
            get
            {
                return this[31];
            }
        }

        /// <summary>
        /// The number of iterations of the peripheral test that have ben run.</br>
        /// </summary>
        public ushort CommTestIterations
        {
            get
            {
                return this[32];
            }
        }

        /// <summary>
        /// Indicates whether power supply #0 is present
        /// </summary>
        public bool PowerSupply0Present
        {
            get
            {
                return (this[33] & 0x01) == 1;
            }
        }

        /// <summary>
        /// The current output voltage of power supply #0
        /// </summary>
        public float PowerSupply0Voltage
        {
            get
            {
                // Voltage is sent in thousandths, so a raw 12000 gives 12.0.
                return this[34] / 1000f;
            }
        }

        /// <summary>
        /// Current (amps) available from power supply #0.</br>
        /// The available current is calculated by dividing the</br>
        /// power supply output power rating by the current</br>
        /// output voltage.</br>
        /// This value is limited to the peak output current rating of</br>
        /// to power supply.
        /// </summary>
        public float PowerSupply0Current
        {
            get
            {
                // Current uses the same thousandths scaling, so a raw 5500 gives 5.5 amps.
                return this[35] / 1000f;
            }
        }

        /// <summary>
        /// Indicates whether power supply #1 is present
        /// </summary>
        public bool PowerSupply1Present
        {
            get
            {
                return (this[36] & 0x01) == 1;
            }
        }

        /// <summary>
        /// The current output voltage of power supply #1
        /// </summary>
        public float PowerSupply1Voltage
        {
            get
            {
                return this[37] / 1000f;
            }
        }

        /// <summary>
        /// Current (amps) available from power supply #1.</br>
        /// The available current is calculated by dividing the</br>
        /// power supply output power rating by the current</br>
        /// output voltage.</br>
        /// This value is limited to the peak output current rating of</br>
        /// to power supply.
        /// </summary>
        public float PowerSupply1Current
        {
            get
            {
                return this[38] / 1000f;
            }
        }

        /// <summary>
        /// Indicates whether the LVDS clock source is stable.
        /// </summary>
        public bool LVDS_PLLs_Locked
        {
            get
            {
                return (this[40] & 0x01) == 1;
            }
        }

        /// <summary>
        /// Indicates that teh LVDS receiver has trained 
        /// </summary>
        public bool LVDS_RX_Trained
        {
            get
            {
                return (this[41] & 0x01) == 1;
            }
        }

        /// <summary>
        /// An array of LVDS link error counters.</br>
        /// Each element represents a independent link.
        /// </summary>
        public int[] LVDS_Link_Errors
        {
            get
            {
                // Twenty link counters sit in words 42 to 61, ending just before LVDS_Tests_Run at
                // word 62.
                int[] linkErrors = new int [20];
                for(int i = 0; i < 20; i++)
                {
                    linkErrors[i] = this[42 + i];
                }

                return linkErrors;

            }
        }

        public ushort LVDS_Tests_Run
        {
            get
            {
                return this[62];
            }
        }

        public ushort CmdQueueRevision
        {
            get
            {
                return this[72];
            }
        }

        public ushort CmdQueueLength
        {
            get
            {
                return this[73];
            }
        }

        public ushort[] CmdQueue
        {
            get
            {
                // The length is taken from word 73 as reported, and zero gives an empty array.
                int Length = CmdQueueLength;

                ushort[] cmds = new ushort[Length];

                for (int i = 0; i < Length; i++)
                {
                    // Queue words start at word 74, right after the length word.
                    cmds[i] = this[74 + i];
                }

                return cmds;
            }
        }

        public List<UICueCmd> GetCmdQueue()
        {
            // Each entry here decodes four bytes of its own from the UICueCmd start offset, unlike
            // CmdQueue, which reads one word per entry.
            int Length = CmdQueueLength;

            List<UICueCmd> cmds = new List<UICueCmd>(Length);

            for (int i = 0; i < Length; i++)
            {
                cmds.Add(new UICueCmd(this, i));
            }

            return cmds;
        }


    

        public byte GetDataByte(int offset)
        {
            // Offset counts from the start of the data area, which begins 8 bytes into Raw.
            return Raw[8 + offset];
        }
    }

    /// <summary>
    /// Read-only view of one front-panel port inside a CPStatusPacket, where each port owns an
    /// 8-byte block in the data area.
    /// </summary>
    public class PanelPortStatus
    {
        CPStatusPacket pkt;
        int parserStartByte;

        public int PortIndex { get; private set; }

        public FrontPanelModule Type
        {
            get
            {
                byte data = pkt.GetDataByte(parserStartByte);
                return (FrontPanelModule)data;
            }
        }

        public int KeyControllerRev
        {
            get
            {
                return pkt.GetDataByte(parserStartByte + 1);
            }
        }

        public ushort SwitchPressFlags
        {
            get
            {
                // Halving the byte offset gives the port's first word, and the flags are two words
                // further on. Port 1 starts at byte 24, which is word 12, so its flags sit in word
                // 14.
                int offset = ((parserStartByte / 2) + 2);
                return pkt[offset];
            }
        }

        public ushort CalibrationStatus
        {
            get
            {
                // Calibration status lives in a separate table with one word per port from word
                // 20, not in the port's own block.
                return pkt[20 + PortIndex];
            }
        }

        public PanelPortStatus(CPStatusPacket pkt, int portIndex)
        {
            // Port blocks start at data byte 16 and are 8 bytes apart, so port 2 starts at byte
            // 32.
            parserStartByte = (16 + (8 * portIndex));
            this.pkt = pkt;
            PortIndex = portIndex;
        }
    }

    ///<summary>
    /// Encapsulation of a ui cue command sent from the Cricket Control panel.</br>
    /// The the CPLD will decode the switch messages from the Key Controller then</br>
    /// initiate a LocalBus transaction to the Control Panel to issue the UI Cue Command.</br>
    /// 
    ///</summary>
    public class UICueCmd
    {
        /// <summary>
        /// Queue entries start at data byte 148, four bytes each: port, control, then the value
        /// with its high byte first.
        /// </summary>
        const int startByte = 148;
        const int length = 4;

        public byte PortID;
        public byte ControlID;
        public ushort ControlValue;

        public bool IsPressed
        {
            get
            {
                // Bit 8 of the value, the low bit of its high byte, marks a press.
                return (ControlValue & 0x100) > 0;
            }
        }

        public UICueCmd(CPStatusPacket pkt, int msgQueueIndex)
        {
            // Entry 2 starts at byte 148 + 8 = 156.
            int byteOffset = startByte + (length * msgQueueIndex);

            PortID = pkt.GetDataByte(byteOffset++);
            ControlID = pkt.GetDataByte(byteOffset++);
            byte hi = pkt.GetDataByte(byteOffset++);
            byte lo = pkt.GetDataByte(byteOffset++);
            // The value is big-endian in the packet, so hi 0x01 and lo 0x05 give 0x0105, which
            // counts as pressed.
            ControlValue = (ushort)((lo) | (hi << 8));
        }
    }
}
