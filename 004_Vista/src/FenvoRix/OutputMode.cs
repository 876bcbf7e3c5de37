namespace FenvoRix
{
    /// <summary>
    /// Normal is 0. SourceMon is last at 7, after the stereo modes.
    /// </summary>
    public enum OutputMode
    {
        Normal,
        Scaled,
        OpMon,
        SourceConfig,
        PassiveLeft,
        PassiveRight,
        ActiveStereo,
        SourceMon,
        Optioplex
    }
}
