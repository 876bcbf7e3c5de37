using System.Net;
using Vista.Diagnostics;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// Network (telnet) driver for the ThinkLogical router
    /// </summary>
    public class ThinkLogical_DCS_IP : ThinkLogical_DCS, ITelnetRouter, IPRouter
    {
        /// <summary>
        /// Remote address.
        /// </summary>
        private string remoteIP = string.Empty;

        /// <summary>
        /// Remote port.
        /// </summary>
        private int remotePort = 17567;

        public ThinkLogical_DCS_IP()
        {
            // Transport settings come from the IP properties below; initializeTransport needs
            // RemoteIP to be set first.
            this.RxTimeout = 1000;
        }

        #region Transport Initialization

        /// <summary>
        /// Initializes the transport portion of this class
        /// </summary>
        /// <returns>Successfulness of operation.</returns>
        protected override bool initializeTransport()
        {
            try
            {
                IPAddress ip;
                // RemoteIP must be a literal IP address; host names fail TryParse and are rejected
                // here.
                if (!IPAddress.TryParse(RemoteIP, out ip))
                {
                    TraceQueue.Trace("Invalid remote IP: " + RemoteIP, TracingLevel.Warning, this);
                    return false;
                }

                // The endpoint always uses port 17567, because the RemotePort setter discards the
                // values it is given.
                transport = new TelnetSocket(new IPEndPoint(ip, RemotePort));
                return transport.Startup();
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception initializing transport: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
        }

        #endregion

        #region IP properties (TCP/IP router interface inherited by ITelnetRouter)

        public bool UsernamePasswordRequired
        {
            // No password on this router
            get
            {
                return false;
            }
        }

        public string Username
        {
            get
            {
                // This router has no login, so the credentials are always empty and the values
                // written to them are dropped.
                return string.Empty;
            }
            set
            {
            }
        }

        public string Password
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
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
                // The port is fixed for this router; setting it has no effect.
            }
        }

        public bool RemoteIPUserDefinable
        {
            get
            {
                // Only the address is user-configurable; the port is reported as fixed.
                return true;
            }
        }

        public bool RemotePortUserDefinable
        {
            // This router must always use port 17567.  Not configurable on client side.
            get
            {
                return false;
            }
        }

        #endregion
    }
}
