/*
 * Drives a Folsom MatrixPRO router through the serial transport of SerialRouterBase using RTEMP
 * text commands with 1-based numbers. SetOutput records the route in the base's cached table,
 * sends the route command and, unless isStacking is set, a TAKE 1, then raises change and failure
 * events from the cache and the acknowledgements. QueryOutput asks the router for one output's
 * input, parses the number after the equals sign and stores it in the same cache. While stacking,
 * routes are sent without TAKE and SendStack sends the single TAKE.
 */
using System;
using System.Text;
using Vista.Peripherals.Transports;
using Vista.Diagnostics;

namespace Vista.Peripherals.Routers
{
    [RouterDescription(Manufacturer = "Folsom")]
    [RouterSerialSettings(BaudRate = 57600)]
    public class Folsom_MatrixPRO : SerialRouterBase
    {
        public Folsom_MatrixPRO()
        {
            // A subclass constructor runs after this one and may replace the timeout.
            this.RxTimeout = 200;
            this.baudRate = 57600;
        }

        #region Private Functions

        protected virtual string getSetOutputCommand(int output, int input)
        {
            string command;

            // Indexes are 0-based in the program and 1-based on the wire: output 0, input 4
            // becomes RTEMP 1 5 followed by a carriage return.
            command = String.Format("RTEMP {0} {1}\r", output + 1, input + 1);
          
            return command;
        }

        public override void SetOutput(int Output, int Input)
        {
            bool success = true;
            // The cached input is read before base.SetOutput overwrites it so the change test can
            // run afterwards; the cache is updated even if the router never acknowledges.
            int originalInput = this.GetOutput(Output);
            base.SetOutput(Output, Input);

            // Get command to execute for the given input and output.
            string command = getSetOutputCommand(Output, Input);

            if (!sendCmdGetAck(command))
                success = false;

            // A failed route command skips TAKE.
            if (success && !isStacking)
            {
                command = "TAKE 1\r";
                if (!sendCmdGetAck(command))
                    success = false;
            }

            // The event depends only on the cache, so it fires even when sending failed.
            if (originalInput != this.GetOutput(Output))
                this.fireOutputChanged(Output, Input);

            if (!success)
                this.fireCommunicationFailure();
        }

        private bool sendCmdGetAck(string command)
        {
            byte[] rxData = new byte[2048];
            // Asks Retrieve to stop at byte value 35; only its boolean result is used and the
            // reply text is discarded.
            return this.Retrieve(this.GetByteArray(command), TerminationType.Value, 35, this.RxTimeout, ref rxData);
        }

        #endregion

        #region IRouter Members

        public override bool QueryOutput(int Output)
        {
            // The accepted range is 0 to 2048 inclusive, independent of the router's configured
            // size.
            if (Output < 0 || Output > 2048)
            {
                TraceQueue.Trace("Invalid output selected for query: " + Output.ToString(), TracingLevel.Warning, this);
                return false;
            }

            // Get command to execute for the given output.
            string command = String.Format("RTEMP? {0}\r", Output + 1);

            byte[] rxData = new byte[2048];
            if (!this.Retrieve(this.GetByteArray(command), TerminationType.Value, 35, this.RxTimeout, ref rxData))
            {
                TraceQueue.Trace("Retrieve failed to Folsom MatrixPRO router.", TracingLevel.Warning, this);
                this.fireCommunicationFailure();
                return false;
            }

            // parse the response data.
            try
            {
                StringBuilder responseString = new StringBuilder(rxData.Length);
                foreach(byte responseByte in rxData)
                {
                    char responseChar = (char)responseByte;
                    if (responseChar == 0)
                        break;

                    responseString.Append(char.ToUpper(responseChar));
                }

                string buffer = responseString.ToString();
                int idx = buffer.IndexOf("=");
                if (idx < 0)
                {
                    TraceQueue.Trace("Failed to find start index for parser in response.", TracingLevel.Warning, this);
                    return false;
                }

                string integerString = string.Empty;
                // Digits are read starting right after the equals sign; a space or sign there
                // leaves the string empty. A reply containing =12 yields 12, stored as input 11.
                while(idx < buffer.Length - 1 && char.IsNumber(buffer[++idx]))
                    integerString += buffer[idx];

                if (string.IsNullOrEmpty(integerString))
                {
                    TraceQueue.Trace("Parsed response was not in an expected format: " + integerString, TracingLevel.Warning, this);
                    return false;
                }

                int parsedInput = int.Parse(integerString) - 1;
                // An input at or beyond the configured count is stored as -1.
                if (parsedInput >= this.Inputs)
                    parsedInput = -1;

                int originalInput = GetOutput(Output);
                base.SetOutput(Output, parsedInput);

                if (originalInput != GetOutput(Output))
                    this.fireOutputChanged(Output, parsedInput);
                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception querying output: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
        }

        public override void StartStacking()
        {
            base.StartStacking();
        }

        public override void SendStack()
        {
            // Sends only TAKE 1; its acknowledgement result is ignored.
            sendCmdGetAck("TAKE 1\r");
        }

        #endregion
    }
}
