using System;
using System.Collections;
using System.Text;

namespace Vista.Controller.Modules
{
    /// <summary>
    /// One module of the control panel on a port: sixteen lit buttons and a character display.
    /// The Console keeps the buttons held (Pressed) and the strip's role (ConfigA) and pages
    /// (ConfigB, ConfigC) here.
    /// </summary>
    public class Segment
    {
        public const int ButtonCount = 16;

        /// <summary>
        /// A label takes four characters and a space on the display.
        /// </summary>
        private const int LabelWidth = 5;

        protected CharDisplay display = new CharDisplay();
        protected ArrayList buttons = new ArrayList();

        /// <summary>
        /// One bit per button held down, bit n for button n.
        /// </summary>
        public ushort Pressed;
        public int ConfigA;
        public int ConfigB;
        public int ConfigC;
        public UInt32 FlagsA;
        public UInt32 ModesA;

        public Segment(int portID, SegmentType type)
        {
            PortID = portID;
            SegmentType = type;
            for (int i = 0; i < ButtonCount; i++)
            {
                ColorButton button = new ColorButton();
                button.Clear();
                buttons.Add(button);
            }
        }

        public int PortID { get; private set; }

        public SegmentType SegmentType { get; private set; }

        public ArrayList ColorButtons
        {
            get { return buttons; }
        }

        public ColorButton GetButton(int index)
        {
            if (index < 0 || index >= buttons.Count)
                return null;
            return (ColorButton)buttons[index];
        }

        public void SetButton(int index, string text, PaletteColors color, PaletteColors blinkColor, bool dim)
        {
            SetButton(index, text, (int)color, (int)blinkColor, dim);
        }

        /// <summary>
        /// An index outside the sixteen buttons is ignored.
        /// </summary>
        public void SetButton(int index, string text, int color, int blinkColor, bool dim)
        {
            ColorButton button = GetButton(index);
            if (button == null)
                return;

            button.Text = text == null ? string.Empty : text;
            button.Color = color;
            button.BlinkColor = blinkColor;
            button.Dim = dim;
        }

        public string GetDisplayText()
        {
            return display.DisplayText;
        }

        /// <summary>
        /// One string per display row, each cut or padded to the row width; rows not given are
        /// blank and lines past the last row are dropped.
        /// </summary>
        public void SetDisplay(params string[] rows)
        {
            StringBuilder text = new StringBuilder();
            for (int row = 0; row < display.Height; row++)
            {
                string line = (rows != null && row < rows.Length && rows[row] != null) ? rows[row] : string.Empty;
                text.Append(fit(line, display.Width));
            }
            display.DisplayText = text.ToString();
        }

        /// <summary>
        /// Shows the button labels over their buttons: the buttons run row by row, as many to a
        /// row as there are five-character cells in it, each label cut to four characters.
        /// </summary>
        public void SetDisplayFromButtons()
        {
            int perRow = Math.Max(1, display.Width / LabelWidth);
            StringBuilder text = new StringBuilder();
            for (int row = 0; row < display.Height; row++)
            {
                StringBuilder line = new StringBuilder();
                for (int col = 0; col < perRow; col++)
                {
                    ColorButton button = GetButton(row * perRow + col);
                    string label = button == null ? string.Empty : button.Text;
                    if (label.Length > LabelWidth - 1)
                        label = label.Substring(0, LabelWidth - 1);
                    line.Append(label.PadRight(LabelWidth));
                }
                text.Append(fit(line.ToString(), display.Width));
            }
            display.DisplayText = text.ToString();
        }

        /// <summary>
        /// Writes text over the display from the given row and column, keeping its size.
        /// </summary>
        public void OverwriteDisplayText(int row, int col, string text)
        {
            display.OverwriteText(row, col, text);
        }

        /// <summary>
        /// Brings the display text back to exactly one character per display cell, so that it
        /// can be sent as is.
        /// </summary>
        public void Refresh()
        {
            display.DisplayText = fit(display.DisplayText, display.Width * display.Height);
        }

        /// <summary>
        /// All buttons dark and unlabelled, and a blank display.
        /// </summary>
        public virtual void Clear()
        {
            foreach (ColorButton button in buttons)
                button.Clear();

            display.Clear();
        }

        private static string fit(string text, int width)
        {
            if (text == null)
                text = string.Empty;
            return text.Length > width ? text.Substring(0, width) : text.PadRight(width);
        }
    }
}
