using System;

namespace Vista.Controls
{
    /// <summary>
    /// What the user options keep about backup and restore files; UserOptions makes one on first
    /// use.
    /// </summary>
    [Serializable]
    public class BackupRestoreFileInformationModel
    {
    }
}
