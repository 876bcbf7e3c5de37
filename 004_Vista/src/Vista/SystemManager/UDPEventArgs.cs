using System;
using FenvoRix;

namespace Vista.SystemManager
{
    /// <summary>
    /// Provides information about a server event received over a UDP transmission.
    /// </summary>
    public class UDPEventArgs : EventArgs
    {
        public ServerEventTypes Type;
        /// <summary>
        /// Carries a single 16-bit value whose meaning depends on Type.
        /// </summary>
        public ushort Data;


        public UDPEventArgs(ServerEventTypes type, ushort data)
        {
            Type = type;
            Data = data;
        }
    }
}
