/*
 * Drives a video router over a Telnet transport using a text protocol in which each command is a
 * header line, optional data lines and a blank line, and replies are checked for "ACK". Transport
 * setup counts as successful only when a PING is acknowledged. SetOutput and QueryDevice both
 * write routes into the base class's routing table and raise an output-changed event only when an
 * output's stored input actually differs. Failed exchanges raise a communication-failure event.
 */
using System;
using System.Linq;
using Vista.Diagnostics;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
    [TestedRouterModel("Smart VideoHub (16x16 SDI)", "2.1")]
    [RouterDescription(Manufacturer = "BlackMagic")]
    public class BlackMagic_VideoHub_IP : SerialRouterBase, ITelnetRouter, IPRouter
    {
        protected override bool initializeTransport()
        {
            // The short-circuit means the ping is sent only once the Telnet transport is up, and a
            // false result from either step fails setup.
            return base.initializeTelnetTransport() && pingCommand();
        }

        private bool pingCommand()
        {
            byte[] tx = GetByteArray("PING:\r\n\r\n");
            byte[] rx = new byte[2048];

            if (!Retrieve(tx, TerminationType.Value, 75, RxTimeout,  ref rx))
            {
                return false; // No response.
            }

            string str = GetString(rx);
            // Any reply containing "ACK" counts as success, and any other text is treated as a
            // failed ping.
            return str.Contains("ACK");
        }

        public override void SetOutput(int output, int input)
        {
            // For example, routing input 7 to output 3 sends "VIDEO OUTPUT ROUTING:\r\n3
            // 7\r\n\r\n", where the empty line ends the block.
            string cmd = String.Format("VIDEO OUTPUT ROUTING:\r\n{0} {1}\r\n\r\n", output, input);
            // The old value is read before the local table is written, so a change can be detected
            // afterwards.
            int oldOutput = GetOutput(output);
            // The local table is updated before the command is sent, whatever the device replies.
            base.SetOutput(output, input);

            byte[] tx = GetByteArray(cmd);
            byte[] rx = new byte[2048];

            bool bSuccess = false;
            if (Retrieve(tx, TerminationType.Value, 75, RxTimeout, ref rx))
            {
                string response = GetString(rx);
                if (response.Contains("ACK"))
                {
                    bSuccess = true;
                }
                else
                {
                    TraceQueue.Trace("Unexpected response from SetOutput command: " + response, TracingLevel.Warning, this);
                }
            }

            // This check uses only the local table, so the change event can fire even when the
            // device gave no ACK, and the failure event then follows.
            if (oldOutput != GetOutput(output))
            {
                fireOutputChanged(output, input);
            }

            if (!bSuccess)
            {
                fireCommunicationFailure();
            }
        }


        public override bool QueryDevice()
        {
            byte[] tx = GetByteArray("VIDEO OUTPUT ROUTING:\r\n\r\n");
            byte[] rx = new byte[2048];

            // The Retrieve result is ignored, and an empty reply is caught below through the
            // string instead.
            Retrieve(tx, TerminationType.Value, 42, 500, ref rx);
            try
            {
                string rxString = GetString(rx);
                if (String.IsNullOrEmpty(rxString))
                {
                    fireCommunicationFailure();
                    return false;
                }
                // The reply may contain other text before the routing block, so parsing starts at
                // its header.
                int idx = rxString.IndexOf("VIDEO OUTPUT ROUTING:");
                if (idx < 0)
                {
                    fireCommunicationFailure();
                    return false;
                }
                string[] outputStrings = rxString.Substring(idx).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                bool foundStatusSection = false;
                foreach(string s in outputStrings)
                {
                    // A route line holds exactly two space-separated integers, for example "4 2"
                    // meaning output 4 takes input 2.
                    string[] parameters = s.Split(new char[] { ' ' });
                    if (parameters.Length == 2)
                    {
                        int output, input; 
                        if (Int32.TryParse(parameters[0], out output) && Int32.TryParse(parameters[1], out input))
                        {
                            foundStatusSection = true;
                            int oldValue = GetOutput(output);
                            base.SetOutput(output, input);
                            if (oldValue != GetOutput(output))
                            {
                                fireOutputChanged(output, input);
                            }
                        }
                        else if (foundStatusSection)
                        {
                            break; // finished parsing status.
                        }
                    }
                    else if (foundStatusSection)
                    {
                        break; // finished parsing status.
                    }
                }
                // True is returned whenever the header was found, even if no route lines followed
                // it.
                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception parsing output status: "+ex.Message, 
                    TracingLevel.Warning, this);
                return false;
            }            
        }

        public override bool QueryOutput(int Output)
        {
            // The device reports the whole table, so the output number is not used.
            return QueryDevice();
        }

        /// <summary>
        /// No login step appears in this class, so Username and Password are only stored.
        /// </summary>
        public bool UsernamePasswordRequired
        {
            get { return false; }
        }

        public bool RemoteIPUserDefinable
        {
            get { return true; }
        }

        public bool RemotePortUserDefinable
        {
            get { return false; }
        }

        public string Username { get; set; }

        public string Password { get; set; }

        public string RemoteIP { get; set; }

        public int RemotePort
        {
            // The port is fixed at 9990 and the setter discards values, which matches
            // RemotePortUserDefinable returning false.
            get { return 9990; }
            set { }
        }
    }
}
