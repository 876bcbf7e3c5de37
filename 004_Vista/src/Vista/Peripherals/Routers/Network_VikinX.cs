using System;

using Vista.Peripherals.Transports;
using Vista.Diagnostics;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// Class that defines the network vikinx router.
    /// </summary>
    [RouterSerialSettings(BaudRate = 19200)]
    [RouterDescription(Manufacturer = "Network")]
    [TestedRouterModel("CP3232-3Gig", "SV0794-06B Version 6.0.0.30")]
    public class Network_VikinX : SerialRouterBase, ILevelControlledRouter
    {
        #region Properties
        /// <summary>
        /// Level Controlled routers control the input of multiple levels.
        /// </summary>
        public int ControlLevel { get; set; }

        /// <summary>
        /// The number of levels the router supports.
        /// </summary>
        public int LevelCount { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Primary Constructor - sets default baud rate to 19200
        /// </summary>
        public Network_VikinX()
        {
            // Matches the 19200 value declared in the RouterSerialSettings attribute.
            baudRate = 19200;
        }
        #endregion

        #region Query Override Methods
        /// <summary>
        /// Queries the configuration for one specific output.  this method must
        /// be thread-safe!
        /// </summary>
        /// <param name="Output"></param>
        /// <returns></returns>
        public override bool QueryOutput(int Output)
        {
            // The whole device is queried for any output, so one output request refreshes every
            // output.
            return QueryDevice();
        }

        /// <summary>
        /// Queries the configuration for the entire device.  This method must
        /// be thread-safe!
        /// </summary>
        /// <returns></returns>
        public override bool QueryDevice()
        {
            try
            {
                byte[] command = new byte[2];
                // The control level is ORed into the low bits of each command byte, so it must fit
                // those bits.
                command[0] = (byte)(0xC0 | ControlLevel);	//level byte
                command[1] = 0x00; //carriage return, for xpoint terminal mode
                byte[] response = new byte[2048];
                // Each crosspoint is reported as three bytes (command, output, input), so 32
                // outputs give 96 bytes. The cast to byte wraps once Outputs exceeds 85.
                int byteCount = ( 3 * Outputs ); //n byte response + 16n/8 which in 3n. 
                bool success = false;
                // The transport lock keeps the retries and sleeps from interleaving with other
                // traffic on the same port.
                lock(transport.SyncRoot) {
                    // Up to three attempts, each preceded by a 50 ms pause and given a 500 ms
                    // timeout.
                    for (int i = 0; i < 3; i++)//catch intermittent comm failures.
                    {
                        //need to let the device finish up..
                        System.Threading.Thread.Sleep(50);
                        if (Retrieve(command, TerminationType.Length, (byte)byteCount, 500, ref response))
                        {
                            success = true;
                            break;
                        }
                    }
                }

                if (!success)
                {
                    fireCommunicationFailure();
                    return false;
                }

                int index = 0;
                byte commandByte = (byte)(0xA0 | ControlLevel);
                while(index < byteCount)
                {
                    // Bytes are skipped until a command byte for this level appears, which
                    // resynchronises after stray data.
                    if (response[index++] != commandByte) continue;
                    else
                    {
                        // These reads can run up to two bytes beyond byteCount when a marker lands
                        // near the end.
                        int output = response[index++];
                        int input = response[index++];
                        int oldVal = GetOutput(output);
                        base.SetOutput(output, input);
                        // The change event fires only when the stored value differs, so an
                        // unchanged crosspoint stays silent.
                        if (oldVal != GetOutput(output))
                            fireOutputChanged(output, input);
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception querying device: " + e.Message, TracingLevel.Warning, this);
                return false;
            }
        }
        #endregion

        #region Router Base Overrides
        /// <summary>
        /// Sets the specified output to a new input.
        /// </summary>
        /// <param name="Output">Output number to set</param>
        /// <param name="Input">Input to assign to the specified output</param>
        public override void SetOutput(int Output, int Input)
        {
            // The cache is updated before sending, so it holds the new input even if the device
            // never confirms.
            int oldVal = GetOutput(Output);
            base.SetOutput(Output, Input);
            byte[] command = new byte[3];
            command[0] = (byte)(0xA0 | (byte)(ControlLevel));
            command[1] = (byte)Output;
            command[2] = (byte)Input;
            byte[] response = new byte[100];
            // The reply is read until a 0xB0 byte arrives.
            bool success = Retrieve(command, TerminationType.Value, 0xB0, RxTimeout, ref response);
            
            // The change notification is sent even when the command failed; the failure event
            // follows after it.
            if (oldVal != GetOutput(Output))
                fireOutputChanged(Output, Input);

            if (!success)
                fireCommunicationFailure();
        }
        #endregion  
    }
}
