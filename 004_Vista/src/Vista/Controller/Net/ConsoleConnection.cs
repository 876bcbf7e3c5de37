using System;

namespace Vista.Controller.Net
{
    /// <summary>
    /// Represents a single connection between a client
    /// and a remote host.  Used for serialization.
    /// </summary>
    [Serializable()]
    public class ConsoleConnection
    {
        /// <summary>
        /// Defaults to empty rather than null so a connection created without the constructor still
        /// serializes a string.
        /// </summary>
        public string IPAddress = "";
        public int Layout;

        /// <summary>
        /// Constructs a new connection object.
        /// </summary>
        /// <param name="ipAddress">IP Address of the remote host machine.</param>
        public ConsoleConnection(string ipAddress, int layout)
        {
            IPAddress = ipAddress;
            Layout = layout;
        }
    }
}
