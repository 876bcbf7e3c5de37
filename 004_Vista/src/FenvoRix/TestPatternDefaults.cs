namespace FenvoRix
{
    /// <summary>
    /// The stored test patterns that TestPatternGenerator lists as defaults, in the order it
    /// lists them.
    /// </summary>
    public enum TestPatternDefaults
    {
        ColorBarsGray,
        ColorBarsPluge,
        ColorBarsHorizontal,
        SingleColor,
        ColorRamp8Bit,
        RGBColorGradient8Bit,
        Grid32,
        Grid64,
        Grid128,
        GrayGamma,
        GrayTB16,
        GrayBT16,
        GrayTB32,
        GrayBT32,
        GraySplit16,
        GraySplit32,
        GrillH,
        GrillV,
        SweepBT,
        SweepLR,
        SweepRL,
        SweepTB
    }
}
