namespace FenvoRix.TestPatterns
{
    /// <summary>
    /// The pattern a TestPattern draws. Its members carry the names of FenvoRix.TestPatternType,
    /// the type clients send, and convert to and from it by name.
    /// </summary>
    public enum TestPatternType
    {
        Main,
        Crosshatch,
        Dots,
        ColorBars,
        Color,
        GrayScale,
        Gradient,
        HorizontalGrill,
        VerticalGrill,
        StereoLeftRight,
        StereoTopBottom,
    }
}
