/*
 * A placeholder view that paints a cell black with a rounded gradient and writes its grid position
 * in yellow. Cells outside the fixed header rows and columns also get a second line with the
 * position counted from the first data row and column.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using SourceGrid3;


namespace Vista.Controls.Grids2.Cells
{
    public class EmptyView : SourceGrid3.Cells.Views.ViewBase
    {
        #region Init

        public EmptyView()
        {
            this.BackColor = Color.Black;
            this.ForeColor = Color.Blue;
            // Uses the application's main font family at size 10.
            this.Font = new Font(Vista.Controls.MainApplicationFont.MainFont.FontFamily, 10);
        }

        #endregion

        #region Drawing

        public override void DrawCell(CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            try
            {
                e.Graphics.FillRectangle(Brushes.Black, p_ClientRectangle);
                // The gradient runs between BackColor (black) and ForeColor (blue).
                GridUtils.DrawCellBackgroundRoundedGradient(e.Graphics, p_ClientRectangle, this.BackColor, this.ForeColor,Color.Empty);
                // Gives the absolute position as "(column,row)", for example "(3,5)".
                string s = "(" + cellContext.Position.Column.ToString() + "," + cellContext.Position.Row.ToString() + ")";
                Rectangle r = p_ClientRectangle;
                r.Inflate(-3, -3);
                SizeF size = e.Graphics.MeasureString(s, this.Font);
                int h = (int)Math.Round(size.Height); 
                r.Height = h;
                e.Graphics.DrawString(s, this.Font, Brushes.Yellow, r);

                if (cellContext.Position.Row >= cellContext.Grid.FixedRows && cellContext.Position.Column >= cellContext.Grid.FixedColumns)
                {
                    // The second line is skipped when two text lines would not fit in the cell
                    // height minus three pixels.
                    if (h * 2 > p_ClientRectangle.Height - 3) return;
                    // Example: with one fixed column and one fixed row, absolute (3,5) becomes
                    // "(2,4)".
                    s = "(" + (cellContext.Position.Column - cellContext.Grid.FixedColumns).ToString() + "," + (cellContext.Position.Row - cellContext.Grid.FixedRows).ToString() + ")";
                    r.Y += h;
                    e.Graphics.DrawString(s, this.Font, Brushes.Yellow, r);
                }
            }
            catch { }
        }

        public override object Clone()
        {
            // MemberwiseClone is a shallow copy, so the clone shares the same Font instance.
            EmptyView view = base.MemberwiseClone() as EmptyView;

            return view;
        }

        #endregion
    }
}
