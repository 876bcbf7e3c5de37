/*
 * A SourceGrid2 visual model that sets a very dark blue background and black text. It then
 * overrides the border, background and image-and-text drawing steps with empty bodies, so cells
 * using it draw none of these themselves.
 */
using System.Windows.Forms;

using System.Drawing;

using SourceGrid2.VisualModels;
using SourceGrid2.Cells;


namespace Vista.Controls.Grids
{
    public class EmptyVisualModel : Common
    {
        public EmptyVisualModel()
        {
            this.BackColor = Color.FromArgb(0, 0, 30);
            this.ForeColor = Color.Black;
        }

        /// <summary>
        /// Leaving this body empty skips the base border drawing. The two overrides below do the
        /// same for their steps.
        /// </summary>
        protected override void DrawCell_Border(ICellVirtual p_Cell, SourceGrid2.Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
        }


        protected override void DrawCell_Background(ICellVirtual p_Cell, SourceGrid2.Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
        }


        protected override void DrawCell_ImageAndText(ICellVirtual p_Cell, SourceGrid2.Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
        }
    }
}
