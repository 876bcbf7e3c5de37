using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections;

using FenvoRix;
using Vista.SystemManager;
using Vista.Controller;
using Vista.Diagnostics;

namespace Vista.Controller.Net
	{

	/// <summary>
	/// UDP server that receives status packets from attached consoles and sends refresh and config packets back.
	/// </summary>
	public class ConsoleServer
		{

		public const int RX_PORT = 9990;
		public const int TX_PORT = 9991;

		protected UdpClient rxClient;
		protected UdpClient txClient;
		protected bool running;
		/// <summary>
		/// Auto-reset: several Set calls before the transmit thread wakes lead to a single refresh
		/// pass.
		/// </summary>
		private AutoResetEvent refreshEvent = new AutoResetEvent(false);
		public SortedList Consoles = new SortedList();
		private Thread txThread = null;
		public bool Verbose = false;
		SystemMgr sys;

		// Event Handler that clients can use to monitor each received UDP Status Packet
		public event RxStatus RxStatusEvent;

		// If set to true, it will send a real data cue refresh packet on every new console status packet.
		// during playback, this makes the console values keep up better.
		public bool TxOnRx = false;

		// Tells us when Console objects have been created, 
		// or when the LoadPanelLayout() methods are called on any enclosed
		// Console objects.
		public event DataObjectChangeHandler DataChanged;
		protected void OnDataChanged(DataTypes changeTypes)
			{
			OnDataChanged(new DataObjectChangedEventArgs(changeTypes));
			}

		protected void OnDataChanged(DataObjectChangedEventArgs e)
			{
			if (this.DataChanged != null)
				DataChanged(this, e);
			}

		private Hashtable uiCmdSkips = new Hashtable();
		string localIP = string.Empty;

		/// <summary>
		/// Constructor
		/// </summary>
		public ConsoleServer()
			{
			TraceQueue.Trace("Constructing ",TracingLevel.Information, this);

			//determine our local ip address, preferring a 172.* address
			string[] allIPs = Vista.Net.Utilities.GetLocalIPAddressList();
			foreach (string ip in allIPs) 
				{
				if (ip.StartsWith("172"))
					{
					localIP = ip;
					break;
					}
				}
			// this is a stop gap solution.  If we don't find a 172.* address, we default to the first one we do have
			if (localIP == string.Empty)
				localIP = Vista.Net.Utilities.GetFirstLocalIPAddress();
			}

		/// <summary>
		/// Starts the server's socket and thread
		/// </summary>
		public virtual bool Startup(SystemMgr sys)
			{
			this.sys = sys;
			// Closes any earlier sockets and thread first, so a repeated Startup does not find the
			// ports already bound.
			Shutdown();
			try
				{
				running = true;

				IPAddress ipa;
			
				// Binds to the first local address, or to all interfaces if there is none or it
				// does not parse.
				string myIPAddr = Vista.Net.Utilities.GetFirstLocalIPAddress();
				if (string.IsNullOrEmpty(myIPAddr))
					ipa = IPAddress.Any;
				else if (!IPAddress.TryParse(Vista.Net.Utilities.GetFirstLocalIPAddress(), out ipa))
					ipa = IPAddress.Any;

				rxClient = new UdpClient(new IPEndPoint(ipa, RX_PORT));
				beginReceive();

				txClient = new UdpClient(new IPEndPoint(ipa, TX_PORT));

				txThread = new Thread(new ThreadStart(txEntry));
				txThread.Name = "Console UDP Server Transmit Thread";
				txThread.IsBackground = true;
				txThread.Start();

				// Only refresh the console on every status packet if we are 
				// hosted from an actual system, and not remote UI.
				if (sys != null)
					TxOnRx = true;

				TraceQueue.Trace("Started Console UDP RX Thread and Socket", TracingLevel.Information, this);

				return true;
				}
			catch (Exception ex)
				{
				TraceQueue.Trace("Exception starting console server: " + ex.Message, TracingLevel.Warning, this);
				Shutdown();
				return false;
				}
			}

		public UdpClient TxClient
			{
			get{return txClient;}
			set{txClient = value;}
			}


		/// <summary>
		/// Shuts the UDP socket down
		/// </summary>
		public void Shutdown()
			{
			running = false;

			if (rxClient != null)
				{
				TraceQueue.Trace("Shutting down Console RX Socket", TracingLevel.Information, this);
				rxClient.Close();
				rxClient = null;
				}

			// Subscribers are dropped here and must subscribe again after the next Startup.
			RxStatusEvent = null;

			if (txThread != null)
				{
				TraceQueue.Trace("Shutting down Console TX Thread", TracingLevel.Information, this);
				// Wakes the transmit thread out of WaitOne so it sees running false; the join
				// waits at most ten seconds.
				if (refreshEvent != null)
					refreshEvent.Set();
				txThread.Join(10000); // ten seconds
				txThread = null;
				}
			if (txClient != null)
				{
				TraceQueue.Trace("Shutting down Console TX Socket", TracingLevel.Information, this);
				txClient.Close();
				txClient = null;
				}

			if (Consoles != null)
				{
				// Each console is unhooked from DataChanged and shut down before removal.
				while (Consoles.Count > 0)
					{
					Console con = Consoles.GetByIndex(0) as Console;
					if (con != null)
						{
						con.DataChanged -= con_DataChanged;
						con.Shutdown();
						}
					Consoles.RemoveAt(0);
					}


				}
			}
		private void con_DataChanged(object sender, DataObjectChangedEventArgs changeTypes)
			{
			OnDataChanged(changeTypes);
			}

		/// <summary>
		/// Starts the asynchronous receive next datagram operation
		/// </summary>
		protected void beginReceive()
			{
			if (!running || rxClient == null)
				return;

			rxClient.BeginReceive(onReceive, null);
			}

		/// <summary>
		/// Asynchronous packet complete handler
		/// </summary>
		protected void onReceive(IAsyncResult ar)
			{
			// Once running is false or the socket is gone, the receive loop stops and is not
			// re-armed.
			if (!running || rxClient == null)
				return;

			try
				{
				IPEndPoint fromAddr = new IPEndPoint(IPAddress.Any, 0);
				byte[] data = rxClient.EndReceive(ar, ref fromAddr);

				if (data != null && data.Length > 0)
					{
					// Only datagrams whose first byte is 195 (0xC3, the type fakeStatusPacket
					// writes) are handled; anything else is dropped without a trace.
					if (data[0] == 195)
						processStatusPacket(fromAddr, data);
					}
				}
			catch (Exception ex)
				{
				TraceQueue.Trace("Exception processing RX Thread " + ex.Message, TracingLevel.Error, this);
				}
			finally
				{
				// Re-arms the receive even after an exception, so one bad packet does not stop
				// reception.
				beginReceive();
				}
			}

		/// <summary>
		/// Forces the console display update
		/// </summary>
		public void Refresh()
			{
			refreshEvent.Set();
			}

		public void RefreshOne(Console con)
			{
			// Sends on the caller's thread, not the transmit thread, and needs the TX socket from
			// Startup.
			sendRefreshPacket(con, con.LastUDPRevision);
			}

		/// <summary>
		/// Generates a packet response just like a console.
		/// </summary>
		public void Diag_FakeStatus()
			{
			fakeStatusPacket();
			}

		private void fakeStatusPacket()
			{
			IPStatusPacket stat = new IPStatusPacket();
			stat.PktType = 0xC3;
			stat.UICmdCount = 1;

			stat.SetUICmd(0, 0, 0, 1);
			// The fake packet is sent to this server's own RX port at the chosen local address.
			IPEndPoint local = new IPEndPoint(IPAddress.Parse(localIP), RX_PORT);

			this.rxClient.Send(stat.Data, stat.Data.Length, local);
			}

		/// <summary>
		/// Sends a refresh packet to each attached and recently seen console
		/// </summary>
		private void txEntry()
			{
			while (running)
				{
				refreshEvent.WaitOne();
				try
					{
					for (int i = 0; i < this.Consoles.Count; i++)
						{
						Console con = (Console)Consoles.GetByIndex(i);
						// Only consoles heard from within the last 3 seconds get a refresh.
						TimeSpan span = new TimeSpan((DateTime.Now.Ticks - con.LastStatus.Ticks));
						if (span.TotalSeconds < 3) // three seconds!
							sendRefreshPacket(con, con.LastUDPRevision);
						}
					}
				catch (Exception ex)
					{
					TraceQueue.Trace("Exception in Console Server Refresh: " + ex.Message, TracingLevel.Error, this);
					}
				}
			}

		/// <summary>
		/// Processes a validated console status packet from an attached Console
		/// </summary>
		private void processStatusPacket(IPEndPoint remote, byte[] data)
			{
			try
				{
				string ipAddr = remote.Address.ToString();

				// Status packets must be exactly 0x21a (538) bytes.
				if (data.Length != 0x21a)
					{
					TraceQueue.Trace(String.Format("Status Packet Error: WRONG SIZE (expected {0}) (received {1}", 0x21a, data.Length), TracingLevel.Error, this);
					return;
					}

				Console con = null;
				if (!this.Consoles.ContainsKey(ipAddr))
					if (!addConsoleListing(ipAddr))
						return;

				con = this.Consoles[ipAddr] as Console;

				IPStatusPacket status = new IPStatusPacket(data);

				bool forceRefresh = false;
				// If a console comes back up from a failure, we have to force a refresh
				//previous console versions didn't increment the revision, so we have to catch
				//that here.
				if ((status.Revision != 0 && status.UICmdCount == 0) || 
					(status.Revision == 0 && status.UICmdCount > 0))
					{
					TraceQueue.Trace(
						String.Format("Revision {0}, UICmdCount {1} from {2}",
						status.Revision, status.UICmdCount, ipAddr), TracingLevel.Warning, this);
					forceRefresh = true;
					}
				
				// If the console has restarted, reset our count of commands
				if (status.Revision == 0 || status.Revision == 1)
					uiCmdSkips[ipAddr] = 0;

				IPPortStatus ps = new IPPortStatus(data, 20);
				if (ps.Status == PortStatus.Mod_EncAnalogD)
					{
					bool jog = false;
					// Axis values from 0x7b to 0x85 (123 to 133) snap to centre 0x80 (128).
					// JoyAction runs only if at least one axis lies outside that band.
					if (ps.JoyX > 0x85 || ps.JoyX < 0x7b)
						jog = true;
					else
						ps.JoyX = 0x80;
					if (ps.JoyY > 0x85 || ps.JoyY < 0x7b)
						jog = true;
					else
						ps.JoyY = 0x80;
					if (ps.JoyZ > 0x85 || ps.JoyZ < 0x7b)
						jog = true;
					else
						ps.JoyZ = 0x80;

					if (jog)
						con.JoyAction(ps.JoyX, ps.JoyY, ps.JoyZ);
					}

				if (status.Revision != con.LastUDPRevision)
					{
					if (status.UICmdCount > 0)
						{
						// Commands below index firstCmd were handled from an earlier revision of
						// this console's list. After a revision carrying 3 commands, a new
						// revision carrying 5 runs only indices 3 and 4.
						int firstCmd = uiCmdSkips.ContainsKey(ipAddr) ? (int)uiCmdSkips[ipAddr] : 0;
						int cmdCount = status.UICmdCount;
						for (int i = 0; i < firstCmd; i++)
							{
							UICueCmd cmd = status.GetUICmd(i);
							string txt = String.Format("Skipping {0} Port: {1} Control: {2} Action: {3}", ipAddr, cmd.PortID, cmd.ControlID, cmd.ControlValue);
							TraceQueue.Trace(txt,TracingLevel.Information, this);
							}
						
						for (int i = firstCmd; i < cmdCount; i++)
							{
							UICueCmd cmd = status.GetUICmd(i);
							string txt = String.Format("UICmd from {0} Port: {1} Control: {2} Action: {3}", ipAddr, cmd.PortID, cmd.ControlID, cmd.ControlValue);
							TraceQueue.Trace(txt, TracingLevel.Information, this);
							try 
								{
								// On port 20 only controls 0xE0 to 0xE3 are acted on; other port
								// 20 controls are logged but ignored.
								if (cmd.PortID == 20)
									{
									if (cmd.ControlID >= 0xE0 && cmd.ControlID <=0xE3) // a rotary controller
										{
										con.RotaryAction(cmd.PortID, cmd.ControlID, cmd.ControlValue);
										}
									} 
								else
									{
									bool on = cmd.ControlValue == 1;
									// Button actions are applied only when hosted with a
									// SystemMgr.
									if(sys != null)
										con.ButtonAction(cmd.PortID, cmd.ControlID, on);
									}
								}
							catch
								{
								TraceQueue.Trace("Exception : " + txt, TracingLevel.Error, this);
								}
							}
						forceRefresh = true;
						}
					

					uiCmdSkips[ipAddr] = status.UICmdCount;
					con.LastUDPRevision = status.Revision;
					}

				con.LastStatus = DateTime.Now;
				con.StatusPacketCount++;
				// This only signals the transmit thread; the refresh itself is sent from txEntry.
				if (TxOnRx || forceRefresh)
					refreshEvent.Set();
				if (RxStatusEvent != null)
					RxStatusEvent(ipAddr);
				}
			catch
				{
				TraceQueue.Trace("Exception Processing Status Packet", TracingLevel.Error, this);
				}
			}
		protected virtual void sendRefreshPacket(Console con, int revision)
			{
			if (con == null)
				return;

			if (con.IPAddress == null || con.IPAddress == string.Empty)
				con.IPAddress = "172.16.1.19";

			IPEndPoint iep = new IPEndPoint(
				IPAddress.Parse(con.IPAddress), // destination
				TX_PORT); // port number
			// The revision is recorded on the console before any packet is sent.
			con.LastUDPRevision = revision;
			IPRefreshPacket refresh = new IPRefreshPacket();
			// The revision is cut to one byte, so 300 goes out as 44.
			refresh.Revision = (byte)revision;
			refresh.Type = IPPacketType.Refresh;

			int i = 0;
			while (i < con.Segments.Count)
				{
				// Segments go out up to 8 per packet, e.g. 20 segments send 3 packets of 8, 8 and
				// 4, 5 ms apart.
				for (int j = 0; j < 8; j++)
					if (i < con.Segments.Count)
						{
						Modules.Segment seg = con.Segments.GetByIndex(i++) as Modules.Segment;
						refresh.AddPortRefresh(seg, j);
						}
				txClient.Send(refresh.Data, refresh.Data.Length, iep);

				Thread.Sleep(5);
				}

			}

		private void sendRefreshPacket(string ipAddress, int revision)
			{
			Console con = null;
			if (Consoles.ContainsKey(ipAddress))
				con = (Console) Consoles[ipAddress];
			else
				{
				addConsoleListing(ipAddress);
				con = (Console) Consoles[ipAddress];
				}

			if (ipAddress == null || ipAddress == string.Empty)
				ipAddress = "172.16.1.19";

			sendRefreshPacket(con, revision);
			}


		protected virtual bool addConsoleListing(string ipAddress)
            {
			Vista.Diagnostics.TraceQueue.Trace("Creating Console Listing for IPAddress " + ipAddress, Vista.Diagnostics.TracingLevel.Information, this);
			Console con = new Console();
			// Without a SystemMgr the console is listed but not started and has no panel layout.
			if (sys != null)
				{
				con.Startup(sys);
				con.DataChanged += new DataObjectChangeHandler(con_DataChanged);
				con.LoadPanelLayout(0);
				}
			con.IPAddress = ipAddress;
			// SortedList.Add throws on a duplicate key, so callers check ContainsKey first.
			Consoles.Add(ipAddress, con);
			return true;
            }

		public void SendConfigPacket(string ipAddress)
			{
			Console con = null;
			// Consoles not yet listed receive no config packet.
			if (Consoles.ContainsKey(ipAddress))
				{
				con = (Console) Consoles[ipAddress];
				if (con != null)
					{
					IPConfigPacket icp = new IPConfigPacket();

					icp.Type = IPPacketType.Config;
					icp.BlinkRate = 0x05;
					icp.DimLevel = 40;
					icp.HWVersion = 0;
					icp.ModuleType = 300;
					icp.SerialNum = 1;
					icp.LCDBackLight = 24;
					icp.LCDContrast = 64;
					icp.JoyXZeroWindow =
						icp.JoyYZeroWindow =
						icp.JoyZZeroWindow =
						icp.TBarRailWindow = 4;

					int i;
					// Slots 0 to 7 are configured as Mod_2x8D boards and slots 8 to 31 as
					// disabled.
					for (i = 0; i < 8; i++)
						icp.SetBoardType(i, PortStatus.Mod_2x8D);
					icp.SetBoardType(8, PortStatus.Disabled);
					icp.SetBoardType(9, PortStatus.Disabled);
					for (i = 10; i < 32; i++)
						icp.SetBoardType(i, PortStatus.Disabled);

					ColorPalette pel = new ColorPalette(true);
					for (i = 0; i < pel.Colors.Count; i++)
						icp.SetPaletteColor(i, pel.Colors[i]);

					IPEndPoint iep = new IPEndPoint(
						IPAddress.Parse(ipAddress), // destination
						TX_PORT); // port number

					txClient.Send(icp.Data, icp.Data.Length, iep);
					}
				}
			}

		}
	}
