/*
 * Controls an Evertz router over serial at 38400 baud using dot commands that end in a carriage
 * return. Each command carries a level letter taken from the levels table at index ControlLevel.
 * SetOutput sends a route command and QueryOutput reads one output's source back. Both keep the
 * base class's route table current and raise change or communication-failure events. LevelCount is
 * only stored and read back.
 */
using System;
using System.Text;
using System.Management;

using Vista.Peripherals.Transports;
using Vista.Diagnostics;

namespace Vista.Peripherals.Routers
{
    [RouterSerialSettings(BaudRate = 38400)]
    [RouterDescription(Manufacturer = "Evertz")]
    public class Quartz : SerialRouterBase, ILevelControlledRouter
    {
        private int level;
        /// <summary>
        /// Level letters indexed by ControlLevel; only indexes 0 to 7 exist, and any other value
        /// throws when a command is built.
        /// </summary>
        private char[] levels = new char[] { 'V', 'A', 'B', 'C', 'D', 'E', 'F', 'G' };
        private int levelCount = 1;

        public Quartz() : base()
        {
            baudRate = 38400;
            // Sets the same baud rate as the RouterSerialSettings attribute.
            msDelayAfterCommand = 1; // 1ms delay after commands
        }

        public int ControlLevel
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
            }
        }

        public int LevelCount
        {
            get
            {
                return levelCount;
            }
            set
            {
                levelCount = value;
            }
        }

        public override bool QueryOutput(int Output)
        {
            // Accepts outputs 0 through 2048 and rejects anything else before sending.
            if (Output < 0 || Output > 2048)
                return false;

            // Example: level 0 and Output 4 give ".IV5" plus a carriage return; replies are read
            // until byte 13.
            string toSend = String.Format(".I{0}{1}\r", levels[level], Output + 1);
            byte[] buffer = new byte[2048];

            if (!Retrieve(GetByteArray(toSend), TerminationType.Value, 13, RxTimeout, ref buffer))
            {
                fireCommunicationFailure();
                return false;
            }

            StringBuilder dataRx;
            try
            {
                dataRx = new StringBuilder(buffer.Length);
                foreach (byte b in buffer)
                {
                    char myChar = (char)b;

                    if (myChar == '\0')
                        break;

                    // Carriage returns, line feeds and '>' are dropped and letters uppercased
                    // before the length check.
                    if (myChar == '\r' || myChar == '\n' || myChar == '>')
                        continue;

                    dataRx.Append(Char.ToUpper(myChar));
                }

                // Only a filtered reply of exactly 10 characters is parsed. The first three
                // characters are skipped and the rest split on a comma into 1-based output and
                // input; for a reply ending in "005,012" that is output 4, input 11.
                if (dataRx.Length == 10)
                {
                    string response = dataRx.ToString().Substring(3);
                    string[] vals = response.Split(',');

                    if (vals.Length == 2 && isNumeric(vals[0]) && isNumeric(vals[1]))
                    {
                        int output = Int32.Parse(vals[0]) - 1;
                        int input = Int32.Parse(vals[1]) - 1;

                        // A reply for a different output than requested counts as a communication
                        // failure and changes nothing.
                        if (output != Output)
                        {
                            fireCommunicationFailure();
                            string trace = string.Format("Supplied output {0} did not match response output {1}", Output + 1, output + 1);
                            TraceQueue.Trace(trace, TracingLevel.Warning, this);
                            return false;
                        }

                        int prevInput = GetOutput(Output);
                        base.SetOutput(Output, input);

                        if (prevInput != GetOutput(Output))
                            fireOutputChanged(Output, input);

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception querying output: " + ex.Message, TracingLevel.Error, this);
                return false;
            }

            // Reached when the reply has the wrong length or its two values are not both numeric.
            TraceQueue.Trace("Failed to properly query output.", TracingLevel.Warning, this);

            return false;
        }

        public override void SetOutput(int Output, int Input)
        {
            // Example: level 1, Output 0 and Input 2 give ".SA1,3" plus a carriage return.
            string toSend = String.Format(".S{0}{1},{2}\r", levels[level], Output + 1, Input + 1);

            int prevInput = GetOutput(Output);
            // The route table is updated before sending, so it keeps the new input even when no
            // reply arrives; the change event is raised only after a reply.
            base.SetOutput(Output, Input);

            byte[] buffer = new byte[2048];

            if (!Retrieve(GetByteArray(toSend), TerminationType.Value, 13, RxTimeout, ref buffer))
            {
                TraceQueue.Trace("Failed to get response when sending message.", TracingLevel.Warning, this);
                fireCommunicationFailure();
            }
            else if (prevInput != GetOutput(Output))
                fireOutputChanged(Output, Input);
        }
    }
}
