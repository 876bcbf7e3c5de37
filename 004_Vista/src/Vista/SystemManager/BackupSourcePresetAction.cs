namespace Vista.SystemManager
{
    /// <summary>
    /// What a BackupSourcePresetKey makes its source use: its own input or its backup.
    /// </summary>
    public enum BackupSourcePresetAction
    {
        UsePrimary,
        UseBackup,
    }
}
