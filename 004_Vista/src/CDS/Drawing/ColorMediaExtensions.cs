using CDS.Drawing;

// In namespace Vista beside MediaExtensions, for the same reason.
namespace Vista
{
    /// <summary>Conversion of the drawing generator's colours to WPF's.</summary>
    public static class ColorMediaExtensions
    {
        public static System.Windows.Media.Color ToMediaColor(this Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
