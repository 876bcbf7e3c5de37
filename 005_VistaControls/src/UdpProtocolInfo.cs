using System;

namespace Vista.Controls
{
    /// <summary>
    /// Asks the property panel to show the UDP protocol tester; it carries no data.
    /// </summary>
    [Serializable]
    public class UdpProtocolInfo : InfoBase
    {
        public UdpProtocolInfo() : base(String.Empty, -1)
        {
        }
    }
}
