namespace Vista.Controls.Controller
{
    /// <summary>
    /// Key colours of the device controller's on-screen segments; a value is the index of the
    /// colour in the front panel palette (CricketColorPalette), so it casts to FrontPanelColors.
    /// HIDDEN is the unlit colour.
    /// </summary>
    public enum PaletteColors
    {
        HIDDEN = 0,
        RED = 2,
        ORANGE = 3,
        GREEN = 5,
        WHITE = 8,
        WHITE_BRIGHT = 8,
        DARK_RED = 9,
        GRAY_BRIGHT = 14
    }
}
