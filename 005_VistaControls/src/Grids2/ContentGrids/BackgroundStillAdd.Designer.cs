namespace Vista.Controls.Grids2.ContentGrids
{
    partial class BackgroundStillAdd
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundStillAdd));
            this.lblPixelSpace = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbPixelSpace = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.zenrolioRadLabel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.txtFilename = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.btnBrowse = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.btnCancel = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.btnSave = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.imgThumbnail = new System.Windows.Forms.PictureBox();
            this.lblImageSize = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.lblPixelSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPixelSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilename)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgThumbnail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblImageSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPixelSpace
            // 
            this.lblPixelSpace.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblPixelSpace.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblPixelSpace.Location = new System.Drawing.Point(12, 27);
            this.lblPixelSpace.Name = "lblPixelSpace";
            this.lblPixelSpace.RootElement.UseDefaultDisabledPaint = false;
            this.lblPixelSpace.Size = new System.Drawing.Size(61, 17);
            this.lblPixelSpace.TabIndex = 0;
            this.lblPixelSpace.Text = "PixelSpace:";
            this.lblPixelSpace.ThemeName = "CustomDarkTheme";
            // 
            // cbPixelSpace
            // 
            this.cbPixelSpace.AutoSize = false;
            this.cbPixelSpace.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbPixelSpace.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbPixelSpace.Location = new System.Drawing.Point(12, 50);
            this.cbPixelSpace.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbPixelSpace.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbPixelSpace.Name = "cbPixelSpace";
            this.cbPixelSpace.RootElement.UseDefaultDisabledPaint = false;
            this.cbPixelSpace.Size = new System.Drawing.Size(225, 23);
            this.cbPixelSpace.TabIndex = 1;
            this.cbPixelSpace.Text = "zenrolioRadDropDownList1";
            this.cbPixelSpace.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel1
            // 
            this.zenrolioRadLabel1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel1.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.zenrolioRadLabel1.Location = new System.Drawing.Point(12, 107);
            this.zenrolioRadLabel1.Name = "zenrolioRadLabel1";
            this.zenrolioRadLabel1.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel1.Size = new System.Drawing.Size(79, 17);
            this.zenrolioRadLabel1.TabIndex = 1;
            this.zenrolioRadLabel1.Text = "Still Image File:";
            this.zenrolioRadLabel1.ThemeName = "CustomDarkTheme";
            // 
            // txtFilename
            // 
            this.txtFilename.AcceptsReturn = true;
            this.txtFilename.AcceptsTab = true;
            this.txtFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFilename.AutoSize = false;
            this.txtFilename.Enabled = false;
            this.txtFilename.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtFilename.Location = new System.Drawing.Point(12, 130);
            this.txtFilename.Name = "txtFilename";
            this.txtFilename.ReadOnly = true;
            this.txtFilename.RootElement.UseDefaultDisabledPaint = false;
            this.txtFilename.Size = new System.Drawing.Size(225, 23);
            this.txtFilename.TabIndex = 2;
            this.txtFilename.ThemeName = "CustomDarkTheme";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnBrowse.Location = new System.Drawing.Point(155, 159);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.RootElement.UseDefaultDisabledPaint = false;
            this.btnBrowse.Size = new System.Drawing.Size(82, 25);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.ThemeName = "CustomDarkTheme";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnCancel.Location = new System.Drawing.Point(286, 217);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RootElement.UseDefaultDisabledPaint = false;
            this.btnCancel.Size = new System.Drawing.Size(96, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.ThemeName = "CustomDarkTheme";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnSave.Location = new System.Drawing.Point(388, 217);
            this.btnSave.Name = "btnSave";
            this.btnSave.RootElement.UseDefaultDisabledPaint = false;
            this.btnSave.Size = new System.Drawing.Size(96, 25);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Save";
            this.btnSave.ThemeName = "CustomDarkTheme";
            // 
            // imgThumbnail
            // 
            this.imgThumbnail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.imgThumbnail.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.imgThumbnail.Location = new System.Drawing.Point(278, 27);
            this.imgThumbnail.Name = "imgThumbnail";
            this.imgThumbnail.Size = new System.Drawing.Size(206, 126);
            this.imgThumbnail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imgThumbnail.TabIndex = 6;
            this.imgThumbnail.TabStop = false;
            // 
            // lblImageSize
            // 
            this.lblImageSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblImageSize.AutoSize = false;
            this.lblImageSize.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblImageSize.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblImageSize.Location = new System.Drawing.Point(278, 159);
            this.lblImageSize.Name = "lblImageSize";
            this.lblImageSize.RootElement.UseDefaultDisabledPaint = false;
            this.lblImageSize.Size = new System.Drawing.Size(206, 25);
            this.lblImageSize.TabIndex = 2;
            this.lblImageSize.Text = "(15200 x 2160)";
            this.lblImageSize.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblImageSize.ThemeName = "CustomDarkTheme";
            // 
            // BackgroundStillAdd
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(496, 254);
            this.Controls.Add(this.lblImageSize);
            this.Controls.Add(this.imgThumbnail);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFilename);
            this.Controls.Add(this.zenrolioRadLabel1);
            this.Controls.Add(this.cbPixelSpace);
            this.Controls.Add(this.lblPixelSpace);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(504, 287);
            this.Name = "BackgroundStillAdd";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Add Background Still";
            ((System.ComponentModel.ISupportInitialize)(this.lblPixelSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPixelSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilename)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgThumbnail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblImageSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblPixelSpace;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList cbPixelSpace;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel1;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox txtFilename;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadButton btnBrowse;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadButton btnCancel;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadButton btnSave;
        private System.Windows.Forms.PictureBox imgThumbnail;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblImageSize;
    }
}
