/*
 * Paints an info cell and, when its value is a BackgroundContentInfo, adds that value's
 * PixelSpaceName as a small label near the bottom of the cell. The override first runs the base
 * four-argument drawing with false. It then places the label at a fixed 70-pixel horizontal
 * offset. The helper draws the label on a filled rounded rectangle and returns the rectangle it
 * filled.
 */
using System.Drawing;
using System.Windows.Forms;
using SourceGrid3;
using FenvoRix;

namespace Vista.Controls.Grids2.Cells
{
    class BackgroundContentInfoView : InfoView
    {
        /// <summary>
        /// draws the image and text in the cell
        /// </summary>
        /// <param name="cellContext"></param>
        /// <param name="e"></param>
        /// <param name="p_ClientRectangle"></param>
        public override void DrawCellImageAndText(CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            DrawCellImageAndText(cellContext, e, p_ClientRectangle,false);
            InfoCell ic = cellContext.Cell as InfoCell;
            BackgroundContentInfo info;
            if (ic != null && (info = ic.Value as BackgroundContentInfo) != null)
            {
                Graphics g = e.Graphics;
                Rectangle r = p_ClientRectangle;
                int xOffset = 70;
                Rectangle s = this.DrawInfoTextInRoundedRectangle(info.PixelSpaceName,g,r, xOffset, GridUtils.GetBrush(Color.FromArgb(0,40,66)));
                xOffset += s.Width + 2;
            }
        }

        Rectangle DrawInfoTextInRoundedRectangle(string text, Graphics g, Rectangle clientRect, int xOffset, Brush backgroundBrush)
        {
            // Empty or whitespace text draws nothing and returns a zero-size rectangle at the
            // given offset.
            if (string.IsNullOrWhiteSpace(text)) return new Rectangle(xOffset, 0, 0, 0);

            Size textSize = g.MeasureString(text, Font).ToSize();

            // Example: text measuring 40x14 in a cell whose bottom is 100 gives Y = 100 - 14 - 4 =
            // 82, width 44 and height 16, so the box ends two pixels above the cell bottom.
            Rectangle newRect = new Rectangle()
            {
                X = xOffset,
                Y = clientRect.Bottom - textSize.Height - 2 - 2,
                Width = textSize.Width + 4,
                Height = textSize.Height + 2
            };

            using (System.Drawing.Drawing2D.GraphicsPath path = GridUtils.MakeRoundRect(newRect, 2))
            {
                // Antialiasing is left switched on for whatever is drawn next with this Graphics.
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.FillPath(backgroundBrush, path);
            }

            // Moves the text two pixels right and one down so it sits inside the padding added to
            // the box.
            Rectangle rr = newRect; rr.Offset(2, 1);
            g.DrawString(text, this.Font, GridUtils.GetBrush(vo.ForeColor), rr, infoStringFormat);
            return newRect;


        }
    }
}
