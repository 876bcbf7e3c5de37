/*
 * Fills a Packet of 16-bit words with front-panel configuration. Word 0 holds the port number,
 * words 1-16 hold sixteen button colour and blink settings, and words 17-56 hold display text
 * packed two characters per word. Words 57-62 carry flags and a revision count. The constructor
 * turns VI timing on. SetFromSegment writes the buttons and text from a Segment and sets
 * DisableBootMenus.
 */
using System;
using Vista.Controller.Modules;
using Vista.HAL;

namespace Vista.SystemManager.Cricket.SharedPackets
{
	[Serializable]
	public class CPConfigPacket : Packet
	{
		#region Properties

		public ushort PortNumber
		{
			get { return this[0]; }
			set { this[0] = value; }
		}

		public bool ClearUIQueue
		{
			get { return (this[57] == 1); }
			set { this[57] = (ushort)(value ? 1 : 0); }
		}

		public bool DisableBootMenus
		{
			get { return (this[58] == 1); }
			set { this[58] = (ushort)(value ? 1 : 0); }
		}

		public ushort UIQueueRevProcessed
		{
			get { return this[59]; }
			set { this[59] = value; }
		}

		public bool UseVIGeneratedInterruptTiming
		{
			get { return (this[60] == 1); }
			set { this[60] = (ushort)(value ? 1 : 0); }
		}

		public bool ShowShutdownMessage
		{
			get { return (this[62] == 1); }
			set { this[62] = (ushort)(value ? 1 : 0); }
		}

		#endregion

		public CPConfigPacket()
		{
			// Turn on VI supplied timing by default
			UseVIGeneratedInterruptTiming = true;
		}

		public void SetFromSegment(Segment segment)
		{
			for (int i = 0; i < 16; i++)
			{
				ColorButton button = segment.GetButton(i);
				ushort value = 0;
				// Low nibble is BlinkColor, the next nibble is Color, bit 8 is Blink2x and bit 9
				// is Dim; Color 3, BlinkColor 5 with Dim set packs to 0x235.
				value |= (ushort)(button.BlinkColor & 0x0F);
				value |= (ushort)((button.Color & 0x0F) << 4);
				if (button.Blink2x)
					value |= 0x100;
				if (button.Dim)
					value |= 0x200;
				this[1 + i] = value;
			}

			// extract the display text
			string displayText = segment.GetDisplayText().PadRight(160/2);

			// pack the display text into the packet
			int index = 0;
			for (int i = 0; i < (160/4); i++)
			{
				// The first character goes in the low byte and the second in the high byte, so
				// "AB" packs to 0x4241.
				ushort value = displayText[index++];
				value |= (ushort)(displayText[index++] << 8);
				this[17 + i] = value;
			}

			DisableBootMenus = true;
		}
	}
}
