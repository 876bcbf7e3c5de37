/*
 * Wraps a System.IO.Ports.SerialPort behind the transport interfaces. Port, Parity, BaudRate and
 * StopBits are plain settings that only Startup reads; it closes any open connection and builds a
 * new one from them, so changes take effect on the next Startup. Transmit and Retrieve open the
 * port when it is not open. Retrieve sends a request and then reads the reply byte by byte until
 * it sees a terminator value or reaches a byte count. Errors are traced and reported as false
 * instead of being thrown.
 */
using System;
using System.Text;
using System.Threading;

namespace Vista.Peripherals.Transports
{
    public class SerialPort : ISerialTransport, ITransport, IDisposable
    {
        private System.IO.Ports.SerialPort connection;

        #region ISerialTransport Members

        public bool DtrEnable
        {
            // With no connection, the getters report false and None, and the setters do nothing.
            get { return connection == null ? false : connection.DtrEnable; }
            set { if (connection != null) connection.DtrEnable = value; }
        }

        public System.IO.Ports.Handshake Handshake
        {
            get { return connection != null ? connection.Handshake : System.IO.Ports.Handshake.None; }
            set { if (connection != null) connection.Handshake = value; }
        }

        /// <summary>
        /// Configures the serial port to be used with a 422 adapter
        /// </summary>
        /// <returns></returns>
        public bool ConfigureFor422Adapter()
        {
            // Works only on an existing connection, so it returns false before Startup. Startup
            // builds a new port, so this has to be called again after every Startup.
            if (connection != null)
            {
                connection.DtrEnable = true;
                connection.Handshake = System.IO.Ports.Handshake.RequestToSend;
                return true;
            }
            return false;
        }

        private System.IO.Ports.StopBits getStopBits()
        {
            // Any value other than 1, including 0 or 2, gives two stop bits.
            return StopBits == 1 ? System.IO.Ports.StopBits.One : System.IO.Ports.StopBits.Two;
        }

        private System.IO.Ports.Parity getParity()
        {
            // Even and Odd map directly, and every other Parity value becomes None.
            return Parity == Parity.Even
                ? System.IO.Ports.Parity.Even
                : (Parity == Parity.Odd ? System.IO.Ports.Parity.Odd : System.IO.Ports.Parity.None);
        }

        #endregion

        private object syncRoot = new object();
        public object SyncRoot
        {
            get { return syncRoot;  }
            set { syncRoot = value; }
        }

        #region ITransport Members

        public bool Transmit(byte[] TransmitBuffer, params string[] Options)
        {
            try
            {
                // If Startup fails here, connection stays null and Write throws; the catch traces
                // the exception and returns false.
                if (connection == null || !connection.IsOpen)
                {
                    Diagnostics.TraceQueue.Trace("Serial port was not already open.", Diagnostics.TracingLevel.Warning, this);
                    Startup();
                }
                connection.Write(TransmitBuffer, 0, TransmitBuffer.Length);
                return true;
            }
            catch (Exception exc)
            {
                Diagnostics.TraceQueue.Trace("Exception in serial port Transmit: " + exc.Message, Diagnostics.TracingLevel.Warning, this);
            }
            return false;
        }
        public bool Retrieve(byte[] txData, byte[] rxData, TerminationType rxTermType, int rxTermValue, int timeout, params string[] Options)
        {
            try
            {
                if (connection == null || !connection.IsOpen)
                {
                    Diagnostics.TraceQueue.Trace("Serial port was not already open.", Diagnostics.TracingLevel.Warning, this);
                    if (!Startup())
                        return false;
                }

                // Reads and discards any bytes already waiting, then waits 10 ms and checks again.
                // The loop ends only after a 10 ms gap with no input, so stale bytes are not read
                // as part of the reply.
                while (connection.BytesToRead > 0)
                {
                    while (connection.BytesToRead > 0)
                    {
                        byte[] tempReadBuffer = new byte[connection.BytesToRead];
                        connection.Read(tempReadBuffer, 0, tempReadBuffer.Length);
                    }

                    Thread.Sleep(10);
                }

                connection.Write(txData, 0, txData.Length);

                int rxByte;
                for (int rxByteCount = 0; ; )
                {
                    // The read timeout is twice timeout and applies to each byte, not to the whole
                    // reply; a timeout of 500 allows 1000 ms between bytes.
                    int msTimeout = timeout * 2;
                    try
                    {
                        connection.ReadTimeout = msTimeout;
                        var origBytesToRead = connection.BytesToRead;
                        rxByte = connection.ReadByte();
                        // A -1 from ReadByte ends the read with false only when no bytes were
                        // waiting before the call.
                        if (rxByte == -1 && origBytesToRead == 0)
                            return false;
                        // A reply longer than rxData throws IndexOutOfRangeException, which the
                        // general catch turns into false.
                        rxData[rxByteCount++] = (byte)rxByte;

                        // Value termination stops at a byte equal to rxTermValue, which is stored
                        // as the last byte. Length termination stops once rxTermValue bytes are
                        // stored. Any other termination type reads until a timeout or an error.
                        if (rxTermType == TerminationType.Value && rxByte == rxTermValue)
                            return true;
                        if (rxTermType == TerminationType.Length && rxByteCount >= rxTermValue)
                            return true;
                    }
                    catch (TimeoutException)
                    {
                        Diagnostics.TraceQueue.Trace("Serial receive timeout after " + msTimeout + "ms", Diagnostics.TracingLevel.Warning, this);
                        return false;
                    }
                    catch (Exception exc)
                    {
                        Diagnostics.TraceQueue.Trace("Exception: " + exc.Message, Diagnostics.TracingLevel.Warning, this);
                        return false;
                    }
                }
            }
            catch (Exception exc)
            {
                Diagnostics.TraceQueue.Trace("Exception in serial port retrieve: " + exc.Message, Diagnostics.TracingLevel.Warning, this);
            }
            return false;
        }

        #endregion

        private int port = 1;
        private Parity parity = Parity.Odd;
        private int baudRate = 9600;
        private int stopBits = 1;

        protected string getString(byte[] bytes)
        {
            // Maps each byte to the char with the same code and stops at the first zero byte, so
            // {0x41, 0x42, 0x00, 0x43} gives "AB". Null or empty input gives an empty string.
            if (bytes == null || bytes.Length == 0)
                return string.Empty;
            int numBytes = bytes.Length;
            StringBuilder builder = new StringBuilder(numBytes);
            for (int i = 0; i < numBytes; i++)
            {
                char c = (char)bytes[i];
                if (c == 0)
                    break;
                builder.Append(c);
            }

            return builder.ToString();
        }

        public bool Startup()
        {
            // Calls Shutdown first, so an existing port is closed and disposed before a new one is
            // created.
            Shutdown();
            // The COM number is one higher than the stored port, so the default port 1 opens COM2.
            string com = string.Format("COM{0}", port + 1);
            try
            {
                // Uses 8 data bits with DTR and RTS enabled, and leaves Handshake at the library
                // default.
                connection = new System.IO.Ports.SerialPort(com, baudRate, getParity(), 8, getStopBits());
                connection.DtrEnable = true;
                connection.RtsEnable = true;
                connection.Open();
                Diagnostics.TraceQueue.Trace("Serial port " + com + " opened successfully.", Diagnostics.TracingLevel.Information, this);
                return true;
            }
            catch (Exception exc)
            {
                Diagnostics.TraceQueue.Trace("Exception opening serial port " + com + " ( " + exc.ToString() +"): " + exc.Message, Diagnostics.TracingLevel.Warning, this);
            }
            return false;
        }

        public void Shutdown()
        {
            try
            {
                if (connection != null)
                {
                    // Calls Close until IsOpen is false, waiting 250 ms after each attempt. It
                    // then disposes the port and clears the field, so a later Startup or Transmit
                    // builds a new port.
                    while (connection.IsOpen)
                    {
                        Diagnostics.TraceQueue.Trace("Shutting down serial port " + connection.PortName, Diagnostics.TracingLevel.Information, this);
                        connection.Close();
                        Thread.Sleep(250);
                    }

                    connection.Dispose();
                    connection = null;
                }
            }
            catch (Exception exc)
            {
                Diagnostics.TraceQueue.Trace("Exception shutting down serial port: " + exc.Message, Diagnostics.TracingLevel.Warning, this);
            }
        }
        public int Port 
        { 
            get { return port; }
            set { port = value; }
        }
        public Parity Parity 
        {
            get { return parity; }
            set { parity = value; }
        }
        public int BaudRate 
        {
            get { return baudRate; }
            set { baudRate = value; }
        }
        public int StopBits 
        {
            get { return stopBits; }
            set { stopBits = value; }
        }
        public virtual void Dispose()
        {
            try
            {
                Shutdown();
            }
            catch (Exception exc)
            {
                Diagnostics.TraceQueue.Trace("Exception disposing serial port: " + exc.Message, Diagnostics.TracingLevel.Warning, this);
            }
        }
    }
}
