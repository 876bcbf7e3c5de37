/*
 * Decodes a status Packet of 16-bit words into typed read-only values. Most properties read one
 * word, test bit 0 or scale by 1000. PanelPortStatus and UICueCmd read per-port fields and queued
 * UI commands out of the same packet, addressing bytes through GetDataByte, which counts from byte
 * 8 of Raw. Properties hold no cache, so each read reflects the packet's contents at that moment.
 */
using System;
using System.Collections.Generic;
using Vista.HAL;

namespace Vista.SystemManager.Cricket.SharedPackets
{
	[Serializable]
	public class CPStatusPacket : Packet
	{
		#region Properties

		public int CPLDBuild
		{
			// Word 0 splits into the build in bits 0-3 and the revision in bits 4-11; 0x0123 gives
			// build 3 and revision 0x12.
			get { return this[0] & 0x0F; }
		}
		
		public int CPLDRevision
		{
			get { return ((this[0] >> 4) & 0xFF); }
		}

		public int ZM7308Revision
		{
			get { return this[1]; }
		}

		public bool OPBInitialized
		{
			get { return ((this[2] & 0x01) == 0x01); }
		}

		public ushort LocalTemp
		{
			get { return this[3]; }
		}

		public ushort RemoteTemp
		{
			get { return this[4]; }
		}

		public bool RunningFromMainFlash
		{
			// Inverted sense: a clear bit 0 means true, here and in ProtectedFlashLocked.
			get { return ((this[5] & 0x01) == 0x00); }
		}

		public bool ProtectedFlashLocked
		{
			get { return ((this[6] & 0x01) == 0x00); }
		}

		public ushort LastFrontPanelPortUpdated
		{
			get { return this[7]; }
		}

		public PanelPortStatus Port0Status
		{
			get { return new PanelPortStatus(this, 0); }
		}

		public PanelPortStatus Port1Status
		{
			get { return new PanelPortStatus(this, 1); }
		}

		public PanelPortStatus Port2Status
		{
			get { return new PanelPortStatus(this, 2); }
		}
	
		public ushort AMC6821_5_CommErrors
		{
			get { return this[24]; }
		}

		public ushort PROM_CommErrors
		{
			get { return this[25]; }
		}

		public ushort PS0_EEPROM_CommErrors
		{
			get { return this[26]; }
		}

		public ushort Zm7308_CommErrors
		{
			get { return this[27]; }
		}

		public ushort AMC6821_6_CommErrors
		{
			get { return this[28]; }
		}

		public ushort PS0_Status_CommErrors
		{
			get { return this[29]; }
		}

		public ushort PS1_EEPROM_CommErrors
		{
			get { return this[30]; }
		}

		public ushort PS1_Status_CommErrors
		{
			get { return this[31]; }
		}

		public ushort CommTestIterations
		{
			get { return this[32]; }
		}

		public bool PowerSupply0Present
		{
			get { return ((this[33] & 0x01) == 0x01); }
		}

		public float PowerSupply0Voltage
		{
			// Raw values are in thousandths, so 12000 reads as 12.0; the same holds for the other
			// voltage and current properties.
			get { return (this[34] / 1000.0f); }
		}

		public float PowerSupply0Current
		{
			get { return (this[35] / 1000.0f); }
		}

		public bool PowerSupply1Present
		{
			get { return ((this[36] & 0x01) == 0x01); }
		}

		public float PowerSupply1Voltage
		{
			get { return (this[37] / 1000.0f); }
		}

		public float PowerSupply1Current
		{
			get { return (this[38] / 1000.0f); }
		}

		public bool LVDS_PLLs_Locked
		{
			get { return ((this[40] & 0x01) == 0x01); }
		}

		public bool LVDS_RX_Trained
		{
			get { return ((this[41] & 0x01) == 0x01); }
		}

		public int[] LVDS_Link_Errors
		{
			get 
			{
				// Copies words 42-61 into a new array on every read.
				int[] linkErrs = new int[20];
				for (int i = 0; i < 20; i++)
				{
					linkErrs[i] = this[42 + i];
				}
				return linkErrs;
			}
		}

		public ushort LVDS_Tests_Run
		{
			get { return this[62]; }
		}

		public ushort CmdQueueRevision
		{
			get { return this[72]; }
		}

		public ushort CmdQueueLength
		{
			get { return this[73]; }
		}

		public ushort[] CmdQueue
		{
			get
			{
				// The count in word 73 is used as given, and one word per entry is copied from
				// word 74 onward.
				int qLen = CmdQueueLength;
				ushort[] ary = new ushort[qLen];

				for (int i = 0; i < qLen; i++)
				{
					ary[i] = this[74 + i];
				}
				return ary;
			}
		}
		#endregion

		public List<UICueCmd> GetCmdQueue()
		{
			// Builds one UICueCmd per entry in word 73's count, each copying its four bytes at
			// construction.
			int qLen = CmdQueueLength;
			List<UICueCmd> list = new List<UICueCmd>(qLen);

			for (int i = 0; i < qLen; i++)
			{
				list.Add(new UICueCmd(this, i));
			}
			return list;
		}

		public byte GetDataByte(int offset)
		{
			// Offsets count from byte 8 of Raw, so offset 0 reads Raw[8].
			return Raw[8+offset];
		}

		public CPStatusPacket()
		{
		}
	}

	/// <summary>
	/// A view of one front-panel port that keeps a reference to the packet, so each property reads
	/// whatever the packet holds when it is called.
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
				// The byte is cast to FrontPanelModule without checking that it is a defined
				// member.
				byte type = pkt.GetDataByte(parserStartByte);
				return (FrontPanelModule)type;
			}
		}

		public int KeyControllerRev
		{
			get { return pkt.GetDataByte(parserStartByte + 1); }
		}

		public ushort SwitchPressFlags
		{
			get
			{
				// offset by 16 to get past other general/port common data
				// offsetBytes / 2 = offsetWord
				// offsetWord + 2 = skipping general/port common, then getting to the per port data

				int offsetWord = (parserStartByte / 2) + 2;

				return pkt[offsetWord];
			}
		}

		public ushort CalibrationStatus
		{
			// Calibration words sit at 20, 21 and 22 for ports 0-2.
			get { return pkt[20 + PortIndex]; }
		}

		public PanelPortStatus(CPStatusPacket pkt, int portIndex)
		{
			// Each port takes 8 data bytes after a 16-byte common block, so port 2 starts at byte
			// 32.
			parserStartByte = 16 + (portIndex * 8);
			this.pkt = pkt;
			PortIndex = portIndex;
		}
	}

	/// <summary>
	/// One queued UI command, copied out of the packet in the constructor, unlike PanelPortStatus,
	/// which reads the packet live.
	/// </summary>
	public class UICueCmd
	{
		const int startByte = 148;
		const int length = 4;

		public byte PortID;
		public byte ControlID;
		public ushort ControlValue;

		public bool IsPressed
		{
			get { return ((ControlValue & 0x100) > 0); }
		}

		public UICueCmd(CPStatusPacket pkt, int msgQueueIndex)
		{
			// Entry 2 starts at 148 + 8 = 156; its bytes are port, control, then the value's high
			// and low bytes.
			int j = startByte + (length * msgQueueIndex);
			PortID = pkt.GetDataByte(j++);
			ControlID = pkt.GetDataByte(j++);
			byte MSB = pkt.GetDataByte(j++);
			byte LSB = pkt.GetDataByte(j++);
			// The value is big-endian: MSB 0x01 and LSB 0x20 give 0x0120, which IsPressed reports
			// as pressed because bit 8 is set.
			ControlValue = (ushort)(LSB | (MSB << 8));
		}
	}
}
