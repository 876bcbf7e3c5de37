/*
 * Supplies diagnostics for an IP module on top of the shared Cricket module diagnostics. The base
 * class is given an IPStatusPacket to fill, and three real-time tests are registered on top of the
 * inherited ones. Each test handler reads fields from that status packet and records one
 * description and status pair per check in the test's LastTestRunInfo.
 */
namespace Vista.SystemManager.Diagnostics.Cricket.LE
{
    using System;
    using System.Xml.XPath;
    using System.Collections.Generic;
    using Vista.SystemManager.Cricket;
    using Vista.SystemManager.Cricket.LE.Packets;

    [Serializable]
    public class IPModuleDiagnosticData : CricketModuleDiagnosticData
    {
        #region Properties

        /// <summary>
        /// The "as" cast gives null when the raw packet is not an IPStatusPacket, so the handlers
        /// depend on createStatusPacket having supplied this type.
        /// </summary>
        protected IPStatusPacket statusPacket { get { return rawStatusPacket as IPStatusPacket; } }

        #endregion

        #region Constructors

        public IPModuleDiagnosticData(int frameID, CricketIdentPacket identPacket) 
            : base(frameID, identPacket) { }

        #endregion

        #region Methods - Initialization

        /// <summary>
        /// Overriding this makes the base class build and hold an IPStatusPacket, which the
        /// statusPacket property reads back.
        /// </summary>
        protected override Vista.HAL.Packet createStatusPacket()
        {
            return new IPStatusPacket();
        }

        protected override void initializeTestDefinitions(List<TestDefinition> tests)
        {
            // The inherited tests are added first, so the IP-specific tests come after them in the
            // list.
            base.initializeTestDefinitions(tests);

            string info;
            TestDefinition test;

            // Built-in Test: Temperature
            info = "Monitors temperature sensors available on the board, and alerts of overheating conditions.";
            // Each definition binds its handler as a TestRunHandler, and the handler writes its
            // results into the definition passed back as source.
            test = new TestDefinition(DiagnosticType.Temperature, RunMode.RealTime, info, new TestRunHandler(temperatureTestRun));
            tests.Add(test);

            // Built-in Test: I2C Interface Check
            info = "Verifies that power-on communication test to onboard I2C interface passed.";
            test = new TestDefinition(DiagnosticType.Calibration, RunMode.RealTime, info, new TestRunHandler(i2CTestRun));
            tests.Add(test);

            // Built-in Test: Frame Buffer Check
            info = "Checks to ensure last automated frame buffer tests passed.";
            test = new TestDefinition(DiagnosticType.VideoConnection, RunMode.RealTime, info, new TestRunHandler(frameBufferTestRun));
            tests.Add(test);
        }

        #endregion

        #region Methods - Test Handlers

        /// <summary>
        /// The sorted list puts "Local" before "Remote", so the two results are always recorded in
        /// that order.
        /// </summary>
        protected void temperatureTestRun(TestDefinition source, object state)
        {
            SortedList<string, int> tempList = new SortedList<string, int>();
            tempList.Add("Local", statusPacket.LocalTemp);
            tempList.Add("Remote", statusPacket.RemoteTemp);

            int temp;
            string desc;
            DiagnosticStatus status;

            foreach (string item in tempList.Keys)
            {
                temp = tempList[item];
                desc = string.Format("{0} Temperature: {1}F", item, this.convertCelciusToFarenheit(temp));
                // The limit is checked against the raw reading, and the conversion is used only
                // for display. A reading of 81 gives Alert, while a reading of 80 gives Pass.
                status = (temp > 80) ? DiagnosticStatus.Alert : DiagnosticStatus.Pass;
                source.LastTestRunInfo.Add(desc, status);
            }
        }

        protected void i2CTestRun(TestDefinition source, object state)
        {
            bool testResult = this.statusPacket.ChkI2C;
            string desc = "Communication Test: " + (testResult ? "Passed" : "Failed");
            DiagnosticStatus status = testResult ? DiagnosticStatus.Pass : DiagnosticStatus.Alert;
            source.LastTestRunInfo.Add(desc, status);
        }

        protected void frameBufferTestRun(TestDefinition source, object state)
        {
            // Keys 0 and 1 are the frame buffer numbers, so the recorded lines read "Frame Buffer
            // 0" and then "Frame Buffer 1".
            SortedList<int, bool> testResults = new SortedList<int, bool>();
            testResults.Add(0, this.statusPacket.ChkFB0);
            testResults.Add(1, this.statusPacket.ChkFB1);

            bool result;
            string desc;
            DiagnosticStatus status;

            foreach (int fbID in testResults.Keys)
            {
                result = testResults[fbID];
                desc = string.Format("Frame Buffer {0}: {1}", fbID, result ? "Passed" : "Failed");
                status = result ? DiagnosticStatus.Pass : DiagnosticStatus.Alert;
                source.LastTestRunInfo.Add(desc, status);
            }
        }
        #endregion
    }
}
