/*
 * Paints InfoCell contents: a thumbnail near the right edge, the name and info string at the top
 * left, and tally and wrench indicators driven by the cell's flags. The background goes through
 * GridUtils.DrawCellBackground using the options stored at construction, chosen by whether the
 * grid's selection contains the cell. The border hook is left empty, so no separate border is
 * painted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.Cells.Views;
using SourceGrid2.VisualModels;
using SourceGrid2.Cells;
using SourceGrid2;

namespace Vista.Controls.Grids
{
    public class InfoVisualModel : Common
    {
        /// <summary>
        /// Static fonts built from the application font family are shared by every instance.
        /// </summary>
        protected static readonly Font infoFont = new Font(Vista.Controls.MainApplicationFont.MainFont.FontFamily, 8.5f);
        protected static readonly Font nameFont = new Font(Vista.Controls.MainApplicationFont.MainFont.FontFamily, 10f);
        protected VisualOptions vo = null;
        /// <summary>
        /// Keeps the result of vo.Clone() rather than the caller's object for all colour and fill
        /// choices.
        /// </summary>
        public InfoVisualModel(VisualOptions vo)
        {
            this.vo = (VisualOptions)vo.Clone();
            ImageAlignment = SourceLibrary.Drawing.ContentAlignment.MiddleLeft;
            TextAlignment = SourceLibrary.Drawing.ContentAlignment.TopLeft;
        }

        /// <summary>
        /// Draws layered items into the cell rectangle in a fixed order; any exception stops this
        /// cell's remaining drawing and goes no further.
        /// </summary>
        protected override void DrawCell_ImageAndText(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            try
            {
                // The direct cast requires the cell to be an InfoCell; any other type throws and
                // is absorbed by the catch.
                InfoCell cell = (InfoCell)p_Cell;
                InfoBase info = p_Cell.GetValue(p_CellPosition) as InfoBase;
                if (info == null) return;

                //draw thumb
                Rectangle thumbRect = new Rectangle(p_ClientRectangle.Right - 40 - 25, p_ClientRectangle.Top, 40, 40);
                // Any lookup result with a null Image is skipped, so the cell just has no
                // thumbnail.
                ThumbnailImage thB = ThumbnailManager.GetThumbnail(info.Thumbnail, true);
                if (thB != null)
                {
                    Image thumb = thB.Image;
                    if (thumb != null)
                        GridPaint.DrawImageAndText(
                            e.Graphics,
                            thumbRect,
                            thumb,
                            ImageAlignment,
                            ImageStretch,
                            null,
                            StringFormat,
                            AlignTextToImage,
                            Border,
                            ForeColor,
                            p_Cell.Grid.Font);
                }

                //draw name
                Rectangle rect1 = p_ClientRectangle;
                // The name is inset 6 pixels from the top-left corner in the 10-point font.
                rect1.X += 6;
                rect1.Y += 6;
                GridPaint.DrawImageAndText(
                    e.Graphics,
                    rect1,
                    null,
                    ImageAlignment,
                    ImageStretch,
                    info.Name,
                    StringFormat,
                    AlignTextToImage,
                    Border,
                    vo.ForeColor,
                    nameFont);

                //draw info string
                Rectangle rect2 = p_ClientRectangle;
                rect2.X = rect1.X;
                // The info line sits 13 pixels below the name, in the 8.5-point font and the
                // options' SubTextColor.
                rect2.Y = rect1.Y + 13;
                string info1Str = info.InfoString;
                GridPaint.DrawImageAndText(
                    e.Graphics,
                    rect2,
                    null,
                    ImageAlignment,
                    ImageStretch,
                    info1Str,
                    StringFormat,
                    AlignTextToImage,
                    Border,
                    vo.SubTextColor,
                    infoFont);

                if (cell.TallyProgram)
                {
                    // Red program tally at the top right; the yellow preview icon goes 19 pixels
                    // lower, so both can show at once.
                    Rectangle tallyRect = new Rectangle(p_ClientRectangle.Right - 20, p_ClientRectangle.Top + 5, 16, 16);
                    GridPaint.DrawImageAndText(
                     e.Graphics,
                     tallyRect,
                     Indicators.TALLY_RED,
                     ImageAlignment,
                     ImageStretch,
                     null,
                     StringFormat,
                     AlignTextToImage,
                     Border,
                     vo.ForeColor,
                     p_Cell.Grid.Font);
                }

                if (cell.TallyPreview)
                {
                    Rectangle tallyRect = new Rectangle(p_ClientRectangle.Right - 20, p_ClientRectangle.Top + 24, 16, 16);
                    GridPaint.DrawImageAndText(
                     e.Graphics,
                     tallyRect,
                     Indicators.TALLY_YELLOW,
                     ImageAlignment,
                     ImageStretch,
                     null,
                     StringFormat,
                     AlignTextToImage,
                     Border,
                     vo.ForeColor,
                     p_Cell.Grid.Font);
                }

                if (cell.ConfigMode)
                {
                    // The wrench sits 20 pixels left of the thumbnail box, e.g. Right - 85 for the
                    // thumbnail at Right - 65.
                    Rectangle configRect = new Rectangle(thumbRect.X - 20, p_ClientRectangle.Top + 5, 16, 16);
                    GridPaint.DrawImageAndText(
                     e.Graphics,
                     configRect,
                     Indicators.WRENCH,
                     ImageAlignment,
                     ImageStretch,
                     null,
                     StringFormat,
                     AlignTextToImage,
                     Border,
                     vo.ForeColor,
                     p_Cell.Grid.Font);
                }
            }
            catch
            { }
        }

        protected override void DrawCell_Background(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            Rectangle updatedRect = p_ClientRectangle;
            // Shrinks the rectangle 1 pixel on each side so that neighbouring cell outlines don't
            // overlap.
            updatedRect.Inflate(-1, -1);
            try
            {
                if (p_Cell.Grid.Selection.Contains(p_CellPosition))
                    GridUtils.DrawCellBackground(e.Graphics, updatedRect, vo, true);
                else
                    GridUtils.DrawCellBackground(e.Graphics, updatedRect, vo, false);
            }
            catch
            { }
        }

        /// <summary>
        /// Empty override: the base border is suppressed and only the outline from
        /// DrawCell_Background shows.
        /// </summary>
        protected override void DrawCell_Border(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {

        }
    }
}
