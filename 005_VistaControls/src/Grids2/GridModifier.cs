/*
 * Extends the grid with two switchable behaviours: it can keep the view from scrolling to a newly
 * selected cell, and it can draw translucent lines between data cells after the normal cell
 * painting. Both are controlled by public fields. The line fields are read on every paint, so
 * changing them takes effect at the next repaint. Pens come from the shared color-keyed cache in
 * GridUtils.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid3;

namespace Vista.Controls.Grids2
{
    public class GridModifier : Grid
    {
        public bool ScrollToCellOnSelection = true;

        //--- Default Supported Grid Line Characteristics
        public bool ShowHorizontalGridLines = false;
        public bool ShowVerticalGridLines = false;
        public int GridLineAlpha = 20;
        public Color GridLineColor = Color.White;
        public int GridLineWidth = 2;

        /// <summary>
        /// When scrolling to the selection is off, this reports the current scrollbar values and
        /// false instead of a position that would bring the cell into view.
        /// </summary>
        protected override bool GetScrollPositionToShowCell(Position p_Position, out Point p_NewScrollPosition)
        {
            if (this.ScrollToCellOnSelection)
                return base.GetScrollPositionToShowCell(p_Position, out p_NewScrollPosition);
            else
            {
                p_NewScrollPosition = new Point(HScrollBar.Value, VScrollBar.Value);
                return false;
            }
        }

        protected override void PanelPaint(GridSubPanel p_Panel, PaintEventArgs e)
        {
            // The cells are painted first, so the lines are drawn over them.
            base.PanelPaint(p_Panel, e);
            try
            {
                // Lines are drawn only on the data-cell panel, so fixed header panels keep their
                // plain look.
                if (p_Panel.SubPanelType == GridSubPanelType.DataCells)
                {
                    if (this.ShowHorizontalGridLines)
                    {
                        // Starting at 1 leaves out a line above the first row; each later row gets
                        // one line at its top edge.
                        for (int r = 1; r < RowsCount; r++)
                        {
                            int nTop = Rows.GetTop(r);
                            // Row tops are grid coordinates, so the vertical scroll offset is
                            // subtracted to turn them into panel coordinates.
                            if (VScrollBarVisible)
                                nTop -= this.VScrollBar.Value;
                            // GridLineAlpha is on the 0 to 255 scale, so the default of 20 gives a
                            // faint line.
                            e.Graphics.DrawLine(GridUtils.GetPen(Color.FromArgb(this.GridLineAlpha, this.GridLineColor), this.GridLineWidth), e.ClipRectangle.Left, nTop, e.ClipRectangle.Right, nTop);
                        }
                    }

                    if (this.ShowVerticalGridLines)
                    {
                        for (int n = 1; n < ColumnsCount; n++)
                        {
                            int nLeft = Columns.GetLeft(n);
                            if (HScrollBarVisible)
                                nLeft -= this.HScrollBar.Value;
                            e.Graphics.DrawLine(GridUtils.GetPen(Color.FromArgb(this.GridLineAlpha, this.GridLineColor), this.GridLineWidth), nLeft, e.ClipRectangle.Top, nLeft, e.ClipRectangle.Bottom);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Try to get.. if fail, just leave..
                Vista.Diagnostics.TraceQueue.Error(this, exc, "Exception in GridModifier PanelPaint: " + exc.Message);
            }
        }


    }
}
