/*
 * A Janus combo box that routes its constructor default font and all later font assignments
 * through FontHelper.ValidateFont.
 */
using System.Drawing;

using Vista.Controls;

using Janus.Windows.EditControls;

namespace Vista.Controls.ControlBaseClasses
{
	public class ZenrolioUiComboBox : UIComboBox
    {
        public ZenrolioUiComboBox()
        {
            Font = DefaultFont;
	    }

		public override Font Font
		{
			get => base.Font;
			set => base.Font = FontHelper.ValidateFont(value);
		}
	}
}
