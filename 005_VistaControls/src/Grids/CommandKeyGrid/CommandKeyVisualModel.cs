/*
 * Paints command-key cells in a SourceGrid2 grid: a key number, a script-type indicator image with
 * the key's display text, and PVW and PGM boxes that are filled when the cell reports them active.
 * The background pass recolors the shared visual options for each cell. It uses the cell's
 * register color when one is defined, and the defaults captured in the constructor otherwise.
 * Selected cells always get the defaults. The text pass picks black or white ink from whatever
 * back color the options hold at that moment. Exceptions in either pass are logged as warnings and
 * not rethrown.
 */
using System;
using System.Windows.Forms;
using SourceGrid2;
using SourceGrid2.Cells;
using Vista.Diagnostics;
using FenvoRix;
using System.Drawing;
using Vista.SystemManager;

namespace Vista.Controls.Grids.CommandKeyGrid
{
    public class CommandKeyVisualModel : InfoVisualModel
    {
        /// <summary>
        /// Copies of the option colors taken at construction, so a cell without a register color
        /// can be restored after another cell's register color has overwritten vo.
        /// </summary>
        private Color defaultBackgroundColor, defaultBackgroundColorGradient, defaultForegroundColor;

        public int LastScript = 0;
        public int LastCue = 0;
        public bool LastCueComplete = true;

        #region Construction

        public CommandKeyVisualModel(VisualOptions vo) : base(vo)
        {
            TextAlignment = SourceLibrary.Drawing.ContentAlignment.TopCenter;
            ImageAlignment = SourceLibrary.Drawing.ContentAlignment.MiddleCenter;
            AlignTextToImage = true;

            // These must be read before any background pass runs, because DrawCell_Background
            // writes into vo.BackColor and vo.GradientColorTwo.
            defaultBackgroundColor = vo.BackColor;
            defaultBackgroundColorGradient = vo.GradientColorTwo;
            defaultForegroundColor = vo.ForeColor;

            WordWrap = true;

            // Been getting alot of out of memory exceptions with a lot of command keys on screen
            // so we will not paint the corners round anymore

            this.vo.UseRoundedCorners = false;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Draws Image and Text, also draws the preview and program preview buttons.
        /// </summary>
        protected override void DrawCell_ImageAndText(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            CommandKeyCell ffCell = p_Cell as CommandKeyCell;

            CommandKey value;
            // Cells that are not a CommandKeyCell or hold no CommandKey draw nothing here.
            if (ffCell != null && (value = ffCell.GetValue(p_CellPosition) as CommandKey) != null)
            {
                try
                {
                    Rectangle clr = p_ClientRectangle;
                    // The label area stops at the top of the program button, so text and indicator
                    // never overlap the button boxes.
                    clr.Height = ffCell.ProgramButton.Top - clr.Top;

                    // Shrinks the area by 2 pixels on every side, so a 100x40 area becomes 96x36.
                    clr.Inflate(-2, -2);

                    // Pick the indicator image for the script type
                    Image ind;

                    switch (value.ScriptType)
                    {
                        case ScriptType.MultiAbsolute:
                            ind = Indicators.MULTIABSOLUTE;
                            break;
                        case ScriptType.Absolute:
                            ind = Indicators.ABSOLUTE;
                            break;
                        case ScriptType.MultiRelative:
                            ind = Indicators.MULTIRELATIVE;
                            break;
                        // An unlisted script type falls through to the relative indicator.
                        default:
                        case ScriptType.Relative:
                            ind = Indicators.RELATIVE;
                            break;

                    }
                    Color imgFore = Generic.XPCurrentTheme.CalculateForegroundColor(vo.BackColor);

                    // Only an exact Color.Black result gives black ink; any other computed color
                    // draws in white.
                    Pen imgPen = imgFore == Color.Black ? Pens.Black : Pens.White;
                    Brush imgBrush = imgFore == Color.Black ? Brushes.Black : Brushes.White;

                    // The stored KeyID is zero-based, so KeyID 0 is labeled "1".
                    e.Graphics.DrawString(Convert.ToString(value.KeyID + 1), nameFont, imgBrush, clr.X, clr.Y);

                    // Draw (show text) to screen
                    GridPaint.DrawImageAndText(e.Graphics, clr, ind, ImageAlignment,
                        ImageStretch, value.DisplayText, StringFormat, AlignTextToImage, Border, imgFore, nameFont);

                    // Draw the Preview Button, Fill the Preview color if register is active
                    Rectangle prw = ffCell.PreviewButton;
                    // The box is filled only while preview is active, but its outline and label
                    // are drawn every time.
                    if (ffCell.PreviewActive) using (SolidBrush prwBrush = new SolidBrush(vo.PreviewYellow)) e.Graphics.FillRectangle(prwBrush, prw);
                    e.Graphics.DrawRectangle(imgPen, prw);
                    e.Graphics.DrawString("PVW", infoFont, imgBrush, prw);

                    // Draw the Program Button, Fill the Program color if register is active on program
                    Rectangle pgm = ffCell.ProgramButton;
                    if (ffCell.ProgramActive) using (SolidBrush pgmBrush = new SolidBrush(vo.ProgramRed)) e.Graphics.FillRectangle(pgmBrush, pgm);
                    e.Graphics.DrawRectangle(imgPen, pgm);
                    e.Graphics.DrawString("PGM", infoFont, imgBrush, pgm);
                }
                catch (Exception ex)
                {
                    // A failure partway through leaves the cell partly drawn and only logs a
                    // warning.
                    TraceQueue.Warn(this, "Exception refreshing command key: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Draws the background for the cell.
        /// </summary>
        protected override void DrawCell_Background(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            Rectangle clr = p_ClientRectangle;
            // Shrinks the area by 1 pixel per side before filling, leaving a 1-pixel margin inside
            // the cell.
            clr.Inflate(-1, -1);

            try
            {
                // Selection wins over register color, so a selected key always shows the default
                // colors with the highlight flag set.
                if (p_Cell.Grid.Selection.Contains(p_CellPosition))
                {
                    vo.BackColor = defaultBackgroundColor;
                    vo.GradientColorTwo = defaultBackgroundColorGradient;
                    GridUtils.DrawCellBackground(e.Graphics, clr, vo, true);
                }
                else
                {
                    CommandKeyCell ffCell = p_Cell as CommandKeyCell;
                    if (ffCell != null && ffCell.RegisterColorDefined)
                    {
                        vo.BackColor = ffCell.RegisterColor;
                        // The second gradient color is a darker shade derived from the register
                        // color, so each register keeps its own gradient.
                        vo.GradientColorTwo = Generic.XPCurrentTheme.CalculateGradient(ffCell.RegisterColor, Generic.ColorGradientDirection.Darker);
                    }
                    else
                    {
                        vo.BackColor = defaultBackgroundColor;
                        vo.GradientColorTwo = defaultBackgroundColorGradient;
                    }

                    GridUtils.DrawCellBackground(e.Graphics, clr, vo, false);
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, "Exception refreshing command key background: " + ex.Message);
            }
        }
        #endregion
    }
}
