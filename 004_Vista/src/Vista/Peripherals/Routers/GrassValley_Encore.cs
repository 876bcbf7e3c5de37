/*
 * Controls a router through a server reached over TCP at a user-set IP and the fixed port 12345.
 * Every exchange, under lockObject, sends an EncorePacket holding a delimited text command, reads
 * one reply of up to MaxRouterOutputs bytes and parses it. A session is opened with RC, whose
 * reply supplies a hex session ID kept in the packet, and closed with RD, after which the packet
 * is null and SessionActive is false. SetOutput and QueryOutput call ensureSession before each
 * command, then update the base routing table and raise the output-changed event only when the
 * stored input really changes.
 */
using System;
using Vista.Diagnostics;
using System.Net.Sockets;
using System.Net;

namespace Vista.Peripherals.Routers
{
    public class GrassValley_Encore : RouterBase, IPRouter
	{
        #region Private Members
        /// <summary>
        /// Serializes every send/receive exchange and session change; Monitor is reentrant, so
        /// ensureSession can hold it while startSession takes it again on the same thread.
        /// </summary>
        private object lockObject = new object();
        private const byte SOH = 0x01;
        private const byte EOT = 0x04;
        private const int serverPort = 12345;       // This TCP port is required by the PC which runs the Encore server application.
        /// <summary>
        /// Separates fields both in outgoing messages and in parsed replies.
        /// </summary>
        private char delimiter = EncorePacket.Delimiter;    // This doesn't change...
        /// <summary>
        /// Empty until RemoteIP is set; initializeTransport refuses to connect while it is empty.
        /// </summary>
        private string serverIP = string.Empty;
        #endregion

        #region Constructor
        public GrassValley_Encore()
            : base()
        {
        }

        #endregion

        #region Operational Methods
		public override void  Shutdown()
        {
            // Base shutdown runs first; the socket is then closed and nulled, which makes
            // ensureSession and endSession treat the link as down.
            base.Shutdown();

            if (socket != null)
            {
                socket.Close();
                socket = null;
            }
         }

         protected override bool initializeTransport()
         {
             try
             {
                 // A null or empty address returns false before any socket is created.
                 if (serverIP == null || serverIP.Length == 0)
                 {
                     return false;
                 }

                 try
                 {
                     // Establish a connection with the socket.
                     socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                     // With a 2000 ms receive timeout, a silent router makes each Receive throw a
                     // SocketException instead of blocking forever; the callers' catch blocks
                     // trace it and report failure.
                     socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 2000 /*milliseconds*/);
                     // IPAddress.Parse throws on a malformed address; the inner catch traces it
                     // and returns false.
                     socket.Connect(new System.Net.IPEndPoint(System.Net.IPAddress.Parse(serverIP), serverPort));
                     // A connected socket alone is not success: the result is that of opening a
                     // session.
                     return startSession();
                 }
                 catch (Exception ex)
                 {
                     TraceQueue.Trace("Exception starting GrassValley Encore router: " + ex.Message, TracingLevel.Error, this);
                     return false;
                 }
             }
             catch (Exception ex)
             {
                 Vista.Diagnostics.TraceQueue.Trace("Exception starting GVEncore transport: " + ex.Message, Vista.Diagnostics.TracingLevel.Error, this);
                 return false;
             }
         }

        /// <summary>
        /// Call startSession to establish a communication session with the Encore.
        /// </summary>
        /// <returns>true on success; otherwise false.</returns>
        /// <remarks>In general, don't use this function directly.  Use ensureSession instead.</remarks>
        protected bool startSession()
        {
            try
            {
                // Any existing session is torn down first (an RD exchange if a packet exists), so
                // a new session always starts from no packet.
                endSession();
                if (socket == null || !socket.Connected)
                {
                    TraceQueue.Trace("Attempting to restart socket connection.", TracingLevel.Warning, this);
                    // Reconnection goes through the base Startup; the socket is checked again
                    // afterwards because Startup gives no result used here.
                    Startup(isVirtual);
                    if (socket == null || !socket.Connected)
                    {
                        TraceQueue.Trace("Failed to restart socket; exiting...", TracingLevel.Warning, this);
                        return false;
                    }
                }
                lock (lockObject)
                {
                    // A fresh packet replaces the old one and is where the new session ID is kept.
                    packet = new EncorePacket();
                    // begin session
                    clearSocketBuffer();
                    packet.Message = "RC";
                    byte[] buffer = packet.ToArray();
                    socket.Send(buffer, 0, buffer.Length, System.Net.Sockets.SocketFlags.None);
                    buffer = new byte[MaxRouterOutputs];
                    // A single Receive call reads the reply into a buffer of MaxRouterOutputs
                    // bytes.
                    socket.Receive(buffer, 0, buffer.Length, System.Net.Sockets.SocketFlags.None);
                    packet.FromArray(buffer);
                    // The second delimited field is the session ID in hex, e.g. parts[1] of "1f"
                    // gives SessionID 31; a non-hex field throws and is traced below.
                    string[] parts = packet.Message.Split(EncorePacket.Delimiter);
                    if (parts.Length >= 2)
                    {
                        packet.SessionID = Convert.ToInt16(parts[1], 16);
                        return true;
                    }
                    // With fewer than two fields the method falls through to return false.
                    TraceQueue.Trace("Failed to get session ID for Encore router.", TracingLevel.Warning, this);
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception encountered starting session: " + ex.Message, TracingLevel.Warning, this);
            }
            return false;
        }

        /// <summary>
        /// Call endSession to tear down a communication session.
        /// </summary>
        /// <remarks>In general, don't use this function directly.  Use ensureSession instead.</remarks>
        protected void endSession()
        {
            // There is nothing to tear down without a connected socket and a packet.
            if (socket == null || !socket.Connected || packet == null)
            {
                return;
            }
            try
            {
                lock(lockObject)
                {
                    clearSocketBuffer();
                    packet.Message = "RD";
                    byte[] buffer = packet.ToArray();
                    socket.Send(buffer, 0, buffer.Length, System.Net.Sockets.SocketFlags.None);
                    buffer = new byte[MaxRouterOutputs];
                    socket.Receive(buffer, 0, buffer.Length, System.Net.Sockets.SocketFlags.None);
                    packet.FromArray(buffer);
                    // An acknowledged disconnect reads "ER", the delimiter, then "00"; any other
                    // reply is only traced and does not stop the teardown.
                    string response = "ER" + delimiter + "00";
                    if (packet.Message != response)
                    {
                        TraceQueue.Trace("Disconnect request returned unexpected response: " + packet.Message, TracingLevel.Warning, this);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception thrown while ending session: " + ex.Message, TracingLevel.Warning, this);
            }
            finally
            {
                // The packet is dropped even if the exchange failed or threw, so SessionID returns
                // -1 and SessionActive is false afterwards.
                packet = null;
            }
        }

        protected bool ensureSession()
        {
            lock (lockObject)
            {
                // An existing session is reused only while the socket is connected and a packet
                // with a session ID other than -1 exists; otherwise startSession reconnects if
                // needed and opens a new one.
                if (socket != null && socket.Connected && SessionActive)
                {
                    return true;
                }
                return startSession();
            }
        }
        #endregion

        #region IRouter Operational Methods

        public override void  SetOutput(int Output, int Input)
        {
            try
            {
                // The stored input is read before the base table is updated, so the comparison at
                // the end can tell whether the route actually changed.
                int oldOutput = GetOutput(Output);
                // The base routing table is updated before the router is contacted, so it holds
                // the new input even when the send or acknowledgment fails.
                base.SetOutput(Output, Input);

                if (!ensureSession())
                {
                    TraceQueue.Trace("SetOutput failed becuase connection to router could not be established.", TracingLevel.Warning, this);
                    return;
                }

                bool success = false;
                // For Output 3 and Input 10 the message is "TI", two delimiters, "0003", a
                // delimiter, "000a".
                string tmp = "TI" + delimiter + delimiter + getGVFormat(Output) + delimiter + getGVFormat(Input);

                lock (lockObject)
                {
                    // Bytes already waiting on the socket are discarded so a stale reply is not
                    // parsed as the answer to this command.
                    clearSocketBuffer();
                    packet.Message = tmp;
                    byte[] buffer = packet.ToArray();
                    socket.Send(buffer, 0, buffer.Length, System.Net.Sockets.SocketFlags.None);
                    buffer = new byte[MaxRouterOutputs];
                    int readBytes = socket.Receive(buffer, 0, buffer.Length, System.Net.Sockets.SocketFlags.None);
                    // A zero-byte read leaves success false, so a communication failure is raised
                    // below.
                    if (readBytes > 0)
                    {
                        packet.FromArray(buffer);
                        string response = "ER" + delimiter + "00";
                        // Only the reply prefix is checked, so extra fields after "ER", delimiter,
                        // "00" still count as an acknowledgment.
                        if (!packet.Message.StartsWith(response))
                        {
                            string msg = string.Format("Unexpected response from Encore.  Expected: {0} Received: {1}", response, packet.Message);
                            TraceQueue.Trace(msg, TracingLevel.Warning, this);
                            endSession();   // Unknown problem; throw away existing packet and start a new one.
                        }
                        else
                        {
                            success = true;     // Was acknowledged.
                        }
                    }
                }

                // The change event fires only when the stored input differs from the one read
                // before the call, so routing an input that is already in place raises none.
                if (oldOutput != GetOutput(Output))
                {
                    fireOutputChanged(Output, Input);
                }

                if (!success)
                {
                    // Raised after any change event when the reply was missing or not an
                    // acknowledgment; an exception instead is only traced, and neither event
                    // fires.
                    fireCommunicationFailure();
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception encountered in setOutput: " + ex.Message, TracingLevel.Warning, this);
            }
        }

        public override bool QueryOutput(int Output)
        {
            // Negative outputs and those above MaxRouterOutputs are rejected before any network
            // traffic.
            if (Output < 0 || Output > MaxRouterOutputs)
            {
                return false;
            }

            try
            {
                if (!ensureSession())
                {
                    TraceQueue.Trace("QueryOutput failed becuase connection to router could not be established.", TracingLevel.Warning, this);
                    return false;
                }

                // Query the physical port for the input associated with this output.
                string msg = "QI" + delimiter + getGVFormat(Output) + delimiter + "00";

                lock (lockObject)
                {
                    // The query reuses the session packet; for Output 5 the message is "QI", a
                    // delimiter, "0005", a delimiter, "00".
                    packet.Message = msg;
                    byte[] buffer = packet.ToArray();
                    socket.Send(buffer, 0, buffer.Length, System.Net.Sockets.SocketFlags.None);
                    buffer = new byte[MaxRouterOutputs];
                    int bytesRead = socket.Receive(buffer, 0, buffer.Length, System.Net.Sockets.SocketFlags.None);
                    if (bytesRead > 0)
                    {
                        packet.FromArray(buffer);
                        // Parse the packet to determine what the input is.
                        // Equipment will be in parameter 5 "Logical Output GVOutput:0000"
                        string[] parts = packet.Message.Split(delimiter);
                        // The reply needs at least six delimited fields; the sixth must hold
                        // exactly one colon with a hex input number after it.
                        if (parts.Length < 6)
                        {
                            TraceQueue.Trace("Failed to parse output query response.", TracingLevel.Warning, this);
                            return false;
                        }
                        parts = parts[5].Split(':');
                        if (parts.Length != 2)
                        {
                            TraceQueue.Trace("Failed to parse input data from query response.", TracingLevel.Warning, this);
                            return false;
                        }

                        // For a sixth field ending ":000a", the part after the colon parses as hex
                        // to input 10; non-hex text throws and is traced as an error.
                        int input = Convert.ToInt16(parts[1], 16);
                        int currentOutput = GetOutput(Output);
                        // Raw...  Don't want to notify surface handlers of unsolicited change.
                        base.SetOutput(Output, input);

                        // Polling a route that matches the stored table therefore raises no event.
                        if (currentOutput != GetOutput(Output))
                        {   // Notify surface handlers.
                            fireOutputChanged(Output, input);
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception encountered querying output: " + ex.Message, TracingLevel.Error, this);
                return false;
            }
            // Reached when the router returned zero bytes.
            return false;   // Failed query.
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Converts an integer to the zero-padded four digit hexadecimal text that's needed by Encore.
        /// </summary>
        private string getGVFormat(int input)
        {
            // x2 sets a minimum of two digits, so 300 gives "12c" and then "012c"; values above
            // 0xffff give more than four digits.
            string gvFormat;
            // Input format is a two digit lower-case hex value.
            // 1 --> "01"  
            // 2 --> "02"
            // 10 --> "0a"
            gvFormat = string.Format("{0:x2}", input);
            gvFormat = gvFormat.PadLeft(4, '0');
            // Now "0001", "0002", "000a"
            gvFormat = string.Format("{0:x2}", gvFormat);
            return gvFormat;
        }

        private void clearSocketBuffer()
        {
            byte[] buffer = new byte[100];
            // Reads in 100-byte chunks until Available reports no pending bytes; data arriving
            // after that check is not drained.
            while (socket != null && socket.Available > 0)
            {
                int bytesRead = socket.Receive(buffer, 0, buffer.Length, System.Net.Sockets.SocketFlags.None);
                Array.Clear(buffer, 0, bytesRead);
            }
        }

        #endregion

        /// <summary>
        /// Null until initializeTransport connects, and again after Shutdown.
        /// </summary>
        private Socket socket;
        /// <summary>
        /// Reused for every message in a session; null means no session, which SessionID reports as
        /// -1.
        /// </summary>
        private EncorePacket packet;

        #region IPRouter Implementation
        public string RemoteIP
        {
            get { return serverIP; }
            set { serverIP = value; }
        }

        public int RemotePort
        {
            // The getter always returns the fixed 12345 and the setter discards the value,
            // matching RemotePortUserDefinable being false.
            get { return serverPort; }  // Does nothing...
            set { }
        }

        // GV Encore must use the hard-configured port in the server to work with Vista. It cannot be user defined because it is required by the Encore server application.
        public bool RemoteIPUserDefinable
        {
            get { return true; }
        }

        public bool RemotePortUserDefinable
        {
            get { return false; }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// This is the Session ID sent by the Encore.  It acts as a token authenticating our requests.
        /// </summary>
        public int SessionID
        {
            get
            {
                if (packet != null)
                {
                    return packet.SessionID;
                }
                return -1;  // Invalid
            }
        }

        public bool SessionActive
        {
            // True while a packet exists, unless that packet's own SessionID is -1.
            get { return SessionID != -1; }
        }

        #endregion

    }

}
