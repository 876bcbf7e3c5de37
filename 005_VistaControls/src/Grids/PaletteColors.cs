using System.Drawing;

namespace Vista.Controls.Grids
{
    /// <summary>
    /// Named cell colours the key grids give their VisualOptions: function keys are drawn on
    /// charcoal, command keys on a dark rufous (red-brown).
    /// </summary>
    public static class PaletteColors
    {
        public static readonly Color Charcoal = Color.FromArgb(54, 69, 79);
        public static readonly Color DarkRufous = Color.FromArgb(96, 24, 12);
    }
}
