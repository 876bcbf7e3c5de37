using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Vista.Diagnostics;
using Vista.Licensing;

namespace Vista.SystemManager.Net
{
    /// <summary>
    /// How a server answered a UDP command: None when it succeeded; otherwise the string
    /// command error it reported (numbered as StringCommandError), or NoResponse when no
    /// answer came.
    /// </summary>
    public enum UdpCommandResponse
    {
        None = StringCommandError.Success,
        Empty = StringCommandError.Empty,
        Header = StringCommandError.Header,
        ArgCount = StringCommandError.ArgCount,
        ArgValue = StringCommandError.ArgValue,
        Execution = StringCommandError.Execution,
        Checksum = StringCommandError.Checksum,
        NoResponse = 100
    }

    /// <summary>
    /// Sends string commands to the UDP control port of a server (see ServerUDPInterface) and
    /// waits for the answer: the error number, then the response data after a space.
    /// </summary>
    public class ClientUdpInterface
    {
        /// <summary>A server as its control port names it.</summary>
        public class ServerInfo
        {
            public string Name { get; set; }
        }

        /// <summary>One frame of a server: its ID and the software version it runs.</summary>
        public class FrameInformation
        {
            public int FrameID { get; set; }
            public Version Version { get; set; }
        }

        public const int DefaultControlPort = 11116;
        private const int answerTimeout = 2000;

        private readonly object syncRoot = new object();
        private UdpClient udp;
        private IPEndPoint server;

        public ClientUdpInterface()
        {
            ControlPort = DefaultControlPort;
        }

        public int ControlPort { get; set; }

        /// <summary>A server is chosen; UDP keeps no connection, so this says nothing of its being up.</summary>
        public bool Connected
        {
            get
            {
                lock (syncRoot)
                {
                    return udp != null && server != null;
                }
            }
        }

        public bool Startup(IPAddress address)
        {
            Shutdown();
            if (address == null)
            {
                return false;
            }
            lock (syncRoot)
            {
                try
                {
                    udp = new UdpClient(AddressFamily.InterNetwork);
                    udp.Client.ReceiveTimeout = answerTimeout;
                    server = new IPEndPoint(address, ControlPort);
                    return true;
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Unable to open a UDP client: " + ex.Message, TracingLevel.Warning, this);
                    udp = null;
                    server = null;
                    return false;
                }
            }
        }

        public void Shutdown()
        {
            lock (syncRoot)
            {
                if (udp != null)
                {
                    udp.Close();
                    udp = null;
                }
                server = null;
            }
        }

        /// <summary>Restarts the server application (SDN with RestartServerApp).</summary>
        public bool ServerRestart()
        {
            return GenericStringRetrieve("SDN " + (int)RestartMode.RestartServerApp) == UdpCommandResponse.None;
        }

        /// <summary>Powers the server frame off so that it comes up again (SDN with PowerOff).</summary>
        public bool ServerPowerCycle()
        {
            return GenericStringRetrieve("SDN " + (int)RestartMode.PowerOff) == UdpCommandResponse.None;
        }

        /// <summary>Routes the input to the output on a router of the server (RCR).</summary>
        public bool RouterCrosspointRecall(int routerID, int output, int input)
        {
            return GenericStringRetrieve(string.Format("RCR {0} {1} {2}", routerID, output, input)) == UdpCommandResponse.None;
        }

        /// <summary>Reads the input routed to every output of a router of the server (QRC).</summary>
        public bool RouterCrosspointQuery(int routerID, SortedList<int, int> routes)
        {
            string response;
            if (GenericStringRetrieve(out response, "QRC " + routerID) != UdpCommandResponse.None)
            {
                return false;
            }
            return parseRoutes(response, routes);
        }

        /// <summary>Reads the input routed to one output of a router of the server (QRC).</summary>
        public bool RouterCrosspointQuery(int routerID, int output, out int input)
        {
            input = -1;
            string response;
            if (GenericStringRetrieve(out response, string.Format("QRC {0} {1}", routerID, output)) != UdpCommandResponse.None)
            {
                return false;
            }
            SortedList<int, int> routes = new SortedList<int, int>();
            if (!parseRoutes(response, routes) || !routes.ContainsKey(output))
            {
                return false;
            }
            input = routes[output];
            return true;
        }

        /// <summary>Runs a cue of a script on the server (RSC).</summary>
        public bool ScriptRecallCue(int scriptID, int cueID)
        {
            return GenericStringRetrieve(string.Format("RSC {0} {1}", scriptID, cueID)) == UdpCommandResponse.None;
        }

        /// <summary>
        /// Reads the license hardware signature of the server (RHI); null when the server does
        /// not answer or the answer cannot be read.
        /// </summary>
        public LicenseHardwareInformation RequestHardwareInformation()
        {
            string response;
            if (GenericStringRetrieve(out response, "RHI") != UdpCommandResponse.None)
            {
                return null;
            }
            LicenseHardwareInformation info = new LicenseHardwareInformation();
            return info.Deserialize(response) ? info : null;
        }

        /// <summary>
        /// Applies a parallel configuration on the server (PPE with the serialized configuration);
        /// result gets the server's answer.
        /// </summary>
        public bool SetParallelConfiguration(FenvoRix.ParallelConfiguration configuration, out string result)
        {
            return GenericStringRetrieve(out result, "PPE " + configuration.Serialize()) == UdpCommandResponse.None;
        }

        public UdpCommandResponse GenericStringRetrieve(string command)
        {
            string response;
            return GenericStringRetrieve(out response, command);
        }

        /// <summary>
        /// Sends the command and returns the result; response gets the data of the answer (the
        /// text after the error number), empty when there is none.
        /// </summary>
        public UdpCommandResponse GenericStringRetrieve(out string response, string command)
        {
            response = string.Empty;
            lock (syncRoot)
            {
                if (udp == null || server == null || string.IsNullOrEmpty(command))
                {
                    return UdpCommandResponse.NoResponse;
                }
                try
                {
                    byte[] data = Encoding.ASCII.GetBytes(command);
                    udp.Send(data, data.Length, server);
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] answer = udp.Receive(ref from);
                    string text = Encoding.ASCII.GetString(answer).Trim();
                    int space = text.IndexOf(' ');
                    string code = space < 0 ? text : text.Substring(0, space);
                    response = space < 0 ? string.Empty : text.Substring(space + 1);
                    int error;
                    if (!int.TryParse(code, out error))
                    {
                        return UdpCommandResponse.Header;
                    }
                    return (UdpCommandResponse)error;
                }
                catch (SocketException)
                {
                    return UdpCommandResponse.NoResponse;
                }
                catch (ObjectDisposedException)
                {
                    return UdpCommandResponse.NoResponse;
                }
            }
        }

        /// <summary>Reads "router output:input output:input ..." into the routes.</summary>
        private static bool parseRoutes(string response, SortedList<int, int> routes)
        {
            if (string.IsNullOrEmpty(response) || routes == null)
            {
                return false;
            }
            string[] parts = response.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < parts.Length; i++)
            {
                string[] pair = parts[i].Split(':');
                int output, input;
                if (pair.Length == 2 && int.TryParse(pair[0], out output) && int.TryParse(pair[1], out input))
                {
                    routes[output] = input;
                }
            }
            return true;
        }
    }
}
