namespace Vista.SystemManager.Net
{
    /// <summary>
    /// Whether a frame restarts after its configuration was set: always, only when the
    /// configuration changed, or never.
    /// </summary>
    public enum RestartOptions
    {
        NoRestart,
        RestartIfNeeded,
        ForceRestart
    }
}
