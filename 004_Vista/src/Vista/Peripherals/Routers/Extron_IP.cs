/*
 * Runs the Extron command set over telnet instead of serial. The transport is a TelnetSocket to
 * the configured IP on the fixed port 23, and every exchange made by the inherited Extron methods
 * goes through the Retrieve override here. The ITelnetRouter members report that no login is
 * needed and ignore any assigned username, password or port. RemoteIP is the only editable setting
 * and must hold a valid address before initializeTransport runs.
 */
using System;
using System.Net;
using System.Management;

using Vista.Peripherals.Transports; 
using Vista.Diagnostics;

namespace Vista.Peripherals.Routers
{
    public class Extron_IP : Extron, ITelnetRouter, IPRouter
    {
        protected const int telnetPort = 23;
        protected string remoteIP = string.Empty;

        /// <summary>
        /// Returns false, after tracing a warning, when RemoteIP does not parse as an IP address or
        /// when creating or starting the socket throws; otherwise returns the result of Startup.
        /// </summary>
        protected override bool initializeTransport()
        {
            try
            {
                IPAddress ip;
                if (!IPAddress.TryParse(RemoteIP, out ip))
                {
                    TraceQueue.Trace("Invalid remote IP: " + RemoteIP, TracingLevel.Warning, this);
                    return false;
                }

                transport = new TelnetSocket(new IPEndPoint(ip, RemotePort));

                return transport.Startup();
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception initializing transport: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
        }

        /// <summary>
        /// Holds the transport's SyncRoot for the whole exchange, so concurrent callers cannot
        /// interleave commands and replies. Makes up to three attempts, each preceded by a 50 ms
        /// pause, and returns true on the first success. A virtual router returns false at once
        /// without touching the transport.
        /// </summary>
        protected override bool Retrieve(byte[] TxData, TerminationType RxTermType, int RxTermVal, int RxTimeout, ref byte[] RxData)
        {
            if (isVirtual)
                return false;

            lock (transport.SyncRoot)
            {
                for (int i = 0; i < 3; i++)
                {
                    System.Threading.Thread.Sleep(50);
                    if (base.Retrieve(TxData, RxTermType, RxTermVal, RxTimeout, ref RxData))
                        return true;
                }

                TraceQueue.Trace("Retrieve failed after max retries", TracingLevel.Warning, this);

                return false;
            }
        }

        #region ITelnetRouter

        /// <summary>
        /// Always false, so the login values below are never needed.
        /// </summary>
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
            // Assigned values are discarded; the getter always returns an empty string.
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
            // Assigned values are discarded; the getter always returns an empty string.
            set
            {
                
            }
        }

        /// <summary>
        /// Read by initializeTransport and parsed there; it is not checked when assigned.
        /// </summary>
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

        /// <summary>
        /// Always 23, whatever value is assigned.
        /// </summary>
        public int RemotePort
        {
            get
            {
                return telnetPort;
            }
            set
            {
                // cannot set port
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
