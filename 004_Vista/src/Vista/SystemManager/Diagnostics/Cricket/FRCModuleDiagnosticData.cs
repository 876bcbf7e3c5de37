/*
 * Provides diagnostics for an FRC input channel. It supplies an FRCStatusPacket as the module's
 * status packet and names the channel by its slot and port. It also adds a real-time frame-rate
 * test that reads the stereo sync and DVI frequencies from that packet.
 * FRCMainModuleDiagnosticData extends the test list by calling this class's
 * initializeTestDefinitions first.
 */
using System;
using System.Collections.Generic;
using Vista.HAL;
using Vista.SystemManager.Cricket;
using Vista.SystemManager.Cricket.LE.Packets;

namespace Vista.SystemManager.Diagnostics.Cricket
{
    [Serializable()]
    public class FRCModuleDiagnosticData : CricketModuleDiagnosticData
    {
        #region Properties

        /// <summary>
        /// The as cast yields null when rawStatusPacket is not an FRCStatusPacket, so the test
        /// handlers that read it depend on the packet being of that type.
        /// </summary>
        protected FRCStatusPacket statusPacket
        { get { return rawStatusPacket as FRCStatusPacket; } }

        #endregion //Properties

        #region Constructors

        //FrameID and CricketIdentPacket MUST be set in the constructor
        public FRCModuleDiagnosticData(int frameID, CricketIdentPacket identPacket) : base(frameID, identPacket) { }

        #endregion //Constructors

        #region Public Methods

        public override String Name
        {
            get
            {
                // For slot 2 and port 1 this gives "Input Channel: Slot 2 Port 1".
                return String.Format("Input Channel: Slot {0} Port {1}", identPacket.SlotID, identPacket.PortID);
            }
        }


        protected override Packet createStatusPacket()
        { return new FRCStatusPacket(); }

        protected override void initializeTestDefinitions(List<TestDefinition> tests)
        {
            base.initializeTestDefinitions(tests); //only initialize default tests

            TestDefinition td;
            String desc;

            //Frame rate test definition
            desc = "Reports the stereo sync input rate detected on the 3-Pin Din, as well as the detected DVI input vertical frequency, measured in Hz";
            td = new TestDefinition(DiagnosticType.FrameRate, RunMode.RealTime, desc, inputSyncDetectedTestRun);
            tests.Add(td);
        }

        #endregion //Public Methods

        #region Test Run Handlers

        protected void inputSyncDetectedTestRun(TestDefinition source, object state)
        {
            String s = "Stereo Connector: ";

            // Only an exact zero means no sync. Any other value is printed with up to two decimals
            // and trailing zeros dropped, so 59.94 gives "59.94Hz Detected" and 60 gives "60Hz
            // Detected".
            if (statusPacket.StereoSyncFreq == 0f)
                s += "No Sync Detected";
            else
                s += String.Format("{0:0.##}Hz Detected", statusPacket.StereoSyncFreq);

            // Both lines are always reported as Normal, so a missing sync shows in the text but is
            // never raised as an error.
            source.LastTestRunInfo.Add(s, DiagnosticStatus.Normal);

            s = "DVI Connector: ";

            if (statusPacket.DVI_DetectedFrequency == 0f)
                s += "No Sync Detected";
            else
                s += String.Format("{0:0.##}Hz Detected", statusPacket.DVI_DetectedFrequency);

            source.LastTestRunInfo.Add(s, DiagnosticStatus.Normal);
        }


        #endregion Test Run Handlers
    }
}
