using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Timers;

using Vista.SystemManager.Cricket;
using Vista.SystemManager.Cricket.LE.Packets;

namespace Vista.SystemManager.Diagnostics.Cricket {
    /// <summary>
    /// Addeds diagnostic capability to the VICModule.
    /// </summary>
    [Serializable]
    public class VICModuleDiagnosticData : CricketModuleDiagnosticData {

        /// <summary>
        /// Typed accessor for <see cref="BaseCricketDiagnosticData.rawStatusPacket"/>
        /// </summary>
        /// <value>
        /// The <see cref="Vista.SystemManager.Cricket.LE.Packets.VICStatusPacket"/> instance for this object or null.
        /// </value>
        protected VICStatusPacket statusPacket {
            // Using "as" yields null rather than throwing when the raw packet is some other type.
            get { return rawStatusPacket as VICStatusPacket; }
        }

        /// <summary>
        /// Initializes a new instance of the VICModuleDiagnosticData class.
        /// </summary>
        /// <param name="frameID">The frame-relative CricketFrameID for the containing Vista.SystemManager.Cricket.CricketDeviceFrame.</param>
        /// <param name="identPacket">The identity information for the VIC this instance will monitor.</param>
        public VICModuleDiagnosticData(int frameID, CricketIdentPacket identPacket)
            : base(frameID, identPacket) {
        }

        /// <summary>
        /// Generates the packet containing the status information for this VIC.
        /// </summary>
        /// <returns>A new Vista.HAL.Packet instance that can represent the status packet for this object.</returns>
        protected override Vista.HAL.Packet createStatusPacket() {
            // This creates the VICStatusPacket type that statusPacket casts to.
            return new VICStatusPacket();
        }

        /// <summary>
        /// Fill the test list with Diagnostics for this VIC.
        /// </summary>
        /// <param name="tests">The list to add test and description parings to.</param>
        /// <remarks>
        /// <para>
        /// By default, this DataObject will have tests for detecting all the base-class pre-defined tests,
        /// plus a test to monitor FrameLock and a test to monitor VIC temperature and detect overheating.
        /// </para>
        /// </remarks>
        protected override void initializeTestDefinitions(List<TestDefinition> tests) {
            // The base tests are added first, so these two follow the predefined ones.
            base.initializeTestDefinitions(tests);

            TestDefinition newTest;
            string testDescription;

            /// DiagnosticsType: FrameLock Polling
            //
            testDescription = "Monitors for the presence of a valid genlock signal when genlock is enabled in system settings.";
            newTest = new TestDefinition(DiagnosticType.FrameLock, RunMode.RealTime, testDescription, frameLockErrorTestRun);
            tests.Add(newTest);

            /// DiagnosticsType: Temperature Polling
            //
            testDescription = "Monitors temperature sensors available on the board, and alerts of overheating conditions.";
            newTest = new TestDefinition(DiagnosticType.Temperature, RunMode.RealTime, testDescription, temperatureTestRun);
            tests.Add(newTest);
        }

        /// <summary>
        /// The delegate called to evaluate polling data for the FrameLock diagnostic.
        /// </summary>
        /// <param name="source">The origin of test run.</param>
        /// <param name="state">Typically a <see cref="SystemMgr"/> instance.</param>
        protected void frameLockErrorTestRun(TestDefinition source, object state) {
            SystemMgr sysMgr = state as SystemMgr;
            // A null or non-SystemMgr state gives Unknown, because the genlock setting cannot be
            // read.
            if (sysMgr == null) {
                source.LastTestRunInfo.Add("Unable to access SystemMgr", DiagnosticStatus.Unknown);
                return;
            }

            // When genlock is disabled, the result is reported as Normal so that a missing signal
            // is only flagged when the system expects one.
            if(sysMgr.ConfigFile.IsGenlockEnabled == false) {
                source.LastTestRunInfo.Add("FrameLock not enabled", DiagnosticStatus.Normal);
                return;
            }

            if(statusPacket.FrameLocked) {
                source.LastTestRunInfo.Add("FrameLock connection detected.", DiagnosticStatus.Normal);
            }
            else {
                // A missing lock is a Warning, not a Problem, so it ranks below an overheating
                // alert.
                source.LastTestRunInfo.Add("FrameLock connection not detected.", DiagnosticStatus.Warning);
            }
        }

        /// <summary>
        /// Runs the test to check the VIC's local and remote temperature sensors, and alerts if overheating conditions are detected.
        /// </summary>
        /// <param name="source">The origin of test run.</param>
        /// <param name="state">Unused by this method.</param>
        protected void temperatureTestRun(TestDefinition source, object state) {
            // The SortedList orders entries by key, so Local is always reported before Remote. Add
            // throws on a duplicate key, so each sensor name must be unique.
            SortedList<string, int> thermalIDs = new SortedList<string, int>();
            thermalIDs.Add("Local", statusPacket.LocalTemp);
            thermalIDs.Add("Remote", statusPacket.RemoteTemp);
            int temp;
            string descriptor;
            DiagnosticStatus status;
            foreach(string key in thermalIDs.Keys) {
                temp = thermalIDs[key];
                descriptor = string.Format("{0} Temperature: {1}F", key, convertCelciusToFarenheit(temp));
                // The threshold is applied to the raw Celsius reading, before conversion, so 80
                // here means 80°C (176°F). A reading of 81 is flagged as a Problem and shown as
                // about 178F, while exactly 80 stays Normal.
                status = temp > 80 ? DiagnosticStatus.Problem : DiagnosticStatus.Normal;
                source.LastTestRunInfo.Add(descriptor, status);
            }
        }
    }
}
