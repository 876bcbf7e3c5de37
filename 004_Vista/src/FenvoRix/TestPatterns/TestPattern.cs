/*
 * Holds one test pattern's type, overlays and colours. Assigning Type runs setDefaults, which
 * overwrites every overlay flag and both colours, so anything set before Type is lost. Both
 * constructors set Type first, and the client-data constructor copies the sent values afterwards.
 */
using Color = CDS.Drawing.Color;

namespace FenvoRix.TestPatterns
{
    /// <summary>
    /// The values of one test pattern that TestPatternGenerator draws. Setting Type brings the
    /// overlays and colours back to that type's defaults.
    /// </summary>
    public class TestPattern
    {
        private TestPatternType type;

        public TestPattern()
        {
            Type = TestPatternType.Main;
        }

        /// <summary>The pattern a client sent, with its own colours and overlays.</summary>
        public TestPattern(TestPatternData data)
        {
            Type = data.Type.ToTestPatternType();
            IsOutlineEnabled = data.IsOutlineEnabled;
            IsXEnabled = data.IsXEnabled;
            IsCenterCircleEnabled = data.IsCenterCircleEnabled;
            IsCirclesEnabled = data.IsCirclesEnabled;
            IsGridEnabled = data.IsGridEnabled;
            BackgroundColor = fromArgb(data.BackgroundColor);
            ForegroundColor = fromArgb(data.ForegroundColor);
        }

        public TestPatternType Type
        {
            get { return type; }
            set
            {
                type = value;
                // Runs on every assignment, even of the same type, and only after the field is
                // set, because setDefaults reads it.
                setDefaults();
            }
        }

        public bool IsOutlineEnabled { get; set; }
        public bool IsXEnabled { get; set; }
        public bool IsCenterCircleEnabled { get; set; }
        public bool IsCirclesEnabled { get; set; }
        public bool IsGridEnabled { get; set; }
        public Color BackgroundColor { get; set; }
        public Color ForegroundColor { get; set; }

        private static readonly Color black = Color.FromArgb(0, 0, 0);
        private static readonly Color white = Color.FromArgb(255, 255, 255);

        private static Color fromArgb(uint argb)
        {
            // Takes the bytes from the top down as alpha, red, green and blue: 0xFF336699 gives
            // 255, 51, 102, 153.
            return Color.FromArgb((int)(argb >> 24) & 0xFF, (int)(argb >> 16) & 0xFF, (int)(argb >> 8) & 0xFF, (int)argb & 0xFF);
        }

        private void setDefaults()
        {
            bool main = type == TestPatternType.Main;
            // Main turns on every overlay and Crosshatch only the outline and grid; every other
            // type starts bare. The Color type alone starts on a white background.
            IsOutlineEnabled = main || type == TestPatternType.Crosshatch;
            IsGridEnabled = main || type == TestPatternType.Crosshatch;
            IsXEnabled = main;
            IsCenterCircleEnabled = main;
            IsCirclesEnabled = main;
            BackgroundColor = type == TestPatternType.Color ? white : black;
            ForegroundColor = white;
        }
    }
}
