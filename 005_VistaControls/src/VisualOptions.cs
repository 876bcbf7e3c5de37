using System;
using System.Drawing;

namespace Vista.Controls
{
    /// <summary>
    /// The colours and shapes the grids draw their cells with: the cell and text colours, their
    /// selected forms, the border, an optional vertical gradient from BackColor (or
    /// SelectedBackColor) to GradientColorTwo, rounded corners (RoundPercent of the shorter side)
    /// and the tally colours for program (red) and preview (yellow). Visual models keep a Clone,
    /// so later changes to the caller's copy do not reach them.
    /// </summary>
    [Serializable]
    public class VisualOptions : ICloneable
    {
        public Color ForeColor = Color.White;
        public Color BackColor = Color.FromArgb(64, 64, 64);
        public Color SubTextColor = Color.Silver;
        public Color SelectedForeColor = Color.White;
        public Color SelectedBackColor = Color.FromArgb(10, 179, 255);
        public Color GradientColorTwo = Color.FromArgb(40, 40, 40);
        public Color SelectedGradientColorTwo = Color.FromArgb(0, 110, 160);
        public Color BorderLineColor = Color.Black;
        public Color SelectedBorderLineColor = Color.White;
        public Color ProgramRed = Color.Red;
        public Color PreviewYellow = Color.Yellow;
        public bool UseGradientBackground;
        public bool UseRoundedCorners;
        public int RoundPercent = 20;

        public VisualOptions()
        {
        }

        /// <summary>
        /// Default options on the given cell colour (the grids pass one of PaletteColors).
        /// </summary>
        public VisualOptions(Color backColor)
        {
            BackColor = backColor;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
