using System;
using System.Net;
using System.Net.Sockets;

namespace Vista.Net
{
    /// <summary>
    /// Class used to take care of things regarding the Magic Packets. This class
    /// will wake a computer which is in standby or at least set to accept the 
    /// magic packets.
    /// </summary>
    public class MagicPacket
    {
        /// <summary>
        /// Constructor that takes no parameters
        /// </summary>
        public MagicPacket()
        {
        }

        /// <summary>
        /// Static funciton that accepts the MAC address in hexidecimal format
        /// </summary>
        /// <param name="MacAddress">MAC address to send the magic packet to</param>
        public static void Wake(string MacAddress)
        {
            char[] sep = { ':', ' ', '-' };
            byte[] mac = new byte[6];
            int j = 0;
            foreach(char s in sep)
                MacAddress = MacAddress.Replace(s.ToString(), "");
            for(int i = 0; i < 6; i++)
            {
                // Needs at least 12 hex digits once the separators are removed; any beyond 12 are
                // ignored, and fewer throw.
                mac[i] = byte.Parse(MacAddress.Substring(j, 2), System.Globalization.NumberStyles.HexNumber);
                j += 2;
            }
            Wake(mac);
        }

        /// <summary>
        /// Static function which accepts a byte array containing the MAC address
        /// of the computer we want to perform the wakeup operation on
        /// </summary>
        /// <param name="MacAddress">Byte array containing the MAC address of the machine to wake</param>
        public static void Wake(byte[] MacAddress)
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // Broadcast must be enabled before the socket can connect to the broadcast address.
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
            socket.Connect(new IPEndPoint(IPAddress.Broadcast, 500));
            if (MacAddress != null)
            {
                if (MacAddress.Length == 6)
                {
                    int j = 0;
                    // 102 bytes: 6 bytes of 0xFF followed by the 6-byte MAC repeated 16 times (6 +
                    // 96).
                    byte[] packet = new byte[102];
                    while (j < 6) packet[j++] = 0xff;
                    for (int i = 0; i < 16; i++)
                        for (int m = 0; m < 6; m++)
                            packet[j++] = MacAddress[m];
                    // The socket is created before the argument checks and is never closed, even
                    // when they throw.
                    socket.Send(packet);
                }
                else
                    throw new ArgumentException("Byte array supplied for MAC address must be 6 bytes long");
            }
            else
                throw new NullReferenceException("Supplied byte array for MAC address must not be null");
        }
    }
}
