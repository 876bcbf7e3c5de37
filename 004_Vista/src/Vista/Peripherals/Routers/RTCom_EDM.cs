/*
 * Drives an RTCom EDM serial router through short ASCII commands that start with '!' and end with
 * '*'. The class caches the crosspoint map in its base class. SetOutput updates that cache first
 * and then sends the switch command. QueryDevice asks for the full map and replaces any cached
 * entry that differs, raising an output-changed event for each one. ControlLevel goes into every
 * command and expected reply, so it must be set before either call.
 */
using System;
using System.Linq;
using System.Text;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// Implements protocols for RTCom EDM series serial routers.
    /// </summary>
    [RouterDescription(Manufacturer = "RTCom")]
    [RouterSerialSettings(BaudRate = 19200)]
    public class RTCom_EDM : SerialRouterBase, ILevelControlledRouter
    {
        /// <summary>
        /// Constructs a new instance of this class.
        /// </summary>
        public RTCom_EDM()
        {
            // Same value as the RouterSerialSettings attribute on the class.
            baudRate = 19200;
            // RxTimeout is the receive timeout passed to every Retrieve call in this class.
            RxTimeout = 400;
            
        }

        public override void SetOutput(int Output, int Input)
        {
            // The cached input is read before the base update so that the change event below fires
            // only when the mapping really changed.
            int prevInput = GetOutput(Output);

            base.SetOutput(Output, Input);
            

            // The router numbers from one, so both indexes are incremented; with ControlLevel 1,
            // Input 0 and Output 2 the message is "!010101010103*".
            string message = string.Format("!01{0:d2}0101{1:d2}{2:d2}*", ControlLevel, Input + 1, Output + 1);
            Byte[] buffer = GetByteArray(message);
            
            Byte[] response = new Byte[2048];
            // Retrieve stops reading at 0x2A, the ASCII '*' that closes every reply.
            bool attempt = Retrieve(buffer, TerminationType.Value, 0x2A, RxTimeout, ref response);

            // The cache was updated before the send, so this event fires even when the device did
            // not confirm the switch.
            if(prevInput != GetOutput(Output))
            {
                fireOutputChanged(Output, Input);
            }

            if(!attempt)
            {
                fireCommunicationFailure();
            }
        }

        public override bool QueryOutput(int Output)
        {
            // The router has no single-output query, so the whole map is read.
            return QueryDevice();
        }

        public override bool QueryDevice()
        {
            string message = string.Format("!01{0:D2}10*", ControlLevel);
            Byte[] buffer = GetByteArray(message);
            Byte[] response = new Byte[2048];

            if(!Retrieve(buffer, TerminationType.Value, 0x2A, RxTimeout, ref response))
            {
                return false;
            }

            // strip out nulls and newlines
            StringBuilder sb = new StringBuilder(response.Length);
            bool foundSuccess = false;
            // Bytes before the first '!' are skipped, the first NUL ends the reply, and every kept
            // character is upper-cased.
            foreach (byte b in response)
            {
                char c = (char)b;
                if (!foundSuccess)
                {
                    if (c == '!')
                    {
                        foundSuccess = true;
                    }
                }

                if (foundSuccess)
                {
                    if (c == 0x00)
                    {
                        break;
                    }

                    sb.Append(char.ToUpper(c));
                }
            }

            string s = sb.ToString();

            // should return the header + outputs * 2 + 1 bytes
            string expectedStart = string.Format("!01{0:D2}10", ControlLevel);
            if(!s.StartsWith(expectedStart))
            {
                return false;
            }

            // Each output takes two digits after the header, plus one trailing character; with
            // Outputs 4 a 16-character reply gives (16 - 7 - 1) / 2 = 4.
            int outputCount = (s.Length - expectedStart.Length - 1) / 2;
            if(outputCount != Outputs)
            {
                return false;
            }

            // need to account for checksum byte at end of string which we must disregard
            int index = expectedStart.Length;
            for(int i = 0; i < outputCount; i++)
            {
                string val = s.Substring(index, 2);
                int intVal;
                if(!int.TryParse(val, out intVal))
                {
                    return false;
                }
                // The reply is one-based, while the cache is zero-based.
                intVal--;   // compensate for offset in array

                int currVal = GetOutput(i);
                if(currVal != intVal)
                {
                    // Only entries that differ from the cache are rewritten and reported.
                    base.SetOutput(i, intVal);
                    fireOutputChanged(i, intVal);
                }

                index += 2;
            }

            return true;
        }

        public int ControlLevel { get; set; }

        public int LevelCount { get; set; }
    }
}
