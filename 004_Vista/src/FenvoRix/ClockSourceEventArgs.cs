/*
 * Carries a clock source port number and a TimeCode to event handlers; both are set by the
 * two-argument constructor or later through their read-write properties, and stay default with the
 * empty constructor.
 */
using System;

namespace FenvoRix
{
    public class ClockSourceEventArgs : EventArgs
    {
        protected int clockSourcePort;
        protected TimeCode time;

        public ClockSourceEventArgs(int sourcePort, TimeCode time)
            :base()
        {
            this.clockSourcePort = sourcePort;
            this.time = time;
        }

        public ClockSourceEventArgs() : base() { }

        public int ClockSourcePort
        {
            get { return this.clockSourcePort; }
            set { this.clockSourcePort = value; }
        }

        public TimeCode TimeCode
        {
            get { return this.time; }
            set { this.time = value; }
        }
    }
}
