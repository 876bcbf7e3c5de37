namespace CDS.Drawing
{
    /// <summary>
    /// Turns a UI colour into the data model's CDS.Drawing.Color.
    /// </summary>
    public static class ColorExtensions
    {
        public static Color ToCDSColor(this System.Drawing.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
