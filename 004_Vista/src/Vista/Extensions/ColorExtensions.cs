namespace Vista.Extensions
{
    /// <summary>
    /// ToCDSColor for files that import Vista.Extensions but not CDS.Drawing (whose Color would
    /// clash there with System.Drawing.Color).
    /// </summary>
    public static class ColorExtensions
    {
        public static CDS.Drawing.Color ToCDSColor(this System.Drawing.Color color)
        {
            return CDS.Drawing.ColorExtensions.ToCDSColor(color);
        }
    }
}
