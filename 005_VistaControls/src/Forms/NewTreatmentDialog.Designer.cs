namespace Vista.Controls.Forms
{
	partial class NewTreatmentDialog
	{
		private Vista.Controls.ControlBaseClasses.ZenrolioRadButton btnOK;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadButton btnCancel;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label1;
		private Telerik.WinControls.UI.RadGroupBox gbRecallOptions;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkSize;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkPosition;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkCrop;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkPan;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkClone;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkAROffset;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkBorder;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkShadow;
		private Vista.Controls.PropertyPanels.CommonControls.ContentNameEditor txtName;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkDuration;
		private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkTransparency;
		private Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel lbSelectAll;
		private Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel lnkSelectNone;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewTreatmentDialog));
			this.btnOK = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
			this.btnCancel = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
			this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.gbRecallOptions = new Telerik.WinControls.UI.RadGroupBox();
			this.chkTransparency = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkSize = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkPosition = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkDuration = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkCrop = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkPan = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkClone = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkAROffset = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkBorder = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkShadow = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.txtName = new Vista.Controls.PropertyPanels.CommonControls.ContentNameEditor();
			this.lbSelectAll = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel();
			this.lnkSelectNone = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.btnOK)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnCancel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gbRecallOptions)).BeginInit();
			this.gbRecallOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkTransparency)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPosition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkDuration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCrop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPan)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkClone)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAROffset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkBorder)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShadow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.btnOK.Location = new System.Drawing.Point(178, 135);
			this.btnOK.Name = "btnOK";
			this.btnOK.RootElement.UseDefaultDisabledPaint = false;
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.ThemeName = "CustomDarkTheme";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.btnCancel.Location = new System.Drawing.Point(265, 135);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.RootElement.UseDefaultDisabledPaint = false;
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.ThemeName = "CustomDarkTheme";
			// 
			// label1
			// 
			this.label1.AutoSize = false;
			this.label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label1.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.label1.Location = new System.Drawing.Point(16, 8);
			this.label1.Name = "label1";
			this.label1.RootElement.UseDefaultDisabledPaint = false;
			this.label1.Size = new System.Drawing.Size(128, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "Treatment Name:";
			this.label1.ThemeName = "CustomDarkTheme";
			// 
			// gbRecallOptions
			// 
			this.gbRecallOptions.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.gbRecallOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gbRecallOptions.Controls.Add(this.chkTransparency);
			this.gbRecallOptions.Controls.Add(this.chkSize);
			this.gbRecallOptions.Controls.Add(this.chkPosition);
			this.gbRecallOptions.Controls.Add(this.chkDuration);
			this.gbRecallOptions.Controls.Add(this.chkCrop);
			this.gbRecallOptions.Controls.Add(this.chkPan);
			this.gbRecallOptions.Controls.Add(this.chkClone);
			this.gbRecallOptions.Controls.Add(this.chkAROffset);
			this.gbRecallOptions.Controls.Add(this.chkBorder);
			this.gbRecallOptions.Controls.Add(this.chkShadow);
			this.gbRecallOptions.HeaderText = "Recall Options";
			this.gbRecallOptions.Location = new System.Drawing.Point(16, 57);
			this.gbRecallOptions.Name = "gbRecallOptions";
			this.gbRecallOptions.Size = new System.Drawing.Size(488, 72);
			this.gbRecallOptions.TabIndex = 4;
			this.gbRecallOptions.Text = "Recall Options";
			this.gbRecallOptions.ThemeName = "CustomDarkTheme";
			// 
			// chkTransparency
			// 
			this.chkTransparency.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkTransparency.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkTransparency.Location = new System.Drawing.Point(375, 44);
			this.chkTransparency.Name = "chkTransparency";
			this.chkTransparency.Size = new System.Drawing.Size(87, 18);
			this.chkTransparency.TabIndex = 10;
			this.chkTransparency.Text = "Transparency";
			this.chkTransparency.ThemeName = "CustomDarkTheme";
			this.chkTransparency.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
			// 
			// chkSize
			// 
			this.chkSize.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSize.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkSize.Location = new System.Drawing.Point(15, 21);
			this.chkSize.Name = "chkSize";
			this.chkSize.Size = new System.Drawing.Size(43, 18);
			this.chkSize.TabIndex = 1;
			this.chkSize.Text = "Size";
			this.chkSize.ThemeName = "CustomDarkTheme";
			this.chkSize.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
			// 
			// chkPosition
			// 
			this.chkPosition.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkPosition.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkPosition.Location = new System.Drawing.Point(285, 21);
			this.chkPosition.Name = "chkPosition";
			this.chkPosition.Size = new System.Drawing.Size(61, 18);
			this.chkPosition.TabIndex = 7;
			this.chkPosition.Text = "Position";
			this.chkPosition.ThemeName = "CustomDarkTheme";
			this.chkPosition.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
			// 
			// chkDuration
			// 
			this.chkDuration.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkDuration.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkDuration.Location = new System.Drawing.Point(285, 44);
			this.chkDuration.Name = "chkDuration";
			this.chkDuration.Size = new System.Drawing.Size(63, 18);
			this.chkDuration.TabIndex = 8;
			this.chkDuration.Text = "Duration";
			this.chkDuration.ThemeName = "CustomDarkTheme";
			this.chkDuration.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
			// 
			// chkCrop
			// 
			this.chkCrop.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCrop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkCrop.Location = new System.Drawing.Point(15, 44);
			this.chkCrop.Name = "chkCrop";
			this.chkCrop.Size = new System.Drawing.Size(46, 18);
			this.chkCrop.TabIndex = 2;
			this.chkCrop.Text = "Crop";
			this.chkCrop.ThemeName = "CustomDarkTheme";
			this.chkCrop.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
			// 
			// chkPan
			// 
			this.chkPan.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkPan.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkPan.Location = new System.Drawing.Point(195, 44);
			this.chkPan.Name = "chkPan";
			this.chkPan.Size = new System.Drawing.Size(78, 18);
			this.chkPan.TabIndex = 6;
			this.chkPan.Text = "Pan / Zoom";
			this.chkPan.ThemeName = "CustomDarkTheme";
			this.chkPan.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
			// 
			// chkClone
			// 
			this.chkClone.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkClone.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkClone.Location = new System.Drawing.Point(195, 21);
			this.chkClone.Name = "chkClone";
			this.chkClone.Size = new System.Drawing.Size(50, 18);
			this.chkClone.TabIndex = 5;
			this.chkClone.Text = "Clone";
			this.chkClone.ThemeName = "CustomDarkTheme";
			this.chkClone.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
			// 
			// chkAROffset
			// 
			this.chkAROffset.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkAROffset.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkAROffset.Location = new System.Drawing.Point(105, 44);
			this.chkAROffset.Name = "chkAROffset";
			this.chkAROffset.Size = new System.Drawing.Size(68, 18);
			this.chkAROffset.TabIndex = 4;
			this.chkAROffset.Text = "AR Offset";
			this.chkAROffset.ThemeName = "CustomDarkTheme";
			this.chkAROffset.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
			// 
			// chkBorder
			// 
			this.chkBorder.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkBorder.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkBorder.Location = new System.Drawing.Point(105, 21);
			this.chkBorder.Name = "chkBorder";
			this.chkBorder.Size = new System.Drawing.Size(54, 18);
			this.chkBorder.TabIndex = 3;
			this.chkBorder.Text = "Border";
			this.chkBorder.ThemeName = "CustomDarkTheme";
			this.chkBorder.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
			// 
			// chkShadow
			// 
			this.chkShadow.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShadow.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkShadow.Location = new System.Drawing.Point(375, 21);
			this.chkShadow.Name = "chkShadow";
			this.chkShadow.Size = new System.Drawing.Size(61, 18);
			this.chkShadow.TabIndex = 9;
			this.chkShadow.Text = "Shadow";
			this.chkShadow.ThemeName = "CustomDarkTheme";
			this.chkShadow.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
			// 
			// txtName
			// 
			this.txtName.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			this.txtName.Label = "";
			this.txtName.Location = new System.Drawing.Point(121, 8);
			this.txtName.Margin = new System.Windows.Forms.Padding(0);
			this.txtName.MaximumSize = new System.Drawing.Size(300, 24);
			this.txtName.MinimumSize = new System.Drawing.Size(0, 24);
			this.txtName.Name = "txtName";
			this.txtName.ShowKarats = false;
			this.txtName.Size = new System.Drawing.Size(176, 24);
			this.txtName.TabIndex = 1;
			// 
			// lbSelectAll
			// 
			this.lbSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lbSelectAll.AutoSize = true;
			this.lbSelectAll.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.lbSelectAll.LinkColor = System.Drawing.Color.FromArgb(10, 179, 255);
			this.lbSelectAll.Location = new System.Drawing.Point(452, 44);
			this.lbSelectAll.Name = "lbSelectAll";
			this.lbSelectAll.Size = new System.Drawing.Size(52, 16);
			this.lbSelectAll.TabIndex = 3;
			this.lbSelectAll.TabStop = true;
			this.lbSelectAll.Text = "Select All";
			this.lbSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LbSelectAll_LinkClicked);
			// 
			// lnkSelectNone
			// 
			this.lnkSelectNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkSelectNone.AutoSize = true;
			this.lnkSelectNone.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.lnkSelectNone.LinkColor = System.Drawing.Color.FromArgb(10, 179, 255);
			this.lnkSelectNone.Location = new System.Drawing.Point(383, 44);
			this.lnkSelectNone.Name = "lnkSelectNone";
			this.lnkSelectNone.Size = new System.Drawing.Size(63, 16);
			this.lnkSelectNone.TabIndex = 2;
			this.lnkSelectNone.TabStop = true;
			this.lnkSelectNone.Text = "Select None";
			this.lnkSelectNone.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LnkSelectNone_LinkClicked);
			// 
			// NewTreatmentDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(504, 161);
			this.ControlBox = false;
			this.Controls.Add(this.lnkSelectNone);
			this.Controls.Add(this.lbSelectAll);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.gbRecallOptions);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewTreatmentDialog";
			this.RootElement.ApplyShapeToControl = true;
			this.ShowInTaskbar = false;
			this.Text = "Add New Treatment";
			this.Load += new System.EventHandler(this.NewTreatmentDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.btnOK)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnCancel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gbRecallOptions)).EndInit();
			this.gbRecallOptions.ResumeLayout(false);
			this.gbRecallOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkTransparency)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPosition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkDuration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCrop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPan)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkClone)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAROffset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkBorder)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShadow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
