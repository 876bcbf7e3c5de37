/*
 * Sets up a RadCheckBox with the default control font and the dark theme, and validates each
 * assigned font through FontHelper.ValidateFont. It also exposes hidden properties that match the
 * standard check box's names.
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
  public sealed class ZenrolioRadCheckBox : RadCheckBox
  {
    #region Constructors

    public ZenrolioRadCheckBox()
    {
      ThemeName = string.Empty;
      Font = Control.DefaultFont;
    }
    #endregion

    #region Public Properties

    [Browsable(false), ReadOnly(true)]
    public bool UseVisualStyleBackColor { get; set; }

    /// <summary>
    /// CheckAlign forwards to CheckAlignment, so reading or writing either name acts on the same
    /// value.
    /// </summary>
    [Browsable(false), ReadOnly(true)]
    public ContentAlignment CheckAlign
    {
      get
      {
        return CheckAlignment;
      } 
      set
      {
        CheckAlignment = value;
      }
    }

    public override Font Font
    {
      get => base.Font;
      set => base.Font = FontHelper.ValidateFont(value);
    }
    /// <summary>
    /// Reads always return the dark theme's name, whatever was assigned.
    /// </summary>
    public override string ThemeName => new CustomDarkTheme().ThemeName;
    #endregion
  }
}
