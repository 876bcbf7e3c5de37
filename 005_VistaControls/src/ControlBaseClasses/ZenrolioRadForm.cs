/*
 * A Telerik form using the dark theme name, a validated default font and light grey (224, 224,
 * 224) title bar text.
 */
using System.Drawing;

using Vista.Controls;

using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
	public class ZenrolioRadForm : RadForm
	{
		public ZenrolioRadForm()
		{
			ThemeName = new CustomDarkTheme().ThemeName;
			Font = DefaultFont;
			FormElement.TitleBar.TitlePrimitive.ForeColor = Color.FromArgb(224, 224, 224);
        }

		public override Font Font
		{
			get => base.Font;
			set => base.Font = FontHelper.ValidateFont(value);
		}
	}
}
