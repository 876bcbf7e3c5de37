/*
 * Adds control-module tests to the Spyder module diagnostics: a frame lock test and a frame period
 * test, both run in real time. resetErrorCounters stores the current hardware counters as
 * baselines. The frame lock test then reports how far each counter has moved since then, marking
 * any change as Critical. Both tests first require the state object to be a SystemMgr with a
 * config file and a ControlStatusPacket to be present; otherwise they record one Unknown line and
 * stop.
 */
using System;
using System.Collections.Generic;
using Vista.HAL.Spider;
using Vista.SystemManager;

namespace Vista.SystemManager.Diagnostics.Spyder
{
    [Serializable]
    public class SpyderControlDiagnosticData : SpyderModuleDiagnosticData
    {
        public SpyderControlDiagnosticData(int frameID, int portID, SpyderIdentPacket ident) 
            : base(frameID, portID, ident) { }

        protected ControlStatusPacket controlStatus
        {
            // Null when no status packet exists yet or when it is a different packet type.
            get { return statusPacket as ControlStatusPacket; }
        }

        protected override HAL.Spider.StatusPacket createStatusPacket()
        {
            return new ControlStatusPacket();
        }

        private int frameLockErrorCount = 0;
        private int referenceLockErrorCount = 0;
        private int expansionBadPacketCount = 0;
        private int expansionPacketCount = 0;
        /// <summary>
        /// Returns false without calling the base reset when there is no control status, so the
        /// baselines keep their earlier values.
        /// </summary>
        protected override bool resetErrorCounters(SystemMgr sys)
        {
            if (controlStatus == null)
            {
                return false;
            }

            frameLockErrorCount = controlStatus.FrameLockErrorCount;
            referenceLockErrorCount = controlStatus.RefLockErrorCount;
            expansionBadPacketCount = controlStatus.ExpansionBadPacketCount;
            expansionPacketCount = controlStatus.ExpansionPacketCount;
            return base.resetErrorCounters(sys);
        }

        protected override void initializeTestDefinitions(List<TestDefinition> tests)
        {
            base.initializeTestDefinitions(tests);

            string description = "Monitors for Genlock errors on master frame (if enabled), or frame lock / data errors on downstream slave frames";
            TestDefinition td = new TestDefinition(DiagnosticType.FrameLock, RunMode.RealTime, description, frameLockErrorTestRun);
            tests.Add(td);

            description = "Checks frame rate programmed into module";
            td = new TestDefinition(DiagnosticType.FrameRate, RunMode.RealTime, description, framePeriodTestRun);
            tests.Add(td);
        }

        protected void framePeriodTestRun(TestDefinition source, object state)
        {
            SystemMgr sys;
            if (!systemMgrAndControlStatusPresent(source, state, out sys))
            {
                return;
            }

            ushort framePeriod = controlStatus.FramePeriod;
            DiagnosticStatus status = DiagnosticStatus.Normal;

            // With no master packet the result stays Normal. For example, master 167 against 169
            // is Normal, while 166 against 169 is Critical.
            if (masterControlStatusPacket != null)
            {
                // any difference of +/- 2 is within tolerance
                int diff = Math.Abs(masterControlStatusPacket.FramePeriod - framePeriod);
                status = (diff <= 2) ? DiagnosticStatus.Normal : DiagnosticStatus.Critical;
            }
            // The period is shown divided by 10, so 167 appears as 16.7ms.
            string period = string.Format("Frame Period: {0} ({1}ms)", framePeriod, framePeriod / 10f);
            source.LastTestRunInfo.Add(period, status);
        }

        protected void frameLockErrorTestRun(TestDefinition source, object state)
        {
            SystemMgr sys;
            if (!systemMgrAndControlStatusPresent(source, state, out sys))
            {
                return;
            }

            // Frame 0 with genlock enabled skips the expansion and frame lock lines and reports
            // only reference lock errors. Frame 0 with genlock disabled reports only that genlock
            // is off.
            if (FrameID == 0)
            {
                if (!sys.ConfigFile.IsGenlockEnabled)
                {
                    source.LastTestRunInfo.Add("Genlock not enabled", DiagnosticStatus.Normal);
                    return;
                }
            }
            else
            {
                source.LastTestRunInfo.Add("Expansion Data Errors: " + (controlStatus.ExpansionBadPacketCount - expansionBadPacketCount), controlStatus.ExpansionBadPacketCount == expansionBadPacketCount ? DiagnosticStatus.Normal : DiagnosticStatus.Critical);
                // The packet count is informational and always Normal.
                source.LastTestRunInfo.Add("Expansion Data Packets: " + (controlStatus.ExpansionPacketCount - expansionPacketCount), DiagnosticStatus.Normal);
                source.LastTestRunInfo.Add("Frame lock errors: " + (controlStatus.FrameLockErrorCount - frameLockErrorCount), controlStatus.FrameLockErrorCount == frameLockErrorCount ? DiagnosticStatus.Normal : DiagnosticStatus.Critical); 
            }
            source.LastTestRunInfo.Add("Reference lock errors: " + (controlStatus.RefLockErrorCount - referenceLockErrorCount), controlStatus.RefLockErrorCount == referenceLockErrorCount ? DiagnosticStatus.Normal : DiagnosticStatus.Critical);
        }

        private bool systemMgrAndControlStatusPresent(TestDefinition source, object state, out SystemMgr sys)
        {
            sys = state as SystemMgr;
            if (sys == null || sys.ConfigFile == null)
            {
                source.LastTestRunInfo.Add("Unable to run test: SystemMgr is null", DiagnosticStatus.Unknown);
                return false;
            }

            if (controlStatus == null)
            {
                source.LastTestRunInfo.Add("Unable to run test: Control Packet is null", DiagnosticStatus.Unknown);
                return false;
            }
            return true;
        }
    }
}
