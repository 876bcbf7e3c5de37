/*
 * Drives Extron switchers through SerialRouterBase using short ASCII commands with 1-based input
 * and output numbers. Each reply is read until a byte of value 10. SetOutput, QueryDevice and
 * QueryOutput store routes in the base class through base.SetOutput, raise an output-changed event
 * only when the stored input differs and raise a communication-failure event when an exchange
 * fails. QueryDevice reads every route in one reply when the unit supports it; otherwise it falls
 * back to the base implementation and records the lack of support for later calls.
 */
using System;
using System.Text;
using System.Management;

using Vista.Peripherals.Transports;
using Vista.Diagnostics;

namespace Vista.Peripherals.Routers
{
    [RouterDescription(Manufacturer = "Extron")]
    [RouterSerialSettings]
    public class Extron : SerialRouterBase
    {
        // Some switchers (SW series for instance) do not support a device query command
        // This is kept as a variable because some devices in the Extron family support this
        // Other devices could be made in the future that use this trait of a pre-existing device
        private bool supportsDeviceQuery = true;

        public Extron()
            : base()
        {
            // Reply timeout used by SetOutput and QueryOutput; QueryDevice passes its own 255.
            RxTimeout = 200;
        }

        public override void SetOutput(int Output, int Input)
        {
            // The route table is updated before anything is sent, so it keeps the new input even
            // when the switcher rejects the command or never replies; the change check below
            // compares against this stored value.
            int prevInput = GetOutput(Output);
            base.SetOutput(Output, Input);

            // Converts 0-based arguments to the 1-based tie command, for example Input 2 and
            // Output 0 give "3*1!".
            string toSend = (Input + 1) + "*" + (Output + 1) + "!";

            byte[] buffer = new byte[50];
            bool success = false;

            if (Retrieve(GetByteArray(toSend), TerminationType.Value, 10, RxTimeout, ref buffer))
            {
                string resp = GetString(buffer);

                // An empty reply or one containing 'E' is treated as a rejection.
                if (string.IsNullOrEmpty(resp) || resp.Contains("E"))
                {
                    // Is this a single output switcher?
                    if (Outputs == 1)
                    {
                        // A single-output unit is retried with only the input number, for example
                        // "3!".
                        toSend = (Input + 1) + "!";
                        Array.Clear(buffer, 0, buffer.Length);

                        if (Retrieve(GetByteArray(toSend), TerminationType.Value, 10, RxTimeout, ref buffer))
                        {
                            resp = GetString(buffer);

                            if (!string.IsNullOrEmpty(resp) && !resp.Contains("E"))
                            {
                                success = true;
                            }
                        }
                    }
                }
                else
                {
                    success = true;
                }
            }

            // Uses the stored route, so the event can fire even when the exchange failed.
            if (prevInput != GetOutput(Output))
                fireOutputChanged(Output, Input);

            if (!success)
                fireCommunicationFailure();
        }

        public override bool QueryDevice()
        {
            if (!supportsDeviceQuery)
                return base.QueryDevice();

            try
            {
                byte[] buffer = new byte[2048];
                // Sends "V0." with a 255 ms timeout into a 2048-byte buffer; the reply is
                // uppercased and cut at the first zero byte.
                if (!Retrieve(GetByteArray("V0."), TerminationType.Value, 10, 255, ref buffer))
                {
                    fireCommunicationFailure();
                    return false;
                }

                StringBuilder dataRx = new StringBuilder();
                foreach (byte b in buffer)
                {
                    char myChar = (char)b;

                    if (myChar == 0)
                        break;

                    dataRx.Append(Char.ToUpper(myChar));
                }

                // A reply starting with 'E' means this unit has no such query; the flag makes
                // every later call go straight to the base implementation. An empty reply throws
                // here and lands in the catch below.
                if (dataRx[0] == 'E')
                {
                    supportsDeviceQuery = false;

                    return base.QueryDevice();
                }

                string Value = String.Empty;
                int index = 0;
                for (int i = 0; i < dataRx.Length; i++)
                {
                    if (dataRx[i] == 'V' || dataRx[i] == 'I' || dataRx[i] == 'D')
                        continue;
                    else if (dataRx[i] == ' ')
                    {
                        int val = (Int32.Parse(Value) - 1);
                        int prev = GetOutput(index);
                        base.SetOutput(index, val);
                        if (prev != val)
                            fireOutputChanged(index, val);

                        index++;
                        Value = String.Empty;
                    }
                    else
                        Value += dataRx[i];
                }

                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception in Extron QueryDevice: " + ex.Message, TracingLevel.Error, this);

                return base.QueryDevice();
            }
        }

        public override bool QueryOutput(int output)
        {
            try
            {
                // 1-based output followed by '%', for example output 4 gives "5%".
                string toSend = (output + 1) + "%";

                byte[] buffer = new byte[2048];
                if (!Retrieve(GetByteArray(toSend), TerminationType.Value, 10, RxTimeout, ref buffer))
                {
                    fireCommunicationFailure();
                    return false;
                }

                string resp = GetString(buffer);

                // A reply starting with 'E' gives false without raising a communication failure.
                if (resp[0] == 'E')
                    return false;

                // Reading starts three characters after "IN", so for "IN 07" it begins at "07";
                // with no "IN" it starts at the first character.
                int start = resp.IndexOf("IN", 0);

                if (start >= 0)
                    start += 3;
                else
                    start = 0;

                StringBuilder qVal = new StringBuilder();
                // Spaces are skipped and digits collected until the first other character, so "07"
                // parses as 7.
                while (start < resp.Length)
                {
                    if (resp[start] != ' ')
                    {
                        if (!char.IsNumber(resp[start]))
                            break;

                        qVal.Append(resp[start++]);
                    }
                    else
                        start++;
                }

                string val = qVal.ToString();

                int input;
                if (string.IsNullOrEmpty(val) || !int.TryParse(val, out input))
                    return false;

                // Converts the 1-based input in the reply to the 0-based index stored by the base
                // class.
                input -= 1;

                int prev = GetOutput(output);
                base.SetOutput(output, input);
                if (prev != GetOutput(output))
                    fireOutputChanged(output, GetOutput(output));

                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception querying Extron output: " + ex.Message, TracingLevel.Error, this);
                return false;
            }
        }
    }
}
