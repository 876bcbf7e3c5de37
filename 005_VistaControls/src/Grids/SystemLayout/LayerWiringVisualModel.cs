/*
 * Draws connection lines in a wiring column that sits between layer rows and pixel-space rows. The
 * cell's value is the DrawingData. For each grid row whose cell in the target column is a
 * PixelSpaceCell, every program and preview key frame on that pixel space gets a line from its
 * layer's row to the pixel space's row. Line colour tells a program pixel space from any other,
 * and line alpha follows the key frame's transparency.
 */
using FenvoRix;
using Vista.Drawing;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.VisualModels;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoRix;
using Vista.Controls.Grids.PatchGrid;
using Vista.Net;
using Vista.SystemManager;
using Rectangle = System.Drawing.Rectangle;
namespace Vista.Controls.Grids.SystemLayout
{
    public class LayerWiringVisualModel : SourceGrid2.VisualModels.Common
    {
        private Pen selPen = new Pen(Color.Yellow, 2);

        public LayerWiringVisualModel()
            : base()
        {

        }

        /// <summary>
        /// Background and border are left undrawn so only the lines show over the grid.
        /// </summary>
        protected override void DrawCell_Background(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            //no background
        }

        protected override void DrawCell_Border(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            //no border
        }
        protected override void DrawCell_ImageAndText(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            try
            {
                DrawingData data = (DrawingData)p_Cell.GetValue(p_CellPosition);
                if (data == null)
                    return;

                WiringCell wiringCell = p_Cell as WiringCell;
                if (wiringCell == null)
                    return;

                // When LeftToRight is true, layers sit in the column to the left and pixel spaces
                // to the right; when it is false the two neighbours swap.
                int LeftCol = wiringCell.LeftToRight ? p_CellPosition.Column - 1 : p_CellPosition.Column + 1;
                int RightCol = wiringCell.LeftToRight ? p_CellPosition.Column + 1 : p_CellPosition.Column - 1;

                for (int l = 0; l < p_Cell.Grid.RowsCount; l++)
                {
                    PixelSpaceCell pixelSpaceCell = p_Cell.Grid.GetCell(new Position(l, RightCol)) as PixelSpaceCell;

                    if (pixelSpaceCell == null)
                        continue;

                    PixelSpaceInfo psi = (PixelSpaceInfo)pixelSpaceCell.Value;
                    //to be more efficient we reverse the loop and count getting the 
                    //severity row for each layer as it must be done anyway. this is 
                    //to avoid another inner loop to find the layer info.
                    int layerCount = data.DrawingKeyFrames.Count;
                    //get the keyframes.
                    IList<DrawingKeyFrame>[] lists = new IList<DrawingKeyFrame>[] { 
                        data.DrawingKeyFrames.Values, data.PreviewDrawingKeyFrames.Values };

                    foreach (IList<DrawingKeyFrame> dkfList in lists)
                    {
                        foreach (DrawingKeyFrame dkf in dkfList)
                        {
                            if (dkf.PixelSpaceID == psi.ID)
                            {
                                // Layers are listed bottom-up: with 4 program key frames, layer ID
                                // 0 maps to row 3 and ID 3 to row 0. The count comes from the
                                // program list and is also used for preview frames.
                                int row = layerCount - dkf.LayerID - 1;

                                // Each endpoint sits at the vertical middle of its row, on the
                                // facing edge of its column.
                                Point p1 = new Point(p_Cell.Grid.Columns[LeftCol].Right, p_Cell.Grid.Rows[row].Top + p_Cell.Grid.Rows[row].Height / 2);
                                Point p2 = new Point(p_Cell.Grid.Columns[RightCol].Left, p_Cell.Grid.Rows[l].Top + p_Cell.Grid.Rows[l].Height / 2);
                                //adjust for the vscrollbar if visible.
                                if (p_Cell.Grid.VScrollBar != null)
                                {
                                    // The scroll position is subtracted from both ends so the
                                    // lines follow the scrolled rows.
                                    p1.Y -= p_Cell.Grid.VScrollBar.Value;
                                    p2.Y -= p_Cell.Grid.VScrollBar.Value;
                                }

                                //get the transparency.
                                byte up = (byte)~dkf.Transparency;

                                // Alpha is the bitwise complement of Transparency truncated to a
                                // byte, so transparency 0 gives alpha 255 (opaque) and 64 gives
                                // 191. Crimson marks a program pixel space and gold any other. A
                                // frame whose pixel space is not found draws nothing.
                                DrawingPixelSpace dps = data.GetPixelSpace(dkf.PixelSpaceID);
                                if (dps != null)
                                {
                                    using (Pen anaPen = new Pen(Color.FromArgb(up, dps.IsProgram ? Color.Crimson : Color.Gold)))
                                    {
                                        e.Graphics.DrawLine(anaPen, p1, p2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
