/*
 * Drives a video router over a telnet-style socket by sending text commands and reading the
 * replies. initializeTransport must succeed before SetOutput or QueryOutput do anything, because
 * both return early while transport is null. SetOutput records the crosspoint through the base
 * class and then sends a connect command. QueryOutput asks the router which input feeds an output
 * and writes the answer into the same base crosspoint table. Both raise the output-changed event
 * only when the stored crosspoint differs afterwards, and raise the communication-failure event
 * when the exchange fails.
 */
using System;
using System.Linq;
using Vista.Peripherals.Transports;
using Vista.Diagnostics;
using System.Net.Sockets;
using System.Net;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// Implements the ThinkLogical Vx router serial command protocol
    /// </summary>
    public class ThinkLogical_VX_IP : SerialRouterBase, ITelnetRouter, IPRouter
    {
        private string remoteIP = string.Empty;
        /// <summary>
        /// The port is fixed: the RemotePort setter discards assignments and
        /// RemotePortUserDefinable reports false, so only RemoteIP can be configured.
        /// </summary>
        private int remotePort = 17567;

        public ThinkLogical_VX_IP()
            : base()
        {
            // Passed as the receive timeout to every Retrieve call in this class.
            this.RxTimeout = 1000;
        }
        protected override bool initializeTransport()
        {
            try
            {
                IPAddress remoteAddress;
                // RemoteIP must be a literal address, because IPAddress.TryParse does not resolve
                // host names; a name fails here and transport stays unset.
                if (!IPAddress.TryParse(RemoteIP, out remoteAddress))
                {
                    Vista.Diagnostics.TraceQueue.Trace("Invalid remote IP: " + RemoteIP,
                        Diagnostics.TracingLevel.Warning, this);
                    return false;
                }
                this.transport = new TelnetSocket(new IPEndPoint(remoteAddress, this.RemotePort));
                // The result of Startup becomes the initialization result; any exception thrown
                // while creating or starting the socket is traced and reported as false.
                return this.transport.Startup();
            }
            catch (Exception ex)
            {
                Vista.Diagnostics.TraceQueue.Trace("Exception initializing transport: " + ex.Message,
                    Diagnostics.TracingLevel.Warning, this);
                return false;
            }
        }
        #region IRouter Members

        public override void SetOutput(int Output, int Input)
        {
            if (this.transport == null)
            {
                Vista.Diagnostics.TraceQueue.Trace("Unable to set output, because transport is null.",
                    Diagnostics.TracingLevel.Warning, this);
                return;
            }
            this.transport.Startup();
            // Captured before the base update, so the change event below fires only when the
            // stored crosspoint actually moves.
            int preChange = GetOutput(Output);
            base.SetOutput(Output, Input);

            //CInnOOO, nn - Input, OOO - Output
            string command = string.Format("CI{0:D4}O{1:D4}\n", Input + 1, Output + 1);

            byte[] responseBytes = new byte[100];

            // Indices are zero-based in code and one-based on the wire, padded to four digits:
            // Output 0 with Input 4 sends CI0005O0001 followed by a newline. A reply without OK is
            // only traced.
            bool comOK = Retrieve(GetByteArray(command), Transports.TerminationType.Value, 10, RxTimeout, ref responseBytes);
            string resp = GetString(responseBytes);

            if (!resp.Contains("OK"))
                TraceQueue.Trace("Unexpected response from router: " + resp, TracingLevel.Warning, this);

            // Change and failure are reported independently: the local table was updated before
            // the exchange, so a failed exchange can still raise the output-changed event.
            if (preChange != GetOutput(Output))
                this.fireOutputChanged(Output, Input);
            if (!comOK)
                fireCommunicationFailure();
        }
        public override bool QueryOutput(int output)
        {
            if (this.transport == null)
                return false;
            this.transport.Startup();
            try
            {
                //SO0001 - Output one status request
                string returnCommand = string.Format("SO{0:D4}\n", output + 1);
                byte[] returnBuffer = new byte[2048];

                // A failed exchange raises the failure event and leaves the crosspoint table
                // untouched.
                if (!Retrieve(GetByteArray(returnCommand),
                    Transports.TerminationType.Value,
                    10, RxTimeout, ref returnBuffer))
                {
                    fireCommunicationFailure();
                    return false;
                }
                string returnString = GetString(returnBuffer);
                if (!returnString.Contains("OK"))
                {
                    TraceQueue.Trace("Unexpected response when querying output: " + returnString,
                        TracingLevel.Warning, this);
                    return false;
                }
                //Parse out the input from the return command, looks like "ISO0006O0001"
                int inputBeginIndex = returnString.IndexOf("I") + 1;
                int outputBeginIndex = returnString.IndexOf("O", inputBeginIndex) + 1;
                string inputString = returnString.Substring(inputBeginIndex, 4);
                string outputString = returnString.Substring(outputBeginIndex, 4);
                int realInput;
                if (!int.TryParse(inputString, out realInput))
                {
                    TraceQueue.Trace("Failed to parse input text: " + inputString, TracingLevel.Warning, this);
                    return false;
                }
                int realOutput;
                if (!int.TryParse(outputString, out realOutput))
                {
                    TraceQueue.Trace("Failed to parse output text: " + outputString, TracingLevel.Warning, this);
                    return false;
                }
                // Rejects a reply about a different output, so this output's crosspoint is only
                // overwritten by an answer about itself.
                if (realOutput != output + 1)
                {
                    TraceQueue.Trace("Output returned in status request did not match the queried value.", TracingLevel.Warning, this);
                    return false;
                }

                // Converted back to zero-based, matching SetOutput's Input argument: the reply's 6
                // is stored as input 5.
                realInput--;

                int oldCrosspointValue = GetOutput(output);
                base.SetOutput(output, realInput);
                if (oldCrosspointValue != GetOutput(output))
                    this.fireOutputChanged(output, GetOutput(output));
                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception querying Extron output: " + ex.Message, TracingLevel.Error,
                    this);
                return false;
            }
        }

        /// <summary>
        /// No credentials are used: Username and Password always read empty and ignore assignments.
        /// </summary>
        public bool UsernamePasswordRequired
        {
            get { return false; }
        }

        public string Username
        {
            get { return string.Empty; }
            set { }
        }

        public string Password
        {
            get { return string.Empty; }
            set { }
        }

        public string RemoteIP
        {
            get { return remoteIP; }
            set { remoteIP = value; }
        }

        public int RemotePort
        {
            get { return remotePort; }
            set { }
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
