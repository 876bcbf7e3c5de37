/*
 * A Janus explorer bar with a validated font and dark scroll bars: flat rounded buttons, a (64,
 * 64, 64) control colour, a (46, 45, 45) scroll bar colour, a blue hover base colour and zero
 * hover blends.
 */
using System.Drawing;

using Vista.Controls;
using Janus.Windows.ExplorerBar;

namespace Vista.Controls.ControlBaseClasses
{
	public class ZenrolioUiExplorerBar : ExplorerBar
	{
		public ZenrolioUiExplorerBar()
		{
			Font = DefaultFont;
			ScrollBarStyle.ButtonAppearance = ScrollBarAppearance.FlatRounded;
			ScrollBarStyle.ControlColor = Color.FromArgb(64, 64, 64);
			ScrollBarStyle.ControlTextColor = SystemColors.GrayText;
			ScrollBarStyle.HoverBaseColor = Color.FromArgb(10, 179, 255);
			ScrollBarStyle.HoverBlend = 0.0F;
			ScrollBarStyle.HoverSelectedBlend = 0.0F;
			ScrollBarStyle.ScrollBarColor = Color.FromArgb(46, 45, 45);
			ScrollBarStyle.HoverBlendColor = Color.Black;
        }

		public override Font Font
		{
			get => base.Font;
			set => base.Font = FontHelper.ValidateFont(value);
		}
    }
}
