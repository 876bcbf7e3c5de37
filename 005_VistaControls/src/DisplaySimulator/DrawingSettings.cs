/*
 * Holds a set of drawing options as mutable auto-properties with no behavior of their own: a shape
 * geometry and brushes, stretch and size limits, border, softness, shadow and text settings, and a
 * hardware-opacity flag. The aliases take Geometry and Brush from WPF media, while points, sizes,
 * colors, sides and the text size and position types come from CDS.Drawing.
 */
using System;
using System.Windows.Media;
using Vista.Drawing;

using Geometry = System.Windows.Media.Geometry;
using Brush = System.Windows.Media.Brush;
using Stretch = CDS.Drawing.Stretch;
using Point = CDS.Drawing.Point;
using Size2d = CDS.Drawing.Size;
using Color = CDS.Drawing.Color;
using Side = CDS.Drawing.Side;
using TextSize = CDS.Drawing.TextSize;
using TextPosition = CDS.Drawing.TextPosition;


namespace Vista.Controls.DisplaySimulator
{
    public class DrawingSettings
    {
        #region Public Properties

        public Geometry Shape { get; set; }

        public Stretch Stretch { get; set; }

        /// <summary>
        /// Starts at 1 rather than 0, like StretchAspectRatioScale; properties with no initializer
        /// start at their type's default value.
        /// </summary>
        public double StretchAspectRatio { get; set; } = 1;

        public double StretchAspectRatioScale { get; set; } = 1;

        public Size2d Size { get; set; }

        public Size2d MaximumSize { get; set; }

        /// <summary>
        /// Each instance gets its own Size2d with both dimensions set to 1.
        /// </summary>
        public Size2d DivisibleBy { get; set; } = new Size2d(1, 1);
      
        public int MaximumPixels { get; set; }

        public Brush BackgroundBrush { get; set; }

        public Brush ContentBrush { get; set; }

        public int BorderThickness { get; set; }

        public Brush BorderBrush { get; set; }

        /// <summary>
        /// Side.Right is the default here, whereas TextLocation has no initializer and starts at
        /// its type's default.
        /// </summary>
        public Side BorderGrowingMode { get; set; } = Side.Right; 

        public double Softness { get; set; }

        public bool ShadowIsEnabled { get; set; }

        public Point ShadowOffset { get; set; }

        public int ShadowSize { get; set; }

        public double ShadowSoftness { get; set; }

        public Color ShadowColor { get; set; }

        public double ShadowOpacity { get; set; }

        public String Text { get; set; }

        public TextSize TextSize { get; set; }

        public Color TextColor { get; set; }

        public Color TextBackgroundColor { get; set; }

        public Side TextLocation { get; set; }

        public TextPosition TextPosition { get; set; }

        public bool UseHardwareOpacity { get; set; }

        #endregion
    }
}
