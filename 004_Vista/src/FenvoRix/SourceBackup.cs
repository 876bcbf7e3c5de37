namespace FenvoRix
{
    /// <summary>
    /// Whether a source has a backup it can switch to (Source.BackupType): none, or another
    /// source (Source.BackupSource).
    /// </summary>
    public enum SourceBackup
    {
        None,
        Source,
    }
}
