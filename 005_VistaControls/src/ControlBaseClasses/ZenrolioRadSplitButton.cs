/*
 * A Telerik split button with a validated default font and custom disabled painting; reading
 * ThemeName always gives the dark theme name, whatever was assigned.
 */
using System.Drawing;

using Vista.Controls;

using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
	public class ZenrolioRadSplitButton : RadSplitButton
    {
        public ZenrolioRadSplitButton()
        {
			ThemeName = string.Empty;
			Font = DefaultFont;
	        RootElement.UseDefaultDisabledPaint = false;
	    }

        public override Font Font
        {
	        get => base.Font;
	        set => base.Font = FontHelper.ValidateFont(value);
        }

	    public override string ThemeName => new CustomDarkTheme().ThemeName;
    }
}
