using System;
using System.Collections.Generic;
using System.Linq;
using Vista.Diagnostics;

namespace Vista.Peripherals.Transports
{
	/// <summary>
	/// Base for transport settings that can be copied and compared, and that build the live
	/// transport when the connection opens.
	/// </summary>
	[Serializable]
	public abstract class TransportData : System.ICloneable
	{
		public abstract ITransport CreateTransport();
		
		public virtual void CopyFrom(TransportData copyFrom)
		{
		}

		public virtual object Clone()
		{
			// Shallow copy; subclasses holding reference fields share them with the clone.
			return this.MemberwiseClone();
		}
	}

	[Serializable]
	public class SourceMasterSerialPortData : TransportData
	{
		public int Port { get; set; }
		
		public override ITransport CreateTransport()
		{
			return new SourceMasterSerialPort(Port);
		}

		public override void CopyFrom(TransportData copyFrom)
		{
			SourceMasterSerialPortData comPort = copyFrom as SourceMasterSerialPortData;
			if (comPort != null)
			{
				Port = comPort.Port;
			}
			// A mismatched type leaves Port unchanged but still runs the base copy.
			base.CopyFrom(copyFrom);
		}

		/// <summary>
		/// Equality depends only on Port, so two instances with the same port compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			SourceMasterSerialPortData transpData = obj as SourceMasterSerialPortData;
			if (transpData == null) return false;
			if (transpData.Port != this.Port) return false;
			return true;
		}
		
		public override int GetHashCode() { return base.GetHashCode(); }
	}

    public class SourceMasterSerialPort : ITransport, IMulticastTransport
    {
        private int port;

        public int Port
        {
            get { return port; }
            set
            {
                // Only a changed value is validated, so the default of 0 is never rechecked.
                if (port != value)
                {
                    // The range check accepts 8 even though the message names 0 to 7.
                    if (value < 0 || value > 8)
                        throw new ArgumentOutOfRangeException("Port", "Specified value is invalid.  Valid SourceMaster ports range from 0-7");

                    port = value;
                }
            }
        }

        /// <summary>
        /// Create an instance of the SourceMasterSerialPort class.
        /// </summary>
        public SourceMasterSerialPort(int port)
        {
            Port = port;
        }

        /// <summary>
        /// Gets the synchronization object use to serialize asynchronous thread requests
        /// to this transport.  Used in conjunction with the 'lock' C# directive only.
        /// </summary>
        public object SyncRoot { get { return SourceMaster.Create().SyncRoot; } }

        public bool Transmit(byte[] txBuf, params string[] Options)
        {
            // Null is rejected here with an explicit exception rather than reaching the shared
            // SourceMaster.
            if (txBuf == null) throw new NullReferenceException("Transmit buffer cannot be null for a transmit request");

            // Every port shares the single SourceMaster lock, so transfers on different ports are
            // serialized, not concurrent.
            lock (SyncRoot)
            {
                // Options name the ports to send to; with none, this instance's port is used.
                if (SourceMaster.Create().Transmit(txBuf, Options != null && Options.Length > 0 ? Options : new[] { port.ToString() })) return true;

                // The error is read while still under the lock, so another thread cannot replace
                // it first.
                string err = SourceMaster.Create().LastErrorMessage;
                if (!string.IsNullOrEmpty(err)) TraceQueue.Trace(err, TracingLevel.Warning, this);
                return false;
            }
        }

        public bool Retrieve(byte[] txData, byte[] rxData, TerminationType terminationType, int terminationValue, int timeout, params string[] Options)
        {
            if (txData == null) throw new NullReferenceException("Transmit buffer cannot be null in retrieve function");
            if (rxData == null) throw new NullReferenceException("Receive buffer cannot be null in retrieve function");

            lock (SyncRoot)
            {
                // The termination type is not forwarded; only the termination value and timeout
                // reach SourceMaster.
                if (SourceMaster.Create().Retrieve(txData, rxData, terminationValue, timeout, Options != null && Options.Length > 0 ? Options : new[] { port.ToString() })) return true;

                string err = SourceMaster.Create().LastErrorMessage;
                if (!string.IsNullOrEmpty(err)) TraceQueue.Trace(err, TracingLevel.Warning, this);
                return false;
            }
        }

        /// <summary>
        /// Startup the transport.
        /// <returns>Returns true if object successfully started, otherwise false.</returns>
        /// </summary>
        public bool Startup()
        {
            return true;
        }

        /// <summary>
        /// Shutdown the transport.
        /// </summary>
        public void Shutdown()
        {
            // Stub
        }


        /// <summary>
        /// Every transport in the list must be a SourceMasterSerialPort or the cast throws. The
        /// ports are passed as Options, which the single-port overload forwards to SourceMaster.
        /// </summary>
        public bool Transmit(byte[] transmitBuffer, IEnumerable<IMulticastTransport> transports)
        {
            var ports = (from transport in transports
                         select ((SourceMasterSerialPort)transport).port.ToString()).ToArray();

            return Transmit(transmitBuffer, ports);
        }

        public bool Retrieve(byte[] txData, byte[] rxData, TerminationType terminationType, int terminationValue,
            int timeout, IEnumerable<IMulticastTransport> transports)
        {
            var ports = (from transport in transports
                         select ((SourceMasterSerialPort)transport).port.ToString()).ToArray();

            return Retrieve(txData, rxData, terminationType, terminationValue, timeout, ports);
        }
    }
}
