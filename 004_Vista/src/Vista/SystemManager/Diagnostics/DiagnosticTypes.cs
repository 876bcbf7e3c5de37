using System;

namespace Vista.SystemManager.Diagnostics
{
    /// <summary>
    /// What a diagnostic test checks. A module reports one status per type, the worst of its
    /// tests of that type.
    /// </summary>
    public enum DiagnosticType
    {
        StatusRefresh,
        ModuleType,
        FirmwareExecution,
        FirmwareMatch,
        Calibration,
        Temperature,
        FrameRate,
        FrameLock,
        VideoConnection,
        FanSpeed
    }

    /// <summary>
    /// The result of a test, ordered from best to worst so that the larger value wins when
    /// results are combined. Pass, Alert, Problem and Failed are other names for the same levels.
    /// </summary>
    public enum DiagnosticStatus
    {
        NotRun = 0,
        Normal = 1,
        Pass = Normal,
        Unknown = 2,
        Warning = 3,
        Alert = Warning,
        Problem = Warning,
        Error = 4,
        Failed = Error,
        Critical = 5
    }

    /// <summary>
    /// When a test runs: with the real-time monitor, on a manual request, or both. A test runs
    /// when its mode and the requested mode share a flag.
    /// </summary>
    [Flags]
    public enum RunMode
    {
        None = 0,
        RealTime = 1,
        Manual = 2,
        Both = RealTime | Manual
    }

    /// <summary>
    /// The stage a test belongs to. A module update runs every collecting test first, then the
    /// analysing ones, then the cleanup.
    /// </summary>
    public enum TestCategory
    {
        CollectInformation,
        AnalyzeInformation,
        Cleanup
    }

    /// <summary>
    /// Runs one diagnostic test; it adds its findings to source.LastTestRunInfo. The state is
    /// the SystemMgr the module is checked through.
    /// </summary>
    public delegate void TestRunHandler(TestDefinition source, object state);

    /// <summary>
    /// Supplies the diagnostics container of a frame; null lets the default one be made.
    /// </summary>
    public delegate FrameDiagnostics FrameDiagnosticsRequestHandler(int frameID);
}
