/*
 * Diagnostic data for input channel modules that reads status packet fields and turns them into
 * test result lines. The base class's packet factory is overridden to build an FRCStatusPacket.
 * Each initializeTestDefinitions override calls its base first and then appends its own real-time
 * test. Each test callback reads the typed status packet and adds a message and status to the test
 * definition's LastTestRunInfo. The main-module subclass inherits the frame-rate test and adds a
 * temperature test.
 */
using System;
using System.Collections.Generic;

using Vista.HAL;
using Vista.SystemManager.Cricket;
using Vista.SystemManager.Cricket.LE;
using Vista.SystemManager.Cricket.LE.Packets;

namespace Vista.SystemManager.Diagnostics.Cricket.LE
{
    [Serializable()]
    public class FRCModuleDiagnosticData : CricketModuleDiagnosticData
    {
        /// <summary>
        /// The `as` cast yields null for any other packet type, so the test callbacks need the raw
        /// packet to be an FRCStatusPacket.
        /// </summary>
        protected FRCStatusPacket statusPacket
        {
            get { return rawStatusPacket as FRCStatusPacket; }
        }

        public FRCModuleDiagnosticData(int frameID, CricketIdentPacket identPacket) : base(frameID, identPacket)
        { }

        public override string Name
        {
            get { return string.Format("Input Channel: Slot {0} Port {1}", identPacket.SlotID, identPacket.PortID); }
        }

        protected override Packet createStatusPacket()
        {
            return new FRCStatusPacket();
        }

        protected override void initializeTestDefinitions(List<TestDefinition> tests)
        {
            // Base tests are registered first, so they come before this class's tests in the list.
            base.initializeTestDefinitions(tests);
            TestDefinition td;
            string desc;

            desc = "Reports the stereo sync input rate detected on the 3-Pin Din, as well as the detected DVI " +
                    "input vertical frequency, measured in Hz";
            td = new TestDefinition(DiagnosticType.FrameRate, RunMode.RealTime, desc, inputSyncDetectedTestRun);
            tests.Add(td);
        }

        protected void inputSyncDetectedTestRun(TestDefinition source, object state)
        {
            string newInfo = "Stereo Connector: ";
            // A frequency of exactly zero means no sync. Any other value is shown with up to two
            // decimals, so 59.94 prints "59.94Hz Detected" and 60 prints "60Hz Detected".
            if (statusPacket.StereoSyncFreq == 0F)
            {
                newInfo += "No Sync Detected";
            }
            else
            {
                newInfo += string.Format("{0:0.##}Hz Detected", statusPacket.StereoSyncFreq);
            }
            // Both connector lines are reported as Normal even when no sync is found.
            source.LastTestRunInfo.Add(newInfo, DiagnosticStatus.Normal);

            newInfo = "DVI Connector: ";
            if (statusPacket.DVI_DetectedFrequency == 0F)
            {
                newInfo += "No Sync Detected";
            }
            else
            {
                newInfo += string.Format("{0:0.##}Hz Detected", statusPacket.DVI_DetectedFrequency);
            }
            source.LastTestRunInfo.Add(newInfo, DiagnosticStatus.Normal);
        }
    }

    [Serializable()]
    public class FRCMainModuleDiagnosticData : FRCModuleDiagnosticData
    {
        public FRCMainModuleDiagnosticData(int frameID, CricketIdentPacket identPacket) : base(frameID, identPacket)
        { }

        protected override void initializeTestDefinitions(List<TestDefinition> tests)
        {
            // The frame-rate test from the base is kept, so the main module runs both tests.
            base.initializeTestDefinitions(tests);
            TestDefinition td;
            string desc;

            desc = "Monitors temperature sensors available on the board, and alerts of overheating conditions.";
            td = new TestDefinition(DiagnosticType.Temperature, RunMode.RealTime, desc, temperatureTestRun);
            tests.Add(td);
        }

        protected void temperatureTestRun(TestDefinition source, object state)
        {
            // SortedList orders keys by string, so "Local" is reported before "Remote".
            SortedList<string, int> sensorData = new SortedList<string, int>();
            sensorData.Add("Local", statusPacket.LocalTemp);
            sensorData.Add("Remote", statusPacket.RemoteTemp);

            int temp;
            string newInfo;
            DiagnosticStatus status;

            foreach (string sensorName in sensorData.Keys)
            {
                temp = sensorData[sensorName];
                newInfo = string.Format("{0} Temperature: {1}F", sensorName, convertCelciusToFarenheit(temp));
                // The threshold is checked against the raw packet value, not the converted display
                // value: a reading of 81 is an Error and 80 is Normal.
                status = temp > 80 ? DiagnosticStatus.Error : DiagnosticStatus.Normal;

                source.LastTestRunInfo.Add(newInfo, status);
            }
        }
    }
}
