using System.ComponentModel;

using Vista.Controls;

using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
	/// <summary>
	/// Radio button with a checked font, the dark theme and themed disabled painting.
	/// </summary>
	public class ZenrolioRadRadioButton : RadRadioButton
    {
        public ZenrolioRadRadioButton()
        {
			Font = DefaultFont;

			ThemeName = string.Empty;
            RootElement.UseDefaultDisabledPaint = false;
        }

		#region Properties

		/// <summary>
		/// This property is hidden. Please use IsChecked.
		/// </summary>
		[ReadOnly(true)]
		[Browsable(false)]
		public new bool Checked
		{
			// Forwards to IsChecked, so Checked and IsChecked never disagree.
			get => IsChecked;
			set => IsChecked = value;
		}

		/// <summary>
		/// This property is obsolete and removed.  Any attempt to assign it
		/// will simply be ignored.
		/// </summary>
		[ReadOnly(true)]
		[Browsable(false)]
		public bool UseVisualStyleBackColor { get; set; }

        public override System.Drawing.Font Font
        {
	        get => base.Font;
	        set => base.Font = FontHelper.ValidateFont(value);
        }

        /// <summary>
        /// Always reports the dark theme name.
        /// </summary>
        public override string ThemeName => new CustomDarkTheme().ThemeName;

        #endregion
    }
}
