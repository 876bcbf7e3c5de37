/*
 * Grid cell renderer for DX4 outputs. It draws the base image and text, then a wireframe of the
 * cell's output in the lower half from DrawingData. When that output is the configured output, it
 * also adds a wrench icon at the bottom left.
 */
using System.Drawing;
using System.Windows.Forms;
using SourceLibrary.Drawing;
using SourceGrid2;
using SourceLibrary;
using FenvoRix;
using Vista.Drawing;
using Vista.SystemManager;

namespace Vista.Controls.Grids.SystemLayout
{
    public class OutputDX4VisualModel : InfoVisualModel
    {

        Vista.SystemManager.DrawingData data;

        public Vista.SystemManager.DrawingData DrawingData
        {
            get { return data; }
            set { data = value; }
        }
        
        Vista.Drawing.WireFramer wf = new Vista.Drawing.WireFramer();
        public OutputDX4VisualModel(VisualOptions vo)
            : base(vo)
        {
            this.vo.UseRoundedCorners = false;
        }
        
        protected override void DrawCell_ImageAndText(SourceGrid2.Cells.ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, System.Drawing.Rectangle p_ClientRectangle)
        {
            // The cell value is expected to be the output's info; any other value leaves info
            // null.
            SpyderOutputDX4Info info = p_Cell.GetValue(p_CellPosition) as SpyderOutputDX4Info;
            base.DrawCell_ImageAndText(p_Cell, p_CellPosition, e, p_ClientRectangle);
            // Lower half of the cell; for a 100x40 cell at (0,0) the wireframe is (0,20,100,20).
            Rectangle wireframe = new Rectangle(p_ClientRectangle.X,p_ClientRectangle.Y+p_ClientRectangle.Height/2,p_ClientRectangle.Width,p_ClientRectangle.Height/2);
           
            // Any exception while drawing, including a null info, is caught, so the cell still
            // shows what the base class drew.
            try
            {
                wf.DrawOutput(e.Graphics, vo.SubTextColor, Color.Yellow, data, info.ID, wireframe.X, wireframe.Y, wireframe.Width, wireframe.Height, false);
                if (data == null)
                    return;
                if (info.ID == data.ConfigOutput)
                {
                    Rectangle imageLoc = p_ClientRectangle;
                    // Shrinks the area by 2 pixels on each side so the icon sits inside the
                    // border.
                    imageLoc.Inflate(-2, -2);
                    SourceGrid2.GridPaint.DrawImageAndText(e.Graphics, imageLoc, Indicators.WRENCH, SourceLibrary.Drawing.ContentAlignment.BottomLeft, false, string.Empty, null, false, this.Border, this.vo.ForeColor, infoFont);
                }
            }
            catch { }
        }
    }
}
