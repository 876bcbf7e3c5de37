/*
 * Lets the user copy the connected server's data to a backup server. The constructor fills the
 * address box and the two check boxes from GlobalSettings.User.HotSyncOptions, or from a new
 * RemoteSyncOptions when none are stored. Sync builds new options from the controls and rejects an
 * address whose BackupServer equals IPAddress.None. It then stores the options, runs
 * SyncRemoteToBackupServer on the client given to the constructor and reports the result. Only a
 * successful sync closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Vista.Controls;
using Vista.SystemManager.Net;

namespace Advanced.Forms
{
    /// <summary>
    /// Hot sync: copies the connected server's data to its backup server. The backup server's
    /// address and the options are the ones last used (GlobalSettings.User.HotSyncOptions), and
    /// the ones used are stored there again.
    /// </summary>
    public class HotSyncDialog : Form
    {
        /// <summary>
        /// The client the sync runs on, set once by the constructor and used only by btnSync_Click.
        /// </summary>
        private readonly SystemMgrClient smc;
        private TextBox txtBackupServer;
        private CheckBox chkPushRouters;
        private CheckBox chkApplyOutputConfigs;

        public HotSyncDialog(SystemMgrClient smc)
        {
            this.smc = smc;

            Text = "Hot Sync";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, 150);

            RemoteSyncOptions last = GlobalSettings.User.HotSyncOptions ?? new RemoteSyncOptions();
            Label lblBackupServer = new Label { Text = "Backup server address:", Location = new Point(12, 15), AutoSize = true };
            txtBackupServer = new TextBox { Text = last.BackupServerIP, Location = new Point(150, 12), Width = 178 };
            chkPushRouters = new CheckBox { Text = "Push routers", Checked = last.PushRouters, Location = new Point(15, 45), AutoSize = true };
            chkApplyOutputConfigs = new CheckBox { Text = "Apply output configurations on the backup server", Checked = last.ApplyOutputConfigs, Location = new Point(15, 70), AutoSize = true };
            // Sync has no DialogResult, so neither clicking it nor pressing Enter closes the form
            // by itself. The handler sets DialogResult only after success, so a missing address or
            // a failed sync leaves the dialog open for another try.
            Button btnSync = new Button { Text = "Sync", Location = new Point(172, 113) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(253, 113) };
            btnSync.Click += btnSync_Click;
            Controls.AddRange(new Control[] { lblBackupServer, txtBackupServer, chkPushRouters, chkApplyOutputConfigs, btnSync, btnCancel });
            AcceptButton = btnSync;
            CancelButton = btnCancel;
        }

        private void btnSync_Click(object sender, EventArgs e)
        {
            RemoteSyncOptions options = new RemoteSyncOptions
            {
                BackupServerIP = txtBackupServer.Text.Trim(),
                PushRouters = chkPushRouters.Checked,
                ApplyOutputConfigs = chkApplyOutputConfigs.Checked
            };
            // The address is judged by the options' BackupServer value, not by the raw text. When
            // it equals IPAddress.None the user is warned and nothing is stored or synced.
            if (options.BackupServer.Equals(IPAddress.None))
            {
                MessageBox.Show(this, "Enter the address of the backup server.", "Hot Sync", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A new object is assigned, so that the user options store it.
            GlobalSettings.User.HotSyncOptions = options;

            string errorMsg;
            bool ok;
            // The wait cursor covers the blocking sync call. The finally block restores it even if
            // SyncRemoteToBackupServer throws; in that case the exception leaves the handler with
            // no message shown.
            Cursor = Cursors.WaitCursor;
            try
            {
                ok = smc.SyncRemoteToBackupServer(options, out errorMsg);
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            if (ok)
            {
                MessageBox.Show(this, "Hot sync succeeded.", "Hot Sync", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Setting DialogResult on a modal form closes it and returns OK to the caller.
                DialogResult = DialogResult.OK;
            }
            else
            {
                // errorMsg is the text that SyncRemoteToBackupServer returned through its out
                // parameter.
                MessageBox.Show(this, "Hot sync failed: " + errorMsg, "Hot Sync", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
