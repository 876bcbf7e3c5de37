using System;

namespace Vista.Controls
{
    /// <summary>
    /// Asks the property panel to show the server connections; it carries no data.
    /// </summary>
    [Serializable]
    public class ServerConnectionInfo : InfoBase
    {
        public ServerConnectionInfo() : base(String.Empty, -1)
        {
        }
    }
}
