/*
 * A sealed Telerik drop-down list with a fixed 23-pixel height, left-aligned text, custom disabled
 * painting and fonts routed through FontHelper.ValidateFont.
 */
using System.Drawing;
using System.Windows.Forms;

using Vista.Controls;

using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
	public sealed class ZenrolioRadDropDownList : RadDropDownList
	{
        public ZenrolioRadDropDownList()
        {
	        ThemeName = string.Empty;
			Font = DefaultFont;
			SetDefaults();
        }

        private void SetDefaults()
        {
	        RootElement.UseDefaultDisabledPaint = false;
	        DropDownListElement.TextBox.TextAlign = HorizontalAlignment.Left;
	        AutoSize = false;
	        MinimumSize = new Size(0, 23);
	        MaximumSize = new Size(1000, 23);
        }

        /// <summary>
        /// Only the getter is overridden, so reading ThemeName always yields the dark theme name,
        /// even after the constructor assigns an empty string.
        /// </summary>
        public override string ThemeName => new CustomDarkTheme().ThemeName;

        public override Font Font
        {
            get => base.Font;
            set => base.Font = FontHelper.ValidateFont(value);
        }
	}
}
