/*
 * Draws a script cell entirely by itself, without calling the base content drawing. It places
 * absolute/relative and play/stop icons at the top right, the script ID and clock source on the
 * left, and the countdown at the bottom right.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SourceGrid3;
using SourceGrid3.Cells.Virtual;
using SourceGrid3.Cells.Views;

using Vista.Net;

namespace Vista.Controls.Grids2.Cells
{
	public class ScriptInfoView : InfoView
	{
		public ScriptInfoView()  : base( false )
		{
		}

		public override void DrawCellImageAndText(CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle)
		{
			Graphics g = e.Graphics;

			Rectangle r = p_ClientRectangle;
			r.Inflate(-2, -2);

			ScriptInfoCell cell = cellContext.Cell as ScriptInfoCell;
			if( cell==null || (cell.Info is ScriptInfo)== false ) return;
			ScriptInfo si = cell.Info as ScriptInfo;

			// The absolute icon is 12 wide and the relative icon 16; both start 20 pixels from the
			// right.
			int sw = si.Absolute ? 12 : 16;
			Rectangle aRect = new Rectangle( r.Right-20, r.Y, sw, 16 );

			Image absolute = si.Absolute ? Indicators.ABSOLUTE : Indicators.RELATIVE;
			g.DrawImage( absolute, aRect );

			Rectangle pRect = new Rectangle( aRect.X-20, aRect.Y, 16, 16 );

			// The play icon shows while the countdown has frames left; stop shows when it is zero.
			Image playState = ( cell.CountDown!=null && cell.CountDown.GetTotalFrames() != 0 ) ? Indicators.MEDIA_PLAY : Indicators.MEDIA_STOP_BLUE;
			g.DrawImage( playState, pRect );

			string scriptId = "Script ID: " + si.ID.ToString();
			SizeF scriptIdSize = g.MeasureString( scriptId, Font );
			RectangleF scriptIdRect = new RectangleF( r.X, r.Y, scriptIdSize.Width, scriptIdSize.Height );
			g.DrawString( scriptId, Font, infoBrush, scriptIdRect );

			int clockSourceId = si.ClockSourceID;
			string clockSourceString;
			// A clock source of -1 means none; any other ID is shown as a port number.
			if( clockSourceId == -1 )	clockSourceString = "Clock Source: None";
			else
			{	
				clockSourceString = String.Format( "Clock Source: Port {0}", si.ClockSourceID );
			}

			// The clock line starts at the rounded-up bottom of the measured script ID text.
			Rectangle clockSourceRect = new Rectangle( r.X, (int)Math.Ceiling(scriptIdRect.Bottom), r.Width, r.Height );
			g.DrawString( clockSourceString, SmallFont, GridUtils.GetBrush( vo.SubTextColor ), clockSourceRect );


			int ts = cell.CountDown.GetTotalFrames();
			// At 299 frames the countdown is red. At 0 or 300 it uses the normal sub-text colour.
			Color alertColor = ( ts != 0 && ts < 300 ) ? Color.Red : vo.SubTextColor;

			string timeString = cell.CountDown.ToString();
			SizeF timeStrSize = g.MeasureString( timeString, this.Font );

			// Right- and bottom-aligned inside the inset, using the measured text size.
			Rectangle timeRect = new Rectangle( r.Right-(int)timeStrSize.Width, r.Bottom-(int)timeStrSize.Height, (int)timeStrSize.Width, (int)timeStrSize.Height );
			g.DrawString( timeString, Font, GridUtils.GetBrush( alertColor ), timeRect );
		}
	}
}
