using Vista.SystemManager.FrontPanel;

namespace Vista.Controls.Controller
{
    /// <summary>
    /// Key colours of the device controller's on-screen segments, named as the controller uses
    /// them; each is a colour of the front panel palette (CricketColorPalette). HIDDEN is the
    /// unlit colour. WHITE and WHITE_BRIGHT show the same palette colour but are told apart.
    /// </summary>
    public class PaletteColors : FrontPanelColors
    {
        private PaletteColors(int value)
            : base(value)
        {
        }

        public static readonly PaletteColors HIDDEN = new PaletteColors(0);
        public static readonly PaletteColors RED = new PaletteColors(2);
        public static readonly PaletteColors ORANGE = new PaletteColors(3);
        public static readonly PaletteColors GREEN = new PaletteColors(5);
        public static readonly PaletteColors WHITE = new PaletteColors(8);
        public static readonly PaletteColors WHITE_BRIGHT = new PaletteColors(8);
        public static readonly PaletteColors DARK_RED = new PaletteColors(9);
        public static readonly PaletteColors GRAY_BRIGHT = new PaletteColors(14);
    }
}
