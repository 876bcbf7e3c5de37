/*
 * Controls a Curtis Wright video router over a serial link using text commands. Opening the link
 * first opens the base transport and then logs in. SetOutput sends one route command and looks for
 * "+OK" in the reply, while QueryDevice rebuilds the whole output-to-input map by asking each
 * input in turn which outputs it feeds. Routes are kept 0-based in the base class's cache and sent
 * 1-based on the wire, and change events fire only when a cached route really differs.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

using Vista.Diagnostics;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
    [RouterDescription(Manufacturer = "Curtis Wright")]
    [RouterSerialSettings(BaudRate = 38400)]
    public class CurtisWright : SerialRouterBase
    {
        protected const string lineEnd = "\r\n";

        public CurtisWright()
            : base()
        {
            baudRate = 38400;
            RxTimeout = 100;
        }

        protected override bool initializeTransport()
        {
            // Short-circuit evaluation means login runs only after the base transport opens; if
            // either step fails, initialization fails.
            return base.initializeTransport() && login();
        }

        protected bool login()
        {
            try
            {
                // One scratch buffer takes every login reply; its contents are never read, only
                // whether the expected terminator arrived.
                byte[] careless = new byte[1024];
                // A bare line end is sent first, and if the frame answers with the prompt
                // terminator the session already counts as logged in, so no credentials are sent.
                if (Retrieve(GetByteArray(lineEnd), TerminationType.Value, 62, RxTimeout, ref careless))
                {
                    //already logged in.
                    return true;
                }
                else
                {
                    const string userCmd = "user" + lineEnd;
                    // Otherwise the user command must be answered up to a colon and then the
                    // password command up to the prompt terminator; any missing terminator falls
                    // through to the warning.
                    if (Retrieve(GetByteArray(userCmd), TerminationType.Value, ':', RxTimeout, ref careless))
                    {
                        const string passCmd = "password" + lineEnd;
                        if (Retrieve(GetByteArray(passCmd), TerminationType.Value, 62, RxTimeout, ref careless))
                        {
                            return true;
                        }
                    }

                    TraceQueue.Trace("Login appears to have failed", TracingLevel.Warning, this);
                    return false;
                }
            }
            catch(Exception ex)
            {
                TraceQueue.Trace("Exception logging in to frame: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
           
        }
        public override void SetOutput(int Output, int Input)
        {
            // The old route is read before base.SetOutput updates the cache, so the change check
            // below compares old against new.
            int oldInput = GetOutput(Output);
            base.SetOutput(Output, Input);

            // Input comes before output and both become 1-based, so routing Output 0 from Input 2
            // sends "m 3 1" plus the line end.
            string cmd = string.Format("m {0} {1}{2}", Input + 1, Output + 1, lineEnd);
            byte[] cmdResponse = new byte[50];

            bool cmdSuccessful = false;
            if (Retrieve(GetByteArray(cmd), TerminationType.Value, 62, RxTimeout, ref cmdResponse))
            {
                string responseStr = GetString(cmdResponse);
                // A reply that arrives but lacks "+OK" still counts as a failure.
                if (!string.IsNullOrEmpty(responseStr) && responseStr.Contains("+OK"))
                    cmdSuccessful = true;
            }

            // The change event follows the cache and fires before any failure event, even when the
            // frame rejected the command.
            if (oldInput != GetOutput(Output))
                fireOutputChanged(Output, Input);

            if (!cmdSuccessful)
                fireCommunicationFailure();
        }

        public override bool QueryOutput(int Output)
        {
            // A single output is not queried on its own; the whole device map is refreshed
            // instead.
            return QueryDevice();
        }

        public override bool QueryDevice()
        {
            try
            {
                // -1 marks an output that no input feeds and stays unless some input's reply lists
                // it.
                int[] map = new int[Outputs];
                for (int i = 0; i < Outputs; i++)
                    map[i] = -1;

                for (int j = 0; j < Inputs; j++)
                {
                    int[] inputOutputs = queryInput(j);
                    // One failed input query abandons the whole refresh before any cached route is
                    // touched.
                    if (inputOutputs == null)
                        return false;
                    foreach (int output in inputOutputs)
                    {
                        // If two inputs list the same output, the later input wins.
                        if (output < Outputs)
                            map[output] = j;
                    }
                }

                for (int k = 0; k < Outputs; k++)
                {
                    int newInput = map[k];
                    int oldInput = GetOutput(k);
                    if (newInput != oldInput)
                    {
                        // Only entries that differ are written back and announced, so an unchanged
                        // device raises no events.
                        base.SetOutput(k, newInput);
                        fireOutputChanged(k, newInput);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Error querying device: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
        }

        /// <summary>
        /// Returns the 0-based outputs that one input feeds, or null when the exchange fails.
        /// </summary>
        private int[] queryInput(int input)
        {
            try
            {
                string cmdMessage = string.Format("m {0}{1}", (input + 1), lineEnd);
                byte[] response = new byte[1024];
                if (Retrieve(GetByteArray(cmdMessage), TerminationType.Value, '>', RxTimeout, ref response))
                {
                    string rsp = GetString(response);
                    // The reply must contain exactly one '='; the text after it is a list of
                    // 1-based output numbers.
                    string[] split = rsp.Split('=');

                    if (split != null && split.Length == 2)
                    {
                        List<int> outputs = new List<int>();
                        // For example, a tail of "1,3\r\n" yields the tokens "1" and "3" and so
                        // outputs 0 and 2; tokens that are not integers are skipped.
                        string[] outsSplit = split[1].Split(new char[] { ',', '\r', '\n', '>' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string output in outsSplit)
                        {
                            int parsedOutput;
                            if (int.TryParse(output, out parsedOutput))
                                outputs.Add(parsedOutput - 1);
                        }
                        return outputs.ToArray();
                    }

                }
                else
                    return null;
            }
            catch(Exception ex)
            {
                TraceQueue.Trace("Exception querying input: " + ex.Message, TracingLevel.Warning, this);
                return null;
            }

            // A malformed reply looks the same as an input feeding nothing, so its
            // outputs drop to -1 in the map.
            return new int[] { };
        }
    }
}
