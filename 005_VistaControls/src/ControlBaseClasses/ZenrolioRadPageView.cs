using System.Drawing;

using Vista.Controls;

using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
	public partial class ZenrolioRadPageView : RadPageView
    {
        /// <summary>
        /// Uses the application main font instead of DefaultFont, unlike most of these controls.
        /// </summary>
        public ZenrolioRadPageView()
        {
	        Font = MainApplicationFont.MainFont;
            ThemeName = string.Empty;
	        // SetDefaults gives it the look the other Zenrolio controls share.
	        SetDefaults();
        }

        /// <summary>
        /// Disabled pages are drawn in the theme's own colours rather than the default greyed paint,
        /// as in the other Zenrolio controls.
        /// </summary>
        private void SetDefaults()
        {
            RootElement.UseDefaultDisabledPaint = false;
        }

        public override Font Font
        {
	        get => base.Font;
	        set => base.Font = FontHelper.ValidateFont(value);
        }

	    /// <summary>
	    /// Always reports the dark theme name.
	    /// </summary>
	    public override string ThemeName => new CustomDarkTheme().ThemeName;
    }
}
