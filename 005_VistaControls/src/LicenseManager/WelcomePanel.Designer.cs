using Vista.Controls.ControlBaseClasses;

namespace Vista.Controls.LicenseManager
{
    partial class WelcomePanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new ZenrolioRadLabel();
            this.rbGenerateRequest = new ZenrolioRadRadioButton();
            this.rbInstallLicense = new ZenrolioRadRadioButton();
            this.rbViewLicense = new ZenrolioRadRadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.lblHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblBody)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBody)).BeginInit();
            this.pnlBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbGenerateRequest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbInstallLicense)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbViewLicense)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHeader
            // 
            this.lblHeader.RootElement.UseDefaultDisabledPaint = false;
            this.lblHeader.Size = new System.Drawing.Size(76, 25);
            this.lblHeader.Text = "Welcome";
            // 
            // lblBody
            // 
            this.lblBody.AutoSize = false;
            this.lblBody.Location = new System.Drawing.Point(0, 25);
            this.lblBody.RootElement.UseDefaultDisabledPaint = false;
            this.lblBody.Text = "This wizard will walk you through the process of generating a license request, a" +
        "nd can also be used to install a license package obtained from Zenrolio.";
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.rbViewLicense);
            this.pnlBody.Controls.Add(this.rbInstallLicense);
            this.pnlBody.Controls.Add(this.rbGenerateRequest);
            this.pnlBody.Controls.Add(this.label1);
            this.pnlBody.Location = new System.Drawing.Point(0, 103);
            this.pnlBody.RootElement.UseDefaultDisabledPaint = false;
            this.pnlBody.Size = new System.Drawing.Size(368, 200);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label1.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label1.Location = new System.Drawing.Point(22, 46);
            this.label1.Name = "label1";
            this.label1.RootElement.UseDefaultDisabledPaint = false;
            this.label1.Size = new System.Drawing.Size(49, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "I want to:";
            this.label1.ThemeName = "CustomDarkTheme";
            // 
            // rbGenerateRequest
            // 
            this.rbGenerateRequest.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right);
            this.rbGenerateRequest.CheckState = System.Windows.Forms.CheckState.Checked;
            this.rbGenerateRequest.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.rbGenerateRequest.Location = new System.Drawing.Point(25, 62);
            this.rbGenerateRequest.Name = "rbGenerateRequest";
            this.rbGenerateRequest.RootElement.UseDefaultDisabledPaint = false;
            this.rbGenerateRequest.Size = new System.Drawing.Size(251, 18);
            this.rbGenerateRequest.TabIndex = 1;
            this.rbGenerateRequest.Text = "Generate a license request for my Spyder system";
            this.rbGenerateRequest.ThemeName = "CustomDarkTheme";
            this.rbGenerateRequest.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            // 
            // rbInstallLicense
            // 
            this.rbInstallLicense.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right);
            this.rbInstallLicense.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.rbInstallLicense.Location = new System.Drawing.Point(25, 91);
            this.rbInstallLicense.Name = "rbInstallLicense";
            this.rbInstallLicense.RootElement.UseDefaultDisabledPaint = false;
            this.rbInstallLicense.Size = new System.Drawing.Size(300, 18);
            this.rbInstallLicense.TabIndex = 2;
            this.rbInstallLicense.Text = "Install one or more license packages obtained from Zenrolio";
            this.rbInstallLicense.ThemeName = "CustomDarkTheme";
            // 
            // rbViewLicense
            // 
            this.rbViewLicense.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right);
            this.rbViewLicense.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.rbViewLicense.Location = new System.Drawing.Point(25, 120);
            this.rbViewLicense.Name = "rbViewLicense";
            this.rbViewLicense.RootElement.UseDefaultDisabledPaint = false;
            this.rbViewLicense.Size = new System.Drawing.Size(251, 18);
            this.rbViewLicense.TabIndex = 3;
            this.rbViewLicense.Text = "View licenses previously applied to my system(s)";
            this.rbViewLicense.ThemeName = "CustomDarkTheme";
            // 
            // WelcomePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.Name = "WelcomePanel";
            ((System.ComponentModel.ISupportInitialize)(this.lblHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblBody)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBody)).EndInit();
            this.pnlBody.ResumeLayout(false);
            this.pnlBody.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbGenerateRequest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbInstallLicense)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbViewLicense)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private ZenrolioRadRadioButton rbInstallLicense;
        private ZenrolioRadRadioButton rbGenerateRequest;
        private ZenrolioRadLabel label1;
        private ZenrolioRadRadioButton rbViewLicense;
    }
}
