/*
 * A Telerik property grid with a validated default font; its ThemeName getter always returns the
 * dark theme name, so the empty string assigned at construction is never read back.
 */
using Vista.Controls;

using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
	public class ZenrolioRadPropertyGrid : RadPropertyGrid
    {
        public ZenrolioRadPropertyGrid()
        {
	        ThemeName = string.Empty;
	        Font = DefaultFont;
        }

        public override System.Drawing.Font Font
        {
	        get => base.Font;
	        set => base.Font = FontHelper.ValidateFont(value);
        }

        public override string ThemeName => new CustomDarkTheme().ThemeName;
    }
}
