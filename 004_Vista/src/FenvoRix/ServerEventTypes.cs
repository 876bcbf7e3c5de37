namespace FenvoRix
{
    /// <summary>
    /// The event code a server puts in bytes 10 and 11 (low byte first) of the UDP packets it
    /// sends to its clients. The first five match the tracing levels of an alert.
    /// </summary>
    public enum ServerEventTypes : ushort
    {
        Information = 0,
        Success = 1,
        Warning = 2,
        Error = 3,
        Failure = 4,
        /// <summary>Sent by a server so clients know it is there.</summary>
        Ping = 5,
        ServerPing = Ping,
        DrawingDataChanged = 6,
        ScriptRun = 7,
        FileChange = 8,
        FrontPanelChange = 9,
        DataObjectChanged = 10,
        AutoSyncComplete = 11,
        EffectComplete = 12,
        InputConfigLoaded = 13,
        OutputConfigLoaded = 14,
        StillLoaded = 15,
        PixelSpacesChanged = 16,
        SourceSelected = 17,
        ScriptModified = 18,
        UserDiagnosticsRefreshed = 19
    }
}
