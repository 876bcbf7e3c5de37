/*
 * Shows a patch layer with a thumbnail but no register, and reserves no thumbnail space when there
 * is no thumbnail. It draws with vertically stacked tallies and adds a right-to-left row of
 * key-frame state icons: relative, autosync, frozen, locked. Its wireframe shows the layer on its
 * pixel space, but only while the program key frame is visible.
 */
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
	public class PatchLayerView : InfoView
	{
		public PatchLayerView() : base( false, true, false )
		{
			ReserveThumbnailSpace = false;
		}

		protected override void drawWireframe( Graphics g, InfoBase info, System.Drawing.Rectangle destination )
		{
			if( data != null && info != null )
			{
				// The info ID serves as the layer ID for the program key frame lookup.
				int layerID = info.ID;
				Vista.SystemManager.DrawingKeyFrame dkf = data.GetDrawingKeyFrame( FenvoRix.MixerBus.Program, layerID );
				if( dkf != null && dkf.Visible )
				{
					wireFramer.DrawLayerOnPixelSpace( g, WireFrameColor, HighlightedWireFrameColor, dkf.PixelSpaceID, info.ID, data, destination );
				}
			}
		}

		public override void DrawCellImageAndText(CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle)
		{
			DrawCellImageAndText( cellContext, e, p_ClientRectangle, true );

			InfoCell cell = cellContext.Cell as InfoCell;

			if( data  != null && cell!= null && cell.Info != null )
			{
				int layerID = cell.Info.ID;
				Vista.SystemManager.DrawingKeyFrame dkf = data.GetDrawingKeyFrame( FenvoRix.MixerBus.Program, layerID );
				if( dkf != null )
				{
					// Icons start 28 pixels from the right, left of the stacked tally column. Each
					// flag that is set moves the next slot 16 pixels left, so the slots are at 28,
					// 44, 60, 76.
					int start = p_ClientRectangle.Right-24-4;
					int top = p_ClientRectangle.Y + 2;
					Rectangle r = new Rectangle( start, top, 12, 12 );
					if( dkf.AlwaysRelative )
					{
						e.Graphics.DrawImage( Indicators.RELATIVE, r );
						r.X -= (r.Width+4);
					}
					if( dkf.AutoSyncOnTimingChange )
					{
						e.Graphics.DrawImage( Indicators.AUTOSYNC, r );
						r.X -= (r.Width+4);
					}
					if( dkf.IsFrozen )
					{
						e.Graphics.DrawImage( Indicators.MEDIA_STOP, r );
						r.X -= (r.Width+4);
					}
					if( dkf.IsLocked )
					{
						e.Graphics.DrawImage( Indicators.Locked, r );
						r.X -= (r.Width+4);
					}
				}
			}
		}
	}
}
