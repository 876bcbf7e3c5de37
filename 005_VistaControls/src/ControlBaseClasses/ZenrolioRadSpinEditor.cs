/*
 * A Telerik spin editor fixed at 24 pixels high, with left-aligned light grey text on a dark (30,
 * 30, 30) inner text box, a ThemeName getter fixed to the dark theme and a range of 0 to 65535.
 */
using System.Drawing;
using System.Windows.Forms;

using Vista.Controls;

using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
	public class ZenrolioRadSpinEditor : RadSpinEditor
	{
		public ZenrolioRadSpinEditor()
		{
			SetDefaults();
		}

		private void SetDefaults()
		{
			Font = DefaultFont;
			ThemeName = string.Empty;
			TextAlignment = HorizontalAlignment.Left;
			// Turned off so scrolling the mouse wheel over the editor cannot change its value.
			SpinElement.EnableMouseWheel = false;
			ForeColor = Color.FromArgb(224, 224, 224);
			((RadTextBoxItem)GetChildAt(0).GetChildAt(2).GetChildAt(0)).BackColor = Color.FromArgb(30, 30, 30);
			AutoSize = false;
			MaximumSize = new Size(1000, 24);
			MinimumSize = new Size(0, 24);
			// The 0 to 65535 range spans every unsigned 16-bit value;
			// ZenrolioSpinEditorValueWrapper clamps to these bounds.
			Maximum = 65535;
			Minimum = 0;
	        RootElement.UseDefaultDisabledPaint = false;
        }

		#region Properties

		public override string ThemeName => new CustomDarkTheme().ThemeName;

		public Color TextBoxBackColor { get; set; }

		public HorizontalAlignment TextAlign { get; set; }

        public override Font Font
        {
	        get => base.Font;
	        set => base.Font = FontHelper.ValidateFont(value);
        }

        #endregion
    }
}
