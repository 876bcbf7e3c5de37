using System;

namespace Vista.Controls
{
    /// <summary>
    /// What the user options keep of the backup and restore files: the last file backed up to or
    /// restored from, which the backup and restore dialogs offer first.
    /// </summary>
    [Serializable]
    public class BackupRestoreFileInformationModel
    {
        public string LastFileName { get; set; }
    }
}
