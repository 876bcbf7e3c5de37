/*
 * Packs an OutputConfig into numbered slots of a Packet for an output. FromConfig writes the
 * timing, video-adjustment, blend, encoder and color-matrix slots in one pass. The three bool
 * properties then change single control slots. Several float settings are scaled to fixed-point
 * integers before the ushort cast. The color coefficients come from a reused
 * OutputConfigColorMatrix that FromConfig recalculates first.
 */
using System;
using FenvoRix;

namespace Vista.HAL.Spider
{
	[Serializable]
	public class OutputConfigPacket : Packet
	{
		private const int SIZE = 36;
		/// <summary>
		/// Kept between calls; FromConfig recalculates it from the config before copying its
		/// coefficients into slots 32 to 40.
		/// </summary>
		private OutputConfigColorMatrix matrix = new OutputConfigColorMatrix();

		/// <summary>
		/// Any nonzero slot 26 reads as true. FromConfig writes 0 here, so set this after
		/// FromConfig or the value is lost.
		/// </summary>
		public bool FrameLockEnabled
		{
			get
			{
				return this[26] != 0;
			}
			set
			{
				if (value)
				{
					this[26] = 1;
					return;
				}
				this[26] = 0;
			}
		}

		/// <summary>
		/// The getter checks only slot 41, but the setter also writes slot 42 (0 when frozen, 4
		/// otherwise), and FromConfig stores the unfrozen pair 0 and 4.
		/// </summary>
		public bool FBFreeze
		{
			get
			{
				return this[41] == 1;
			}
			set
			{
				if (value)
				{
					this[41] = 1;
					this[42] = 0;
					return;
				}
				this[41] = 0;
				this[42] = 4;
			}
		}

		/// <summary>
		/// FromConfig does not write slot 44, so this value survives a config reload.
		/// </summary>
		public bool MonitorDisable
		{
			get
			{
				return this[44] == 1;
			}
			set
			{
				if (value)
				{
					this[44] = 1;
					return;
				}
				this[44] = 0;
			}
		}

		public OutputConfigPacket()
		{
		}

		public void FromConfig(OutputConfig config)
		{
			this[0] = (ushort)config.ID;
			this[1] = (ushort)config.RefreshRate;
			// Interlaced outputs replace the refresh rate in slot 1 with the field rate from
			// GetInterlacedFieldRate.
			if (config.IsInterlaced)
			{
				this[1] = (ushort)OutputConfigFactorySortedList.GetInterlacedFieldRate(config.RefreshRate);
			}
			this[2] = (ushort)config.VTotal;
			this[3] = (ushort)config.VActive;
			// Vertical values are doubled so that halves survive the integer cast: a front porch
			// of 1.5 is sent as 3.
			this[4] = (ushort)(config.VFrontPorch * 2f);
			this[5] = (ushort)(config.VSyncWidth * 2f);
			this[6] = (ushort)(config.PostEqPulses * 2f);
			this[7] = (ushort)(config.PreEqPulses * 2f);
			this[8] = (ushort)(config.IsInterlaced ? 1 : 0);
			this[9] = (ushort)config.HTotal;
			this[10] = (ushort)config.HActive;
			this[11] = (ushort)config.HFrontPorch;
			this[12] = (ushort)config.HSyncWidth;
			this[13] = (ushort)config.PostSerrationEnd;
			this[14] = (ushort)config.Serrations;
			this[15] = (ushort)config.Eq;
			this[16] = (ushort)config.SyncType;
			// Scales the pedestal percentage so that 100 maps to 1024: a value of 7.5 gives 76.8,
			// which truncates to 76.
			this[17] = (ushort)(1024f * config.Pedastel / 100f);
			this[18] = (ushort)config.Colorspace;
			this[19] = 0;
			// Contrast, saturation and hue are fixed point with 1024 as 1.0, so a contrast of 1.0
			// is sent as 1024.
			this[20] = (ushort)(config.Contrast * 1024f);
			// Brightness 1.0 is the zero point, and values below it land just under 65536: 0.5
			// gives 65536 - 63.5 = 65472.5, which truncates to 65472.
			this[21] = (ushort)((config.Brightness - 1f) * 127f + 65536f);
			this[22] = (ushort)(config.Sat * 1024f);
			this[23] = (ushort)(config.Hue * 1024f);
			this[24] = (ushort)(config.SDIEnabled ? 1 : 0);
			this[25] = (ushort)(config.DVIEnabled ? 1 : 0);
			this[26] = 0;
			this[27] = (ushort)(config.Blends.Left.BlendEnabled ? 1 : 0);
			this[28] = (ushort)(config.Blends.Right.BlendEnabled ? 1 : 0);
			this[29] = (ushort)(config.Blends.Top.BlendEnabled ? 1 : 0);
			this[30] = (ushort)(config.Blends.Bottom.BlendEnabled ? 1 : 0);
			// Only the low 8 bits of the flicker filter are kept.
			this[31] = (ushort)(config.FlickerFilter & 255);
			this.matrix.Calc(config);
			this[32] = matrix.HardwareCFzr;
			this[33] = matrix.HardwareCFyr;
			this[34] = matrix.HardwareCFxr;
			this[35] = matrix.HardwareCFzg;
			this[36] = matrix.HardwareCFyg;
			this[37] = matrix.HardwareCFxg;
			this[38] = matrix.HardwareCFzb;
			this[39] = matrix.HardwareCFyb;
			this[40] = matrix.HardwareCFxb;
			this[41] = 0;
			this[42] = 4;
			this[45] = (ushort)(config.EncoderEnabled ? 1 : 0);
			this[46] = (ushort)config.EncoderHue;
			this[47] = 0;
			this[48] = 0;
			this[49] = 0;
			// The black-level flag is set when the blend black level is positive, and the level
			// itself goes into both slots 61 and 62.
			this[51] = (ushort)((config.Blends.BlackLevel > 0) ? 1 : 0);
			this[58] = 1;
			this[59] = 255;
			this[60] = 15;
			this[61] = (ushort)config.Blends.BlackLevel;
			this[62] = (ushort)config.Blends.BlackLevel;
			// Sync types 0, 1 and 6 all send 3 in slot 63; any other sync type is passed through
			// unchanged.
			ushort num = (ushort)config.SyncType;
			if (num == 0 || num == 1 || num == 6)
			{
				this[63] = 3;
				return;
			}
			this[63] = (ushort)config.SyncType;
		}
	}
}
