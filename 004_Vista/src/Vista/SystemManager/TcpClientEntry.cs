using System;
using System.Net.Sockets;

using Vista.Diagnostics;

namespace Vista.SystemManager
{
    /// <summary>
    /// Associates a client Socket, a command processor and a byte array
    /// (used for receiving data).
    /// </summary>
    [Serializable]
    public class TcpClientEntry
    {
        public Socket Client { get; set; }
        public ICommandProcessor Processor { get; set; }
        public byte[] ReceiveBuffer { get; private set; }

        public TcpClientEntry()
        {
            // Each client gets its own 2048-byte receive buffer, so a single receive takes at most
            // 2048 bytes.
            this.ReceiveBuffer = new byte[2048];
        }
    }
}
