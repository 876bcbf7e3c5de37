/*
 * Sets up a RadButton with the main application font and the dark theme, and sends every font
 * assignment through FontHelper.ValidateFont. It also adds hidden FlatStyle and
 * UseVisualStyleBackColor properties that only store their values.
 */
#region Using Directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vista.Controls;
using Telerik.WinControls.UI;
using Vista.Controls.Themes;

#endregion

namespace Vista.Controls.ControlBaseClasses
{
  public class ZenrolioRadButton : RadButton
  {
    #region Constructors

    public ZenrolioRadButton()
    {
      // The empty name goes to the inherited setter, but reads of ThemeName always return the dark
      // theme's name.
      ThemeName = string.Empty;
      Font = MainApplicationFont.MainFont;
      RootElement.UseDefaultDisabledPaint = false;
    }

    #endregion

    #region Public Properties

    [ReadOnly(true), Browsable(false)]
    public FlatStyle FlatStyle { get; set; }

    public override Font Font
    {
      get => base.Font;
      set => base.Font = FontHelper.ValidateFont(value);
    }

    [Browsable(false), ReadOnly(true)]
    public bool UseVisualStyleBackColor { get; set; }

    /// <summary>
    /// Builds a new CustomDarkTheme on each read.
    /// </summary>
    public override string ThemeName => new CustomDarkTheme().ThemeName;

    #endregion
  }
}
