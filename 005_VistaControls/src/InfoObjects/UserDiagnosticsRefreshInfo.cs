using System;
using FenvoRix;
using FenvoRix;
using Vista.SystemManager.Diagnostics;

namespace Vista.Controls.InfoObjects
{
    /// <summary>
    /// Sent to a controller when it the user needs to refresh diagnotics offline
    /// </summary>
    [Serializable]
    public class UserDiagnosticsRefreshInfo : InfoBase
    {
        public ServerDiagnosticsData Data { get; private set; }

        public UserDiagnosticsRefreshInfo(ServerDiagnosticsData data)
            : base(string.Empty, 0)
        {
            Data = data;
        }
    }
}
