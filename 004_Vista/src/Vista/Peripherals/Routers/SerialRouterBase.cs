/*
 * Adds serial-line handling to RouterBase. initializeTransport builds a serial transport from the
 * TransportType name and sets its port, parity, baud rate and stop bits. The Retrieve and Transmit
 * overrides copy the current Port onto that transport before each exchange. SendCommand queues
 * commands in cmdStack while stacking and sends them at once otherwise. The SendStack overloads
 * send the queued text and then let RouterBase commit the stacked crosspoints.
 */
using Vista.Runtime.Serialization;
using Vista.Peripherals.Transports;
using Vista.Diagnostics;

namespace Vista.Peripherals.Routers
{
	public abstract class SerialRouterBase : RouterBase
	{
		#region Class variables -----------------------------------------
		protected const int RX_BUFF_SIZE = 2048;
		protected const int TX_BUFF_SIZE = 32;
		[RegularXmlSerializable( false )]
		protected Parity parity;
		[RegularXmlSerializable( false )]
		protected int baudRate = 9600;
		[RegularXmlSerializable( false )]
		protected int stopBits = 1;
		/// <summary>
		/// -1 means no port is chosen, and Retrieve and Transmit return false without any I/O while
		/// it stays so.
		/// </summary>
		protected int port = -1;
		/// <summary>
		/// Receive timeout passed to Retrieve, in milliseconds.
		/// </summary>
		protected int RxTimeout = 30;	// typical value for serial
		#endregion

		#region Constructor & destructor --------------------------------
		protected SerialRouterBase()
		{
			
		}
		#endregion

		#region Startup and shutdown (public) ---------------------------
		protected override bool initializeTransport()
		{
			if ( TransportType == null ||
				TransportType.Length == 0 )
			{
				TraceQueue.Trace( "No transport for router was defined.  Unable to start.", TracingLevel.Warning, this );
				return false;
			}

			if ( ( TransportType == "SR208" ) ||
				( TransportType == "SerialPort" ) )
			{
				if ( TransportType == "SR208" )
				{
					this.transport = SR208.Create();
				}
				else
				{
					this.transport = new SerialPort();
				}
				// Both accepted transports must implement ISerialTransport for this cast. Any
				// other TransportType name falls through to the base warning and returns false.
				ISerialTransport serialTransport = (ISerialTransport)this.transport;
				serialTransport.Port = this.port;
				serialTransport.Parity = parity;
				serialTransport.BaudRate = baudRate;
				serialTransport.StopBits = stopBits;
				return serialTransport.Startup();
			}

			return base.initializeTransport();
		}

		/// <summary>
		/// Lists the names initializeTransport accepts and hides the base version, which lists
		/// none.
		/// </summary>
		public static string[] GetValidTransports()
		{
			string[] result = new string[] { "SerialPort", "SR208" };
			return result;
		}
		#endregion


		#region Properties (public) -------------------------------------
		public int Port
		{
			get
			{
				return port;
			}
			set
			{
				this.port = value;
			}
		}
		#endregion

		/// <summary>
		/// The whole queue goes out in one Transmit and no reply is read. base.SendStack then
		/// copies stackList into Crosspoints, raises OutputChanged and ends stacking.
		/// </summary>
		public override void SendStack()
		{
			if ( Stackable && cmdStack != null && cmdStack.Length > 0 )
			{
				Transmit( GetByteArray( cmdStack.ToString() ) );
			}
			base.SendStack();
		}

		/// <summary>
		/// Reads the reply up to the given terminator. Crosspoints are committed even if that
		/// exchange fails. An empty queue returns false and leaves stacking on, and a router that
		/// cannot stack gets true.
		/// </summary>
		public virtual bool SendStack( byte termValue, TerminationType termType, byte timeout )
		{
			bool success = false;
			if ( !Stackable )
			{
				return true;
			}
			if ( cmdStack != null && cmdStack.Length > 0 )
			{
				byte[] rxData = new byte[RX_BUFF_SIZE];
				success = Retrieve( GetByteArray( cmdStack.ToString() ), termType, termValue, timeout, ref rxData );
				base.SendStack();
			}
			return success;
		}

		protected bool SendCommand( string Command )
		{
			if ( isStacking )
			{
				cmdStack.Append( Command );
				return true;
			}
			return Transmit( GetByteArray( Command ) );
		}

		protected override bool Retrieve( byte[] TxData, TerminationType RxTermType, int RxTermVal, int RxTimeout, ref byte[] RxData )
		{
			if ( isVirtual ) return false;

			// Port is rewritten on every exchange, so a change made after Startup reaches the
			// transport.
			if ( this.transport is ISerialTransport )
			{
				if ( this.Port == -1 )
				{
					return false;
				}
				( (ISerialTransport)this.transport ).Port = this.Port;
			}
			return base.Retrieve( TxData, RxTermType, RxTermVal, RxTimeout, ref RxData );
		}

		protected override bool Transmit( byte[] TxData )
		{
			if ( isVirtual )
				return true;

			if ( this.transport is ISerialTransport )
			{
				if ( this.Port == -1 )
				{
					return false;
				}
				( (ISerialTransport)this.transport ).Port = this.Port;
			}
			return base.Transmit( TxData );
		}
	}
}
