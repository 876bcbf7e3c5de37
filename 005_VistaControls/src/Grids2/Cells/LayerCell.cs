/*
 * Layer cell that refreshes its info and tallies from DrawingData. When the layer's program key
 * frame differs from the cached copy, it copies in thumbnail, source and window label, recomputes
 * the program tally and repaints. Otherwise it refreshes only the preview tally and config mode,
 * keeping the program tally from last time.
 */
using System;
using Telerik.WinControls.UI;
using System.Windows.Forms;

using SourceGrid3.CellControllers;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Views;
using SourceGrid3.Cells.Virtual;


using Vista.Net;
using FenvoRix;
using Vista.Drawing;

using Vista.Drawing;
using FenvoRix;
using Vista.SystemManager;

namespace Vista.Controls.Grids2.Cells
{
	public class LayerCell : InfoCell
	{
		/// <summary>
		/// Cached copy filled with CopyFrom, so the next call compares against the values seen last
		/// time.
		/// </summary>
		private DrawingKeyFrame lastDKF = new DrawingKeyFrame();


		public LayerCell( VistaViewBase view, LayerSelectionInfo info ) : base( view, info )
		{
		}

		public override void UpdateFromDrawingData( DrawingData data )
		{
			if( data == null ) return;

            LayerSelectionInfo info = (LayerSelectionInfo)Value;
            // Layer IDs outside the key frame list are ignored.
            if (info.LayerID < 0 || info.LayerID >= data.DrawingKeyFrames.Count) return;

			DrawingKeyFrame dkf = data.GetDrawingKeyFrame( MixerBus.Program, info.LayerID );
            if (dkf == null) return;

			if( lastDKF.Equals(dkf) == false )
			{
				lastDKF.CopyFrom( dkf );

				info.Thumbnail = dkf.Thumbnail;
				info.InfoString = dkf.Source;
                info.Name = dkf.WindowLabel;

				DrawingPixelSpace ps = data.GetPixelSpace(dkf.PixelSpaceID);
				// Program tally requires the frame to be visible and its pixel space to be a
				// PixelSpace whose IsProgram is true.
				bool pgm = dkf.Visible ? ( ps is PixelSpace ? ps.IsProgram : false ) : false;

				// Preview tally is just the visibility of the same layer's preview key frame; it
				// is false when that frame is missing.
				DrawingKeyFrame dkfpvw = data.GetDrawingKeyFrame( MixerBus.Preview, dkf.LayerID );
				bool pvw = dkfpvw != null ? dkfpvw.Visible : false ;

				SetTally( pvw, pgm );
                SetConfigMode(dkf.LayerID == data.ConfigLayer);
                Invalidate();
            }
			else
			{
				DrawingKeyFrame dkfpvw = data.GetDrawingKeyFrame( MixerBus.Preview, dkf.LayerID );
				bool pvw = dkfpvw != null ? dkfpvw.Visible : false ;

				SetTally( pvw, TallyProgram );
                SetConfigMode(dkf.LayerID == data.ConfigLayer);
			}
		}
	}
}
