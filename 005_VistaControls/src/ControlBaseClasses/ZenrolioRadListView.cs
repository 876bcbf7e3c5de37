/*
 * A Telerik list view with a validated default font. Its ThemeName getter ignores assignments,
 * including the empty string set at construction, and always returns the dark theme name.
 */
using System.Drawing;

using Vista.Controls;

using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
	public class ZenrolioRadListView : RadListView
	{
		public ZenrolioRadListView()
		{
			Font = DefaultFont;
			ThemeName = string.Empty;
			SetDefaults();
		}

		private void SetDefaults()
		{
		}

        public override Font Font
        {
	        get => base.Font;
	        set => base.Font = FontHelper.ValidateFont(value);
        }

        public override string ThemeName => new CustomDarkTheme().ThemeName;
    }
}
