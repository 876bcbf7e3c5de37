namespace Vista.Controls.ParallelConfiguration.MainPanels
{
    partial class ApplyConfigurationPage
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplyConfigurationPage));
            this.label2 = new System.Windows.Forms.Label();
            this.tabMessages = new System.Windows.Forms.TabPage();
            this.taskRestart = new Vista.Controls.Generic.ApplyConfigurationTask();
            this.taskApply = new Vista.Controls.Generic.ApplyConfigurationTask();
            this.taskExpansion = new Vista.Controls.Generic.ApplyConfigurationTask();
            this.taskFirmware = new Vista.Controls.Generic.ApplyConfigurationTask();
            this.imgSmall = new System.Windows.Forms.ImageList(this.components);
            this.imgLarge = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblConfigMessage = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.imgStatus = new System.Windows.Forms.PictureBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabOptions = new System.Windows.Forms.TabPage();
            this.lnkApplyToLocal = new System.Windows.Forms.LinkLabel();
            this.lnkApplyToHardware = new System.Windows.Forms.LinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.tabMessages.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgStatus)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(48, 111);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(487, 41);
            this.label2.TabIndex = 9;
            this.label2.Text = "Select this option to build a virtual configuration on your local PC.  This option allows you to work while away from Spyder hardware.";
            // 
            // tabMessages
            // 
            this.tabMessages.Controls.Add(this.taskRestart);
            this.tabMessages.Controls.Add(this.taskApply);
            this.tabMessages.Controls.Add(this.taskExpansion);
            this.tabMessages.Controls.Add(this.taskFirmware);
            this.tabMessages.ImageIndex = 4;
            this.tabMessages.Location = new System.Drawing.Point(4, 23);
            this.tabMessages.Name = "tabMessages";
            this.tabMessages.Padding = new System.Windows.Forms.Padding(3);
            this.tabMessages.Size = new System.Drawing.Size(541, 190);
            this.tabMessages.TabIndex = 0;
            this.tabMessages.Text = "Work Progress";
            this.tabMessages.UseVisualStyleBackColor = true;
            // 
            // taskRestart
            // 
            this.taskRestart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.taskRestart.BackColor = System.Drawing.Color.Transparent;
            this.taskRestart.Location = new System.Drawing.Point(9, 97);
            this.taskRestart.Name = "taskRestart";
            this.taskRestart.Size = new System.Drawing.Size(529, 35);
            this.taskRestart.TabIndex = 3;
            this.taskRestart.TaskImage = Vista.Controls.Generic.StatusImage.None;
            this.taskRestart.TaskMessage = "Waiting...";
            this.taskRestart.TaskName = "4. Connect to Frame(s)";
            // 
            // taskApply
            // 
            this.taskApply.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.taskApply.BackColor = System.Drawing.Color.Transparent;
            this.taskApply.Location = new System.Drawing.Point(9, 68);
            this.taskApply.Name = "taskApply";
            this.taskApply.Size = new System.Drawing.Size(529, 35);
            this.taskApply.TabIndex = 4;
            this.taskApply.TaskImage = Vista.Controls.Generic.StatusImage.None;
            this.taskApply.TaskMessage = "Waiting...";
            this.taskApply.TaskName = "3. Apply Configuration";
            // 
            // taskExpansion
            // 
            this.taskExpansion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.taskExpansion.BackColor = System.Drawing.Color.Transparent;
            this.taskExpansion.Location = new System.Drawing.Point(9, 39);
            this.taskExpansion.Name = "taskExpansion";
            this.taskExpansion.Size = new System.Drawing.Size(529, 35);
            this.taskExpansion.TabIndex = 1;
            this.taskExpansion.TaskImage = Vista.Controls.Generic.StatusImage.None;
            this.taskExpansion.TaskMessage = "Waiting...";
            this.taskExpansion.TaskName = "2. Configure Expansion Link";
            // 
            // taskFirmware
            // 
            this.taskFirmware.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.taskFirmware.BackColor = System.Drawing.Color.Transparent;
            this.taskFirmware.Location = new System.Drawing.Point(9, 6);
            this.taskFirmware.Name = "taskFirmware";
            this.taskFirmware.Size = new System.Drawing.Size(529, 35);
            this.taskFirmware.TabIndex = 2;
            this.taskFirmware.TaskImage = Vista.Controls.Generic.StatusImage.None;
            this.taskFirmware.TaskMessage = "Waiting...";
            this.taskFirmware.TaskName = "1. Update Firmware";
            // 
            // imgSmall
            // 
            this.imgSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgSmall.ImageStream")));
            this.imgSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imgSmall.Images.SetKeyName(0, "error.png");
            this.imgSmall.Images.SetKeyName(1, "warning.png");
            this.imgSmall.Images.SetKeyName(2, "information.png");
            this.imgSmall.Images.SetKeyName(3, "preferences.png");
            this.imgSmall.Images.SetKeyName(4, "note_view.png");
            // 
            // imgLarge
            // 
            this.imgLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLarge.ImageStream")));
            this.imgLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLarge.Images.SetKeyName(0, "error.png");
            this.imgLarge.Images.SetKeyName(1, "gear.png");
            this.imgLarge.Images.SetKeyName(2, "check.png");
            this.imgLarge.Images.SetKeyName(3, "star_yellow.png");
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel1.Controls.Add(this.lblConfigMessage);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(553, 61);
            this.panel1.TabIndex = 8;
            // 
            // lblConfigMessage
            // 
            this.lblConfigMessage.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblConfigMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblConfigMessage.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lblConfigMessage.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblConfigMessage.Location = new System.Drawing.Point(48, 0);
            this.lblConfigMessage.Margin = new System.Windows.Forms.Padding(5);
            this.lblConfigMessage.Name = "lblConfigMessage";
            this.lblConfigMessage.Padding = new System.Windows.Forms.Padding(5, 5, 5, 15);
            this.lblConfigMessage.Size = new System.Drawing.Size(505, 61);
            this.lblConfigMessage.TabIndex = 1;
            this.lblConfigMessage.Text = "The configuration GUI has completed building your configuration.  Use one of the links below to apply your configuration.";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.imgStatus);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(48, 61);
            this.panel2.TabIndex = 0;
            // 
            // imgStatus
            // 
            this.imgStatus.Image = ((System.Drawing.Image)(resources.GetObject("imgStatus.Image")));
            this.imgStatus.Location = new System.Drawing.Point(8, 5);
            this.imgStatus.Name = "imgStatus";
            this.imgStatus.Size = new System.Drawing.Size(32, 32);
            this.imgStatus.TabIndex = 0;
            this.imgStatus.TabStop = false;
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabOptions);
            this.tabControl.Controls.Add(this.tabMessages);
            this.tabControl.ImageList = this.imgSmall;
            this.tabControl.Location = new System.Drawing.Point(4, 67);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(549, 217);
            this.tabControl.TabIndex = 7;
            // 
            // tabOptions
            // 
            this.tabOptions.Controls.Add(this.lnkApplyToLocal);
            this.tabOptions.Controls.Add(this.lnkApplyToHardware);
            this.tabOptions.Controls.Add(this.pictureBox1);
            this.tabOptions.Controls.Add(this.pictureBox2);
            this.tabOptions.Controls.Add(this.label4);
            this.tabOptions.Controls.Add(this.label2);
            this.tabOptions.ImageIndex = 3;
            this.tabOptions.Location = new System.Drawing.Point(4, 23);
            this.tabOptions.Name = "tabOptions";
            this.tabOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tabOptions.Size = new System.Drawing.Size(541, 190);
            this.tabOptions.TabIndex = 1;
            this.tabOptions.Text = "Apply To Selection";
            this.tabOptions.UseVisualStyleBackColor = true;
            // 
            // lnkApplyToLocal
            // 
            this.lnkApplyToLocal.AutoSize = true;
            this.lnkApplyToLocal.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lnkApplyToLocal.Location = new System.Drawing.Point(51, 94);
            this.lnkApplyToLocal.Name = "lnkApplyToLocal";
            this.lnkApplyToLocal.Size = new System.Drawing.Size(228, 17);
            this.lnkApplyToLocal.TabIndex = 10;
            this.lnkApplyToLocal.TabStop = true;
            this.lnkApplyToLocal.Text = "Apply to local PC now (Virtual Mode)";
            this.lnkApplyToLocal.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkApplyToLocal_LinkClicked);
            // 
            // lnkApplyToHardware
            // 
            this.lnkApplyToHardware.AutoSize = true;
            this.lnkApplyToHardware.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lnkApplyToHardware.Location = new System.Drawing.Point(51, 18);
            this.lnkApplyToHardware.Name = "lnkApplyToHardware";
            this.lnkApplyToHardware.Size = new System.Drawing.Size(198, 17);
            this.lnkApplyToHardware.TabIndex = 10;
            this.lnkApplyToHardware.TabStop = true;
            this.lnkApplyToHardware.Text = "Apply to Spyder hardware now";
            this.lnkApplyToHardware.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkApplyToHardware_LinkClicked);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(10, 94);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(10, 18);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(32, 32);
            this.pictureBox2.TabIndex = 0;
            this.pictureBox2.TabStop = false;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(51, 35);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(487, 41);
            this.label4.TabIndex = 9;
            this.label4.Text = "This option applies your configuration to Spyder hardware currently available on the network.";
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            // 
            // ApplyConfigurationPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tabControl);
            this.Name = "ApplyConfigurationPage";
            this.Size = new System.Drawing.Size(553, 287);
            this.tabMessages.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgStatus)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabOptions.ResumeLayout(false);
            this.tabOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage tabMessages;
        private System.Windows.Forms.ImageList imgSmall;
        private System.Windows.Forms.PictureBox imgStatus;
        private System.Windows.Forms.ImageList imgLarge;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblConfigMessage;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabOptions;
        private System.Windows.Forms.LinkLabel lnkApplyToHardware;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.LinkLabel lnkApplyToLocal;
        private Vista.Controls.Generic.ApplyConfigurationTask taskRestart;
        private Vista.Controls.Generic.ApplyConfigurationTask taskApply;
        private Vista.Controls.Generic.ApplyConfigurationTask taskExpansion;
        private Vista.Controls.Generic.ApplyConfigurationTask taskFirmware;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
    }
}
