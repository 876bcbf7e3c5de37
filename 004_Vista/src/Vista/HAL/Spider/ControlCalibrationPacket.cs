using System;

namespace Vista.HAL.Spider
{
	/// <summary>
	/// Calibration of a control module: the common calibration words plus the DQS clock phase of
	/// its frame buffer interface in word 8.
	/// </summary>
	[Serializable]
	public class ControlCalibrationPacket : CalibrationPacket
	{
		/// <summary>
		/// The DQS clock phase the system sets when a module has no valid one.
		/// </summary>
		public const ushort DQS_CLOCK_PHASE_DEFAULT = 248;

		public ushort DQSClockPhase
		{
			get { return this[8]; }
			set { this[8] = value; }
		}

		public ControlCalibrationPacket()
		{
			base.ModuleTypeW = ModuleType.Control8x;
			this.SetDefaults();
		}

		public override void SetDefaults()
		{
			this.DQSClockPhase = DQS_CLOCK_PHASE_DEFAULT;
		}
	}
}
