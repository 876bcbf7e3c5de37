/*
 * Extends the FRC input-channel diagnostics with a real-time temperature test that reports the
 * board's local and remote sensor readings, in Fahrenheit, and flags each one above 80 as an
 * error.
 */
using System;
using System.Collections.Generic;
using Vista.HAL;
using Vista.SystemManager.Cricket;
using Vista.SystemManager.Cricket.LE.Packets;

namespace Vista.SystemManager.Diagnostics.Cricket
{
    [Serializable()]
    public class FRCMainModuleDiagnosticData : FRCModuleDiagnosticData
    {
        //FrameID and CricketIdentPacket MUST be set in the constructor
        public FRCMainModuleDiagnosticData(int frameID, CricketIdentPacket identPacket) : base(frameID, identPacket) { }

        #region Public Methods

        protected override void initializeTestDefinitions(List<TestDefinition> tests)
        {
            // The inherited tests are added first, so the temperature test comes after the
            // frame-rate test in the list.
            base.initializeTestDefinitions(tests); //only initialize default tests

            TestDefinition td;
            String desc;

            desc = "Monitors temperature sensors available on the board, and alerts of overheating conditions.";
            td = new TestDefinition(DiagnosticType.Temperature, RunMode.RealTime, desc, temperatureTestRun);
            tests.Add(td);
        }

        #endregion //Public Methods

        #region Test Run Handlers

        protected void temperatureTestRun(TestDefinition source, object state)
        {
            // The keys are two distinct literals, so Add never meets a duplicate, and the loop
            // visits Local before Remote.
            var temps = new SortedList<String, int>();

            temps.Add("Local", statusPacket.LocalTemp);
            temps.Add("Remote", statusPacket.RemoteTemp);

            foreach (String tempKey in temps.Keys)
            {
                int value = temps[tempKey];
                String text = String.Format("{0} Temperature: {1}F", tempKey, convertCelciusToFarenheit(value));
                // The threshold is checked against the raw packet value, not the converted number
                // shown in the text, so a raw 81 is an error and a raw 80 is normal.
                DiagnosticStatus status = value > 80 ? DiagnosticStatus.Error : DiagnosticStatus.Normal;

                source.LastTestRunInfo.Add(text, status);
            }
        }


        #endregion //Test Run Handlers
    }
}
