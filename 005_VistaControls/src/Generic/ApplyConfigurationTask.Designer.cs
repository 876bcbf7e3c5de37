namespace Vista.Controls.Generic {
    partial class ApplyConfigurationTask {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplyConfigurationTask));
            this.imgStatus = new System.Windows.Forms.PictureBox();
            this.lblMessage = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblStepName = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            ((System.ComponentModel.ISupportInitialize)(this.imgStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMessage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblStepName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgStatus
            // 
            this.imgStatus.Location = new System.Drawing.Point(3, 2);
            this.imgStatus.Name = "imgStatus";
            this.imgStatus.Size = new System.Drawing.Size(24, 24);
            this.imgStatus.TabIndex = 6;
            this.imgStatus.TabStop = false;
            // 
            // lblMessage
            // 
            this.lblMessage.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblMessage.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblMessage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblMessage.Location = new System.Drawing.Point(454, 0);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Padding = new System.Windows.Forms.Padding(5, 0, 10, 0);
            // 
            // 
            // 
            this.lblMessage.RootElement.UseDefaultDisabledPaint = false;
            this.lblMessage.Size = new System.Drawing.Size(66, 19);
            this.lblMessage.TabIndex = 3;
            this.lblMessage.Text = "Waiting...";
            this.lblMessage.ThemeName = "CustomDarkTheme";
            // 
            // lblStepName
            // 
            this.lblStepName.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblStepName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblStepName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblStepName.Location = new System.Drawing.Point(32, 0);
            this.lblStepName.Name = "lblStepName";
            // 
            // 
            // 
            this.lblStepName.RootElement.UseDefaultDisabledPaint = false;
            this.lblStepName.Size = new System.Drawing.Size(97, 19);
            this.lblStepName.TabIndex = 4;
            this.lblStepName.Text = "1. Update Firmware";
            this.lblStepName.ThemeName = "CustomDarkTheme";
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "information.ico");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.imgStatus);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            // 
            // 
            // 
            this.panel1.RootElement.UseDefaultDisabledPaint = false;
            this.panel1.Size = new System.Drawing.Size(32, 30);
            this.panel1.TabIndex = 7;
            this.panel1.ThemeName = "CustomDarkTheme";
            // 
            // ApplyConfigurationTask
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblStepName);
            this.Controls.Add(this.panel1);
            this.Name = "ApplyConfigurationTask";
            this.Size = new System.Drawing.Size(520, 30);
            ((System.ComponentModel.ISupportInitialize)(this.imgStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMessage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblStepName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.PictureBox imgStatus;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblMessage;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblStepName;
        private System.Windows.Forms.ImageList imageList;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadPanel panel1;
        #endregion
    }
}
