/*
 * Holds the dark palette as static brushes that bindings can read, running from black (0,0,0) for
 * the window background up to near-white (235,235,235) for highlighted text. Each brush is created
 * once when the class is first used. The private setters mean only this class can replace a brush,
 * and no code shown here does so.
 */
using System.Windows.Media;

namespace Vista.Controls.Themes
{
    public static class BindableXPCurrentTheme
    {
        public static Brush WindowBackground { get; private set; } = new SolidColorBrush(Color.FromRgb(0, 0, 0));
        public static Brush ToolbarBackground { get; private set; } = new SolidColorBrush(Color.FromRgb(30, 30, 30));

        public static Brush PanelTitleBackground { get; private set; } = new SolidColorBrush(Color.FromRgb(30, 30, 30));
        public static Brush StatusBarBackground { get; private set; } = new SolidColorBrush(Color.FromRgb(51, 51, 51));
        public static Brush PanelTitleBorder { get; private set; } = new SolidColorBrush(Color.FromRgb(51, 51, 51));
        public static Brush TextColor { get; private set; } = new SolidColorBrush(Color.FromRgb(165, 165, 165));
        public static Brush HighlightedTextColor { get; private set; } = new SolidColorBrush(Color.FromRgb(235, 235, 235));
        public static Brush ItemBackgroundColor { get; private set; } = new SolidColorBrush(Color.FromRgb(51, 51, 51));
    }
}
