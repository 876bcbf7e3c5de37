/*
 * A Telerik panel with a validated font, a ThemeName getter fixed to the dark theme, custom
 * disabled painting and no painted border.
 */
using System.Drawing;
using System.Windows.Forms;

using Vista.Controls;

using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
	public class ZenrolioRadPanel : RadPanel
	{
		public ZenrolioRadPanel()
		{
			Font = DefaultFont;
			ThemeName = string.Empty;
			SetControlDefaults();
		}

		public override Font Font
		{
			get => base.Font;
			set => base.Font = FontHelper.ValidateFont(value);
		}

		public override string ThemeName => new CustomDarkTheme().ThemeName;

		/// <summary>
		/// Depends on the element tree having a BorderPrimitive at child 1 of child 0; otherwise
		/// the cast throws.
		/// </summary>
		public void SetControlDefaults()
		{
			//
			// These lines would remove user borders.
			//
			RootElement.UseDefaultDisabledPaint = false;
			((BorderPrimitive)GetChildAt(0).GetChildAt(1)).ShouldPaint = false;
		}
	}
}
