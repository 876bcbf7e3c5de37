/*
 * PageCellId packs a page number and a cell number into one integer as page * 1000 + cell, and
 * Page and Cell recover them by division and remainder. EmptyCell is a grid cell that keeps the
 * data row and column it stands for and shows them as its text.
 */
using Kleinware.LikeType;
using SourceGrid2.Cells.Real;

using SourceGrid2;

namespace Vista.Controls.Grids
{
    public class PageCellId : LikeType<int>
    {
        public PageCellId(int id)
            : base(id, false)
        { }


        /// <summary>
        /// For example, page 3 and cell 42 give 3042. The cell number must stay below 1000, or it
        /// carries into the page part.
        /// </summary>
        public PageCellId(int page, int cell)
            : this(page * 1000 + cell)
        {
        }


        public int Page
        {
            get { return Value / 1000; }
        }


        public int Cell
        {
            get { return Value % 1000; }
        }


    }


    public class EmptyCell : Cell
    {
        int dataRow;
        int dataCol;

        public int DataRow
        {
            get { return dataRow; }
        }


        public int DataCol
        {
            get { return dataCol; }
        }


        public EmptyCell(int dataRow, int dataCol)
        {
            this.dataRow = dataRow;
            this.dataCol = dataCol;
            // The column comes first, so row 2 and column 5 show as "(5,2)".
            this.Value = "(" + dataCol + "," + dataRow + ")";
        }
    }
}
