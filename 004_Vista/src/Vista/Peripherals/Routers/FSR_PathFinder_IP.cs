/*
 * Connects a PathFinder router over a telnet socket to a user-entered IP address. The address and
 * port are only stored by their properties, and initializeTransport reads them when it builds the
 * transport, so they must be set before then. No login is used: the credential properties return
 * empty strings and discard assigned values.
 */
using Vista.Peripherals;
using Vista.Peripherals.Transports;
using Vista.Diagnostics;
using System.Net.Sockets;
using System.Net;

namespace Vista.Peripherals.Routers
{
    public class FSR_PathFinder_IP : FSR_PathFinder, ITelnetRouter, IPRouter
    {
        protected string remoteIP = string.Empty;
        protected int remotePort = 23;

        #region ITelnetRouter

        protected override bool initializeTransport()
        {
            IPAddress ip;
            // An address that does not parse is traced as a warning and reported as failure
            // without creating a transport.
            if (!IPAddress.TryParse(RemoteIP, out ip))
            {
                TraceQueue.Trace("Invalid IP address specified for router: " + RemoteIP, TracingLevel.Warning, this);
                return false;
            }

            // The port defaults to 23, and the result is whatever Startup reports.
            transport = new Transports.TelnetSocket(new IPEndPoint(ip, RemotePort));
            return transport.Startup();
        }

        public bool UsernamePasswordRequired
        {
            get { return false; }
        }

        public string Username
        {
            get
            {
                return string.Empty;
            }
            set
            { }
        }

        public string Password
        {
            get
            {
                return string.Empty;
            }
            set
            { }
        }

        public string RemoteIP
        {
            get
            {
                return remoteIP;
            }
            set
            {
                remoteIP = value;
            }
        }

        public int RemotePort
        {
            get
            {
                return remotePort;
            }
            set
            {
                remotePort = value;
            }
        }

        public bool RemoteIPUserDefinable
        {
            get { return true; }
        }

        public bool RemotePortUserDefinable
        {
            get { return false; }
        }
        #endregion


    }
}
