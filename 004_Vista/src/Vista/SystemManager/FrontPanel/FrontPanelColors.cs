using System;

namespace Vista.SystemManager.FrontPanel
{
    /// <summary>
    /// A front panel button colour: the index of the colour in the 16-colour palette of the
    /// panel (CricketColorPalette). The named colours are the members of the colour families the
    /// panel software uses; panel types add their own names in subclasses.
    /// </summary>
    [Serializable]
    public class FrontPanelColors
    {
        public FrontPanelColors(int value)
        {
            Value = value;
        }

        /// <summary>The palette index.</summary>
        public int Value { get; private set; }

        public static readonly FrontPanelColors Off = new FrontPanelColors(0);
        public static readonly FrontPanelColors Blue1 = new FrontPanelColors(1);
        public static readonly FrontPanelColors Blue2 = new FrontPanelColors(11);
        public static readonly FrontPanelColors Blue3 = new FrontPanelColors(13);
        public static readonly FrontPanelColors Red1 = new FrontPanelColors(2);
        public static readonly FrontPanelColors Red2 = new FrontPanelColors(6);
        public static readonly FrontPanelColors Orange = new FrontPanelColors(3);
        public static readonly FrontPanelColors Yellow = new FrontPanelColors(4);
        public static readonly FrontPanelColors Green1 = new FrontPanelColors(5);
        public static readonly FrontPanelColors Green2 = new FrontPanelColors(7);
        public static readonly FrontPanelColors Green3 = new FrontPanelColors(15);
        public static readonly FrontPanelColors White = new FrontPanelColors(8);
        /// <summary>The page arrows of a paged property list.</summary>
        public static readonly FrontPanelColors PageScroll = new FrontPanelColors(14);

        public static explicit operator FrontPanelColors(int value)
        {
            return new FrontPanelColors(value);
        }

        public override bool Equals(object obj)
        {
            FrontPanelColors other = obj as FrontPanelColors;
            return other != null && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    /// <summary>A new look of the front panel is ready to be shown.</summary>
    public delegate void FrontPanelRefreshHandler(object sender, FrontPanelPresentation display);
}
