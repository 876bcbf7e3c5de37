/*
 * Drives an AutoPatch router over a serial link by turning zero-based output and input indices
 * into one-based text commands that carry the current control level. QueryOutput sends a status
 * request, strips spaces from the reply, uppercases it, and reads the input number between the
 * first pair of parentheses into the cached route. SetOutput updates the cached route first and
 * then sends a change command whose echo must end in 'T'. Both methods read the cached input
 * before updating it, so output-changed events fire only when the route really changes, and a
 * failed transfer raises a communication-failure event.
 */
using System;
using System.Linq;
using System.Text;

namespace Vista.Peripherals.Routers
{
    [RouterDescription(Manufacturer = "AutoPatch")]
    [RouterSerialSettings()]
    public class AutoPatch : SerialRouterBase, ILevelControlledRouter
    {
        /// <summary>
        /// Goes into the L field of every command; neither property checks its range.
        /// </summary>
        int level;
        int levelCount = 1;

        public AutoPatch()
            : base()
        {
        }

        #region ILevelControlledRouter Members
        public int ControlLevel
        {
            get { return this.level; }
            set { this.level = value; }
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
        #endregion

        public override bool QueryOutput(int Output)
        {
            // 2048 itself passes and goes out as output 2049.
            if (Output < 0 || Output > 2048)
            {
                return false;
            }
            // The router counts from one, so level 1 and output 4 give "SL1O5T".
            string command = string.Format("SL{0}O{1}T", ControlLevel, Output + 1);
            byte[] rx_buffer = new byte[2048];
            // The reply is read up to a termination value, not a fixed length, into a zero-filled
            // buffer.
            if (!Retrieve(GetByteArray(command), Peripherals.Transports.TerminationType.Value, 41, RxTimeout, ref rx_buffer))
            {
                Diagnostics.TraceQueue.Trace("Retrieve failed on Autopatch router", Diagnostics.TracingLevel.Warning, this);
                fireCommunicationFailure();
                return false;
            }

            try
            {
                StringBuilder sb = new StringBuilder(rx_buffer.Length);
                // The first NUL marks the end of the received text in the zero-filled buffer.
                foreach (byte b in rx_buffer)
                {
                    char ch = (char)b;
                    if (ch == '\0')
                    {
                        break;
                    }
                    if (ch == ' ')
                    {
                        continue;
                    }
                    sb.Append(char.ToUpper(ch));
                }

                string response = sb.ToString();
                int firstBracket = response.IndexOf("(");
                if (firstBracket < 0)
                {
                    Diagnostics.TraceQueue.Trace("Response format was not expected.  Missing '(' character.", Diagnostics.TracingLevel.Warning, this);
                    return false;
                }
                int SecondBracket = response.IndexOf(")", firstBracket);
                if (SecondBracket < 0)
                {
                    Diagnostics.TraceQueue.Trace("Response format was not expected.  Mixxing ')' character.", Diagnostics.TracingLevel.Warning, this);
                    return false;
                }
                firstBracket++;
                string inputStr = response.Substring(firstBracket, SecondBracket - firstBracket);
                int input;
                // Empty parentheses mean nothing is routed, which is stored as -1. A reply such as
                // "(12)" is stored as input 11.
                if (inputStr.Length == 0)
                {
                    input = -1;
                }
                else
                {
                    if (!isNumeric(inputStr))
                    {
                        string _Message = string.Format("Parsed input is not numeric ({0})", inputStr);
                        Diagnostics.TraceQueue.Trace(_Message, Diagnostics.TracingLevel.Warning, this);
                        return false;
                    }
                    input = int.Parse(inputStr) - 1;
                }
                // The old value is read before base.SetOutput overwrites the cache, so the change
                // test compares against the previous route.
                int oldInput = GetOutput(Output);
                base.SetOutput(Output, input);
                if (oldInput != input)
                {
                    fireOutputChanged(Output, input);
                }
                return true;
            }
            catch (Exception _Ex)
            {
                Diagnostics.TraceQueue.Trace("Exception encountered in QueryOutput: " + _Ex.Message, Diagnostics.TracingLevel.Error, this);
                return false;
            }
        }

        public override void SetOutput(int Output, int Input)
        {
            // The cache is updated before the command is sent, so it holds the requested route
            // even if the transfer then fails.
            int oldInput = GetOutput(Output);
            base.SetOutput(Output, Input);
            // Level 0, input 2 and output 0 give "CL0I3O1T".
            string command = string.Format("CL{0}I{1}O{2}T", ControlLevel, Input + 1, Output + 1);
            // The router is expected to echo a reply of the same length as the command, so the
            // read is length-terminated, and a good reply ends with 'T'.
            byte[] rx_buffer = new byte[command.Length];
            bool commSuccess = true;

            if (!Retrieve(GetByteArray(command), Peripherals.Transports.TerminationType.Length, (byte)rx_buffer.Length, RxTimeout, ref rx_buffer))
            {
                Diagnostics.TraceQueue.Trace("Retrieve failed to AutoPatch router", Diagnostics.TracingLevel.Warning, this);
                commSuccess = false;
            }
            else if (rx_buffer[rx_buffer.Length - 1] != 'T')
            {
                string errMsg = string.Format("Unexpected response from AutoPatch router.  Expected 'T', Received '{0}'.",
                    (char)rx_buffer[rx_buffer.Length - 1]);
                Diagnostics.TraceQueue.Trace(errMsg, Diagnostics.TracingLevel.Warning, this);
                commSuccess = false;
            }

            // The event depends only on the cached change, so it fires even when communication
            // failed, before the failure event.
            if (oldInput != GetOutput(Output))
            {
                fireOutputChanged(Output, Input);
            }

            if (!commSuccess)
            {
                fireCommunicationFailure();
            }
        }
    }
}
