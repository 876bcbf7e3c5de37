namespace Vista.Controls.PropertyPanels.CommonControls
{
  partial class ZenrolioOnOffIndicator
  {
    /// <summary>
    /// One radio button filling the control; its mark shows the on/off state.
    /// </summary>
    private void InitializeComponent()
    {
      this.rbOnOffIndicator = new Vista.Controls.ControlBaseClasses.ZenrolioRadRadioButton();
      this.SuspendLayout();
      this.rbOnOffIndicator.Dock = System.Windows.Forms.DockStyle.Fill;
      this.rbOnOffIndicator.Name = "rbOnOffIndicator";
      this.Controls.Add(this.rbOnOffIndicator);
      this.Name = "ZenrolioOnOffIndicator";
      this.Size = new System.Drawing.Size(120, 20);
      this.ResumeLayout(false);
    }
  }
}
