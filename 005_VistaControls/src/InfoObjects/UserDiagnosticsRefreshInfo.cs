using System;
using Vista.Interop;
using Vista.Lib.Interfaces;
using FenvoRix;
using Vista.Interop.Common.Interfaces;
using Vista.Interop.Common.STTLCP;
using FENVAVEL.Data;
using FenvoRix.RefreshConfig;
using Vista.Controls.InfoObjects.UserInfo;
using Vista.Hardware.Diagnostics;
using Vista.Host;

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
