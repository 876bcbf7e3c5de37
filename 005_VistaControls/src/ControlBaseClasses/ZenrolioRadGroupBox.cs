/*
 * A Telerik group box that takes the dark theme, a validated default font and custom disabled
 * painting. Its ThemeName getter always returns the dark theme name, whatever is assigned.
 */
using System.Drawing;

using Vista.Controls;

using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
	public class ZenrolioRadGroupBox : RadGroupBox
    {
        public ZenrolioRadGroupBox()
        {
	        ThemeName = new CustomDarkTheme().ThemeName;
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
