using System.ComponentModel;

namespace FenvoRix
{
    /// <summary>
    /// The test pattern types a client asks for, both the bitmap generator's and those a frame's
    /// hardware generator supports. Descriptions name the pattern as the lists show it.
    /// </summary>
    public enum TestPatternType
    {
        [Description("Main")] Main,
        [Description("Convergence::Crosshatch")] Crosshatch,
        [Description("Convergence::Dots")] Dots,
        [Description("Color Bars")] ColorBars,
        [Description("Color")] Color,
        [Description("Gray Scale")] GrayScale,
        [Description("Gradient")] Gradient,
        [Description("Grill::Horizontal")] HorizontalGrill,
        [Description("Grill::Vertical")] VerticalGrill,
        [Description("Stereoscopic::Left/Right")] StereoLeftRight,
        [Description("Stereoscopic::Top/Bottom")] StereoTopBottom,
    }
}
