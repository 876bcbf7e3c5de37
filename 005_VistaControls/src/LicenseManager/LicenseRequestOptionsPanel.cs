/*
 * Fills a checked list with the server addresses from the system manager client, pre-checking
 * those already in State.RequestState.ServersToLicense. It also fills a path box that falls back
 * to the user's documents folder. Changes to either control raise OnButtonStateChanged so the
 * wizard asks GetButtonState again. GetNextPanel copies the checked servers and the trimmed path
 * back into the request state, where the generating panel reads them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.Generic;

namespace Vista.Controls.LicenseManager
{
    /// <summary>
    /// Request step: the servers to license and the folder the request file is saved in. Next is
    /// enabled once a server is checked and a folder is given.
    /// </summary>
    public class LicenseRequestOptionsPanel : LicenseWizardPanelBase
    {
        private readonly CheckedListBox lstServers = new CheckedListBox();
        private readonly ZenrolioRadTextBox txtPath = new ZenrolioRadTextBox();
        private readonly ZenrolioRadButton btnBrowse = new ZenrolioRadButton();

        public LicenseRequestOptionsPanel()
        {
            lblHeader.Text = "License Request Options";
            lblBody.Text = "Select the servers to license and the folder to save the license request in.";
            pnlBody.Controls.Add(new ZenrolioRadLabel() { Text = "Servers:", Location = new Point(22, 8) });
            lstServers.Location = new Point(22, 28);
            lstServers.Size = new Size(318, 100);
            lstServers.CheckOnClick = true;
            lstServers.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // ItemCheck fires before the item's check state changes, so the update is posted with
            // BeginInvoke. It then runs after CheckedItems shows the new state; a direct call
            // would see the old count.
            lstServers.ItemCheck += (s, e) => BeginInvoke(() => OnButtonStateChanged(EventArgs.Empty));
            pnlBody.Controls.Add(lstServers);
            pnlBody.Controls.Add(new ZenrolioRadLabel() { Text = "Save request in:", Location = new Point(22, 140) });
            txtPath.Location = new Point(22, 160);
            txtPath.Size = new Size(236, 20);
            txtPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtPath.TextChanged += (s, e) => OnButtonStateChanged(EventArgs.Empty);
            pnlBody.Controls.Add(txtPath);
            btnBrowse.Text = "Browse...";
            btnBrowse.Location = new Point(265, 158);
            btnBrowse.Size = new Size(75, 23);
            btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnBrowse.Click += btnBrowse_Click;
            pnlBody.Controls.Add(btnBrowse);
        }

        public override void LoadPanel()
        {
            // Clearing first stops a reload, such as returning with Back, from listing servers
            // twice. Earlier choices come back through ServersToLicense.
            lstServers.Items.Clear();
            if (smc != null)
            {
                foreach (string ipAddress in smc.GetServersIPAddresses(true))
                    lstServers.Items.Add(ipAddress, State.RequestState.ServersToLicense.Contains(ipAddress));
            }
            // A single server is checked for the user.
            if (lstServers.Items.Count == 1)
                lstServers.SetItemChecked(0, true);

            // An empty saved path falls back to the Personal (My Documents) folder; a path kept
            // from an earlier visit is shown again.
            txtPath.Text = string.IsNullOrEmpty(State.RequestState.LicenseRequestPath)
                ? Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                : State.RequestState.LicenseRequestPath;
        }

        public override void GetButtonState(WizardButtonState state)
        {
            // The second flag is true only with at least one checked server and a path that is not
            // blank after trimming. Whether the folder exists is not checked here.
            state.Set(true, lstServers.CheckedItems.Count > 0 && txtPath.Text.Trim().Length > 0, ButtonName.Cancel);
        }

        public override void GetNextPanel(ref bool cancel, ref LicensePanelKey nextPanelKey)
        {
            // Clearing before refilling drops servers that were unchecked on this visit from the
            // request.
            State.RequestState.ServersToLicense.Clear();
            foreach (object item in lstServers.CheckedItems)
                State.RequestState.ServersToLicense.Add((string)item);
            State.RequestState.LicenseRequestPath = txtPath.Text.Trim();
            nextPanelKey = LicensePanelKey.GenerateRequest;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                // The dialog opens at the typed path; cancelling it leaves the text as it was.
                dlg.SelectedPath = txtPath.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    txtPath.Text = dlg.SelectedPath;
            }
        }
    }
}
