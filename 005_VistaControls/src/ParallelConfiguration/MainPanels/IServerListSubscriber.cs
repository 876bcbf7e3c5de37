/*
 * Defines a contract for objects that accept a list of frame IP strings, can clear it, and expose
 * a ServerListManager.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Vista.SystemManager.Net;

namespace Vista.Controls.ParallelConfiguration.MainPanels
{
    public interface IServerListSubscriber
    {
        void SetServerList(List<String> frameIPs);
        void ClearServerList();

        ServerListManager ServerList { get; set; }
    }
}
