/*
 * Pixel space cell that repaints when the pixel space DrawingData returns for its ID no longer
 * equals the stored one.
 */
using System;
using System.Windows.Forms;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Virtual;

using Vista.Net;
using FenvoRix;
using Vista.Controls.Grids2;
using Vista.SystemManager;

namespace Vista.Controls.Grids2.Cells
{
	public class PixelSpaceCell : InfoCell
	{
		private PixelSpace pixelSpace = new PixelSpace();
		
		public PixelSpaceCell( VistaViewBase view, PixelSpaceInfo info ) : base( view, info )
		{
		}

		public override void UpdateFromDrawingData( DrawingData data )
		{
			// Requires non-null data and Info, and a non-null result from GetPixelSpace, because
			// all three are dereferenced directly.
			PixelSpace ps = data.GetPixelSpace( Info.ID );
			if( ps.Equals(pixelSpace) == false )
			{
				pixelSpace = ps;
				Invalidate();
			}
		}
	}
}
