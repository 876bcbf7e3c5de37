/*
 * View for pixel space cells. It hides register and thumbnail and draws the pixel spaces from
 * DrawingData as the wireframe, passing this cell's ID along with the normal and highlight
 * colours.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Virtual;
using SourceGrid3.Cells.Views;
using Vista.Drawing;

using Vista.Drawing;
using Vista.Diagnostics;
namespace Vista.Controls.Grids2.Cells
{
	public class PixelSpaceView : InfoView
	{
		public PixelSpaceView() : base( false, false, false )
		{
		}

		protected override void drawWireframe( Graphics g, InfoBase info, System.Drawing.Rectangle destination )
		{
			if( data != null && info != null )
				wireFramer.DrawPixelSpaces( g, WireFrameColor, HighlightedWireFrameColor, data, info.ID, destination.X, destination.Y, destination.Width, destination.Height );
		}
	}
}
