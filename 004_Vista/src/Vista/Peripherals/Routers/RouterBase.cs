using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Net;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
	/// <summary>
	/// Abstract class that should be overridden by all router classes.
	/// </summary>
	public abstract class RouterBase
	{
		#region Class variables -----------------------------------------
		public const int MaxRouterOutputs = 2048;
		public const int MinRouterOutputs = 1;

		protected bool isVirtual = false;
		private object outputListLock = new object();
		/// <summary>
		/// Indexed by zero-based output number; -1 marks an output with no known input. Sized to
		/// MaxRouterOutputs regardless of Outputs, so indexes up to 2047 are always valid here.
		/// </summary>
		private readonly short[] crosspoints = new short[MaxRouterOutputs];
		protected ITransport transport;
		protected int msDelayAfterCommand = 0;
		private string transportType;

		public SortedList<int, RouterPatch> Patch
		{
			get { return patch; }
			set { patch = value; }
		}
		protected SortedList<int, RouterPatch> patch = new SortedList<int, RouterPatch>();
		
		/// <summary>
		/// Public router related event handlers
		/// </summary>
		public delegate void RouterEventHandler( object sender, RouterEventArgs e );

		/// <summary>
		/// Keyed by the driver class name, not by any attribute name, so Create and
		/// GetRouterTypeFromName expect the type's Name.
		/// </summary>
		protected static SortedList<string, System.Type> loadedRouters;

		protected bool isStacking = false;
		protected StringBuilder cmdStack;
		/// <summary>
		/// Pending inputs per output while stacking; -1 means no change is queued for that output.
		/// SendStack copies every non-negative entry into crosspoints.
		/// </summary>
		protected short[] stackList = new short[MaxRouterOutputs];

		private int inputs = MaxRouterOutputs;
		private int outputs = MaxRouterOutputs;

		private int downstreamRouterID = -1;
		private string name;
		private InputConnector connectorType;
		#endregion

		#region Constructor & destructor --------------------------------
		public RouterBase()
		{
			// Both arrays start at -1 so that GetOutput reports "unknown" until a query or switch
			// sets the output.
			for ( int i = 0 ; i < MaxRouterOutputs ; i++ )
			{
				stackList[i] = crosspoints[i] = -1;
			}
		}
		#endregion

		#region Startup and shutdown (public) ---------------------------
		public void Startup( bool isVirtual )
		{
			// Startup always tears down any existing transport first, so calling it twice does not
			// leave two open links.
			this.Shutdown();
			this.isVirtual = isVirtual;

			// A virtual router never opens a transport; Retrieve and Transmit short-circuit on
			// isVirtual instead.
			if ( !this.isVirtual )
			{
				this.initializeTransport();
			}
		}

		protected virtual bool initializeTransport()
		{
			TraceQueue.Trace( "No transport initialization handler is specified for the current router type.", TracingLevel.Warning, this );
			return false;
		}

		/// <summary>
		/// Only applies to routers that also implement ITelnetRouter; any other router returns
		/// false without touching the transport.
		/// </summary>
		protected virtual bool initializeTelnetTransport()
		{
			ITelnetRouter telnetRouter = this as ITelnetRouter;
			if ( telnetRouter == null )
			{
				return false;
			}
			try
			{
				IPAddress address;
				if ( !IPAddress.TryParse( telnetRouter.RemoteIP, out address ) )
				{
					TraceQueue.Trace( "Invalid remote IP: " + telnetRouter.RemoteIP, TracingLevel.Warning, this );
					return false;
				}
				// The transport is assigned before Startup runs, so a failed Startup still leaves
				// it set for Shutdown to release.
				this.transport = new TelnetSocket( new IPEndPoint( address, telnetRouter.RemotePort ) );
				return this.transport.Startup();
			}
			catch ( Exception ex )
			{
				TraceQueue.Trace( "Exception initializing transport: " + ex.Message, TracingLevel.Warning, this );
				return false;
			}
		}

		/// <summary>
		/// Called to perform actions including unregistering for router events and
		/// initializing communications with the hardware.
		/// </summary>
		public virtual void Shutdown()
		{
			TraceQueue.Trace( "Shutting down router instance.", TracingLevel.Information, this );
			if ( this.transport != null )
			{
				this.transport.Shutdown();
				this.transport = null;
			}
		}
		#endregion

		#region Properties (public) -------------------------------------
		/// <summary>
		/// Gets the current crosspoints.  The index of the array is the output,
		/// and the value of the array is the input feeding that output.
		/// </summary>
		/// <see cref="GetOutput"/>
		public short[] Crosspoints
		{
			// Returns the live array, not a copy, so callers see later changes and writes bypass
			// outputListLock.
			get
			{
				return this.crosspoints;
			}
		}

		public string TransportType
		{
			get
			{
				return this.transportType;
			}
			set
			{
				this.transportType = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of inputs this router has.
		/// </summary>
		public int Inputs
		{
			get
			{
				return this.inputs;
			}
			set
			{
				// Values above 2048 are clamped to 2048 and negatives become 1. Zero is kept as
				// zero, so MinRouterOutputs is not enforced here.
				if ( value > MaxRouterOutputs )
				{
					this.inputs = MaxRouterOutputs;
				}
				else if ( value < 0 )
				{
					this.inputs = 1;
				}
				else
				{
					this.inputs = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of outputs this router has.
		/// </summary>
		public int Outputs
		{
			get
			{
				return this.outputs;
			}
			set
			{
				// Same clamping as Inputs: 3000 becomes 2048, -5 becomes 1, 0 stays 0. GetOutputs
				// and QueryDevice size their loops from this value.
				if ( value > MaxRouterOutputs )
				{
					this.outputs = MaxRouterOutputs;
				}
				else if ( value < 0 )
				{
					this.outputs = 1;
				}
				else
				{
					this.outputs = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the ID of the router that is downstream (feeds) this
		/// router's inputs.
		/// </summary>
		public int DownstreamRouterID
		{
			get
			{
				return this.downstreamRouterID;
			}
			set
			{
				this.downstreamRouterID = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the router.  This is typically used to define
		/// the instance of the hardware in an environment with multiple routers.
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Gets or sets the connector type for the router.  This value is specified
		/// in the RouterDescriptionAttribute.
		/// </summary>
		public InputConnector ConnectorType
		{
			get
			{
				return this.connectorType;
			}
			set
			{
				this.connectorType = value;
			}
		}

		/// <summary>
		/// Gets whether or not this router has the ability to stack.  This is only true
		/// if the router is of type StackingRouter.
		/// </summary>
		public bool Stackable
		{
			get
			{
				// Matched by interface name only, so any interface called IStackingRouter in any
				// namespace counts.
				Type[] typeInterfaces = GetType().GetInterfaces();
				foreach ( Type typeInterface in typeInterfaces )
				{
					if ( typeInterface.Name == "IStackingRouter" )
					{
						return true;
					}
				}
				return false;
			}
		}
		#endregion

		#region Class methods (public) ----------------------------------
		/// <summary>
		/// Runs once before first use of RouterBase, so the driver list is ready before any static
		/// lookup.
		/// </summary>
		static RouterBase()
		{
			loadRouterList();
		}

		/// <summary>
		/// Gets the names of the routers that are supported by Vista.  These are the names
		/// of the derivative of RouterBase.  More routers may be loaded into Vista by placing
		/// dlls named beginning with 'CustomRouter_' in the same directory as Vista.UI.exe.
		/// </summary>
		/// <see cref="GetRouterTypeFromName"/>
		/// <returns>
		/// An array of router names.
		/// </returns>
		public static string[] GetRouterList()
		{
			string[] routers = new string[loadedRouters.Count];

			for ( int i = 0 ; i < loadedRouters.Count ; i++ )
			{
				routers[i] = loadedRouters.Keys[i];
			}
			return routers;
		}

		/// <summary>
		/// Gets the type of a router from the router name.
		/// </summary>
		/// <param name="routerName">The name of the router.</param>
		/// <see cref="GetRouterList"/>
		/// <returns>
		/// A structure that defines the router type.
		/// </returns>
		public static System.Type GetRouterTypeFromName( string routerName )
		{
			// Returns null for unknown names instead of throwing, unlike Create, which indexes
			// directly and relies on its catch.
			if ( loadedRouters.ContainsKey( routerName ) )
			{
				return loadedRouters[routerName];
			}
			return null;
		}

		/// <summary>
		/// Creates a new router with the specified router name. 
		/// </summary>
		/// <param name="RouterName">The name of the router.  This comes from the RouterDescriptionAttribute.Name property.</param>
		/// <returns>
		/// A RouterBase object.
		/// </returns>
		public static RouterBase Create( string RouterName )
		{
			try
			{
				// An unknown name throws KeyNotFoundException, which the catch turns into a traced
				// warning and a null result.
				Type routerType = loadedRouters[RouterName];
				if ( routerType != null )
				{
					System.Reflection.ConstructorInfo ci =
						routerType.GetConstructor( Type.EmptyTypes );
					// Drivers need a public parameterless constructor; a type without one yields
					// null rather than an exception.
					if ( ci != null )
						return (RouterBase)ci.Invoke( new object[] { } );
				}
				return null;
			}
			catch ( Exception ex )
			{
				TraceQueue.Trace( "Exception creating router instance: " + ex.Message, TracingLevel.Warning );
				return null;
			}
		}

		/// <summary>
		/// Refreshes the internal list of loaded routers.  This is used in conjunction
		/// with GetRouterList() to discover the names of the router drivers loaded in Vista.
		/// </summary>
		/// <see cref="GetRouterList"/>
		public static void RefreshRouterList()
		{
			loadRouterList();
		}

		/// <summary>
		/// Loads the router list into memory so that we can determine on the fly
		/// which router types are available.
		/// </summary>
		private static void loadRouterList()
		{
			// The list is only created once and never cleared, so a refresh adds new drivers but
			// keeps entries whose add-in file has since gone.
			if ( loadedRouters == null )
			{
				loadedRouters = new SortedList<string, Type>();
			}

			List<System.Reflection.Assembly> loadedAssemblies = new List<System.Reflection.Assembly>();
			loadedAssemblies.Add( System.Reflection.Assembly.GetExecutingAssembly() );

			System.Reflection.Assembly assembly;
			string exceptionText;

			// Searches the application's base directory, where the executable resides.
			string[] pluginFiles = System.IO.Directory.GetFiles( System.AppDomain.CurrentDomain.BaseDirectory, "CustomRouter_*.dll" );

			foreach ( string file in pluginFiles )
			{
				try
				{
					// A load failure in one add-in is traced and skipped so that other add-ins and
					// built-in drivers still register.
					assembly = System.Reflection.Assembly.LoadFile( file );
					if ( assembly != null )
					{
						loadedAssemblies.Add( assembly );
					}
				}
				catch ( Exception ex )
				{
					exceptionText = string.Format( "Failed to load {0}: {1}", System.IO.Path.GetFileName( file ), ex.Message );
					TraceQueue.Trace( exceptionText, TracingLevel.Error );
				}
			}

			string loadExceptionMessage;
			Type routerdBase = typeof( RouterBase );
			foreach ( System.Reflection.Assembly asm in loadedAssemblies )
			{
				try
				{
					loadExceptionMessage = string.Empty;
					// GetTypes can throw for an assembly whose dependencies fail to load; the
					// outer catch then skips that whole assembly.
					foreach ( Type t in asm.GetTypes() )
					{
						try
						{
							if ( t.IsAbstract || t.IsInterface || !routerdBase.IsAssignableFrom( t ) )
							{
								continue;
							}
							// First name wins: the executing assembly is scanned first, so an
							// add-in type with the same class name as a built-in driver is
							// ignored.
							if ( !loadedRouters.ContainsKey( t.Name ) )
							{
								loadedRouters.Add( t.Name, t );
							}
						}
						catch ( Exception iex )
						{
							TraceQueue.Trace( "Failure in load router type function" + loadExceptionMessage + ": " + iex.Message, TracingLevel.Error );
						}
					}
				}
				catch ( Exception ex )
				{
					exceptionText = string.Format( "{0} occurred while loading types from assembly {1}\r\n\r\n{2}", ex.GetType().Name, asm.FullName, ex.ToString() );
					TraceQueue.Trace( exceptionText, TracingLevel.Error );
				}
			}
		}

		/// <summary>
		/// Gets the valid transport layers for a particular router.  This function is not
		/// particularly useful unless more than one transport layer for a router is actively
		/// supported.
		/// </summary>
		public static string[] GetValidTransports()
		{
			return new string[0];
		}

		#endregion

		#region Events (public) -----------------------------------------
		/// <summary>
		/// Fires whenever a router output change comes in from hardware.  This allows
		/// for differentiation between a software change and a hardware change as
		/// this virtual class does not automaticall raise this event when SetOutput
		/// is called.
		/// </summary>
		public event RouterEventHandler OutputChanged;

		/// <summary>
		/// Fires whenever any software environment tells this router to make a connection.
		/// </summary>
		/// <example>
		/// <![CDATA[
		/// VISTA AAV SetOutput Vista QuadView/Out02 TenCoasttoEsc02
		/// ]]>
		/// </example>
		public event RouterEventHandler RouterSwitch;

		/// <summary>
		/// Communications error event handler.  This is not implemented consistently,
		/// and may not be present in the future.
		/// </summary>
		public event EventHandler CommunicationFailure;
		#endregion

		#region Event handlers (protected) ------------------------------
		/// <summary>
		/// Fires the OutputChanged event handler
		/// </summary>
		/// <param name="Output">Output number</param>
		/// <param name="Input">Input number</param>
		protected void fireOutputChanged( int Output, int Input )
		{
			RouterEventArgs position = new RouterEventArgs();
			position.Input = Input;
			position.Output = Output;

			if ( OutputChanged != null )
			{
				OutputChanged( this, position );
			}
		}

		protected void fireCommunicationFailure()
		{
			if ( CommunicationFailure != null ) CommunicationFailure( this, new EventArgs() );
		}

		/// <summary>
		/// Fires the RouterSwitch event handler
		/// </summary>
		/// <param name="Output">Output number</param>
		/// <param name="Input">Input number</param>
		protected void fireRouterSwitch( int Output, int Input )
		{
			RouterEventArgs position = new RouterEventArgs();
			position.Input = Input;
			position.Output = Output;

			if ( RouterSwitch != null )
			{
				RouterSwitch( this, position );
			}
		}
		#endregion

		#region Router functions (public) -------------------------------
		/// <summary>
		/// Gets the input routed to the specified output.
		/// </summary>
		/// <param name="Output">The output number.</param>
		/// <see cref="GetOutputs"/>
		/// <see cref="Crosspoints"/>
		/// <returns>
		/// The input feeding the specified output or -1 if the output number is invalid.
		/// </returns>
		public virtual int GetOutput( int Output )
		{
			lock ( outputListLock )
			{
				// Out-of-range output numbers return -1 instead of throwing, so callers can treat
				// -1 as both "no input" and "invalid output".
				return Output < 0 || Output >= crosspoints.Length ? -1 : crosspoints[Output];
			}
		}

		/// <summary>
		/// Gets all outputs from this router.
		/// </summary>
		/// <see cref="GetOutput"/>
		/// <see cref="Crosspoints"/>
		/// <returns>
		/// An array of inputs feeding each output for the router.  The index of the array represents the output number.
		/// </returns>
		public virtual int[] GetOutputs()
		{
			// Only the first Outputs entries are copied; crosspoints beyond the configured count
			// are left out.
			int[] outputs = new int[this.outputs];

			lock ( outputListLock )
			{
				for ( int i = 0 ; i < this.outputs ; i++ )
				{
					outputs[i] = crosspoints[i];
				}
			}

			return outputs;
		}

		/// <summary>
		/// Queries the specified output.  This is used to get the current state of the router in
		/// the event of communications loss or just to verify the state in the specified environment.
		/// </summary>
		/// <param name="Output">The output number.</param>
		/// <see cref="QueryDevice"/>
		/// <see cref="OutputChanged"/>
		/// <returns>
		/// True if successful.  At that point, all communications with the device have completed.
		/// </returns>
		public virtual bool QueryOutput( int Output )
		{
			return false;
		}

		/// <summary>
		/// Queries the device to determine the state of all outputs.  This raises OutputChanged events
		/// on each output when it determines that the state has changed.  Unsupported crosspoints raise
		/// a fire with an input of -1.
		/// </summary>
		/// <see cref="QueryOutput"/>
		/// <see cref="OutputChanged"/>
		/// <returns>
		/// True if successful. At that point, all communications with the router have completed.
		/// </returns>
		public virtual bool QueryDevice()
		{
			int successfulQueries = 0;
			bool session = true;
			int crosspoint, oldCrosspoint;

			// Outputs past the configured count are reset to -1 rather than queried, so stale
			// state above the limit is cleared.
			for ( crosspoint = 0 ; crosspoint < MaxRouterOutputs ; crosspoint++ )
			{
				oldCrosspoint = GetOutput( crosspoint );

				if ( crosspoint >= Outputs )
				{
					if ( oldCrosspoint != -1 )
						SetOutput( crosspoint, -1 );
				}
				else
				{
					if ( !QueryOutput( crosspoint ) )
					{
						session = false;
						// The first failed query stops the loop; remaining outputs are neither
						// queried nor cleared.
						break;
					}
					else
					{
						successfulQueries++;
					}
				}
			}

			// With Outputs of 16 and a failure at output 10, successfulQueries is 10, so the
			// method traces "10 of 16" and returns false.
			if ( successfulQueries == Outputs )
			{
				return session;
			}

			string message = string.Format( "Query device failed because only {0} of {1} outputs were queried successfully.", successfulQueries, Outputs );
			TraceQueue.Trace( message, TracingLevel.Warning, this );
			return false;
		}

		/// <summary>
		/// Connects an input to the specified output.
		/// </summary>
		/// <param name="Output">The output number to route.</param>
		/// <param name="Input">The input number.</param>
		public virtual void SetOutput( int Output, int Input )
		{
			int oldInput;
			if ( Output < 0 || Output >= crosspoints.Length )
			{
				return;
			}
			// Outside stacking, setting the input an output already has does nothing and raises no event.
			if ( isStacking || Input != GetOutput( Output ) )
			{
				oldInput = GetOutput( Output );
				// While stacking, only stackList changes; crosspoints still hold the old input
				// until SendStack, so the check below sees no change and no RouterSwitch fires
				// yet.
				if ( isStacking )
				{
					this.stackList[Output] = (short)Input;
				}
				else
				{
					lock ( outputListLock )
					{
						crosspoints[Output] = (short)Input;
					}
				}
				if ( oldInput != GetOutput( Output ) )
				{
					fireRouterSwitch( Output, Input );
				}
			}
		}

		/// <summary>
		/// Begin the stacking process.  This is typically used in stackable routers to
		/// allow for multiple queries in a single hardware communications cycle.
		/// </summary>
		/// <see cref="SendStack"/>
		/// <see cref="Stackable"/>
		public virtual void StartStacking()
		{
			// Non-stacking routers ignore this call, so isStacking stays false and SetOutput
			// applies changes at once.
			if ( Stackable )
			{
				for ( int i = 0 ; i < MaxRouterOutputs ; i++ )
				{
					this.stackList[i] = -1;
				}
				cmdStack = new StringBuilder();
				isStacking = true;
			}
		}

		/// <summary>
		/// Completes the stacking process and sends the stack to the router.
		/// </summary>
		/// <see cref="StartStacking"/>
		/// <see cref="Stackable"/>
		/// <see cref="OutputChanged"/>
		public virtual void SendStack()
		{
			int oldInput;
			int newInput;
			// clean up crosspoints based on stack
			for ( int i = 0 ; i < MaxRouterOutputs ; i++ )
			{
				// Outputs never touched during the stack keep -1 and are skipped, so their
				// crosspoints are left as they were.
				if ( this.stackList[i] != -1 )
				{
					newInput = this.stackList[i];

					lock ( outputListLock )
					{
						oldInput = crosspoints[i];
						crosspoints[i] = this.stackList[i];
					}

					// OutputChanged fires only for outputs whose input actually differs after the
					// batch.
					if ( oldInput != newInput )
					{
						fireOutputChanged( i, newInput );
					}
				}
			}
			// Clearing cmdStack and the stacking flag ends the batch; SetOutput goes back to
			// direct updates.
			this.cmdStack = null;
			isStacking = false;
		}
		#endregion

		#region Internal methods (protected) ----------------------------
		protected byte[] GetByteArray( string Data )
		{
			byte[] bytes = new byte[Data.Length];
			for ( int i = 0 ; i < Data.Length ; i++ )
			{
				// Each char is truncated to its low byte, so only characters up to U+00FF survive;
				// anything higher loses its upper bits.
				bytes[i] = (byte)Data[i];
			}
			return bytes;
		}

		protected string GetString( byte[] rxData )
		{
			return GetString( rxData, true );
		}

		protected string GetString( byte[] rxData, bool breakOnNullChar )
		{
			if ( rxData == null )
			{
				return string.Empty;
			}

			StringBuilder sb = new StringBuilder();
			char c;
			foreach ( byte b in rxData )
			{
				c = (char)b;
				// A zero byte ends the text by default, which trims the unused tail of a
				// fixed-size receive buffer.
				if ( c == 0 )
				{
					if ( breakOnNullChar )
					{
						break;
					}
					continue;
				}
				sb.Append( c );
			}
			return sb.ToString();
		}

		protected bool isNumeric( string Value )
		{
			if ( Value == null )
			{
				return false;
			}
			foreach ( char c in Value )
			{
				// An empty string returns true. char.IsNumber also accepts non-ASCII digits and
				// numeric symbols, which Int32.Parse may reject.
				if ( !char.IsNumber( c ) ) return false;
			}
			return true;
		}

		private InactivityTimerMode inactivityTimeoutMode = InactivityTimerMode.RaiseOnTimeElapsedSinceLastMessage;

		protected InactivityTimerMode InactivityTimeoutMode
		{
			get { return inactivityTimeoutMode; }
			set { inactivityTimeoutMode = value; }
		}

		private TimeSpan inactivityTimeout = TimeSpan.Zero;

		protected TimeSpan InactivityTimeout
		{
			get { return inactivityTimeout; }
			set
			{
				if ( inactivityTimeout != value )
				{
					inactivityTimeout = value;
					// Zero disables the watchdog: the timer is stopped and released. Any other
					// value starts a one-second poll if none is running.
					if ( inactivityTimeout == TimeSpan.Zero )
					{
						if ( inactivityTimer != null )
						{
							inactivityTimer.Change( Timeout.Infinite, Timeout.Infinite );
							inactivityTimer.Dispose();
							inactivityTimer = null;
						}
					}
					else
					{
						if ( inactivityTimer == null )
						{
							inactivityTimer = new Timer( inactivityTimer_Elapsed, null, 1000, 1000 );
						}
					}
				}
			}
		}

		protected DateTime lastConnectionActivity = DateTime.Now;
		private Timer inactivityTimer;

		private void inactivityTimer_Elapsed( object state )
		{
			if ( inactivityTimeout == TimeSpan.Zero )
			{
				return;
			}
			TelnetSocket ts = transport as TelnetSocket;
			// A disconnected telnet link does not count as idle, so no timeout fires until it
			// reconnects.
			if ( ts != null && !ts.Connected )
			{
				return;
			}
			DateTime nextTime = lastConnectionActivity.Add( inactivityTimeout );
			if ( DateTime.Now > nextTime )
			{
				// The timer is paused while the handler runs so a slow OnInactivityTimeout does
				// not overlap with the next tick; the activity stamp is reset before the poll
				// resumes.
				inactivityTimer.Change( Timeout.Infinite, Timeout.Infinite );
				OnInactivityTimeout();
				this.lastConnectionActivity = DateTime.Now;
				inactivityTimer.Change( 1000, 1000 );
			}
		}

		protected virtual void OnInactivityTimeout()
		{
		}

		/// <summary>
		/// Called to send and receive data through the transport.
		/// </summary>
		/// <param name="TxData">The data to transmit.</param>
		/// <param name="RxTermType">The receive termination type.</param>
		/// <param name="RxTermVal">The receive termination value.</param>
		/// <param name="RxTimeout">The amount of time to wait (ms).</param>
		/// <param name="RxData">The data received.</param>
		/// <see cref="Transmit"/>
		/// <returns>True if successful.</returns>
		protected virtual bool Retrieve( byte[] TxData, TerminationType RxTermType, int RxTermVal, int RxTimeout, ref byte[] RxData )
		{
			// A virtual router reports success without touching RxData, so callers must not expect
			// a reply.
			if ( isVirtual ) return true;

			bool result = false;

			if ( this.transport != null )
			{
				// Holding the transport's SyncRoot keeps a request and its reply together when
				// several threads share one link; the post-command delay also runs under the lock
				// so the next command waits for it.
				lock ( this.transport.SyncRoot )
				{
					result = this.transport.Retrieve( TxData, RxData, RxTermType, RxTermVal, RxTimeout );
					// The activity stamp updates whether or not the exchange succeeded, so
					// failures still reset the inactivity timer.
					lastConnectionActivity = DateTime.Now;
					if ( msDelayAfterCommand != 0 )
					{
						Thread.Sleep( msDelayAfterCommand );
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Called to transmit data through the transport.
		/// </summary>
		/// <param name="TxData">The data to transmit.</param>
		/// <see cref="Retrieve"/>
		/// <returns>True if successful.</returns>
		protected virtual bool Transmit( byte[] TxData )
		{
			if ( isVirtual )
				return true;
			bool result = false;
			if ( this.transport != null )
			{
				lock ( this.transport.SyncRoot )
				{
					result = this.transport.Transmit( TxData );
					lastConnectionActivity = DateTime.Now;
					if ( msDelayAfterCommand != 0 )
					{
						Thread.Sleep( msDelayAfterCommand );
					}
				}
			}
			return result;
		}
		#endregion
	}
}
