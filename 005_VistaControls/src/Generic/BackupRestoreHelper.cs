using System;
using System.IO;
using System.Windows.Forms;
using Vista.SystemManager.Net;

namespace Vista.Controls.Generic
{
    /// <summary>
    /// The backup and restore of the menu: asks the user for the file (.vap) and what to do, runs
    /// the client's Backup or Restore on the system it currently works with, and tells the result.
    /// The dialogs start at the last file used.
    /// </summary>
    public class BackupRestoreHelper
    {
        private const string fileFilter = "Backup files (*.vap)|*.vap|All files (*.*)|*.*";
        private readonly SystemMgrClient smc;

        public BackupRestoreHelper(SystemMgrClient smc)
        {
            this.smc = smc;
        }

        /// <summary>
        /// Asks for the file to write and whether the still images go into it, then backs up.
        /// </summary>
        public void PerformGUIBackup(IWin32Window owner)
        {
            string fileName;
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = fileFilter;
                dlg.DefaultExt = "vap";
                dlg.FileName = string.Format("Backup {0:yyyy-MM-dd}.vap", DateTime.Now);
                if (!string.IsNullOrEmpty(lastFile.LastFileName))
                    dlg.InitialDirectory = Path.GetDirectoryName(lastFile.LastFileName);
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return;
                fileName = dlg.FileName;
            }

            DialogResult stills = MessageBox.Show(owner, "Include the still images in the backup?", "Backup",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (stills == DialogResult.Cancel)
                return;

            bool ok = run(() => smc.Backup(smc.CurrentAccessType, fileName, stills == DialogResult.Yes));
            if (ok)
                lastFile.LastFileName = fileName;
            if (ok)
                MessageBox.Show(owner, "The system was backed up to " + fileName + ".", "Backup", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(owner, "The backup failed.  Check alert viewer for details.", "Backup", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Restores from fileName, or from a file the user picks when it is empty, after the user
        /// has confirmed that the system's data will be replaced.
        /// </summary>
        public void PerformGUIRestore(IWin32Window owner, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Filter = fileFilter;
                    if (!string.IsNullOrEmpty(lastFile.LastFileName))
                    {
                        dlg.InitialDirectory = Path.GetDirectoryName(lastFile.LastFileName);
                        dlg.FileName = Path.GetFileName(lastFile.LastFileName);
                    }
                    if (dlg.ShowDialog(owner) != DialogResult.OK)
                        return;
                    fileName = dlg.FileName;
                }
            }

            string question = string.Format("Restoring '{0}' will overwrite all configuration and user data of the system.\r\n\r\nAre you sure you want to continue?", Path.GetFileName(fileName));
            if (MessageBox.Show(owner, question, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;

            bool ok = run(() => smc.Restore(smc.CurrentAccessType, fileName));
            if (ok)
                lastFile.LastFileName = fileName;
            if (ok)
                MessageBox.Show(owner, "The system was restored.", "Restore", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(owner, "The restore failed.  Check alert viewer for details.", "Restore", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>The last file backed up to or restored from, kept in the user options.</summary>
        private static BackupRestoreFileInformationModel lastFile
        {
            get { return GlobalSettings.User.BackupRestoreFileInformationModel; }
        }

        private static bool run(Func<bool> job)
        {
            Cursor previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                return job();
            }
            finally
            {
                Cursor.Current = previous;
            }
        }
    }
}
