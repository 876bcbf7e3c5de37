/*
 * Lists the license packages in a chosen folder and records them in
 * State.InstallState.LicensePackages as server address to file path. Any change to the path text
 * runs findPackages again, which clears both the list and the state before rescanning. Next is
 * allowed only while at least one package has been found, and leaving the panel saves the folder
 * for the next visit.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.Generic;
using Vista.Licensing;

namespace Vista.Controls.LicenseManager
{
    /// <summary>
    /// Install step: the folder holding the license packages. Each package found there is kept in
    /// State under the server address its file name was made from (License_10_0_0_5.lic is for
    /// 10.0.0.5); Next is enabled once there is one.
    /// </summary>
    public class BrowseLicensePanel : LicenseWizardPanelBase
    {
        private readonly ZenrolioRadTextBox txtPath = new ZenrolioRadTextBox();
        private readonly ZenrolioRadButton btnBrowse = new ZenrolioRadButton();
        private readonly ListBox lstPackages = new ListBox();

        public BrowseLicensePanel()
        {
            lblHeader.Text = "Select License Packages";
            lblBody.Text = "Select the folder that holds the license packages obtained from Zenrolio.";
            txtPath.Location = new Point(22, 8);
            txtPath.Size = new Size(236, 20);
            txtPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // Typing a path or picking one with Browse both rescan the folder.
            txtPath.TextChanged += (s, e) => findPackages();
            pnlBody.Controls.Add(txtPath);
            btnBrowse.Text = "Browse...";
            btnBrowse.Location = new Point(265, 6);
            btnBrowse.Size = new Size(75, 23);
            btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnBrowse.Click += btnBrowse_Click;
            pnlBody.Controls.Add(btnBrowse);
            lstPackages.Location = new Point(22, 38);
            lstPackages.Size = new Size(318, 150);
            lstPackages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlBody.Controls.Add(lstPackages);
        }

        public override void LoadPanel()
        {
            txtPath.Text = State.InstallState.LicenseFolderPath;
            // Setting Text to the value it already has raises no TextChanged, so the scan is also
            // called directly to make sure the list is built.
            findPackages();
        }

        public override void GetButtonState(WizardButtonState state)
        {
            // The State null check covers calls made before the wizard has assigned State.
            state.Set(true, State != null && State.InstallState.LicensePackages.Count > 0, ButtonName.Cancel);
        }

        public override void GetNextPanel(ref bool cancel, ref LicensePanelKey nextPanelKey)
        {
            State.InstallState.LicenseFolderPath = txtPath.Text;
            nextPanelKey = LicensePanelKey.InstallLicensePackages;
        }

        private void findPackages()
        {
            if (State == null)
                return;
            // Both the state and the list are cleared first, so packages from a previously shown
            // folder do not carry over.
            State.InstallState.LicensePackages.Clear();
            lstPackages.Items.Clear();
            // A missing or empty path leaves no packages, which disables Next.
            if (Directory.Exists(txtPath.Text))
            {
                foreach (string file in Directory.GetFiles(txtPath.Text, "*" + LicensedOptions.LicensePackageExtension))
                {
                    string serverIP = serverOf(file);
                    if (serverIP != null)
                    {
                        // Files whose names do not decode to a server address are left out of both
                        // the state and the list.
                        State.InstallState.LicensePackages[serverIP] = file;
                        lstPackages.Items.Add(serverIP + "  (" + Path.GetFileName(file) + ")");
                    }
                }
            }
            // Makes the wizard read GetButtonState again so Next follows the new package count.
            OnButtonStateChanged(EventArgs.Empty);
        }

        /// <summary>The server a package is for, read back from GenerateLicensePackageFileName's name; null for any other file.</summary>
        private static string serverOf(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            // Underscores become dots, so a name like "License_abc" yields "abc", which fails
            // TryParse and gives null.
            if (!name.StartsWith("License_"))
                return null;
            string serverIP = name.Substring("License_".Length).Replace('_', '.');
            System.Net.IPAddress address;
            // The name must also equal the one generated for that address, so only files named in
            // exactly that form are accepted.
            return System.Net.IPAddress.TryParse(serverIP, out address) &&
                LicensedOptions.GenerateLicensePackageFileName(serverIP) == Path.GetFileName(file) ? serverIP : null;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                // The dialog opens at the current path; choosing OK sets the text, which triggers
                // the rescan.
                dlg.SelectedPath = txtPath.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    txtPath.Text = dlg.SelectedPath;
            }
        }
    }
}
