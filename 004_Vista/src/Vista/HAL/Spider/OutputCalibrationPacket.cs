using System;

namespace Vista.HAL.Spider
{
	/// <summary>
	/// Calibration of an output module: the common calibration words only.
	/// </summary>
	[Serializable]
	public class OutputCalibrationPacket : CalibrationPacket
	{
		public OutputCalibrationPacket()
		{
			base.ModuleTypeW = ModuleType.Output;
		}
	}
}
