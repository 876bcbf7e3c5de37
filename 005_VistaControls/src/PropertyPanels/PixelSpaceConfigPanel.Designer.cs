namespace Vista.Controls.PropertyPanels
{
   partial class PixelSpaceConfigPanel
   {
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.Windows.Forms.ToolTip toolTipPixelSpace;
      private System.ComponentModel.IContainer components;

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.tbStereoscopic = new Vista.Controls.ControlBaseClasses.ZenrolioRadToggleButton();
         this.udXPos = new ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
         this.udYPos = new ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
         this.udHeight = new ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
         this.udWidth = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
         this.txtName = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
         this.lblName = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
         this.lblStereoscopic = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
         this.lblX = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
         this.lblHeight = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
         this.lblVertical = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
         this.lblWidth = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
         this.btnTitleForeground = new Telerik.WinControls.UI.RadColorBox();
         this.btnTitleBackground = new Telerik.WinControls.UI.RadColorBox();
         this.cbTitleSize = new ControlBaseClasses.ZenrolioRadDropDownList();
         this.cbTitlePosition = new ControlBaseClasses.ZenrolioRadDropDownList();
         this.label4 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
         this.label5 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
         this.label3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
         this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
         this.cbTitleLocation = new ControlBaseClasses.ZenrolioRadDropDownList();
         this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
         this.chkTitleEnable = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
         this.testPattern2 = new TestPatternControl();
         this.toolTipPixelSpace = new System.Windows.Forms.ToolTip(this.components);
         this.customDarkTheme1 = new Vista.Controls.Themes.CustomDarkTheme();
         this.PixelSpacePanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
         this.TitlingPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
         this.TestPatternPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
         this.ScrollableHostPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadScrollablePanel();
         ((System.ComponentModel.ISupportInitialize)(this.tbStereoscopic)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.udXPos)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.udYPos)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.udHeight)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.udWidth)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblName)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblStereoscopic)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblX)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblHeight)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblVertical)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblWidth)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.btnTitleForeground)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.btnTitleBackground)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbTitleSize)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbTitlePosition)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.label5)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbTitleLocation)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.chkTitleEnable)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.PixelSpacePanel)).BeginInit();
         this.PixelSpacePanel.PanelContainer.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.TitlingPanel)).BeginInit();
         this.TitlingPanel.PanelContainer.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.TestPatternPanel)).BeginInit();
         this.TestPatternPanel.PanelContainer.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.ScrollableHostPanel)).BeginInit();
         this.ScrollableHostPanel.PanelContainer.SuspendLayout();
         this.ScrollableHostPanel.SuspendLayout();
         this.SuspendLayout();
         // 
         // tbStereoscopic
         // 
         this.tbStereoscopic.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
         this.tbStereoscopic.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.tbStereoscopic.Image = global::Vista.Controls.Properties.Resources.ToggleSwitchOff;
         this.tbStereoscopic.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
         this.tbStereoscopic.Location = new System.Drawing.Point(96, 162);
         this.tbStereoscopic.Name = "tbStereoscopic";
         this.tbStereoscopic.RootElement.UseDefaultDisabledPaint = false;
         this.tbStereoscopic.Size = new System.Drawing.Size(30, 18);
         this.tbStereoscopic.TabIndex = 6;
         this.tbStereoscopic.ThemeName = "CustomDarkTheme";
         this.tbStereoscopic.ToggleOffImage = global::Vista.Controls.Properties.Resources.ToggleSwitchOff;
         this.tbStereoscopic.ToggleOnImage = global::Vista.Controls.Properties.Resources.ToggleSwitchOn;
         this.tbStereoscopic.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.TbStereoscopic_ToggleStateChanged);

         // 
         // udXPos
         // 
         this.udXPos.AutoSize = false;
         this.udXPos.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
         this.udXPos.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.udXPos.ForeColor = System.Drawing.Color.FromArgb(224,224,224);
         this.udXPos.Location = new System.Drawing.Point(97, 42);
         this.udXPos.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
         this.udXPos.MaximumSize = new System.Drawing.Size(1000, 24);
         this.udXPos.MinimumSize = new System.Drawing.Size(0, 24);
         this.udXPos.Name = "udXPos";
         this.udXPos.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.udXPos.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
         this.udXPos.RootElement.MinSize = new System.Drawing.Size(0, 24);
         this.udXPos.RootElement.UseDefaultDisabledPaint = false;
         this.udXPos.Size = new System.Drawing.Size(133, 24);
         this.udXPos.TabIndex = 2;
         this.udXPos.TabStop = false;
         this.udXPos.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
         this.udXPos.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
         this.udXPos.ThemeName = "CustomDarkTheme";
         this.udXPos.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.udXPos.ValueChanged += new System.EventHandler(this.userModified);
         // 
         // udYPos
         // 
         this.udYPos.AutoSize = false;
         this.udYPos.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
         this.udYPos.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.udYPos.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.udYPos.Location = new System.Drawing.Point(97, 72);
         this.udYPos.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
         this.udYPos.MaximumSize = new System.Drawing.Size(1000, 24);
         this.udYPos.MinimumSize = new System.Drawing.Size(0, 24);
         this.udYPos.Name = "udYPos";
         this.udYPos.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.udYPos.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
         this.udYPos.RootElement.MinSize = new System.Drawing.Size(0, 24);
         this.udYPos.RootElement.UseDefaultDisabledPaint = false;
         this.udYPos.Size = new System.Drawing.Size(133, 24);
         this.udYPos.TabIndex = 3;
         this.udYPos.TabStop = false;
         this.udYPos.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
         this.udYPos.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
         this.udYPos.ThemeName = "CustomDarkTheme";
         this.udYPos.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.udYPos.ValueChanged += new System.EventHandler(this.userModified);
         // 
         // udHeight
         // 
         this.udHeight.AutoSize = false;
         this.udHeight.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
         this.udHeight.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.udHeight.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.udHeight.Location = new System.Drawing.Point(97, 132);
         this.udHeight.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
         this.udHeight.MaximumSize = new System.Drawing.Size(1000, 24);
         this.udHeight.MinimumSize = new System.Drawing.Size(0, 24);
         this.udHeight.Name = "udHeight";
         this.udHeight.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.udHeight.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
         this.udHeight.RootElement.MinSize = new System.Drawing.Size(0, 24);
         this.udHeight.RootElement.UseDefaultDisabledPaint = false;
         this.udHeight.Size = new System.Drawing.Size(133, 24);
         this.udHeight.TabIndex = 5;
         this.udHeight.TabStop = false;
         this.udHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
         this.udHeight.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
         this.udHeight.ThemeName = "CustomDarkTheme";
         this.udHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.udHeight.ValueChanged += new System.EventHandler(this.userModified);
         // 
         // udWidth
         // 
         this.udWidth.AutoSize = false;
         this.udWidth.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
         this.udWidth.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.udWidth.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.udWidth.Location = new System.Drawing.Point(97, 102);
         this.udWidth.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
         this.udWidth.MaximumSize = new System.Drawing.Size(1000, 24);
         this.udWidth.MinimumSize = new System.Drawing.Size(0, 24);
         this.udWidth.Name = "udWidth";
         this.udWidth.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.udWidth.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
         this.udWidth.RootElement.MinSize = new System.Drawing.Size(0, 24);
         this.udWidth.RootElement.UseDefaultDisabledPaint = false;
         this.udWidth.Size = new System.Drawing.Size(133, 24);
         this.udWidth.TabIndex = 4;
         this.udWidth.TabStop = false;
         this.udWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
         this.udWidth.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
         this.udWidth.ThemeName = "CustomDarkTheme";
         this.udWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.udWidth.ValueChanged += new System.EventHandler(this.userModified);
         // 
         // txtName
         // 
         this.txtName.AcceptsReturn = true;
         this.txtName.AcceptsTab = true;
         this.txtName.AutoSize = false;
         this.txtName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.txtName.Location = new System.Drawing.Point(52, 13);
         this.txtName.Name = "txtName";
         this.txtName.RootElement.UseDefaultDisabledPaint = false;
         this.txtName.Size = new System.Drawing.Size(178, 23);
         this.txtName.TabIndex = 1;
         this.txtName.ThemeName = "CustomDarkTheme";
         this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
         this.txtName.Leave += new System.EventHandler(this.userModified);
         // 
         // lblName
         // 
         this.lblName.AutoSize = false;
         this.lblName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.lblName.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.lblName.Location = new System.Drawing.Point(8, 15);
         this.lblName.Name = "lblName";
         this.lblName.RootElement.UseDefaultDisabledPaint = false;
         this.lblName.Size = new System.Drawing.Size(38, 22);
         this.lblName.TabIndex = 0;
         this.lblName.Text = "Name";
         this.lblName.ThemeName = "CustomDarkTheme";
         // 
         // lblStereoscopic
         // 
         this.lblStereoscopic.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.lblStereoscopic.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.lblStereoscopic.AutoSize = false;
         this.lblStereoscopic.Location = new System.Drawing.Point(8, 162);
         this.lblStereoscopic.Name = "lblStereoscopic";
         this.lblStereoscopic.RootElement.UseDefaultDisabledPaint = false;
         this.lblStereoscopic.Size = new System.Drawing.Size(68, 17);
         this.lblStereoscopic.TabIndex = 0;
         this.lblStereoscopic.Text = "Stereoscopic";
         this.lblStereoscopic.ThemeName = "CustomDarkTheme";
         // 
         // lblX
         // 
         this.lblX.AutoSize = false;
         this.lblX.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.lblX.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.lblX.Location = new System.Drawing.Point(8, 44);
         this.lblX.Name = "lblX";
         this.lblX.RootElement.UseDefaultDisabledPaint = false;
         this.lblX.Size = new System.Drawing.Size(83, 22);
         this.lblX.TabIndex = 0;
         this.lblX.Text = "Horizontal Start";
         this.lblX.ThemeName = "CustomDarkTheme";
         // 
         // lblHeight
         // 
         this.lblHeight.AutoSize = false;
         this.lblHeight.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.lblHeight.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.lblHeight.Location = new System.Drawing.Point(8, 134);
         this.lblHeight.Name = "lblHeight";
         this.lblHeight.RootElement.UseDefaultDisabledPaint = false;
         this.lblHeight.Size = new System.Drawing.Size(83, 22);
         this.lblHeight.TabIndex = 0;
         this.lblHeight.Text = "Height";
         this.lblHeight.ThemeName = "CustomDarkTheme";
         // 
         // lblVertical
         // 
         this.lblVertical.AutoSize = false;
         this.lblVertical.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.lblVertical.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.lblVertical.Location = new System.Drawing.Point(8, 74);
         this.lblVertical.Name = "lblVertical";
         this.lblVertical.RootElement.UseDefaultDisabledPaint = false;
         this.lblVertical.Size = new System.Drawing.Size(83, 22);
         this.lblVertical.TabIndex = 0;
         this.lblVertical.Text = "Vertical Start";
         this.lblVertical.ThemeName = "CustomDarkTheme";
         // 
         // lblWidth
         // 
         this.lblWidth.AutoSize = false;
         this.lblWidth.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.lblWidth.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.lblWidth.Location = new System.Drawing.Point(8, 104);
         this.lblWidth.Name = "lblWidth";
         this.lblWidth.RootElement.UseDefaultDisabledPaint = false;
         this.lblWidth.Size = new System.Drawing.Size(83, 22);
         this.lblWidth.TabIndex = 0;
         this.lblWidth.Text = "Width";
         this.lblWidth.ThemeName = "CustomDarkTheme";
         // 
         // btnTitleForeground
         //         
         this.btnTitleForeground.Location = new System.Drawing.Point(87, 147);
         this.btnTitleForeground.Name = "btnTitleForeground";
         this.btnTitleForeground.Size = new System.Drawing.Size(143, 24);
         this.btnTitleForeground.TabIndex = 6;
         this.btnTitleForeground.ThemeName = "VisualStudio2012Dark";
         this.btnTitleForeground.Value = System.Drawing.Color.White;
         this.btnTitleForeground.ValueChanged += new System.EventHandler(this.userModified);
         // 
         // btnTitleBackground
         // 
         this.btnTitleBackground.Location = new System.Drawing.Point(87, 118);
         this.btnTitleBackground.Name = "btnTitleBackground";
         this.btnTitleBackground.Size = new System.Drawing.Size(143, 24);
         this.btnTitleBackground.TabIndex = 5;
         this.btnTitleBackground.ThemeName = "VisualStudio2012Dark";
         this.btnTitleBackground.Value = System.Drawing.Color.Black;
         this.btnTitleBackground.ValueChanged += new System.EventHandler(this.userModified);
         // 
         // cbTitleSize
         // 
         this.cbTitleSize.AutoSize = false;
         this.cbTitleSize.DropDownAnimationEnabled = false;
         this.cbTitleSize.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
         this.cbTitleSize.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.cbTitleSize.Location = new System.Drawing.Point(70, 86);
         this.cbTitleSize.MaximumSize = new System.Drawing.Size(1000, 23);
         this.cbTitleSize.MinimumSize = new System.Drawing.Size(0, 23);
         this.cbTitleSize.Name = "cbTitleSize";
         this.cbTitleSize.RootElement.UseDefaultDisabledPaint = false;
         this.cbTitleSize.Size = new System.Drawing.Size(160, 23);
         this.cbTitleSize.TabIndex = 4;
         this.cbTitleSize.ThemeName = "CustomDarkTheme";
         this.cbTitleSize.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.userModified);
         // 
         // cbTitlePosition
         // 
         this.cbTitlePosition.AutoSize = false;
         this.cbTitlePosition.DropDownAnimationEnabled = false;
         this.cbTitlePosition.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
         this.cbTitlePosition.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.cbTitlePosition.Location = new System.Drawing.Point(70, 59);
         this.cbTitlePosition.MaximumSize = new System.Drawing.Size(1000, 23);
         this.cbTitlePosition.MinimumSize = new System.Drawing.Size(0, 23);
         this.cbTitlePosition.Name = "cbTitlePosition";
         this.cbTitlePosition.RootElement.UseDefaultDisabledPaint = false;
         this.cbTitlePosition.Size = new System.Drawing.Size(160, 23);
         this.cbTitlePosition.TabIndex = 3;
         this.cbTitlePosition.ThemeName = "CustomDarkTheme";
         this.cbTitlePosition.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.userModified);
         // 
         // label4
         // 
         this.label4.AutoSize = false;
         this.label4.BackColor = System.Drawing.Color.Transparent;
         this.label4.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.label4.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.label4.Location = new System.Drawing.Point(17, 151);
         this.label4.Name = "label4";
         this.label4.RootElement.UseDefaultDisabledPaint = false;
         this.label4.Size = new System.Drawing.Size(75, 22);
         this.label4.TabIndex = 7;
         this.label4.Text = "Foreground:";
         this.label4.ThemeName = "CustomDarkTheme";
         // 
         // label5
         // 
         this.label5.AutoSize = false;
         this.label5.BackColor = System.Drawing.Color.Transparent;
         this.label5.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.label5.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.label5.Location = new System.Drawing.Point(30, 89);
         this.label5.Name = "label5";
         this.label5.RootElement.UseDefaultDisabledPaint = false;
         this.label5.Size = new System.Drawing.Size(34, 22);
         this.label5.TabIndex = 7;
         this.label5.Text = "Size:";
         this.label5.ThemeName = "CustomDarkTheme";
         // 
         // label3
         // 
         this.label3.AutoSize = false;
         this.label3.BackColor = System.Drawing.Color.Transparent;
         this.label3.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.label3.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.label3.Location = new System.Drawing.Point(13, 122);
         this.label3.Name = "label3";
         this.label3.RootElement.UseDefaultDisabledPaint = false;
         this.label3.Size = new System.Drawing.Size(78, 22);
         this.label3.TabIndex = 7;
         this.label3.Text = "Background:";
         this.label3.ThemeName = "CustomDarkTheme";
         // 
         // label2
         // 
         this.label2.AutoSize = false;
         this.label2.BackColor = System.Drawing.Color.Transparent;
         this.label2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.label2.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.label2.Location = new System.Drawing.Point(13, 62);
         this.label2.Name = "label2";
         this.label2.RootElement.UseDefaultDisabledPaint = false;
         this.label2.Size = new System.Drawing.Size(57, 22);
         this.label2.TabIndex = 7;
         this.label2.Text = "Position:";
         this.label2.ThemeName = "CustomDarkTheme";
         // 
         // cbTitleLocation
         // 
         this.cbTitleLocation.AutoSize = false;
         this.cbTitleLocation.DropDownAnimationEnabled = false;
         this.cbTitleLocation.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
         this.cbTitleLocation.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.cbTitleLocation.Location = new System.Drawing.Point(70, 32);
         this.cbTitleLocation.MaximumSize = new System.Drawing.Size(1000, 23);
         this.cbTitleLocation.MinimumSize = new System.Drawing.Size(0, 23);
         this.cbTitleLocation.Name = "cbTitleLocation";
         this.cbTitleLocation.RootElement.UseDefaultDisabledPaint = false;
         this.cbTitleLocation.Size = new System.Drawing.Size(160, 23);
         this.cbTitleLocation.TabIndex = 2;
         this.cbTitleLocation.ThemeName = "CustomDarkTheme";
         this.cbTitleLocation.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.userModified);
         // 
         // label1
         // 
         this.label1.AutoSize = false;
         this.label1.BackColor = System.Drawing.Color.Transparent;
         this.label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.label1.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.label1.Location = new System.Drawing.Point(12, 35);
         this.label1.Name = "label1";
         this.label1.RootElement.UseDefaultDisabledPaint = false;
         this.label1.Size = new System.Drawing.Size(55, 23);
         this.label1.TabIndex = 7;
         this.label1.Text = "Location:";
         this.label1.ThemeName = "CustomDarkTheme";
         // 
         // chkTitleEnable
         // 
         this.chkTitleEnable.BackColor = System.Drawing.Color.Transparent;
         this.chkTitleEnable.CheckAlignment = System.Drawing.ContentAlignment.MiddleRight;
         this.chkTitleEnable.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.chkTitleEnable.Location = new System.Drawing.Point(143, 7);
         this.chkTitleEnable.Name = "chkTitleEnable";
         this.chkTitleEnable.Size = new System.Drawing.Size(88, 18);
         this.chkTitleEnable.TabIndex = 1;
         this.chkTitleEnable.Text = "Enable Titling";
         this.chkTitleEnable.ThemeName = "CustomDarkTheme";
         this.toolTipPixelSpace.SetToolTip(this.chkTitleEnable, "Setting this value to true will cause a source name label to be displayed along wi" +
        "th every window applied to this PixelSpace");
         this.chkTitleEnable.CheckStateChanged += new System.EventHandler(this.userModified);
         // 
         // testPattern2
         // 
         this.testPattern2.BackColor = System.Drawing.Color.Transparent;
         this.testPattern2.Dock = System.Windows.Forms.DockStyle.Fill;
         this.testPattern2.Location = new System.Drawing.Point(0, 0);
         this.testPattern2.Name = "testPattern2";
         this.testPattern2.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
         this.testPattern2.Size = new System.Drawing.Size(243, 426);
         this.testPattern2.TabIndex = 0;
         this.testPattern2.LoadTestPattern += this.loadTestPattern;
         this.testPattern2.ClearTestPattern += this.clearTestPattern;
         this.testPattern2.SaveTestPattern += this.saveTestPattern;
         // 
         // PixelSpacePanel
         // 
         this.PixelSpacePanel.AnimationFrames = 0;
         this.PixelSpacePanel.AnimationInterval = 0;
         this.PixelSpacePanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.Slide;
         this.PixelSpacePanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.PixelSpacePanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
         this.PixelSpacePanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.PixelSpacePanel.HeaderText = "SetDuringRuntime";
         this.PixelSpacePanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
         this.PixelSpacePanel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.PixelSpacePanel.Location = new System.Drawing.Point(0, 0);
         this.PixelSpacePanel.MinimumSize = new System.Drawing.Size(0, 30);
         this.PixelSpacePanel.Name = "PixelSpacePanel";
         this.PixelSpacePanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 226, 200);
         this.PixelSpacePanel.PanelCaptionColor = System.Drawing.Color.FromArgb(31, 31, 31);
         this.PixelSpacePanel.PanelCornerRadius = 5;
         this.PixelSpacePanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
         // 
         // PixelSpacePanel.PanelContainer
         // 
         this.PixelSpacePanel.PanelContainer.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
         this.PixelSpacePanel.PanelContainer.Controls.Add(this.tbStereoscopic);
         this.PixelSpacePanel.PanelContainer.Controls.Add(this.udHeight);
         this.PixelSpacePanel.PanelContainer.Controls.Add(this.udWidth);
         this.PixelSpacePanel.PanelContainer.Controls.Add(this.udYPos);
         this.PixelSpacePanel.PanelContainer.Controls.Add(this.udXPos);
         this.PixelSpacePanel.PanelContainer.Controls.Add(this.txtName);
         this.PixelSpacePanel.PanelContainer.Controls.Add(this.lblName);
         this.PixelSpacePanel.PanelContainer.Controls.Add(this.lblWidth);
         this.PixelSpacePanel.PanelContainer.Controls.Add(this.lblVertical);
         this.PixelSpacePanel.PanelContainer.Controls.Add(this.lblHeight);
         this.PixelSpacePanel.PanelContainer.Controls.Add(this.lblStereoscopic);
         this.PixelSpacePanel.PanelContainer.Controls.Add(this.lblX);
         this.PixelSpacePanel.PanelContainer.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.PixelSpacePanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
         this.PixelSpacePanel.PanelContainer.Size = new System.Drawing.Size(243, 186);
         this.PixelSpacePanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
         this.PixelSpacePanel.RootElement.UseDefaultDisabledPaint = false;
         this.PixelSpacePanel.ShowHeaderLine = false;
         this.PixelSpacePanel.Size = new System.Drawing.Size(243, 216);
         this.PixelSpacePanel.TabIndex = 1;
         this.PixelSpacePanel.ThemeName = "CustomDarkTheme";
         // 
         // TitlingPanel
         // 
         this.TitlingPanel.AnimationFrames = 0;
         this.TitlingPanel.AnimationInterval = 0;
         this.TitlingPanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.Slide;
         this.TitlingPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.TitlingPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
         this.TitlingPanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.TitlingPanel.HeaderText = "Titling";
         this.TitlingPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
         this.TitlingPanel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.TitlingPanel.Location = new System.Drawing.Point(0, 216);
         this.TitlingPanel.MinimumSize = new System.Drawing.Size(0, 30);
         this.TitlingPanel.Name = "TitlingPanel";
         this.TitlingPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 362, 238, 217);
         this.TitlingPanel.PanelCaptionColor = System.Drawing.Color.FromArgb(31, 31, 31);
         this.TitlingPanel.PanelCornerRadius = 5;
         this.TitlingPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
         // 
         // TitlingPanel.PanelContainer
         // 
         this.TitlingPanel.PanelContainer.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
         this.TitlingPanel.PanelContainer.Controls.Add(this.btnTitleForeground);
         this.TitlingPanel.PanelContainer.Controls.Add(this.label1);
         this.TitlingPanel.PanelContainer.Controls.Add(this.btnTitleBackground);
         this.TitlingPanel.PanelContainer.Controls.Add(this.chkTitleEnable);
         this.TitlingPanel.PanelContainer.Controls.Add(this.cbTitleSize);
         this.TitlingPanel.PanelContainer.Controls.Add(this.cbTitleLocation);
         this.TitlingPanel.PanelContainer.Controls.Add(this.cbTitlePosition);
         this.TitlingPanel.PanelContainer.Controls.Add(this.label2);
         this.TitlingPanel.PanelContainer.Controls.Add(this.label4);
         this.TitlingPanel.PanelContainer.Controls.Add(this.label3);
         this.TitlingPanel.PanelContainer.Controls.Add(this.label5);
         this.TitlingPanel.PanelContainer.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.TitlingPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
         this.TitlingPanel.PanelContainer.Size = new System.Drawing.Size(243, 196);
         this.TitlingPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
         this.TitlingPanel.RootElement.UseDefaultDisabledPaint = false;
         this.TitlingPanel.ShowHeaderLine = false;
         this.TitlingPanel.Size = new System.Drawing.Size(243, 226);
         this.TitlingPanel.TabIndex = 3;
         this.TitlingPanel.ThemeName = "CustomDarkTheme";
         // 
         // TestPatternPanel
         // 
         this.TestPatternPanel.AnimationFrames = 0;
         this.TestPatternPanel.AnimationInterval = 0;
         this.TestPatternPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.TestPatternPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
         this.TestPatternPanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
         this.TestPatternPanel.HeaderText = "Test Pattern Generator";
         this.TestPatternPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
         this.TestPatternPanel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.TestPatternPanel.Location = new System.Drawing.Point(0, 442);
         this.TestPatternPanel.MinimumSize = new System.Drawing.Size(0, 30);
         this.TestPatternPanel.Name = "TestPatternPanel";
         this.TestPatternPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 392, 240, 456);
         this.TestPatternPanel.PanelCaptionColor = System.Drawing.Color.FromArgb(31, 31, 31);
         this.TestPatternPanel.PanelCornerRadius = 5;
         this.TestPatternPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
         // 
         // TestPatternPanel.PanelContainer
         // 
         this.TestPatternPanel.PanelContainer.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
         this.TestPatternPanel.PanelContainer.Controls.Add(this.testPattern2);
         this.TestPatternPanel.PanelContainer.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
         this.TestPatternPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
         this.TestPatternPanel.PanelContainer.Size = new System.Drawing.Size(243, 426);
         this.TestPatternPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
         this.TestPatternPanel.RootElement.UseDefaultDisabledPaint = false;
         this.TestPatternPanel.ShowHeaderLine = false;
         this.TestPatternPanel.Size = new System.Drawing.Size(243, 456);
         this.TestPatternPanel.TabIndex = 4;
         this.TestPatternPanel.ThemeName = "CustomDarkTheme";
         // 
         // ScrollableHostPanel
         // 
         this.ScrollableHostPanel.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
         this.ScrollableHostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.ScrollableHostPanel.Location = new System.Drawing.Point(0, 0);
         this.ScrollableHostPanel.Name = "ScrollableHostPanel";
         // 
         // ScrollableHostPanel.PanelContainer
         // 
         this.ScrollableHostPanel.PanelContainer.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
         this.ScrollableHostPanel.PanelContainer.Controls.Add(this.TestPatternPanel);
         this.ScrollableHostPanel.PanelContainer.Controls.Add(this.TitlingPanel);
         this.ScrollableHostPanel.PanelContainer.Controls.Add(this.PixelSpacePanel);
         this.ScrollableHostPanel.PanelContainer.Size = new System.Drawing.Size(243, 1078);
         this.ScrollableHostPanel.Size = new System.Drawing.Size(245, 1080);
         this.ScrollableHostPanel.TabIndex = 6;
         this.ScrollableHostPanel.ThemeName = "CustomDarkTheme";
         // 
         // PixelSpaceConfigPanel
         // 
         this.Controls.Add(this.ScrollableHostPanel);
         this.Name = "PixelSpaceConfigPanel";
         this.Size = new System.Drawing.Size(245, 1080);
         ((System.ComponentModel.ISupportInitialize)(this.tbStereoscopic)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.udXPos)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.udYPos)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.udHeight)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.udWidth)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblName)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblStereoscopic)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblX)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblHeight)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblVertical)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblWidth)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.btnTitleForeground)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.btnTitleBackground)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbTitleSize)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbTitlePosition)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.label5)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbTitleLocation)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.chkTitleEnable)).EndInit();
         this.PixelSpacePanel.PanelContainer.ResumeLayout(false);
         this.PixelSpacePanel.PanelContainer.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.PixelSpacePanel)).EndInit();
         this.TitlingPanel.PanelContainer.ResumeLayout(false);
         this.TitlingPanel.PanelContainer.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.TitlingPanel)).EndInit();
         this.TestPatternPanel.PanelContainer.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.TestPatternPanel)).EndInit();
         this.ScrollableHostPanel.PanelContainer.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.ScrollableHostPanel)).EndInit();
         this.ScrollableHostPanel.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      #endregion

      private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblName;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblStereoscopic;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblVertical;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblHeight;
      private TestPatternControl testPattern2;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox txtName;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblX;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblWidth;
	  private Vista.Controls.ControlBaseClasses.ZenrolioRadToggleButton tbStereoscopic;
	  private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udXPos;
	  private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udYPos;
	  private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udHeight;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkTitleEnable;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label1;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList cbTitlePosition;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label2;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList cbTitleLocation;
      private Telerik.WinControls.UI.RadColorBox btnTitleForeground;
      private Telerik.WinControls.UI.RadColorBox btnTitleBackground;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label4;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label3;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList cbTitleSize;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label5;
      private Vista.Controls.Themes.CustomDarkTheme customDarkTheme1;
	  private Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel PixelSpacePanel;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel TitlingPanel;
      private Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel TestPatternPanel;
	  private Vista.Controls.ControlBaseClasses.ZenrolioRadScrollablePanel ScrollableHostPanel;
	  private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udWidth;
   }
}
