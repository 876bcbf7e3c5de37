using System;
using System.Collections.Generic;

using Vista.SystemManager.Cricket;

namespace Vista.SystemManager.Diagnostics.Cricket.LE
{
    [Serializable]
    public class OPMainModuleDiagnosticData : OPModuleDiagnosticData
    {
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="OPMainModuleDiagnosticData"/> class.
        /// </summary>
        /// <param name="frameID">The frame ID.</param>
        /// <param name="ident">The ident.</param>
        public OPMainModuleDiagnosticData(int frameID, CricketIdentPacket ident)
            : base(frameID, ident)
        {
        }

        /// <summary>
        /// Initializes the test definitions.
        /// </summary>
        /// <param name="tests">The tests.</param>
        protected override void initializeTestDefinitions(List<TestDefinition> tests)
        {
            // Base definitions go in first, so the temperature test follows the inherited tests.
            base.initializeTestDefinitions(tests);
            string description;
            TestDefinition test;

            // Temperature test definitions
            description = "Monitors temperature sensors available on the board, and alerts of overheating conditions.";
            test = new TestDefinition(DiagnosticType.Temperature, RunMode.RealTime, description, temperatureTestRun);
            tests.Add(test);
        }

        protected void temperatureTestRun(TestDefinition source, object state)
        {
            // The sorted keys make Local report before Remote. Adding a duplicate name would
            // throw.
            SortedList<string, int> temperatures = new SortedList<string, int>();
            temperatures.Add("Local", statusPacket.LocalTemp);
            temperatures.Add("Remote", statusPacket.RemoteTemp);

            int temperature;
            string info;
            DiagnosticStatus status;
            foreach (string name in temperatures.Keys)
            {
                temperature = temperatures[name];

                // Fahrenheit is used only for the displayed text.
                info = string.Format("{0} Temperature: {1}F", name, convertCelciusToFarenheit(temperature));
                // The threshold applies to the raw Celsius reading, not the converted value. A
                // reading of exactly 80 is still reported as Normal, so every sensor yields an
                // entry.
                status = (temperature > 80) ? DiagnosticStatus.Failed : DiagnosticStatus.Normal;

                source.LastTestRunInfo.Add(info, status);
            }
        }

        #endregion
    }
}
