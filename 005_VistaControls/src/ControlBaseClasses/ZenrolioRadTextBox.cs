/*
 * A sealed Telerik text box with a validated font, left alignment and a ThemeName getter fixed to
 * the dark theme. It accepts Return and Tab as input and turns off auto-sizing, so its height is
 * not sized automatically.
 */
using System.Drawing;
using System.Windows.Forms;

using Vista.Controls;

using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
	public sealed class ZenrolioRadTextBox : RadTextBox
	{
		public ZenrolioRadTextBox()
		{
			ThemeName = string.Empty;
			Font = DefaultFont;
			TextAlign = HorizontalAlignment.Left;
	        RootElement.UseDefaultDisabledPaint = false;
	        AcceptsReturn = true;
	        AcceptsTab = true;
	        AutoSize = false;
        }

		public override Font Font
		{
			get => base.Font;
			set => base.Font = FontHelper.ValidateFont(value);
		}

		public override string ThemeName => new CustomDarkTheme().ThemeName;
    }
}
