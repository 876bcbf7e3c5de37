/*
 * Script cell that keeps a copy of its countdown from DrawingData and repaints when the countdown
 * changes.
 */
using System;
using System.Windows.Forms;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Virtual;

using Vista.Net;
using FenvoRix;
using Vista.SystemManager;


namespace Vista.Controls.Grids2.Cells
{
	public class ScriptInfoCell : InfoCell
	{
		public TimeCode CountDown = new TimeCode();

		public ScriptInfoCell( VistaViewBase view, ScriptInfo info ) : base( view, info )
		{
		}

		public override void UpdateFromDrawingData( DrawingData data )
		{
			if( Info!=null )
			{
				// Requires non-null data. When the countdown is null, it is reset to
				// TimeCode.Empty once, but only if it was nonzero, so later null results cause no
				// repaint.
				TimeCode tc = data.GetCountDownForScript( Info.ID );
				if( tc != null && tc.Equals(this.CountDown)==false )
				{
					this.CountDown.CopyFrom( tc );
                    Invalidate();
				}
				else if( tc == null && CountDown.GetTotalFrames() > 0 )
				{
					this.CountDown.CopyFrom( TimeCode.Empty );
                    Invalidate();
				}
			}
		}
	}
}
