using Packet = Vista.HAL.Packet;

namespace Vista.SystemManager.Cricket.LE.Packets
{
	/// <summary>
	/// Register words for VIC freeze, still loading and transparency; each property maps to fixed
	/// word indices.
	/// </summary>
	public class VICRTDPacket : Packet
	{
		/// <summary>
		/// If set states that the Fill data has been frozen at a particular memory location. This memory location is not
		/// displayed until Fill Freeze falls.
		/// </summary>
		public bool FillFrozen
		{
			// Word 0 holds three flag bits: 1 for fill frozen, 2 for cut frozen, 4 for the
			// hardware mixer. The setters change only their own bit.
			get { return ((this[0] & 1) > 0); }
			set
			{
				if (value)
					this[0] |= 1;
				else
					this[0] = unchecked((ushort)(this[0] & ~1));
			}
		}

		/// <summary>
		/// If set states that the Cut render data has been frozen at a particular memory location. This memory location is not
		/// displayed until Cut Freeze falls.
		/// </summary>
		public bool CutFrozen
		{
			get { return ((this[0] & 2) > 0); }
			set
			{
				if (value)
					this[0] |= 2;
				else
					this[0] = unchecked((ushort)(this[0] & ~2));
			}
		}

		public bool HardwareMixerEnabled
		{
			get { return ((this[0] & 4) > 0); }
			set
			{
				if (value)
					this[0] |= 4;
				else
					this[0] = unchecked((ushort)(this[0] & ~4));
			}
		}

		public bool Layer0ProgramFrozen
		{
			get { return ((this[1] & 1) == 1); }
			// Unlike word 0, this setter overwrites the whole word with 0 or 1.
			set { this[1] = (ushort)(value ? 1 : 0); }
		}

		public int Layer0ProgramLoadPosition
		{
			// The 32-bit position is split into a low word here and a high word in the next index;
			// 0x12345 stores 0x2345 and 0x0001.
			get { return this[2] | (this[3] << 16); }
			set
			{
				this[2] = (ushort)value;
				this[3] = (ushort)(value >> 16);
			}
		}

		public bool Layer1ProgramFrozen
		{
			get { return ((this[5] & 1) == 1); }
			set { this[5] = (ushort)(value ? 1 : 0); }
		}

		public int Layer1ProgramLoadPosition
		{
			get { return this[6] | (this[7] << 16); }
			set
			{
				this[6] = (ushort)value;
				this[7] = (ushort)(value >> 16);
			}
		}

		public bool Layer0PreviewFrozen
		{
			get { return ((this[9] & 1) > 0); }
			set
			{
				if (value)
					this[9] |= 1;
				else
					this[9] = unchecked((ushort)(this[9] & ~1));
			}
		}

		public bool Layer1PreviewFrozen
		{
			get { return ((this[11] & 1) > 0); }
			set
			{
				if (value)
					this[11] |= 1;
				else
					this[11] = unchecked((ushort)(this[11] & ~1));
			}
		}

		public byte Layer0Transparency
		{
			get { return (byte)this[4]; }
			set
			{
				// The same transparency is written to three words; the getter reads only the
				// first.
				this[4] = value;
				this[10] = value;
				this[14] = value;
			}
		}

		public byte Layer1Transparency
		{
			get { return (byte)this[8]; }
			set
			{
				this[8] = value;
				this[12] = value;
				this[15] = value;
			}
		}

		public VICLoadMode LoadMode
		{
			get { return (VICLoadMode)this[13]; }
			set { this[13] = (ushort)value; }
		}

		public bool TxLineBufferMode
		{
			get { return (this[16] == 1); }
			set { this[16] = (ushort)(value ? 1 : 0); }
		}

		public ushort StillServerImageHeight
		{
			get { return this[17]; }
			set { this[17] = value; }
		}

		public ushort StillServerImageWidth
		{
			get { return this[18]; }
			set { this[18] = value; }
		}

		public ushort StripedHActive
		{
			get { return this[19]; }
			set { this[19] = value; }
		}

		/// <summary>
		/// Line on which the Cut/Fill memory reads are reset.
		/// </summary>
		public ushort CutFillResetLine
		{
			get { return this[20]; }
			set { this[20] = value; }
		}

		/// <summary>
		/// Sets every program, preview, cut and fill freeze at once.
		/// </summary>
		public void FreezeAll()
		{
			Layer0PreviewFrozen = true;
			Layer0ProgramFrozen = true;
			Layer1PreviewFrozen = true;
			Layer1ProgramFrozen = true;
			CutFrozen = true;
			FillFrozen = true;
		}
	}
}
