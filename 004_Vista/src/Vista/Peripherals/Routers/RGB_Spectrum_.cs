/*
 * Declares attributes that label router classes with a manufacturer and serial settings, and
 * controls RGB Spectrum Linx routers with text commands over serial or, in the IP subclass, over
 * TCP. SetOutput and QueryOutput build 1-based "OUTSRC" commands, update the base class's 0-based
 * route cache and raise change or communication-failure events. The IP subclass swaps in its own
 * send-and-wait loop on a network stream. It checks the link before each exchange and reconnects,
 * resending the password, when that check fails.
 */
using System;
using System.Net.Sockets;
using System.Threading;

using Vista.Peripherals.Transports;
using Vista.Diagnostics;

namespace Vista.Peripherals.Routers
{
    public class RouterDescriptionAttribute : Attribute
    {
        public string Manufacturer { get; set; }
    }

    /// <summary>
    /// Properties left unset keep the constructor defaults, so a bare [RouterSerialSettings()]
    /// means 9600 baud, no parity and one stop bit.
    /// </summary>
    public class RouterSerialSettingsAttribute : Attribute
    {
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public int StopBits { get; set; }

        public RouterSerialSettingsAttribute()
            : base()
        {
            BaudRate = 9600;
            Parity = Peripherals.Transports.Parity.None;
            StopBits = 1;
        }
    }

    [RouterDescription(Manufacturer = "RGB Spectrum")]
    [RouterSerialSettings()]
    public class RGB_Spectrum_Linx : SerialRouterBase
    {
        public RGB_Spectrum_Linx()
            : base()
        {
            RxTimeout = 255;
        }

        public override void SetOutput(int Output, int Input)
        {
            int oldInput = GetOutput(Output);
            // The cache takes the new route before the command is sent, so it keeps that route
            // even if the device never answers; that case is reported through
            // fireCommunicationFailure.
            base.SetOutput(Output, Input);

            const string cmdFormat = "OUTSRC {0} {1}\r";

            // Output comes first and both become 1-based, so routing Output 0 from Input 2 sends
            // "OUTSRC 1 3" and a carriage return.
            string cmdString = string.Format(cmdFormat, Output + 1, Input + 1);
            byte[] cmdResponse = new byte[50];
            byte[] cmd = GetByteArray(cmdString);
            bool wasSuccessful = Retrieve(cmd, TerminationType.Value, '>', RxTimeout, ref cmdResponse);
            if (!wasSuccessful)
                fireCommunicationFailure();

            // The change check compares the requested input with the cached value read before the
            // update.
            if (Input != oldInput)
            {
                fireOutputChanged(Output, Input);
            }
        }

        /// <summary>
        /// Returns the integer between the first prefix and the next suffix after it. It returns -1
        /// when the text is empty, a marker is missing, nothing lies between the markers or the
        /// text does not parse. For example, "&lt;output5&gt;" with prefix "&lt;output" and suffix
        /// "&gt;" gives 5.
        /// </summary>
        private int parseNumberFromString(string fullString, string prefix, string suffix)
        {
            if (string.IsNullOrEmpty(fullString))
                return -1;

            int start = fullString.IndexOf(prefix);
            if (start < 0)
                return -1;
            start += prefix.Length;

            int end = fullString.IndexOf(suffix, start);
            if (end <= start)
                return -1;

            int substringLength = end - start;
            string s = fullString.Substring(start, substringLength);

            int result;
            if (int.TryParse(s, out result))
            {
                return result;
            }
            return -1;
        }

        public override bool QueryOutput(int Output)
        {
            if (Output < 0 || Output > 2048)
                return false;

            const string cmdFormat = "OUTSRC {0}\r";
            string cmdString = string.Format(cmdFormat, Output + 1);
            byte[] cmdResponse = new byte[2048];
            byte[] cmd = GetByteArray(cmdString);

            // This reply is read up to a period, not up to the '>' that SetOutput waits for.
            bool wasSuccessful = Retrieve(cmd, TerminationType.Value, '.', RxTimeout, ref cmdResponse);
            if (!wasSuccessful)
            {
                fireCommunicationFailure();
                return false;
            }

            try
            {
                string response = GetString(cmdResponse);

                // Both numbers come back 1-based and are shifted to 0-based, so a missing number
                // becomes -2 here.
                int rcvdOutput = parseNumberFromString(response, "<output", ">") - 1;
                int rcvdInput = parseNumberFromString(response, "<input", ">") - 1;

                // The reply is accepted only if it names the output that was asked about; any
                // other reply falls through to the warning and returns false.
                if (rcvdOutput == Output)
                {
                    int oldInput = GetOutput(Output);
                    base.SetOutput(Output, rcvdInput);
                    if (oldInput != GetOutput(Output))
                        fireOutputChanged(Output, rcvdInput);

                    return true;
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception querying output: " + ex.Message, TracingLevel.Error, this);
                return false;
            }

            TraceQueue.Trace("Failed to properly query output.", TracingLevel.Warning, this);
            return false;
        }
    }

    public class RGB_Spectrum_Linx_IP : RGB_Spectrum_Linx, ITelnetRouter, IPRouter
    {
        private TcpClient client;
        private NetworkStream stream;

        /// <summary>
        /// Tests the link with an ECHO OFF exchange and, if that fails or no connection exists,
        /// reconnects through initializeTransport.
        /// </summary>
        protected bool ensureConnection()
        {
            if (isVirtual)
                return false;

            const string statusRequest = "ECHO OFF\r";
            byte[] careless = new byte[1024];

            // verifyConnection is false because a checking Retrieve would call ensureConnection
            // again and recurse.
            if (stream != null && client != null && Retrieve(GetByteArray(statusRequest), TerminationType.Value, '>', 255, ref careless, false))
            {
                return true;
            }

            TraceQueue.Trace("Attempting recovery of Telnet connection", TracingLevel.Information, this);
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
            byte[] RxData = new byte[1024];

            try
            {
                // Any earlier socket is closed first, so repeated recovery attempts do not pile up
                // open connections.
                shutdownTransport();
                client = new TcpClient(RemoteIP, RemotePort);
                stream = client.GetStream();
                byte[] passwordTx = GetByteArray(Password + "\r");
                // The password exchange also skips the connection check, since that check calls
                // back into this method.
                if (!Retrieve(passwordTx, TerminationType.Value, '\n', 255, ref RxData, false))
                {
                    TraceQueue.Trace("Failed to send logon credentials.", TracingLevel.Warning, this);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception initializing transport: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
        }

        /// <summary>
        /// Every exchange made through the base signature checks the connection first.
        /// </summary>
        protected override bool Retrieve(byte[] TxData, TerminationType RxTermType, int RxTermVal, int RxTimeout, ref byte[] RxData)
        {
            return Retrieve(TxData, RxTermType, RxTermVal, RxTimeout, ref RxData, true);
        }

        protected bool Retrieve(byte[] TxData, TerminationType RxTermType, int RxTermVal, int RxTimeout, ref byte[] RxData, bool verifyConnection)
        {
            if (isVirtual)
                return false;

            if (verifyConnection && ensureConnection() == false)
            {
                TraceQueue.Trace("RGB Spectrum IP router is unable to send command, because IP connection is not available.", TracingLevel.Warning, this);
                return false;
            }

            try
            {
                // Bytes left over from earlier exchanges are drained so they are not taken as the
                // reply to this command.
                while (stream.DataAvailable)
                    stream.ReadByte();

                stream.Write(TxData, 0, TxData.Length);

                // The timeout counts from the last byte received, because startTime resets on each
                // byte, so a steady trickle of data keeps the wait going.
                DateTime startTime = DateTime.Now;

                int position = 0;
                // The call returns false when RxData fills without a terminator, when the timeout
                // passes, or when an exception is traced.
                while (position < RxData.Length)
                {
                    if (stream.DataAvailable)
                    {
                        startTime = DateTime.Now;
                        int b = stream.ReadByte();

                        if (b != -1)
                        {
                            // With Length termination, success comes when one more byte arrives
                            // after RxTermVal bytes are stored, and that byte is not kept.
                            if (RxTermType == TerminationType.Length && position == RxTermVal)
                            {
                                return true;
                            }

                            // The terminator byte itself is never stored in RxData.
                            if (RxTermType == TerminationType.Value && b == RxTermVal)
                            {
                                return true;
                            }
                            else
                            {
                                RxData[position] = (byte)b;
                                position++;
                            }
                        }
                    }
                    else
                    {
                        TimeSpan sinceStart = DateTime.Now.Subtract(startTime);
                        if (sinceStart.TotalMilliseconds >= RxTimeout)
                            break;
                        // Polls every 10 ms instead of blocking on a read.
                        Thread.Sleep(10);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception in retrieve: " + ex.Message, TracingLevel.Warning, this);
            }

            return false;
        }

        protected override bool Transmit(byte[] TxData)
        {
            if (isVirtual)
                return false;

            byte[] RxData = new byte[1024];
            // Success means the '>' prompt arrived within 100 ms; the reply contents are
            // discarded.
            return Retrieve(TxData, TerminationType.Value, '>', 100, ref RxData);
        }

        #region ITelnetRouter Members

        public bool UsernamePasswordRequired { get { return false; } }
        /// <summary>
        /// These setters discard assigned values, so credentials cannot be changed from outside.
        /// </summary>
        public string Username { get { return string.Empty; } set { } }
        public string Password { get { return "RGB"; } set { } }

        #endregion

        #region IPRouter Members

        public string RemoteIP { get; set; }
        /// <summary>
        /// The port is fixed at 8000 and ignores assignment; only the IP address can be set by the
        /// user.
        /// </summary>
        public int RemotePort { get { return 8000; } set { } }
        public bool RemoteIPUserDefinable { get { return true; } }
        public bool RemotePortUserDefinable { get { return false; } }

        #endregion
    }
}
