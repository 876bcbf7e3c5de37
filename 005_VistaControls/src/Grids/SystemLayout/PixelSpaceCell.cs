/*
 * A PixelSpaceCell holds a pixel-space row's info and an optional PixelSpace object.
 * PixelSpaceVisualModel paints the cell by handing the shared DrawingData, the row's ID and two
 * colours to a WireFramer, which draws into the lower half of the cell.
 */
using FenvoRix;
using FenvoRix;
using Vista.Controls.Grids.PatchGrid;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.VisualModels;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.Cells.Virtual;
using Vista.Drawing;
using Vista.Net;
using Vista.SystemManager;

namespace Vista.Controls.Grids.SystemLayout
{
    public class PixelSpaceCell : InfoCell
    {
        public PixelSpace PixelSpace
        {
            get { return pixelSpace; }
        }

        public PixelSpaceCell(PixelSpaceInfo info, PixelSpaceVisualModel visualModel)
            : base(info, visualModel)
        {
            VisualModel = visualModel;
        }

        /// <summary>
        /// Equals is called on the incoming object, so it must not be null. An equal object leaves
        /// the cell as it is, without a repaint.
        /// </summary>
        public void SetPixelSpace(PixelSpace pixelSpace)
        {
            if (!pixelSpace.Equals(this.pixelSpace))
            {
                this.pixelSpace = pixelSpace;
                Invalidate();
            }
        }

        private PixelSpace pixelSpace = null;
    }

    public class PixelSpaceVisualModel : InfoVisualModel
    {
        //get/set
        public DrawingData DrawingData
        {
            get { return data; }
            set { data = value; }
        }

        public PixelSpaceVisualModel(VisualOptions vo)
            : base(vo)
        {
            this.vo.UseRoundedCorners = false;
        }

        protected override void DrawCell_ImageAndText(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            try
            {
                // Base content is drawn first. The wireframe is added only when DrawingData has
                // been assigned and the value is a PixelSpaceInfo; any exception during painting
                // is caught and ends the draw silently.
                base.DrawCell_ImageAndText(p_Cell, p_CellPosition, e, p_ClientRectangle);

                PixelSpaceCell cell = (PixelSpaceCell)p_Cell;
                PixelSpaceInfo info = (PixelSpaceInfo)p_Cell.GetValue(p_CellPosition);
                if (info == null)
                    return;

                // The wireframe fills the lower half of the client rectangle: Y 10 with height 60
                // gives Y 40 with height 30, full width.
                if (data != null)
                    wf.DrawPixelSpaces(e.Graphics, Color.DarkGray, Color.Yellow, data,
                         info.ID, p_ClientRectangle.X, p_ClientRectangle.Y + p_ClientRectangle.Height / 2,
                         p_ClientRectangle.Width, p_ClientRectangle.Height / 2);
            }
            catch
            {
            }
        }

        WireFramer wf = new WireFramer();
        Vista.SystemManager.DrawingData data = null;
    }
}
