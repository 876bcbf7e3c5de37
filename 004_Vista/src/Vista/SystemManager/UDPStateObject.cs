/*
 * Carries a fixed 2048-byte receive buffer, an optional socket and a remote endpoint for one UDP
 * receive, and classifies the received datagram by its leading bytes. Both constructors allocate
 * the buffer and set RemoteEP to any address on port 0; only the second stores a socket.
 */
using System.Net;
using System.Net.Sockets;
using FenvoRix;

namespace Vista.SystemManager
{

    /// <summary>
    /// Allocates a byte buffer to store received UDP data along with the socket on which it was received.
    /// </summary>
    public class UDPStateObject
    {
        public const int BufferSize = 2048;
        public byte[] buffer;
        public Socket socket;
        public EndPoint RemoteEP { get; set; }


        public UDPStateObject()
        {
            RemoteEP = new IPEndPoint(IPAddress.Any, 0);
            buffer = new byte[BufferSize];
        }

        public UDPStateObject(Socket socket)
        {
            RemoteEP = new IPEndPoint(IPAddress.Any, 0);
            buffer = new byte[BufferSize];
            this.socket = socket;
        }

        /// <summary>
        /// Compares the first seven bytes with two ASCII tags: "spyder" needs a zero byte after it,
        /// while "cricket" fills all seven with no terminator check; anything else yields Unknown.
        /// </summary>
        public EnvironmentType GetEnvironmentType()
        {
            if (buffer[0] == (byte)'s'
                && buffer[1] == (byte)'p'
                && buffer[2] == (byte)'y'
                && buffer[3] == (byte)'d'
                && buffer[4] == (byte)'e'
                && buffer[5] == (byte)'r'
                && buffer[6] == 0
                )
                return EnvironmentType.Spyder;

            if (buffer[0] == (byte)'c'
                && buffer[1] == (byte)'r'
                && buffer[2] == (byte)'i'
                && buffer[3] == (byte)'c'
                && buffer[4] == (byte)'k'
                && buffer[5] == (byte)'e'
                && buffer[6] == (byte)'t')
                return EnvironmentType.Cricket;

            return EnvironmentType.Unknown;
        }
    }
}
