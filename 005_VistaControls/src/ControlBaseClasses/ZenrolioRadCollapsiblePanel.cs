/*
 * Sets up a RadCollapsiblePanel with a bold header font, the dark theme and a fixed header layout.
 * A click anywhere on the control toggles between expanded and collapsed. When the control is
 * disabled, the header text is recoloured and the header button is hidden. The constructor sets
 * the font and theme first, then calls SetControlDefaults, which reaches into the element tree to
 * remove borders and set alignment.
 */
#region Usings

using System;
using System.Drawing;
using Vista.Controls;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Vista.Controls.Themes;

#endregion

namespace Vista.Controls.ControlBaseClasses
{
  public class ZenrolioRadCollapsiblePanel : RadCollapsiblePanel
  {
    #region Constructors

    public ZenrolioRadCollapsiblePanel()
    {
      this.Font = new Font("Roboto Condensed", 12, FontStyle.Bold);
      this.ThemeName = string.Empty;
      SetControlDefaults();
    }
    #endregion

    #region Overrides of RadElement
    protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);
      // The toggle runs after the base handler, so Click subscribers see the state from before the
      // change.
      this.IsExpanded = !this.IsExpanded;
    }

    public override Font Font
    {
      // The getter returns the stored font; a font set through this
      // property is validated before it is stored.
      get => base.Font;
      set => base.Font = FontHelper.ValidateFont(value);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);
      // When enabled, the header text takes the same colour as ForeColor in SetControlDefaults;
      // when disabled, it takes a darker shade. The button is Hidden rather than Collapsed.
      this.CollapsiblePanelElement.HeaderElement.HeaderTextElement.ForeColor = this.Enabled ? Color.FromArgb(224, 224, 224) : Color.FromArgb(165, 165, 165);
      this.CollapsiblePanelElement.HeaderElement.HeaderButtonElement.Visibility = this.Enabled ? ElementVisibility.Visible : ElementVisibility.Hidden;
    }

    #endregion

    #region Properties

    public override string ThemeName => new CustomDarkTheme().ThemeName;

    #endregion

    #region Helpers

    public void SetControlDefaults()
    { 
      this.ForeColor = Color.FromArgb(224, 224, 224);
      this.ControlsContainer.PanelElement.Border.Visibility = ElementVisibility.Collapsed;
      this.ControlsContainer.PanelElement.Border.ShouldPaint = false;
      ((CollapsiblePanelButtonElement)this.GetChildAt(0).GetChildAt(1).GetChildAt(0)).DrawBorder = false;
      this.HorizontalHeaderAlignment = RadHorizontalAlignment.Left;
      this.ShowHeaderLine = false;
      this.CollapsiblePanelElement.HeaderElement.HeaderTextElement.TextAlignment = ContentAlignment.MiddleLeft;
      this.CollapsiblePanelElement.HeaderElement.HeaderTextElement.ImageAlignment = ContentAlignment.TopLeft;
      this.CollapsiblePanelElement.HeaderElement.HeaderTextElement.StretchHorizontally = true;
      this.CollapsiblePanelElement.HeaderElement.HeaderLineElement.StretchHorizontally = false;
      // With default disabled painting off, the disabled look comes from the colours set in
      // OnEnabledChanged.
      this.RootElement.UseDefaultDisabledPaint = false;
      this.AnimationFrames = 0;
      this.AnimationInterval = 0;
    }
    #endregion
  }
}
