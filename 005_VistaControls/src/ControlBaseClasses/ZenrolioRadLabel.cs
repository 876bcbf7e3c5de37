using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Vista.Controls;

using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
	/// <summary>
	/// Label with light grey text, a checked font and the dark theme.
	/// </summary>
	public class ZenrolioRadLabel : RadLabel
	{
		public ZenrolioRadLabel()
		{
			SetControlDefaults();
		}

		private void SetControlDefaults()
		{
			ForeColor = Color.FromArgb(224, 224, 224);
			Font = DefaultFont;
			// The ThemeName getter always returns the dark theme, so the empty value is never read
			// back.
			ThemeName = string.Empty;
	        RootElement.UseDefaultDisabledPaint = false;
		}

		#region Properties

		/// <summary>
		/// This property is not relevant for this control (yet).
		/// Setting it is okay, but the control does not react to
		/// new property values (this is deliberately not supported.)
		/// </summary>
		[ReadOnly(true)]
		[Browsable(false)]
		public FlatStyle FlatStyle { get; set; }

		/// <summary>
		/// This property is hidden.  Please use TextAlignment.
		/// </summary>
		[ReadOnly(true)]
		[Browsable(false)]
		public new ContentAlignment TextAlign
		{
			// Forwards to TextAlignment, so both names share one value.
			get => base.TextAlignment;
			set => base.TextAlignment = value;
		}

		/// <summary>
		/// This property is hidden.  Please use ImageAlignment.
		/// </summary>
		[ReadOnly(true)]
		[Browsable(false)]
		public new ContentAlignment ImageAlign
		{
			// Forwards to ImageAlignment, so both names share one value.
			get => base.ImageAlignment;
			set => base.ImageAlignment = value;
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

        #endregion
    }
}
