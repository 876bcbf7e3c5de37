using System;
using System.Drawing;

namespace Vista.HAL.Spider
{
	/// <summary>
	/// Real-time packet of the control module for its two background windows: their
	/// transparency in words 0 and 1 and the size of the window area in words 2 and 3. A size of
	/// zero hides the windows.
	/// </summary>
	[Serializable]
	public class ControlRTDPacket : Packet
	{
		public ControlRTDPacket()
		{
			Size = 16;
		}

		public ushort Win1Transparency
		{
			get { return this[0]; }
			set { this[0] = value; }
		}

		public ushort Win2Transparency
		{
			get { return this[1]; }
			set { this[1] = value; }
		}

		public void SetWindowTransparency(ushort win1, ushort win2)
		{
			Win1Transparency = win1;
			Win2Transparency = win2;
		}

		public void SetWindowsSize(Size size)
		{
			this[2] = (ushort)Math.Max(0, Math.Min(size.Width, ushort.MaxValue));
			this[3] = (ushort)Math.Max(0, Math.Min(size.Height, ushort.MaxValue));
		}

		public void HideWindows()
		{
			SetWindowsSize(System.Drawing.Size.Empty);
		}
	}
}
