using System;
using System.Collections.Generic;
using Vista.Diagnostics;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// Used to control the Extron SMX video router
    /// Specifically tested with the SMX 222
    /// Tested with COM port on a DTP CrossPoint 84DT
    /// </summary>
    [RouterSerialSettings]
    [RouterDescription(Manufacturer = "Extron")]
    public class Extron_SMX : SerialRouterBase, ILevelControlledRouter
    {
        //see http://www.extron.com/product/manual.aspx?id=a/smx&filename=smx211_212_222_xp_board_tech_guide_v1


        #region Fields
        #endregion


        #region Constructors
        /// <summary>
        /// Initializes a new instance of the Extron_SMX class.
        /// </summary>
        public Extron_SMX()
        {
            RxTimeout = 200;        //Extron docs say to allow up to 100ms to get responses back from Extron units for serial commands
            msDelayAfterCommand = 0;    //this Extron unit is pretty quick to respond, at least 10ms anyway
        }
        #endregion


        #region Extron Specific Serial Communication
        /// <summary>
        /// Convert the original text into an array of int where each int is each continous string of numeric characters
        /// </summary>
        /// <param name="parseText"></param>
        /// <returns></returns>
        private int[] splitNumericValues(string parseText)
        {
            if (string.IsNullOrEmpty(parseText))
            {
                return new int[0];
            }

            var retList = new List<int>();

            //accumulate string results while reading response characters, convert to int as soon as possible
            string convertString = string.Empty;
            char respChar;
            foreach (char item in parseText)
            {
                respChar = item;

                if (char.IsNumber(respChar))
                {
                    //accumulate numeric characters until we get a non-numeric char
                    convertString += respChar;
                }
                else
                {
                    if (convertString.Length > 0)
                    {
                        //convert the accumulated stuff to an int when we find a non-numeric char
                        retList.Add(int.Parse(convertString));

                        //reset the accumulated number
                        convertString = string.Empty;
                    }
                }
            }

            return retList.ToArray();
        }
        #endregion


        #region SerialRouterBase overrides
        public override void SetOutput(int Output, int Input)
        {
            //                  http://www.extron.com/download/files/userlibrary/archive/srp_smart_graphics_v160_archive.pdf
            // "ESC G out*in*tie %"
            //#Tie Command*x%         Tie the Input x to all Outputs within the Matrix Level.
            //#Tie Command*x*t%       Tie the Output t to the Input number x within that Matrix Level.
            //#Tie Command*x*t #%     Tie the Output t to the Input number x within a defined matrix Level.
            //#Tie Command*x*t*y#%    Tie the Output t to the Input x within a defined matrix Level.
            //                        Story Input x to output t and then to all outputs in the Tie From List y.

            //#Tie Response --* <output x> <input> <output t> <tie level>
            //Esc andsign * 7 blank 2 blank 1 %


            //Important note:  input 1 represents Zero Video whereas any value greater than
            //1 represents a device connected to that input
            //use "0" for output value to make the Input X tied to all outputs and have them respond

            int oldInput = GetOutput(Output);

            // Always queue the command...
            base.SetOutput(Output, Input);

            byte[] responseBuffer = new byte[50];
            bool searchedOK = false;

            // Tying input 3 to output 2 on level 1 sends "1*3*2%"; the reply must contain exactly
            // the numbers level, input and output, in that order, with no "E".
            string text = string.Format("{0}*{1}*{2}%", ControlLevel, Input + 1, Output + 1);

            if (this.Retrieve(GetByteArray(text), TerminationType.Value, 10, RxTimeout, ref responseBuffer))
            {
                string rxText = GetString(responseBuffer);

                // Any "E" in the reply is treated as an error response.
                if (!string.IsNullOrEmpty(rxText) && !rxText.Contains("E"))
                {
                    int[] respVals = splitNumericValues(rxText);
                    if (respVals.Length == 3 
                        && respVals[0] == ControlLevel 
                        && respVals[1] == (Input+1)
                        && respVals[2] == (Output+1))
                    {
                        searchedOK = true;
                    }
                }
            }

            // Notify any consumers that the current I/O mapping has changed...
            if (oldInput != GetOutput(Output))
                fireOutputChanged(Output, Input);

            if (!searchedOK)
            {
                fireCommunicationFailure();
            }
        }

        public override bool QueryOutput(int Output)
        {
            // A single output is refreshed by reading the whole device.
            return QueryDevice();
        }

        public override bool QueryDevice()
        {
            try
            {
                // Asks for the route of every output on the current level. An "E" in the reply
                // means the level is not available, and the method returns false without raising a
                // failure event.
                string cmd = string.Format("\x1bG{0}*0*1*1 VC\r", ControlLevel);
                byte[] rxBuffer = new byte[2048];

                if (!Retrieve(GetByteArray(cmd), TerminationType.Value, 10, 255, ref rxBuffer))
                {
                    fireCommunicationFailure();

                    return false;
                }

                string rxText = GetString(rxBuffer).ToUpper();

                //when control level is not available, it returns an ASCII space char followed by E
                //for the two remaining responses (since there are only two inputs and their outputs)
                rxText = rxText.Replace("\r", "").Replace("\n", "");

                if (rxText.Contains("E"))
                {
                    return false;
                }

                // The reply must have at least one space-separated value per output, and the
                // values are read in output order.
                var vals = rxText.Split(' ');

                if (vals.Length < Outputs)
                {
                    return false;
                }

                for (int i = 0; i < Outputs; i++)
                {
                    int input;
                    // A value that fails to parse becomes 0, which the decrement below turns into
                    // -1.
                    int.TryParse(vals[i], out input);

                    // Decrement because the matrix reports base 1, we (and API consumers)
                    // use base 0...
                    input--;

                    // Notify any consumers that the current I/O mapping has changed...
                    var oldCurrentIn = this.GetOutput(i);
                    base.SetOutput(i, input);

                    if (oldCurrentIn != input)
                        this.fireOutputChanged(i, input);
                }

                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception in Extron_SMX QueryDevice: " + ex.Message,
                    TracingLevel.Error, this);

                return false;
            }
        }
        #endregion

        #region ILevelControlledRouter implementation
        public int ControlLevel { get; set; }
        public int LevelCount { get; set; }
        #endregion IRouter Members
    }

    /// <summary>
    /// Description of Extron_SMX_IP.
    /// </summary>
    public class Extron_SMX_IP : Extron_SMX, ITelnetRouter, IPRouter
    {
        /// <summary>
        /// Initializes a new instance of the Extron_SMX_IP class.
        /// </summary>
        public Extron_SMX_IP()
        {
        }


        protected override bool initializeTransport()
        {
            return initializeTelnetTransport();
        }

        #region ITelnetRouter implementation
        public bool UsernamePasswordRequired { get { return false; } }
        public string Username { get; set; } //user should change values upon router startup, but there aren't any
        public string Password { get; set; }
        #endregion ITelnetRouter Members


        #region IPRouter implementation
        public string RemoteIP { get; set; }
        /// <summary>
        /// The port is always 23 and assignments are ignored.
        /// </summary>
        public int RemotePort { get { return 23; } set { } }
        public bool RemoteIPUserDefinable { get { return true; } }
        public bool RemotePortUserDefinable { get { return false; } }
        #endregion IPRouter Members
    }//end class
}//end namespace
