namespace Vista.Peripherals.Routers
{
    using System;

	using Vista.Diagnostics;
	using Vista.Peripherals.Transports;

	using System.Net;


	/// <summary>
    /// A Lightware Omega Matrix connnected to a telnet connection over an IP network
    /// </summary>
	public class Lightware_IP : Lightware, ITelnetRouter, IPRouter
	{
		private string remoteIP = "";
		/// <summary>
		/// The remote port setter ignores writes, so this default is always used.
		/// </summary>
		private int remotePort = 10001;

		/// <summary>
		/// Create an instance of the LightwareIP class.
		/// </summary>
		public Lightware_IP()
		{
			// These timing values apply to the telnet link and differ from the Lightware base
			// settings.
			RxTimeout = 400;
			msDelayAfterCommand = 50;
		}

		/// <summary>
		/// Create and start the telnet transport to the router.
		/// </summary>
		protected override bool initializeTransport()
		{
			// Reads the settings through the ITelnetRouter interface so any explicit
			// implementations are respected.
			ITelnetRouter transportInfo = this;

			try
			{
				IPAddress remoteAddress;
			
				// Only a literal IP address is accepted; host names fail to parse and return false
				// without creating a transport.
				if (!IPAddress.TryParse(transportInfo.RemoteIP, out remoteAddress))
				{
					TraceQueue.Trace("Invalid remote IP: " + transportInfo.RemoteIP, TracingLevel.Warning, this);
					return false;
				}

				// Create a TelnetSocket Object transport
				transport = new TelnetSocket(new IPEndPoint(remoteAddress, transportInfo.RemotePort));
				((TelnetSocket) transport).DelayAfterInitialize = 100;
				// Returns the socket's startup result, and any exception is logged and turned into
				// false.
				return transport.Startup();
			}
			catch (Exception e)
			{
				TraceQueue.Trace("Exception initializing transport: " + e.Message, TracingLevel.Warning, this);
				return false;
			}
		}

		#region ITelnetRouter Members

		/// <summary>
		/// Get the username/password configuration
		/// </summary>
		public bool UsernamePasswordRequired { get { return false; } }

		/// <summary>
		/// Get or set in usernmae
		/// </summary>
		public string Username { get { return string.Empty; } set {} }

		/// <summary>
		/// Get or set the password
		/// </summary>
		public string Password { get { return string.Empty; } set {} }

		/// <summary>
		/// Get or set the remote IP address
		/// </summary>
		public string RemoteIP { get { return remoteIP; } set { remoteIP = value; } }

		/// <summary>
		/// Get or set the remote port
		/// </summary>
		public int RemotePort { get { return remotePort; } set {} }

		/// <summary>
		/// Can remote IP address be user defined?
		/// </summary>
		public bool RemoteIPUserDefinable { get { return true; } }

		/// <summary>
		/// Can remote port be user defined?
		/// </summary>
		public bool RemotePortUserDefinable { get { return false; } }

		#endregion
	}
}
