/*
 * Finds system manager servers and slave frames from UDP multicast pings on port 11118, keeps them
 * in two address-keyed lists, and lets the client select one manager as the Remote reference.
 * Startup joins the multicast group, starts a self-reposting asynchronous receive and a background
 * timer thread, and Shutdown stops both through the shared enabled flag. Each packet is either a
 * ping, which creates or refreshes a list entry and connects to new managers, or an event that is
 * decoded and raised only when it comes from CurrentServerIP. The timer thread ages out entries
 * whose last ping is more than UDP_PING_TIMEOUT seconds old. The sync methods copy configuration
 * between the selected remote, a local manager and a backup server.
 */
namespace Vista.SystemManager
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using FenvoRix;
    using Vista.Diagnostics;
    using Vista.Net;
    using Vista.QFT;
    using Vista.SystemManager.FrontPanel;
    using Vista.SystemManager.Net;

    /// <summary>
    /// Class handling interface to the system manager
    /// </summary>
    public class ClientRemotingInterface
    {
        /// <summary>
        /// Seconds a server or slave may go without a ping before the timer thread acts on it; the
        /// test is a strict greater-than on TotalSeconds, so 10.5 seconds triggers and exactly 10
        /// does not.
        /// </summary>
        public const int UDP_PING_TIMEOUT = 10;
        /// <summary>
        /// Failure count at which tryConnect stops trying an address; the count starts at 0 on the
        /// first failure, so the cutoff and its warning come on the fourth failed connect.
        /// </summary>
        private const int maxConnectionRetries = 3;

        /// <summary>
        /// EventHandler Definition for Server Activity List Changed
        /// </summary>
        public event EventHandler ServerActivityChanged;

        /// <summary>
        /// EventHandler Definition for Remote Connection Lost
        /// </summary>
        public event EventHandler RemoteConnectionLost;

        /// <summary>
        /// EventHandler Definition for Remote Connection made
        /// </summary>
        public event EventHandler RemoteConnectionMade;

        /// <summary>
        /// EventHandler Definition for UDP Event
        /// </summary>
        public event EventHandler ServerUDPEvent;

        /// <summary>
        /// EventHandler Definition for UDP Alert
        /// </summary>
        public event TracingEventHandler ServerUDPAlertEvent;

        /// <summary>
        /// EventHandler Definition for UDP Script Execution Notfication
        /// </summary>
        public event ScriptExecutionHandler ServerUDPScriptEvent;

        /// <summary>
        /// EventHandler Definition for UDP File Changed Notification
        /// </summary>
        public event FileChangedHandler ServerUDPFileChangedEvent;

        /// <summary>
        /// EventHandler Definition for Sending out the Front Panel Info
        /// </summary>
        public event FrontPanelRefreshHandler ServerFrontPanelUpdate;

        /// <summary>
        /// Event handler Definition for Drawing Data Changes
        /// </summary>
        public event DrawingDataUpdateHandler ServerUDPDrawingUpdate;

        /// <summary>
        /// EventHandler Definition for Sending out the Config Update Info
        /// </summary>
        public event DataObjectChangeHandler ServerDataObjectChangedEvent;

        /// <summary>
        /// Reference for UDP Broadcast Listener
        /// </summary>
        private Socket udpBroadcastListener        = null;

        /// <summary>
        /// multicast group address
        /// </summary>
        protected readonly IPAddress multicastIP    = IPAddress.Parse("239.192.25.25");

        /// <summary>
        /// Enabled flag
        /// </summary>
        private bool clientRemotingInterfaceEnabled= false;
        

        /// <summary>
        /// thread for sending server side timer notifications
        /// </summary>
        private Thread serverTimerThread            = null;

        /// <summary>
        /// flag event for alarms to do stuff with..
        /// </summary>
        private AutoResetEvent serverTimerWait      = null;

        /// <summary>
        /// remote reference to Proxy!
        /// </summary>
        public SystemMgr Remote       = null;            // Remote Reference class

        /// <summary>
        /// Gets the local IP Address of this machine
        /// </summary>
        public IPAddress LocalIPAddress
        {
            get
            {
                // The address is resolved on the first read and then cached; because the field is
                // set before any lookup, even a failed lookup leaves IPAddress.Any cached and
                // later reads never retry.
                if(this._localIPAddress==null)
                {
                    try
                    {
                        // Seeded with Any so that an exception between here and the parse still
                        // leaves a value for the socket options.
                        _localIPAddress   = IPAddress.Any;
                        string ipAddress= Utilities.GetFirstLocalIPAddress();

                        // A null or empty result means no local address was found, so the
                        // multicast options fall back to Any and the system chooses the interface.
                        if(string.IsNullOrEmpty(ipAddress))
                            _localIPAddress = IPAddress.Any;
                        else
                            _localIPAddress = IPAddress.Parse(ipAddress);
                    }
                    catch(Exception ex)
                    {
                        TraceQueue.Trace("Exception getting first local IP address: "+ex.Message
                                        ,TracingLevel.Error
                                        ,this);
                        _localIPAddress = IPAddress.Any;
                    }
                }

                return _localIPAddress;
            }
        }
        private IPAddress _localIPAddress = null;        

        /// <summary>
        /// Slave frames seen in pings with a nonzero frame ID, keyed by address string, each value
        /// a SlaveServer.
        /// </summary>
        public SortedList SlaveList      = new SortedList();
        /// <summary>
        /// System managers seen in pings with frame ID zero, keyed by address string, each value a
        /// RemotedSystemManager; OnPing adds one only after a successful connect, and this class
        /// never removes entries.
        /// </summary>
        public SortedList ServerList     = new SortedList();
      
        // object vars for storing server state from callback functions
        private readonly SortedList<string, int> unreachableServers = new SortedList<string, int>();
        /// <summary>
        /// Guards unreachableServers, which the receive callbacks read and write; the value kept
        /// per address is the number of failed connects after the first.
        /// </summary>
        private readonly object unreachableServersLock = new object();

        /// <summary>
        /// Reused for every drawing packet: each update is parsed into this instance before
        /// handlers receive a new DrawingData built from it.
        /// </summary>
        private DrawingData drawingData = new DrawingData();
        /// <summary>
        /// Passed to DrawingData.FromByteArray with every drawing packet.
        /// </summary>
        public string ImageFolder = string.Empty;

        /// <summary>
        /// Address string of the selected manager; ReceiveCallback dispatches non-ping events only
        /// when the sender's address string equals it, and OnTimer raises RemoteConnectionLost only
        /// for it.
        /// </summary>
        public string CurrentServerIP = string.Empty;

        /// <summary>
        /// Does no work; no packet is received and no timer runs until Startup is called.
        /// </summary>
        public ClientRemotingInterface()
        {
        }

        /// <summary>
        /// Method to perform startup of the remoting interface.
        /// </summary>
        public void Startup()
        {
            try
            {
                // Tears down any earlier thread and socket first, so calling Startup twice does
                // not leave a second timer thread or a second bound socket.
                this.Shutdown();

                TraceQueue.Trace("Starting Client Remoting Interface on address: "+this.LocalIPAddress.ToString());
                // Set before the thread starts, because OnTimer leaves its loop as soon as it
                // reads false.
                this.clientRemotingInterfaceEnabled = true;
                
                // Created signaled, so the first WaitOne in OnTimer returns at once and the first
                // sweep runs without the 2-second wait.
                this.serverTimerWait    = new AutoResetEvent(true);

                // OnTimer runs on this thread and sweeps both lists until Shutdown clears the flag
                // and signals serverTimerWait.
                this.serverTimerThread  = new Thread(new ThreadStart(OnTimer));
                this.serverTimerThread.Name         = "ClientRemotingInterface Timer";
                // A background thread does not keep the process alive if Shutdown is never called.
                this.serverTimerThread.IsBackground = true;
                this.serverTimerThread.Priority     = ThreadPriority.Normal;
                this.serverTimerThread.Start();

                //create the listener socket
                TraceQueue.Trace("Creating UDP Interface");
                this.udpBroadcastListener   = new Socket(System.Net.Sockets.AddressFamily.InterNetwork
                                                        , System.Net.Sockets.SocketType.Dgram
                                                        , System.Net.Sockets.ProtocolType.Udp);

                // Address reuse lets other sockets on this machine bind the same port and receive
                // the same multicast traffic.
                this.udpBroadcastListener.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket
                                                        , System.Net.Sockets.SocketOptionName.ReuseAddress
                                                        , 1);

                // Bound to every address: a socket bound to the interface's own address gets no
                // multicast or broadcast on Linux (Windows delivers them either way).
                this.udpBroadcastListener.Bind(new IPEndPoint(IPAddress.Any, 11118));

                // A time-to-live of 1 keeps anything multicast from this socket on the local
                // subnet.
                this.udpBroadcastListener.SetSocketOption(System.Net.Sockets.SocketOptionLevel.IP
                                                        , System.Net.Sockets.SocketOptionName.MulticastTimeToLive
                                                        , 1);

                // Joins the group on the interface given by LocalIPAddress; with Any, the system
                // picks the interface.
                this.udpBroadcastListener.SetSocketOption(System.Net.Sockets.SocketOptionLevel.IP
                                                        , System.Net.Sockets.SocketOptionName.AddMembership
                                                        , new System.Net.Sockets.MulticastOption(multicastIP, LocalIPAddress));

                // Placeholder that the receive overwrites with the sender's endpoint;
                // ReceiveCallback reads it back through EndReceiveFrom.
                EndPoint remoteEP = new IPEndPoint(IPAddress.Any, 0);
                UDPStateObject state = new UDPStateObject(udpBroadcastListener);
                
                // Reads up to 2048 bytes of a datagram into this state's buffer; ReceiveCallback
                // posts the next receive itself, so this one call starts the whole receive loop.
                udpBroadcastListener.BeginReceiveFrom(state.buffer, 0, 2048
                                                    , SocketFlags.None, ref remoteEP
                                                    , new AsyncCallback(ReceiveCallback), state);

            }
            catch
            {
                // The exception is traced and not rethrown; whatever steps finished before it,
                // such as the flag and the timer thread, stay in place until Shutdown.
                TraceQueue.Trace("Exception during Constuction of Client side Remoting Interface", TracingLevel.Error, this);
            }
        }

        /// <summary>
        /// Method to perform shutdown of the remoting interface
        /// </summary>
        public void Shutdown()
        {
            // Cleared first so the timer loop ends and any receive callback that runs after this
            // returns without reposting.
            this.clientRemotingInterfaceEnabled = false;

            if(this.serverTimerThread!=null && this.serverTimerWait!=null)
            {
                // Wakes the timer from its 2-second wait so it sees the cleared flag promptly;
                // Join then waits at most 10 seconds for it to exit.
                this.serverTimerWait.Set();
                this.serverTimerThread.Join(10000);
                this.serverTimerThread  = null;
                this.serverTimerWait    = null;
            }

            if(this.udpBroadcastListener!=null)
            {
                // Leaves the group with the same group and interface used to join; LocalIPAddress
                // is cached, so both calls see the same address.
                this.udpBroadcastListener.SetSocketOption(System.Net.Sockets.SocketOptionLevel.IP
                                                        , System.Net.Sockets.SocketOptionName.DropMembership
                                                        , new System.Net.Sockets.MulticastOption(multicastIP, LocalIPAddress));

                // Closing completes the pending BeginReceiveFrom; its callback then returns at
                // once because the flag is already false.
                this.udpBroadcastListener.Close();
                this.udpBroadcastListener   = null;
            }
        }

        /// <summary>
        /// method invoked when the timer Signals a UDP timeout
        /// checks data for all the servers found
        /// </summary>
        private void OnTimer()
        {
            // Each pass waits up to 2 seconds or until signaled, then checks every active manager
            // and slave against UDP_PING_TIMEOUT.
            RemotedSystemManager server;

            while(this.clientRemotingInterfaceEnabled)
            {
                try
                {
                    this.serverTimerWait.WaitOne(2000, false);

                    for(int i=0; i<this.ServerList.Count; i++)
                    {
                        server = (RemotedSystemManager)ServerList.GetByIndex(i);
                        // Only active managers are checked; one marked lost stays out of this
                        // check until a later ping reconnects it in OnPing.
                        if(server!=null && server.Active)
                        {
                            // Example: a manager whose last ping was 12 seconds ago gives
                            // TotalSeconds 12, above the limit of 10, so it is probed.
                            TimeSpan rs = System.DateTime.Now - server.LastPing;

                            if( rs.TotalSeconds > UDP_PING_TIMEOUT )
                            {
                                //check to see if the remote proxy is lost..
                                try
                                {
                                    //this will cause an exception of the remote connection is lost..
                                    server.sys.GetLayerCount();
                                    // A successful probe counts as a ping, so the manager is not
                                    // probed again for another 10 seconds.
                                    server.LastPing = System.DateTime.Now;
                                }
                                catch
                                {
                                    // Any exception from the probe is taken as a lost link,
                                    // whatever its cause.
                                    server.Disconnect();

                                    if(RemoteConnectionLost!=null)
                                    {
                                        // Only the selected manager's loss raises
                                        // RemoteConnectionLost; every lost manager raises
                                        // ServerActivityChanged with itself as sender.
                                        if(server.Address.ToString() == this.CurrentServerIP)
                                            RemoteConnectionLost(this, EventArgs.Empty);
                                    }

                                    if(ServerActivityChanged!=null)
                                    {
                                        ServerActivityChanged(server, new EventArgs());
                                    }
                                }
                            }
                        }
                    }

                    for(int i=0; i<this.SlaveList.Count; i++)
                    {
                        SlaveServer slave = (SlaveServer)SlaveList.GetByIndex(i);
                        // Slaves are not probed: silence past the timeout alone marks them
                        // inactive, and OnPing reactivates them on their next ping.
                        if(slave.Active)
                        {
                            TimeSpan time = System.DateTime.Now-slave.LastPing;
                            if(time.TotalSeconds > UDP_PING_TIMEOUT)
                            {
                                slave.Active = false;
                                // Raised with a null sender for slaves, unlike the manager case
                                // above.
                                if(this.ServerActivityChanged!=null)
                                    this.ServerActivityChanged(null, new EventArgs());
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    // The exception is traced and the loop goes on to the next wait, so one
                    // failing entry does not stop later sweeps.
                    TraceQueue.Trace("Exception in ClientRemotingInterface OnTimer thread: "+ex.Message, TracingLevel.Warning,this);
                }
            }
        }

        /// <summary>
        /// Method invoked upon receipt of a UDP Packet
        /// </summary>
        /// <param name="ar">Async Callback of the Packet</param>
        private void ReceiveCallback(System.IAsyncResult ar)
        {
            // Returns without reposting, which ends the receive loop once Shutdown has cleared the
            // flag.
            if(!this.clientRemotingInterfaceEnabled)
                return;

            // get the interesting objects out of the state object
            UDPStateObject state = ar.AsyncState as UDPStateObject;
            if(state==null || state.socket==null)
                return; // nothing to do at this point..

            Socket handler  = state.socket;

            try
            {
                //acquire the packet and store it
                int srcbytes    = 0;
                try
                {
                    // The endpoint object is created once per state; EndReceiveFrom fills in the
                    // sender's address and port.
                    if(state.RemoteEP==null)
                        state.RemoteEP = new IPEndPoint(0,0);

                    EndPoint remoteEP = state.RemoteEP;
                    // Completes the receive and stores the sender's endpoint, which every later
                    // step uses as the server address.
                    srcbytes        = handler.EndReceiveFrom(ar, ref remoteEP);
                    state.RemoteEP  = remoteEP;
                }
                catch(Exception ex)
                {
                    TraceQueue.Trace("Exception processing incoming packet: "+ex.Message, TracingLevel.Warning, this);
                }
            }
            finally
            {
                // repost the message for another asynchronous receive
                try
                {
                    // The next receive is posted before this packet is decoded, so a slow handler
                    // does not hold up the socket; each receive gets a new UDPStateObject rather
                    // than this one.
                    if(this.clientRemotingInterfaceEnabled
                        && handler!=null)
                    {
                        EndPoint new_client = new IPEndPoint(IPAddress.Any, 0);
                        UDPStateObject new_state = new UDPStateObject(handler);
                        
                        handler.BeginReceiveFrom(new_state.buffer, 0, 2048
                                                     , SocketFlags.None, ref new_client
                                                     , new System.AsyncCallback(ReceiveCallback)
                                                     , new_state);
                    }
                }
                catch(Exception ex)
                {
                    TraceQueue.Trace("Exception starting listener for incoming UDP packets: "+ex.Message, TracingLevel.Error, this);
                }
            }

            try
            {
                // process the newly acquired packet
                EnvironmentType type = state.GetEnvironmentType();
                // Packets whose environment type is Unknown are dropped without further decoding.
                if(type!=EnvironmentType.Unknown)
                {
                    try
                    {                       
                        IPEndPoint server   = (IPEndPoint)state.RemoteEP;
                        // The event type is a 16-bit little-endian value at bytes 10 and 11; bytes
                        // 0x05 and 0x00 give event value 5.
                        ServerEventTypes evt= (ServerEventTypes)(ushort)(state.buffer[UDP_PING_TIMEOUT]
                                                    | (state.buffer[11] << 8));

                        string serverAddress=server.Address.ToString();

                        // Addresses whose failure count is above maxConnectionRetries are ignored
                        // completely, pings and events alike.
                        lock (unreachableServersLock)
                        {
                            if (unreachableServers.ContainsKey(serverAddress) && unreachableServers[serverAddress] > maxConnectionRetries)
                                return;
                        }

                        // Pings are handled from any sender; all other events are dispatched only
                        // from the selected manager.
                        if (evt == ServerEventTypes.Ping)
                        {
                            this.OnPing(server, state);
                            return;
                        }

                        // Exact string match against CurrentServerIP; until Connect sets it, only
                        // pings are processed.
                        if (server!=null 
                            && server.Address!=null 
                            && string.Compare(server.Address.ToString(), this.CurrentServerIP)==0)
                        {
                            switch (evt)
                            {
                                case ServerEventTypes.DrawingDataChanged    :
                                    this.OnDrawingData(evt, server, state);
                                    break;

                                case ServerEventTypes.Warning               :
                                case ServerEventTypes.Error                 :
                                case ServerEventTypes.Failure               :
                                case ServerEventTypes.Success               :
                                case ServerEventTypes.Information           :
                                    this.OnAlert(evt, server, state);
                                    break;

                                case ServerEventTypes.ScriptRun             :
                                    this.OnServerScriptEvent(evt, server, state);
                                    break;

                                case ServerEventTypes.FileChange            :
                                    this.OnFileChangeEvent(evt, server, state);
                                    break;

                                case ServerEventTypes.FrontPanelChange      :
                                    this.OnFrontPanelEvent(evt, server, state);
                                    break;

                                case ServerEventTypes.DataObjectChanged     :
                                    OnDataObjectChangedEvent(server, state);
                                    break;

                                // Any event value not listed above goes to OnUdpEvent with its
                                // 16-bit data word.
                                default :
                                    this.OnUdpEvent(evt, server, state);
                                    break;
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // Exceptions from decoding or handlers are traced here; the next receive
                        // is already posted, so the loop keeps running.
                        TraceQueue.Trace("Exception encountered processing incoming packets: "+ex.Message, TracingLevel.Warning, this);
                    }
                }
            }
            catch(Exception e)
            {
                TraceQueue.Trace("Exception Processing incoming UDP Packet: "+e.Message, TracingLevel.Error, this);
            }
        }
    
        /// <summary>
        /// method to down a specific server via the remote connection..
        /// </summary>
        /// <param name="addr">address of server to down</param>
        public void ServerDown(string addr)
        {
            TraceQueue.Trace("Server Down");
            // Empty or unknown addresses are ignored; the entry stays in ServerList after
            // Disconnect, so a later ping from it goes through the existing-entry branch of
            // OnPing.
            if(addr != string.Empty && ServerList.Contains(addr))
            {
                RemotedSystemManager remsys = (RemotedSystemManager)ServerList[addr];
                remsys.Disconnect();
            }
        }

        /// <summary>
        /// Method invoked to handle correct updating of the remote system manager
        /// and broadcast system manager functions
        /// </summary>
        /// <param name="server">reference to the server the packet data is from</param>
        /// <param name="state">the data contained in the packet</param>
        private void OnPing(IPEndPoint server, UDPStateObject state)
        {
            // Ping layout read here: byte 7 frame ID, bytes 8 and 9 major and minor version, byte
            // 14 build, byte 15 backup flag, byte 16 hardware type.
            string                  serverAddress   = server.Address.ToString();

            byte                    frameID         = state.buffer[7];
            byte                    versionMajor    = state.buffer[8];
            byte                    versionMinor    = state.buffer[9];
            byte                    versionBuild    = state.buffer[14];
            bool                    backupMode      = !(state.buffer[15] == 0);
            HardwareType            hardware        = (HardwareType)state.buffer[16];

            lock (unreachableServersLock)
            {
                // Pings with a zero backup flag are ignored, as are pings from addresses whose
                // failure count has reached maxConnectionRetries, so neither list changes for
                // them.
                if (!backupMode || (unreachableServers.ContainsKey(serverAddress) && unreachableServers[serverAddress] >= maxConnectionRetries))
                    return;
            }//lock

            // A nonzero frame ID marks a slave frame, which is only recorded; zero marks a system
            // manager, which is connected to.
            if(frameID != 0)
            {
                // slave server, store
                if(this.SlaveList.ContainsKey(serverAddress))
                {
                    SlaveServer server_instance    = (SlaveServer)SlaveList[serverAddress];

                    server_instance.Address        = serverAddress;
                    server_instance.MajorVersion   = versionMajor;
                    server_instance.MinorVersion   = versionMinor;
                    server_instance.BuildVersion   = versionBuild;

                    server_instance.FrameID        = frameID;

                    // Refreshing LastPing is what keeps OnTimer from marking this slave inactive.
                    server_instance.LastPing       = System.DateTime.Now;

                    // ServerActivityChanged is raised only on a change from inactive to active,
                    // not on every ping.
                    if(!server_instance.Active)
                    {
                        server_instance.Active = true;
                        if(this.ServerActivityChanged!=null)
                        {
                            this.ServerActivityChanged(null, new EventArgs());
                        }
                    }
                }
                else
                {
                    // A new slave is stored as active with the packet's environment type and
                    // reported once.
                    SlaveServer server_instance = new SlaveServer(serverAddress
                        ,versionMajor, versionMinor, versionBuild
                        ,frameID, hardware, state.GetEnvironmentType());
                    
                    server_instance.Active      = true;

                    this.SlaveList.Add(serverAddress, server_instance);

                    if(this.ServerActivityChanged!=null)
                        this.ServerActivityChanged(null, new EventArgs());
                }
            }
            else
            {
                // it comes from a remoted System Manager
                ushort            securityCode  = (ushort)(state.buffer[12]
                                                    | (ushort)(state.buffer[13] << 8) );
            
                // The security code above is little-endian from bytes 12 and 13, so 0x34 and 0x12
                // give 0x1234; a listed manager is updated in place, an unlisted one is created
                // and connected.
                if(ServerList.Contains(serverAddress))
                {
                    RemotedSystemManager    rsm = (RemotedSystemManager)this.ServerList[serverAddress];

                    // SortedList allows null values, so a key can be present with no manager; the
                    // ping is then only traced.
                    if(rsm==null)
                    {
                        TraceQueue.Trace("No Remoted System Manager in the Server List for "+serverAddress, TracingLevel.Error,this);
                        return;
                    }
                    
                    // The ping fields are refreshed even while the manager is active; only an
                    // inactive one is reconnected.
                    rsm.LastPing        = System.DateTime.Now;
                    rsm.SecurityCode    = securityCode;
                    rsm.VersionMajor    = versionMajor;
                    rsm.VersionMinor    = versionMinor;
                    rsm.VersionBuild    = versionBuild;
                    rsm.FrameID         = frameID;
                    
                
                    try
                    {
                        // tryConnect runs only for an inactive manager, and the activity event
                        // fires only when it succeeds.
                        if(!rsm.Active && this.tryConnect(rsm))
                        {
                            if(this.ServerActivityChanged!=null)
                                this.ServerActivityChanged(rsm, new EventArgs());
                        }
                    }
                    catch
                    {
                        TraceQueue.Trace("Exception Attempting to connect to "+serverAddress, TracingLevel.Error,this);
                    }
                }
                else
                {
                    //Remote..
                    RemotedSystemManager    rsm = new RemotedSystemManager(server.Address
                        , System.DateTime.Now, securityCode
                        , versionMajor, versionMinor, versionBuild, frameID
                        , hardware);

                    if(rsm==null)
                    {
                        TraceQueue.Trace("No Remoted System Manager in the Server List for "+serverAddress, TracingLevel.Error,this);
                        return;
                    }

                    try
                    {
                        // A new manager enters ServerList only after a successful connect; a
                        // failure is counted in unreachableServers and retried on later pings
                        // until the cutoff.
                        if(this.tryConnect(rsm))
                        { 
                            // Assigning when the key already exists avoids the exception Add
                            // throws on a duplicate key.
                            if(this.ServerList.ContainsKey(serverAddress))
                                this.ServerList[serverAddress] = rsm; 
                            else
                                this.ServerList.Add(serverAddress, rsm);

                            if(this.ServerActivityChanged!=null)
                                this.ServerActivityChanged(rsm, new EventArgs());
                        }
                    }
                    catch
                    {
                        TraceQueue.Trace("Exception Attempting to connect to "+serverAddress, TracingLevel.Error,this);
                    }

                }
            }
        }

        /// <summary>
        /// Connects a manager unless its address has reached the failure cutoff, and keeps the
        /// per-address failure count: success removes it, failure starts it at 0 or adds one.
        /// </summary>
        private bool tryConnect(RemotedSystemManager rsm)
        {
            if (rsm != null && rsm.Address != null)
            {
                string ipAddr = rsm.Address.ToString();

                lock (unreachableServersLock)
                {
                    // The count is removed only on a successful connect, which is no longer
                    // attempted past this point, so the address stays cut off for the life of this
                    // object.
                    if (unreachableServers.ContainsKey(ipAddr) && unreachableServers[ipAddr] >= maxConnectionRetries)
                        return false;
                }//lock

                // Connect is called outside the lock, so the lock is not held during the
                // connection attempt.
                if (rsm.Connect())
                {
                    lock (unreachableServersLock)
                    {
                        if (unreachableServers.ContainsKey(ipAddr))
                        {
                            // Success clears the history, so an address that fails again later
                            // starts counting from 0.
                            unreachableServers.Remove(ipAddr);
                        }
                    }//lock

                    return true;
                }
                else
                {
                    bool logWarning = false;

                    lock (unreachableServersLock)
                    {
                        if (unreachableServers.ContainsKey(ipAddr))
                        {
                            //we've previously failed to connect to this server
                            unreachableServers[ipAddr]++;
                            // First failure stores 0, then 1, 2 and 3, so the warning is logged
                            // once, on the fourth consecutive failure.
                            if (unreachableServers[ipAddr] == maxConnectionRetries)
                            {
                                logWarning = true;
                            }
                        }
                        else
                        {
                            //add the IP address to the list of unreachable servers, so we can ignore it later
                            unreachableServers.Add(ipAddr, 0);
                        }
                    }//lock

                    // The trace is written after the lock is released, keeping the lock to the
                    // dictionary update.
                    if (logWarning)
                    {
                        string msg = string.Format("Failed to connect to {0} after {1} attempts.  Future traffic from this server will be ignored."
                                                    , ipAddr, maxConnectionRetries);
                        TraceQueue.Trace(msg, TracingLevel.Warning, this);
                    }
                }
            }

            return false;
        }
   
        /// <summary>
        /// Raises an alert with the text carried in the packet, for the alert event types routed
        /// here by ReceiveCallback.
        /// </summary>
        private void OnAlert(ServerEventTypes Event, IPEndPoint server, UDPStateObject state)
        {
            if(ServerList.Contains(server.Address.ToString()))
            {
                RemotedSystemManager remsys = (RemotedSystemManager)ServerList[server.Address.ToString()];
                if(remsys!=null)
                {
                    // Any event from a listed manager counts as a ping for OnTimer's timeout
                    // check.
                    remsys.LastPing = System.DateTime.Now;
                    // Events go on only when this manager's reference is the one selected through
                    // Connect.
                    if(remsys.sys == Remote)
                    {
                        if(this.ServerUDPAlertEvent==null)
                            return;

                        string message = string.Empty;
                        string source  = string.Empty;
                        bool sentMessage = false;
                        // The payload from byte 12 holds two zero-terminated strings, message then
                        // source; bytes 'O','K',0,'S','M',0 give message "OK" and source "SM".
                        // Each byte becomes the char with the same code, with no text decoding.
                        for(int i=0; i < state.buffer.Length; i++)
                        {
                            if(!sentMessage && state.buffer[12+i] == 0)
                            {
                                sentMessage = true;
                                continue;
                            }
                            else if(sentMessage && state.buffer[12 + i] == 0)
                            {
                                break;
                            }
                            
                            if(!sentMessage)
                                message += (char)state.buffer[12+i];
                            else
                                source  += (char)state.buffer[12+i];
                        }

                        // Copied to a local so a handler removed on another thread after the check
                        // above cannot leave a null delegate; the level comes from
                        // GetTracingLevel.
                        TracingEventHandler eh = this.ServerUDPAlertEvent;
                        if(eh!=null)
                            eh(this, new TracingEvent(message,GetTracingLevel(Event)){Source=source});
                    }
                }
            }
        }

        /// <summary>
        /// Handles any event type without its own handler by storing and raising a 16-bit data
        /// word.
        /// </summary>
        private void OnUdpEvent(ServerEventTypes Event, IPEndPoint server, UDPStateObject state)
        {
            if(ServerList.Contains(server.Address.ToString()))
            {
                RemotedSystemManager remsys = (RemotedSystemManager)ServerList[server.Address.ToString()];
                if(remsys!=null)
                {
                    remsys.LastPing = System.DateTime.Now;
                    if(remsys.sys == Remote)
                    {
                        // The data word is little-endian: bytes 0x02 and 0x01 give 0x0102, that is
                        // 258.
                        ushort data   = (ushort)( state.buffer[12] 
                                            | (state.buffer[13] << 8) );
                        
                        // Stored on the manager as well, so its last event and data stay readable
                        // after the handlers return.
                        remsys.Event = Event;
                        remsys.Data = data;
                        
                        if(this.ServerUDPEvent!=null)
                            this.ServerUDPEvent(remsys, new UDPEventArgs(Event, data));
                    }
                }
            }
        }

        /// <summary>
        /// Tells handlers which kinds of configuration data changed on the selected manager and at
        /// which index.
        /// </summary>
        private void OnDataObjectChangedEvent(IPEndPoint server, UDPStateObject state)
        {
            if(ServerList.Contains(server.Address.ToString()))
            {
                RemotedSystemManager remsys = (RemotedSystemManager)ServerList[server.Address.ToString()];
                if(remsys!=null)
                {
                    remsys.LastPing = System.DateTime.Now;
                    if(remsys.sys == Remote)
                    {
                        // Nothing is decoded when no handler is attached.
                        if(this.ServerDataObjectChangedEvent!=null)
                        {
                            DataTypes dataType  = DataTypes.None;                            
                            // The flags are a 32-bit little-endian value at bytes 12 to 15, ORed
                            // into DataTypes one byte at a time.
                            dataType            |= (DataTypes)state.buffer[12];
                            dataType            |= (DataTypes)(state.buffer[13] << 8);
                            dataType            |= (DataTypes)(state.buffer[14] << 16);
                            dataType            |= (DataTypes)(state.buffer[15] << 24);

                            int index = 0;
                            // The index has the same layout at bytes 16 to 19: bytes 0x05, 0x01,
                            // 0x00, 0x00 give 5 + 256 = 261. A byte 19 of 0x80 or above sets the
                            // sign bit, so the index comes out negative.
                            index  |= state.buffer[16];
                            index  |= (state.buffer[17] << 8);
                            index  |= (state.buffer[18] << 16);
                            index  |= (state.buffer[19] << 24);

                            DataObjectChangedEventArgs e    = new DataObjectChangedEventArgs(dataType, index);
                            this.ServerDataObjectChangedEvent(this, e);
                        }
                    }
                }
            }         
        }

        private void OnFrontPanelEvent(ServerEventTypes Event, IPEndPoint server, UDPStateObject state)
        {
            if(ServerList.Contains(server.Address.ToString()))
            {
                RemotedSystemManager remsys = (RemotedSystemManager)ServerList[server.Address.ToString()];
                if(remsys!=null)
                {
                    remsys.LastPing = System.DateTime.Now;
                    if(remsys.sys == Remote)
                    {
                        if(this.ServerFrontPanelUpdate!=null)
                        {
                            FrontPanelPresentation FrontPanel = new FrontPanelPresentation();
                            // The panel state is deserialized from offset 12, right after the
                            // header.
                            FrontPanel.Deserialize(state.buffer, 12);
                            this.ServerFrontPanelUpdate(this, FrontPanel);
                        }
                    }
                }
            }
        }

        private void OnDrawingData(ServerEventTypes Event, IPEndPoint server, UDPStateObject state)
        {
            // Returns before any lookup when no handler is attached, so drawing packets then do
            // not refresh LastPing.
            if (this.ServerUDPDrawingUpdate == null)
                return;

            if (ServerList.Contains(server.Address.ToString()))
            {
                RemotedSystemManager remsys = (RemotedSystemManager)ServerList[server.Address.ToString()];

                if (remsys != null)
                {
                    remsys.LastPing = System.DateTime.Now;

                    if (remsys.sys == Remote)
                    {
                        SystemMgr sys_ref = remsys.sys;
                        if (sys_ref!=null)
                        {
                            // FromByteArray parses from offset 12 into the shared instance;
                            // handlers get a new DrawingData built from it only when that returns
                            // true.
                            if(this.drawingData.FromByteArray(state.buffer, 12, ImageFolder))
                                this.ServerUDPDrawingUpdate(this, new DrawingData(this.drawingData));
                        }
                    }
                }
            }
        }

        private void OnServerScriptEvent(ServerEventTypes Event, IPEndPoint server, UDPStateObject state)
        {
            // As with drawing packets, nothing is done, not even a LastPing refresh, when no
            // handler is attached.
            if (this.ServerUDPScriptEvent == null)
                return;

            try
            {
                string serverAddress = server.Address.ToString();
                if (ServerList.Contains(serverAddress))
                {
                    // Unlike the alert, event, data object and drawing handlers, this one and
                    // OnFileChangeEvent do not compare the manager's reference with Remote; a
                    // ServerList entry and a match with CurrentServerIP are enough.
                    RemotedSystemManager remsys = (RemotedSystemManager)ServerList[serverAddress];
                    {
                        if (remsys != null)
                        {
                            remsys.LastPing = System.DateTime.Now;

                            // Shift binds tighter than |, so each pair is little-endian: bytes
                            // 0x03, 0x00 give index 3, and bytes 0x01, 0x02 at 14 and 15 give
                            // state 513.
                            int index       = state.buffer[12] | state.buffer[13] << 8;
                            int state_num   = state.buffer[14] | state.buffer[15] << 8;

                            // Any nonzero byte 16 means recursive.
                            bool recursive  = !(state.buffer[16] == 0);
                            ScriptExecutionHandler eh = this.ServerUDPScriptEvent;
                            if(eh!=null)
                                eh(this, index, state_num, recursive);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Exceptions are traced at warning level here before they reach ReceiveCallback's
                // own handler.
                TraceQueue.Trace("Exception in OnServerScriptEvent: "+ex.Message, TracingLevel.Warning,this);
            }
        }

        private void OnFileChangeEvent(ServerEventTypes Event, IPEndPoint server, UDPStateObject state)
        {
            if (this.ServerUDPFileChangedEvent == null)
                return;

            if (ServerList.Contains(server.Address.ToString()))
            {
                RemotedSystemManager remsys = (RemotedSystemManager)ServerList[server.Address.ToString()];

                if (remsys != null)
                {
                    remsys.LastPing = System.DateTime.Now;

                    // Payload from byte 12: change type, file-name length, folder length, then the
                    // file-name bytes and the folder bytes back to back.
                    int index = 12;

                    FileChangeType changeType   = (FileChangeType)state.buffer[index++];
                    // Each length is one byte, so a name has at most 255 characters; with lengths
                    // 3 and 2 the file name is bytes 15 to 17 and the folder bytes 18 and 19.
                    int fileLength              = state.buffer[index++];
                    int folderLength            = state.buffer[index++];

                    StringBuilder fileBuilder   = new StringBuilder(fileLength);
                    int i;
                    // index keeps advancing across both loops, which places the folder right after
                    // the file name.
                    for (i = 0; i < fileLength; ++i)
                        fileBuilder.Append((char)state.buffer[index++]);

                    StringBuilder folderBuilder = new StringBuilder(folderLength);
                    for (int j = 0; j < folderLength; ++j)
                        folderBuilder.Append((char)state.buffer[index++]);

                    FileChangedHandler eh       = this.ServerUDPFileChangedEvent;
                    if(eh!=null)
                    {
                        eh(this, new FileChangedArgs(changeType, fileBuilder.ToString()
                                                    , folderBuilder.ToString()));
                    }
                }
            }
        }
    
        /// <summary>
        /// Method to select a known, active system manager as the current remote
        /// </summary>
        /// <param name="Address">address of the system manager to use</param>
        /// <returns>true if connection established</returns>
        public bool Connect(IPAddress Address)
        {

            // Only a manager already in ServerList and active can be selected; otherwise Remote
            // and CurrentServerIP keep their values.
            if(ServerList.Contains(Address.ToString()))
            {
                //Aliasing..
                RemotedSystemManager server = (RemotedSystemManager)ServerList[Address.ToString()];
                if(server.Active)
                {
                    TraceQueue.Trace("Connected to "+Address.ToString());
                    // From here ReceiveCallback dispatches events from this address, and the event
                    // handlers compare managers against this reference.
                    this.Remote = server.sys;
                    this.CurrentServerIP = server.Address.ToString();
                    // Raised with null sender and null arguments, so handlers cannot read either.
                    if(this.RemoteConnectionMade!=null)
                        this.RemoteConnectionMade(null, null);
                    return true;
                }
            }

            TraceQueue.Trace(Address.ToString()+" Not Connected");
            return false;
        }

        public void Disconnect()
        {
            // Clears only the reference; CurrentServerIP keeps its value.
            this.Remote = null;
            TraceQueue.Trace("Disconnected");
        }

        public SystemMgr GetSystemMgrRef(IPAddress address)
        {
            if(this.ServerList.Contains(address.ToString()))
            {
                RemotedSystemManager remsys = (RemotedSystemManager)this.ServerList[address.ToString()];
                // An inactive manager yields null, the same as an unknown address.
                if(remsys.Active)
                {
                    return remsys.sys;
                }
            }

            return null;
        }

        /// <summary>The server listed at the address, or null when none is.</summary>
        public RemotedSystemManager GetServer(string address)
        {
            // SortedList's indexer returns null for a missing key and throws for a null one.
            return (RemotedSystemManager)this.ServerList[address];
        }

        public RemotedSystemManager GetRemotedSystemManager(IPAddress address)
        {
            if(this.ServerList.Contains(address.ToString()))
            {
                return (RemotedSystemManager)this.ServerList[address.ToString()];
            }

            return null;
        }

        /// <summary>
        /// Method to convert ServerList into an Array of Strings..
        /// </summary>
        /// <returns></returns>
        public ArrayList GetServersAsStrings()
        {
            ArrayList returnList = new ArrayList();
            // Only active, non-null managers are listed, in the sorted order of ServerList's keys.
            foreach(RemotedSystemManager rsm in this.ServerList.Values)
            {
                if(rsm!=null)
                    if(rsm.Active)
                        returnList.Add(rsm.Address.ToString());
            }
            return returnList;
        }

        public TracingLevel GetTracingLevel(ServerEventTypes type)
        {
            // The five alert types map onto tracing levels of the same name; any other event type
            // gives Information.
            switch(type)
            {
                case ServerEventTypes.Information : return TracingLevel.Information;
                case ServerEventTypes.Success : return TracingLevel.Success;
                case ServerEventTypes.Warning : return TracingLevel.Warning;
                case ServerEventTypes.Error : return TracingLevel.Error;
                case ServerEventTypes.Failure : return TracingLevel.Failure;
                default : return TracingLevel.Information;
            }
        }

        /// <summary>
        /// Method to force message backup services to synchronize with
        /// MASTER server
        /// </summary>
        /// <param name="options">backup options object</param>
        /// <param name="errorMsg">error message to return</param>
        /// <returns>true/false</returns>
        public bool SyncRemoteToBackupServer(RemoteSyncOptions options, out string errorMsg)
        {
            // The checks below run in order and only the first failure sets errorMsg; a nonempty
            // message means failure.
            errorMsg = string.Empty;

            if (options == null)
            {
                errorMsg = "Supplied options value was null.";
            }
            else if (this.Remote == null)
            {
                errorMsg = "Not currently connected to a remote server.  Unable to sync to another frame.";
            }
            else if (string.Compare(this.CurrentServerIP, options.BackupServerIP, true) == 0)
            {
                // The addresses are compared ignoring case, so equal address strings always match
                // here.
                errorMsg = "Specified remote server is the current server.  Server cannot synchronize to itself.";
            }
            else if (!this.ServerList.ContainsKey(options.BackupServerIP))
            {
                // BackupServerIP is the key checked here, while BackupServer is the address used
                // for the lookup below, so both must name the same server.
                errorMsg = "Specified remote server is not currently available for synchronization.";
            }

            if (!string.IsNullOrEmpty(errorMsg))
            {
                return false;
            }

            //get a reference to the server itself
            SystemMgr backupServer = this.GetSystemMgrRef(options.BackupServer);
            // Null also when the backup is listed but inactive.
            if (backupServer == null)
            {
                errorMsg = "Failed to get referece to backup server for synchronization.";
                return false;
            }

            //get script manager and data object...
            ScriptManagerData   scriptMgrData = this.Remote.GetScriptManagerData();
            // The remote's script manager data and data object and the backup's current data
            // object are each read once before anything is written.
            ZallaVexConfigData   configData  = this.Remote.GetDataObjectData();
            ZallaVexConfigData   oldData     = backupServer.GetDataObjectData();

            if (configData == null || oldData == null || configData == null)
            {
                errorMsg = "Failed to get data object from server(s)";
                return false;
            }

            //check for routers
            if (!options.PushRouters)
                configData.Routers = oldData.Routers;   //retain the old routing information..


            //apply data object
            backupServer.SetScriptManagerData(scriptMgrData);
            // Script manager data is written before the data object; when PushRouters is off, the
            // routing written is the backup's own, copied into configData above.
            backupServer.SetDataObject(configData);

            //apply output configs
            if (options.ApplyOutputConfigs)
            {
                // The loop runs over the backup's output count and takes the config at the same
                // index from the remote's data; null entries are skipped.
                int outputCount = backupServer.GetOutputCount();
                for (int i = 0; i < outputCount; ++i)
                {
                    OutputConfigBase config = configData.OutputConfigs[i];
                    if (config != null)
                        backupServer.ApplyOutputConfig(i, config);
                }
            }

            // On success errorMsg holds "Success" instead of staying empty.
            errorMsg = "Success";
            return true;
        }

        /// <summary>
        /// Method to syncronize the data object with the one on the client.  Returns
        /// the data object version of the operation
        /// </summary>
        /// <returns></returns>
        public int SyncRemoteToLocal(SystemMgr local)
        {
            // Both failures return -1; otherwise the remote's data object version is returned.
            if(local == null)
            {
                TraceQueue.Trace("Local System Manger Reference is NULL"
                    , TracingLevel.Error, this);
                return -1;
            }

            if(this.Remote == null)
            {
                TraceQueue.Trace("Remote Server not available"
                    , TracingLevel.Warning, this);
                return -1;
            }

            ZallaVexConfigData config  = this.Remote.GetDataObjectData();
            // The version is read in a second remote call after the data object has been fetched.
            int version         = this.Remote.DataObjectVersion;
            
            // The local manager is given the remote's version along with the data.
            local.SetDataObject(config, version);

            return version;
        }
      
        /// <summary>
        /// Method to syncronize the data object with the one on the client.  Returns
        /// the data object version of the operation
        /// </summary>
        /// <returns></returns>
        public int SyncLocalToRemote(SystemMgr local)
        {
            // A null local manager returns -1 without a trace, unlike the checks below.
            if(local == null)
                return -1;

            if(this.Remote == null)
            {
                TraceQueue.Trace("Remote Server not available"
                                , TracingLevel.Warning, this);
                return -1;
            }

            ZallaVexConfigData config  = null;
            try
            {
                // The config is built from the local manager's current state; a constructor
                // failure is traced and returns -1.
                config  = new ZallaVexConfigData(local);           
            }
            catch(Exception ex)
            {
                TraceQueue.Trace("Exception creating config: "+ex.Message
                                        , TracingLevel.Error, this);
                return -1;
            }

            if(config == null)
            {
                TraceQueue.Trace("Config NULL "
                    , TracingLevel.Error, this);
                return -1;
            }

            int objectVersion = 0;
            try
            {
                // The version the remote returns is reported as the result; an exception from the
                // remote gives -1.
                objectVersion = this.Remote.SetDataObject(config);
            }
            catch(Exception ex)
            {
                TraceQueue.Trace("Exception Setting Remote Data Object: "+ex.Message
                                            , TracingLevel.Error, this);
                return -1;
            }

            return objectVersion;
        }
    }
}
