/*
 * A Janus button whose default font and every later font assignment pass through
 * FontHelper.ValidateFont.
 */
using System.Drawing;

using Vista.Controls;

using Janus.Windows.EditControls;

namespace Vista.Controls.ControlBaseClasses
{
	public class ZenrolioUiButton : UIButton
    {
		public ZenrolioUiButton()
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
