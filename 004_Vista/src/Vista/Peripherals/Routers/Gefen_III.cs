/*
 * Drives a serial matrix router through a base class that holds the current output-to-input
 * routes. QueryDevice asks the device for every route and parses the reply into one route per
 * line. For each route that differs from the stored one, it updates the base state and raises a
 * change event. It returns false when fewer routes parse than there are outputs. SetOutput stores
 * the new route before sending it, then raises change or failure events. QueryOutput simply runs
 * the full query.
 */
using System;
using Vista.Peripherals.Transports;
using Vista.Diagnostics;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// Matrix Router 8x8 firmware v2.0.24
    /// BaudRate 19200
    /// </summary>

    [RouterSerialSettings(BaudRate = 19200)]
    [TestedRouterModel("8x8DL MTXFP", "2.0.24")]
    [RouterDescription(Manufacturer = "Gefen")]
    public class Gefen_III : SerialRouterBase
    {
        public Gefen_III()
        {
            baudRate = 19200;
            msDelayAfterCommand = 350;
        }

        public override bool QueryDevice()
        {
            bool Result = true;

            byte[] Command = { 0x6D, 0x0D };
            byte[] Command_Response = new byte[2048];
            Retrieve(Command, TerminationType.Length, Int32.MaxValue, RxTimeout, ref Command_Response);

            string Response = GetString(Command_Response);
            if (String.IsNullOrEmpty(Response))
                return false;

            // With the prefixes removed, a line reads like "3|5", output then input; carriage
            // returns separate lines, and blank lines are dropped.
            Response = Response.Replace("Output_", String.Empty);
            Response = Response.Replace("Input_", String.Empty);
            string[] Mappings = Response.Split(new char[] { (char)0x0D }, StringSplitOptions.RemoveEmptyEntries);

            int iMappingCount = 0;              // must equal the number of Outputs and will be set only by queried response
            int Output, Input;
            string[] OutputInputPair;
            int InternalInput;
            foreach (string Mapping in Mappings)
            {
                OutputInputPair = Mapping.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                // Lines that lack two fields or hold non-numeric fields are skipped and not
                // counted.
                if ((OutputInputPair.Length < 2) ||
                    !Int32.TryParse(OutputInputPair[0].Trim(), out Output) ||
                    !Int32.TryParse(OutputInputPair[1].Trim(), out Input))
                    continue;

                // The device numbers from one and the base from zero, so "3|5" becomes output 2
                // and input 4.
                Output--;
                Input--;

                InternalInput = GetOutput(Output);
                if (InternalInput != Input)
                {
                    // RouterBase sets Input
                    base.SetOutput(Output, Input);
                    fireOutputChanged(Output, Input);
                }

                iMappingCount++;
            }

            // Only a shortfall fails the query; extra or repeated lines still count.
            if (iMappingCount < Outputs)
            {
                string message = String.Format("{0} of {1} outputs queried", iMappingCount, Outputs);
                TraceQueue.Trace(message, TracingLevel.Warning, this);
                Result = false;
            }

            return Result;
        }

        public override bool QueryOutput(int Output)
        {
            return QueryDevice();       // specific query is not provided
        }

        public override void SetOutput(int Output, int Input)
        {
            // Read before base.SetOutput overwrites it, so the check below can see whether the
            // route changed.
            int InputLast = GetOutput(Output);
            // calls RouterBase
            base.SetOutput(Output, Input);

            // Converts back to one-based numbers, input first: input 0 to output 2 sends "r 1
            // 3\r".
            string strCommand = String.Format("r {0} {1}\r", (Input + 1), (Output + 1));

            byte[] commandResponse = new byte[2048];
            bool request = Retrieve(GetByteArray(strCommand), TerminationType.Value, 0x0D, RxTimeout, ref commandResponse);

            // This compares stored state, so the event can fire even when the send fails.
            if (InputLast != GetOutput(Output))
            {
                fireOutputChanged(Output, Input);
            }

            if (!request)
            {
                fireCommunicationFailure();
            }
        }
    }
}
