/*
 * Draws connection lines across a wiring column, between pixel-space cells on one side and output
 * cells on the other, using the DrawingData stored as the wiring cell's value. For each output row
 * whose config is in normal or stereoscopic mode, it finds the program pixel spaces whose
 * rectangles touch the output rectangle. It then draws a grey line from each matching pixel-space
 * cell to the output cell. Background and border are left blank so only the lines show. Any
 * failure is swallowed, leaving the column partly drawn.
 */
using System.Collections.Generic;
using System.Linq;
using SourceGrid2.VisualModels;
using System.Windows.Forms;
using System.Drawing;
using FenvoRix;
using SourceGrid2;
using SourceGrid2.Cells;
using Vista.Drawing;
using Vista.Net;
using FenvoRix;
using Vista.Drawing;
using Vista.Extensions;
using Vista.SystemManager;
using OutputCell = Vista.Controls.Grids.SystemLayout.OutputCell;

namespace Vista.Controls.Grids.PatchGrid
{
    public class PixelSpaceWiringVisualModel : SourceGrid2.VisualModels.Common
    {
        /// <summary>
        /// Thin grey pen used for every wire.
        /// </summary>
        Pen pen = new Pen(Color.Gray, 1.0F);
        Pen selPen = new Pen(Color.Yellow, 2.0F);

        public PixelSpaceWiringVisualModel()
        {
        }

        protected override void DrawCell_Background(ICellVirtual cell, Position cellPosition, PaintEventArgs e, Rectangle clientRectangle)
        {
            // don't draw anything
        }

        protected override void DrawCell_Border(ICellVirtual cell, Position cellPosition, PaintEventArgs e, Rectangle clientRectangle)
        {
            // don't draw anything
        }

        protected override void DrawCell_ImageAndText(ICellVirtual cell, Position cellPosition, PaintEventArgs e, Rectangle clientRectangle)
        {
            try
            {
                // The wiring cell's value carries the layout; without it nothing is drawn.
                Vista.SystemManager.DrawingData data = cell.GetValue(cellPosition) as Vista.SystemManager.DrawingData;
                if (data == null)
                    return;

                WiringCell wc = cell as WiringCell;
                if (wc == null)
                    return;

                // Determine which column to start at
                int srcColumn = wc.LeftToRight ? cellPosition.Column - 1 : cellPosition.Column + 1;
                // LeftToRight puts pixel spaces one column to the left and outputs one to the
                // right; otherwise the two swap. For example, a wiring cell in column 2 reads from
                // column 1 and wires to column 3.
                int dstColumn = wc.LeftToRight ? cellPosition.Column + 1 : cellPosition.Column - 1;

                Rectangle r = Rectangle.Empty;

                // Let's iterate through all the output cells (one column over from the Wiring Cell)
                for (int row = 0; row < cell.Grid.RowsCount; row++)
                {
                    // Rows whose destination column holds no InfoCell are skipped.
                    InfoCell ic = cell.Grid.GetCell(new Position(row, dstColumn)) as InfoCell;     // Output
                    if (ic == null) continue;

                    List<System.Drawing.Rectangle> rects = new List<System.Drawing.Rectangle>();

                    // output source
                    //   output configs
                    OutputCell oc = ic as OutputCell;
                    SpyderOutputInfo outputInfo;
                    if (oc != null && (outputInfo = oc.Value as SpyderOutputInfo) != null)
                    {
                        DrawingOutput drawingOutput = data.GetOutputConfig(outputInfo.ID);
                        if (drawingOutput != null)
                        {
                            // Only normal and stereoscopic outputs get wires; other modes, or a
                            // missing config, leave the list empty and the row is skipped.
                            if (drawingOutput.OutputMode == OutputMode.Normal || drawingOutput.OutputMode.IsStereoscopic())
                                rects = new List<System.Drawing.Rectangle> { drawingOutput.Rectangle };
                        }
                    }

                    if (rects != null && rects.Count > 0)
                    {
                        // Get program pixel spaces that touch
                        List<DrawingPixelSpace> psis = new List<DrawingPixelSpace>();

                        // A pixel space is added once per touching output rectangle; with the
                        // single rectangle built above, that is at most once.
                        foreach (var ps in data.PixelSpaces.Values)
                        {
                            if (ps != null && ps.IsProgram)
                            {
                                foreach (System.Drawing.Rectangle rect in rects)
                                {
                                    if (Vista.Drawing.RectUtils.RectanglesTouch(ps.Rect, rect))
                                        psis.Add(ps);
                                }
                            }
                        }

                        foreach (DrawingPixelSpace psi in psis)
                        {
                            // For each PixelSpaceCell on the left side that is also a program pixel space, draw a line over in the track between the
                            // left and right columns.

                            for (int prow = 0; prow < cell.Grid.RowsCount; prow++)  // pixel space
                            {
                                // Scans the whole source column for the cell whose pixel-space ID
                                // matches, so each match costs one pass over all rows.
                                PixelSpaceCell rightCell = cell.Grid.GetCell(prow, srcColumn) as PixelSpaceCell;
                                if (rightCell != null)
                                {
                                    PixelSpaceInfo psInfo = rightCell.Value as PixelSpaceInfo;
                                    if (psInfo != null)
                                    {
                                        if (psInfo.ID == psi.ID)
                                        {
                                            PixelSpaceCell leftCell = rightCell;

                                            // Starts at the middle of the pixel-space cell's right
                                            // edge; for example, a cell at (0,40) sized 120x30
                                            // gives (120,55).
                                            Point leftPoint = new Point(leftCell.LocationRelative.X + leftCell.Size.Width, leftCell.LocationRelative.Y + (leftCell.Size.Height / 2));
                                            // Ends at the middle of the output cell's left edge; a
                                            // cell at (200,10) sized 150x40 gives (200,30).
                                            Point rightPoint = new Point(ic.LocationRelative.X, ic.LocationRelative.Y + (ic.Size.Height / 2));

                                            e.Graphics.DrawLine(pen, leftPoint, rightPoint);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch
            {
                // pass
            }
        }
    }
}
