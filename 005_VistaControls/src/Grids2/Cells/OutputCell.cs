/*
 * Cell for a Spyder output. UpdateFromDrawingData sets config mode and the overlay flag from
 * whether this output is the configured one. It then copies output mode and viewport from the
 * matching DrawingOutput and clears the info string; any difference repaints the cell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Virtual;

using Vista.Net;
using FenvoRix;
using Vista.Drawing;
using Vista.SystemManager;

namespace Vista.Controls.Grids2.Cells
{
	public class OutputCell : InfoCell
	{
		private bool overlayEnabled = false;
		/// <summary>
		/// Assigning a new value repaints; assigning the same value does nothing.
		/// </summary>
		public bool OverlayEnabled
		{
			get{  return overlayEnabled; }
			set
			{
				if( value != overlayEnabled )
				{
					overlayEnabled = value;
					Invalidate();
				}
			}
		}

		public OutputCell( VistaViewBase view, SpyderOutputInfo info ) : base( view, info )
		{
		}

		public override void UpdateFromDrawingData( DrawingData data )
		{
            SpyderOutputInfo info;
            bool same = true;
            if (data != null && Info != null)
            {
                bool configured = (data.ConfigOutput == base.Info.ID);

                // The overlay shows only on the configured output, and only while OpMonOverlay is
                // on.
                OverlayEnabled = (data.OpMonOverlay && Info != null) && configured;
                SetConfigMode(configured);
            }

            info = Value as SpyderOutputInfo;
            if (info != null && data != null)
            {
                // Outputs are indexed by the info's ID. IDs at or past the list's end skip the
                // comparison entirely.
                if (info.ID < data.Outputs.Count)
                {
                    DrawingOutput output = data.Outputs[info.ID];
                    if (output == null) return;

                    if (output.OutputMode != info.OutputMode)
                    {
                        info.OutputMode = output.OutputMode;
                        same = false;
                    }

                    if (String.IsNullOrEmpty(info.InfoString) == false)
                    {
                        info.InfoString = String.Empty;
                        same = false;
                    }

                    System.Drawing.Rectangle r = output.Rectangle;
                    if (r != info.OutputViewPort)
                    {
                        info.OutputViewPort = r;
                        same = false;
                    }

                    /// Check for pixel spaces...
                    foreach (PixelSpace pixelSpace in data.PixelSpaces.Values)
                    {
                        if (Vista.Drawing.RectUtils.RectanglesTouch(pixelSpace.Rect, r))
                        {
                            same = false;
                            break;
                        }
                    }
                }
            }

			if (!same)
            {
                Invalidate();
            }
		}
	}
}
