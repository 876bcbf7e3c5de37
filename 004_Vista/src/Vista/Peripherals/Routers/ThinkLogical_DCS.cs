/*
 * Drives a router over a line-based ASCII protocol that uses zero-padded, four-digit, 1-based port
 * numbers. SetOutput stores the new route in the base table, sends a connect command, and reports
 * change and failure events. QueryOutput sends a status request for one output and parses the
 * connected input from the reply. It stores that input only when the echoed output number matches
 * the one requested.
 */
using System;
using Vista.Diagnostics;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// Serial driver for the ThinkLogical router
    /// </summary>
    [RouterDescription(Manufacturer = "ThinkLogical")]
    [RouterSerialSettings]
    public class ThinkLogical_DCS : SerialRouterBase
    {
        public ThinkLogical_DCS()
        {
            // This receive timeout is passed to every Retrieve call in this class.
            this.RxTimeout = 1000;
        }

        public override void SetOutput(int Output, int Input)
        {
            int priorInput = GetOutput(Output);

            base.SetOutput(Output, Input);

            // Output 2, Input 4 becomes "CO0003I0005\r\n", and Retrieve ends on byte 10, the line
            // feed. A reply without "OK" is only traced, and the route stays stored.
            string s = string.Format("CO{0:D4}I{1:D4}\r\n", Output+1, Input+1);
            byte[] bResult = new byte[100];
            bool success = Retrieve(GetByteArray(s), TerminationType.Value, 10, RxTimeout, ref bResult);
            string response = GetString(bResult);
            if (response.IndexOf("OK") < 0)
            {
                TraceQueue.Trace("Unexpected response from router: " + response, TracingLevel.Warning, this);
            }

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
        /// <param name="output"></param>
        /// <returns></returns>
        public override bool QueryOutput(int output)
        {
            string s;
            int priorInput;
            string inputText;
            string outputText;
            int parsedInput;
            int parsedOutput;

            try
            {
                s = string.Format("SO{0:D4}\r\n", output + 1);
                byte[] result = new byte[2048];

                // Only a failed exchange raises the communication failure event; the other
                // failures below just trace and return false.
                if (!Retrieve(GetByteArray(s), TerminationType.Value, 10, RxTimeout, ref result))
                {
                    fireCommunicationFailure();
                    return false;
                }

                string response = GetString(result);
                if (response.IndexOf("OK") < 0)
                {
                    TraceQueue.Trace("Unexpected response when querying output: " + response, TracingLevel.Warning, this);
                    return false;
                }

                // Locate the desired found value
                int inputIrefPos = response.IndexOf("OKI", 0) + "OKI".Length;
                int outputOrefPos = response.IndexOf("O", inputIrefPos) + 1;

                // The input digits are the four characters after "OKI", and the output digits are
                // the four after the next "O". A reply containing "OKI0005O0003" gives input 5 and
                // output 3. A reply too short for these substrings throws, and the catch turns
                // that into false.
                inputText = response.Substring(inputIrefPos, 4);
                outputText = response.Substring(outputOrefPos, 4);

                if (!int.TryParse(inputText, out parsedInput))
                {
                    TraceQueue.Trace("Failed to parse input text: " + inputText, TracingLevel.Warning, this);
                    return false;
                }

                if (!int.TryParse(outputText, out parsedOutput))
                {
                    TraceQueue.Trace("Failed to parse output text: " + outputText, TracingLevel.Warning, this);
                    return false;
                }

                // The echoed output is 1-based, so querying output 2 expects 3.
                if (parsedOutput != (output + 1))
                {
                    TraceQueue.Trace("Output returned in status request did not match the queried value.", TracingLevel.Warning, this);
                    return false;
                }

                // The input is converted back to 0-based before storing, so input 5 is stored as
                // 4. The change event fires only if the stored input differed.
                parsedInput--;
                priorInput = GetOutput(output);

                // Store the results
                base.SetOutput(output, parsedInput);
                if (priorInput != GetOutput(output))
                {
                    fireOutputChanged(output, GetOutput(output));
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception querying Extron output: " + e.Message, TracingLevel.Error, this);
                return false;
            }

            return true;
        }
    }
}
