using System.IO;

namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        /// <summary>
        /// Sends the file, found by its file name in localDirectory, to remoteDirectory on the
        /// server (a path under the same root as the local folders, as QFT maps them). False when
        /// not connected, the local file is missing or the send fails.
        /// </summary>
        public bool SyncFile(string localDirectory, string remoteDirectory, string fileName)
        {
            string name = Path.GetFileName(fileName);
            string localFile = Path.Combine(localDirectory, name);
            if (!IsConnected || qftClient == null || !File.Exists(localFile))
                return false;

            return SendFile(localFile, qftClient.ConvertAbsolutePathToRelative(Path.Combine(remoteDirectory, name)));
        }
    }
}
