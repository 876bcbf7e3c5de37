using System;

namespace FenvoRix
{
    /// <summary>Tells that a file was added, and whether the listener should refresh its data.</summary>
    public class FileAddedEventArgs : EventArgs
    {
        public FileAddedEventArgs(string fileName, bool requestRefresh)
        {
            FileName = fileName;
            RequestRefresh = requestRefresh;
        }

        public string FileName { get; }
        public bool RequestRefresh { get; }
    }
}
