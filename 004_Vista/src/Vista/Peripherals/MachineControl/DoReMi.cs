/*
 * Implements ILoopable on top of Bvw75: CueLoop cues to the in point and sends a mark request,
 * does the same for the out point, then stores the pair as segment 1, and PlayLoop selects that
 * segment and sends a loop request. Both hold transport.SyncRoot for the whole sequence so
 * requests from other callers cannot interleave, and each request waits CommandDelay ms before it
 * is sent. StopLoop is plain Stop.
 */
using FenvoRix;
using Vista.Peripherals.Transports;
using System.Threading;

namespace Vista.Peripherals.MachineControl
{
    public class DoReMi : Bvw75, ILoopable
    {
        private const byte segment = 1;     // Loop ID

        private const int CommandDelay = 100;   // Some operations require a transmission delay.

        #region Constructor
        public DoReMi(ITransport transport)
            : base(transport)
        {
        }
        #endregion

        #region ILoopable Members

        public bool StopLoop()
        {
            return Stop();
        }

        public bool CueLoop(TimeCode In, TimeCode Out)
        {
            // The && chain stops at the first failed step, so a failed in-point cue leaves the out
            // point and saved segment untouched and returns false.
            lock (transport.SyncRoot)
            {
                if (setInPoint(In) && setOutPoint(Out) && saveSegment(segment))
                {
                    return true;
                }
            }
            return false;
        }

        public bool PlayLoop()
        {
            bool results;
            lock (transport.SyncRoot)
            {
                results = loop(segment);
            }
            return results;
        }

        #endregion

        #region Helper Functions

        protected bool setInPoint(TimeCode In)
        {
            if (CueTo(In))
            {
                // Gives the device CommandDelay (100 ms) after the cue before the mark request is
                // sent.
                Thread.Sleep(CommandDelay);
                byte[] bytes = new byte[3];
                // Create the request.
                bytes[0] = 64;
                bytes[1] = 16;
                // The checksum byte is written last, after every other byte is set, so getCheckSum
                // is handed the finished request with only its own slot still zero.
                bytes[2] = getCheckSum(bytes);
                return transmit(bytes);
            }
            return false;
        }

        protected bool setOutPoint(TimeCode Out)
        {
            if (CueTo(Out))
            {
                Thread.Sleep(CommandDelay);
                byte[] bytes = new byte[3];
                bytes[0] = 64;
                bytes[1] = 17;
                bytes[2] = getCheckSum(bytes);
                return transmit(bytes);
            }
            return false;
        }

        protected bool saveSegment(byte Segment)
        {
            Thread.Sleep(CommandDelay);
            byte[] bytes = new byte[5];
            bytes[0] = 34;
            bytes[1] = 172;
            bytes[2] = 0;
            // CueLoop and PlayLoop both pass the constant segment, so they address the same stored
            // loop.
            bytes[3] = Segment;
            bytes[4] = getCheckSum(bytes);
            return transmit(bytes);
        }

        protected bool loop(byte Segment)
        {
            Thread.Sleep(CommandDelay);
            byte[] bytes = new byte[8];
            // Select segment
            bytes[0] = 37;
            bytes[1] = 167;
            bytes[2] = 64;
            bytes[3] = 2;
            bytes[4] = 255;
            bytes[5] = 0;
            bytes[6] = Segment;
            bytes[7] = getCheckSum(bytes);
            transmit(bytes);
            // The select request has gone out; a new 7-byte array now carries the loop request for
            // the same segment.
            bytes = new byte[7];
            // Loop
            bytes[0] = 68;
            bytes[1] = 151;
            bytes[2] = 0;
            bytes[3] = 1;
            bytes[4] = 0;
            bytes[5] = Segment;
            bytes[6] = getCheckSum(bytes);
            return transmit(bytes);
        }

        #endregion
    }
}
