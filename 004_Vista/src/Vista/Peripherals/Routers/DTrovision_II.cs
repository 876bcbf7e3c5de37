/*
 * Drives a serial video router using ASCII commands framed by '*' and '!', with the device ID,
 * output and input as zero-padded 1-based decimal fields. SetOutput updates the base class's
 * cached routing before sending, then checks the reply. If a new-style command gets an error
 * reply, it switches once to the older format, which pads the command with "00" for every output,
 * and resends. QueryOutput asks for one output's source, parses the reply, and updates the cache.
 * Both methods raise an output-changed event when the cached input for an output changes, and a
 * communication-failure event when the exchange does not succeed.
 */
using System;
using System.Linq;
using System.Text;

namespace Vista.Peripherals.Routers
{
    [RouterDescription(Manufacturer = "DTrovision")]
    [RouterSerialSettings(BaudRate = 19200)]
    public class DTrovision_II : SerialRouterBase
    {
        public DTrovision_II() : base()
        {
            this.baudRate = 19200;
            this.RxTimeout = 400;
        }

        /// <summary>
        /// Single-byte reply codes. SetOutput treats any Error byte in the reply as a failure.
        /// </summary>
        public enum ResponseCode : byte
        {
            Error = 0x5,
            RxComplete = 0x6,
            JobComplete = 0x7,
            ConnectionOK = 0xA0
        }

        /// <summary>
        /// Starts true. The shown code only ever sets it to false, so after a step-down every later
        /// SetOutput uses the padded format.
        /// </summary>
        private bool newStyleRouter = true;

        private int deviceID = 1;
        public int DeviceID
        {
            get { return this.deviceID; }
            set { this.deviceID = value; }
        }

        public override void SetOutput(int Output, int Input)
        {
            StringBuilder command = new StringBuilder();
            // For example, device 1, output 0 and input 4 give "*0010040105", then "!".
            command.Append(String.Format("*{0:D3}004{1:D2}{2:D2}", this.deviceID, Output + 1, Input + 1));

            if (!this.newStyleRouter)
            {
                for (int i = 0; i < this.Outputs; i++)
                {
                    command.Append(String.Intern("00"));
                }
            }
            command.Append('!');
            string setString = command.ToString();
            // Captured before base.SetOutput updates the cache, so the comparisons below can
            // detect a change.
            int currentOutput = this.GetOutput(Output);

            // The cache is updated before the reply is known. An output-changed event can
            // therefore fire even when communication then fails.
            base.SetOutput(Output, Input);

            byte[] setBytes = GetByteArray(setString);
            byte[] rx = new byte[2048];
            bool communicationSuccess = false;
            // 7 is the JobComplete code. Reading stops at the first zero byte, and an Error byte
            // anywhere before it marks the set as failed.
            if (Retrieve(setBytes, Vista.Peripherals.Transports.TerminationType.Value, 7, this.RxTimeout, ref rx))
            {
                communicationSuccess = true;

                int length = rx.Length;
                for (int i = 0; i < length; i++)
                {
                    byte val = rx[i];
                    if (val == 0)
                    {
                        break;
                    }
                    else if (val == 5)
                    {
                        communicationSuccess = false;
                        Vista.Diagnostics.TraceQueue.Trace("Error response returned from router in set output command.", Diagnostics.TracingLevel.Warning, this);
                    }
                }
            }
            else if (this.newStyleRouter && (rx[0] == 0x5))// if response to command includes error code go to older style command
            {
                // retry setting output witt older style command
                Vista.Diagnostics.TraceQueue.Trace("Stepping down to older communication format...", Diagnostics.TracingLevel.Information, this);
                // Clearing the flag means the retry below can't take this branch again, so it
                // recurses at most once. The retried call sees the cache already updated, so the
                // change event is fired here before the early return.
                this.newStyleRouter = false;
                // Adds a 40 ms pause after commands from now on, and waits once before the retry.
                this.msDelayAfterCommand = 40;
                System.Threading.Thread.Sleep(40);
                this.SetOutput(Output, Input);
                if (currentOutput != this.GetOutput(Output))
                {
                    // if the output has changed, fire the event
                    this.fireOutputChanged(Output, Input);
                }
                return;
            }

            if (currentOutput != this.GetOutput(Output))
            {
                // if the output has changed, fire the event
                this.fireOutputChanged(Output, Input);
            }
            if (!communicationSuccess)
            {
                this.fireCommunicationFailure();
            }

        }

        public override bool QueryOutput(int Output)
        {
            // Rejects negative outputs and outputs above 2048 without sending anything or raising
            // a failure event.
            if(Output < 0 || Output > 2048)
            {
                return false;
            }

            StringBuilder command = new StringBuilder();
            // Uses the padded form whatever newStyleRouter says.
            command.Append(String.Format("*{0:D3}802{1:D2}", this.deviceID, (Output + 1)));
            for (int i = 0; i < Outputs; i++)
            {
                command.Append(String.Intern("00"));
            }
            command.Append('!');

            string commandString = command.ToString();
            byte[] commandBytes = GetByteArray(commandString);
            byte[] rx = new byte[2048];
            bool communicationSuccess = false;
            if (Retrieve(commandBytes, Vista.Peripherals.Transports.TerminationType.Value, 33, this.RxTimeout, ref rx))
            {
                command = new StringBuilder(rx.Length);
                bool readingData = false;
                // Keeps the bytes from the first '*' up to the next zero byte, in upper case, and
                // ignores anything before the '*'.
                foreach (byte by in rx)
                {
                    char bt = (char)by;
                    if (!readingData && bt == '*')
                    {
                        readingData = true;
                    }
                    if (readingData && bt != 0)
                    {
                        command.Append(char.ToUpper(bt));
                    }
                    else if (readingData)
                    {
                        break;
                    }
                }
                // Characters 7-8 hold the 1-based output and 9-10 the 1-based input. For example,
                // a reply "*00180203 05" (without the space) sets output 2 to input 4. The parsed
                // output is the one updated, even if it differs from the output that was asked
                // for.
                if (command.Length > 11)
                {
                    string data = command.ToString();
                    int inp;
                    int outp;
                    if (int.TryParse(data.Substring(9, 2), out inp))
                    {
                        if(int.TryParse(data.Substring(7, 2), out outp))
                        {
                            outp--;
                            inp--;
                            int currentOutput = this.GetOutput(outp);
                            base.SetOutput(outp, inp);
                            if (currentOutput != this.GetOutput(outp))
                            {
                                // if the output has changed, fire the event
                                this.fireOutputChanged(outp, inp);
                            }
                            communicationSuccess = true;
                        }
                    }
                }
            }
            if (!communicationSuccess)
            {
                this.fireCommunicationFailure();
            }
            // True only when the reply parsed into an output and an input.
            return communicationSuccess;
        }
    }
}
