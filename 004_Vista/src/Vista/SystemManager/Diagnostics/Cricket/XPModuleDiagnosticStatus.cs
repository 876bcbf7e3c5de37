/*
 * Builds the diagnostics for an XP module from its status packet. Base tests are kept, two
 * real-time checks for temperature and the I2C power-on test are added, and the firmware version
 * test gains flash checks. Each test reads fields from the current XPStatusPacket and appends
 * detail text with a DiagnosticStatus to the test's LastTestRunInfo.
 */
using System.Collections.Generic;
namespace Vista.SystemManager.Diagnostics.Cricket
{
    using CricketLE = Vista.SystemManager.Cricket.SharedPackets;

    [System.Serializable]
    public class XPModuleDiagnosticStatus : CricketModuleDiagnosticData
    {
        /// <summary>
        /// Uses an `as` cast, so this is null whenever rawStatusPacket holds some other packet
        /// type, and the test methods below read it without a null check.
        /// </summary>
        protected CricketLE.XPStatusPacket statusPacket
        {
            get { return rawStatusPacket as CricketLE.XPStatusPacket; }
        }

        public XPModuleDiagnosticStatus(Vista.SystemManager.Cricket.CricketIdentPacket identPacket)
            : base(identPacket)
        { }
        public XPModuleDiagnosticStatus(int frameID, Vista.SystemManager.Cricket.CricketIdentPacket identPacket)
            : base(frameID, identPacket)
        { }

        /// <summary>
        /// Supplies the XP-specific packet type that statusPacket expects to find in
        /// rawStatusPacket.
        /// </summary>
        protected override HAL.Packet createStatusPacket()
        {
            return new CricketLE.XPStatusPacket();
        }

        protected override void  initializeTestDefinitions(List<TestDefinition> tests)
        {
            // Base tests are added first, so the XP tests come after them in the list.
            base.initializeTestDefinitions(tests);


            const string temperatureDescription = "Monitors temperature sensors available on the board, and alerts of overheating conditions.";
            var temperatureTest = new TestDefinition(
                DiagnosticType.Temperature, RunMode.RealTime, temperatureDescription, temperatureTestRun);
            tests.Add(temperatureTest);

            const string powerOnSelfTestDescription = "Verifies that power-on communication test to onboard I2C interface passed.";
            TestDefinition powerOnSelfTest = new TestDefinition(
                DiagnosticType.Calibration, RunMode.RealTime, powerOnSelfTestDescription, i2CTestRun);
            tests.Add(powerOnSelfTest);
        }

        protected override void firmwareVersionTest(TestDefinition source, object state)
        {
            base.firmwareVersionTest(source, state);

            // Running from backup flash or an unlocked backup area is reported as a Warning, never
            // Critical.
            if (statusPacket.RunningFromMainFlash)
                source.LastTestRunInfo.Add("System is running from main flash", DiagnosticStatus.Normal);
            else
                source.LastTestRunInfo.Add("System is running from backup flash", DiagnosticStatus.Warning);

            if (statusPacket.ProtectedFlashLocked)
                source.LastTestRunInfo.Add("Backup flash area is locked", DiagnosticStatus.Normal);
            else
                source.LastTestRunInfo.Add("Backup flash area is unlocked", DiagnosticStatus.Warning);
        }
        
        protected void temperatureTestRun(TestDefinition source, object state)
        {
            // SortedList reports the sensors in key order, Local before Remote.
            var receiverTemps = new SortedList<string, int>();
            receiverTemps.Add("Local", statusPacket.LocalTemp);
            receiverTemps.Add("Remote", statusPacket.RemoteTemp);

            foreach (string key in receiverTemps.Keys)
            {
                int temperatureC = receiverTemps[key];
                string Detail = string.Format("{0} Temperature: {1}F", key, convertCelciusToFarenheit(temperatureC));
                // The limit is checked on the Celsius reading, though the text shows Fahrenheit:
                // 80 C counts as Normal and 81 C as Critical.
                DiagnosticStatus status = temperatureC > 80 ? DiagnosticStatus.Critical : DiagnosticStatus.Normal;
                source.LastTestRunInfo.Add(Detail, status);
            }
        }

        protected void i2CTestRun(TestDefinition source, object state)
        {
            // Every status other than OK is Critical, and the detail text shows the enum member's
            // name.
            bool passed = statusPacket.ChkI2C == CricketLE.XPStatusPacket.I2CErrorStatus.OK;
            string Detail = "Communication Test: " + statusPacket.ChkI2C;
            DiagnosticStatus status = passed ? DiagnosticStatus.Normal : DiagnosticStatus.Critical;
            source.LastTestRunInfo.Add(Detail, status);
        }

    }
}
