/*
 * Drives a video router over UDP. Switch and query commands go out as small binary packets, and
 * the router's state is learned only from status packets arriving in OnDataReceived. That handler
 * copies the reported crosspoints into the base class's output table, raises change events and
 * sets receivedQuery, which QueryDevice polls. SetOutput confirms a switch by re-reading the table
 * after each transmit. Both senders hold transport.SyncRoot while they wait, so switches and
 * queries do not interleave.
 */
using System;
using System.Net;
using System.Threading;

using Vista.Diagnostics;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
    public class Isis_IP : RouterBase
    {
        #region --- Members ---

        private const int STATUS_PACKET = 0;
        private const int MTYPE_XPOINT_CHANGE = 3;
        private const int MTYPE_POST_STATUS = 4;

        /// <summary>
        /// These defaults stay in effect only for the parameterless constructor, because readonly
        /// fields can be set just here or in a constructor.
        /// </summary>
        protected readonly string routerIP = "172.16.2.254";
        protected readonly int routerPort = 9999;
        /// <summary>
        /// Milliseconds used both as the wait after each switch attempt and as the upper bound of
        /// QueryDevice's polling loop.
        /// </summary>
        protected int timeoutInterval = 35;

        /// <summary>
        /// Set by OnDataReceived when a status packet is parsed, and cleared by QueryDevice after
        /// it sends its request.
        /// </summary>
        protected bool receivedQuery = false;

        public string Host
        {
            get { return routerIP; }
        }

        public int Port
        {
            get { return routerPort; }
        } 
        #endregion

        /// <summary>
        /// Lets subclasses target another host and port.
        /// </summary>
        protected Isis_IP(string ipAddress, int port)
        {
            this.routerIP = ipAddress;
            this.routerPort = port;
        }

        #region --- Static Methods ---

        /// <summary>
        /// Only the asynchronous UDP socket transport is accepted for this router.
        /// </summary>
        public static string[] GetValidTransports()
        {
            string[] transportTypes = new string[] { typeof(AsyncUdpSocket).Name };
            return transportTypes;
        }
        #endregion

        #region --- Protected Properties and Helpers ---

        /// <summary>
        /// Null when the transport is of any other type.
        /// </summary>
        protected AsyncUdpSocket asyncUdpSocket
        {
            get { return this.transport as AsyncUdpSocket; }
        } 
        #endregion

        #region --- Initialization ---
        /// <summary>
        /// Binds to all local addresses on the same port number used for the router, then routes
        /// every received datagram to OnDataReceived.
        /// </summary>
        override protected bool initializeTransport()
        {
            AsyncUdpSocket socket = new AsyncUdpSocket(IPAddress.Any.ToString(), this.Port, this.Host, this.Port);
            socket.Startup();
            socket.DataReceived += this.OnDataReceived;
            transport = socket;
            return true;
        }
        #endregion

        public Isis_IP()
        {
        }

        /// <summary>
        /// Parses a status packet. Byte 3 bounds the accepted zero-based input values, byte 4 gives
        /// the output count, and from byte 8 on there is one 1-based input number per output.
        /// Example: a 12-byte packet claiming 16 outputs is clipped to 4 outputs, read from bytes 8
        /// to 11. Empty packets and other packet types are ignored, and parse or index errors are
        /// traced as warnings.
        /// </summary>
        protected void OnDataReceived(object sender, AsyncUdpEventArgs e)
        {
            if (e.Data.Length == 0)
            {
                return;
            }

            try
            {
                // Parsing the byte's decimal text gives back the byte's own value, so this only
                // tests for packet type 0.
                if (int.Parse(e.Data[0].ToString()).Equals(0))
                {
                    int InputOffset = int.Parse(e.Data[3].ToString());
                    int numOutputs = int.Parse(e.Data[4].ToString());
                    // Crosspoint values start at byte 8, so only the bytes after that limit how
                    // many outputs can be read.
                    int availableOutputs = e.Data.Length - 8;
                    if (numOutputs > availableOutputs)
                        numOutputs = availableOutputs;
                    for (int i = 0; i < numOutputs; i++)
                    {
                        int curOutput = base.GetOutput(i);
                        // Converts the 1-based wire value to the 0-based input used by the base
                        // class; a byte of 5 means input 4.
                        int clickValue = e.Data[i + 8] - 1;
                        if (clickValue <= InputOffset)
                        {
                            base.SetOutput(i, clickValue);
                            if (curOutput != base.GetOutput(i))
                            {
                                // Events fire only for outputs whose stored input actually
                                // changed.
                                fireOutputChanged(i, base.GetOutput(i));
                            }
                        }
                    }

                    // Tells a polling QueryDevice that a reply arrived.
                    receivedQuery = true;
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace(ex.Message, TracingLevel.Warning, this);
            }
        }

        /// <summary>
        /// Virtual and stacking modes only update the local table and raise a change event. In live
        /// mode the table is left to the router's status packets, and the switch is confirmed by
        /// re-reading it.
        /// </summary>
        override public void SetOutput(int Output, int Input)
        {
            int curInput = GetOutput(Output);
            if (isVirtual == true || isStacking == true)
            {
                base.SetOutput(Output, Input);
                if (curInput != GetOutput(Output))
                    fireOutputChanged(Output, GetOutput(Output));
            }

            if (isVirtual == true)
                return;

            if (isStacking == false)
            {
                Byte mtype = 15;
                // Packet layout is 3, 0, 1-based output, 1-based input, 15; switching output 2 to
                // input 5 sends 3, 0, 3, 6, 15.
                byte[] switchPacket = new byte [] { 0x03, 0x00, (byte)(Output +1), (byte)(Input + 1), mtype};

                lock(transport.SyncRoot)
                {
                    // Makes up to three attempts. Each waits timeoutInterval for a status packet
                    // to update the table, and a miss waits once more before retrying. An
                    // exception from Transmit is traced and still uses up an attempt.
                    for(int i = 0; i < 3; i++)
                    {
                        try
                        {
                            transport.Transmit(switchPacket);
                            Thread.Sleep(timeoutInterval);
                            if(GetOutput(Output) != Input)
                            {
                                string warningMessage = String.Format("ISIS IP Router missed switch on attempt {0}.  Tried Output {1} to input {2}",
                                    i+1, Output + 1, Input +1);
                                TraceQueue.Trace(warningMessage, TracingLevel.Warning, this);
                                Thread.Sleep(timeoutInterval);
                            }
                            else
                                break;
                        }
                        catch(Exception ex)
                        {
                            TraceQueue.Trace("Exception switching ISIS IP Router: " + ex.Message, TracingLevel.Warning, this);
                        }
                    }
                    // If the table still disagrees after all attempts, the failure is traced as an
                    // error and a communication failure is raised.
                    if (GetOutput(Output) != Input)
                    {
                        string failureMessage = string.Format(
                            "Failed to set router output {0} to {1} after {2} tries.  Aborting...",
                            (Output + 1), (Input + 1), 3);
                        TraceQueue.Trace(failureMessage, TracingLevel.Error, this);
                        this.fireCommunicationFailure();
                    }
                }
            }
        }

        /// <summary>
        /// Sends a one-byte request with value 4 and waits for OnDataReceived to flag a status
        /// packet; virtual routers always report success.
        /// </summary>
        override public bool QueryDevice()
        {
            if (isVirtual == true)
                return true;

            try
            {
                lock(transport.SyncRoot)
                {
                    Byte mtype = 4;
                    byte[] Packet = new byte[] { mtype };
                    transport.Transmit(Packet);
                    receivedQuery = false;

                    int count;
                    // With timeoutInterval at 35, this checks at counts 0, 5, …, 35. That is eight
                    // checks 5 ms apart, about 40 ms in total.
                    for (count = 0; count <= timeoutInterval; count += 5)
                    {
                        if (receivedQuery)
                            return true;
                        Thread.Sleep(5);
                    }

                    return receivedQuery;
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception Querying ISIS IP Router: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
        }

        /// <summary>
        /// A status packet reports every output, so querying one output is a full device query.
        /// </summary>
        override public bool QueryOutput(int Output)
        {
            return QueryDevice();
        }
    }
}
