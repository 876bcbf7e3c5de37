/*
 * Runs the MatrixPRO command set over a TCP connection to port 23 of the address in RemoteIP
 * instead of the serial line. Every Retrieve through the base signature first calls
 * ensureConnection, which sends a CR LF probe with verification off and reconnects through
 * initializeTransport if no terminated reply arrives. Both Retrieve forms share one loop that
 * drains stale input, writes the command and reads bytes until the termination condition, a full
 * buffer or an idle timeout. The port is fixed; only the address can be set.
 */
using System;
using System.Net.Sockets;
using Vista.Peripherals.Transports;
using Vista.Diagnostics;

namespace Vista.Peripherals.Routers
{
    public class Folsom_MatrixPRO_IP : Folsom_MatrixPRO, IPRouter
    {
        private const int ipPort = 23;
        private TcpClient client;
        private NetworkStream stream;
        private string ipAddress;

        public Folsom_MatrixPRO_IP()
        {
            // Runs after the base constructor, so 255 replaces its 200.
            this.RxTimeout = 255;
        }

        protected bool ensureConnection()
        {
            // make sure this command if for real.
            if (isVirtual)
                return false;

            // attempt a write to determine stream status
            string newLine = "\r\n";
            // The probe passes false for verification, since the verifying path would call back
            // into this method.
            byte[] rxData = new byte[1024];

            // write a newline, the preferred termination sequence for packets.
            if (this.stream != null && this.client != null && this.Retrieve(this.GetByteArray(newLine), TerminationType.Value, 35, this.RxTimeout, ref rxData, false))
                return true;

            TraceQueue.Trace("Attempting recovery of Folsom MatrixPRO IP (telnet) connection", TracingLevel.Information, this);
            // Reconnecting closes any existing stream and client first.
            return initializeTransport();
        }

        protected void shutdownTransport()
        {
            if (stream != null)
            {
                stream.Close();
                stream = null;
            }

            if (client != null)
            {
                client.Close();
                client = null;
            }
        }

        protected override bool initializeTransport()
        {
            try
            {
                shutdownTransport();

                // TcpClient's constructor connects synchronously, so this blocks until it succeeds
                // or throws; on failure client and stream stay null from the shutdown above.
                client = new TcpClient(ipAddress, ipPort);
                stream = client.GetStream();
                return true;
            }
            catch(Exception ex)
            {
                TraceQueue.Trace("Exception initializing transport: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
        }

        #region Overridden Receive/Retrieve/Transmit implementation

        protected override bool Retrieve(byte[] TxData, TerminationType RxTermType, int RxTermVal, int RxTimeout, ref byte[] RxData)
        {
            return Retrieve(TxData, RxTermType, RxTermVal, RxTimeout, ref RxData, true);
        }

        protected bool Retrieve(byte[] TxData, TerminationType RxTermType, int RxTermVal, int RxTimeout, ref byte[] RxData, bool verifyConnection)
        {
            if (isVirtual)
                return false;

            if (verifyConnection && !ensureConnection())
            {
                TraceQueue.Trace("Unable to send Folsom IP command, because IP connection is not available.", TracingLevel.Warning, this);
                return false;
            }

            try
            {
                // purge while we can
                while (stream.DataAvailable)
                    stream.ReadByte();

                // initiate query
                stream.Write(TxData, 0, TxData.Length);

                // respond to incoming data until we invoke timeout

                // Get the stream flag value, check to see if there is anything still to stream
                // The keep track of the timeout and throw it if we need to.
                DateTime startTime = DateTime.Now;

                // Reads one byte at a time; if RxData fills without a termination the loop ends
                // and the method returns false.
                for (int i = 0; i < RxData.Length; )
                {
                    if (stream.DataAvailable)
                    {
                        // Each received byte restarts the timeout, so RxTimeout limits the silence
                        // between bytes, not the whole reply.
                        startTime = DateTime.Now;
                        int c = stream.ReadByte();
                        if (c == -1)
                            continue;

                        // The terminating byte is not stored; for Length termination the test runs
                        // on the byte that arrives after RxTermVal bytes are stored, and that byte
                        // is dropped.
                        if ((RxTermType == TerminationType.Length && i == RxTermVal) ||
                            (RxTermType == TerminationType.Value && c == RxTermVal))
                            return true;

                        RxData[i++] = (byte)c;

                        // continue from here
                        continue;
                    }

                    // With no data waiting the reader sleeps 20 ms between polls, so a timeout is
                    // noticed up to about 20 ms late.
                    DateTime blockTimeOut = startTime.Add(new TimeSpan(0, 0, 0, 0, RxTimeout));
                    TimeSpan span = blockTimeOut.Subtract(DateTime.Now);
                    if (span.TotalMilliseconds < 0)
                        return false;

                    System.Threading.Thread.Sleep(20);
                }

            }
            catch (Exception ex)
            {
                // Exceptions such as a closed stream are traced and end in false; the next
                // verified call rebuilds the connection if its probe fails.
                TraceQueue.Trace("Exception in retrieve: " + ex.Message, TracingLevel.Warning, this);
            }

            return false;
        }

        #endregion

        #region IPRouter Members

        public string RemoteIP
        {
            get { return this.ipAddress; }
            set { this.ipAddress = value; }
        }

        public int RemotePort
        {
            get { return ipPort; }
            // The port is fixed at 23 and assigned values are ignored, matching
            // RemotePortUserDefinable returning false.
            set { return; }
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
