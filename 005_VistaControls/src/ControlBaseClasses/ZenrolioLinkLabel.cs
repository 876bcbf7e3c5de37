/*
 * A Windows Forms link label whose every font assignment, including the default set at
 * construction, passes through FontHelper.ValidateFont.
 */
using System.Drawing;
using System.Windows.Forms;

using Vista.Controls;

namespace Vista.Controls.ControlBaseClasses
{
    public class ZenrolioLinkLabel : LinkLabel
    {
        public ZenrolioLinkLabel()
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
