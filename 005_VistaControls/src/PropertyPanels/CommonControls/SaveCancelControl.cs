/*
 * WinForms save/cancel strip that shows whether pending changes need saving. Setting
 * IsSaveRequired rewrites the label, warning icon and button enablement, and clicking either
 * button clears the flag again. The blink timer runs from creation, but its Tick handler is
 * attached only while a save is required, so the warning icon toggles each second only then.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vista.Controls.ControlBaseClasses;

namespace Vista.Controls.PropertyPanels.CommonControls
{
  public class SaveCancelControl : UserControl
  {
    private bool _isSaveRequired;
    private bool _imageOn;
    public ZenrolioRadPanel SaveCancelPanel;
    public ZenrolioRadButton btnCancel;
    public ZenrolioRadButton btnSave;
    public ZenrolioRadLabel lblSaveRequired;
    private Timer BlinkTimer;
    private PictureBox pBoxWarning;

    public bool IsSaveRequired
    {
      get => this._isSaveRequired;
      set
      {
        this._isSaveRequired = value;
        this.FormatControlForDisplay();
      }
    }

    private IContainer components = null;

    public SaveCancelControl()
    {
      this.InitializeComponent();
      // Both handlers only clear the flag, which disables both buttons and detaches the blink
      // handler.
      this.btnSave.Click += (c, d) => this.IsSaveRequired = false;
      this.btnCancel.Click += (c, d) => this.IsSaveRequired = false;
    }

    private void FormatControlForDisplay()
    {
      // Detaching first keeps repeated sets from subscribing the Tick handler twice; removing a
      // handler that is not attached does nothing.
      this.BlinkTimer.Tick -= new EventHandler(this.BlinkTimer_Tick);
      this.lblSaveRequired.Text = this.IsSaveRequired ? "Save Required" : "Configuration is current";
      this.lblSaveRequired.ForeColor = this.IsSaveRequired ? System.Drawing.Color.Red : System.Drawing.Color.FromArgb(165, 165, 165);
      this.pBoxWarning.Visible = this.IsSaveRequired;
      this.btnSave.Enabled = this.IsSaveRequired;
      this.btnCancel.Enabled = this.IsSaveRequired;
      if (this.IsSaveRequired)
        this.BlinkTimer.Tick += new EventHandler(this.BlinkTimer_Tick);
    }

    private void BlinkTimer_Tick(object sender, EventArgs e)
    {
      // Applies the previous phase and then flips it; with _imageOn starting false, the first tick
      // hides the icon that FormatControlForDisplay made visible.
      this.pBoxWarning.Visible = this._imageOn;
      this._imageOn = !this._imageOn;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new Container();
      this.SaveCancelPanel = new ZenrolioRadPanel();
      this.btnCancel = new ZenrolioRadButton();
      this.btnSave = new ZenrolioRadButton();
      this.lblSaveRequired = new ZenrolioRadLabel();
      this.BlinkTimer = new Timer(this.components);
      this.pBoxWarning = new PictureBox();
      ((ISupportInitialize)this.SaveCancelPanel).BeginInit();
      this.SaveCancelPanel.SuspendLayout();
      ((ISupportInitialize)this.btnCancel).BeginInit();
      ((ISupportInitialize)this.btnSave).BeginInit();
      ((ISupportInitialize)this.lblSaveRequired).BeginInit();
      ((ISupportInitialize)this.pBoxWarning).BeginInit();
      this.SuspendLayout();
      // 
      // SaveCancelPanel
      // 
      this.SaveCancelPanel.BackColor = Color.FromArgb(30, 30, 30);
      this.SaveCancelPanel.Controls.Add(this.pBoxWarning);
      this.SaveCancelPanel.Controls.Add(this.btnCancel);
      this.SaveCancelPanel.Controls.Add(this.btnSave);
      this.SaveCancelPanel.Controls.Add(this.lblSaveRequired);
      this.SaveCancelPanel.Dock = DockStyle.Fill;
      this.SaveCancelPanel.Font = new Font("Roboto Condensed", 8.75f);
      this.SaveCancelPanel.Location = new Point(0, 0);
      this.SaveCancelPanel.Name = "SaveCancelPanel";
      this.SaveCancelPanel.RootElement.UseDefaultDisabledPaint = false;
      this.SaveCancelPanel.Size = new Size(162, 54);
      this.SaveCancelPanel.TabIndex = 18;
      this.SaveCancelPanel.ThemeName = "CustomDarkTheme";
      // 
      // btnCancel
      // 
      this.btnCancel.Font = new Font("Roboto Condensed", 8.75f);
      this.btnCancel.Image = Vista.Controls.Properties.Resources.discard;
      this.btnCancel.Location = new Point(81, 0);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Padding = new Padding(4, 0, 0, 0);
      this.btnCancel.RootElement.UseDefaultDisabledPaint = false;
      this.btnCancel.Size = new Size(81, 32);
      this.btnCancel.TabIndex = 1;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.ThemeName = "CustomDarkTheme";
      ((Telerik.WinControls.UI.RadButtonElement)this.btnCancel.GetChildAt(0)).Image = Vista.Controls.Properties.Resources.discard;
      ((Telerik.WinControls.UI.RadButtonElement)this.btnCancel.GetChildAt(0)).Text = "Cancel";
      ((Telerik.WinControls.UI.RadButtonElement)this.btnCancel.GetChildAt(0)).Padding = new Padding(4, 0, 0, 0);
      ((Telerik.WinControls.UI.RadButtonElement)this.btnCancel.GetChildAt(0)).Margin = new Padding(5, 2, 5, 2);
      ((Telerik.WinControls.Primitives.TextPrimitive)this.btnCancel.GetChildAt(0).GetChildAt(1).GetChildAt(1)).LineLimit = false;
      ((Telerik.WinControls.Primitives.TextPrimitive)this.btnCancel.GetChildAt(0).GetChildAt(1).GetChildAt(1)).Padding = new Padding(0);
      ((Telerik.WinControls.Primitives.TextPrimitive)this.btnCancel.GetChildAt(0).GetChildAt(1).GetChildAt(1)).Margin = new Padding(10, 0, 0, 0);
      ((Telerik.WinControls.Primitives.TextPrimitive)this.btnCancel.GetChildAt(0).GetChildAt(1).GetChildAt(1)).Alignment = ContentAlignment.MiddleCenter;
      ((Telerik.WinControls.Primitives.BorderPrimitive)this.btnCancel.GetChildAt(0).GetChildAt(2)).Margin = new Padding(0);
      // 
      // btnSave
      // 
      this.btnSave.Font = new Font("Roboto Condensed", 8.75f);
      this.btnSave.Image = Vista.Controls.Properties.Resources.accept_16x16;
      this.btnSave.Location = new Point(0, 0);
      this.btnSave.Name = "btnSave";
      this.btnSave.Padding = new Padding(4, 0, 0, 0);
      this.btnSave.RootElement.UseDefaultDisabledPaint = false;
      this.btnSave.Size = new Size(81, 32);
      this.btnSave.TabIndex = 0;
      this.btnSave.Text = "Save";
      this.btnSave.ThemeName = "CustomDarkTheme";
      ((Telerik.WinControls.UI.RadButtonElement)this.btnSave.GetChildAt(0)).Image = Vista.Controls.Properties.Resources.accept_16x16;
      ((Telerik.WinControls.UI.RadButtonElement)this.btnSave.GetChildAt(0)).Text = "Save";
      ((Telerik.WinControls.UI.RadButtonElement)this.btnSave.GetChildAt(0)).Padding = new Padding(4, 0, 0, 0);
      ((Telerik.WinControls.UI.RadButtonElement)this.btnSave.GetChildAt(0)).Margin = new Padding(5, 2, 5, 2);
      // 
      // lblSaveRequired
      // 
      this.lblSaveRequired.AutoSize = false;
      this.lblSaveRequired.Font = new Font("Roboto Condensed", 8.75f);
      this.lblSaveRequired.ForeColor = Color.Red;
      this.lblSaveRequired.Location = new Point(20, 33);
      this.lblSaveRequired.Name = "lblSaveRequired";
      this.lblSaveRequired.RootElement.UseDefaultDisabledPaint = false;
      this.lblSaveRequired.Size = new Size(139, 18);
      this.lblSaveRequired.TabIndex = 2;
      this.lblSaveRequired.Text = "Save Required";
      this.lblSaveRequired.TextAlignment = ContentAlignment.MiddleLeft;
      this.lblSaveRequired.ThemeName = "CustomDarkTheme";
      ((Telerik.WinControls.UI.RadLabelElement)this.lblSaveRequired.GetChildAt(0)).TextAlignment = ContentAlignment.MiddleLeft;
      ((Telerik.WinControls.UI.RadLabelElement)this.lblSaveRequired.GetChildAt(0)).Image = null;
      ((Telerik.WinControls.UI.RadLabelElement)this.lblSaveRequired.GetChildAt(0)).Text = "Save Required";
      ((Telerik.WinControls.Primitives.TextPrimitive)this.lblSaveRequired.GetChildAt(0).GetChildAt(2).GetChildAt(1)).TextWrap = true;
      ((Telerik.WinControls.Primitives.TextPrimitive)this.lblSaveRequired.GetChildAt(0).GetChildAt(2).GetChildAt(1)).LineLimit = true;
      ((Telerik.WinControls.Primitives.TextPrimitive)this.lblSaveRequired.GetChildAt(0).GetChildAt(2).GetChildAt(1)).Padding = new Padding(0);
      ((Telerik.WinControls.Primitives.TextPrimitive)this.lblSaveRequired.GetChildAt(0).GetChildAt(2).GetChildAt(1)).Margin = new Padding(0);
      // 
      // BlinkTimer
      // 
      this.BlinkTimer.Enabled = true;
      this.BlinkTimer.Interval = 1000;
      // 
      // pBoxWarning
      // 
      this.pBoxWarning.Image = Vista.Controls.Properties.Resources.warning2;
      this.pBoxWarning.Location = new Point(0, 32);
      this.pBoxWarning.Name = "pBoxWarning";
      this.pBoxWarning.Size = new Size(20, 19);
      this.pBoxWarning.SizeMode = PictureBoxSizeMode.CenterImage;
      this.pBoxWarning.TabIndex = 3;
      this.pBoxWarning.TabStop = false;
      // 
      // SaveCancelControl
      // 
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.SaveCancelPanel);
      this.Name = "SaveCancelControl";
      this.Size = new Size(162, 54);
      ((ISupportInitialize)this.SaveCancelPanel).EndInit();
      this.SaveCancelPanel.ResumeLayout(false);
      ((ISupportInitialize)this.btnCancel).EndInit();
      ((ISupportInitialize)this.btnSave).EndInit();
      ((ISupportInitialize)this.lblSaveRequired).EndInit();
      ((ISupportInitialize)this.pBoxWarning).EndInit();
      this.ResumeLayout(false);
    }
  }
}
