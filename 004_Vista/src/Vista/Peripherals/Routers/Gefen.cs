/*
 * Drives a serial video router with short ASCII commands and keeps the base class's
 * output-to-input table in step with the device. SetOutput updates that table, sends a two-byte
 * route command, and raises change and failure events. QueryDevice sends 'm', parses one status
 * line per output and corrects the table. QueryOutput reuses that full query.
 */
using System;
using Vista.Peripherals.Transports;
using Vista.Diagnostics;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// The Gefen router is currently only available in 4x4 configurations
    /// </summary>
    [RouterDescription(Manufacturer = "Gefen")]
    [RouterSerialSettings(BaudRate = 19200)]
    public class Gefen : SerialRouterBase
    {
        public Gefen()
        {
            this.baudRate = 19200;
            // A 350 ms delay after each command is stored next to the 19200 baud rate.
            this.msDelayAfterCommand = 350;
        }

        public override bool QueryDevice()
        {
            byte[] query = { (byte)('m') };
            byte[] response = new byte[2048];

            Retrieve(query, TerminationType.Length, int.MaxValue, this.RxTimeout, ref response);

            string strResponse = GetString(response);
            if (string.IsNullOrEmpty(strResponse))
            {
                return false;
            }

            // parse the response, one line per output
            int outputsQueried = 0;

            string[] strLines = strResponse.ToLower().Split(new char[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in strLines)
            {
                // Lines are lower-cased first. A line such as "monc ... in=4" names output 2 by
                // the letter after "mon" ('a' is 0) and gives the device's 1-based input 4, which
                // is stored as input 3.
                if (line.StartsWith("mon"))
                {
                    int output = line[3] - 'a';

                    int loc = line.IndexOf("in=");
                    if (loc < 0)
                    {
                        continue;
                    }

                    loc += "in=".Length;

                    // parse the number
                    int chars = 0;
                    // This loop stops at the first non-digit or at the end of the line.
                    while (loc + chars < line.Length && Char.IsNumber(line[loc + chars]))
                    {
                        chars++;
                    }

                    if (chars == 0)
                    {
                        // not matched
                        continue;
                    }

                    string inputText = line.Substring(loc, chars);

                    int input = int.Parse(inputText) - 1;

                    int priorInput = this.GetOutput(output);
                    // Only outputs whose stored input differs raise the change event.
                    if (priorInput != input)
                    {
                        base.SetOutput(output, input);
                        fireOutputChanged(output, input);
                    }

                    outputsQueried++;

                }
            }

            // Every matched line counts toward outputsQueried. If there are fewer status lines
            // than Outputs, the query is reported as failed, even though the outputs that were
            // read are already stored.
            if (outputsQueried < this.Outputs)
            {
                string strMessage = string.Format("{0} of {1} outputs queried", outputsQueried, this.Outputs);
                TraceQueue.Trace(strMessage, TracingLevel.Warning, this);
                return false;
            }

            return true;
        }

        // note that inputs start at 0 and the gefen starts at 1
        public override void SetOutput(int Output, int Input)
        {
            int priorInput = GetOutput(Output);

            base.SetOutput(Output, Input);

            // The device numbers inputs from 1 and names outputs by letter, so Output 2, Input 3
            // is sent as "C4". The read is told to end on the value of the last byte sent.
            byte[] s = new byte[] { (byte)('A' + Output), (byte)('1' + Input) };

            byte[] result = new byte[2048];
            bool success = Retrieve(s, TerminationType.Value, s[s.Length - 1], RxTimeout, ref result);

            // The table was updated before the command was sent, so the change event fires
            // whenever the value differed. The failure event follows if the exchange did not
            // succeed.
            if (priorInput != GetOutput(Output))
            {
                fireOutputChanged(Output, Input);
            }

            if (!success)
            {
                fireCommunicationFailure();
            }
        }
        
        /// <summary>
        /// Queries a single output and stores the result.
        /// </summary>
        /// <param name="Output"></param>
        /// <returns></returns>
        public override bool QueryOutput(int Output)
        {
            return this.QueryDevice();
        }
    }
}
