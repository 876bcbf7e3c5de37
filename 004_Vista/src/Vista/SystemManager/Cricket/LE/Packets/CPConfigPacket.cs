/*
 * Presents a control panel configuration packet as named views onto ushort word slots of the base
 * Packet indexer. Word 0 holds the port, words 1 to 16 hold button colors, words 17 to 56 hold 80
 * display characters, and words 57 to 62 hold flags. SetFromSegment fills the button and text
 * words from a segment.
 */
using System;
using Vista.HAL;

namespace Vista.SystemManager.Cricket.LE.Packets
{
	/// <summary>
	/// Control Panel Control Configuration Packet
	/// </summary>
	[Serializable]
	public class CPConfigPacket : Packet
	{	
		public CPConfigPacket() : base()
		{
                UseVIGeneratedInterruptTiming = true;
		}

		public ushort PortNumber
		{
			get{return this[0];}
			set{this[0] = value;}
		}

		public bool ClearUIQueue
		{
			// Flag words read as true only when they hold exactly 1; setters write 1 or 0.
			get{return (this[57] == 1);}
			set{this[57] = (ushort)(value ? 1 : 0);}
		}

		public bool DisableBootMenus
		{
			get{return (this[58] == 1);}
			set{this[58] = (ushort)(value ? 1 : 0);}
		}

		public ushort UIQueueRevProcessed
		{
			get{return this[59];}
			set{this[59] = value;}
		}

		public bool UseVIGeneratedInterruptTiming
		{
			get{return (this[60] == 1);}
			set{this[60] = (ushort)(value ? 1 : 0);}
		}

		public bool ShowShutdownMessage
		{
			get{return (this[62] == 1);}
			set{this[62] = (ushort)(value ? 1 : 0);}
        }

        /// <summary>
        /// Packs each of the 16 buttons into one word: bits 0 to 3 blink color, bits 4 to 7 color,
        /// bit 8 Blink2x, bit 9 Dim. Example: color 3, blink color 5 and Dim give 0x235. Display
        /// text is padded to 80 characters, and only the first 80 are used.
        /// </summary>
        public void SetFromSegment(Vista.Controller.Modules.Segment segment)
        {
            for (int j = 0; j < 16; j++)
            {
                Vista.Controller.Modules.ColorButton button = segment.GetButton(j);
                ushort val = 0;

                val |= (ushort)(button.BlinkColor & 0x0F);
                val |= (ushort)((button.Color & 0x0F) << 4);

                if (button.Blink2x)
                    val |= 0x100;
                if (button.Dim)
                    val |= 0x200;

                this[1 + j] = val;
            }

            string text = segment.GetDisplayText().PadRight(80);

            int index = 0;
            for (int i = 0; i < 40; i++)
            {
                // Two characters per word, the first in the low byte, so "AB" becomes 0x4241.
                ushort val = text[index++];
                val |= (ushort)(text[index++] << 8);
                this[17 + i] = val;
            }

            this[58] = 1; // disable boot menus
        }
	}
}
