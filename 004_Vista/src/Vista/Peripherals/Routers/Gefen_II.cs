/*
 * Drives a router over a serial link at 19200 baud, with a 350 ms pause after each command.
 * QueryDevice reads the whole routing table and syncs the cached routes, and QueryOutput repeats
 * that full query. SetOutput updates the cache and sends one route command.
 */
using System;
using System.Diagnostics;

using Vista.Diagnostics;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
    [RouterSerialSettings(BaudRate = 19200)]
    [RouterDescription(Manufacturer = "Gefen")]
    [TestedRouterModel("EXT-DVI-16416N", "4.6")]
    public class Gefen_II : SerialRouterBase
    {
        public Gefen_II()
        {
            baudRate = 19200;
            msDelayAfterCommand = 350;
     }

        #region QueryDevice - IRouter implementation
        public override bool QueryDevice()
        {
            byte[] cmd = new byte[2] { 0x6D, 0x0D };
            byte[] Response = new byte[2048];
            Retrieve(cmd, TerminationType.Length, int.MaxValue, RxTimeout, ref Response);
            string sResponse = GetString(Response);
            if (string.IsNullOrEmpty(sResponse)) return false;

            int count = 0;
            string[] routes = sResponse.Split(new char[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in routes)
            {
                string[] rts = s.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                int o, i;
                // Each line holds a 1-based output and input separated by '|'; for example, "3|5"
                // becomes output 2, input 4. Lines that don't parse are skipped and not counted.
                if (rts.Length < 2 || !int.TryParse(rts[0].Trim(), out o) || !int.TryParse(rts[1].Trim(), out i)) continue;
                --o;
                --i;
                int prevInput = GetOutput(o);
                if (prevInput != i)
                {
                    // The base method updates only the cached route, so nothing is sent back to
                    // the device, and listeners hear only of routes that changed.
                    base.SetOutput(o, i);
                    fireOutputChanged(o, i);
                }
                count++;
            }
            // Fewer parsed lines than Outputs makes the query fail.
            if (count < Outputs)
            {
                string warning = string.Format("{0} of {1} outputs queried", count, Outputs);
                TraceQueue.Trace(warning, TracingLevel.Warning, this);
                return false;
            }
                  
            return true;
        }

        public override bool QueryOutput(int Output)
        {         
            return QueryDevice();
        }

        #endregion

        #region SetOutput - overrides RouterBase
        public override void SetOutput(int Output, int Input)
        {
            int prevOutput = GetOutput(Output);
            // The cache is updated before sending and is kept even if Retrieve fails. Numbers are
            // sent 1-based, so output 0 to input 3 sends "r 1 4".
            base.SetOutput(Output, Input);
            string cmd = string.Format("r {0} {1}\r", Output + 1, Input + 1);
            byte[] Response = new byte[2048];
            bool bRet = Retrieve(GetByteArray(cmd), TerminationType.Value, 0x0D, RxTimeout, ref Response);
            if (prevOutput != GetOutput(Output))
                fireOutputChanged(Output, Input);
            if (!bRet)
                fireCommunicationFailure();
        }
        #endregion

    }
}
