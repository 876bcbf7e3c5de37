using System;
using System.Net;
using Vista.Runtime.Serialization;

namespace Vista.SystemManager.Net
{
    /// <summary>
    /// What a hot sync copies from the connected server to its backup server: always the data
    /// object and the scripts; the routers only with PushRouters, and the output configs are
    /// applied on the backup only with ApplyOutputConfigs.
    /// </summary>
    [Serializable]
    public class RemoteSyncOptions
    {
        private string backupServerIP = string.Empty;

        public RemoteSyncOptions()
        {
            PushRouters = true;
            ApplyOutputConfigs = true;
        }

        /// <summary>The address of the backup server, as text.</summary>
        public string BackupServerIP
        {
            get { return backupServerIP; }
            set { backupServerIP = value ?? string.Empty; }
        }

        /// <summary>The address of the backup server; IPAddress.None when BackupServerIP is not an address.</summary>
        [RegularXmlSerializable(false)]
        public IPAddress BackupServer
        {
            get
            {
                IPAddress address;
                return IPAddress.TryParse(backupServerIP, out address) ? address : IPAddress.None;
            }
            set { backupServerIP = value == null ? string.Empty : value.ToString(); }
        }

        public bool PushRouters { get; set; }

        public bool ApplyOutputConfigs { get; set; }
    }
}
