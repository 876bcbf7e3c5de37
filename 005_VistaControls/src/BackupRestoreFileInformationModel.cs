namespace Vista.Controls
{
    /// <summary>
    /// The backup and restore file details that UserOptions keeps with the other settings.
    /// </summary>
    public class BackupRestoreFileInformationModel
    {
    }
}
