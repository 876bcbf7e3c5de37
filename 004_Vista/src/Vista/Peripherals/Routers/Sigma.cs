/*
 * Provides two serial router drivers on SerialRouterBase. Sigma speaks ASCII commands ending in a
 * carriage return, and Kramer_2000 uses fixed four-byte binary frames. Each QueryOutput sends a
 * status request through Retrieve, reads back the current input for one output, stores it with
 * base.SetOutput and raises an output-change event when the input differs. A failed Retrieve
 * raises a communication failure. Each SetOutput records the new input in the base table before
 * sending the switch command.
 */
using System;
using System.Text;
using System.Threading;

using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
    public class Sigma : SerialRouterBase
    {
        /// <summary>
        /// Pause in milliseconds after every immediate switch. It is taken while transport.SyncRoot
        /// is held, so the next locked command waits for it.
        /// </summary>
        const int delayBetweenCommands = 225;

        public Sigma() { }

        override public bool QueryOutput(int Output)
        {
            if (Output < 0 || Output > 2048)
                return false;

            // Status request is "YS", then the 1-based output, then a carriage return; output 4
            // sends "YS5\r".
            string testPacket =
                "YS" +
                (Output + 1).ToString() + Convert.ToChar(13);

            byte[] result = new byte[2048];
            // Waits for a 58-byte reply with a timeout argument of 200; a failed read raises a
            // communication failure.
            if (Retrieve(GetByteArray(testPacket), TerminationType.Length, 58, 200, ref result) == false)
            {
                fireCommunicationFailure();
                return false;
            }

            try
            {
                // Copies reply bytes as characters up to the first zero byte, so unused buffer
                // space is dropped.
                StringBuilder returner = new StringBuilder(result.Length);
                for (int i = 0; i < result.Length; i++)
                {
                    if (result[i] == 0)
                        break;
                    returner.Append((char)result[i]);
                }

                string tester = returner.ToString();

                if (tester.Length > 0)
                {
                    // The two characters after "LEVEL 1 " hold the 1-based input, so a reply
                    // containing "LEVEL 1 07" gives input 6. A reply that does not parse returns
                    // false without a failure event.
                    int tempInt = tester.IndexOf("LEVEL 1 ") + "LEVEL 1 ".Length;
                    string tempString = tester.Substring(tempInt, 2);

                    int newClick = int.Parse(tempString) - 1;
                    int oldClick = GetOutput(Output);

                    // Uses the base setter so the local table changes without sending a switch
                    // command.
                    base.SetOutput(Output, newClick);

                    if (oldClick != GetOutput(Output))
                        fireOutputChanged(Output, newClick);

                    return true;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// The base table is updated before any command goes out, so it shows the request even if
        /// the router rejects it.
        /// </summary>
        override public void SetOutput(int output, int input)
        {
            int oldInput = GetOutput(output);

            base.SetOutput(output, input);

            string testPacket;
            // Stacking only appends "I{input}O{output}\r" to cmdStack. Nothing is sent, and no
            // change event fires here.
            if (isStacking == true)
            {
                testPacket =
                    string.Format("I{0}O{1}\r", input + 1, output + 1);

                cmdStack.Append(testPacket);
            }
            else
            {
                byte[] result = new byte[2048];

                // Immediate switch with 1-based numbers; input 2 to output 0 sends "YI3O1\r".
                testPacket =
                string.Format("YI{0}O{1}\r", input + 1, output + 1);

                bool returnCode = false;

                lock (transport.SyncRoot)
                {
                    // The router's 6-byte answer must contain "OK" somewhere, or the switch counts
                    // as failed.
                    returnCode = Retrieve(GetByteArray(testPacket), TerminationType.Length, 6, RxTimeout, ref result);

                    if (returnCode == true)
                    {
                        StringBuilder returner = new StringBuilder(6);
                        for (int k = 0; k < 6; k++)
                            returner.Append((char)result[k]);

                        string tempString = returner.ToString();

                        if (tempString.IndexOf("OK") < 0)
                            returnCode = false;
                    }
                    Thread.Sleep(delayBetweenCommands);
                }

                // The change event depends only on the local table, so it fires even when the
                // command failed; the failure event follows it.
                if (oldInput != GetOutput(output))
                    fireOutputChanged(output, input);

                if (!returnCode)
                    fireCommunicationFailure();
            }
        }
    }

    /// <summary>
    /// Attributes supply the router's description and serial settings as metadata.
    /// </summary>
    [RouterDescription(Manufacturer="Kramer")]
    [RouterSerialSettings]
    public class Kramer_2000 : SerialRouterBase
    {
        public Kramer_2000() 
        {
        }

        /// <summary>
        /// Output values up to and including Outputs pass the range check.
        /// </summary>
        override public bool QueryOutput(int Output)
        {
            if (Output < 0 || Output > Outputs)
                return false;

            byte[] txBuffer = new byte[4];
            {
                // Query frame is 0x05, 0x80, 0x80 combined with the 1-based output, then 0x81;
                // output 2 gives 0x83 as the third byte.
                txBuffer[0] = 0x05;
                txBuffer[1] = 0x80;
                txBuffer[2] = Convert.ToByte(Convert.ToByte(0x80) | Convert.ToByte(Output + 1));
                txBuffer[3] = 0x81;
            }

            byte[] result = new byte[4];
            if (Retrieve(txBuffer, TerminationType.Length,  4, RxTimeout, ref result) == false)
            {
                fireCommunicationFailure();
                return false;
            }

            // A reply is accepted only when it starts with 0x45 and ends with 0x81. Anything else
            // returns false without a failure event.
            if ((result[0] == 0x45) && (result[3] == 0x81))
            {
                // Masks off the high bit and converts to 0-based, so 0x85 becomes input 4.
                int newInput = Convert.ToInt32(result[2] & 0x7F) - 1;

                int oldInput = GetOutput(Output);

                base.SetOutput(Output, newInput);

                if (oldInput != GetOutput(Output))
                    fireOutputChanged(Output, newInput);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Frame is 0x01, 0x80|(input+1), 0x80|(output+1), 0x81, so input 3 to output 0 sends 01 84
        /// 81 81. Only the arrival of four reply bytes is checked, and no change event is raised.
        /// </summary>
        override public void SetOutput(int output, int input)
        {
            base.SetOutput(output, input);

            byte[] txBuffer = new byte[4];
            {
                txBuffer[0] = 0x01;
                txBuffer[1] = Convert.ToByte(Convert.ToByte(0x80) | Convert.ToByte(input + 1));
                txBuffer[2] = Convert.ToByte(Convert.ToByte(0x80) | Convert.ToByte(output + 1));
                txBuffer[3] = 0x81;
            }

            byte[] result = new byte[4];
            if (Retrieve(txBuffer, TerminationType.Length, 4, RxTimeout, ref result) == false)
            {
                fireCommunicationFailure();
            }
        }
    }
}
