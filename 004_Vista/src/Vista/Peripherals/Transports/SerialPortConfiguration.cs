using System.IO.Ports;

namespace Vista.Peripherals.Transports
{
    /// <summary>
    /// Serial Port Configuration contains serial port settings that can be
    /// passed into the SerialPortConnection object.  
    /// These is used to specify Baud Rate, Parity, and Stop bits.
    /// </summary>
    public class SerialPortConfiguration
    {
        /// <summary>
        /// Serial port data transfer rate.
        /// </summary>
        int baudRate;
        /// <summary>
        /// Number of stop bits per byte transmitted.
        /// </summary>
        int stopBits;
        /// <summary>
        /// Checksum arrangement.
        /// </summary>
        Parity parity;

        /// <summary>
        /// Stored as given with no range check, so any value including zero or negative is kept and
        /// passed on as is.
        /// </summary>
        public int BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; }
        }

        /// <summary>
        /// Held as a plain int rather than the System.IO.Ports StopBits enum, so callers must map
        /// it before applying it to a port.
        /// </summary>
        public int StopBits
        {
            get { return stopBits; }
            set { stopBits = value; }
        }

        public Parity PortParity
        {
            get { return parity; }
            set { parity = value; }
        }
    }
}
