/*
 * Controls a router through a telnet socket at a user-set IP address and a fixed port, switching
 * routes on the level given by ControlLevel. initializeTransport opens the socket and hooks a
 * handler that sends a ping once it connects. SetOutput updates the cached route and sends a
 * switch command. Route querying is not supported, so both query methods always return false.
 */
using System;
using Vista.Diagnostics;
using Vista.Peripherals.Transports;
using System.Net;

namespace Vista.Peripherals.Routers
{
    public class Network_VikinX_IP : RouterBase, ITelnetRouter, IPRouter, ILevelControlledRouter
    {
        public Network_VikinX_IP()
        {
            TransportType = "Telnet Socket";
            
                msDelayAfterCommand = 30;
        }

        #region SetOutput - overrides RouterBase
        public override void SetOutput(int Output, int Input)
        {
            int prevOutput = GetOutput(Output);
            base.SetOutput(Output, Input);
            // Only the level is made 1-based, while input and output are sent as the zero-based
            // values. ControlLevel 0, input 2 and output 5 give "x l1 2 5", framed by blank lines.
            string cmd = string.Format("\n\nx l{0} {1} {2}\n\n", ControlLevel + 1, Input, Output);
            byte[] Response = new byte[100];
            // The cached route stays set even when the reply fails; only a failure event is
            // raised.
            bool bRet = Retrieve(GetByteArray(cmd), TerminationType.Value, 37, 30, ref Response);
            if (prevOutput != GetOutput(Output))
                fireOutputChanged(Output, Input);
            if (!bRet)
                fireCommunicationFailure();
        }
        #endregion

        #region QueryDevice - ISwitcher Implementation
        public override bool QueryDevice()
        {
            TraceQueue.Trace("Network IP router implementation does not support output / device querying.", TracingLevel.Warning, this);
            return false;
        }
        #endregion
        public override bool QueryOutput(int Output)
        {
            return QueryDevice();
        }
        #region IPRouter Members

        public bool UsernamePasswordRequired
        {
            get { return false; }
        }

        public string Username
        {
            get;
            set;
        }

        public string Password
        {
            get;
            set;
        }

        public string RemoteIP
        {
            get;
            set;
        }
        /// <summary>
        /// The port is fixed, and the setter discards any value, in line with
        /// RemotePortUserDefinable returning false.
        /// </summary>
        public int RemotePort
        {
            get
            {
                return 4381;
            }
            set
            {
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


        protected override bool initializeTransport()
        {
            try
            {
                IPAddress addr;
                if (!IPAddress.TryParse(RemoteIP, out addr))
                {
                    TraceQueue.Trace("Invalid remote IP: " + RemoteIP, TracingLevel.Warning, this);
                    return false;
                }
                // The handler is attached before Startup, and Startup's result decides whether
                // initialization succeeds. An unparseable IP fails earlier, with a warning.
                transport = new TelnetSocket(new IPEndPoint(addr, RemotePort));
                ((TelnetSocket)transport).DelayAfterInitialize = 100;
                ((TelnetSocket)transport).ConnectionEstablished += Network_VikinX_IP_ConnectionEstablished;
                return transport.Startup();
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception initializing transport: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
        }

        /// <summary>
        /// Sends an initial ping once the socket connects, then waits 100 ms. Errors are traced and
        /// not rethrown, so they don't reach whatever raised the event.
        /// </summary>
        private void Network_VikinX_IP_ConnectionEstablished(object sender, EventArgs e)
        {
            try
            {
                transport.Transmit(GetByteArray("ping\n\n"));
                System.Threading.Thread.Sleep(100);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception in initial comm after establishing IP connection: " + ex.Message, TracingLevel.Warning, this);
            }
        }
        #endregion

        /// <summary>
        /// The zero-based level used in every switch command, sent with 1 added.
        /// </summary>
        public int ControlLevel
        {
            get;
            set;
        }
        public int LevelCount
        {
            get;
            set;
        }
    }
}
