/*
 * Draws a layer cell in a script view: the column number, the source name, and a mini wireframe of
 * the layer on its pixel space. It also draws a right-to-left row of 12-pixel icons: tallies, key
 * frame flags, then either the wrench or the thumbnail. When the layer is visible on program,
 * painting first calls LayerCell.UpdateFromDrawingData, so tally and config state reflect the
 * current data before the icons are drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Virtual;
using SourceGrid3.Cells.Views;

using Vista.Drawing;
using Vista.Diagnostics;

namespace Vista.Controls.Grids2.Cells
{
	public class ScriptLayerView : InfoView
	{
        public ScriptLayerView() : base(false)
		{
		}

		public override void DrawCellImageAndText(CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle)
		{
			Graphics g = e.Graphics;

			InfoCell cell = cellContext.Cell as InfoCell;
			if( cell != null )
			{
				Rectangle r = p_ClientRectangle;
				r.Inflate(-2, -2);

				LayerSelectionInfo info = cell.Value as LayerSelectionInfo;
				if( info != null )
				{
                    // An empty name shows "No Source". Otherwise it shows the info string, which
                    // LayerCell fills from the key frame's source.
                    string name = String.IsNullOrEmpty(info.Name) ? "No Source" : info.InfoString;
					SizeF nameSize = e.Graphics.MeasureString(name, SmallFont);

					Vista.SystemManager.DrawingKeyFrame dkf = data != null ? data.GetDrawingKeyFrame( FenvoRix.MixerBus.Program, info.LayerID ) : null;
					if( dkf!=null && dkf.Visible )
					{
						LayerCell lc = cell as LayerCell;
						if( lc != null )
						{
							lc.UpdateFromDrawingData( data );
							int x = r.X + (int)nameSize.Width + 2;
							// The wireframe runs from 2 pixels after the measured name width to 26
							// pixels short of the inset's right edge.
							System.Drawing.Rectangle mrect = new System.Drawing.Rectangle( x, r.Y, r.Right-26-x, r.Height );
							wireFramer.DrawLayerOnPixelSpace( e.Graphics, this.VisualOptions.SubTextColor, this.VisualOptions.SelectedForeColor, dkf.PixelSpaceID, info.LayerID, data, mrect );
						}
					}

					Rectangle p = new Rectangle( r.X, r.Y+3, r.Width, r.Height );
					// The column number is 1-based and counted after the fixed columns: column 3
					// with 1 fixed column shows "3".
					e.Graphics.DrawString( Convert.ToString( cellContext.Position.Column - cell.Grid.FixedColumns + 1 ), SmallFont, GridUtils.GetBrush( this.VisualOptions.SubTextColor ), p);

					Rectangle q = r;
					q.Y += 12;
					e.Graphics.DrawString( name, SmallFont, GridUtils.GetBrush( this.VisualOptions.ForeColor ), q);

					// counter gives each shown icon the next slot, so icons pack leftward in draw
					// order.
					int counter=0;
					if(cell.TallyPreview) drawIcon( g, r, Indicators.TALLY_YELLOW, counter++ );
					if(cell.TallyProgram) drawIcon( g, r, Indicators.TALLY_RED, counter++ );
					if(dkf!=null && dkf.AlwaysRelative )	drawIcon( g, r, Indicators.RELATIVE, counter++ );
					if(dkf!=null && dkf.AutoSyncOnTimingChange ) drawIcon( g, r, Indicators.AUTOSYNC, counter++ );
					if(dkf!=null && dkf.IsFrozen ) drawIcon( g, r, Indicators.MEDIA_STOP, counter++ );
					if(dkf!=null && dkf.IsLocked )	drawIcon( g, r, Indicators.Locked, counter++ );
					
					// In config mode the wrench replaces the thumbnail.
					if( cell.ConfigMode )
					{
						drawIcon( g, r, Indicators.WRENCH, counter++ );
					}
					else
					{
						if( String.IsNullOrEmpty( info.Thumbnail ) == false )
						{
							ThumbnailImage ti = ThumbnailManager.GetThumbnail( info.Thumbnail, true );
							if( ti != null )
							{
								Image img = ti.Image;
								if( img!=null )
									drawIcon( g, r, img, counter++ );
							}
						}
					}
				}
			}
		}

		protected void drawIcon( Graphics g, Rectangle clientRectangle, Image icon, int iconPositionIndex )
		{
			try
			{
				Rectangle r = clientRectangle;
				// Slot n sits (n+1)*12 + 2n pixels from the right, so slots 0, 1 and 2 are at 12,
				// 26 and 40: 12-pixel icons with 2-pixel gaps.
				r.X = clientRectangle.Right - ( ( iconPositionIndex+1) * 12 + 2 * iconPositionIndex );
				r.Width = 12;
				r.Height = 12;
				g.DrawImage( icon, r );
			}
			catch( Exception e )
			{
				// Failures are logged through TraceQueue, so a bad image does not stop the
				// remaining icons.
				TraceQueue.Error(this, e, "Exception drawing indicator: " + e.Message );
			}
		}
	}
}
