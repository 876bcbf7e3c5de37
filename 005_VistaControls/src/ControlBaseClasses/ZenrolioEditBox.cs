/*
 * Wraps the grid edit box so that every font assigned to it passes through FontHelper.ValidateFont
 * before it is stored, including the default font the constructor sets.
 */
#region Using Directives

using System.Drawing;
using System.Windows.Forms;
using Vista.Controls;
using Janus.Windows.GridEX.EditControls;

#endregion

namespace Vista.Controls.ControlBaseClasses
{
  public sealed class ZenrolioEditBox : EditBox
  {
    #region Constructors

    public ZenrolioEditBox() => this.Font = DefaultFont;

    #endregion

    #region Public Properties

    public override Font Font
    {
      get => base.Font;
      set => base.Font = FontHelper.ValidateFont(value);
    }
    #endregion
  }
}
