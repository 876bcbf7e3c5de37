/*
 * Tracks servers on the local network by listening for UDP multicast packets and keeping them in
 * two sorted lists keyed by sender address: one for packets whose frame ID is zero and one for the
 * rest. Startup opens the socket and starts a background thread. The asynchronous receive callback
 * decodes each packet's event type and either records a ping or parses drawing data, while the
 * thread drops any entry not heard from within the timeout. Both paths share the lists under
 * listLock and raise ServerListChanged followed by ConnectionMade or ConnectionLost when entries
 * appear or expire. Shutdown stops the thread and closes the socket.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Vista.Net;
using FenvoRix;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using Vista.Diagnostics;

namespace Vista.SystemManager.Net
{
    /// <summary>
    /// Owns one socket, one timer thread and the shared lists. Startup shuts down any previous run
    /// first, so only one receive loop and one timer thread exist per instance.
    /// </summary>
    public class ServerListManager
    {
        /// <summary>
        /// Seconds an entry may go without a ping before the timer thread removes it.
        /// ReceiveCallback also compares the received length against it, so a packet of 10 bytes or
        /// fewer is dropped before its event type is read.
        /// </summary>
        public const int UDP_PING_TIMEOUT = 10;

        public event EventHandler ServerListChanged;
        public event DrawingDataBroadcastHandler DrawingDataReceived;
        /// <summary>
        /// ConnectionMade carries the entries OnPing just added, and ConnectionLost carries the
        /// entries OnTimer just expired. Each is raised right after ServerListChanged.
        /// </summary>
        public event ConnectionHandler ConnectionLost;
        public event ConnectionHandler ConnectionMade;

        /// <summary>
        /// Checked at the top of each timer loop and again right after each wait, so a Shutdown
        /// that signals timerResetEvent ends the loop without a further scan.
        /// </summary>
        private bool serverTimerEnabled;
        private Thread serverTimerThread;
        private Socket socket;
        /// <summary>
        /// Passed by reference to every BeginReceiveFrom; ReceiveCallback takes the real source
        /// address from its own local endpoint instead.
        /// </summary>
        private EndPoint sender;
        /// <summary>
        /// Cleared by Shutdown. ReceiveCallback checks it before anything else and returns without
        /// re-arming, which ends the receive loop once the socket is closed.
        /// </summary>
        private bool running;
        
        /// <summary>
        /// When false and Environment is Spyder, OnPing ignores pings whose version-2 flag byte is
        /// zero.
        /// </summary>
        public bool ShowVersion2Frames = false;
        
        /// <summary>
        /// Passed to DrawingData.FromByteArray for each drawing packet; the constructor that takes
        /// environment variables overwrites this default.
        /// </summary>
        private string imageFolder = "c:\\Spyder\\Images";
        public string ImageFolder
        {
            get { return imageFolder; }
            set { imageFolder = value; }
        }

        protected void OnDrawingDataReceived(string serverIP, DrawingData e)
        {
            if (this.DrawingDataReceived != null)
            {
                this.DrawingDataReceived(this, serverIP, e);
            }
        }

        /// <summary>
        /// Each On* helper checks for subscribers first, because invoking an event with none
        /// attached would throw NullReferenceException.
        /// </summary>
        protected void OnServerListChanged(EventArgs e)
        {
            if (this.ServerListChanged != null)
            {
                this.ServerListChanged(this, e);
            }
        }

        protected void OnConnectionMade(List<ServerEntry> serverIPs)
        {
            if (this.ConnectionMade != null)
            {
                this.ConnectionMade(this, serverIPs);
            }
        }

        protected void OnConnectionLost(List<ServerEntry> serverIPs)
        {
            if (this.ConnectionLost != null)
            {
                this.ConnectionLost(this, serverIPs);
            }
        }

        /// <summary>
        /// The list passed holds only the entries that changed in that pass, not the whole server
        /// list.
        /// </summary>
        public delegate void ConnectionHandler(object sender, List<ServerEntry> serverIPs);

        /// <summary>
        /// Delegates to the other constructor with the Spyder environment settings, which supply
        /// Environment and ImageFolder.
        /// </summary>
        public ServerListManager() : this(EnvironmentVariables.Spyder)
        {
        }
        
        /// <summary>
        /// Guards ServerList and SlaveList. The timer thread, OnPing and GetServersAsStrings take
        /// it; other threads reading these public lists need it too, because the timer thread
        /// removes entries while running.
        /// </summary>
        public object listLock = new object();
        /// <summary>
        /// Keyed by the sender's IP address as text. An address sits in at most one of ServerList
        /// and SlaveList, since OnPing removes it from the other list whenever it adds or updates
        /// it.
        /// </summary>
        public SortedList<string, ServerEntry> ServerList = new SortedList<string, ServerEntry>();
        public SortedList<string, ServerEntry> SlaveList = new SortedList<string, ServerEntry>();
        /// <summary>
        /// One DrawingData per sender address, reused across packets from that sender; subscribers
        /// receive a copy. Shutdown empties it.
        /// </summary>
        public SortedList<string, DrawingData> DrawingDataByServer = new SortedList<string, DrawingData>();

        /// <summary>
        /// Lets Shutdown wake the timer thread from its two-second wait instead of waiting out the
        /// timeout.
        /// </summary>
        private AutoResetEvent timerResetEvent = new AutoResetEvent(false);

        public readonly EnvironmentType Environment = EnvironmentType.Spyder;

        public ServerListManager(EnvironmentVariables applicationEnvironment)
        {
            Environment = applicationEnvironment.Type;
            ImageFolder = applicationEnvironment.ImageFolder;
        }


        /// <summary>
        /// Because Shutdown runs first, a repeated Startup replaces the old thread and socket
        /// rather than adding a second set. Exceptions are traced, not thrown. If binding fails,
        /// the timer thread has already started but no receive is pending.
        /// </summary>
        public void Startup()
        {
            try
            {
                Shutdown();
                running = true;

                TraceQueue.Trace("Starting ServerListManager on all addresses.", TracingLevel.Information, this);

                serverTimerEnabled = true;
                serverTimerThread = new Thread(OnTimer);
                serverTimerThread.Name = "ServerListManager";
                // A background thread does not keep the process alive if Shutdown is never called.
                serverTimerThread.IsBackground = true;
                serverTimerThread.Priority = ThreadPriority.Normal;
                serverTimerThread.Start();

                //exclude non-local IP addresses. If there are multiple local IP addresses,
                //pick the first one found and use it when binding the socket. This guarentees
                //that we only use one IP address will be used between all multicasts and receives.
                IPAddress ipAddr = IPAddress.Any;
                // When no local address is found, the socket stays bound to IPAddress.Any.
                string ip = Vista.Net.Utilities.GetFirstLocalIPAddress();
                if(!String.IsNullOrEmpty(ip))
                {
                    ipAddr = IPAddress.Parse(ip);
                }

                TraceQueue.Trace("Creating UDP Interface", TracingLevel.Information, this);
                IPAddress gbnIPAddress = IPAddress.Parse("239.192.25.25");

                socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // ReuseAddress is set before Bind so other sockets on this machine can bind the
                // same port.
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
                socket.Bind(new IPEndPoint(ipAddr, 11118));
                // Joins the multicast group on the same interface used for Bind, so group traffic
                // arrives on this socket.
                socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(gbnIPAddress, ipAddr));

                UDPStateObject state = new UDPStateObject();
                state.socket = socket;
                Array.Clear(state.buffer, 0, state.buffer.Length);
                sender = new IPEndPoint(IPAddress.Any, 0);
                // Starts the receive loop. Each completion in ReceiveCallback re-arms the next
                // receive with the same state object and buffer, reading at most 2048 bytes.
                socket.BeginReceiveFrom(state.buffer, 0, 2048, SocketFlags.None, ref sender, new AsyncCallback(ReceiveCallback), state);
            }
            catch(Exception e)
            {
                TraceQueue.Trace("Exception starting ServerListManager: " + e.Message, TracingLevel.Error, this);
            }
        }

        public void Shutdown()
        {
            running = false;
            this.DrawingDataByServer.Clear();
            this.serverTimerEnabled = false;

            if (this.serverTimerThread != null)
            {
                if (timerResetEvent != null)
                {
                    // Waking the thread before Join lets it exit at once. Join waits at most ten
                    // seconds, and the reference is dropped either way.
                    timerResetEvent.Set();
                }
                
                this.serverTimerThread.Join(10000);
                this.serverTimerThread = null;
            }

            if (socket != null)
            {
                // Closing the socket completes any pending receive. Since running is already
                // false, that callback returns without re-arming.
                socket.Close();
                socket = null;
            }
        }

        /// <summary>
        /// Checks ServerList before SlaveList and returns null when the address is in neither. It
        /// does not take listLock.
        /// </summary>
        public ServerEntry GetServer(string address)
        {
            if (this.ServerList.ContainsKey(address))
            {
                return this.ServerList[address];
            }
            else if(this.SlaveList.ContainsKey(address))
            {
                return this.SlaveList[address];
            }
            return null;
        }

        /// <summary>
        /// Runs on the background thread. Every two seconds, or sooner when signalled, it removes
        /// each entry whose last ping is older than UDP_PING_TIMEOUT, then reports the removed
        /// entries after releasing the lock.
        /// </summary>
        private void OnTimer()
        {
            List<ServerEntry> downList = new List<ServerEntry>();
            while (serverTimerEnabled && running)
            {
                try
                {
                    timerResetEvent.WaitOne(2000, false);
                    if (!serverTimerEnabled) break;

                    downList.Clear();
                    lock (listLock)
                    {
                        List<SortedList<string, ServerEntry>> serverLists = new List<SortedList<string, ServerEntry>>() {
                            this.ServerList, this.SlaveList };
                        foreach (SortedList<string, ServerEntry> list in serverLists)
                        {
                            // i advances only when an entry is kept, because Remove shifts the
                            // later keys down one index.
                            for (int i = 0; i < list.Count; )
                            {
                                string key = list.Keys[i];
                                // Example: an entry last pinged at time T survives while T + 10 s
                                // is not before now; a scan at T + 10.5 s removes it.
                                ServerEntry entry = list[key];

                                // Check if timeout
                                if (entry.LastPing.AddSeconds(UDP_PING_TIMEOUT) < DateTime.Now)
                                {
                                    // Remove from list
                                    list.Remove(key);
                                    downList.Add(entry);
                                }
                                else
                                {
                                    i++;
                                }
                            }
                        }
                    }

                    // Events are raised outside the lock, so handlers never run while listLock is
                    // held.
                    if (downList.Count > 0)
                    {
                        OnServerListChanged(EventArgs.Empty);
                        OnConnectionLost(downList);
                    }
                }
                catch (Exception ex)
                {
                    // A failed pass is traced and the loop continues, so expiry keeps running.
                    TraceQueue.Trace("Exception in ServerListManager OnTimer thread: " + ex.Message, TracingLevel.Warning, this);
                }
            }
        }

        /// <summary>
        /// Completes one receive, dispatches it by event type, then re-arms unless running was
        /// false on entry.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            UDPStateObject state = (UDPStateObject)ar.AsyncState;
            Socket sock = state.socket;

            if (!running) return;
            try
            {
                // Complete receive_from
                EndPoint ep = new IPEndPoint(0, 0);
                // ep receives the actual sender; rx is the number of bytes received.
                int rx = sock.EndReceiveFrom(ar, ref ep);

                // Done receiving from socket, process the packet.
                if (rx > UDP_PING_TIMEOUT && state.GetEnvironmentType() != EnvironmentType.Unknown) 
                {
                    // The event type is read as a little-endian 16-bit value from bytes 10 and 11,
                    // so byte 10 is the low byte and byte 11 the high byte.
                    IPEndPoint server = (IPEndPoint)ep;

                    // Find Event Type
                    ServerEventTypes Event = (ServerEventTypes)(state.buffer[10] | state.buffer[11] << 8);
                    // Only ServerPing and DrawingDataChanged are acted on; any other event type is
                    // dropped.
                    if (Event == ServerEventTypes.ServerPing)
                    {
                        OnPing(server, state);
                    }
                    else if (Event == ServerEventTypes.DrawingDataChanged)
                    {
                        OnDrawingData(Event, server, state);
                    }
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception Processing incoming UDP Packet: " + e.Message, TracingLevel.Error, this);
            }
            // UDP Packet received.  Process packet and start listening again.
            try
            {
                // Clearing the buffer before reuse means bytes from a longer earlier packet do not
                // remain past a shorter new one.
                Array.Clear(state.buffer, 0, state.buffer.Length);
                // Re-arming has its own try, so a processing failure never stops the loop. If this
                // call itself throws, no further packets are received.
                sock.BeginReceiveFrom(state.buffer, 0, 2048, SocketFlags.None, ref sender, new AsyncCallback(ReceiveCallback), state);
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception starting listener for incoming UDP packets: " + e.Message, TracingLevel.Error, this);
            }
        }

        /// <summary>
        /// Helper method to parse drawing data from strings or images sent by study managers.
        /// </summary>
        private void OnDrawingData(ServerEventTypes Event, IPEndPoint server, UDPStateObject state)
        {
            // With no subscriber, nothing is parsed or stored.
            if (this.DrawingDataReceived == null) return;

            string address = server.Address.ToString();
            if (!this.DrawingDataByServer.ContainsKey(address))
            {
                this.DrawingDataByServer.Add(address, new DrawingData());
            }

            DrawingData data = this.DrawingDataByServer[address];
            // Parsing starts after the 12-byte header. Subscribers get a copy only when
            // FromByteArray returns true, so later packets that change the stored instance do not
            // alter what they already received.
            if (data.FromByteArray(state.buffer, 12, this.imageFolder))
            {
                this.DrawingDataReceived(this, address, new DrawingData(data));
            }
        }

        /// <summary>
        /// Helper method to parse ping packet and update list of servers.
        /// </summary>
        private void OnPing(IPEndPoint server, UDPStateObject state)
        {
            // Layout read here: frame ID at byte 7, major and minor version at 8 and 9, build at
            // 14, the version-2 flag at 15 and the hardware type at 16.
            byte frameID = state.buffer[7];
            byte major = state.buffer[8];
            byte minor = state.buffer[9];

            byte build = state.buffer[14];
            bool useVersion2Frames = state.buffer[15] > 0;

            HardwareType hardware = (HardwareType)state.buffer[16];
            // Example: with ShowVersion2Frames false in the Spyder environment, a ping with byte
            // 15 equal to 0 is dropped; byte 15 equal to 1, or any other environment, lets it
            // through.
            if((!this.ShowVersion2Frames && !useVersion2Frames && this.Environment == EnvironmentType.Spyder))
            {
                return;
            }

            List<ServerEntry> updatedList = new List<ServerEntry>(1);
            string address = server.Address.ToString();
            // Frame ID 0 selects ServerList; any other ID selects SlaveList.
            SortedList<string, ServerEntry> list = (frameID == 0) ? this.ServerList : this.SlaveList;
            SortedList<string, ServerEntry> other = (frameID == 0) ? this.SlaveList : this.ServerList;

            lock (listLock)
            {
                if (list.ContainsKey(address))
                {
                    // Update
                    ServerEntry entry = list[address];
                    // An update refreshes LastPing, which keeps the timer thread from expiring the
                    // entry. Updates raise no events.
                    entry.Address = server.Address.ToString();  // for change changed
                    entry.MajorVersion = major;
                    entry.MinorVersion = minor;
                    entry.BuildVersion = build;
                    entry.FrameID = frameID;
                    entry.LastPing = DateTime.Now;
                    entry.HardwareType = hardware;
                    entry.ServerApplication = state.GetEnvironmentType();
                }
                else
                {
                    // Add
                    ServerEntry entry = new ServerEntry(
                        address,
                        major,
                        minor,
                        build,
                        frameID,
                        hardware,
                        state.GetEnvironmentType());
                    list.Add(address, entry);
                    // Only newly added entries go into updatedList, so events fire only for
                    // addresses new to the target list, including one that just moved over from
                    // the other list.
                    updatedList.Add(entry);
                }
                // Remove from other list
                if (other.ContainsKey(address))
                {
                    other.Remove(address);
                }
            }
            if (updatedList.Count > 0)
            {
                OnServerListChanged(EventArgs.Empty);
                OnConnectionMade(updatedList);
            }
        }

        /// <summary>
        /// Returns primary servers only.
        /// </summary>
        public string[] GetServersAsStrings()
        {
            return this.GetServersAsStrings(false);
        }

        /// <summary>
        /// Adds ServerList addresses first, then slave addresses not already present, all taken
        /// under listLock.
        /// </summary>
        public string[] GetServersAsStrings(bool includeSlaves)
        {
            List<string> serverHosts = new List<string>();
            lock (listLock)
            {
                foreach (ServerEntry entry in ServerList.Values)
                {
                    serverHosts.Add(entry.Address);
                }

                if (includeSlaves)
                {
                    foreach (ServerEntry entry in SlaveList.Values)
                    {
                        if (!serverHosts.Contains(entry.Address))
                        {
                            serverHosts.Add(entry.Address);
                        }
                    }
                }
            }
            return serverHosts.ToArray();
        }

        
    }

    /// <summary>
    /// One server as last reported by a ping. LastPing defaults to the creation time, so a new
    /// entry lasts a full timeout before it can expire.
    /// </summary>
    public class ServerEntry
    {
        public string Address;
        public int MajorVersion = 0;
        public int MinorVersion = 0;
        public int BuildVersion = 0;
        public int FrameID = 0;

        public HardwareType HardwareType;
        public EnvironmentType ServerApplication = EnvironmentType.Spyder;

        public DateTime LastPing = DateTime.Now;

        public ServerEntry()
        {
        }

        public ServerEntry(string address, int majorVersion, int minorVersion, int buildVersion, int frameID, HardwareType hardwareType, EnvironmentType serverApplication)
        {
            this.Address = address;
            this.MajorVersion = majorVersion;
            this.MinorVersion = minorVersion;
            this.BuildVersion = buildVersion;
            this.FrameID = frameID;
            this.HardwareType = hardwareType;
            this.ServerApplication = serverApplication;
        }

        /// <summary>
        /// Copies every field, LastPing included, so the copy expires on the same schedule as its
        /// source.
        /// </summary>
        public void CopyFrom(ServerEntry server)
        {
            this.ServerApplication = server.ServerApplication;
            this.LastPing = server.LastPing;
            
            this.Address = server.Address;
            this.MajorVersion = server.MajorVersion;
            this.MinorVersion = server.MinorVersion;
            this.BuildVersion = server.BuildVersion;
            this.FrameID = server.FrameID;
            this.HardwareType = server.HardwareType;
        }
    }
}
