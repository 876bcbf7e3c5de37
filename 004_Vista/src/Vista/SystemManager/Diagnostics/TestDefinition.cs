using System;
using System.Collections.Generic;

namespace Vista.SystemManager.Diagnostics
{
    /// <summary>
    /// One diagnostic test of a module: what it checks, when it runs, the method that runs it and
    /// what its last run found.
    /// </summary>
    [Serializable]
    public class TestDefinition
    {
        private readonly Dictionary<string, DiagnosticStatus> lastTestRunInfo = new Dictionary<string, DiagnosticStatus>();

        public TestDefinition(DiagnosticType type, RunMode runMode, string description, TestRunHandler handler)
            : this(type, runMode, description, handler, TestCategory.AnalyzeInformation)
        {
        }

        public TestDefinition(DiagnosticType type, RunMode runMode, string description, TestRunHandler handler, TestCategory category)
        {
            Type = type;
            RunMode = runMode;
            Description = description;
            TestRunHandler = handler;
            Category = category;
            LastRunTime = DateTime.MinValue;
        }

        public DiagnosticType Type { get; private set; }
        public RunMode RunMode { get; private set; }
        public string Description { get; private set; }
        public TestRunHandler TestRunHandler { get; private set; }
        public TestCategory Category { get; private set; }

        /// <summary>When the test last ran, DateTime.MinValue before the first run.</summary>
        public DateTime LastRunTime { get; set; }

        /// <summary>Each finding of the last run with its status.</summary>
        public Dictionary<string, DiagnosticStatus> LastTestRunInfo
        {
            get { return lastTestRunInfo; }
        }

        /// <summary>The worst status among the findings of the last run; NotRun when there are none.</summary>
        public DiagnosticStatus LastRunStatus
        {
            get
            {
                DiagnosticStatus worst = DiagnosticStatus.NotRun;
                foreach (DiagnosticStatus status in lastTestRunInfo.Values)
                {
                    if (status > worst)
                    {
                        worst = status;
                    }
                }
                return worst;
            }
        }

        /// <summary>Forgets the last run, as if the test had never run.</summary>
        public void ResetState()
        {
            lastTestRunInfo.Clear();
            LastRunTime = DateTime.MinValue;
        }

        public override string ToString()
        {
            return Type + ": " + LastRunStatus;
        }
    }
}
