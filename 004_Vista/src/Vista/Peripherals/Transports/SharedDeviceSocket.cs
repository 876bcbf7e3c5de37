using System.Collections.Generic;

namespace Vista.Peripherals.Transports
{
    /// <summary>
    /// A class that allows two or more devices to use the same port.
    /// </summary>
    public static class SharedDeviceSocket
    {
        /// <summary>
        /// The list of local ports being used, with the corresponding socket object.
        /// </summary>
        private static SortedList<int, SyncUdpSocket> sockets = new SortedList<int, SyncUdpSocket>();

        /// <summary>
        /// A lock object for maintaining only one instance of a SyncUDPSocket for a particular local port.
        /// </summary>
        private static object listLock = new object();

        /// <summary>
        /// Returns a SyncUdpSocket on the specified port.  Creates it if it doesn't exist.
        /// </summary>
        /// <param name="localPort">The local port on which to ensure there's a socket</param>
        /// <returns></returns>
        public static SyncUdpSocket GetInstance(int localPort)
        {
            // The lock makes the check-and-create step atomic. Without it, two callers could each
            // start a socket on the same local port.
            lock (listLock)
            {
                SyncUdpSocket socket;

                // Sockets are never removed, so every caller for a port shares one started socket
                // for the life of the process.
                if (sockets.ContainsKey(localPort))
                {
                    socket = sockets[localPort];
                }
                else
                {
                    // The socket is started before it is stored, so a failed Startup
                    // leaves nothing in the list and the next call retries.
                    socket = new SyncUdpSocket (localPort);
                    if (socket.Startup())
                    {
                        sockets.Add(localPort, socket);
                    }
                }
                
                return socket;
            }
        }
    }
}
