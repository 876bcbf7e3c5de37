using System.Net;

namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        /// <summary>The name of the frame at the address, or null when it is not among the active servers.</summary>
        public string GetFrameName(IPAddress address)
        {
            return clientRemotingInterface?.GetSystemMgrRef(address)?.FrameName;
        }
    }
}
