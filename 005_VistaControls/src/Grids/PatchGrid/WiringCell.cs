/*
 * Grid cell that covers every row of the grid and records which way its wires run.
 */
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Real;
using SourceGrid2.VisualModels;
using FenvoRix;
using Vista.Extensions;

namespace Vista.Controls.Grids.PatchGrid
{
    public class WiringCell : Cell
    {
        bool leftToRight = true;

        public WiringCell(SourceGrid2.VisualModels.Common vm)
        {
            VisualModel = vm;
        }

        /// <summary>
        /// Spans the cell over all rows of the grid.
        /// </summary>
        /// <param name="p_grid"></param>
        /// <param name="p_Position"></param>
        public override void BindToGrid(Grid p_grid, Position p_Position)
        {
            // The row count is read at bind time and set before the base call, so rows added
            // afterwards are not covered.
            RowSpan = p_grid.RowsCount;
            base.BindToGrid(p_grid, p_Position);
        }

        /// <summary>
        /// Defaults to true; the wiring visual model reads it to pick source and destination
        /// columns.
        /// </summary>
        public bool LeftToRight
        {
            get
            {
                return leftToRight;
            }

            set
            {
                leftToRight = value;
            }
        }
    }
}
