namespace Vista.Extensions
{
    /// <summary>Conversions between GDI+ colours and the product's own Color (FenvoRix.TestPatterns.Color).</summary>
    public static class ColorExtensions
    {
        public static FenvoRix.TestPatterns.Color ToCDSColor(this System.Drawing.Color color)
        {
            return FenvoRix.TestPatterns.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static System.Drawing.Color ToDrawingColor(this FenvoRix.TestPatterns.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
