using System.ComponentModel;

namespace FenvoRix
{
    /// <summary>The groups the bitmap test pattern types are listed under.</summary>
    public enum TestPatternCategory
    {
        [Description("Geometric")] Geometric,
        [Description("Color")] Color,
        [Description("Pixel")] Pixel,
        [Description("Stereoscopic")] Stereoscopic,
    }
}
