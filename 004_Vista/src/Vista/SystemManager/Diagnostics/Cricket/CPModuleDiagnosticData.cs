/*
 * Diagnostic data for a CP Cricket module, built on the shared Cricket module diagnostics. The
 * base is handed a CPStatusPacket through createStatusPacket, and the statusPacket property casts
 * the stored raw packet back to that type so test runs can read its fields. A real-time
 * temperature test is added to the inherited tests, and the firmware test appends flash state
 * after the base results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vista.SystemManager.Cricket;
using Vista.SystemManager.Cricket.LE.Packets;
using Vista.HAL;

namespace Vista.SystemManager.Diagnostics.Cricket
{
	[Serializable]
	public class CPModuleDiagnosticData : CricketModuleDiagnosticData
	{
		/// <summary>
		/// Yields null if rawStatusPacket is not a CPStatusPacket, because of the as cast.
		/// </summary>
		protected CPStatusPacket statusPacket
		{
			get
			{
				return rawStatusPacket as CPStatusPacket;
			}
		}


		public CPModuleDiagnosticData(CricketIdentPacket ident)
            : base(ident)
        {
        }

        public CPModuleDiagnosticData(int frameID, CricketIdentPacket ident)
            : base(frameID, ident)
        {
        }

		/// <summary>
		/// The statusPacket property depends on this returning a CPStatusPacket.
		/// </summary>
		protected override Packet createStatusPacket()
		{
			return new CPStatusPacket();
		}


        protected override void initializeTestDefinitions(List<TestDefinition> tests)
        {
			// Called first so the inherited tests come before the temperature test in the list.
			base.initializeTestDefinitions(tests);

			TestDefinition def;
			string description;

			description = "Monitors temperature sensors available on the board, and alerts of overheating conditions.";
			def = new TestDefinition(DiagnosticType.Temperature, RunMode.RealTime, description, temperatureTestRun);
			tests.Add(def);
		}

		protected override void firmwareVersionTest(TestDefinition source, object state)
		{
			base.firmwareVersionTest(source, state);

			// Running from backup flash or an unlocked backup area is a Warning; the other states
			// are Normal.
			if (statusPacket.RunningFromMainFlash)
			{
				source.LastTestRunInfo.Add("System is running from main flash", DiagnosticStatus.Normal);
			}
			else
			{
				source.LastTestRunInfo.Add("System is running from backup flash", DiagnosticStatus.Warning);
			}


			if (statusPacket.ProtectedFlashLocked)
			{
				source.LastTestRunInfo.Add("Backup flash area is locked", DiagnosticStatus.Normal);
			}
			else
			{
				source.LastTestRunInfo.Add("Backup flash area is unlocked", DiagnosticStatus.Warning);
			}
		}

		protected void temperatureTestRun(TestDefinition source, object state)
		{
			// SortedList orders by key, so Local is always reported before Remote.
			SortedList<string, int> temps = new SortedList<string, int>();
			temps.Add("Local", statusPacket.LocalTemp);
			temps.Add("Remote", statusPacket.RemoteTemp);

			foreach (string name in temps.Keys)
			{
				int temp = temps[name];
				string text = string.Format("{0} Temperature: {1}F", name, convertCelciusToFarenheit(temp));
				// The threshold checks the raw reading, not the converted value in the text: 81
				// gives Warning, 80 gives Normal.
				DiagnosticStatus status = temp > 80 ? DiagnosticStatus.Warning : DiagnosticStatus.Normal;
				source.LastTestRunInfo.Add(text, status);
			}
		}

		
		protected void powerTestRun(TestDefinition source, object state)
		{

			// The packet's supply 0 is shown as supply 1, and both present and absent cases report
			// Normal.
			if (statusPacket.PowerSupply0Present)
			{
				string text = string.Format("Power supply 1 detected.  Reading {0:F2} volts at {1:F2} amps", statusPacket.PowerSupply0Voltage, statusPacket.PowerSupply0Current);
				source.LastTestRunInfo.Add(text, DiagnosticStatus.Normal);
			}
			else
			{
				string text = "Power supply 1 not detected.  Could be missing or unplugged";
				source.LastTestRunInfo.Add(text, DiagnosticStatus.Normal);
			}


			if (statusPacket.PowerSupply1Present)
			{
				string text = string.Format("Power supply 2 detected.  Reading {0:F2} volts at {1:F2} amps", statusPacket.PowerSupply1Voltage, statusPacket.PowerSupply1Current);
				source.LastTestRunInfo.Add(text, DiagnosticStatus.Normal);
			}
			else
			{
				string text = "Power supply 2 not detected.  Could be missing or unplugged";
				source.LastTestRunInfo.Add(text, DiagnosticStatus.Normal);
			}
		}
		

	}
}
