using System;
using System.Drawing;

using Vista.Controls;

using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
    /// <summary>
    /// Provides toggling button functionality where the image may change depending on whether or not the button
    /// is engaged or not.  The toggle off image will be displayed when engaged and the toggle on image will be
    /// displayed when not engaged.  However, when specifying images, at least one of the images must be non-null
    /// otherwise the button will not function properly.
    /// </summary>
    public sealed class ZenrolioRadToggleButton : RadToggleButton
    {
        /// <summary>
        /// Backing fields; a null image leaves the current Image unchanged when the toggle state
        /// changes.
        /// </summary>
        private Image _toggleOffImage;
        private Image _toggleOnImage;

        public ZenrolioRadToggleButton()
        {
	        ThemeName = string.Empty;
	        Font = DefaultFont;
        }

        /// <summary>
        /// Gets or sets the image used when the button is not toggled.
        /// </summary>
        public Image ToggleOffImage
        {
            get => _toggleOffImage;
            set
            {
                _toggleOffImage = value;
                // Applies the image right away only if it matches the current state; otherwise it
                // waits for the next toggle.
                if (!IsChecked)
                    Image = _toggleOffImage;
            }
        }

        /// <summary>
        /// Gets or sets the image used when the button is toggled.
        /// </summary>
        public Image ToggleOnImage
        {
            get => _toggleOnImage;
            set
            {
                _toggleOnImage = value;
                // Applies the image right away only if it matches the current state; otherwise it
                // waits for the next toggle.
                if (IsChecked)
                    Image = _toggleOnImage;
            }
        }

        public override Font Font
        {
	        get => base.Font;
	        set => base.Font = FontHelper.ValidateFont(value);
        }

        public override string ThemeName => new CustomDarkTheme().ThemeName;

        /// <summary>
        /// Overrides the method to change the image when the toggle state changes.
        /// </summary>
        /// <param name="e">Unused.</param>
        protected override void OnToggleStateChanged(EventArgs e)
        {
            // The base runs first so IsChecked already shows the new state below.
            base.OnToggleStateChanged(e);

            // If the image for the new state is null, the previous Image stays on screen.
            if (IsChecked && ToggleOnImage != null)
                Image = ToggleOnImage;
            else if (!IsChecked && ToggleOffImage != null)
                Image = ToggleOffImage;
        }
    }
}
