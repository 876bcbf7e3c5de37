using System;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// Input and Output are public fields with no bounds check, so any int may arrive.
    /// </summary>
    public class RouterEventArgs : EventArgs
    {
        /// <summary>
        /// Which stepper input fired
        /// </summary>
        public int Input;
        /// <summary>
        /// Which router output that we are going to send the data out
        /// </summary>
        public int Output;
    }
}
