/*
 * Read-only radio button used as an on/off lamp: its checked state and Text are set from code.
 * Each check-state change recolours the radio mark, solid Chartreuse when checked and a gray
 * outline with a transparent fill when not.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vista.Controls.ControlBaseClasses;

namespace Vista.Controls.PropertyPanels.CommonControls
{
  public partial class ZenrolioOnOffIndicator : UserControl
  {
    public ZenrolioRadRadioButton rbOnOffIndicator;
    /// <summary>
    /// Text forwards to the radio button, and Browsable(true) keeps the overridden property visible
    /// in the designer's property grid.
    /// </summary>
    [Browsable(true)]
    public override string Text
    {
      get => this.rbOnOffIndicator.Text;
      set => this.rbOnOffIndicator.Text = value;
    }

    private IContainer components = null;

    public ZenrolioOnOffIndicator()
    {
      this.InitializeComponent();
      this.rbOnOffIndicator.CheckStateChanged += new EventHandler(this.RbOnOffIndicatorOnCheckStateChanged);
      // ReadOnly means the lamp only reflects state set from code rather than user clicks.
      this.rbOnOffIndicator.ReadOnly = true;
    }

    private void RbOnOffIndicatorOnCheckStateChanged(object sender, EventArgs e)
    {
      // The radio mark is reached through a fixed child-element path inside the Telerik element
      // tree, so a different element layout would break these casts.
      if (this.rbOnOffIndicator.IsChecked)
      {
        ((Telerik.WinControls.UI.RadRadiomark)this.rbOnOffIndicator.GetChildAt(0).GetChildAt(1).GetChildAt(1)).BorderColor = Color.Chartreuse;
        ((Telerik.WinControls.UI.RadRadiomark)this.rbOnOffIndicator.GetChildAt(0).GetChildAt(1).GetChildAt(1)).BackColor = Color.Chartreuse;
      }
      else
      {
        ((Telerik.WinControls.UI.RadRadiomark)this.rbOnOffIndicator.GetChildAt(0).GetChildAt(1).GetChildAt(1)).BorderColor = Color.Gray;
        ((Telerik.WinControls.UI.RadRadiomark)this.rbOnOffIndicator.GetChildAt(0).GetChildAt(1).GetChildAt(1)).BackColor = Color.Transparent;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }
  }
}
