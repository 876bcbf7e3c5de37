/*
 * A Windows Forms track bar that marks every mouse-wheel event handled, so the wheel cannot move
 * its value.
 */
using System.Windows.Forms;

namespace Vista.Controls.ControlBaseClasses
{
	public class ZenrolioTrackBar : TrackBar
	{
		public ZenrolioTrackBar()
		{
			SetDefaults();
		}

		private void SetDefaults()
		{
			//
			// Eliminate the mousewheel changing the numbers
			//
			MouseWheel += delegate(object sender, MouseEventArgs e) { ((HandledMouseEventArgs)e).Handled = true; };
		}
	}
}
