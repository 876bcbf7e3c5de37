using System;
using System.Drawing;

namespace FenvoRix
{
	/// <summary>
	/// Pixel8Bit is a 4-tuple struct like System.Drawing.Color, but allows
	/// for reading/writing to the flash in 16-bit words instead of 8-bit words.
	/// To use, pass color R,G,B,A to one of the ctors
	/// to generate the representation for 16-bit reads/writes.
	/// Use the LSW and MSW accessor properties to get the
	/// 16-bit Least Significant/Most Significant words, or get Word32 to output both words combined.
	/// </summary>
	public class Pixel8Bit
	{
		/// <summary>
		/// Defaults to opaque black, so every word has alpha 255.
		/// </summary>
		private Color color = Color.FromArgb(0, 0, 0);
		public Pixel8Bit() {}
		/// <summary>
		/// ctor, specify explicit color to convert to 16-bit words arrangement.
		/// </summary>
		/// <param name="color"></param>
		public Pixel8Bit(Color color)
		{
			this.color = color;
		}
		/// <summary>
		/// ctor, specity explicit R,G,B,A components in range (0-255) conv. to 16-bit words arrangement.
		/// </summary>
		/// <param name="r"></param>
		/// <param name="g"></param>
		/// <param name="b"></param>
		/// <param name="a"></param>
		public Pixel8Bit(int r, int g, int b, int a)
		{
			this.color = Color.FromArgb(a, r, g, b);
		}
		/// <summary>
		/// this ctor expects one single 32-bit word that is built out of 2 16-bit words,
		/// lowest byte first: B, G, R, A.
		/// </summary>
		/// <param name="word32"></param>
		public Pixel8Bit(UInt32 word32)
		{
			byte bNI1 = (byte)(word32 & 0x000000FF);
			byte bNI2 = (byte)((word32 >> 8) & 0x000000FF);
			byte bNI3 = (byte)((word32 >> 16) & 0x000000FF);
			byte bNI4 = (byte)((word32 >> 24) & 0x000000FF);
			this.color = Color.FromArgb(bNI4, bNI3, bNI2, bNI1);
		}
		/// <summary>
		/// Accessor property, use to get the LSW (
		/// i.e. B in the low byte, G in the high byte.)
		/// </summary>
		public UInt16 LSW
		{
			get
			{
				// Example: G 0x34, B 0x12 gives 0x3412.
				return (UInt16)(color.B | (color.G << 8));
			}
		}
		/// <summary>
		/// Accessor property, use to get the MSW
		/// (i.e. R in the low byte, A in the high byte.)
		/// </summary>
		public UInt16 MSW
		{
			get
			{
				return (UInt16)(color.R | (color.A << 8));
			}
		}

		public UInt32 Word32
		{
			get
			{
				// LSW sits in the low half; R 1, G 2, B 3, A 4 gives 0x04010203.
				return
                    LSW |
					((UInt32)MSW << 16);
			}
		}
	}
}
