/*
 * Reads one 4-byte cue record from a received buffer: a port byte, a control byte, then a 16-bit
 * value sent high byte first.
 */
using System;

namespace Vista.Controller.Net
{
	/// <summary>
	/// Defines a UI Cue command
	/// </summary>
	public class UICueCmd
	{
		public const int START = 274;
		public const int LENGTH = 4;
		public byte PortID;
		public byte ControlID;		
		public UInt16 ControlValue;

		public UICueCmd(byte[] data, int index)
		{
			// Records follow each other from START, so record 2 begins at byte 274 + 4 * 2 = 282.
			int i = START + LENGTH * index;
			PortID = data[i++];
			ControlID = data[i++];
			byte hi = data[i++];
			byte lo = data[i];
			// Bytes 0x01 then 0x02 give 0x0102 = 258.
			ControlValue = (ushort)(lo + (hi<<8));
		}
	}
}
