using System;
using Vista.Diagnostics;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// Driver for the ProBel SW-P-02 Protocol
    /// </summary>
    [RouterSerialSettings]
    [RouterDescription(Manufacturer="ProBel")]
    public class ProBel_SWP02 : SerialRouterBase
    {
        public ProBel_SWP02()
        {
            // The timeout is in the units that Retrieve expects.
            RxTimeout = 200;
        }

        public override void SetOutput(int Output, int Input)
        {
            // The previous routing is read before the local state is updated, so a change event is
            // raised only when the crosspoint really moved.
            int curr = GetOutput(Output);
            base.SetOutput(Output, Input);
            byte multiplier, dest, src;
            calcMultiplierDestSrcBytes(Output, Input, out multiplier, out dest, out src);
            //                                 [------------MESSAGE-------------]
            byte[] command = new byte[]{0xFF, 0x02, multiplier, dest, src, 0x00 };
            byte[] response = new byte[2048];
            // The checksum covers the command byte and the three message bytes, not the 0xFF lead
            // byte.
            command[command.Length-1] = calcChecksum(command[1], command[2], command[3], command[4]);

            // A reply of the same length as the command is expected; the local state has already
            // been updated even if the reply fails.
            bool rxSuccess = Retrieve(command, TerminationType.Length, command.Length, RxTimeout, ref response);
            if (curr != GetOutput(Output))
                fireOutputChanged(Output, Input);
            if (!rxSuccess)
                fireCommunicationFailure();
            
        }

        /// <summary>
        /// Queries the router's output state, by asking the driver to query the output
        /// </summary>
        /// <param name="Output">Output to query</param>
        /// <returns>True if affirms, False otherwise.</returns>
        public override bool QueryOutput(int Output)
        {
            // Output 2048 passes this check, but the encoding below only holds 0 to 1023.
            if (Output < 0 || Output > 2048)
                return false;
            
            byte multi, dest, src;

            // The out arguments are swapped here, so src receives the destination byte, and that
            // byte is the one sent.
            calcMultiplierDestSrcBytes(Output, 0, out multi, out src, out dest);
            byte[] command = new byte[] { 0xFF, 0x01, multi, src, 0x00 };
            byte[] response = new byte[2048];
            command[command.Length - 1] = calcChecksum(command[1], command[2], command[3]);

            bool rxSuccess = Retrieve(command, TerminationType.Length, 6, RxTimeout, ref response);
            if (!rxSuccess)
            {
                fireCommunicationFailure();
                return false;
            }
            try {
                // Reply layout: 0xFF, 0x03, multiplier, dest, src, checksum.
                if (response[0] == 0xFF && response[1] == 0x03) // ACK!
                {
                    byte checksum = calcChecksum(response[1], response[2], response[3], response[4]);
                    if (checksum == response[5])
                    {
                        int input, output;
                        calcInputOutput(response[2], response[3], response[4], out input, out output);
                        // A reply for a different output is ignored and the call returns false.
                        if (output == Output)
                        {
                            int inp = GetOutput(Output);
                            base.SetOutput(Output, input);
                            if (inp != input)
                                fireOutputChanged(Output, input);
                            return true;
                        }
                    }
                    else
                        TraceQueue.Trace("Output query returned an invalid checksum.  Ignoring response.", TracingLevel.Warning, this);
                }
            }
            catch (Exception exp)
            {
                TraceQueue.Trace("Exception parsing QueryOutput response: "+exp.Message, TracingLevel.Warning, this);
            }
            return false;
        }
        
        /// <summary>
        /// Example: output 300 and input 5 give dest 44, src 5 and multiplier 0x20; bits 4 to 6
        /// hold the output high part.
        /// </summary>
        private void calcMultiplierDestSrcBytes(int output, int input, out byte multiplier, out byte destination, out byte source)
        {
            destination = (byte)((output) % 128);
            source = (byte)((input) % 128);
            multiplier = 0x00;
            // High 3 bits set by output >> 7
            multiplier |= (byte)(((7 & output/128)) << 4);
            // Low 3 bits set by input >> 7
            multiplier |= (byte)(((7 & input/128)));           
        }

        private void calcInputOutput(byte multiplier, byte dest, byte src, out int input, out int output)
        {
            // This reverses the encoding; multiplier 0x20, dest 44 and src 5 give output 300 and
            // input 5.
            input = 128 * (multiplier & 7) + src; // Low three bits shifted to high 128 (2^7)
            output = 128 * (((multiplier >> 4) & 7)) + dest; // High three bits shifted to high 128 (2^7)
        }

        private byte calcChecksum(byte command, params byte[] messages)
        {
            byte sum = command;
            for (int i = 0; i < messages.Length; i++)
                sum += messages[i];

            // Two's complement here.
            sum = (byte)(sum ^ 0xFF);
            // The byte sum wraps modulo 256 before it is negated.
            sum += 0x01;
            // Clear out the high bit.
            sum &= 0x7F;
            return sum;
        }
    }


}
