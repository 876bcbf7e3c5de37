/*
 * A Telerik page-view page that sets its default font at construction, routing it and every later
 * font assignment through FontHelper.ValidateFont.
 */
using System.Drawing;
using System.Windows.Forms;

using Vista.Controls;

using Telerik.WinControls.UI;

namespace Vista.Controls.ControlBaseClasses
{
    public class ZenrolioRadPageViewPage : RadPageViewPage
    {
        public ZenrolioRadPageViewPage()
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
