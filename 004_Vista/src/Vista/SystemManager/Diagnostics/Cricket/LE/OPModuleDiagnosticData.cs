/*
 * Provides diagnostics for a Cricket output module, reading its state from the OutputStatusPacket
 * created by createStatusPacket. It adds two real-time tests: a frame-lock test that lists the
 * lock and reference flags, and an HDCP test that lists the connection and authentication details.
 * The HDCP test marks an exceeded device-count or repeater-depth limit as an error. Resetting
 * error counters looks up the matching outputs in the Cricket HAL and clears their lock and
 * reference flags.
 */
using System;
using System.Collections.Generic;
using Vista.HAL;
using FenvoRix;
using Vista.SystemManager.Cricket;
using Vista.SystemManager.Cricket.LE;
using Vista.SystemManager.Cricket.LE.Packets;

namespace Vista.SystemManager.Diagnostics.Cricket.LE
{
    [Serializable()]
    public class OPModuleDiagnosticData : CricketModuleDiagnosticData
    {
        #region Properties

        protected OutputStatusPacket statusPacket
        { get { return rawStatusPacket as OutputStatusPacket; } }

        #endregion //Properties

        #region Constructor

        //FrameID and CricketIdentPacket MUST be set in the constructor
        public OPModuleDiagnosticData(int frameID, CricketIdentPacket ident) : base(frameID, ident) { }

        #endregion //Constructor

        #region Public Methods

        protected override Packet createStatusPacket()
        { return new OutputStatusPacket(); }


        /// <summary>
        /// Returns false without changing anything when the HAL is not a HALCricketBase. Otherwise
        /// it returns true, even when no output matched.
        /// </summary>
        protected override bool resetErrorCounters(SystemMgr sys)
        {
            if (!(sys.HAL is HALCricketBase)) { return false; } //no error counters to clear (for this HAL)

            foreach (OutputBase o in (sys.HAL as HALCricketBase).Outputs)
            {
                // An output matches only when both its frame and its port equal this module's, so
                // the same port in another frame is left untouched.
                if (o.FrameID == FrameID && o.PortID == this.identPacket.PortID)
                {
                    OutputCricket targetOutput = o as OutputCricket;
                    // A matching output that is not an OutputCricket is skipped without any
                    // report.
                    if (targetOutput != null)
                        targetOutput.ClearOutputLockAndReferenceFlags();
                }
            }

            return true;
        }

        protected override void initializeTestDefinitions(List<TestDefinition> tests)
        {
            base.initializeTestDefinitions(tests); //only initialize default tests

            TestDefinition td;
            String desc;

            //Frame rate test definition
            desc = "Monitors the outputs ability to lock to the internal VI frame rate.";
            td = new TestDefinition(DiagnosticType.FrameLock, RunMode.RealTime, desc, frameRateTestRun);
            tests.Add(td);


            //Video connection
            desc = "Monitors the HDCP connection status of the output (if enabled)";
            td = new TestDefinition(DiagnosticType.VideoConnection, RunMode.RealTime, desc, hdcpConnectionStateTestRun);
            tests.Add(td);

        }

        #endregion //Public Methods

        #region Test Run Handlers

        protected void hdcpConnectionStateTestRun(TestDefinition source, object state)
        {
            // When nothing is connected, a single summary line stands in for the connection and
            // authentication lines.
            if (statusPacket.HdcpConnectionState == HdcpOutputConnectionState.Not_Connected)
                source.LastTestRunInfo.Add("HDCP Status: Disabled or no output device(s) connected", DiagnosticStatus.Normal);
            else
            {
                source.LastTestRunInfo.Add("HDCP Connection: " + statusPacket.HdcpConnection, DiagnosticStatus.Normal);
                source.LastTestRunInfo.Add("HDCP Authenticated: " + statusPacket.HdcpAuthenticated, DiagnosticStatus.Normal);

                // Device count and repeater depth are listed only after authentication succeeds.
                // Each one turns Error when its max-exceeded flag is set.
                if (statusPacket.HdcpAuthenticated)
                {
                    source.LastTestRunInfo.Add("HDCP Device Count: " + statusPacket.HdcpDeviceCount, statusPacket.HdcpMaxDeviceCountExceeded ? DiagnosticStatus.Error : DiagnosticStatus.Normal);
                    source.LastTestRunInfo.Add("HDCP Repeater Depth: " + statusPacket.HdcpRepeaterDepth, statusPacket.HdcpMaxRepeaterCascadeExceeded ? DiagnosticStatus.Error : DiagnosticStatus.Normal);
                }
            }

            // The retry count and the state name are added in every case. A Not_Connected run
            // therefore yields three lines, an unauthenticated connection four, and an
            // authenticated one six.
            source.LastTestRunInfo.Add("HDCP Connection Retries: " + statusPacket.HdcpConnectionRetries, DiagnosticStatus.Normal);



            source.LastTestRunInfo.Add("HDCP Status Detail: " + statusPacket.HdcpConnectionState.ToString(), DiagnosticStatus.Normal);
        }

        protected void frameRateTestRun(TestDefinition source, object state)
        {
            // All four values are reported as Normal whatever they are, so a lost lock or a lost
            // reference appears only in the text.
            source.LastTestRunInfo.Add("Frame Lockable: " + statusPacket.FrameLockable, DiagnosticStatus.Normal);

            source.LastTestRunInfo.Add("Frame Locked: " + statusPacket.FrameLocked, DiagnosticStatus.Normal);
            source.LastTestRunInfo.Add("Lost Lock Detected: " + statusPacket.LostLockHasOccurred, DiagnosticStatus.Normal);

            source.LastTestRunInfo.Add("Lost Reference Detected: " + statusPacket.LostReferenceHasOccurred, DiagnosticStatus.Normal);
        }

        #endregion //Test Run Handlers
    }
}
