/*
 * Draws output cells with register and thumbnail hidden, so the name starts at the inset edge. The
 * background turns into a gray gradient when DrawingData reports the output's configuration
 * invalid, and is the standard background otherwise. On top of the base content it adds an overlay
 * indicator and a wireframe of the output from DrawingData.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Vista.Drawing;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Views;
using Vista.Drawing;

namespace Vista.Controls.Grids2.Cells
{
	public class OutputView : InfoView
	{
		public OutputView() : base( false, false, false )
		{
		}

		public override void DrawCellBackground(CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle)
		{
			try
			{
				OutputCell cell = cellContext.Cell as OutputCell;

				// Without data or an OutputCell, no background at all is painted, not even the
				// default one.
				if( data != null && cell != null )
				{
					if( cell.Info != null )
					{
						int outputId = cell.Info.ID;

                        string error;
                        if (data.OutputConfigurationIsValid(outputId, out error) == false)
                        {
                            Rectangle r = p_ClientRectangle;

                            // The gradient runs top to bottom, from dark gray to gray, with a
                            // border in the view's line colour.
                            using (LinearGradientBrush b = new LinearGradientBrush(r.Location, new Point(r.Left, r.Bottom), Color.DarkGray, Color.Gray))
                            {
                                e.Graphics.FillRectangle(b, p_ClientRectangle);
                            }

                            using (Pen p = new Pen(vo.BorderLineColor))
                            {
                                e.Graphics.DrawRectangle(p, p_ClientRectangle);
                            }
                        }
                        else
                        {
                            base.DrawCellBackground(cellContext, e, p_ClientRectangle);
                        }
					}
				}
			}
			catch( Exception e2 )
			{
				trace("Exception drawing layer cell background: " + e2.Message );
			}
		}

		public override void DrawCellImageAndText(CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle)
		{
			base.DrawCellImageAndText(cellContext, e, p_ClientRectangle);

			Rectangle r = p_ClientRectangle;
			r.Inflate(-2, -2);

			try
			{
				OutputCell cell = cellContext.Cell as OutputCell;

				if( data != null && cell != null )
				{
					if( cell.Info != null )
					{
					    // 16x16 indicator slot near the top-right of the inset. After the overlay
					    // icon the X moves 20 pixels left.
					    Rectangle out6i = new Rectangle( r.Right-20, r.Y+2, 16, 16 );
					    if( cell.OverlayEnabled )
					    {
						    e.Graphics.DrawImage( Indicators.OPMON_OVERLAY, out6i );
						    out6i.X -= 20;
					    }
					}
				}
			}
			catch( Exception e2 )
			{
				trace("Exception drawing layer cell: " + e2.Message );
			}
		}

		protected override void drawWireframe( Graphics g, InfoBase info, System.Drawing.Rectangle destination )
		{
			if( data != null && info != null )
				wireFramer.DrawOutput( g, WireFrameColor, HighlightedWireFrameColor, data, info.ID, destination.X, destination.Y, destination.Width, destination.Height,false);
		}
	}
}
