/*
 * Reuses the patch grid output visual model unchanged, except that cells are drawn with square
 * corners.
 */
using Vista.Drawing;
using Vista.Controls.Grids.PatchGrid;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using System.Windows.Forms;
using Vista.Drawing;
using FenvoRix;
using Vista.Net;
namespace Vista.Controls.Grids.SystemLayout
{
    public class OutputVisualModel : Vista.Controls.Grids.PatchGrid.OutputVisualModel
    {
        public OutputVisualModel(VisualOptions vo)
            : base(vo)
        {
            this.vo.UseRoundedCorners = false;
        }
    }
}
