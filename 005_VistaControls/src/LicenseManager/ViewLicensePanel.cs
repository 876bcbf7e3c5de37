/*
 * Shows the license state of one server as a step in a license wizard. LoadPanel rebuilds the
 * server dropdown from the addresses returned by smc, keeps the previous selection when it is
 * still listed, and then fills the value labels from the license that smc returns for the selected
 * address. Changing the dropdown selection refills the labels through the same path. The step
 * enables Back and Finish but not Next, and GetNextPanel always leads to Finished.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Vista.Controls.Generic;
using Vista.Controls.ControlBaseClasses;
using Vista.Licensing;

namespace Vista.Controls.LicenseManager
{
    public class ViewLicensePanel : LicenseWizardPanelBase
    {
        /// <summary>
        /// Each item uses the address string as both its text and its value, so the selected value
        /// is the address that loadProperties queries.
        /// </summary>
        private ZenrolioRadDropDownList cbServerIP;
        private ZenrolioRadLabel label1;
        private ZenrolioRadLabel label3;
        private ZenrolioRadLabel lblLicenseExpiration;
        private ZenrolioRadLabel lblExists;
        private ZenrolioRadLabel label2;
        private ZenrolioRadLabel label7;
        private ZenrolioRadLabel lblMaintenanceExpiration;
        private ZenrolioRadLabel label9;
        private ZenrolioRadLabel lblStereo;
        private ZenrolioRadLabel lblIPAddress;
        private ZenrolioRadLabel label4;
        private ZenrolioRadLabel label6;
        private ZenrolioRadLabel lblHdcp;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ViewLicensePanel()
        {
            InitializeComponent();
        }

        public override void LoadPanel()
        {
            // The server list must be rebuilt first, because loadProperties reads the dropdown's
            // current selection.
            updateServerList();

            loadProperties();
        }

        /// <summary>
        /// Returns the configuration for the state of the wizard buttons for a panel.
        /// </summary>
        /// <param name="state">The state of the wizard panel to return.</param>
        public override void GetButtonState(WizardButtonState state)
        {
            // Finish replaces the close button because this step only displays data and has
            // nothing to submit.
            state.CloseButtonName = ButtonName.Finish;
            state.BackEnabled = true;
            state.NextEnabled = false;
        }

        /// <summary>
        /// Returns the next step from a given panel, and indicates if cancelling the wizard should cancel it, or just close it.
        /// </summary>
        /// <param name="cancel">A determination if pressing cancel will move to a cancel confirm screen or just close the wizard.</param>
        /// <param name="nextPanelKey">Indicates where the next panel will navigate to.</param>
        public override void GetNextPanel(ref bool cancel, ref LicensePanelKey nextPanelKey)
        {
            nextPanelKey = LicensePanelKey.Finished;
        }

        #region Private Methods

        private void updateServerList()
        {
            // The selection is read before Clear because clearing the items discards it.
            string serverIP = cbServerIP.SelectedValue as string;

            cbServerIP.Items.Clear();

            foreach (string ipAddress in smc.GetServersIPAddresses(true))
                cbServerIP.Items.Add(new RadListDataItem(ipAddress, ipAddress));

            // Restores the earlier choice by value, so the same server stays selected when its
            // address is still in the rebuilt list.
            cbServerIP.SelectedValue = serverIP;

            // If the earlier address is gone or nothing was selected, the first server is chosen,
            // so a non-empty list always ends with a selection.
            if (cbServerIP.SelectedValue == null &&
                cbServerIP.Items.Count > 0)
                cbServerIP.SelectedIndex = 0;
        }

        private void loadProperties()
        {
            string serverIP = cbServerIP.SelectedValue as string;

            // serverIP is null when the list is empty, and that null is passed on unchanged; a
            // null result is treated as having no license.
            SpyderLicensedOptions options = smc.GetLicense(serverIP);

            // Shows "<Unknown>" in place of an empty selection.
            lblIPAddress.Text = serverIP ?? "<Unknown>";

            if (options == null)
            {
                lblExists.Text = "No";
                lblLicenseExpiration.Text = "N/A";
                lblMaintenanceExpiration.Text = "N/A";
                lblStereo.Text = "N/A";
                lblHdcp.Text = "N/A";
            }
            else
            {
                lblExists.Text = "Yes";

                // Only a date strictly earlier than the local current time counts as expired. For
                // example, a date one day in the past reads "Expired", while a date later today
                // reads "Expires".
                if (options.ExpirationDate < DateTime.Now)
                    lblLicenseExpiration.Text = "Expired " + options.ExpirationDate.ToShortDateString();
                else
                    lblLicenseExpiration.Text = "Expires " + options.ExpirationDate.ToShortDateString();

                if (options.MaintenanceExpiration < DateTime.Now)
                    lblMaintenanceExpiration.Text = "Expired " + options.MaintenanceExpiration.ToShortDateString();
                else
                    lblMaintenanceExpiration.Text = "Expires " + options.MaintenanceExpiration.ToShortDateString();

                if (options.StereoScopic)
                    lblStereo.Text = "License Enabled";
                else
                    lblStereo.Text = "Not licensed";

                if (options.HDCP)
                    lblHdcp.Text = "License Enabled";
                else
                    lblHdcp.Text = "Not licensed";
            }
        }

        #endregion

        #region Form Events

        /// <summary>
        /// Fires for user changes and for the SelectedValue and SelectedIndex assignments in
        /// updateServerList, so the labels follow whatever server is currently selected.
        /// </summary>
        private void cbServerIP_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            loadProperties();
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Container components are released only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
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
            label1 = new ZenrolioRadLabel();
            cbServerIP = new ZenrolioRadDropDownList();
            label3 = new ZenrolioRadLabel();
            label2 = new ZenrolioRadLabel();
            lblExists = new ZenrolioRadLabel();
            lblLicenseExpiration = new ZenrolioRadLabel();
            lblMaintenanceExpiration = new ZenrolioRadLabel();
            label7 = new ZenrolioRadLabel();
            lblStereo = new ZenrolioRadLabel();
            lblHdcp = new ZenrolioRadLabel();
            label9 = new ZenrolioRadLabel();
            label4 = new ZenrolioRadLabel();
            lblIPAddress = new ZenrolioRadLabel();
            label6 = new ZenrolioRadLabel();
            ((System.ComponentModel.ISupportInitialize)lblHeader).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblBody).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pnlBody).BeginInit();
            pnlBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)label1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbServerIP).BeginInit();
            ((System.ComponentModel.ISupportInitialize)label3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)label2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblExists).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblLicenseExpiration).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblMaintenanceExpiration).BeginInit();
            ((System.ComponentModel.ISupportInitialize)label7).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblStereo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblHdcp).BeginInit();
            ((System.ComponentModel.ISupportInitialize)label9).BeginInit();
            ((System.ComponentModel.ISupportInitialize)label4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblIPAddress).BeginInit();
            ((System.ComponentModel.ISupportInitialize)label6).BeginInit();
            SuspendLayout();
            // 
            // lblHeader
            // 
            lblHeader.RootElement.UseDefaultDisabledPaint = false;
            lblHeader.Size = new Size(160, 25);
            lblHeader.Text = "View Existing License";
            // 
            // lblBody
            // 
            lblBody.AutoSize = false;
            lblBody.Location = new Point(0, 25);
            lblBody.RootElement.UseDefaultDisabledPaint = false;
            lblBody.Text = "Select a server from the list below to view its license properties.";
            // 
            // pnlBody
            // 
            pnlBody.Controls.Add(lblHdcp);
            pnlBody.Controls.Add(label6);
            pnlBody.Controls.Add(label9);
            pnlBody.Controls.Add(label7);
            pnlBody.Controls.Add(lblStereo);
            pnlBody.Controls.Add(label3);
            pnlBody.Controls.Add(lblMaintenanceExpiration);
            pnlBody.Controls.Add(lblLicenseExpiration);
            pnlBody.Controls.Add(lblIPAddress);
            pnlBody.Controls.Add(lblExists);
            pnlBody.Controls.Add(label4);
            pnlBody.Controls.Add(label2);
            pnlBody.Controls.Add(cbServerIP);
            pnlBody.Controls.Add(label1);
            pnlBody.Location = new Point(0, 103);
            pnlBody.RootElement.UseDefaultDisabledPaint = false;
            pnlBody.Size = new Size(368, 200);
            // 
            // label1
            // 
            label1.Font = new Font("Roboto Condensed", 8.75F);
            label1.ForeColor = Color.FromArgb(224, 224, 224);
            label1.Location = new Point(19, 11);
            label1.Name = "label1";
            label1.RootElement.UseDefaultDisabledPaint = false;
            label1.Size = new Size(91, 17);
            label1.TabIndex = 0;
            label1.Text = "Server IP Address:";
            ((RadLabel)label1).ThemeName = "CustomDarkTheme";
            // 
            // cbServerIP
            // 
            cbServerIP.AutoSize = false;
            cbServerIP.DropDownStyle = RadDropDownStyle.DropDownList;
            cbServerIP.Font = new Font("Roboto Condensed", 8.75F);
            cbServerIP.Location = new Point(142, 7);
            cbServerIP.MaximumSize = new Size(1000, 23);
            cbServerIP.MinimumSize = new Size(0, 23);
            cbServerIP.Name = "cbServerIP";
            cbServerIP.RootElement.UseDefaultDisabledPaint = false;
            cbServerIP.Size = new Size(126, 23);
            cbServerIP.TabIndex = 1;
            ((RadDropDownList)cbServerIP).ThemeName = "CustomDarkTheme";
            cbServerIP.SelectedIndexChanged += cbServerIP_SelectedIndexChanged;
            // 
            // label3
            // 
            label3.Font = new Font("Roboto Condensed", 8.75F, FontStyle.Bold);
            label3.ForeColor = Color.FromArgb(224, 224, 224);
            label3.Location = new Point(19, 105);
            label3.Name = "label3";
            label3.RootElement.UseDefaultDisabledPaint = false;
            label3.Size = new Size(98, 17);
            label3.TabIndex = 4;
            label3.Text = "License Expiration:";
            ((RadLabel)label3).ThemeName = "CustomDarkTheme";
            // 
            // label2
            // 
            label2.Font = new Font("Roboto Condensed", 8.75F, FontStyle.Bold);
            label2.ForeColor = Color.FromArgb(224, 224, 224);
            label2.Location = new Point(19, 80);
            label2.Name = "label2";
            label2.RootElement.UseDefaultDisabledPaint = false;
            label2.Size = new Size(99, 17);
            label2.TabIndex = 3;
            label2.Text = "License File Exists:";
            ((RadLabel)label2).ThemeName = "CustomDarkTheme";
            // 
            // lblExists
            // 
            lblExists.Font = new Font("Roboto Condensed", 8.75F);
            lblExists.ForeColor = Color.FromArgb(224, 224, 224);
            lblExists.Location = new Point(197, 80);
            lblExists.Name = "lblExists";
            lblExists.RootElement.UseDefaultDisabledPaint = false;
            lblExists.Size = new Size(60, 17);
            lblExists.TabIndex = 3;
            lblExists.Text = "<Unknown>";
            ((RadLabel)lblExists).ThemeName = "CustomDarkTheme";
            // 
            // lblLicenseExpiration
            // 
            lblLicenseExpiration.Font = new Font("Roboto Condensed", 8.75F);
            lblLicenseExpiration.ForeColor = Color.FromArgb(224, 224, 224);
            lblLicenseExpiration.Location = new Point(197, 105);
            lblLicenseExpiration.Name = "lblLicenseExpiration";
            lblLicenseExpiration.RootElement.UseDefaultDisabledPaint = false;
            lblLicenseExpiration.Size = new Size(60, 17);
            lblLicenseExpiration.TabIndex = 3;
            lblLicenseExpiration.Text = "<Unknown>";
            ((RadLabel)lblLicenseExpiration).ThemeName = "CustomDarkTheme";
            // 
            // lblMaintenanceExpiration
            // 
            lblMaintenanceExpiration.Font = new Font("Roboto Condensed", 8.75F);
            lblMaintenanceExpiration.ForeColor = Color.FromArgb(224, 224, 224);
            lblMaintenanceExpiration.Location = new Point(197, 130);
            lblMaintenanceExpiration.Name = "lblMaintenanceExpiration";
            lblMaintenanceExpiration.RootElement.UseDefaultDisabledPaint = false;
            lblMaintenanceExpiration.Size = new Size(60, 17);
            lblMaintenanceExpiration.TabIndex = 3;
            lblMaintenanceExpiration.Text = "<Unknown>";
            ((RadLabel)lblMaintenanceExpiration).ThemeName = "CustomDarkTheme";
            // 
            // label7
            // 
            label7.Font = new Font("Roboto Condensed", 8.75F, FontStyle.Bold);
            label7.ForeColor = Color.FromArgb(224, 224, 224);
            label7.Location = new Point(19, 130);
            label7.Name = "label7";
            label7.RootElement.UseDefaultDisabledPaint = false;
            label7.Size = new Size(123, 17);
            label7.TabIndex = 4;
            label7.Text = "Maintenance Expiration:";
            ((RadLabel)label7).ThemeName = "CustomDarkTheme";
            // 
            // lblStereo
            // 
            lblStereo.Font = new Font("Roboto Condensed", 8.75F);
            lblStereo.ForeColor = Color.FromArgb(224, 224, 224);
            lblStereo.Location = new Point(197, 155);
            lblStereo.Name = "lblStereo";
            lblStereo.RootElement.UseDefaultDisabledPaint = false;
            lblStereo.Size = new Size(60, 17);
            lblStereo.TabIndex = 3;
            lblStereo.Text = "<Unknown>";
            ((RadLabel)lblStereo).ThemeName = "CustomDarkTheme";
            // 
            // lblHdcp
            // 
            lblHdcp.Font = new Font("Roboto Condensed", 8.75F);
            lblHdcp.ForeColor = Color.FromArgb(224, 224, 224);
            lblHdcp.Location = new Point(197, 180);
            lblHdcp.Name = "lblHdcp";
            lblHdcp.RootElement.UseDefaultDisabledPaint = false;
            lblHdcp.Size = new Size(60, 17);
            lblHdcp.TabIndex = 3;
            lblHdcp.Text = "<Unknown>";
            ((RadLabel)lblHdcp).ThemeName = "CustomDarkTheme";
            // 
            // label9
            // 
            label9.Font = new Font("Roboto Condensed", 8.75F, FontStyle.Bold);
            label9.ForeColor = Color.FromArgb(224, 224, 224);
            label9.Location = new Point(19, 155);
            label9.Name = "label9";
            label9.RootElement.UseDefaultDisabledPaint = false;
            label9.Size = new Size(104, 17);
            label9.TabIndex = 4;
            label9.Text = "Stereoscopic (SSO):";
            ((RadLabel)label9).ThemeName = "CustomDarkTheme";
            // 
            // label4
            // 
            label4.Font = new Font("Roboto Condensed", 8.75F, FontStyle.Bold);
            label4.ForeColor = Color.FromArgb(224, 224, 224);
            label4.Location = new Point(19, 55);
            label4.Name = "label4";
            label4.RootElement.UseDefaultDisabledPaint = false;
            label4.Size = new Size(99, 17);
            label4.TabIndex = 3;
            label4.Text = "Selected Server IP:";
            ((RadLabel)label4).ThemeName = "CustomDarkTheme";
            // 
            // lblIPAddress
            // 
            lblIPAddress.Font = new Font("Roboto Condensed", 8.75F);
            lblIPAddress.ForeColor = Color.FromArgb(224, 224, 224);
            lblIPAddress.Location = new Point(197, 55);
            lblIPAddress.Name = "lblIPAddress";
            lblIPAddress.RootElement.UseDefaultDisabledPaint = false;
            lblIPAddress.Size = new Size(60, 17);
            lblIPAddress.TabIndex = 3;
            lblIPAddress.Text = "<Unknown>";
            ((RadLabel)lblIPAddress).ThemeName = "CustomDarkTheme";
            // 
            // label6
            // 
            label6.Font = new Font("Roboto Condensed", 8.75F, FontStyle.Bold);
            label6.ForeColor = Color.FromArgb(224, 224, 224);
            label6.Location = new Point(19, 180);
            label6.Name = "label6";
            label6.RootElement.UseDefaultDisabledPaint = false;
            label6.Size = new Size(78, 17);
            label6.TabIndex = 4;
            label6.Text = "HDCP Support:";
            ((RadLabel)label6).ThemeName = "CustomDarkTheme";
            // 
            // ViewLicensePanel
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(30, 30, 30);
            ForeColor = Color.FromArgb(224, 224, 224);
            Name = "ViewLicensePanel";
            ((System.ComponentModel.ISupportInitialize)lblHeader).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblBody).EndInit();
            ((System.ComponentModel.ISupportInitialize)pnlBody).EndInit();
            pnlBody.ResumeLayout(false);
            pnlBody.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)label1).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbServerIP).EndInit();
            ((System.ComponentModel.ISupportInitialize)label3).EndInit();
            ((System.ComponentModel.ISupportInitialize)label2).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblExists).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblLicenseExpiration).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblMaintenanceExpiration).EndInit();
            ((System.ComponentModel.ISupportInitialize)label7).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblStereo).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblHdcp).EndInit();
            ((System.ComponentModel.ISupportInitialize)label9).EndInit();
            ((System.ComponentModel.ISupportInitialize)label4).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblIPAddress).EndInit();
            ((System.ComponentModel.ISupportInitialize)label6).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
