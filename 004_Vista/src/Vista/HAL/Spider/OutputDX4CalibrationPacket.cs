/*
 * Calibration packet for the OutputDX4 module type that holds two frame-buffer clock values in
 * slots 13 and 14. The constructor fixes the packet size at 16 and sets the module type, then
 * zeroes both clocks through SetDefaults.
 */
using System;

namespace Vista.HAL.Spider
{
	[Serializable]
	public class OutputDX4CalibrationPacket : CalibrationPacket
	{
		private const ushort PLL_DIVIDER_OVERRIDE_DEFAULT = 0;

		public ushort FBClockFreqVDW
		{
			get
			{
				return this[13];
			}
			set
			{
				this[13] = value;
			}
		}

		public ushort FBClockFreqRDW
		{
			get
			{
				return this[14];
			}
			set
			{
				this[14] = value;
			}
		}

		public OutputDX4CalibrationPacket()
		{
			base.Size = 16;
			base.ModuleTypeW = ModuleType.OutputDX4;
			this.SetDefaults();
		}

		public override void SetDefaults()
		{
			this.FBClockFreqRDW = 0;
			this.FBClockFreqVDW = 0;
		}

		/// <summary>
		/// Comparison is left to the base CalibrationPacket; an object of another type is passed on
		/// as null.
		/// </summary>
		public override bool Equals(object obj)
		{
			OutputDX4CalibrationPacket outputDX4CalibrationPacket = obj as OutputDX4CalibrationPacket;
			return base.Equals(outputDX4CalibrationPacket);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
