using System;
using System.Linq;
using System.Text;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// Driver for Network Technologies Inc's Serially controlled routers
    /// </summary>
    /// <remarks>
    /// <para>Detected Model Codes: VEE21, VEE41, VEE81</para>
    /// </remarks>
    [RouterSerialSettings]
    [RouterDescription(Manufacturer = "Network")]
    public class Network_Veemux : SerialRouterBase, ILevelControlledRouter
    {
        #region ILevelControlledRouter

        private int controlLevel = 1;

        public int ControlLevel
        {
            get { return controlLevel; }
            set { controlLevel = value; }
        }


        public int LevelCount
        {
            // The level count is fixed at 256, and assignments to it are ignored.
            get { return 256; }
            set { }
        }
        #endregion

        public Network_Veemux() : base()
        {
            msDelayAfterCommand = 10;
            RxTimeout = 300;
        }

        /// <summary>
        /// Queries the output.
        /// </summary>
        /// <param name="Output">output id</param>
        /// <returns></returns>
        public override bool QueryOutput(int Output)
        {
            // Outputs are zero-based on this side and sent one-based on the wire.
            if (Output < 0 || Output > 2048)
                return false;

            int input;
            bool success = tryQueryOutput(Output, out input, true);

            // The cache is updated even when the query fails, in which case it stores -1, and a
            // change event fires whenever the cached value differs.
            int prevInput = GetOutput(Output);
            base.SetOutput(Output, input);
            if (prevInput != GetOutput(Output)) fireOutputChanged(Output, input);
            if (!success) fireCommunicationFailure();
            return success;
        }

        private bool tryQueryOutput(int Output, out int input, bool retryOnDataError)
        {
            input = -1;
            // ex: cmd => 42 4F 30 30 0D   RO 00,01<cr>
            // ex: res <= 0D 43 53 30 31 31 0D '^M CS01 1 ^M'

            string cmd = String.Format("\rRO {0:D2},{1:D2}\r", ControlLevel, Output + 1);
            // A fixed 15 bytes are read. If the reply is shorter, the read ends on timeout.
            byte[] response = new byte[15]; // rx 13 characters then wait for timeout

            if (Retrieve(GetByteArray(cmd), TerminationType.Length, 15, RxTimeout, ref response))
            {
                string respString = GetString(response);

                if (!string.IsNullOrEmpty(respString) && respString.Contains("*")) // some responses seem to be missing the space: "CS01" instead of "CS 01  0"
                {
                    StringBuilder infoStr = new StringBuilder(2);
                    // Every digit after the first '*' is gathered into one number, which is then
                    // taken as the one-based input.
                    for (int chrIndex = respString.IndexOf('*'); chrIndex < respString.Length; chrIndex++)
                    {
                        char chr = respString[chrIndex];
                        if (char.IsNumber(chr)) infoStr.Append(chr);
                    }

                    if (infoStr.Length > 0 && int.TryParse(infoStr.ToString(), out input))
                    {
                        input = input - 1;
                        return true;
                    }
                }

                if (!retryOnDataError) return false;
                // Each path retries at most once, because the retry passes false.
                return tryQueryOutput(Output, out input, false); // retry once after data error
            }

            // retry once after protocol error
            if (response[0] != 0 && retryOnDataError) return tryQueryOutput(Output, out input, false);

            return false;
        }

        public override void SetOutput(int Output, int Input)
        {
            int prevInput = GetOutput(Output);
            // The cache is updated before the device is written, so it holds the requested input
            // even if the write fails.
            base.SetOutput(Output, Input); 
            bool success = trySetOutput(Output, Input, true);
            if (prevInput != GetOutput(Output)) fireOutputChanged(Output, Input);
            if (!success) fireCommunicationFailure();
        }

        private bool trySetOutput(int Output, int Input, bool retryOnDataError)
        { 
            // ex: cmd => 42 4F 30 30 0D   CS 00,01<cr>
            // ex: res <= 0D 43 53 30 31 31 0D '^M CS01 1 ^M'
            string cmd = String.Format("\rCS {0:D2},{1:D2},{2:D2}\r", ControlLevel, Input + 1, Output + 1);
            // The expected reply length is the command length plus 2.
            byte[] response = new byte[cmd.Length + 2];
            if (Retrieve(GetByteArray(cmd), TerminationType.Length, (byte)response.Length, RxTimeout, ref response))
            {
                string respString = GetString(response);

                return !string.IsNullOrEmpty(respString) && respString.Contains("*") // bug in firmware doesn't reply after setting (so retries if not *1010* in response)
                    || retryOnDataError && trySetOutput(Output, Input, false); // retry once after protocol error
            }
            return response[0] != 0 && retryOnDataError != false && trySetOutput(Output, Input, false); // retry once after protocol error
        }
    }
}
