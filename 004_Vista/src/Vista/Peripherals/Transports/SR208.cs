using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using Vista.Diagnostics;

namespace Vista.Peripherals.Transports
{
	/// <summary>
	/// A transport that uses the SR208 hardware and the provided Spyder serial
	/// interface to communicate with it.  Static class to maintain a single
	/// connection while allowing multiple instances of the Transport to run.
	/// </summary>
	public class SR208 : ISerialTransport, ITransport
	{
		#region Member Variables
		/// <summary>
		/// Size of the reply buffer that Transmit hands to the socket for each chunk.
		/// </summary>
		private const int RxBufferLength = 2048;
		/// <summary>
		/// Also used as the largest data chunk per packet and as the cap on Retrieve's timeout,
		/// because TxLength and RxTimeout are single header bytes.
		/// </summary>
		public const int MaxTimeout = 255;

		public const string DefaultMasterIP = "172.16.1.253";  // or 192.168.1.253
		public const string DefaultSlaveIP = "172.16.1.254";   // or 192.168.1.254

		/// <summary>
		/// Local port passed to SharedDeviceSocket; SR208_Port is the port on the remote unit.
		/// </summary>
		public const int Client_Port = 9999;
		public const int SR208_Port = 9999;
		#region enumerations
		public enum Destination : byte
		{
			GenericConsole = 0,
			GenericPortex = 1,
			Controller = 2,
			SR208 = 3
		}
		public enum SR208CommandType : byte
		{
			Transmit = 0,
			Receive = 1,
			Config = 2,
			Tally = 3,
			SetMac = 4,
			GetConfig = 5
		}
		public enum SR208Result : byte
		{
			Success = 0,
			Unknown,
			Busy,
			Timeout,
			TxOverrun,
			RxOverrun
		}
		#endregion

		/// <summary>
		/// Request header. ToByteArray sends the fields in declaration order, so Length must stay
		/// equal to the field count (9).
		/// </summary>
		private struct sr208Header
		{
			public static int Length = 9;
			public byte Destination;
			public byte Source;
			public byte Command;
			public byte Port;
			public byte SubPort;
			public byte TxLength;
			public byte RxTerminator;
			public byte RxTermVal;
			public byte RxTimeout;

			public byte[] ToByteArray()
			{
				return new byte[]
				{
					Destination,
					Source,
					Command,
					Port,
					SubPort,
					TxLength,
					RxTerminator,
					RxTermVal,
					RxTimeout
				};
			}
		}

		/// <summary>
		/// Reply data is read starting at offset 6, which is this Length.
		/// </summary>
		protected struct sr208ResponseHeader
		{
			public const int Length = 6;
			public byte byDestination;
			public byte bySource;
			public byte byResult;
			public byte byPortID;
			public byte nDataLength;
		}
		private const int PEXERR_SUCCESS = 0;

		/// <summary>
		/// Byte offsets into a reply packet.
		/// </summary>
		private const int DEST_BYTE = 0;
		private const int SRC_BYTE = 1;
		private const int RESULT_BYTE = 2;
		private const int PORTID_BYTE = 3;
		private const int LENGTH_BYTE = 4;

		/// <summary>
		/// Static so every instance locks the same object around the single shared socket.
		/// </summary>
		public static object syncRoot = new object();
		private static SyncUdpSocket socket;

		public event EventHandler IPAddressChanged;

		protected System.Net.IPAddress masterIP = null;
		protected System.Net.IPAddress slaveIP = null;

		/// <summary>
		/// The single instance handed out by Create.
		/// </summary>
		private static SR208 static208 = null;
		private int currentPort = 0;
		private Parity parity = Parity.None;
		
		private int stopBits = 1;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets an object to use for synchronizing the communication in this stream.
		/// </summary>
		/// <value>The object to lock when performing communication operations.</value>
		public object SyncRoot
		{
			get { return SR208.syncRoot; }
			set { SR208.syncRoot = value; }
		}

		/// <summary>
		/// Gets or sets the IP address of the master portex.
		/// </summary>
		/// <value>The IP address of the master portex.</value>
		public IPAddress MasterIP
		{
			get
			{
				// An unset address falls back to the default, so callers never get null here.
				if (masterIP != null)
					return masterIP;
				else
					return IPAddress.Parse(DefaultMasterIP);
			}
			set
			{
				// object.Equals tolerates null on either side. The event fires only on a real
				// change.
				if (!object.Equals(masterIP, value))
				{
					masterIP = value;
					OnIPAddressChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the I P address of the slave portex.
		/// </summary>
		/// <value>The I P address of the slave portex.</value>
		public IPAddress SlaveIP
		{
			get
			{
				if (slaveIP != null)
					return slaveIP;
				else
					return IPAddress.Parse(DefaultSlaveIP);
			}
			set
			{
				if (!object.Equals(slaveIP, value))
				{
					slaveIP = value;
					OnIPAddressChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets if the router is currently initialized.
		/// </summary>
		public bool Initialized
		{
			get;
			private set;
		}
		#endregion

		#region Events
		/// <summary>
		/// Fires the <see cref="E:IPAddressChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void OnIPAddressChanged(EventArgs e)
		{
			EventHandler listeners = IPAddressChanged;
			if (listeners != null)
				listeners(this, e);
		}
		#endregion

		#region Construction
		/// <summary>
		/// Private so instances come only from Create.
		/// </summary>
		private SR208()
		{
			
		}

		/// <summary>
		/// Creates a new instance of a SR208 router interface.  Ordinary
		/// constructors are not allowed because this object is a single
		/// instance object.
		/// </summary>
		public static SR208 Create()
		{
			// Create reuses the one instance and restarts it if it was shut down, for example by
			// Destroy.
			if (static208 == null)
				static208 = new SR208();

			if (static208.Initialized == false)
				static208.Startup();

			return static208;
		}

		/// <summary>
		/// Destroys this instance of SR208 and removes it from memory.
		/// </summary>
		public static void Destroy()
		{
			// static208 is kept, so a later Create restarts this same instance.
			if (static208 != null)
				static208.Shutdown();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Verifies the given value is a numeric value.
		/// </summary>
		/// <param name="Value">The value.</param>
		/// <returns></returns>
		protected bool isNumeric(string Value)
		{
			if (Value == null)
				return false;
			// char.IsNumber also accepts non-ASCII numeric characters, and an empty string returns
			// true.
			foreach (char c in Value)
				if (!char.IsNumber(c))
					return false;
			return true;
		}

		/// <summary>
		/// Gets the header for SR208 packets.
		/// </summary>
		/// <param name="Port">The port.</param>
		/// <param name="txData">The tx data buffer.</param>
		/// <param name="Command">The SR208 device command.</param>
		/// <param name="PortFlags">The SR208 device port flags.</param>
		/// <param name="RxTermType">Type of the Rx termination.</param>
		/// <param name="TerminationValue">The termination value.</param>
		/// <param name="RxTimeout">The Rx timeout.</param>
		/// <returns>An SR208 compatible packet header.</returns>
		byte[] getHeader(int Port, byte[] txData, SR208CommandType Command, byte PortFlags, byte RxTermType, byte TerminationValue, byte RxTimeout)
		{
			sr208Header header = new sr208Header();
			byte portBit = 0;
			// Finds the lowest set bit of PortFlags. With flags 32 this gives portBit 5, and with
			// flags 2 it gives 1. With flags 0 it stays 0.
			for (byte i = 0; i < 8; i++)
				if ((PortFlags & (byte) (1 << i)) > 0)
				{
					portBit = i;
					break;
				}

			header.Command = (byte)Command;
			header.Port = (byte) Port;
			header.RxTimeout = RxTimeout;
			header.RxTerminator = RxTermType;
			header.Destination = (byte) Destination.SR208;
			header.Source = (byte) Destination.Controller;
			// The cast truncates, so callers keep txData at 255 bytes or fewer. Transmit does this
			// by chunking and Retrieve by rejecting longer data.
			header.TxLength = (byte) txData.Length;
			header.RxTermVal = TerminationValue;
			
			// A Receive carries the sub-port as a bit index. Other commands carry the raw flag
			// mask.
			if (Command == SR208CommandType.Receive)
				header.SubPort = portBit;
			else
				header.SubPort = PortFlags;
			
			return header.ToByteArray();
		}

		/// <summary>
		/// Converts the given port address to the main port address, port flags, and corresponding IP address.
		/// </summary>
		/// <param name="Port">The port address to convert.</param>
		/// <param name="MainPort">The converted main port address.</param>
		/// <param name="Flags">The converted port flags.</param>
		/// <param name="Address">The corresponding IP Address.</param>
		/// <returns>The converted values.</returns>
		protected bool getPortAndFlags(int Port, out byte MainPort, out byte Flags, out IPAddress Address)
		{
			// Maps logical ports 0 to 3 onto a main port and sub-port flag. Ports 0 and 1 are on
			// the master unit, ports 2 and 3 on the slave. Any other port returns false with
			// IPAddress.None.
			switch (Port)
			{
				case 0:
					MainPort = 0;
					Flags = 0;
					Address = MasterIP;
					return true;
				case 1:
					MainPort = 1;
					Flags = 2;
					Address = MasterIP;
					return true;
				case 2:
					MainPort = 2;
					Flags = 0;
					Address = SlaveIP;
					return true;
				case 3:
					MainPort = 1;
					Flags = 32;
					Address = SlaveIP;
					return true;
				default:
					MainPort = 0;
					Flags = 0;
					Address = IPAddress.None;
					return false;
			}
		}

		/// <summary>
		/// Sets the number of stop bits of the given port.
		/// </summary>
		/// <param name="Port">The port address to change.</param>
		/// <param name="Bits">The number of stop bits.</param>
		/// <returns>True if the request was accepted.</returns>
		public bool SetStopBits(int Port, int Bits)
		{
			if (socket == null)
			{
				TraceQueue.Trace("Unable to set stop bits because socket is null", TracingLevel.Warning, this);
				return false;
			}
			
			TraceQueue.Trace(string.Format("Setting SR208 Port {0} Stop Bits to {1}", Port, Bits), TracingLevel.Information, this);
			// Only 1 or 2 stop bits are accepted. Other values, or an unmapped port, return false
			// without sending.
			if ((Bits == 1 || Bits == 2) && getPortAndFlags(Port, out byte mainPort, out byte flags, out IPAddress address))
			{
				// Byte 0 is 3, which equals Destination.SR208. Byte 3 carries the stop-bit count.
				byte[] data = { 3, (byte)Destination.Controller, (byte)SR208CommandType.Config, 0, 0, 0, 0, 0 };
				data[3] = (byte)Bits;
				lock (SyncRoot)
					return socket.Transmit(data, new IPEndPoint(address, SR208_Port));				
			}
			return false;
		}
		#endregion

		#region ISerialTransport Implementation
		// For interface documentation, see ISerialTransport class documentation.
		public bool Startup()
		{
			try
			{
				// Shutdown nulls the socket, so the shared socket is always fetched again below.
				Shutdown();

				if (socket == null)
					lock (SyncRoot)
						socket = SharedDeviceSocket.GetInstance(Client_Port);

				Initialized = true;
				return true;
			}
			catch (Exception ex)
			{
				TraceQueue.Trace("Exception starting up SR208 instance: " + ex.Message, TracingLevel.Error, this);
				// Initialized stays false here because Shutdown already cleared it.
				socket = null;
				return false;
			}
		}

		// For interface documentation, see ISerialTransport class documentation.
		public void Shutdown()
		{
			Initialized = false;
			lock (SyncRoot)
				socket = null;
		}

		// For interface documentation, see ISerialTransport class documentation.
		public int Port
		{
			get { return currentPort; }
			set { currentPort = value; }
		}

		// For interface documentation, see ISerialTransport class documentation.
		public int BaudRate
		{
			get { return 9600; }
			// Only 9600 is accepted. Any other value throws.
			set { if (value != 9600) throw new NotSupportedException("SR208 does not support baud rates other than 9600"); }
		}

		// For interface documentation, see ISerialTransport class documentation.
		public Parity Parity
		{
			get { return parity; }
			set { parity = value; }
		}

		// For interface documentation, see ISerialTransport class documentation.
		public int StopBits
		{
			get { return stopBits; }
			set
			{
				// The field is updated before SetStopBits runs, whatever that call returns.
				// Hardware is only contacted when the value changes and a socket exists.
				if (stopBits != value)
				{
					stopBits = value;
					if (socket != null)
						SetStopBits(Port, value);
				}
			}
		}
		#endregion

		#region ITransport Implementation
		/// <summary>
		/// For interface documentation, see ITransport class documentation.
		/// </summary>
		/// <remarks>
		/// The SR208 supports the following Options:
		/// <list type=""></list>
		/// 
		/// No options are currently supported.
		/// </remarks>
		bool ITransport.Transmit(byte[] TransmitBuffer, params string[] Options)
		{
			return getPortAndFlags(Port, out byte mainPort, out byte flags, out IPAddress address) &&
				Transmit(TransmitBuffer, mainPort, flags, address);
		}

		/// <summary>
		/// Sends the buffer to the port and port flags of the unit at the address, in packets of
		/// at most 255 bytes; false when a packet is not acknowledged.
		/// </summary>
		internal bool Transmit(byte[] TransmitBuffer, byte mainPort, byte flags, IPAddress address)
		{
			bool success = false;
			if (TransmitBuffer != null)
			{
				byte[] rxData = new byte[RxBufferLength];                           // allocated Rx Buffer
				// Example: a 600-byte buffer gives 2 full pages plus 90 bytes left over, so 3
				// packets of 255, 255 and 90. An empty buffer gives 0 pages and returns false.
				int pages = TransmitBuffer.Length / MaxTimeout;                    // the number of 255 bytes packets
				if (TransmitBuffer.Length % MaxTimeout > 0) pages++;               // if there is a remainder, one more is needed.
				for (int page = 0; page < pages; page++)
				{
					int start = page * MaxTimeout;                          // the start of this packet
					int length;
					if (start + MaxTimeout > TransmitBuffer.Length)           // if going all the way to the full length packet will go
						length = TransmitBuffer.Length - start;                 //   over the TxData length, set up a smaller buffer.
					else
						length = MaxTimeout;

					byte[] txData = new byte[length];
					for (int index = 0; index < length; index++)
						txData[index] = TransmitBuffer[start + index];

					// Each packet is the 9-byte header followed by this chunk.
					byte[] txPacket = new byte[sr208Header.Length + txData.Length];
					// Create Header and add it to Packet
					byte[] header = getHeader(mainPort, txData, SR208CommandType.Transmit, flags, 0, 0, 0);
					header.CopyTo(txPacket, 0);

					// Add data to Packet 
					txData.CopyTo(txPacket, sr208Header.Length);

					lock (SyncRoot)
						success = socket.Retrieve(txPacket, rxData, 30, address, SR208_Port, false);

					if (!(success && rxData != null && rxData[DEST_BYTE] == (byte)Destination.Controller && rxData[RESULT_BYTE] == PEXERR_SUCCESS))
						success = false;
					// A failed chunk stops the loop. Chunks already sent are not recalled.
					if (!success)
					{
						TraceQueue.Trace("SR208 Transmit failed.", TracingLevel.Warning, this);
						return false;
					}
				}
			}
			return success;
		}

		/// <summary>
		/// For interface documentation, see ITransport class documentation.
		/// </summary>
		/// <remarks>
		/// The SR208 supports the following Options:
		/// <list type=""></list>
		/// 
		/// No options are currently supported.
		/// </remarks>
		bool ITransport.Retrieve(byte[] TxData, byte[] RxData, TerminationType rxTermType, int rxTermValue, int timeout, params string[] Options)
		{
			return getPortAndFlags(Port, out byte mainPort, out byte flags, out IPAddress address) &&
				Retrieve(TxData, RxData, rxTermType, rxTermValue, timeout, mainPort, flags, address);
		}

		/// <summary>
		/// Sends TxData to the port and port flags of the unit at the address and reads its reply
		/// into RxData.
		/// </summary>
		internal bool Retrieve(byte[] TxData, byte[] RxData, TerminationType rxTermType, int rxTermValue, int timeout, byte mainPort, byte flags, IPAddress address)
		{
			// Clamped so the timeout fits the single RxTimeout header byte.
			if (timeout > MaxTimeout) timeout = MaxTimeout;
			// Data longer than 255 bytes is rejected rather than chunked, since one Receive packet
			// must carry all of it.
			if (TxData.Length > MaxTimeout)
				return false;

			// Sized for the 6-byte reply header plus as much data as RxData can hold.
			byte[] rxPacket = new byte[sr208ResponseHeader.Length + RxData.Length];
			byte[] txPacket = new byte[sr208Header.Length + TxData.Length];
			
			getHeader(mainPort, TxData, SR208CommandType.Receive, flags, (byte)rxTermType, (byte)rxTermValue, (byte)timeout).CopyTo(txPacket, 0);
			TxData.CopyTo(txPacket, sr208Header.Length);

			// Up to 3 attempts. A socket failure, a non-success result and a reply not addressed
			// to the controller all lead to another try.
			for (int retry = 0; retry < 3; retry++)
			{
				lock (SyncRoot)
					if (!socket.Retrieve(txPacket, rxPacket, timeout, address, SR208_Port, false))
					{
						TraceQueue.Trace("SR208 Socket Retrieve Failed.", TracingLevel.Warning, this);
						continue;
					}
				if (rxPacket[DEST_BYTE] == (byte)Destination.Controller)
				{ 
					SR208Result result = (SR208Result)rxPacket[2];
					if (result == SR208Result.Success)
					{
						// Copies no more than RxData holds. Example: a length byte of 10 with a
						// 4-byte RxData copies 4 bytes, and the rest of RxData is left as it was.
						int max = Math.Min(RxData.Length, rxPacket[LENGTH_BYTE]);
						for (int index = 0; index < max; index++)
							RxData[index] = rxPacket[6 + index];
						return true;
					}
					else
						TraceQueue.Trace("SR208 Serial Retrieve failed.  SR208 result: " + result, TracingLevel.Warning, this);
				}
				
			}
			TraceQueue.Trace("SR208 Retrieve operation failed.", TracingLevel.Warning, this);
			return false;
		}
		#endregion

	}
}
