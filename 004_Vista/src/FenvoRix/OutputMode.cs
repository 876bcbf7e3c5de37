namespace FenvoRix
{
    /// <summary>
    /// Normal is 0. SourceMon is 7, after the stereo modes. Auxiliary, last, is an unscaled
    /// auxiliary output showing the source its config's UnscaledAuxSourceType and Id name.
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
        Optioplex,
        Auxiliary
    }
}
