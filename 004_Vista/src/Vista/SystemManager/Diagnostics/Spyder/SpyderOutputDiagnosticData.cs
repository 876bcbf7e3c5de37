/*
 * Adds a frame-period check for output modules to the common Spyder module diagnostics. The
 * override of createStatusPacket makes the inherited collection fill an OutputStatusPacket. The
 * new manual test compares that packet's frame period with the control board's packet, which is
 * held in the static master field set when frame 0, port 0 is collected.
 */
using System;
using System.Collections.Generic;
using FenvoRix;
using Vista.HAL.Spider;

namespace Vista.SystemManager.Diagnostics.Spyder
{
    [Serializable]
    public class SpyderOutputDiagnosticData : SpyderModuleDiagnosticData
    {
        #region Properties
        /// <summary>
        /// Null until a status packet has been collected, or if the packet is not an
        /// OutputStatusPacket.
        /// </summary>
        protected OutputStatusPacket outputStatus
        {
            get { return this.statusPacket as OutputStatusPacket; }
        }
        #endregion
        #region Constructors
        public SpyderOutputDiagnosticData(int frameID, int portID, SpyderIdentPacket ident)
            : base(frameID, portID, ident)
        {
        }
        #endregion
        #region Overridden Members
        protected override StatusPacket createStatusPacket()
        {
            return new OutputStatusPacket();
        }
        protected override void initializeTestDefinitions(List<TestDefinition> tests)
        {
            base.initializeTestDefinitions(tests);

            string description = "Checks frame rate programmed into module";
            // Runs only in Manual mode, not with the real-time tests.
            TestDefinition testDef = new TestDefinition(DiagnosticType.FrameRate, RunMode.Manual, description, new TestRunHandler(this.framePeriodTestRun));
            tests.Add(testDef);
        }
        #endregion
        #region TestRun Handlers

        #region New Test Run Handlers

        /// <summary>
        /// Status stays Normal when no control packet has been published. Otherwise the periods may
        /// differ by at most 2: control 167 with output 169 is Normal, and 170 is a Warning. The
        /// value is shown in tenths of a millisecond, so 167 reads as 16.7ms.
        /// </summary>
        protected void framePeriodTestRun(TestDefinition source, object state)
        {
            SystemMgr sys;
            bool success = this.systemMgrAndControlStatusPresent(source, state, out sys);
            if (!success)
                return;

            UInt16 value = this.outputStatus.FramePeriod;
            DiagnosticStatus status = DiagnosticStatus.Normal;

            if(SpyderOutputDiagnosticData.masterControlStatusPacket != null)
            {
                int delta = Math.Abs(SpyderOutputDiagnosticData.masterControlStatusPacket.FramePeriod - value);
                status = delta <= 2 ? DiagnosticStatus.Normal : DiagnosticStatus.Warning;
            }

            string message = string.Format("Frame Period: {0} ({1}ms)", value, value/10.0f);
            source.LastTestRunInfo.Add(message, status);
        }
        #endregion

        /// <summary>
        /// Fails with Unknown when sys or its ConfigFile is null, using the same message for both
        /// cases. It also fails when no output status packet is available.
        /// </summary>
        private bool systemMgrAndControlStatusPresent(TestDefinition source, object state, out SystemMgr sys)
        {
            sys = state as SystemMgr;
            if (sys == null || sys.ConfigFile == null)
            {
                source.LastTestRunInfo.Add("Unable to run test: SystemMgr is null", DiagnosticStatus.Unknown);
                return false;
            }

            if (this.outputStatus == null)
            {
                source.LastTestRunInfo.Add("Unable to run test: Output Status Packet is null", DiagnosticStatus.Unknown);
                return false;
            }

            return true;
        }
        #endregion
    }
}
