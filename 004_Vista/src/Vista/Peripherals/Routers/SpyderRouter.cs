using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

using Vista.Diagnostics;
using Vista.SystemManager.Net;

namespace Vista.Peripherals.Routers
{
	/// <summary>
	/// Concrete class for Spyder Porte and Porte2 routers.
	/// </summary>
	public class SpyderRouter : RouterBase, IPRouter
	{
		#region Member Variables
		const int remotePort = 11116;

		ClientUdpInterface udp;
		/// <summary>
		/// Stays -1 until set. RemotePort returns this same value.
		/// </summary>
		int port = -1;
		string ipAddress = string.Empty;
		#endregion

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="SpyderRouter"/> class.
		/// </summary>
		public SpyderRouter()
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets or sets the port address on the Spyder.
		/// </summary>
		/// <value>The port address of the device on the spyder.</value>
		public int Port
		{
			get { return port; }
			set { port = value; }
		}
		#endregion

		#region RouterBase Implementation
		/// <summary>
		/// Initializes the transport for use in the router.
		/// </summary>
		/// <returns>True if the hardware was initialized successfully.</returns>
		protected override bool initializeTransport()
		{
			try
			{
				// An empty or unparsable RemoteIP returns false without creating a UDP interface.
				if (IPAddress.TryParse(ipAddress, out IPAddress ip))
				{
					udp = new ClientUdpInterface();
					udp.Startup(ip);
					return true;
				}
				TraceQueue.Trace("Supplied Spyder router IP address is not valid: " + ipAddress, TracingLevel.Warning, this);
				return false;
			}
			catch (Exception ex)
			{
				// Drops a half-started interface so the next initialization begins fresh.
				if (udp != null)
				{
					udp.Shutdown();
					udp = null;
				}
				TraceQueue.Trace("Exception starting SpyderRouter: " + ex.Message, TracingLevel.Error, this);
				return false;
			}
		}

		/// <summary>
		/// Shuts the router down if it is currently initialized.
		/// </summary>
		public override void Shutdown()
		{
			// Base shutdown runs before the UDP interface is closed.
			base.Shutdown();
			if (udp != null)
			{
				udp.Shutdown();
				udp = null;
			}
		}

		/// <summary>
		/// Sets the specified output to the given value.
		/// </summary>
		/// <param name="output">The output address to set.</param>
		/// <param name="input">The value to set the output to.</param>
		/// <remarks>Fires the OutputChanged event if the value was changed.</remarks>
		public override void SetOutput(int output, int input)
		{
			// Read before base.SetOutput so a change to the cached value can be detected below.
			int currentInput = GetOutput(output);

			base.SetOutput(output, input);

			bool success = false;
			// The cache was already updated above, even when there is no connection or the send
			// fails.
			if (udp != null && udp.Connected)
				success = udp.RouterCrosspointRecall(Port, output, input);

			// OutputChanged reflects the cache, so it fires before any communication failure is
			// reported.
			if (currentInput != GetOutput(output))
				fireOutputChanged(output, input);

			if (!success)
				fireCommunicationFailure();
		}

		/// <summary>
		/// Queries the device to update this driver's cached values.
		/// </summary>
		/// <returns>True if the query succeeded.</returns>
		public override bool QueryDevice()
		{
			try
			{
				SortedList<int, int> route = new SortedList<int, int>();
				// If udp was never created, this throws and the catch returns false.
				if (udp.RouterCrosspointQuery(Port, route))
				{
					// Keys are visited in ascending order because route is a SortedList.
					int count = route.Count;
					for (int i = 0; i < count; i++)
					{
						int key = route.Keys[i];
						int value = route[key];
						int prevValue = GetOutput(key);
						// Calls the base version, so this override's send to the device is not
						// repeated for queried values.
						base.SetOutput(key, value);				// set the output value
						if (prevValue != value)
							fireOutputChanged(key, value);		// it changed, tell people
					}
					return true;
				}
				TraceQueue.Trace("Failed to query SpyderRouter for output status.", TracingLevel.Warning, this);
				return false;
			}
			catch (Exception ex)
			{
				TraceQueue.Trace("Exception processing QueryDevice: " + ex.Message, TracingLevel.Error, this);
				return false;
			}
		}

		/// <summary>
		/// Queries the specified output.
		/// </summary>
		/// <param name="Output">The output to query.</param>
		/// <remarks>Fires the OutputChanged event if the value was changed.</remarks>
		public override bool QueryOutput(int Output)
		{
			try
			{
				if (udp.RouterCrosspointQuery(Port, Output, out int route))
				{
					int prevValue = GetOutput(Output);
					base.SetOutput(Output, route);
					if (prevValue != GetOutput(Output))
						fireOutputChanged(Output, route);
					return true;						// query successful
				}
				TraceQueue.Trace("Failed to query output", TracingLevel.Warning, this);

			}
			catch (Exception ex)
			{
				TraceQueue.Trace("Exception in QueryOutput: " + ex.Message, TracingLevel.Error, this);
			}
			return false;		// query failed
		}
		#endregion

		#region IPRouter Members
		// Please see documentation provided in IPRouter.
		public string RemoteIP
		{
			get 
			{
				return ipAddress;
			}
			set
			{
				ipAddress = value;
			}
		}

		/// <summary>
		/// Gets or sets the port number.
		/// </summary>
		/// <value>The port number.</value>
		/// <remarks>Note: implementation is empty and port number is unavailable.</remarks>
		public int RemotePort
		{
			get
			{
				return port;
			}
			// Writes are ignored. RemotePortUserDefinable reports false.
			set
			{  }
		}

		/// <summary>
		/// Gets if the remote IP address can be set by the user.
		/// </summary>
		public bool RemoteIPUserDefinable
		{
			get { return true; }
		}

		/// <summary>
		/// Gets if the remote port can be set by the user.
		/// </summary>
		public bool RemotePortUserDefinable
		{
			get { return false; }
		}
		#endregion
	}
}
