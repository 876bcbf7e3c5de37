namespace Vista.QFT
{
    public enum FileChangeType { Created, Deleted, Changed, Renamed }
    public delegate void FileChangedHandler(object sender, FileChangedArgs e);
    /// <summary>
    /// Byte counts are long, so files past the int range still report progress.
    /// </summary>
    public delegate void FileProgressDelegate(long bytes, long totalBytes, string fileName);

    /// <summary>
    /// Determines the arguments used for the ReplicateFiles Method.
    /// </summary>
    public enum ReplicationDirection
    {
        ClientToServer,
        ServerToClient,
        /// <summary>
        /// Both replicates in each direction.
        /// </summary>
        Both
    }

    /// <summary>
    /// Specifies whether messages are to be written to the console beginning
    /// and ending commands such as GetDirectory and WriteFile.    
    /// </summary>
    public delegate void QFTServerLoggingEventHandler(string Message, System.Diagnostics.TraceLevel Level);
}
