/*
 * Network variant of MatrixSwitch that talks over a telnet socket to a fixed endpoint: RemoteIP
 * and RemotePort ignore their setters, so initializeTransport always builds the same IPEndPoint
 * and returns whether TelnetSocket.Startup succeeded.
 */
using System;
using System.Net;
using Vista.Diagnostics;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
	/// <summary>
	/// Description of MatrixSwitch_IP.
	/// </summary> 
	public class MatrixSwitch_IP : MatrixSwitch, ITelnetRouter, IPRouter
	{
		public MatrixSwitch_IP()
		{
			msDelayAfterCommand = 25;
		}

		protected override bool initializeTransport()
		{
			try
			{
				IPAddress ip;

				// A RemoteIP that fails to parse ends setup with a warning and false instead of an
				// exception.
				if(!IPAddress.TryParse(RemoteIP, out ip))
				{
					TraceQueue.Trace("Invalid remote IP: " + RemoteIP, 
					                 TracingLevel.Warning, this);
					return false;
				}

				// The socket is stored in the shared transport field before Startup runs, so it
				// stays assigned even when Startup returns false.
				transport = new TelnetSocket(new IPEndPoint(ip, RemotePort));
				return transport.Startup();
			}
			catch(Exception ex)
			{
				TraceQueue.Trace("Exception initializing transport: " + ex.Message, 
				                 TracingLevel.Warning, this);
				return false;
			}
		}

		#region ITelnetRouter Members
		public bool UsernamePasswordRequired { get { return false; } }
		#endregion

		#region IPRouter Members
		public string RemoteIP 
		{
			get { return "192.168.2.60"; }
			set { }
		}

		public int RemotePort 
		{
			get { return 40; }
			set { }
		}

		public bool RemoteIPUserDefinable { get { return false; } }
		public bool RemotePortUserDefinable { get { return false; } }
		#endregion

		#region ITelnetRouter Members
		public string Username { get { return string.Empty; } set { } }
		public string Password { get { return string.Empty; } set { } }
		#endregion
	}
}
