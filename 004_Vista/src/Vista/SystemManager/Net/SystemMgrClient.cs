using System;
using System.Net.Sockets;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows;
using System.Security.Cryptography.X509Certificates;
using FenvoRix;
using Vista.Diagnostics;
using Vista.QFT;
using Vista.SystemManager.FrontPanel;
using System.Net;
using System.Collections.Generic;
using System.Collections;
using Vista.SystemManager.Diagnostics;
using System.Linq;
using System.IO;
using System.Runtime.Remoting;
using System.Security.Cryptography;
using Vista.Licensing;
using Vista.SystemManager;
using Common = FenvoRix;
using Vista.Peripherals;
using Vista.Peripherals.MachineControl;
using Vista.Peripherals.Routers;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Windows.Threading;
using Microsoft.Win32;
using Vista.IO.USB;
using System.Security.Principal;
using System.Management;


namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        #region SystemMgrClient data members

        // Maximum number of tries to connect via QFT
        private const int MAX_FILE_RETRY = 3;

        // Local event handlers
        public event EventHandler LiveUpdateModeEnabledChanged;
        /// <summary>
        /// Raised from the remoting client's ServerActivityChanged, with this client as sender and
        /// empty arguments, whenever the set of servers it knows changes.
        /// </summary>
        public event EventHandler ServerListChanged;
        /// <summary>
        /// Raised after every ConnectToServer and DisconnectFromServer attempt, successful or not,
        /// once localDrawingData has been reloaded for the side now in use.
        /// </summary>
        public event EventHandler CurrentServerChanged;
        /// <summary>
        /// Re-raised from the local manager's AutoSyncComplete, passing the local manager's own
        /// sender and arguments through.
        /// </summary>
        public event EventHandler LocalAutoSyncComplete;
        /// <summary>
        /// Carries local changes only; a handler that wants the changes of whichever side is in use
        /// subscribes to DataObjectChanged instead.
        /// </summary>
        public event DataObjectChangeHandler LocalDataObjectChanged;
        /// <summary>
        /// Re-raised from the local manager's OutputConfigLoaded with the original sender.
        /// </summary>
        public event EventHandler LocalOutputConfigLoaded;
        /// <summary>
        /// Its arguments are read fresh from the local manager for each raise; the caching subclass
        /// answers that read from its stored copy.
        /// </summary>
        public event UserDiagnosticUpdateHandler LocalUserDiagnosticsRefreshed;
        /// <summary>
        /// The sender of this event is the path of the loaded still, not this client; see
        /// localSystemMgr_StillLoaded.
        /// </summary>
        public event EventHandler LocalStillLoaded;
        /// <summary>
        /// Handlers receive their own new DrawingData copy for each local change, separate from the
        /// copy this client keeps.
        /// </summary>
        public event DrawingDataUpdateHandler LocalDrawingUpdate;
        /// <summary>
        /// Raised with this client as sender whenever the local manager reports a front panel
        /// change.
        /// </summary>
        public event FrontPanelRefreshHandler LocalFrontPanelUpdate;
        public event EventHandler LocalSourceSelected;
       
        // Remote event handlers
        public event EventHandler RemoteAutoSyncComplete;
        /// <summary>
        /// Raised from the remoting client's ServerDataObjectChangedEvent through
        /// OnRemoteDataObjectChanged, whatever access type is in use.
        /// </summary>
        public event DataObjectChangeHandler RemoteDataObjectChanged;
        /// <summary>
        /// The data object changes of the system manager the client works with now
        /// (CurrentAccessType): the local ones for Local, the remote ones otherwise.
        /// </summary>
        public event DataObjectChangeHandler DataObjectChanged;
        /// <summary>
        /// This event and the Remote input, output, pixel space, still and source events below are
        /// raised by clientRemotingInterface_ServerUDPEvent according to the UDP event type, with
        /// sender and arguments passed through unchanged.
        /// </summary>
        public event EventHandler RemoteEffectComplete;
        public event EventHandler RemoteInputConfigLoaded;
        public event EventHandler RemoteOutputConfigLoaded;
        public event EventHandler RemotePixelSpacesChanged;
        public event EventHandler RemoteStillLoaded;
        /// <summary>
        /// When the remote side is in use, handlers get the same copy that is stored in
        /// localDrawingData; otherwise they get the object as received.
        /// </summary>
        public event DrawingDataUpdateHandler RemoteDrawingUpdate;
        /// <summary>
        /// Raised with this client as sender for each front panel update the server sends.
        /// </summary>
        public event FrontPanelRefreshHandler RemoteFrontPanelUpdate;
        /// <summary>
        /// Raised from a server UDP event of type SourceSelected.
        /// </summary>
        public event EventHandler RemoteSourceSelected;
        /// <summary>
        /// Raised only while connected, carrying diagnostic data read back from the server at that
        /// moment.
        /// </summary>
        public event UserDiagnosticUpdateHandler RemoteUserDiagnosticsRefreshed;

        // Common event handlers
        public event EventHandler PixelSpacesChanged;
        /// <summary>
        /// Fed only by the local manager's EffectComplete; the server's completions arrive through
        /// RemoteEffectComplete.
        /// </summary>
        public event EventHandler EffectComplete;
        /// <summary>
        /// Fed only by the local manager's InputConfigLoaded; the server's arrive through
        /// RemoteInputConfigLoaded.
        /// </summary>
        public event EventHandler InputConfigLoaded;

        /// <summary>
        /// Re-raised from the local manager's FileChanged with the original sender and arguments.
        /// </summary>
        public event QFT.FileChangedHandler LocalFileChanged;

        /// <summary>
        /// Raised for each local script run and also by SetScriptView(scriptID, cue), with complete
        /// set to true, when the local side is in use.
        /// </summary>
        public event ScriptExecutionHandler LocalScriptRun;
        /// <summary>
        /// Raised for script runs the server reports over UDP and by SetScriptView(scriptID, cue)
        /// when the remote side is in use.
        /// </summary>
        public event ScriptExecutionHandler RemoteScriptRun;

        /// <summary>
        /// The int argument is the script ID; -1 is passed when the view is reset by
        /// resetSystemMgrState.
        /// </summary>
        public event ScriptModifiedHandler LocalScriptModified;
        public event ScriptModifiedHandler RemoteScriptModified;

        /// <summary>
        /// Raised after DisconnectFromServer has already run, so handlers see IsConnected false and
        /// CurrentAccessType Local.
        /// </summary>
        public event EventHandler ConnectionLost;

        /// <summary>
        /// Created by init and kept for the life of the client; Shutdown clears it. Every Local
        /// call and each fallback taken while disconnected goes to this manager.
        /// </summary>
        public SystemMgr localSystemMgr;
        /// <summary>
        /// File transfer client for the connected server; ConnectToServer starts it, connectQFT
        /// restarts it on demand and DisconnectFromServer shuts it down.
        /// </summary>
        public QFTClient qftClient;

        /// <summary>
        /// Set only by ConnectToServer and cleared by DisconnectFromServer; IsConnected is defined
        /// as this field being non-null.
        /// </summary>
        private SystemMgr remoteSystemMgr;
        /// <summary>
        /// The side the user works on: ConnectToServer sets Remote, DisconnectFromServer sets
        /// Local. Event routing, the stored drawing data copy and the caching subclass all follow
        /// it.
        /// </summary>
        private AccessType currentAccessType;
        /// <summary>
        /// Created by StartupRemotingClient; finds servers, connects to one and delivers its events
        /// to the handlers hooked there.
        /// </summary>
        private ClientRemotingInterface clientRemotingInterface;

        /// <summary>
        /// Started against the server on connect and restarted by connectUDP; used for the server
        /// restart command.
        /// </summary>
        private ClientUdpInterface udpClient;

        /// <summary>
        /// The private copy of the drawing data of the side in use, replaced whenever drawing data
        /// for that side arrives or is read.
        /// </summary>
        protected DrawingData localDrawingData;
        /// <summary>
        /// The script shown in the view; -1 after a disconnect or a view reset.
        /// </summary>
        private int viewScriptID;
        /// <summary>
        /// The last cue run or shown for the view script; RunViewScript goes on from it plus one.
        /// </summary>
        private int viewCue;

        /// <summary>
        /// Started by init with this client to work through, after the remoting client exists;
        /// exposed by MachineManager.
        /// </summary>
        private SystemMachineMgr machineManager;
        
        #endregion

        #region Event handlers

        protected void OnLiveUpdateModeEnabledChanged(EventArgs e)
        {
            if (LiveUpdateModeEnabledChanged != null)
            {
                LiveUpdateModeEnabledChanged(this, e);
            }
        }

        /// <summary>
        /// Reloads localDrawingData for the access type now current before any handler runs, so a
        /// handler reading DrawingData already sees the new side. The caching subclass reloads its
        /// cache before calling this.
        /// </summary>
        protected virtual void OnCurrentServerChanged(EventArgs e)
        {
            localDrawingData = GetDrawingData(CurrentAccessType);
            if (CurrentServerChanged != null)
            {
                CurrentServerChanged(this, e);
            }
        }

        /// <summary>
        /// The side-specific event goes first, then DataObjectChanged only while the local side is
        /// in use, so a handler attached to both hears a local change twice.
        /// </summary>
        protected virtual void OnLocalDataObjectChanged(DataObjectChangedEventArgs e)
        {
            if (LocalDataObjectChanged != null)
            {
                LocalDataObjectChanged(this, e);
            }
            if (CurrentAccessType == AccessType.Local)
                DataObjectChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The data passed is read for each raise through the virtual GetUserDiagnosticData, which
        /// the caching override answers from its copy when Local is in use.
        /// </summary>
        protected virtual void OnLocalUserDiagnosticsRefreshed()
        {
            if (LocalUserDiagnosticsRefreshed != null)
            {
                LocalUserDiagnosticsRefreshed(this, GetUserDiagnosticData(AccessType.Local));
            }
        }

        protected virtual void OnLocalDrawingUpdate(DrawingData data)
        {
            if (LocalDrawingUpdate != null)
            {
                LocalDrawingUpdate(this, data);
            }
        }

        /// <summary>
        /// Traces the change version and types, raises RemoteDataObjectChanged, and raises
        /// DataObjectChanged too unless the local side is in use.
        /// </summary>
        protected virtual void OnRemoteDataObjectChanged(DataObjectChangedEventArgs e)
        {
            trace(
                string.Format(
                    "Remote DataObject Version {0} type(s): {1}",
                    e.Version, e.ChangeTypes
                ),
                TracingLevel.Information, this
            );


            if (RemoteDataObjectChanged != null)
            {
                RemoteDataObjectChanged(this, e);
            }
            if (CurrentAccessType != AccessType.Local)
                DataObjectChanged?.Invoke(this, e);
        }

        protected virtual void OnRemoteDrawingUpdate(DrawingData data)
        {
            if (RemoteDrawingUpdate != null)
            {
                RemoteDrawingUpdate(this, data);
            }
        }

        /// <summary>
        /// Needs both a handler and a live connection; the data passed is read back from the server
        /// through GetUserDiagnosticData(Remote), so an unreachable server passes null.
        /// </summary>
        protected virtual void OnRemoteUserDiagnosticsRefreshed()
        {
            if (RemoteUserDiagnosticsRefreshed != null && IsConnected)
            {
                RemoteUserDiagnosticsRefreshed(this, GetUserDiagnosticData(AccessType.Remote));
            }
        }

        protected virtual void OnLocalScriptModified(int scriptID)
        {
            if (LocalScriptModified != null)
            {
                LocalScriptModified(this, scriptID);
            }
        }

        protected virtual void OnRemoteScriptModified(int scriptID)
        {
            if (RemoteScriptModified != null)
            {
                RemoteScriptModified(this, scriptID);
            }
        }

        /// <summary>
        /// Announces that a script on the server changed (as a change read back from the server
        /// would), for example after its command key was edited here.
        /// </summary>
        public void FireRemoteScriptModified(int scriptID)
        {
            // Goes through OnRemoteScriptModified, so the caching override also updates its script
            // list for this ID.
            OnRemoteScriptModified(scriptID);
        }
        #endregion

        #region --- Events ---
        #region --- DataObject events ---
        /// <summary>
        /// Backing delegate for RemoteEvent, raised for server UDP event types that
        /// clientRemotingInterface_ServerUDPEvent has no other route for.
        /// </summary>
        private EventHandler remoteEvent;
        /// <summary>
        /// Backing delegate for RemoteTracePosted, raised from the remoting client's UDP alert
        /// events.
        /// </summary>
        private TracingEventHandler remoteTracePosted;
        /// <summary>
        /// Backing delegate for BackupRestoreStatusPosted; Backup raises it with the current
        /// server, 100 and a status text before pulling the backup file.
        /// </summary>
        private BackupRestoreEventHandler backupRestoreStatusPosted;

        public event EventHandler RemoteEvent
        {
            add { this.remoteEvent += value; }
            remove { this.remoteEvent -= value; }
        }
        #endregion

        #region --- remote event relays ---
        public event TracingEventHandler RemoteTracePosted
        {
            add { this.remoteTracePosted += value; }
            remove { this.remoteTracePosted -= value; }
        }

        public event BackupRestoreEventHandler BackupRestoreStatusPosted
        {
            add { this.backupRestoreStatusPosted += value; }
            remove { this.backupRestoreStatusPosted -= value; }
        }
        #endregion

        #endregion

        #region -- Static Members ---
        /// <summary>
        /// Per-instance lock that serializes QFT use: connectQFT, the file helpers, SyncDirectory,
        /// EnsureStillAtServer and the delete in EditStill all take it. A C# lock is re-entrant for
        /// the thread holding it, so these helpers can call each other while it is held.
        /// </summary>
        private object fileLock = new object();
        
        #endregion

        #region --- properties ---
        /// <summary>
        /// Parses the address text the remoting client reports; null when there is no remoting
        /// client or when the text does not parse, for example an empty string.
        /// </summary>
        public System.Net.IPAddress CurrentServer
        {
            get
            {
                IPAddress currentServer = null;
                if (this.clientRemotingInterface != null)
                {
                    IPAddress.TryParse(
                        this.clientRemotingInterface.CurrentServerIP,
                        out currentServer);
                }
                return currentServer;
            }
        }

        /// <summary>
        /// Connection state is only whether ConnectToServer stored a remote manager;
        /// DisconnectFromServer and a lost connection set it back to null.
        /// </summary>
        public bool IsConnected
        {
            get { return (this.remoteSystemMgr != null); }
        }

        /// <summary>
        /// Returns the stored copy itself, so callers share one instance until the next drawing
        /// update or read for this side replaces it.
        /// </summary>
        public DrawingData DrawingData
        {
            get { return this.localDrawingData; }            
        }
        #endregion

        #region --- Creators & Destructors ---
        public SystemMgrClient()
        {
            // Only traces; nothing is usable until Startup runs init.
            trace("SMC Call to 'SystemMgrClient' constructor.", TracingLevel.Information, this);
        }

        /// <summary>
        /// Closes this SystemMgrClient
        /// </summary>
        public virtual void Shutdown()
        {
            // The remoting client goes first, so no server events reach handlers while the local
            // manager is being unhooked and stopped.
            ShutdownRemotingClient();

            // Handlers are detached before the local manager shuts down, so events raised while it
            // stops are not forwarded to this client's subscribers.
            if (this.localSystemMgr != null)
            {
                this.localSystemMgr.AutoSyncComplete -= new EventHandler(localSystemMgr_AutoSyncComplete);
                this.localSystemMgr.EffectComplete -= new EventHandler(localSystemMgr_EffectComplete);
                this.localSystemMgr.PixelSpacesChanged -= new EventHandler(PS_pixelSpacesChanged);
                this.localSystemMgr.InputConfigLoaded -= new EventHandler(localSystemMgr_InputConfigLoaded);
                this.localSystemMgr.DrawingDataChanged -= new DrawingDataUpdateHandler(localSystemMgr_DrawingDataChanged);
                this.localSystemMgr.AutoSyncComplete -= new EventHandler(localSystemMgr_AutoSyncComplete);
                this.localSystemMgr.OutputConfigLoaded -= new EventHandler(localSystemMgr_OutputConfigLoaded);
                this.localSystemMgr.StillLoaded -= new EventHandler(localSystemMgr_StillLoaded);
                this.localSystemMgr.DataObjectChanged -= new DataObjectChangeHandler(localSystemMgr_DataObjectChanged);
                this.localSystemMgr.ScriptRun -= new ScriptExecutionHandler(localSystemMgr_ScriptRun);
                this.localSystemMgr.ScriptModified -= new ScriptModifiedHandler(localSystemMgr_ScriptModified);
                this.localSystemMgr.FileChanged -= new FileChangedHandler(localSystemMgr_FileChanged);
                this.localSystemMgr.UserDiagnosticDataRefreshed -= new EventHandler(localSystemMgr_UserDiagnosticDataRefreshed);
                this.localSystemMgr.Shutdown();
                this.localSystemMgr = null;
            }
            // The QFT and UDP clients are shut down last and cleared, so a later Startup builds
            // new ones.
            if (this.qftClient != null)
            {
                this.qftClient.Shutdown();
                this.qftClient = null;
            }
            if (this.udpClient != null)
            {
                this.udpClient.Shutdown();
                this.udpClient = null;
            }
        }
        #endregion

        #region --- Public Methods ---

        public AccessType CurrentAccessType
        {
            // The setter is private: only ConnectToServer and DisconnectFromServer change the side
            // in use.
            get
            {
                return this.currentAccessType;
            }
            private set
            {
                this.currentAccessType = value;
            }
        }
        public void Startup()
        {
            // An empty string makes init use the SystemMgr constructor without a configuration
            // file.
            init(String.Empty);
        }

        public void Startup(string configFile)
        {
            // Passes the file on to init; a null or empty name behaves like Startup().
            init(configFile);
        }

        protected virtual void init(string configFile)
        {
            // Builds the local manager, posts and starts it, hooks its events, creates the QFT,
            // UDP and remoting clients and the machine manager, then reads the first drawing data.
            // Everything else assumes this has run; the caching subclass refreshes its cache right
            // after it returns.
            trace("SMC Call to Init.", TracingLevel.Information, this);

            // A null or empty configFile selects the parameterless SystemMgr constructor.
            this.localSystemMgr = String.IsNullOrEmpty(configFile) ? new SystemMgr() : new SystemMgr(configFile);
            // Clears the view script to -1 through SetScriptView, which raises ScriptModified for
            // the side the default access type names.
            resetSystemMgrState();

            // always Post first
            switch (localSystemMgr.ConfigFile.HalType)
            {
                // Every hardware type takes the same two steps: Post(false) and then AppInit().
                case HardwareType.Spider0806:
                    this.localSystemMgr.Post(false);
                    localSystemMgr.AppInit();
                    break;
                default:
                    this.localSystemMgr.Post(false);
                    localSystemMgr.AppInit();
                    break;
            }
                        
            // Handlers are attached only after Post and AppInit, so events raised during that
            // start-up are not forwarded.
            this.localSystemMgr.AutoSyncComplete += new EventHandler(localSystemMgr_AutoSyncComplete);
            this.localSystemMgr.EffectComplete += new EventHandler(localSystemMgr_EffectComplete);
            this.localSystemMgr.PixelSpacesChanged += new EventHandler(PS_pixelSpacesChanged);
            this.localSystemMgr.InputConfigLoaded += new EventHandler(localSystemMgr_InputConfigLoaded);
            this.localSystemMgr.DrawingDataChanged += 
                new DrawingDataUpdateHandler(localSystemMgr_DrawingDataChanged);
            this.localSystemMgr.FrontPanelChanged += 
                new FrontPanelRefreshHandler(localSystemMgr_FrontPanelChanged);
            this.localSystemMgr.OutputConfigLoaded += new EventHandler(localSystemMgr_OutputConfigLoaded);
            this.localSystemMgr.StillLoaded += new EventHandler(localSystemMgr_StillLoaded);
            this.localSystemMgr.DataObjectChanged += new DataObjectChangeHandler(localSystemMgr_DataObjectChanged);
            this.localSystemMgr.ScriptRun += new ScriptExecutionHandler(localSystemMgr_ScriptRun);
            this.localSystemMgr.ScriptModified += new ScriptModifiedHandler(localSystemMgr_ScriptModified);
            this.localSystemMgr.FileChanged += new FileChangedHandler(localSystemMgr_FileChanged);
            this.localSystemMgr.UserDiagnosticDataRefreshed += new EventHandler(localSystemMgr_UserDiagnosticDataRefreshed);
            //configure QFT
            this.qftClient = new QFTClient();
            // The UDP client exists from here on but is started against a server only by
            // ConnectToServer.
            this.udpClient = new ClientUdpInterface();

            //attempt to startup the remoting client
            StartupRemotingClient();
            // The machine manager is created after the remoting client and is handed this client
            // to work through.
            machineManager = new SystemMachineMgr();
            machineManager.Startup(this);            

            // GetDrawingData also stores a copy in localDrawingData when the side it reads is the
            // one in use.
            localDrawingData = GetDrawingData(CurrentAccessType);
        }

        void localSystemMgr_UserDiagnosticDataRefreshed(object sender, EventArgs e)
        {
            // Forwards to OnLocalUserDiagnosticsRefreshed, which reads the diagnostic data itself.
            OnLocalUserDiagnosticsRefreshed();
        }        

        private void localSystemMgr_AutoSyncComplete(object sender, EventArgs e)
        {
            // Re-raised with the local manager as sender rather than this client, like the effect
            // and config handlers below.
            trace("SMC Call to 'localSystemMgr_AutoSyncComplete'.", TracingLevel.Information, this);
            if (LocalAutoSyncComplete != null)
            {
                LocalAutoSyncComplete(sender, e);
            }
        }

        private void localSystemMgr_EffectComplete(object sender, EventArgs e)
        {
            trace("SMC Call to 'localSystemMgr_EffectComplete'.", TracingLevel.Information, this);
            if (EffectComplete != null)
            {
                EffectComplete(sender, e);
            }
        }

        private void localSystemMgr_InputConfigLoaded(object sender, EventArgs e)
        {
            trace("SMC Call to 'localSystemMgr_InputConfigLoaded'.", TracingLevel.Information, this);
            if (InputConfigLoaded != null)
            {
                InputConfigLoaded(sender, e);
            }
        }
        private void localSystemMgr_OutputConfigLoaded(object sender, EventArgs e)
        {
            trace("SMC Call to 'localSystemMgr_OutputConfigLoaded'. ", TracingLevel.Information, this);
            if (LocalOutputConfigLoaded != null)
            {
                LocalOutputConfigLoaded(sender, e);
            }
        }

        private void localSystemMgr_StillLoaded(object sender, EventArgs e)
        {
            // The sender must be the layer that loaded the still; any other sender is ignored and
            // no event is raised.
            LayerBase lb = sender as LayerBase;
            if (lb != null)
            {
                string path = lb.LoadedStill;
                trace("SMC Call to 'localSystemMgr_StillLoaded'. " + path, TracingLevel.Information, this);
                if (LocalStillLoaded != null)
                {
                    // The still's path takes the place of the sender.
                    LocalStillLoaded(path, e);
                }                
            }            
        }

        private void localSystemMgr_SourceSelected(object sender, EventArgs e)
        {
            // The sender carries an int, which is traced before the event is raised with it.
            trace("SMC Call to 'localSystemMgr_SourceSelected'. " + ((int)sender).ToString(), TracingLevel.Information, this);
            if (LocalSourceSelected != null)
            {
                LocalSourceSelected(sender, e);
            }
        }

        private void localSystemMgr_DataObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
            // Traces the version and change types, then goes through OnLocalDataObjectChanged so
            // overrides see the change.
            trace(String.Format("Local DataObject Version {0} type(s): {1}",
                e.Version, e.ChangeTypes.ToString()), TracingLevel.Information, this);
            OnLocalDataObjectChanged(e);
        }

        public void PS_pixelSpacesChanged(object sender, EventArgs e)
        {
            // Public, unlike the other local handlers; forwards with the original sender.
            trace("SMC Call to 'PS_pixelSpacesChamged'.", TracingLevel.Information, this);
            if (PixelSpacesChanged != null)
            {
                PixelSpacesChanged(sender, e);
            }
        }

        private int getNextKey(SortedList sl)
        {
            // A SortedList keeps its keys in ascending order, so the last key plus one is above
            // every used ID; the keys must be ints. Example: keys 0, 3 and 7 give 8, and a null or
            // empty list gives 0.
            trace("SMC Call to 'getNextKey'.", TracingLevel.Information, this);
            if (sl == null || sl.Count == 0)
            {
                return 0;
            }
            else
            {
                return ((int)sl.GetKey(sl.Count - 1) + 1);
            }
        }

        private int getSortedListCount(SortedList sl)
        {
            // A null list counts as zero entries.
            trace("SMC Call to 'getSortedListCount'.", TracingLevel.Information, this);
            if (sl == null || sl.Count == 0)
            {
                return 0;
            }
            else
            {
                return sl.Count;
            }
        }

        public bool Save(AccessType t)
        {
            // Saves each selected side and returns false if any save reported failure or the
            // remote call threw. A Remote request while disconnected saves the local manager
            // instead, and Both while disconnected saves only locally.
            trace("SMC Call to 'Save'.", TracingLevel.Information, this);
            bool result = true;
            if ((AccessType.Local == t) || (AccessType.Both == t) || (this.IsConnected == false))
            {
                if (!this.localSystemMgr.Save())
                {
                    result = false;
                }
            }

            // The remote save follows the local one; a failure here does not undo the local save.
            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        trace("SMC Call to 'Save' to Remote System Mgr.", TracingLevel.Information, this);
                        if (!this.remoteSystemMgr.Save())
                        {
                            result = false;
                        }
                    }
                    catch
                    {
                        trace("SMC Exception 'Save' to Remote System Mgr", TracingLevel.Error, this);
                        result = false;
                    }
                }
            }
            return result;
        }

        public bool Save(IPAddress frameIP)
        {
            // Saves any frame on the network by address, through a manager reference from the
            // remoting client, independent of the current connection; false for a null address, no
            // remoting client, no reference or an exception.
            trace("SMC call to External Save", TracingLevel.Information, this);
            try
            {
                if ((frameIP == null) || (this.clientRemotingInterface == null))
                {
                    return false;
                }

                SystemMgr externalSystemMgr = this.clientRemotingInterface.GetSystemMgrRef(frameIP);

                if (externalSystemMgr == null)
                {
                    return false;
                }

                return externalSystemMgr.Save();
            }
            catch
            {
                trace("Exception in external Save command", TracingLevel.Warning, this);
                return false;
            }
        }

        public void Save(AccessType t, ZallaVexConfig config)
        {
            // Routes like Save(AccessType) but returns nothing; a remote exception is only traced.
            if (config == null)
            {
                trace("SMC call to 'Save(ZallaVexConfig)' passed a null ref.", TracingLevel.Failure);
            }

            if ((AccessType.Local == t) || (AccessType.Both == t) || (this.IsConnected == false))
            {
                this.localSystemMgr.Save(config);
                trace("SMC Call to 'Save(ZallaVexConfig)'.", TracingLevel.Information);
            }

            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        this.remoteSystemMgr.Save(config);
                        trace("SMC Call to 'Save(ZallaVexConfig)' to Remote System Mgr.", TracingLevel.Information);
                    }
                    catch
                    {
                        trace("SMC Exception 'Save(ZallaVexConfig)' to Remote System Mgr", TracingLevel.Error);
                    }
                }
            }
        }

        public void Save(AccessType t, ZallaVexConfigData config)
        {
            // The same routing as the ZallaVexConfig overload, for the data form of the
            // configuration.
            if (config == null)
            {
                trace("SMC call to 'Save(ZallaVexConfigData)' passed a null ref.", TracingLevel.Failure);
            }

            if ((AccessType.Local == t) || (AccessType.Both == t) || (this.IsConnected == false))
            {
                this.localSystemMgr.Save(config);
                trace("SMC Call to 'Save(ZallaVexConfigData)'.", TracingLevel.Information);
            }

            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        this.remoteSystemMgr.Save(config);
                        trace("SMC Call to 'Save(ZallaVexConfigData)' to Remote System Mgr.", TracingLevel.Information);
                    }
                    catch
                    {
                        trace("SMC Exception 'Save(ZallaVexConfigData)' to Remote System Mgr", TracingLevel.Error);
                    }
                }
            }
        }
        #endregion
        #region --- Helper Functions ---
        private void trace(string msg)
        {
            //do a 'quick n' dirty trace to the queue
            TraceQueue.Trace(msg, TracingLevel.Information, this);
        }

        private void trace(string msg, TracingLevel level, object This)
        {
            // The source object is passed through as given.
            TraceQueue.Trace(msg, level, This);
        }

        private void trace(string msg, TracingLevel level)
        {
            TraceQueue.Trace(msg, level, this);
        }

        private object GetByIndex(int index, SortedList sl)
        {
            // Returns null for a null list or for an index the list rejects, such as one past the
            // end, instead of throwing.
            trace("SMC Call to 'GetByIndex'.", TracingLevel.Information, this);
            if (sl == null)
            {
                return null;
            }
            else
            {
                object result;
                try
                {
                    result = sl.GetByIndex(index);
                }
                catch
                {
                    trace("SMC Exception 'GetByIndex' to SystemMgrClient Helper.", TracingLevel.Error, this);
                    result = null;
                }
                return result;
            }
        }

        private object GetIndexOfValue(object sender, SortedList sl)
        {
            // Returns the boxed index from SortedList.IndexOfValue, which is -1 when the value is
            // absent, or null for null input or an exception.
            trace("SMC Call to 'GetIndexOfValue'.", TracingLevel.Information, this);
            if (sender == null || sl == null)
            {
                return null;
            }
            else
            {
                object result;
                try
                {
                    result = sl.IndexOfValue(sender);
                }
                catch
                {
                    trace("SMC Exception 'GetIndexOfValue' Running SystemMgrClient Helper.", TracingLevel.Error, this);
                    result = null;
                }
                return result;
            }
        }

        private bool ContainsValue(object sender, SortedList sl)
        {
            // False for null input; otherwise SortedList.ContainsValue, which compares values with
            // Equals.
            trace("SMC Call to 'ContainsValue'.", TracingLevel.Information, this);
            if (sender == null || sl == null)
            {
                return false;
            }
            else
            {
                return sl.ContainsValue(sender);
            }
        }
        #endregion

        #region --- User Diagnostics ---

        public void SetTracingLevel(AccessType t, TracingLevel Level)
        {
            // Remote and Both go to the remote manager without a connection test, as the trace in
            // the catch shows, so with no server set the call ends there as a warning. The local
            // level is set for Local and Both.
            trace("SMC Call to 'SetTracingLevel'", TracingLevel.Information, this);
            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                try
                {
                    this.remoteSystemMgr.SetUDPTracingLevel(Level);
                }
                catch
                {
                    trace("Exception calling 'SetTracingLevel' to remote server", TracingLevel.Warning, this);
                }
            }

            if ((AccessType.Local == t) || (AccessType.Both == t))
            {
                try
                {
                    this.localSystemMgr.SetUDPTracingLevel(Level);
                }
                catch
                {
                    trace("Exception calling 'SetTracingLevel' to local server", TracingLevel.Warning, this);
                }
            }
        }

        public TracingLevel GetTracingLevel(AccessType t)
        {
            // Remote and Both return the server's level; if that throws, including when no server
            // is set, the local level is returned, and Information when the local read fails too.
            trace("SMC Call to 'GetTracingLevel'", TracingLevel.Information, this);
            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                try
                {
                    return this.remoteSystemMgr.GetUDPTracingLevel();
                }
                catch
                {
                    trace("Exception calling 'GetTracingLevel' to remote server", TracingLevel.Warning, this);
                }
            }

            try
            {
                return this.localSystemMgr.GetUDPTracingLevel();
            }
            catch (Exception e)
            {
                trace("Exception getting tracing level from local system: " + e.Message, TracingLevel.Warning, this);
                return TracingLevel.Information;
            }
        }

        //these are currently local only
        public string DataRoot { get { return this.localSystemMgr.DataRoot; } }       
        public string ImageFolder { get { return this.localSystemMgr.ImageFolder; } }
        public string ScriptFolder { get { return this.localSystemMgr.ScriptFolder; } }
        public bool ResetUserDiagnosticErrorCounters(AccessType t)
        {
            // Remote and Both act only on the server and give false when disconnected or on an
            // exception; only Local reaches the local manager.
            trace("SMC call to ResetUserDiagnosticErrorCounters", TracingLevel.Information, this);
            if ((AccessType.Remote == t) || (AccessType.Both == t))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        return this.remoteSystemMgr.ResetUserDiagnosticErrorCounters();
                    }
                    catch (Exception e)
                    {
                        trace("Exception in ResetUserDiagnosticErrorCounters: " + e.Message, TracingLevel.Warning, this);
                    }
                }

                return false;
            }
            else
            {
                try
                {
                    return this.localSystemMgr.ResetUserDiagnosticErrorCounters();
                }
                catch (Exception e)
                {
                    trace("Exception in ResetUserDiagnosticErrorCounters: " + e.Message, TracingLevel.Warning, this);
                    return false;
                }
            }
        }
        public bool RunUserDiagnosticsNow(AccessType t)
        {
            // The same routing as ResetUserDiagnosticErrorCounters: Both means the server only,
            // and a missing server gives false.
            trace("SMC call to RunUserDiagnosticsNow", TracingLevel.Information, this);
            if ((AccessType.Remote == t) || (AccessType.Both == t))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        return this.remoteSystemMgr.RunUserDiagnosticsNow();
                    }
                    catch (Exception e)
                    {
                        trace("Exception in RunUserDiagnosticsNow: " + e.Message, TracingLevel.Warning, this);
                    }
                }

                return false;
            }
            else
            {
                try
                {
                    return this.localSystemMgr.RunUserDiagnosticsNow();
                }
                catch (Exception e)
                {
                    trace("Exception in RunUserDiagnosticsNow: " + e.Message, TracingLevel.Warning, this);
                    return false;
                }
            }
        }
        public virtual ServerDiagnosticsData GetUserDiagnosticData(AccessType t)
        {
            // Remote and Both read the server and give null when disconnected or on failure, with
            // no local fallback; Local reads the local manager, null on failure. Virtual so the
            // caching subclass can answer from its copy.
            trace("SMC call to GetUserDiagnosticData", TracingLevel.Information, this);
            if ((AccessType.Remote == t) || (AccessType.Both == t))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        return this.remoteSystemMgr.GetUserDiagnosticData();
                    }
                    catch (Exception e)
                    {
                        trace("Exception getting user diagnostic data: " + e.Message, TracingLevel.Warning, this);
                    }
                }
                return null;
            }
            else
            {
                try
                {
                    return this.localSystemMgr.GetUserDiagnosticData();
                }
                catch (Exception e)
                {
                    trace("Exception getting user diagnostic data: " + e.Message, TracingLevel.Warning, this);
                    return null;
                }
            }
        }

        #endregion

        #region --- BasicPreset Methods ---
        public BasicPresetSortedList GetBasicPresets(AccessType t)
        {
            // Only Remote reads the server's presets; Both and Local read the local list, and a
            // remote exception also falls back to it.
            trace("SMC Call to 'BasicPresetSortedList'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote) && this.IsConnected)
            {
                try
                {
                    return this.remoteSystemMgr.BasicPresets;
                }
                catch
                {
                    trace("SMC Exception 'BasicPresetSortedList' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            return this.localSystemMgr.BasicPresets;
        }

        public BasicPreset GetBasicPreset(AccessType t, int presetID)
        {
            // Only Remote reads from the server while connected; any other case, or a remote
            // exception, returns the local manager's preset with that ID.
            trace("SMC Call to 'GetBasicPreset'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote) && this.IsConnected)
            {
                try
                {
                    trace("SMC SysMgrClient call for " + t + " 'GetBasicPreset' is a success.", TracingLevel.Success, this);
                    return this.remoteSystemMgr.GetBasicPreset(presetID);
                }
                catch
                {
                    trace("SMC Exception 'GetBasicPreset' List from " + t + " Remote System Manager", TracingLevel.Error, this);
                }
            }
            return this.localSystemMgr.GetBasicPreset(presetID);
        }

        public BasicPreset LearnBasicPreset(AccessType t)
        {
            // Both learns on both managers; the server's preset is returned when it gave one and
            // the local one otherwise. Remote while disconnected learns locally. Example: Both
            // with the server returning null returns the local preset.
            BasicPreset result = null;
            trace("SMC Call to 'LearnBasicPreset'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        trace("SMC 'LearnBasicPreset' for " + t + "was a success.", TracingLevel.Success);
                        result = this.remoteSystemMgr.LearnBasicPreset();
                    }
                    catch
                    {
                        trace("SMC Exception 'LearnBasicPreset' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if ((t == AccessType.Local) || (t == AccessType.Both) || (this.IsConnected == false))
            {
                trace("SMC 'LearnBasicPreset' for " + t + " was a success.", TracingLevel.Success);
                BasicPreset b = this.localSystemMgr.LearnBasicPreset();
                if (null == result)
                {
                    result = b;
                }
            }
            return result;
        }

        public BasicPreset LearnBasicPreset(AccessType t, int presetID)
        {
            // Unlike the overload without an ID, Both returns as soon as the server has learned
            // the preset, so the local manager does not learn it, and a remote exception returns
            // null with no local attempt. Remote while disconnected learns locally.
            trace("SMC Call to 'LearnBasicPreset'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        trace("SMC 'LearnBasicPreset' for " + t + " was a success.", TracingLevel.Success);
                        return this.remoteSystemMgr.LearnBasicPreset(presetID);
                    }
                    catch
                    {
                        trace("SMC Exception 'LearnBasicPreset' to Remote System Mgr", TracingLevel.Error, this);
                        return null;
                    }
                }
            }
            if ((t == AccessType.Local) || (t == AccessType.Both) || (this.IsConnected == false))
            {
                trace("SMC 'LearnBasicPreset' for " + t + " was a success.", TracingLevel.Success);
                return this.localSystemMgr.LearnBasicPreset(presetID);
            }
            return null;
        }

        public void RemoveBasicPreset(AccessType t, int presetID)
        {
            // The local removal runs first for Local, Both or a disconnected Remote; the server
            // copy is removed after it while connected.
            trace("SMC Call to 'RemoveBasicPreset'.", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (this.IsConnected == false))
            {
                this.localSystemMgr.RemoveBasicPreset(presetID);
                trace("SMC 'RemoveBasicPreset' to" + t + " System Mgr was a success.", TracingLevel.Success, this);
            }
            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        this.remoteSystemMgr.RemoveBasicPreset(presetID);
                        trace("SMC 'RemoveBasicPreset' to Remote System Mgr", TracingLevel.Success, this);
                    }
                    catch
                    {
                        trace("SMC Exception 'RemoveBasicPreset' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void ClearBasicPresets(AccessType t)
        {
            // Clears the local list (also for a disconnected Remote), then the server's while
            // connected; a server exception leaves the local clear in place.
            trace("SMC Call to 'ClearBasicPresets'.", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (this.IsConnected == false))
            {
                this.localSystemMgr.ClearBasicPresets();
            }

            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        this.remoteSystemMgr.ClearBasicPresets();
                    }
                    catch
                    {
                        trace("SMC Exception 'ClearBasicPresets' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void ApplyBasicPresets(AccessType t, BasicPresetSortedList presets)
        {
            // A null list does nothing. The server is updated before the local manager here, the
            // reverse of the single-preset apply below.
            trace("SMC Call to 'ApplyBasicPresets'.", TracingLevel.Information, this);
            if (null == presets)
            {
                trace("Supplied presets list was null; returning without action", TracingLevel.Warning, this);
                return;
            }

            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                try
                {
                    if (this.IsConnected)
                    {
                        this.remoteSystemMgr.ApplyBasicPresets(presets);
                    }
                }
                catch
                {
                    trace("SMC Exception 'ApplyBasicPresets' to Remote SystemMgr", TracingLevel.Error, this);
                }
            }

            if ((AccessType.Local == t) || (AccessType.Both == t) || (this.IsConnected == false))
            {
                this.localSystemMgr.ApplyBasicPresets(presets);
            }
        }

        public void ApplyBasicPreset(AccessType t, int presetID, int dur)
        {
            // dur is passed unchanged to both managers; local first, then the server while
            // connected.
            trace("SMC Call to 'ApplyBasicPreset'.", TracingLevel.Information, this);

            if ((t == AccessType.Local) || (t == AccessType.Both) || (this.IsConnected == false))
            {
                this.localSystemMgr.ApplyBasicPreset(presetID, dur);
            }
            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        this.remoteSystemMgr.ApplyBasicPreset(presetID, dur);
                    }
                    catch
                    {
                        trace("SMC Exception 'ApplyBasicPreset' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void ApplyBasicPreset(AccessType t, int presetID, int dur, ulong mask)
        {
            trace("SMC Call to 'ApplyBasicPreset'.", TracingLevel.Information, this);

            // mask is unsigned, so this test holds only for 0: a mask with no bits set returns
            // before either manager is called.
            if (0 >= mask)
            {
                //early exit; nothing to apply
                return;
            }

            if ((t == AccessType.Local) || (t == AccessType.Both) || (this.IsConnected == false))
            {
                this.localSystemMgr.ApplyBasicPreset(presetID, dur, mask);
            }
            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        this.remoteSystemMgr.ApplyBasicPreset(presetID, dur, mask);
                    }
                    catch
                    {
                        trace("SMC Exception 'ApplyBasicPreset' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void AddBasicPreset(AccessType t, int id, BasicPreset bp)
        {
            // Adds under the given id on each side selected; a Remote call while disconnected adds
            // locally.
            trace("SMC Call to 'AddBasicPreset'.", TracingLevel.Information, this);

            if ((t == AccessType.Local) || (t == AccessType.Both) || (this.IsConnected == false))
            {
                this.localSystemMgr.AddBasicPreset(id, bp);
            }
            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        this.remoteSystemMgr.AddBasicPreset(id, bp);
                    }
                    catch
                    {
                        trace("SMC Exception 'AddBasicPreset' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        #endregion

        #region --- Effect Methods ---

        public EffectSortedList GetEffects(AccessType t)
        {
            // Only Remote reads the server's effects; Both reads the local list, as does a remote
            // exception.
            trace("SMC Call to 'GetEffects'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote) && this.IsConnected)
            {
                try
                {
                    return this.remoteSystemMgr.Effects;
                }
                catch
                {
                    trace("SMC Exception 'GetEffects' from Remote System Manager", TracingLevel.Error, this);
                }
            }
            return this.localSystemMgr.Effects;
        }

        public void RunEffect(AccessType t, int effectID, int layerID)
        {
            // Runs locally for Local, Both, or a disconnected Remote, then on the server for
            // Remote and Both while connected.
            trace("SMC Call to 'RunEffect'.", TracingLevel.Information, this);

            if ((t == AccessType.Local) || (t == AccessType.Both) || (this.IsConnected == false))
            {
                this.localSystemMgr.RunEffect(effectID, layerID);
            }

            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        this.remoteSystemMgr.RunEffect(effectID, layerID);
                    }
                    catch
                    {
                        trace("SMC Exception 'RunEffect' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }
        #endregion

        #region Effects

        public Effect GetEffect(AccessType t, int effectID)
        {
            // Only Remote reads the server; an exception returns the local effect with the same
            // ID, as the trace says.
            trace("SMC Call to 'GetEffect'.", TracingLevel.Information, this);
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetEffect(effectID);
                }
                catch
                {
                    trace("SMC Exception 'GetEffect' to Remote System Mgr -- using local data", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.GetEffect(effectID);
        }

        public int GetNextEffectID(AccessType t)
        {
            // Gives the next free ID of the side read, one above its highest key. Example: remote
            // effects keyed 2 and 5 give 6. Both and Local use the local list, as does a remote
            // exception.
            trace("SMC Call to 'GetNextEffectID'.", TracingLevel.Information, this);
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return getNextKey(remoteSystemMgr.Effects);
                }
                catch
                {
                    trace("SMC Exception 'GetNextEffectID' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            return getNextKey(localSystemMgr.Effects);
        }

        public bool AddEffect(AccessType t, Effect effect)
        {
            // An ID of -1 asks for a new one from GetNextEffectID(t), written into the effect
            // before storing, so the caller's object carries it afterwards. For Both that ID comes
            // from the local list yet is used on the server too. Returns true for any non-null
            // effect, even when the remote add threw.
            trace("SMC Call to 'AddEffect'.", TracingLevel.Information, this);
            if (effect == null) return false;
            int id = effect.ID;
            if (id == -1)
            {
                id = GetNextEffectID(t);
                effect.ID = id;
            }
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        // ask remote system mgr to add a new effect
                        remoteSystemMgr.AddEffect(id, effect);
                    }
                    catch
                    {
                        trace("SMC Exception 'AddEffect' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                // locally add a new effect as well
                localSystemMgr.AddEffect(id, effect);
            }
            return true;
        }

        public bool RemoveEffect(AccessType t, int effectID)
        {
            // Local returns true once removed locally. Both removes locally, then returns true
            // only if the server removal succeeded. Remote removes only on the server, with no
            // local fallback, and gives false without a connection or on an exception.
            trace("SMC Call to 'RemoveEffect'.", TracingLevel.Information, this);
            if (t == AccessType.Local || t == AccessType.Both)
            {
                // remove it localy
                localSystemMgr.RemoveEffect(effectID);
                // only return true if the only access type
                if (t == AccessType.Local) return true;
            }
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        trace("SMC Call to REMOTE 'RemoveEffect'.", TracingLevel.Information, this);
                        remoteSystemMgr.RemoveEffect(effectID);
                        return true;
                    }
                    catch
                    {
                        trace("SMC Exception 'RemoveEffect' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return false;
        }

        #endregion

        #region Treatments

        public virtual TreatmentSortedList GetTreatmentList(AccessType t)
        {
            // Here Both reads the server, unlike GetEffects; the local list is used when
            // disconnected or after an exception. Virtual for the caching subclass.
            trace("SMC Access Call to 'GetTreatmentList'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
                try
                {
                    return remoteSystemMgr.Treatments;
                }
                catch
                {
                    trace("SMC Exception 'GetTreatmentList' from Remote System Mgr", TracingLevel.Error, this);
                }

            return localSystemMgr.Treatments;
        }

        public virtual Treatment GetTreatment(AccessType t, int treatmentID)
        {
            // Both reads the server while connected; the local treatment is returned when
            // disconnected or after an exception.
            trace("SMC Access Call to 'GetTreatment'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
                try
                {
                    return remoteSystemMgr.GetTreatment(treatmentID);
                }
                catch
                {
                    trace("SMC Exception 'GetTreatment' from Remote System Mgr", TracingLevel.Error, this);
                }

            return localSystemMgr.GetTreatment(treatmentID);
        }

        public virtual void LearnTreatment(AccessType t, MixerBus bus, int LayerID, string Name)
        {
            // Builds a treatment from the layer's current state on each side, names it and adds it
            // with ID -1. A null or empty name does nothing. Remote while disconnected learns
            // nothing, since the local branch needs Local or Both.
            trace("SMC Access Call to 'LearnTreatment' on Layer ID " + LayerID + ".", TracingLevel.Information, this);
            if (Name == null || Name.Length == 0)
            {
                trace("Unable to 'LearnTreatment' without a name", TracingLevel.Warning, this);
                return;
            }
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
            {
                try
                {
                    Treatment tmp = remoteSystemMgr.GetTreatmentFromLayer(bus, LayerID);
                    tmp.Name = Name;    // set the treatment name before storing it in the remote list
                    remoteSystemMgr.AddTreatment(-1, tmp);
                }
                catch (System.Exception e)
                {
                    trace("Exception in Remote LearnTreatment: " + e.Message, TracingLevel.Warning, this);
                }
            }
            if (t == AccessType.Local || t == AccessType.Both)
            {
                Treatment tmp = localSystemMgr.GetTreatmentFromLayer(bus, LayerID);
                tmp.Name = Name;    // set the treatment name before storing it in the local list
                localSystemMgr.AddTreatment(-1, tmp);
            }
        }

        public virtual void ClearTreatmnet(AccessType t, MixerBus bus, List<int> layerIDs)
        {
            // Clears treatments from the given layers; a null or empty list does nothing. The
            // server goes first, and a Remote call while disconnected clears nothing.
            trace("SMC Access Call to 'ClearTreatment'.", TracingLevel.Information, this);
            if (layerIDs == null || layerIDs.Count == 0)
            {
                trace("LayerID array supplied in 'ClearTreatment' call was null or empty.  Aborting.", TracingLevel.Warning, this);
                return;
            }
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
            {
                try
                {
                    remoteSystemMgr.ClearTreatment(bus, layerIDs, true);
                }
                catch
                {
                    trace("SMC Exception 'ClearTreatment' on Remote System Mgr", TracingLevel.Error, this);
                }
            }
            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.ClearTreatment(bus, layerIDs, true);
            }
        }


        public virtual void AddTreatment(AccessType t, int treatmentID, Treatment treatment)
        {
            // The server copy is added first while connected; the local one only for Local or
            // Both.
            trace("SMC Access Call to 'AddTreatment'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
                try
                {
                    remoteSystemMgr.AddTreatment(treatmentID, treatment);
                }
                catch
                {
                    trace("SMC Exception 'Add Treatment' to Remote System Mgr", TracingLevel.Error, this);
                }
            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.AddTreatment(treatmentID, treatment);
        }

        public void ApplyTreatment(AccessType t, MixerBus bus, int treatmentID, params int[] layerIDs)
        {
            // layerIDs is params, so callers may list IDs one by one; each manager gets its own
            // List copy of them. An empty call does nothing.
            trace("SMC Access Call to 'ApplyTreatment'.", TracingLevel.Information, this);
            if (layerIDs == null || layerIDs.Length == 0)
            {
                trace("LayerID list supplied in 'ApplyTreatment' call was null or empty.", TracingLevel.Warning, this);
                return;
            }
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
                try
                {
                    List<int> l;
                    remoteSystemMgr.ApplyTreatment(bus, (l = new List<int>(layerIDs)), treatmentID, true);
                }
                catch
                {
                    trace("SMC Exception 'ApplyTreatment' to Remote System Mgr", TracingLevel.Error, this);
                }
            if (t == AccessType.Local || t == AccessType.Both)
            {
                List<int> l;
                localSystemMgr.ApplyTreatment(bus, (l = new List<int>(layerIDs)), treatmentID, true);
            }
        }

        public virtual void RemoveTreatment(AccessType t, int treatmentID)
        {
            // The server first while connected, then the local manager for Local and Both.
            trace("SMC Call to 'RemoveTreatment'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
                try
                {
                    remoteSystemMgr.RemoveTreatment(treatmentID);
                }
                catch
                {
                    trace("SMC Exception in 'RemoveTreatment' on Remote System Mgr", TracingLevel.Error, this);
                }
            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.RemoveTreatment(treatmentID);
        }

        public virtual void SetTreatmentDefault(AccessType t, int treatmentID)
        {
            // Marks the treatment as the default on each side selected, server first.
            trace("SMC Call to 'SetTreatmentDefault'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
                try
                {
                    remoteSystemMgr.SetTreatmentDefault(treatmentID);
                }
                catch
                {
                    trace("SMC Exception in 'RemoveTreatment' on Remote System Mgr", TracingLevel.Error, this);
                }
            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.SetTreatmentDefault(treatmentID);
        }

        #endregion

        #region Sources

        public virtual SourceSortedList GetSources(AccessType t)
        {
            // Only Remote reads the server. Virtual; the caching subclass answers from its copy
            // when t is the access type in use.
            trace("SMC Call to 'GetSources'.", TracingLevel.Information, this);
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.Sources;
                }
                catch
                {
                    trace("SMC Exception 'GetSources' List from Remote System Manager", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.Sources;
        }

        public void SelectSources(AccessType t, string name, MixerBus bus, int layerID)
        {
            // Selects without updating elements or clearing configuration mode.
            SelectSources(t, name, bus, layerID, false, false);
        }

        public void SelectSources(AccessType t, string name, MixerBus bus, int layerID, bool updateElement, bool clearConfigMode)
        {
            trace("SMC Call to 'SelectSources'.", TracingLevel.Information, this);
            // Both selects the source on the remote manager while connected and on the local one
            // as well. A Remote request while disconnected selects nothing.
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
            {
                try
                {
                    remoteSystemMgr.SelectSource(name, bus, layerID, updateElement, clearConfigMode);
                }
                catch
                {
                    trace("SMC Exception 'SelectSources' from Remote System Manager", TracingLevel.Error, this);
                }
            }
            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.SelectSource(name, bus, layerID, updateElement, clearConfigMode);
            }
        }

        public virtual Source GetSource(AccessType t, string name)
        {
            // A null name returns null before either manager is asked; only Remote reads the
            // server.
            trace("SMC Call to 'GetSource'.", TracingLevel.Information, this);
            if (name == null) return null;
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetSource(name);
                }
                catch
                {
                    trace("SMC Exception 'GetSource' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.GetSource(name);
        }

        public virtual void AddSource(AccessType t, Source source)
        {
            // A null source is traced as an error and ignored. Local, Both or a disconnected
            // Remote add locally; Remote and Both then add on the server while connected.
            trace("SMC Call to 'AddSource'." + t.ToString(), TracingLevel.Information, this);
            if (source == null)
            {
                trace("SMC 'AddSource' is null", TracingLevel.Error, this);
                return;
            }
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
                localSystemMgr.AddSource(source);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                    try
                    {
                        remoteSystemMgr.AddSource(source);
                    }
                    catch
                    {
                        trace("SMC Exception 'AddSource' to Remote System Mgr", TracingLevel.Error, this);
                    }
            }
        }

        public virtual void RemoveSource(AccessType t, string sName)
        {
            // Remote while disconnected removes nothing, unlike AddSource and EditSource, which
            // fall back to the local manager.
            trace("SMC Call to 'RemoveSource'.", TracingLevel.Information, this);
            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.RemoveSource(sName);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                    try
                    {
                        remoteSystemMgr.RemoveSource(sName);
                    }
                    catch
                    {
                        trace("SMC Exception 'RemoveSource' to Remote System Mgr", TracingLevel.Error, this);
                    }
            }
        }

        public virtual void EditSource(AccessType t, string origName, Source editedSource)
        {
            // origName names the source being replaced, so the edit can also rename it; a null
            // editedSource does nothing.
            trace("SMC Call to 'EditSource'." + t.ToString(), TracingLevel.Information, this);
            if (editedSource == null)
            {
                trace("SMC 'EditSource' is null", TracingLevel.Error, this);
                return;
            }
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
                localSystemMgr.EditSource(origName, editedSource);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                    try
                    {
                        remoteSystemMgr.EditSource(origName, editedSource);
                    }
                    catch
                    {
                        trace("SMC Exception 'EditSource' to Remote System Mgr", TracingLevel.Error, this);
                    }
            }
        }


        #endregion

        #region Layers

        public int GetLayerCount(AccessType t)
        {
            // Only Remote reads the server's count; a failing server gives the local count.
            trace("SMC Call to 'GetLayerCount'.", TracingLevel.Information, this);
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetLayerCount();
                }
                catch
                {
                    trace("SMC Exception 'GetLayerCount' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.GetLayerCount();
        }

        public void BumpWindows(AccessType t, List<int> LayerIDs, LayerResizeOptions resizeOptions)
        {
            // A null or empty layer list does nothing. Local goes first for Local and Both.
            trace("SMC Call to 'BumpWindows' (size).", TracingLevel.Information, this);
            if (LayerIDs == null || LayerIDs.Count <= 0)
            {
                trace("SMC Call to 'BumpWindows' provided empty layer count.  Call cancelled.", TracingLevel.Warning, this);
                return;
            }
            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.BumpWindows(LayerIDs, resizeOptions);
            // Remote and Both send the resize to the remote manager, without an IsConnected check.
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                try
                {
                    remoteSystemMgr.BumpWindows(LayerIDs, resizeOptions);
                }
                catch
                {
                    trace("SMC Exception 'BumpWindows' (size) to Remote SystemMgr", TracingLevel.Error, this);
                }
            }
        }

        public void BumpWindows(AccessType t, List<int> layerIDs, LayerRepositionOptions options)
        {
            // A null or empty layer list does nothing; the trace records the offset type and the
            // horizontal and vertical offsets.
            if (layerIDs == null || layerIDs.Count <= 0)
            {
                trace("SMC Call to 'BumpWindows' provided empty layer count.  Call cancelled.", TracingLevel.Warning, this);
                return;
            }
            string tmp = string.Format("SMC Call to BumpWindows: {0} X={1}, Y={2}.", options.OffsetType, options.HOffset, options.VOffset);

            trace(tmp, TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.BumpWindows(layerIDs, options);
            // Remote and Both send the reposition to the remote manager, without an IsConnected
            // check.
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                try
                {
                    remoteSystemMgr.BumpWindows(layerIDs, options);
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'BumpWindows' to Remote SystemMgr: " + e.Message, TracingLevel.Error, this);
                }
            }
        }

        public void ApplyLayerAlignment(AccessType t, LayerAlignmentOptions options)
        {
            // A null options object returns at once; the server is aligned first while connected,
            // then the local manager for Local and Both.
            trace("SMC Call to 'ApplyLayerAlignment'.", TracingLevel.Information, this);
            if (options == null)
            {
                trace("SMC Call to 'ApplyLayerAlignment' was passed a 'null' for options.", TracingLevel.Warning, this);
                return;
            }
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
            {
                try
                {
                    remoteSystemMgr.ApplyLayerAlignment(options);
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'ApplyLayerAlignment' to Remote SystemMgr" + e.Message, TracingLevel.Error, this);
                }
            }
            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.ApplyLayerAlignment(options);
            }
        }

        public LayerBase GetLayer(AccessType t, MixerBus bus, int layerID)
        {
            // Only Remote reads the server's layer; a remote exception returns the local layer
            // with that bus and ID.
            trace("SMC Call to 'GetLayer'.", TracingLevel.Information, this);
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetLayer(bus, layerID);
                }
                catch
                {
                    trace("SMC Exception 'GetLayer' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.GetLayer(bus, layerID);
        }

        public void ClearThumbNailsFromLayers(AccessType t)
        {
            // Clears local thumbnails for Local, Both or a disconnected Remote, then the server's
            // while connected.
            trace("SMC Call to 'ClearThumbNailsFromLayers'.", TracingLevel.Information, this);
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
                localSystemMgr.ClearThumbNailsFromLayers();
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.ClearThumbNailsFromLayers();
                    }
                    catch
                    {
                        trace("SMC Exception 'ClearThumbNailsFromLayers' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        #endregion

        public KeyFrame GetKeyframeFromLayer(AccessType t, MixerBus bus, int layerID)
        {
            // Remote and Both read the server's keyframe; the local one is returned when
            // disconnected or after an exception.
            trace("SMC Call to 'GetKeyframeFromLayer'.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.GetKeyFrameFromLayer(bus, layerID);
                    }
                    catch
                    {
                        trace("SMC Exception in 'GetKeyFrameFromLayer' from Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return localSystemMgr.GetKeyFrameFromLayer(bus, layerID);
        }

        /// <summary>
        /// The multiviewers running now: the outputs in operator monitor mode, each with its
        /// output ID, name and frame (from the drawing data of the same side). Empty when that
        /// side cannot be read.
        /// </summary>
        public List<FenvoRix.Multiviewer.MultiviewerConfigData> GetActiveMultiviewerConfigs(AccessType t)
        {
            // A null drawing data, such as from a remote read while disconnected, gives an empty
            // list.
            DrawingData data = GetDrawingData(t);
            if (data == null)
                return new List<FenvoRix.Multiviewer.MultiviewerConfigData>();
            // Example: outputs 1 and 3 in OpMon mode on frame 0 give two entries, IDs 1 and 3,
            // each with FrameId 0.
            return data.Outputs
                .Where(o => o.OutputMode == OutputMode.OpMon)
                .Select(o => new FenvoRix.Multiviewer.MultiviewerConfigData { ID = o.ID, Name = o.Name, FrameId = o.FrameID })
                .ToList();
        }

        /// <summary>
        /// The stored multiviewer configurations that can be loaded onto a running multiviewer:
        /// the user output configs in operator monitor mode (each holds a monitor layout). An
        /// output config is not tied to a frame, so each is listed once for every frame that runs
        /// a multiviewer (GetActiveMultiviewerConfigs), with that frame's ID.
        /// </summary>
        public List<FenvoRix.Multiviewer.MultiviewerConfigData> GetInactiveMultiviewerConfigs(AccessType t)
        {
            var result = new List<FenvoRix.Multiviewer.MultiviewerConfigData>();
            OutputConfigSortedList configs = GetUserOutputConfigs(t);
            if (configs == null)
                return result;

            // Factory configs are left out; only user configs in OpMon mode count as layouts.
            List<OutputConfig> layouts = configs.Values.OfType<OutputConfig>()
                .Where(c => c.Mode == OutputMode.OpMon && !c.IsFactory)
                .ToList();
            // Example: multiviewers running on frames 0 and 2 with three layouts stored give six
            // entries, three per frame. Distinct keeps a frame with two running multiviewers from
            // listing its layouts twice.
            foreach (int frameId in GetActiveMultiviewerConfigs(t).Select(m => m.FrameId).Distinct())
            {
                foreach (OutputConfig layout in layouts)
                    result.Add(new FenvoRix.Multiviewer.MultiviewerConfigData { ID = layout.ID, Name = layout.Name, FrameId = frameId });
            }
            return result;
        }

        public DrawingData GetDrawingData(AccessType t)
        {
            // Remote and Both read the server and give null when disconnected or on an exception,
            // with no local fallback. The data read also replaces localDrawingData, as a copy,
            // when its side is the one in use; the caller gets the uncopied object.
            trace("SMC Call to 'GetDrawingData'.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        DrawingData d = remoteSystemMgr.GetDrawingData();
                        if ((CurrentAccessType == AccessType.Remote) || (CurrentAccessType == AccessType.Both))
                            localDrawingData = new DrawingData(d);
                        return d;
                    }
                    catch
                    {
                        trace("SMC Exception in 'GetDrawingData' to Remote System Mgr", TracingLevel.Error, this);
                        return null;
                    }
                }
                else
                    return null;
            }
            else
            {
                DrawingData d = localSystemMgr.GetDrawingData();
                if (CurrentAccessType == AccessType.Local)
                    localDrawingData = new DrawingData(d);
                return d;
            }
        }

        public void LoadStillOnLayer(AccessType t, MixerBus bus, int layerID, string fileName)
        {
            // For the server the file is first put in place by EnsureStillAtServer. fileName is
            // passed by ref, so it may change to the image folder copy, and for Both the local
            // load below uses that changed path. The remote load is skipped when the file cannot
            // be placed.
            trace("SMC Call to 'LoadStillOnLayer'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        if (this.EnsureStillAtServer(ref fileName))
                        {
                            remoteSystemMgr.LoadStillOnLayer(bus, layerID, fileName);
                        }
                    }
                    catch
                    {
                        trace("SMC Exception in 'LoadStillOnLayer' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
            {
                localSystemMgr.LoadStillOnLayer(bus, layerID, fileName);
            }
        }

        public void ClearStill(AccessType t, List<int> layers)
        {
            // A null or empty layer list does nothing. The remote branch runs for Remote and Both
            // without an IsConnected check; the local one for Local and Both.
            trace("SMC call to 'ClearStill'.", TracingLevel.Information, this);
            if (layers == null || layers.Count == 0)
            {
                trace("SMC call to 'ClearStill' contained null or empty layer count.  Call aborted", TracingLevel.Warning, this);
                return;
            }
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                try
                {
                    remoteSystemMgr.ClearStill(layers);
                }
                catch
                {
                    trace("SMC Exception in 'ClearStill' on Remote System Mgr.", TracingLevel.Error, this);
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
            {
                localSystemMgr.ClearStill(layers);
            }
        }

        #region Getting Source Information for Layers

        public virtual Source GetSourceOnLayer(AccessType t, MixerBus bus, int layerID)
        {
            // Remote and Both read the server's source; disconnected or failing servers give the
            // local one. Virtual: the caching subclass first looks the source up from its drawing
            // data.
            trace("SMC Call to 'GetSourceOnLayer'", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.GetSourceOnLayer(bus, layerID);
                    }
                    catch
                    {
                        trace("SMC Exception in 'GetSourceOnLayer' from Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return localSystemMgr.GetSourceOnLayer(bus, layerID);
        }
        #endregion

        public void ClearAllLayers(AccessType t, MixerBus bus, int Duration)
        {
            // Duration goes to both managers unchanged; the server is cleared first while
            // connected, then the local manager for Local and Both.
            trace("SMC Call to 'ClearAllLayers'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.ClearAllLayers(bus, Duration);
                    }
                    catch
                    {
                        trace("SMC Exception in 'ClearAllLayers' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.ClearAllLayers(bus, Duration);
        }

        public void LayerFreezeToggle(AccessType t, MixerBus bus, List<int> layerIDs)
        {
            // Toggles the freeze of each listed layer, server first; a Remote call while
            // disconnected does nothing.
            trace("SMC Call to 'LayerFreezeToggle'", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.LayerFreezeToggle(bus, layerIDs);
                    }
                    catch (Exception e)
                    {
                        trace("Exception in 'LayerFreezeToggle': " + e.Message, TracingLevel.Warning, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.LayerFreezeToggle(bus, layerIDs);
        }

        public void LayerFreeze(AccessType t, MixerBus bus, int layerID, bool freeze)
        {
            // Sets the freeze state explicitly instead of toggling, server first.
            trace("SMC Call to 'LayerFreeze'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.LayerFreeze(bus, layerID, freeze);
                    }
                    catch
                    {
                        trace("SMC Exception in 'LayerFreeze' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.LayerFreeze(bus, layerID, freeze);
        }

        public virtual void LayerAlwaysRelative(AccessType t, int layerID, bool alwaysRelative)
        {
            // Server first while connected, then local for Local and Both.
            trace("SMC Call to 'LayerAlwaysRelative'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.LayerAlwaysRelative(layerID, alwaysRelative);
                    }
                    catch
                    {
                        trace("SMC Exception in 'LayerAlwaysRelative' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
            {
                localSystemMgr.LayerAlwaysRelative(layerID, alwaysRelative);
            }
        }

        public void LayerSendBack(AccessType t, int LayerID)
        {
            // Sends the layer back one step on each side selected.
            trace("SMC Call to 'LayerSendBack'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                    try
                    {
                        remoteSystemMgr.LayerSendBack(LayerID);
                    }
                    catch
                    {
                        trace("SMC Exception in 'LayerSendBack' to Remote System Mgr", TracingLevel.Error, this);
                    }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.LayerSendBack(LayerID);
        }

        public void LayerResetAllPriority(AccessType t)
        {
            // Builds the IDs 0 to count-1 of each side and resets them through LayerResetPriority.
            // Example: a layer count of 4 gives layers 0, 1, 2 and 3. The remote count is read
            // without a connection test, so with no server the exception is traced and only the
            // local side, if asked, goes on.
            trace("SMC Call to 'LayerResetAllPriority'.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                try
                {
                    int n = remoteSystemMgr.GetLayerCount();
                    List<int> allLayers = new List<int>();

                    for (int i = 0; i < n; i++)
                    {
                        allLayers.Add(i);
                    }
                    LayerResetPriority(AccessType.Remote, allLayers);
                }
                catch
                {
                    trace("SMC Exception in 'LayerResetAllPriority' to remote system mgr", TracingLevel.Error, this);
                }
            }
            if (t == AccessType.Local || t == AccessType.Both)
            {
                int n = localSystemMgr.GetLayerCount();
                List<int> allLayers = new List<int>();

                for ( int i = 0; i < n ; i++ )
                {
                    allLayers.Add(i);
                }
                LayerResetPriority(AccessType.Local, allLayers);
            }
        }
 
        public void LayerResetPriority(AccessType t, List<int> layerIDs)
        {
            // Each listed layer is sent back one step at a time until its Priority reads 0; a
            // layer its manager does not return is skipped. Example: a layer at priority 3 takes
            // three LayerSendBack calls. A null or empty list does nothing.
            trace("SMC Call to 'LayerResetPriority'.", TracingLevel.Information, this);

            if (layerIDs == null || layerIDs.Count == 0)
            {
                trace("SMC Call to 'LayerResetPriority' was passed an empty list of layers.  Exiting", TracingLevel.Warning, this);
                return;
            }
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        foreach (int layerID in layerIDs)
                        {
                            LayerBase layer = remoteSystemMgr.GetLayer(layerID);

                            if (layer != null)
                            {
                                while (layer.Priority > 0)
                                {
                                    remoteSystemMgr.LayerSendBack(layerID);
                                }
                            }
                        }
                    }
                    catch
                    {
                        trace("SMC Exception in 'LayerResetPriority' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
            {
                foreach (int layerID in layerIDs)
                {
                    LayerBase layer = localSystemMgr.GetLayer(layerID);

                    if (layer != null)
                    {
                        while (layer.Priority > 0)
                        {
                            localSystemMgr.LayerSendBack(layerID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// False when the remote manager threw; the capture itself is not waited for.
        /// </summary>
        public bool CaptureLayerToImage(AccessType t, int layerID, string fileName)
        {
            trace("SMC Call to 'CaptureLayerToImage'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                    try
                    {
                        remoteSystemMgr.CaptureLayerToImage(layerID, fileName);
                    }
                    catch
                    {
                        trace("SMC Exception in 'CaptureLayerToImage' to Remote System Mgr", TracingLevel.Error, this);
                        return false;
                    }
            }
            // For Both the local capture follows the remote one; a remote exception has already
            // returned false before it.
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.CaptureLayerToImage(layerID, fileName);
            return true;
        }

        /// <summary>
        /// Captures the thumbnail of the layer as the overload without a bus does (a layer's
        /// capture is taken by its ID on either bus); always true.
        /// </summary>
        public bool CaptureLayerToThumbnail(AccessType t, MixerBus bus, int layerID, string fileName)
        {
            // The bus is not passed on; the capture goes by layer ID alone.
            CaptureLayerToThumbnail(t, layerID, fileName);
            return true;
        }

        public void CaptureLayerToThumbnail(AccessType t, int layerID, string fileName)
        {
            // Server first while connected, then local for Local and Both; failures are only
            // traced.
            trace("SMC Call to 'CaptureLayerToThumbnail'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                    try
                    {
                        remoteSystemMgr.CaptureLayerToThumbnail(layerID, fileName);
                    }
                    catch
                    {
                        trace("SMC Exception in 'CaptureLayerToThumbnail' to Remote System Mgr", TracingLevel.Error, this);
                    }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.CaptureLayerToThumbnail(layerID, fileName);
        }

        #region Getting Preview Pixel Spaces

        public PreviewPixelSpaceSortedList GetPreviewPixelSpaces(AccessType t)
        {
            // Only Remote reads the server's preview pixel spaces; a remote exception gives the
            // local list.
            trace("SMC Calling 'GetPreviewPixelSpaces'", TracingLevel.Information, this);
            if (t == AccessType.Remote && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.PreviewPixelSpaces;
                }
                catch
                {
                    trace("SMC Exception 'PreviewPixelSpaceSortedList' from Remote System Manager", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.PreviewPixelSpaces;
        }
        #endregion

        /**
         * PixelSpace Commands
         */
        # region Public Pixel Space Commands
        public PixelSpaceSortedList GetPixelSpaces(AccessType t) {
            // Only Remote reads the server's pixel spaces; a remote exception falls through to the
            // local list.
            trace("SMC Call to 'GetPixelSpaces'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote) && (this.IsConnected)) {
                try {
                    return this.remoteSystemMgr.PixelSpaces;
                } catch {
                    trace("SMC Exception 'GetPixelSpaces' from Remote System Manager",
                        TracingLevel.Error, this);
                }
            }

            // if remote not valid, normal return
            return this.localSystemMgr.PixelSpaces;
        }

        public void AddPixelSpace(AccessType t, Int32 id, PixelSpace ps) {
            // A null pixel space is traced and ignored. The local add also runs for a Remote call
            // while disconnected.
            trace("SMC Call to 'AddPixelSpace'.", TracingLevel.Information, this);
            if (ps == null) {
                trace("SMC Call to 'AddPixelSpace' with NO PixelSpace!.", TracingLevel.Information, this);
                return;
            }

            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.AddPixelSpace(id, ps);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        this.remoteSystemMgr.AddPixelSpace(id, ps);
                    } catch {
                        trace("SMC Exception 'AddPixelSpace' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void ClearPixelSpaces(AccessType t) {
            // Local first for Local, Both or a disconnected Remote, then the server while
            // connected.
            trace("SMC Call to 'ClearPixelSpaces'.", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.ClearPixelSpaces();

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        this.remoteSystemMgr.ClearPixelSpaces();
                    } catch {
                        trace("SMC Exception 'ClearPixelSpaces' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public Boolean IsPixelSpaceAPreview(AccessType t, Int32 psID) {
            // Compares psID with each value the preview list's int indexer gives for 0 up to
            // Count-1. Only Remote reads the server's list; there a miss returns false at once,
            // while an exception falls back to the local list.
            trace("SMC Call to 'IsPixelSpaceAPreview'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote) && (this.IsConnected)) {
                try {
                    PreviewPixelSpaceSortedList pPS = GetPreviewPixelSpaces(t);
                    for (Int32 i = 0; pPS != null && i < pPS.Count; ++i) {
                        if (psID == pPS[i]) { return true; }
                    }

                    return false;
                } catch {
                    trace("SMC Exception IsPixelSpcaeAPreview' to Remote System Mgr", TracingLevel.Error, this);
                }
            }

            PreviewPixelSpaceSortedList pPSL = this.localSystemMgr.PreviewPixelSpaces;
            for (Int32 idx = 0; pPSL != null && idx < pPSL.Count; ++idx) {
                if (psID == pPSL[idx]) { return true; }
            }

            return false;
        }

        public void AddPreviewPixelSpace(AccessType t, int programID, PixelSpace newPreview) {
            // The preview is stored under its own ID and tied to programID on each side.
            trace("SMC Call to 'AddPreviewPixelSpace'.", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.AddPreviewPixelSpace(newPreview.ID, programID, newPreview);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        this.remoteSystemMgr.AddPreviewPixelSpace(newPreview.ID, programID, newPreview);
                    } catch {
                        trace("SMC Exception 'AddPreviewPixelSpace' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void PreviewPixelSpacesAdd(AccessType t, Int32 ProgramID, Int32 PreviewID) {
            // Assigns an existing preview pixel space to a program one, rather than adding a new
            // pixel space.
            trace("SMC Call to 'PreviewPixelSpacesAdd'.", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.AssignPreviewPixelSpace(ProgramID, PreviewID);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        this.remoteSystemMgr.AssignPreviewPixelSpace(ProgramID, PreviewID);
                    } catch {
                        trace("SMC Exception 'PreviewPixelSpacesAdd' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public Int32 GetPreviewPixelSpaceID(AccessType t, Int32 ID) {
            // Looks ID up through the list's indexer; only Remote reads the server, with the local
            // list used after an exception.
            trace("SMC Call to 'GetPreviePixelSpaceID'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote) && (this.IsConnected)) {
                try {
                    return this.remoteSystemMgr.PreviewPixelSpaces[ID];
                } catch {
                    trace("SMC Exception 'GetPreviewPixelSpaceID' to Remote System Mgr", TracingLevel.Error, this);
                }
            }

            return this.localSystemMgr.PreviewPixelSpaces[ID];
        }

        public void PreviewPixelSpacesClear(AccessType t) {
            // Removes the preview pixel spaces on each side selected, local first.
            trace("SMC Call to 'PreviewPixelSpacesClear'.", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.RemovePreviewPixelSpaces();

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        this.remoteSystemMgr.RemovePreviewPixelSpaces();
                    } catch {
                        trace("SMC Exception 'PreviewPixelSpacesClear' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void PixelSpacesAdd(AccessType t, Int32 ID, PixelSpace PixelSpace) {
            // The same as AddPixelSpace except that a null pixel space returns without a trace.
            trace("SMC Call to 'PixelSpacesAdd'.", TracingLevel.Information, this);
            if (PixelSpace == null) { return; }

            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.AddPixelSpace(ID, PixelSpace);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        this.remoteSystemMgr.AddPixelSpace(ID, PixelSpace);
                    } catch {
                        trace("SMC Exception 'PixelSpacesAdd' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void RemovePixelSpace(AccessType t, Int32 id) {
            // Local removal for Local, Both or a disconnected Remote, then the server while
            // connected.
            trace("SMC Call to 'RemovePixelSpace'.", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.RemovePixelSpace(id);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        this.remoteSystemMgr.RemovePixelSpace(id);
                    } catch {
                        trace("SMC Exception 'RemovePixelSpace' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void PixelSpaceApply(AccessType t, Int32 pixelSpaceID, PixelSpace ps) {
            // A null pixel space is traced and ignored; otherwise it is applied under pixelSpaceID
            // on each side selected.
            trace("SMC Call to 'PixelSpaceApply'.", TracingLevel.Information, this);
            if (ps == null) {
                trace("SMC Call to 'PixelSpaceApply' with NO PixelSpace.", TracingLevel.Information, this);
                return;
            }

            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.ApplyPixelSpace(pixelSpaceID, ps);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        this.remoteSystemMgr.ApplyPixelSpace(pixelSpaceID, ps);
                    } catch {
                        trace("SMC Exception 'PixelSpaceApply' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public Int32 PixelSpacesCount(AccessType t) {
            // A null list counts as 0; only Remote reads the server's count.
            trace("SMC Call to 'PixelSpaceCount'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote) && (this.IsConnected)) {
                try {
                    return getSortedListCount(this.remoteSystemMgr.PixelSpaces);
                } catch {
                    trace("SMC Exception 'PixelSpaceCount' to Remote System Mgr", TracingLevel.Error, this);
                }
            }

            return getSortedListCount(this.localSystemMgr.PixelSpaces);
        }

        public Object GetPixelSpaceByIndex(AccessType t, Int32 index) {
            // Here Both also reads the server. An index outside the list gives null instead of an
            // exception.
            trace("SMC Call to 'GetPixelSpaceByIndex'.", TracingLevel.Information, this);
            if (((t == AccessType.Remote) || (t == AccessType.Both)) && (this.IsConnected)) {
                try {
                    return GetByIndex(index, this.remoteSystemMgr.PixelSpaces);
                } catch {
                    trace("SMC Exception 'GetPixelSpaceByIndex' to Remote System Mgr", TracingLevel.Error, this);
                }
            }

            return GetByIndex(index, this.localSystemMgr.PixelSpaces);
        }

        public PixelSpace GetPixelSpace(AccessType t, Int32 psID) {
            // Only Remote reads the server; a remote exception returns the local pixel space with
            // that ID.
            trace("SMC Call to 'GetPixelSpace'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote) && (this.IsConnected)) {
                try {
                    return this.remoteSystemMgr.GetPixelSpace(psID);
                } catch {
                    trace("SMC Exception 'GetPixelSpace' to Remote System Mgr", TracingLevel.Error, this);
                }
            }

            return this.localSystemMgr.GetPixelSpace(psID);
        }

        public void AssignLayerToPixelSpace(AccessType t, Int32 layerID, Int32 psID) {
            // Local first for Local, Both or a disconnected Remote, then the server while
            // connected.
            trace("SMC Call to 'AssignLayersToPixelSpace'.", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.AssignLayerToPixelSpace(layerID, psID);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        this.remoteSystemMgr.AssignLayerToPixelSpace(layerID, psID);
                    } catch {
                        trace("SMC Exception 'AssignLayerToPixelSpace' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public virtual void MoveLayersToPixelSpace(
            AccessType t, MixerBus bus, List<Int32> layerIDs, Int32 pixelSpaceID
        ) {
            // Virtual; the same layer list and target are passed to each side selected.
            trace("SMC Call to 'MoveLayersToPixelSpace'.", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.MoveLayersToPixelSpace(bus, layerIDs, pixelSpaceID);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        this.remoteSystemMgr.MoveLayersToPixelSpace(bus, layerIDs, pixelSpaceID);
                    } catch {
                        trace("SMC Exception 'MoveLayersToPixelSpace' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void LoadNextBackgroundImage(AccessType t, Int32 pixelSpaceID, string fileName) {
            // Loads on the Preview bus. The local load uses the name as given; for the server the
            // file is first placed by EnsureStillAtServer and the possibly changed path is used.
            trace("SMC Call to\t'LoadNextBackgrounImage'", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.LoadBackgroundImage(MixerBus.Preview, pixelSpaceID, fileName);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        if (EnsureStillAtServer(ref fileName))
                            this.remoteSystemMgr.LoadBackgroundImage(MixerBus.Preview, pixelSpaceID, fileName);
                    } catch {
                        trace("SMC Exception 'LoadNextBackgrounImage' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void LoadBackgroundImage(AccessType t, Int32 pixelSpaceID, string fileName) {
            // The Program bus counterpart of LoadNextBackgroundImage, with the same file handling.
            trace("SMC Call to 'LoadBackgroundImage'.", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.LoadBackgroundImage(MixerBus.Program, pixelSpaceID, fileName);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        if (EnsureStillAtServer(ref fileName))
                            this.remoteSystemMgr.LoadBackgroundImage(MixerBus.Program, pixelSpaceID, fileName);
                    } catch {
                        trace("SMC Exception 'LoadBackgroundImage' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void TransitionBackground(AccessType t, Int32 dur) {
            // Here the local call is also guarded, so a local exception is traced and the server
            // still receives its transition.
            trace("SMC Call to 'TransitionBackground'.", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected)) {
                try {
                    this.localSystemMgr.TransitionBackground(dur);
                } catch {
                    trace("SMC Exception 'TransitionBackground' to Local System Mgr", TracingLevel.Error, this);
                }
            }

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        this.remoteSystemMgr.TransitionBackground(dur);
                    } catch {
                        trace("SMC Exception 'TransitionBackground' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }
        #endregion Public Pixel Space Commands
        #region Public UpdateMode Commands

        #endregion Public UpdateMode Commands
        #region Public License Functions

        public LicenseHardwareInformation GenerateHardwareSignature(string serverIP) {
            // Uses its own UDP client for the given address, independent of any current
            // connection, and shuts it down in finally on every path. An address that does not
            // parse, a failed start or an exception gives null.
            IPAddress ipTo = null;
            if (!IPAddress.TryParse(serverIP, out ipTo)) {
                trace("Failed to generate hardware signature because specified server IP was not in the correct format: " + serverIP, TracingLevel.Warning);
                return null;
            }

            ClientUdpInterface clientUdp = null;
            try {
                clientUdp = new ClientUdpInterface();
                if (!clientUdp.Startup(ipTo)) {
                    trace("Failed to connect to server with UDP Client.", TracingLevel.Error, this);
                    return null;
                }

                LicenseHardwareInformation hardwareInfo = clientUdp.RequestHardwareInformation();
                return hardwareInfo;
            } catch (Exception e) {
                trace("Exception generating hardware signature: " + e.Message, TracingLevel.Error);
                return null;
            } finally {
                if (clientUdp != null) {
                    clientUdp.Shutdown();
                    clientUdp = null;
                }
            }
        }

        public SpyderLicensedOptions GetLicense(string serverIP) {
            // Fetches the license file from the frame at serverIP through a QFT client made only
            // for this call (the local variable hides the qftClient field), loads it, and removes
            // the temporary file in finally on every path. Null when the address is empty or does
            // not parse, or any step fails.
            trace("SystemMgrClient call to GetLicense at " + serverIP, TracingLevel.Information);

            IPAddress ipTo = null;
            if (string.IsNullOrEmpty(serverIP) || !IPAddress.TryParse(serverIP, out ipTo)) {
                trace("Failed to parse supplied server IP", TracingLevel.Warning);
                return null;
            }

            QFTClient qftClient = null;
            // GetTempFileName creates an empty file, which ReceiveFile then fills.
            string temporaryD = Path.GetTempFileName();
            try {
                qftClient = new QFTClient();
                if (!qftClient.Startup(ipTo)) {
                    trace("Failed to connect to server over QFT.", TracingLevel.Warning, this);
                    return null;
                }




                // The path is built from the local license location and made relative to the QFT
                // base for the transfer.
                string licensePath = Path.Combine(LicensedOptions.LicensePath, LicensedOptions.LicenseFile);
                licensePath = qftClient.ConvertAbsolutePathToRelative(licensePath);


                if (!qftClient.ReceiveFile(licensePath, temporaryD)) {

                    trace("Failed to download file from remote frame.", TracingLevel.Warning, this);
                    return null;
                }

                SpyderLicensedOptions spyderLicense = new SpyderLicensedOptions();
                if (!spyderLicense.Load(temporaryD)) {
                    trace("Failed to parse license file on remote frame", TracingLevel.Warning, this);
                    return null;
                }



                return spyderLicense;
            } catch (Exception e) {
                trace("Exception getting license from server: " + e.Message, TracingLevel.Error, this);

                return null;
            } finally {
                if (qftClient != null) {
                    qftClient.Shutdown();
                    qftClient = null;
                }

                if (File.Exists(temporaryD)) {
                    File.Delete(temporaryD);
                }
            }
        }

        public Vista.Licensing.SpyderLicensedOptions GetLicense(AccessType t) {
            // Wraps a new SpyderLicensedOptions around the chosen manager's license. Both gives
            // the server's when connected and the local one otherwise; Remote without a
            // connection, or a remote exception, gives null.
            trace("SystemMgrClient call to GetLicense", TracingLevel.Information);
            // query remote license if asked for.
            if (t == AccessType.Remote || t == AccessType.Both) {
                try {
                    if (IsConnected) {
                        return new SpyderLicensedOptions(this.remoteSystemMgr.License);
                    }

                } catch (Exception e) {
                    trace("Exception getting license from remote: " + e.Message, TracingLevel.Error);
                    return null;
                }
            }

            // if asked for local, or both, or failed to get remote then return local.
            if (t == AccessType.Local || t == AccessType.Both) {
                return new SpyderLicensedOptions(this.localSystemMgr.License);
            }

            // we failed to get any valid license data.
            return null;
        }
        #endregion Public License Functions

        #region Public Register Methods
        public void SetRegister(AccessType t, RegTypes type, Int32 registerID, Register register, RegisterSetOptions option) {
            // Remote and Both go only to the server and only while connected; Local alone reaches
            // the local manager. Exceptions on either side are traced as warnings.
            trace("SMC call to SetRegister", TracingLevel.Information, this);
            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (IsConnected) {
                    try {
                        this.remoteSystemMgr.SetRegister(type, registerID, register, option);
                    } catch (Exception e) {
                        trace("Exception in SetRegister: " + e.Message, TracingLevel.Warning, this);
                    }
                }
            } else {
                try {
                    this.localSystemMgr.SetRegister(type, registerID, register, option);
                } catch (Exception e) {
                    trace("Exception in SetRegister: " + e.Message, TracingLevel.Warning, this);
                }
            }
        }

        public void RemoveRegister(AccessType t, RegTypes type, Int32 registerID) {
            // The same routing as SetRegister: Both removes on the server only.
            trace("SMC call to RemoveRegister", TracingLevel.Information, this);
            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (IsConnected) {
                    try {
                        this.remoteSystemMgr.RemoveRegister(type, registerID);
                    } catch (Exception e) {
                        trace("Exception in RemoveRegister: " + e.Message, TracingLevel.Warning, this);
                    }
                }
            } else {
                try {
                    this.localSystemMgr.RemoveRegister(type, registerID);
                } catch (Exception e) {
                    trace("Exception in RemoveRegister: " + e.Message, TracingLevel.Warning, this);
                }
            }
        }

        public SortedList GetRegisterList(AccessType t, RegTypes type) {
            // Remote and Both read the server and give null when disconnected or on an exception;
            // Local reads the local manager, null on an exception.
            trace("SMC call to GetRegisterList", TracingLevel.Information, this);
            SortedList registers;
            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (IsConnected) {
                    try {
                        registers = this.remoteSystemMgr.GetRegisterList(type);
                    } catch (Exception e) {
                        trace("Exception in GetRegisterList: " + e.Message, TracingLevel.Warning, this);
                        registers = null;
                    }
                } else {
                    return null;
                }
            } else {
                try {
                    registers = this.localSystemMgr.GetRegisterList(type);
                } catch (Exception e) {
                    trace("Exception in GetRegisterList: " + e.Message, TracingLevel.Warning, this);
                    registers = null;
                }
            }

            return registers;
        }

        /// <summary>
        /// Removes each of the given registers, one RemoveRegister call per ID.
        /// </summary>
        public void RemoveRegister(AccessType t, RegTypes type, params Int32[] registerIDs) {
            // The same routing rules as the single-ID RemoveRegister apply to each ID in turn.
            foreach (Int32 registerID in registerIDs)
                RemoveRegister(t, type, registerID);
        }

        /// <summary>
        /// The registers of one page (IDs page*1000 to page*1000+999), read from the same side as
        /// GetRegisterList(t, type): null when the read failed or there was no connection.
        /// </summary>
        public SortedList GetRegisterList(AccessType t, RegTypes type, int page) {
            // The same routing as GetRegisterList(t, type), with the page passed to the manager.
            trace("SMC call to GetRegisterList", TracingLevel.Information, this);
            SortedList registers;
            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (IsConnected) {
                    try {
                        registers = this.remoteSystemMgr.GetRegisterList(type, page);
                    } catch (Exception e) {
                        trace("Exception in GetRegisterList: " + e.Message, TracingLevel.Warning, this);
                        registers = null;
                    }
                } else {
                    return null;
                }
            } else {
                try {
                    registers = this.localSystemMgr.GetRegisterList(type, page);
                } catch (Exception e) {
                    trace("Exception in GetRegisterList: " + e.Message, TracingLevel.Warning, this);
                    registers = null;
                }
            }
            return registers;
        }

        public void RelocateRegister(AccessType t, RegTypes type, Int32 registerID, Int32 newRegisterID, RegisterSetOptions option) {
            // Moves a register from registerID to newRegisterID, on the server for Remote and Both
            // or locally for Local; option is passed through.
            trace("SMC call to RelocateRegister", TracingLevel.Information, this);
            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (IsConnected) {
                    try {
                        this.remoteSystemMgr.RelocateRegister(type, registerID, newRegisterID, option);
                    } catch (Exception e) {
                        trace("Exception in RelocateRegister: " + e.Message, TracingLevel.Warning, this);
                    }
                }
            } else {
                try {
                    this.localSystemMgr.RelocateRegister(type, registerID, newRegisterID, option);
                } catch (Exception e) {
                    trace("Exception in RelocateRegister: " + e.Message, TracingLevel.Warning, this);
                }
            }
        }
        #endregion Public Register Methods
        #region Public Device Methods
        public SortedCollection<ControlDevice> GetDevices(AccessType t) {
            // Reads as GetRegisterList does and wraps the list in a SortedCollection of
            // ControlDevice; a null list stays null.
            trace("SMC call to GetDevices", TracingLevel.Information, this);
            SortedList devices;
            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (IsConnected) {
                    try {
                        devices = this.remoteSystemMgr.GetDevices();
                    } catch (Exception e) {
                        trace("Exception in GetDevices: " + e.Message, TracingLevel.Warning, this);
                        devices = null;
                    }
                } else {
                    return null;
                }
            } else {
                try {
                    devices = this.localSystemMgr.GetDevices();
                } catch (Exception e) {
                    trace("Exception in GetDevices: " + e.Message, TracingLevel.Warning, this);
                    devices = null;
                }
            }

            return devices == null ? null : new SortedCollection<ControlDevice>(devices);
        }

        public void SetDevice(AccessType t, Int32 id, ControlDevice device) {
            // Stores the device under id: on the server for Remote and Both while connected,
            // locally for Local only.
            trace("SMC call to SetControlDevice", TracingLevel.Information, this);
            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (IsConnected) {
                    try {
                        this.remoteSystemMgr.SetDevice(id, device);
                    } catch (Exception e) {
                        trace("Exception in SetControlDevice: " + e.Message, TracingLevel.Warning, this);
                    }
                }
            } else {
                try {
                    this.localSystemMgr.SetDevice(id, device);
                } catch (Exception e) {
                    trace("Exception in SetControlDevice: " + e.Message, TracingLevel.Warning, this);
                }
            }
        }

        public void FrontPanelButtonAction(AccessType t, Int32 portID, Int32 buttonIndex, Boolean pressed) {
            // Presses or releases a front panel button by port and index, locally for Local and
            // Both and then on the server while connected; no call trace is written.
            if ((t == AccessType.Local) || (t == AccessType.Both)) {
                this.localSystemMgr.FrontPanelButtonAction(portID, buttonIndex, pressed);
            }
            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (IsConnected) {
                    try {
                        this.remoteSystemMgr.FrontPanelButtonAction(portID, buttonIndex, pressed);
                    } catch (Exception e) {
                        TraceQueue.Trace("Exception in CricketFrontPanelButtonAction: " + e.Message, TracingLevel.Warning, this);
                    }
                }
            }
        }
        #endregion Public Device Methods

        #region Public Manager Commands
        /// <summary>
        /// Helper function to reset some system manager state data.
        /// </summary>
        protected void resetSystemMgrState() {
            // Passing -1 clears the view script; SetScriptView raises ScriptModified with -1 for
            // the side in use.
            SetScriptView(-1);
        }

        /// <summary>
        /// Re-initialized the system manager in-place.
        /// </summary>
        public Boolean RestartSystemMgr(AccessType t) {
            trace("SMC Call to 'RestartSystemMgr'.", TracingLevel.Information, this);
            // Local, or any call while disconnected, returns from inside this local block and the
            // result reflects the local restart alone. Both goes on to the remote block below after
            // a successful local restart; a failed one returns false from here.
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected)) {
                try {

                    // Shutdown(false), Post(true) and AppInit() restart the manager in place; the
                    // object, and the handlers hooked to it, stay the same.
                    this.localSystemMgr.Shutdown(false);
                    this.localSystemMgr.Post(true);
                    this.localSystemMgr.AppInit();

                    if ((t != AccessType.Both) || (!IsConnected))
                        return true;
                } catch (Exception e) {
                    trace("Exception in local call to RestartSystemMgr: " + e.Message, TracingLevel.Error, this);
                    return false;
                } finally {
                    // resetSystemMgrState runs on every exit from this block, returns and
                    // exceptions included, so the view script is cleared even when the restart
                    // failed.
                    resetSystemMgrState();
                }
            }

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (IsConnected) {
                    try {

                        // The same three steps on the server; for Both this follows a successful
                        // local restart.
                        this.remoteSystemMgr.Shutdown(false);
                        this.remoteSystemMgr.Post(true);
                        this.remoteSystemMgr.AppInit();

                        return true;
                    } catch (Exception e) {
                        trace("Exception in RestartSystemMgr: " + e.Message, TracingLevel.Warning, this);
                        return false;
                    } finally {
                        resetSystemMgrState();
                    }
                }
            }

            return false;
        }

        public virtual void ClearAll(AccessType t) {
            // Local first for Local, Both or a disconnected Remote, then the server while
            // connected.
            trace("SMC Call to 'ClearAll'.", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.ClearAll();

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        this.remoteSystemMgr.ClearAll();
                    } catch {
                        trace("SMC Exception 'ClearAll' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public virtual void ClearData(AccessType t, DataTypes clearTypes) {
            // clearTypes is a flags value selecting which kinds of data each side clears.
            trace("SMC Call to 'ClearData'.", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.ClearData(clearTypes);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (IsConnected) {
                    try {
                        this.remoteSystemMgr.ClearData(clearTypes);
                    } catch {
                        trace("SMC Exception 'ClearData' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }
        #endregion Public Manager Commands
        #region Update Mode Commands

        public void ApplyBitmapBorder(AccessType t, MixerBus bus, int layerID) {
            // Local first for Local and Both, then the server; each exception is only traced. A
            // Remote call while disconnected does nothing.
            trace("SMC call to 'ApplyBitmapBorder'", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both)) {
                try {
                    localSystemMgr.ApplyBitmapBorder(bus, layerID);
                } catch (Exception e) {
                    trace("Exception in local call to ApplyBitmapBorder: " + e.Message, TracingLevel.Warning, this);
                }
            }

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                try {
                    if (IsConnected) {
                        remoteSystemMgr.ApplyBitmapBorder(bus, layerID);
                    }
                } catch (Exception e) {
                    trace("Exception in remote call to ApplyBitmapBorder: " + e.Message, TracingLevel.Warning, this);
                }
            }
        }


        public void ApplyKeyFrame(AccessType t, MixerBus bus, Int32 layerID, KeyFrame kf, Boolean updateElement) {
            // The live update form passes updateElement through; a Remote or Both call while
            // disconnected applies locally and also traces an error.
            trace("SMC Call to 'ApplyKeyFrame' (LiveUpdateMode)", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.ApplyKeyFrame(bus, layerID, kf, updateElement);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (IsConnected) {
                    try {
                        trace("SMC Call to Remote 'ApplyKeyFrame' (LiveUpdateMode)", TracingLevel.Information, this);
                        this.remoteSystemMgr.ApplyKeyFrame(bus, layerID, kf, updateElement);
                    } catch {
                        trace("SMC Exception 'ApplyKeyFrame' to Remote System Mgr", TracingLevel.Error, this);
                    }
                } else {
                    trace("SMC 'ApplyKeyFrame' (LiveUpdateMode) -- NOT CONNECTED", TracingLevel.Error, this);
                }
            }
        }

        public void ApplyKeyFrame(AccessType t, MixerBus bus, Int32 layerID, KeyFrame kf) {
            trace("SMC Call to 'ApplyKeyFrame'", TracingLevel.Information, this);

            // A null keyframe returns before either side is touched.
            if (kf == null) { return; }

            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.ApplyKeyFrame(bus, layerID, kf);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (IsConnected) {
                    try {
                        trace("SMC Call to Remote 'ApplyKeyFrame'", TracingLevel.Information, this);
                        this.remoteSystemMgr.ApplyKeyFrame(bus, layerID, kf);
                    } catch {
                        trace("SMC Exception 'ApplyKeyFrame' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        #endregion

        public Common.TimeCode GetSystemTime(AccessType t)
        {
            // Remote and Both read the server's time; disconnected or failing reads give the local
            // time.
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        trace("SMC 'GetSystemTime' -- " + t, TracingLevel.Information, this);
                        Common.TimeCode tc = remoteSystemMgr.SystemTime;
                        return tc;
                    }
                    catch
                    {
                        trace("SMC Exception 'GetSystemTime' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return localSystemMgr.SystemTime;
        }

        public virtual InputConfigSortedList GetInputConfigs(AccessType t)
        {
            // Remote and Both read the server; the local list is used when disconnected or after
            // an exception. Virtual; the caching subclass returns its copy for the side in use.
            trace("SMC Call to GetInputConfigs.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.InputConfigs;
                    }
                    catch
                    {
                        trace("SMC Exception 'GetInputConfigs' List from Remote System Manager", TracingLevel.Error, this);
                    }
                }
            }
            return localSystemMgr.InputConfigs;
        }

        public virtual Common.InputConfig GetInputConfig(AccessType t, int inputConfigID)
        {
            // Same routing as GetInputConfigs, for one config by ID.
            trace("SMC Call to 'GetInputConfig'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.GetInputConfig(inputConfigID);
                    }
                    catch
                    {
                        trace("SMC Exception 'GetInputConfig' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return localSystemMgr.GetInputConfig(inputConfigID);
        }

        public Common.InputConfig GetInputConfigFromLayer(AccessType t, Common.MixerBus bus, int layerID)
        {
            // Reads the input config in use on a layer; Both prefers the server, falling back to
            // the local manager.
            trace("SMC Call to 'GetInputConfigFromLayer'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.GetInputConfigFromLayer(bus, layerID);
                    }
                    catch
                    {
                        trace("SMC Exception 'GetInputConfigFromLayer' From Layer to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return localSystemMgr.GetInputConfigFromLayer(bus, layerID);
        }

        public virtual void SetInputConfigNamesFromSourceNames(AccessType t)
        {
            // Local first for Local, Both or a disconnected Remote, then the server while
            // connected.
            trace("SMC Call to 'SetInputConfigNamesFromSourceNames'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.SetInputConfigNamesFromSourceNames();
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.SetInputConfigNamesFromSourceNames();
                    }
                    catch
                    {
                        trace("SMC Exception 'SetInputConfigNamesFromSourceNames' to Remote SystemMgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void ApplyInputConfig(AccessType t, MixerBus bus, int layerID, Common.InputConfig ic)
        {
            // Local first, which also covers a disconnected Remote call, then the server while
            // connected.
            trace("SMC Call to 'ApplyInputConmfig'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.ApplyInputConfig(bus, layerID, ic);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.ApplyInputConfig(bus, layerID, ic);
                    }
                    catch
                    {
                        trace("SMC Exception 'ApplyInputConfig' to Remote SystemMgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void AutoRaster(AccessType t, MixerBus bus, int layerID)
        {
            // Server first; local only for Local and Both, so a Remote call while disconnected
            // does nothing.
            trace("SMC Call to 'AutoRaster'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.AutoRaster(bus, layerID);
                    }
                    catch (Exception e)
                    {
                        trace("Exception in AutoRaster: " + e.Message, TracingLevel.Warning, this);
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.AutoRaster(bus, layerID);
            }
        }

        public void AutoSync(AccessType t, MixerBus bus, int layerID)
        {
            // Local first, which also covers a disconnected Remote call; the server copy follows
            // while connected.
            trace("SMC Call to 'AutoSync'.", TracingLevel.Information, this);
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.AutoSync(bus, layerID);
            }
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.AutoSync(bus, layerID);
                    }
                    catch
                    {
                        trace("SMC Exception 'AutoSync' to Remote SystemMgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public VideoFormatSortedList GetFactoryFormats(AccessType t)
        {
            // Always the local manager's factory formats; t is not used.
            trace("SMC Call to 'GetFactoryFormates'.", TracingLevel.Information, this);
            return localSystemMgr.FactoryFormats;
        }

        public virtual void AddInputConfig(AccessType t, Common.InputConfig ic)
        {
            // Server first while connected; local only for Local and Both.
            trace("SMC Call to 'AddInputConfig'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.AddInputConfig(ic);
                    }
                    catch
                    {
                        trace("SMC exception in AddInputConfig", TracingLevel.Warning, this);
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.AddInputConfig(ic);
            }
        }

        public virtual void RemoveInputConfig(AccessType t, int configID)
        {
            // Local first for Local and Both, then the server; a Remote call while disconnected
            // removes nothing.
            trace("SMC call to 'RemoveInputConfig'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.RemoveInputConfig(configID);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.RemoveInputConfig(configID);
                    }
                    catch (Exception e)
                    {
                        trace("Exception in RemoveInputConfig: " + e.Message, TracingLevel.Warning, this);
                    }
                }
            }
        }

        public virtual void SaveInputAsConfig(AccessType t, int layerID, int icID)
        {
            // Stores the layer's input settings as input config icID on each side selected.
            trace("SMC Call to 'SaveInputAsConfig'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.SaveInputAsConfig(layerID, icID);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.SaveInputAsConfig(layerID, icID);
                    }
                    catch
                    {
                        trace("SMC Exception 'SaveInputAsConfig' to Remote SystemMgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public OutputConfigFactorySortedList GetFactoryOutputFormats(AccessType t)
        {
            // Also local only; t is not used.
            return localSystemMgr.FactoryOutputFormats;
        }

        public OutputConfigSortedList GetUserOutputConfigs(AccessType t)
        {
            // Remote and Both read the server; disconnected or failing reads fall back to the
            // local configs.
            trace("SMC Call 'GetUserOutputConfigs'", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        trace("SMC Call to Remote 'GetUserOutputConfigs'.", TracingLevel.Information, this);
                        return remoteSystemMgr.OutputConfigs;
                    }
                    catch
                    {
                        trace("SMC Exception 'GetUserOutputConfigs' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return localSystemMgr.OutputConfigs;
        }

        public void SaveOutputAsConfig(AccessType t, int outputID, int configID)
        {
            // Stores output outputID's settings as config configID, local first.
            trace("SMC Call to 'SaveOutputAsConfig'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.SaveOutputAsConfig(outputID, configID);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        trace("SMC Call to Remote 'SaveOutputAsConfig'.", TracingLevel.Information, this);
                        remoteSystemMgr.SaveOutputAsConfig(outputID, configID);
                    }
                    catch
                    {
                        trace("SMC Exception 'SaveOutputAsConfig' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void ApplyOutputConfig(AccessType t, int id, Common.OutputConfigBase oc)
        {
            // A null config returns at once. The server is updated first; the local apply runs for
            // Local, Both, or a disconnected Remote.
            trace("SMC Call to 'ApplyOutputConfig'.", TracingLevel.Information, this);

            if (oc == null)
            {
                trace("SMC Call to 'ApplyOutputConfig' -- oc is NULL.", TracingLevel.Information, this);
                return;
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        trace("SMC Call to Remote 'ApplyOutputConfig'.", TracingLevel.Information, this);
                        remoteSystemMgr.ApplyOutputConfig(id, oc);
                    }
                    catch
                    {
                        trace("SMC Exception 'ApplyOutputConfig' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.ApplyOutputConfig(id, oc);
            }
        }

        public void AddOutputConfig(AccessType t, int id, Common.OutputConfigBase oc)
        {
            // Local first for Local, Both or a disconnected Remote, then the server while
            // connected.
            trace("SMC Call to 'AddOutputConfigs'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.AddOutputConfig(id, oc);
            }
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        trace("SMC Call to Remote 'AddOutputConfig'.", TracingLevel.Information, this);
                        remoteSystemMgr.AddOutputConfig(id, oc);
                    }
                    catch
                    {
                        trace("SMC Exception 'AddOutputConfig' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public OutputConfigBase GetOutputConfig(AccessType t, int configID)
        {
            // Remote and Both answer from the server only: null when disconnected or on an
            // exception. Local gives null if its read throws.
            trace("SMC Call to 'GetOutputConfig'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.GetOutputConfig(configID);
                    }
                    catch (Exception e)
                    {
                        trace("SMC Exception 'GetOutputConfig': " + e.Message, TracingLevel.Warning, this);
                    }
                }
                return null;
            }

            try
            {
                return localSystemMgr.GetOutputConfig(configID);
            }
            catch (Exception e)
            {
                trace("SMC Exception 'GetOutputConfig': " + e.Message, TracingLevel.Warning, this);
            }

            return null;
        }

        public virtual bool OutputIsFrameLocked(AccessType t, int outputID)
        {
            // Both tries the server and, when it is missing or fails, the local manager; false
            // when nothing answered.
            trace("SMC Call to 'OutputIsFrameLocked'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.OutputIsFrameLocked(outputID);
                    }
                    catch (Exception e)
                    {
                        trace("SMC Exception 'OutputIsFrameLocked': " + e.Message, TracingLevel.Warning, this);
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                try
                {
                    return localSystemMgr.OutputIsFrameLocked(outputID);
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'OutputIsFrameLocked': " + e.Message, TracingLevel.Warning, this);
                }
            }

            return false;
        }

        public OutputConfigBase GetOutputConfigFromOutput(AccessType t, int outputNum)
        {
            // Both prefers the server; the local config is returned when disconnected or after an
            // exception.
            trace("SMC Call to 'GetOutputConfigFromOutput'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.GetOutputConfigFromOutput(outputNum);
                    }
                    catch
                    {
                        trace("SMC Exception 'GetOutputConfigFromOutput' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return localSystemMgr.GetOutputConfigFromOutput(outputNum);
        }

        public FieldRate GetViFieldRate(AccessType t)
        {
            // Remote and Both read the server's field rate, falling back to the local one.
            trace("SMC Call to 'GetViFieldRate'.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.VIFieldRate;
                    }
                    catch
                    {
                        trace("SMC Exception 'GetViFieldRate' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return localSystemMgr.VIFieldRate;
        }

        public void LoadFactoryOutputConfig(AccessType t, int outputID, FactoryOutputFormat type)
        {
            // Local first for Local, Both or a disconnected Remote, then the server while
            // connected.
            trace("SMC Call to 'LoadFactoryOutputConfig'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.LoadFactoryOutputConfig(outputID, type);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.LoadFactoryOutputConfig(outputID, type);
                    }
                    catch
                    {
                        trace("SMC Exception 'LoadFactoryOutputConfig' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public int GetOutputCount(AccessType t)
        {
            // Only Remote reads the server's count; Both uses the local one.
            trace("SMC Call to 'GetOutputCount'.", TracingLevel.Information, this);

            if (t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.GetOutputCount();
                    }
                    catch
                    {
                        trace("SMC Exception 'GetOutputCount' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }

            return localSystemMgr.GetOutputCount();
        }

        public void LoadStillOnOutput(AccessType t, int outputID, string fileName)
        {
            // The local load uses the name as given. For the server, after EnsureStillAtServer,
            // the path is rebuilt as the image folder path of the file name; for example
            // D:\stills\a.png becomes the ImageFolder path ending in a.png.
            trace("SMC Call to 'LoadStillOnOutput'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.LoadStillOnOutput(outputID, fileName);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        if (EnsureStillAtServer(ref fileName))
                        {
                            fileName = Path.Combine(ImageFolder, Path.GetFileName(fileName));
                            remoteSystemMgr.LoadStillOnOutput(outputID, fileName);
                        }
                    }
                    catch
                    {
                        trace("SMC Exception 'LoadStillOnOutput' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void ClearStillOnOutput(AccessType t, int outputID)
        {
            // Local first for Local, Both or a disconnected Remote, then the server while
            // connected.
            trace("SMC Call to 'ClearStillOnOutput'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.ClearStillOnOutput(outputID);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.ClearStillOnOutput(outputID);
                    }
                    catch
                    {
                        trace("SMC Exception 'ClearStillOnOutput' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        /// <summary>
        /// False when the remote manager threw; the capture itself is not waited for.
        /// </summary>
        public bool CaptureOutputToImage(AccessType t, int outputID, string fileName)
        {
            trace("SMC Call to 'CaptureOutputToImage'.", TracingLevel.Information, this);

            // The local capture runs first, also for a disconnected Remote call.
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.CaptureOutputToImage(outputID, fileName);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.CaptureOutputToImage(outputID, fileName);
                    }
                    catch
                    {
                        trace("SMC Exception 'CaptureOutputToImage' to Remote System Mgr", TracingLevel.Error, this);
                        return false;
                    }
                }
            }
            return true;
        }

        public void SetOpMonOverlay(AccessType t, bool enable)
        {
            // Server first while connected; local only for Local and Both.
            trace("SMC Call to 'SetOpMonOverlay'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.OpMonOverlay = enable;
                    }
                    catch
                    {
                        trace("SMC Exception 'SetOpMonOverlay' to Remote SystemMgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.OpMonOverlay = enable;
            }
        }

        public bool GetOpMonOverlay(AccessType t)
        {
            // Remote and Both read the server's flag, falling back to the local one.
            trace("SMC Call to 'GetOpMonOverlay'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.OpMonOverlay;
                    }
                    catch
                    {
                        trace("SMC Exception 'GetOpMonOverlay' to Remote SystemMgr", TracingLevel.Error, this);
                    }
                }
            }

            return localSystemMgr.OpMonOverlay;
        }

        public void SetConfigurationOutput(AccessType t, int outputID)
        {
            // Local first for Local, Both or a disconnected Remote, then the server while
            // connected.
            trace("SMC Call to 'SetConfigurationOutput'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.ConfigOutput = outputID;
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.ConfigOutput = outputID;
                    }
                    catch
                    {
                        trace("SMC Exception 'SetConfigurationOutput' to Remote SystemMgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public int GetConfigurationOutput(AccessType t)
        {
            // Remote and Both read the server, falling back to the local configuration output.
            trace("SMC Call to 'GetConfigurationOutput'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.ConfigOutput;
                    }
                    catch
                    {
                        trace("SMC Exception 'GetConfigurationOutput' to Remote SystemMgr", TracingLevel.Error, this);
                    }
                }
            }

            return localSystemMgr.ConfigOutput;
        }

        public virtual void LoadStillOnDX4Output(AccessType t, int outputID, int channelID, string fileName)
        {
            // The same file handling as LoadStillOnOutput, with a channel ID added.
            trace("SMC Call to 'LoadStillOnDX4Output'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.LoadStillOnDX4Output(outputID, channelID, fileName);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        if (EnsureStillAtServer(ref fileName))
                        {
                            fileName = Path.Combine(ImageFolder, Path.GetFileName(fileName));
                            remoteSystemMgr.LoadStillOnDX4Output(outputID, channelID, fileName);
                        }
                    }
                    catch
                    {
                        trace("SMC Exception 'LoadStillOnDX4Output' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public virtual void ClearStillOnDX4Output(AccessType t, int outputID, int channelID)
        {
            // Local first for Local, Both or a disconnected Remote, then the server.
            trace("SMC Call to 'ClearStillOnDX4Output'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.ClearStillOnDX4Output(outputID, channelID);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.ClearStillOnDX4Output(outputID, channelID);
                    }
                    catch
                    {
                        trace("SMC Exception 'ClearStillOnDX4Output' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public EdidData ReadEdidOnOutput(AccessType t, int outputID)
        {
            // Local and Both return the local EDID from the first branch, so only Remote reads the
            // server; null when that is disconnected or throws.
            trace("SMC Call to 'ReadEdidOnOutput'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both)
            {
                return localSystemMgr.ReadEdidOnOutput(outputID);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.ReadEdidOnOutput(outputID);
                    }
                    catch
                    {
                        trace("SMC Exception 'ReadEdidOnOutput' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return null;
        }

        public void WriteEdidOnOutput(AccessType t, int outputID, Common.EdidData edid)
        {
            // Both writes locally and then to the server; a Remote call while disconnected writes
            // nothing.
            trace("SMC Call to 'WriteEdidOnOutput'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.WriteEdidOnOutput(outputID, edid);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.WriteEdidOnOutput(outputID, edid);
                    }
                    catch
                    {
                        trace("SMC Exception 'WriteEdidOnOutput' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public EdidData ReadEdidOnDX4Output(AccessType t, int outputID, int channelID)
        {
            // The same routing as ReadEdidOnOutput, with a channel ID added.
            trace("SMC Call to 'ReadEdidOnDX4Output'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both)
            {
                return localSystemMgr.ReadEdidOnDX4Output(outputID, channelID);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.ReadEdidOnDX4Output(outputID, channelID);
                    }
                    catch
                    {
                        trace("SMC Exception 'ReadEdidOnDX4Output' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return null;
        }

        public void WriteEdidOnDX4Output(AccessType t, int outputID, int channelID, Common.EdidData edid)
        {
            // Both writes locally and then to the server while connected.
            trace("SMC Call to 'WriteEdidOnDX4Output'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.WriteEdidOnDX4Output(outputID, channelID, edid);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.WriteEdidOnDX4Output(outputID, channelID, edid);
                    }
                    catch
                    {
                        trace("SMC Exception 'WriteEdidOnDX4Output' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void WriteEdidOnCricketInput(AccessType t, int inputID, Common.EdidData edid)
        {
            // Local first for Local and Both, then the server while connected.
            trace("SMC Call to 'WriteEdidOnCricketInput'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.WriteEdidOnCricketInput(inputID, edid);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.WriteEdidOnCricketInput(inputID, edid);
                    }
                    catch
                    {
                        trace("SMC Exception 'WriteEdidOnCricketInput' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public EdidData ReadEdidOnCricketInput(AccessType t, int inputID)
        {
            // The same routing as ReadEdidOnOutput: Both is answered locally.
            trace("SMC Call to 'ReadEdidOnCricketInput'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both)
            {
                return localSystemMgr.ReadEdidOnCricketInput(inputID);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.ReadEdidOnCricketInput(inputID);
                    }
                    catch
                    {
                        trace("SMC Exception 'ReadEdidOnCricketInput' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            return null;
        }

        public void CancelTrigger(AccessType t)
        {
            // Local first for Local, Both or a disconnected Remote, then the server.
            trace("SMC Call to 'CancelTrigger'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.CancelTrigger();
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.CancelTrigger();
                    }
                    catch
                    {
                        trace("SMC Exception 'CancelTrigger' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public virtual bool BuildSlaveLayers(AccessType t, int scriptID, List<string> errorMessages)
        {
            // Local, Both and a disconnected Remote are answered by the local manager alone; the
            // server is asked only for Remote while connected, and its exception gives false.
            trace("SMC Call to 'BuildSlaveLayers'.", TracingLevel.Information, this);


            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                return localSystemMgr.BuildSlaveLayers(scriptID, errorMessages);                
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.BuildSlaveLayers(scriptID, errorMessages);
                    }
                    catch (Exception e)
                    {
                        trace("SMC Exception 'BuildSlaveLayers' to Remote System Mgr: " + e.Message, TracingLevel.Error, this);
                        return false;
                    }
                }
            }

            return false;
        }

        public virtual ScriptSortedList GetScripts(AccessType t)
        {
            // The same routing as BuildSlaveLayers; a remote exception gives null.
            trace("SMC Call to 'GetScripts'.", TracingLevel.Information, this);

            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                return localSystemMgr.GetScripts();
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.GetScripts();
                    }
                    catch
                    {
                        trace("SMC Exception 'GetScripts' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }

            return null;
        }

		public void RunViewScript(AccessType t)
		{
			// Runs the cue after viewCue. Example: viewCue 3 runs cue 4; after a disconnect
			// viewCue is -1, giving 0, which is raised to 1.
			int cue = viewCue + 1;
			if (cue < 1)
				cue = 1;

			this.RunScript(t, viewScriptID, cue);
		}

		public void RunViewScript(AccessType t, int cue)
		{
			// Runs with triggers enabled.
			RunViewScript(t, cue, true);
		}

        public void RunViewScript(AccessType t, int cue, bool enableTriggers)
        {
            // A negative cue does nothing.
            if (cue < 0)
                return;
            this.RunScript(t, viewScriptID, cue, enableTriggers);
		}

	// <summary>
	// Provides a single interface to the local (machine) SystemMgr when the SMC is configured to manage a local machine, and
	// the remote SystemMgr when the SMC is configured to manage a remote machine.
	// </summary>
	/* 
	 * NOTE: THE REMOTE CALLS IN THIS CLASS MUST BE LOGGED A TRACE MESSAGE TO THE REMOTE SYSTEM MGR HOST IF THEY ARE TO BE DISPLAYED ON THE GUI!!!
	 * Doing so assures that the traces indicate where the command was sent so that the appropriate filter can be applied (since the command is
	 * sent via two SystemMgrs).  If these trace calls are not present, there is no way to filter out the information so it can be displayed on
	 * the GUI.  NOTICE THAT THE LOCAL CALLS DO NOT HAVE TRACE MESSAGES.  THE FIRST TRACE MESSAGE IN THE LOCAL AND REMOTE CALLS IS THE SAME!
	 */
		/// <summary>
		/// Executes a script on the specified SystemMgr.  This proxied method will attempt to connect to the remote SystemMgr service
		/// if necessary.
		/// </summary>
		public void RunScript(AccessType t, int scriptID, int cue) {
			this.RunScript(t, scriptID, cue, true);
		}

		/// <summary>
		/// Executes a script on the specified SystemMgr.  This proxied method will attempt to connect to the remote SystemMgr service
		/// if necessary.
		/// </summary>
		public void RunScript(AccessType t, int scriptID, int cue, bool enableTriggers) {
			// viewCue takes the requested cue on each side the script goes to, whatever script is
			// in view. Local runs for Local, Both or a disconnected Remote; the server run follows
			// while connected.
			trace("SMC Call to 'RunScript' scriptID=" + scriptID + " cue=" + cue + ".", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				viewCue = cue;
				localSystemMgr.RunScript(scriptID, cue, enableTriggers);
			}

			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						viewCue = cue;
						this.remoteSystemMgr.RunScript(scriptID, cue, enableTriggers);
					}
					catch {
						trace("SMC Exception 'RunScript' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public int ViewScriptID {
			// Setting goes through SetScriptView, which resets viewCue to 0 on a change and raises
			// ScriptModified.
			get {
				return viewScriptID;
			}
			set {
				SetScriptView(value);
			}
		}
		public int ViewCue {
			// Set directly, with no event.
			get {
				return viewCue;
			}
			set {
				viewCue = value;
			}
		}

		public void SetScriptView(int scriptID) {
			// A new script resets viewCue to 0; the same script keeps it. ScriptModified is raised
			// for the side in use, for both sides with Both, even when the script did not change.
			if (viewScriptID != scriptID) {
				viewCue = 0;
			}
			viewScriptID = scriptID;
			if (currentAccessType == AccessType.Local || currentAccessType == AccessType.Both) {
				OnLocalScriptModified(scriptID);
			}
			if (currentAccessType == AccessType.Remote || currentAccessType == AccessType.Both) {
				OnRemoteScriptModified(scriptID);
			}
		}

		public void SetScriptView(int scriptID, int cue) {
			// Sets script and cue, raises ScriptModified only if the script changed, and always
			// raises ScriptRun with complete true for the side in use. The local ScriptModified
			// event is invoked directly, so OnLocalScriptModified overrides do not run here, while
			// the remote side goes through OnRemoteScriptModified.
			int old = viewScriptID;
			viewCue = cue;
			viewScriptID = scriptID;
			if (currentAccessType == AccessType.Local || currentAccessType == AccessType.Both) {
				if (old != viewScriptID) {
					if (LocalScriptModified != null) {
						this.LocalScriptModified(this, scriptID);
					}
				}
				if (LocalScriptRun != null) {
					this.LocalScriptRun(this, viewScriptID, viewCue, true);
				}
			}
			if (currentAccessType == AccessType.Remote || currentAccessType == AccessType.Both) {
				if (old != viewScriptID) {
					this.OnRemoteScriptModified(scriptID);
				}
				if (RemoteScriptRun != null) {
					RemoteScriptRun(this, viewScriptID, viewCue, true);
				}
			}
		}

		/// <summary>
		/// Moves the view to the script and cue. With raiseRun this is SetScriptView(scriptID, cue);
		/// without it only a change of script is announced (ScriptModified), and no script run
		/// event is raised.
		/// </summary>
		public void SetScriptView(int scriptID, int cue, bool raiseRun) {
			if (raiseRun) {
				SetScriptView(scriptID, cue);
				return;
			}
			// The same state change as SetScriptView(scriptID, cue), but here the local side goes
			// through OnLocalScriptModified.
			int old = viewScriptID;
			viewCue = cue;
			viewScriptID = scriptID;
			if (old != viewScriptID) {
				if (currentAccessType == AccessType.Local || currentAccessType == AccessType.Both)
					OnLocalScriptModified(scriptID);
				if (currentAccessType == AccessType.Remote || currentAccessType == AccessType.Both)
					OnRemoteScriptModified(scriptID);
			}
		}

		#region Learning Functions

		/// <summary>
		/// Saves all of the cross points in the specified machine controller to the specified script file.
		/// </summary>
		/// <param name="t"></param>
		/// <param name="id"></param>
		/// <param name="name"></param>
		/// <param name="learnPreview"></param>
		/// <param name="learnProgram"></param>
		/// <param name="relative"></param>
		/// <param name="learnAsMixers"></param>
		/// <returns></returns>
		public ScriptFile ScriptFromScreens(AccessType t, int id, string name, bool learnPreview, bool learnProgram, bool relative, bool learnAsMixers) {
			// Remote and Both return the server's script while connected; for Both a remote
			// exception falls to the local learn, while Remote then returns null. A disconnected
			// Remote call returns null.
			trace("SMC Call to 'ScriptFromScreens'", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return this.remoteSystemMgr.ScriptFromScreens(id, name, learnPreview, learnProgram, relative, learnAsMixers);
					}
					catch { 
						trace("Exception in 'ScriptFromScreens' to remote systemMgr.", TracingLevel.Error);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both)
				return localSystemMgr.ScriptFromScreens(id, name, learnPreview, learnProgram, relative, learnAsMixers);
			return null;
		}

		public virtual CommandKeyScript LearnCommandKey(AccessType t, string name, int page, int keyID, bool learnPreview, bool learnProgram, bool relative, bool learnAsMixers) {
			// Routes like ScriptFromScreens: Both prefers the server, and Remote has no local
			// fallback.
			trace("SMC Call to 'LearnCommandKey'", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return this.remoteSystemMgr.LearnCommandKey(name, page, keyID, learnPreview, learnProgram, relative, learnAsMixers);
					}
					catch {
						trace("SMC Exception 'LearnCommandKey' on Remote System Mgr", TracingLevel.Error, this);
					}
				}
			} 
			
			if (t == AccessType.Local || t == AccessType.Both) {
				return localSystemMgr.LearnCommandKey(name, page, keyID, learnPreview, learnProgram, relative, learnAsMixers);
			}
			return null;
		}

		public virtual CommandKey AddMultiCommandKey(AccessType t, string name, int page, int keyID, Vista.Controller.ScriptType scriptType) {
			// Routes like ScriptFromScreens: Both falls back to the local manager only after a
			// server exception.
			trace("SMC Call to 'AddMultiCommandKey'", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return this.remoteSystemMgr.AddMultiCommandKey(name, page, keyID, scriptType);
					}
					catch {
						trace("SMC Exception 'AddMultiCommandKey' on Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}

			if (t == AccessType.Local || t == AccessType.Both) {
				return localSystemMgr.AddMultiCommandKey(name, page, keyID, scriptType);
			}
			return null;
		}

		public virtual CommandKeySortedList GetCommandKeys(AccessType t) {
			// Local, Both or a disconnected Remote read the local keys; only a connected Remote
			// asks the server, and its failure gives null. Virtual for the caching subclass.
			trace("SMC Call to 'GetCommandKeys' ", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				return localSystemMgr.GetCommandKeys();
			} 
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.GetCommandKeys();
					}
					catch {
						trace("SMC Exception 'GetCommandKeys' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			return null;
		}

		public virtual SortedList GetCommandKeyPages(AccessType t) {
			// The same routing as GetCommandKeys.
			trace("SMC Call to 'GetCommandKeyPages'.", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				return localSystemMgr.GetCommandKeyPages();
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.GetCommandKeyPages();
					}
					catch {
						trace("SMC Exception 'GetCommandKeyPages' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			return null;
		}

		public virtual void SetCommandKeyPage(AccessType t, int id, string name) {
			// Sets the name of page id, local first for Local, Both or a disconnected Remote, then
			// the server.
			trace("SMC Call to 'SetCommandKeyPage'.", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.SetCommandKeyPage(id, name);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.SetCommandKeyPage(id, name);
					}
					catch {
						trace("SMC Exception 'SetCommandKeyPage' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}
		
		public virtual void RemoveCommandKeyPage(AccessType t, int id) {
			// Local first for Local, Both or a disconnected Remote, then the server while
			// connected.
			trace("SMC Call to 'RemoveCommandKeyPage'.", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.RemoveCommandKeyPage(id);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.RemoveCommandKeyPage(id);
					}
					catch {
						trace("SMC Exception 'RemoveCommandKeyPage' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public virtual void SetCommandKeys(AccessType t, CommandKeySortedList commandKeys) {
			// Replaces the whole command key list on each side selected.
			trace("SMC Call to 'SetCommandKeys'", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.SetCommandKeys(commandKeys);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.SetCommandKeys(commandKeys);
					}
					catch {
						trace("SMC Exception 'SetCommandKeys' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public virtual void SetCommandKey(AccessType t, CommandKey key) {
			// Stored under key.ID on each side selected.
			trace("SMC Call to 'SetCommandKey'", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.SetCommandKey(key.ID, key);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.SetCommandKey(key.ID, key);
					}
					catch {
						trace("SMC Exception 'SetCommandKey' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public virtual void RemoveScript(AccessType t, int id) {
			// Local first for Local, Both or a disconnected Remote, then the server while
			// connected.
			trace("SMC Call to 'RemoveScript'", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.RemoveScript(id);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.RemoveScript(id);
					}
					catch {
						trace("SMC Exception 'RemoveScript' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}
		public virtual void RemoveCommandKey(AccessType t, int id) {
			// Local first for Local, Both or a disconnected Remote, then the server while
			// connected.
			trace("SMC Call to 'RemoveCommandKey'", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.RemoveCommandKey(id);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.RemoveCommandKey(id);
					}
					catch {
						trace("SMC Exception 'RemoveCommandKey' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}
		
		/// <summary>
		/// Takes the commands in the cross points columns and adds them to the scratch pad as a script.  Each column will create on entry
		/// into the script.
		/// </summary>
		public void ScreensToScratchPad(AccessType t, bool learnAsMixers) {
			// learnAsMixers is passed unchanged; local first, then the server.
			trace("SMC Call to 'ScreensToScratchPad'", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.ScreensToScratchPad(learnAsMixers);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.ScreensToScratchPad(learnAsMixers);
					}
					catch {
						trace("SMC Exception 'ScreensToScratchPad' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public void ClearScratchPad(AccessType t) {
			// Local first for Local, Both or a disconnected Remote, then the server while
			// connected.
			trace("SMC Call to 'ClearScratchPad'", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.ClearScratchPad();
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.ClearScratchPad();
					}
					catch {
						trace("SMC Exception 'ClearScratchPad' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		/// <summary>
		/// Empties the links between the layers and the files they are playing.  Essentially the same as technical dissolve.
		/// </summary>
		public void DisconnectLayersFromScripts(AccessType t) {
			// Local first for Local, Both or a disconnected Remote, then the server while
			// connected.
			trace("SMC Call to 'DisconnectLayersFromScripts'", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.DisconnectLayersFromScripts();
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.DisconnectLayersFromScripts();
					}
					catch {
						trace("SMC Exception 'DisconnectLayersFromScripts' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}
		#endregion

		#region Function Key functions

		public virtual SortedList GetFunctionKeyPages(AccessType t) {
			// Local, Both or a disconnected Remote read the local pages; only a connected Remote
			// asks the server, and its failure gives null.
			trace("SMC Call to 'GetFunctionKeyPages'.", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				return localSystemMgr.GetFunctionKeyPages();
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.GetFunctionKeyPages();
					}
					catch {
						trace("SMC Exception 'GetFunctionKeyPages' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			return null;
		}

		public virtual void SetFunctionKeyPage(AccessType t, int id, string name) {
			trace("SMC Call to 'SetFunctionKeyPage'.", TracingLevel.Information, this);
			//if originated on remote connection then forward on to current SM
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.SetFunctionKeyPage(id, name);
			}
			//if originated first locally send to remote systemmgr
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.SetFunctionKeyPage(id, name);
					}
					catch {
						trace("SMC Exception 'SetFunctionKeyPage' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public void RemoveFunctionKeyPage(AccessType t, int id) {
			// Local first for Local, Both or a disconnected Remote, then the server while
			// connected.
			trace("SMC Call to 'RemoveFunctionKeyPage'.", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.RemoveFunctionKeyPage(id);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.RemoveFunctionKeyPage(id);
					}
					catch {
						trace("SMC Exception 'RemoveFunctionKeyPage' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public void AddFunctionKey(AccessType t, int id, FunctionKey key) {
			// A null key is refused with a warning. The server is updated first; local only for
			// Local and Both.
			trace("SMC call to AddFunctionKey", TracingLevel.Information, this);
			if (key == null) {
				trace("Specified function key was null.  Aborting call.", TracingLevel.Warning, this);
				return;
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						this.remoteSystemMgr.AddFunctionKey(id, key);
					}
					catch {
						trace("Exception in AddFunctionKey", TracingLevel.Warning, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both)
				this.localSystemMgr.AddFunctionKey(id, key);
		}

		/// <summary>
		/// Writes the key back under its own ID.
		/// </summary>
		public void AddFunctionKey(AccessType t, FunctionKey key) {
			// A null key passes -1 as the ID and is then refused by the overload above.
			AddFunctionKey(t, key == null ? -1 : key.ID, key);
		}

		public virtual CommandKey GetCommandKey(AccessType t, int id) {
			// Remote and Both read the server's command key while connected.
			trace("SMC call to GetCommandKey", TracingLevel.Information, this);
			// As GetFunctionKey: a failed or missing remote link falls back to the local key.
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return this.remoteSystemMgr.GetCommandKey(id);
					}
					catch {
						trace("Exception in GetCommandKey", TracingLevel.Warning, this);
					}
				}
			}
			return this.localSystemMgr.GetCommandKey(id);
		}

		public virtual FunctionKey GetFunctionKey(AccessType t, int id) {
			// Remote and Both read the server; a disconnected or failing server gives the local
			// key.
			trace("SMC call to GetFunctionKey", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return this.remoteSystemMgr.GetFunctionKey(id);
					}
					catch {
						trace("Exception in GetFunctionKey", TracingLevel.Warning, this);
					}
				}
			}
			return this.localSystemMgr.GetFunctionKey(id);
		}

		public virtual FunctionKeySortedList GetFunctionKeys(AccessType t) {
			// Remote and Both read the server's list, falling back to the local list.
			trace("SMC call to GetFunctionKeys", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return this.remoteSystemMgr.FunctionKeys;
					}
					catch {
						trace("Exception in GetFunctionKeys", TracingLevel.Warning, this);
					}
				}
			}
			return this.localSystemMgr.FunctionKeys;
		}

		public void RemoveFunctionKey(AccessType t, int id) {
			// Server first while connected, then the local manager for Local and Both.
			trace("SMC call to RemoveFunctionKey", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						this.remoteSystemMgr.RemoveFunctionKey(id);
					}
					catch {
						trace("Exception in RemoveFunctionKey", TracingLevel.Warning, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both)
				this.localSystemMgr.RemoveFunctionKey(id);
		}

		public void ClearFunctionKeys(AccessType t) {
			// Server first while connected, then the local manager for Local and Both.
			trace("SMC call to ClearFunctionKeys", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						this.remoteSystemMgr.ClearFunctionKeys();
					}
					catch {
						trace("Exception in ClearFunctionKeys", TracingLevel.Warning, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both)
				this.localSystemMgr.ClearFunctionKeys();
		}

		public void ExecuteFunctionKey(AccessType t, int id, FunctionKeyArgs args) {
			// Null arguments are refused. The key runs on the server first and then locally for
			// Local and Both.
			trace("SMC call to ExecuteFunctionKey", TracingLevel.Information, this);
			if (args == null) {
				trace("ExecuteFunctionKey method was passed null arguments.  Call Aborted.", TracingLevel.Warning, this);
				return;
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						this.remoteSystemMgr.ExecuteFunctionKey(id, args);
					}
					catch {
						trace("Exception in ExecuteFunctionKey", TracingLevel.Warning, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both)
				this.localSystemMgr.ExecuteFunctionKey(id, args);
		}

		public void SetFunctionKeys(AccessType t, FunctionKeySortedList keys) {
			// Replaces the whole list through SetFunctionKeyList on each side; a null list is
			// refused.
			trace("SMC call to SetFunctionKeys", TracingLevel.Information, this);
			if (keys == null) {
				trace("SetFunctionKeyList was passed a null list.  Call aborted.", TracingLevel.Warning, this);
				return;
			}

			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						this.remoteSystemMgr.SetFunctionKeyList(keys);
					}
					catch {
						trace("Exception in SetFunctionKeyList", TracingLevel.Warning, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both)
				this.localSystemMgr.SetFunctionKeyList(keys);
		}
		#endregion

		#region Element handling

		/// <summary>
		/// Determines if the specified element is valid.
		/// </summary>
		public bool IsValidElement(AccessType t, ElementBase eb) {
			// Only Remote while connected validates against the server, false on an exception;
			// every other case validates against the local manager. A null element is never valid.
			trace("SMC Call to 'IsValidElement'.", TracingLevel.Information, this);
			bool isValid = false;
			if (eb == null) {
				return false;
			}
			if (t == AccessType.Remote && IsConnected == true) {
				try {
					isValid = eb.IsValid(this.remoteSystemMgr);
				}
				catch {
					trace("SMC Exception 'IsVaildElement' to Remote System Mgr", TracingLevel.Error, this);
					isValid = false;
				}
			} else {
				return eb.IsValid(this.localSystemMgr);
			}
			return isValid;
		}

		/// <summary>
		/// Validates the specified element.
		/// </summary>
		public void ForceValidElement(AccessType t, ElementBase eb) {
			// Makes the element valid against the server for Remote and Both, and against the
			// local manager for Local, Both or a disconnected Remote.
			trace("SMC Call to 'ForceValidElement'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						eb.ForceValid(this.remoteSystemMgr);
					}
					catch {
						trace("SMC Exception 'ForceValidElement' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}

			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				eb.ForceValid(this.localSystemMgr);
			}
		}
		#endregion

		#region Router functions
		
		public SystemMachineMgr MachineManager {
			get
			{
				// The manager started by init; null before Startup.
				return machineManager;
			}
		}

		public MachineHAL GetMachineHal(AccessType t) {
			// Remote and Both read the server's HAL; disconnected or failing servers give the
			// local one.
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true)
				{
					try {
						return this.remoteSystemMgr.GetMachineHAL();
					}
					catch(Exception e) {
						trace("SMC Exception 'GetMachineHAL' to Remote System Mgr: " + e.Message, TracingLevel.Error, this);
					}
				}
			}
			return localSystemMgr.GetMachineHAL();
		}

		
		public PlayItemSortedList GetPlayItems(AccessType t) {
			// Only Remote reads the server's play items; a remote exception gives the local list.
			trace("SMC Call to 'PlayItemSortedList'.", TracingLevel.Information, this);
			if (t == AccessType.Remote) {
				if (IsConnected == true)
				{
					try {
						return remoteSystemMgr.PlayItems;
					}
					catch (Exception e) {
						trace("SMC Exception in GetPlayItems: " + e.Message, TracingLevel.Error, this);
					}
				}
			}
			return localSystemMgr.PlayItems;
		}

		public bool RemovePlayItem(AccessType t, int id) {
			// Local returns true after the local removal. Both removes locally and returns true
			// only when the server removal succeeded. A disconnected Remote removes locally yet
			// returns false, since the early true is kept for Local.
			trace("SMC Call to 'RemovePlayItem'.", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.RemovePlayItem(id);
				if (t == AccessType.Local) {
					return true;
				}
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true)
				{
					try {
						remoteSystemMgr.RemovePlayItem(id);
						return true;
					}
					catch (Exception e) {
						trace("SMC Exception in RemovePlayItem: " + e.Message, TracingLevel.Error, this);
					}
				}
			}
			return false;
		}

		public bool AddPlayItem(AccessType t, PlayItem playItem) {
			// Null items give false; otherwise the same return rules as RemovePlayItem.
			trace("SMC Call to 'PlayItemsAdd'.", TracingLevel.Information, this);
			if (playItem == null) {
				return false;
			}
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.AddPlayItem(playItem);
				if (t == AccessType.Local) {
					return true;
				}
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true)
				{
					try {
						remoteSystemMgr.AddPlayItem(playItem);
						return true;
					}
					catch (Exception e) {
						trace("SMC Exception in PlayItemsAdd: " + e.Message, TracingLevel.Error, this);
					}
				}
			}
			return false;
		}

		public PlayItem GetPlayItem(AccessType t, int id) {
			// Only Remote reads the server; a remote exception returns the local play item.
			trace("SMC Call to 'GetPlayItem'.", TracingLevel.Information, this);
			if (t == AccessType.Remote && IsConnected == true) {
				try {
					return remoteSystemMgr.GetPlayItem(id);
				}
				catch {
					trace("SMC Exception 'GetPlayItem' to Remote System Mgr", TracingLevel.Error, this);
				}
			}
			return localSystemMgr.GetPlayItem(id);
		}

		public void Switch(AccessType t, int routerID, int output, int input) {
			// Routes input to output on router routerID: server first while connected, then local
			// for Local and Both.
			trace("SMC Call to Router 'Switch'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.Switch(routerID, output, input);
					}
					catch {
						trace("SMC Exception Router 'Switch' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both)
				localSystemMgr.Switch(routerID, output, input);
		}

		public void Switch(AccessType t, RouterSalvo salvo) {
			// Sends a whole salvo the same way as the single switch.
			trace("SMC Call to Router 'Switch'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.Switch(salvo);
					}
					catch {
						trace("SMC Exception 'Switch' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both)
				localSystemMgr.Switch(salvo);
		}

		public bool QueryRouterOutputs(AccessType t, int routerID) {
			// Remote and Both return the server's answer; disconnected or failing servers fall to
			// the local query.
			trace("SMC Call to 'QueryRouterOutputs'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.QueryRouterOutputs(routerID);
					}
					catch {
						trace("Exception encountered querying router", TracingLevel.Warning, this);
					}
				}
			}
			return localSystemMgr.QueryRouterOutputs(routerID);
		}

		public ArrayList GetRouterTypes(AccessType t) {
			// Remote and Both read the server's router types, falling back to the local list.
			trace("SMC Call to 'GetRouterTypes'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.GetRouterTypes();
					}
					catch {
						trace("SMC Exception 'GetRouterTypes' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			return localSystemMgr.GetRouterTypes();
		}

		public int GetRouterOutput(AccessType t, int RouterID, int Output) {
			// Returns the value for Output on router RouterID, read with the same routing as
			// QueryRouterOutputs.
			trace("SMC Call to 'GetRouterOutput'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.GetRouterOutput(RouterID, Output);
					}
					catch {
						trace("SMC Exception 'GetRouterOutput' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			return localSystemMgr.GetRouterOutput(RouterID, Output);
		}

		public void SetRouterOutput(AccessType t, int RouterID, int Output, int Input) {
			trace("SMC Call to 'SetRouterOutput'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						// This sets the output through Switch. The local side is only touched
						// for Local or Both.
						remoteSystemMgr.Switch(RouterID, Output, Input);
					}
					catch {
						trace("SMC Exception 'SetRouterOutput' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both) {
				localSystemMgr.Switch(RouterID, Output, Input);
			}
		}

		/// <summary>
		/// Puts a router back to the settings a new router of its type starts with. Its ID, name
		/// and output patch are kept.
		/// </summary>
		public void ResetRouterDefaults(AccessType t, RouterData router) {
			if (router == null)
				return;
			// A new router of the same type supplies the defaults; when none can be created there
			// is nothing to reset to.
			RouterBase defaults = RouterBase.Create(router.RouterType);
			if (defaults == null)
				return;
			// The new data takes the router's ID with the defaults, then the old name and patch
			// are copied back before it is stored through AddRouters with the same access type.
			RouterData reset = new RouterData(router.ID, defaults);
			reset.Name = router.Name;
			reset.Patch = router.Patch;
			AddRouters(t, new List<RouterData> { reset });
		}

		/// <summary>
		/// The frame's settings file (SystemSettings.xml): the local system manager's, or for
		/// remote access a copy read from the connected server. Null when it cannot be read.
		/// </summary>
		public SystemConfigFile GetFrameConfiguration(AccessType t) {
			if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected) {
				try {
					// FrameConfigurationUtility reads the file from the server at CurrentServer.
					return new FrameConfigurationUtility(this).GetConfigFile(CurrentServer);
				}
				catch (Exception e) {
					trace("SMC Exception 'GetFrameConfiguration' from Remote System Mgr:" + e.Message, TracingLevel.Error, this);
					return null;
				}
			}
			// Local, or any call while disconnected, returns the local manager's config object
			// itself; null before Startup.
			return localSystemMgr == null ? null : localSystemMgr.ConfigFile;
		}

		/// <summary>
		/// Writes the frame's settings file: for remote access it is sent to the connected
		/// server, for local access the local system manager takes and saves it.
		/// </summary>
		public bool SetFrameConfiguration(AccessType t, SystemConfigFile config) {
			if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected) {
				try {
					return new FrameConfigurationUtility(this).SetConfigFile(CurrentServer, config);
				}
				catch (Exception e) {
					trace("SMC Exception 'SetFrameConfiguration' to Remote System Mgr:" + e.Message, TracingLevel.Error, this);
					return false;
				}
			}
			if (localSystemMgr == null || config == null)
				return false;
			// The local manager takes the new object before it is saved; the return value is the
			// save's result.
			localSystemMgr.ConfigFile = config;
			return config.Save();
		}

		/// <summary>The name of the connected frame, or of the local one when not connected.</summary>
		public string GetFrameName() {
			try {
				// Reads the server's name while connected and the local one otherwise; null when
				// there is no local manager or the read throws.
				return IsConnected ? remoteSystemMgr.FrameName : localSystemMgr?.FrameName;
			}
			catch (Exception e) {
				trace("SMC Exception 'GetFrameName': " + e.Message, TracingLevel.Warning, this);
				return null;
			}
		}

		/// <summary>Names the connected frame, or the local one when not connected.</summary>
		public void SetFrameName(string name) {
			// A disconnected client without a local manager sets nothing.
			try {
				if (IsConnected)
					remoteSystemMgr.FrameName = name;
				else if (localSystemMgr != null)
					localSystemMgr.FrameName = name;
			}
			catch (Exception e) {
				trace("SMC Exception 'SetFrameName': " + e.Message, TracingLevel.Warning, this);
			}
		}

		/// <summary>
		/// True when a still of that file name is already in the image folder (the server's for
		/// remote access).
		/// </summary>
		public bool CheckIfStillNameExists(AccessType t, string stillName) {
			// Only the file name part is kept, joined to the local image folder. For the server
			// that path is made relative before asking; without a QFT client the absolute path is
			// sent.
			string path = Path.Combine(ImageFolder, Path.GetFileName(stillName));
			if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
				return FileExists(qftClient != null ? qftClient.ConvertAbsolutePathToRelative(path) : path);
			return File.Exists(path);
		}

		/// <summary>
		/// Renames a still in the image folder and points its still register at the new name. On
		/// the server the file is copied to the new name and the old one deleted.
		/// </summary>
		public bool EditStill(AccessType t, string oldName, string newName) {
			string oldFile = Path.GetFileName(oldName);
			string newFile = Path.GetFileName(newName);
			string oldPath = Path.Combine(ImageFolder, oldFile);
			string newPath = Path.Combine(ImageFolder, newFile);
			try {
				if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected) {
					string oldRemote = qftClient != null ? qftClient.ConvertAbsolutePathToRelative(oldPath) : oldPath;
					string newRemote = qftClient != null ? qftClient.ConvertAbsolutePathToRelative(newPath) : newPath;
					string temp = Path.GetTempFileName();
					try {
						// The remote rename copies through a local temporary file: download the
						// old name, upload it as the new one, then delete the old under the QFT
						// lock. A failed download or upload returns false and leaves the old file.
						if (!GetFile(temp, oldRemote) || !SendFile(temp, newRemote))
							return false;
						lock (fileLock) {
							if (connectQFT())
								qftClient.DeleteFile(oldRemote);
						}
					}
					finally {
						if (File.Exists(temp))
							File.Delete(temp);
					}
				}
				// For Both the local rename runs only when the old file exists here; Local
				// requires the old file and refuses to overwrite an existing new one, returning
				// false.
				if (t == AccessType.Local || (t == AccessType.Both && File.Exists(oldPath))) {
					if (!File.Exists(oldPath) || File.Exists(newPath))
						return false;
					File.Move(oldPath, newPath);
				}

				// The matching registers are collected first, as setting one may change the list.
				SortedList registers = GetRegisterList(t, RegTypes.Still);
				var renamed = new List<KeyValuePair<int, Register>>();
				if (registers != null) {
					foreach (DictionaryEntry entry in registers) {
						Register register = entry.Value as Register;
						// Registers match by file name, ignoring case and any folder part, and are
						// rewritten with the same LookupID and the new file name. GetRegisterList
						// and SetRegister route the way they always do for t.
						if (register != null && string.Equals(Path.GetFileName(register.Name), oldFile, StringComparison.OrdinalIgnoreCase))
							renamed.Add(new KeyValuePair<int, Register>((int)entry.Key, new Register(RegTypes.Still, register.LookupID, newFile)));
					}
				}
				foreach (KeyValuePair<int, Register> entry in renamed)
					SetRegister(t, RegTypes.Still, entry.Key, entry.Value, RegisterSetOptions.Overwrite);
				return true;
			}
			catch (Exception e) {
				trace("SMC Exception in 'EditStill': " + e.Message, TracingLevel.Warning, this);
				return false;
			}
		}

		public bool AddRouters(AccessType t, List<RouterData> RouterDataArray) {
			trace("SMC Call to 'AddRouters'.", TracingLevel.Information, this);
			if (RouterDataArray == null) {
				trace("SMC Call to 'AddRouters' was passed a null RouterDataArray.", TracingLevel.Information, this);
				return false;
			}
			bool added = false;
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						// For Both the routers are added locally as well, and true is returned only
						// when every add that ran succeeded. Remote without a link or after a
						// remote exception returns false.
						added = remoteSystemMgr.AddRouters(RouterDataArray);
					}
					catch (Exception e) {
						trace("SMC Exception 'AddRouters' to Remote System Mgr:" + e.Message, TracingLevel.Error, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both) {
				// Example: Both while connected with the server returning false gives false even
				// when the local add succeeded; Both while disconnected gives the local result.
				return localSystemMgr.AddRouters(RouterDataArray) && (added || t == AccessType.Local || !IsConnected);
			}
			return added;
		}

		public List<RouterData> GetRouters(AccessType t) {
			// Remote and Both read the server's routers, falling back to the local list.
			trace("SMC Call to 'GetRouters'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.GetRouters();
					}
					catch (Exception e) {
						trace("SMC Exception 'GetRouters' to Remote System Mgr: " + e.Message, TracingLevel.Error, this);
					}
				}
			}
			return localSystemMgr.GetRouters();
		}

		public void RemoveRouter(AccessType t, int ID) {
			// Server first while connected, then the local manager for Local and Both.
			trace("SMC Call to 'RemoveRouter'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.RemoveRouter(ID);
					}
					catch {
						trace("SMC Exception 'RemoveRouter' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both) {
				localSystemMgr.RemoveRouter(ID);
			}
		}
		
		#endregion

        // Methods  --------------------------------

        #region Public

        // LiveShowLayer -------------------------------------------------------
        public void LiveShowLayer(AccessType t, MixerBus bus, int layerID, int pixelSpaceID, KeyFrame kf)
        {
            // Shows a layer live on a pixel space with keyframe kf: server first, then locally for
            // Local and Both. A Remote call while disconnected does nothing.
            trace("SMC Call to 'LiveShowLayer'.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    remoteSystemMgr.LiveShowLayer(bus, layerID, pixelSpaceID, kf);
                }
                catch
                {
                    trace("SMC Exception 'LiveShowLayer' to Remote System Mgr", TracingLevel.Error, this);
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.LiveShowLayer(bus, layerID, pixelSpaceID, kf);
        }

        // LiveOn --------------------------------------------------------------
        public void LiveOn(AccessType t, MixerBus bus, int duration, List<int> layerIDs)
        {
            // Passes bus, duration and the layer list to LiveOn on each side selected, server
            // first.
            trace("SMC Call to 'LiveOn'.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    remoteSystemMgr.LiveOn(bus, duration, layerIDs);
                }
                catch
                {
                    trace("SMC Exception 'LiveOn' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.LiveOn(bus, duration, layerIDs);
        }

        // LiveOff -------------------------------------------------------------
        public void LiveOff(AccessType t, MixerBus bus, int duration, List<int> layerIDs)
        {
            // The LiveOn counterpart, with the same routing.
            trace("SMC Call to 'LiveOff'.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    remoteSystemMgr.LiveOff(bus, duration, layerIDs);
                }
                catch
                {
                    trace("SMC Exception 'LiveOff' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.LiveOff(bus, duration, layerIDs);
        }

        // LiveTrans -----------------------------------------------------------
        public void LiveTrans(AccessType t, MixerTransType type, MixerBus bus, int duration, List<int> layerIDs)
        {
            // Passes the transition type with the same routing as LiveOn.
            trace("SMC Call to 'LiveTrans'.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    remoteSystemMgr.LiveTrans(type, bus, duration, layerIDs);
                }
                catch
                {
                    trace("SMC Exception 'LiveTrans' to Remote System Mgr", TracingLevel.Error, this);
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.LiveTrans(type, bus, duration, layerIDs);
        }

        // SetDeviceBus --------------------------------------------------------
        public void SetDeviceBus(AccessType t, SortedList devices, LayerBus bus, int duration)
        {
            // Server first while connected, then local for Local and Both.
            trace("SMC Call to SetDeviceBus.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    remoteSystemMgr.SetDeviceBus(devices, bus, duration);
                }
                catch
                {
                    trace("SMC Exception in SetDeviceBus to Remote System Mgr", TracingLevel.Error, this);
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.SetDeviceBus(devices, bus, duration);
        }

        // SetLayerBus --------------------------------------
        public void SetLayerBus(AccessType t, int layerID, LayerBus bus, int duration)
        {
            // Server first while connected, then local for Local and Both.
            trace("SMC Call to SetLayerBus.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    remoteSystemMgr.SetLayerBus(layerID, bus, duration);
                }
                catch
                {
                    trace("SMC Exception in SetLayerBus", TracingLevel.Error, this);
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.SetLayerBus(layerID, bus, duration);
        }

        // AutoTrans --------------------------------------
        public void AutoTrans(AccessType t, SortedList devices, int dur)
        {
            // dur is passed unchanged; server first, then local for Local and Both.
            trace("SMC Call to AutoTrans.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    remoteSystemMgr.AutoTrans(devices, dur);
                }
                catch
                {
                    trace("SMC Exception in AutoTrans", TracingLevel.Error, this);
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.AutoTrans(devices, dur);
        }

        // CoLocate -------------------------------
        public void Colocate(AccessType t, MixerBus bus, bool updateElements, List<int> layerIDs)
        {
            // This overload and the next call the local manager before the server; the third
            // reverses the order.
            trace("SMC Call to CoLocate.", TracingLevel.Information, this);
            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.Colocate(bus, updateElements, layerIDs);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    remoteSystemMgr.Colocate(bus, updateElements, layerIDs);
                }
                catch (Exception ex)
                {
                    trace("Exception in CoLocate: " + ex.Message, TracingLevel.Warning, this);
                }
            }
        }

        public void Colocate(AccessType t, MixerBus bus, int layerID, bool updateElements)
        {
            // Local first for Local and Both, then the server while connected.
            trace("SMC Call to CoLocate.", TracingLevel.Information, this);
            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.Colocate(bus, layerID, updateElements);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    remoteSystemMgr.Colocate(bus, layerID, updateElements);
                }
                catch (Exception e)
                {
                    trace("Exception in CoLocate: " + e.Message, TracingLevel.Warning, this);
                }
            }
        }

        public void Colocate(AccessType t, int layerID, int toLayerID, bool updateElements)
        {
            // Server first while connected, then local for Local and Both.
            trace("SMC Call to CoLocate.", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {

                try
                {
                    remoteSystemMgr.Colocate(layerID, toLayerID, updateElements);
                }
                catch
                {
                    trace("SMC Exception in CoLocate", TracingLevel.Error, this);
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
                localSystemMgr.Colocate(layerID, toLayerID, updateElements);
        }

        // SyncRemoteToBackupServer ---------------
        public bool SyncRemoteToBackupServer(RemoteSyncOptions options, out string errorMsg)
        {
            // errorMsg comes from the remoting client, or from the exception text when the call
            // throws, for example when there is no remoting client. It is traced as information on
            // success and as an error otherwise.
            trace("SMC Call to 'SyncRemoteToRemote'.", TracingLevel.Information, this);

            bool result = false;
            try
            {
                result = clientRemotingInterface.SyncRemoteToBackupServer(options, out errorMsg);
            }
            catch (Exception backupSyncError)
            {
                errorMsg = "Exception processing SyncRemoteToBackupServer: " + backupSyncError.Message;
                result = false;
            }

            trace(errorMsg, (result) ? TracingLevel.Information : TracingLevel.Error, this);
            return result;
        }

        // SyncRemoteToLocal
        public bool SyncRemoteToLocal()
        {
            // Copies the server's script manager data to the local manager first, then lets the
            // remoting client copy the rest into it, then saves locally whatever the result. A
            // result of 0 or more counts as success; false when disconnected or on an exception.
            trace("SMC Call to 'SyncRemoteToLocal'.", TracingLevel.Information, this);

            // Sync Remote to Local
            try
            {
                if (IsConnected)
                {
                    SetScriptManagerData(AccessType.Local, GetScriptManagerData(AccessType.Remote));
                    int result = clientRemotingInterface.SyncRemoteToLocal(localSystemMgr);
                    Save(AccessType.Local);

                    if (result >= 0)
                        return true;
                }
            }
            catch (Exception ex)
            {
                trace("SMC exception in SyncRemoteToLocal: " + ex.Message, TracingLevel.Warning, this);
            }

            return false;
        }

        // SyncLocalToRemote
        public bool SyncLocalToRemote()
        {
            // The mirror of SyncRemoteToLocal: script data first, then the rest, then a remote
            // save. Returns true once these calls return, without reading a result.
            trace("SMC Call to SyncLocalToRemote.", TracingLevel.Information, this);

            try
            {
                if (IsConnected)
                {
                    SetScriptManagerData(AccessType.Remote, GetScriptManagerData(AccessType.Local));
                    this.clientRemotingInterface.SyncLocalToRemote(localSystemMgr);
                    this.Save(AccessType.Remote);
                    return true;
                }
            }
            catch (Exception ex)
            {
                trace("SMC exception in SyncLocalToRemote: " + ex.Message, TracingLevel.Warning, this);
            }
            return false;
        }

        /// <summary>
        /// Exposes the remoting client; null before Startup and after Shutdown.
        /// </summary>
        public ClientRemotingInterface RemotingClient { get { return clientRemotingInterface; } }

        // StartupRemotingClient -----------------------------------------------
        public void StartupRemotingClient()
        {
            // Any previous remoting client is unhooked and shut down first, so repeated calls do
            // not double the event handlers. An exception during start-up is traced and leaves
            // whatever state was reached.
            try
            {
                trace("SMC Call to 'StartupRemotingClient'.", TracingLevel.Information, this);
                ShutdownRemotingClient();
                clientRemotingInterface = new ClientRemotingInterface();

                clientRemotingInterface.Startup();
                clientRemotingInterface.ServerActivityChanged += new EventHandler(clientRemotingInterface_ServerActivityChanged);
                clientRemotingInterface.RemoteConnectionLost += new EventHandler(clientRemotingInterface_RemoteConnectionLost);

                clientRemotingInterface.ServerUDPAlertEvent += new TracingEventHandler(clientRemotingInterface_ServerUDPAlertEvent);
                clientRemotingInterface.ServerUDPEvent += new EventHandler(clientRemotingInterface_ServerUDPEvent);
                clientRemotingInterface.ServerDataObjectChangedEvent += new DataObjectChangeHandler(clientRemotingInterface_ServerDataObjectChangedEvent);
                clientRemotingInterface.ServerUDPDrawingUpdate += new DrawingDataUpdateHandler(clientRemotingInterface_ServerUDPDrawingUpdate);
                clientRemotingInterface.ServerFrontPanelUpdate += new Vista.SystemManager.FrontPanel.FrontPanelRefreshHandler(clientRemotingInterface_ServerFrontPanelUpdate);
                clientRemotingInterface.ServerUDPScriptEvent += new ScriptExecutionHandler(clientRemotingInterface_ServerUDPScriptEvent);
                clientRemotingInterface.ServerUDPFileChangedEvent += new Vista.QFT.FileChangedHandler(clientRemotingInterface_ServerUDPFileChangedEvent);

                // The remoting client is given the local image folder path.
                clientRemotingInterface.ImageFolder = ImageFolder;
            }
            catch
            {
                trace("SMC call to 'StartupRemotingClient'", TracingLevel.Error, this);
            }
        }

        // ShutdownRemotingClient ----------------------------------------------
        public void ShutdownRemotingClient()
        {
            // Returns at once when there is no remoting client.
            if (clientRemotingInterface == null)
                return;

            clientRemotingInterface.ServerActivityChanged -= new EventHandler(clientRemotingInterface_ServerActivityChanged);
            clientRemotingInterface.RemoteConnectionLost -= new System.EventHandler(clientRemotingInterface_RemoteConnectionLost);

            clientRemotingInterface.ServerUDPAlertEvent -= new TracingEventHandler(clientRemotingInterface_ServerUDPAlertEvent);
            clientRemotingInterface.ServerDataObjectChangedEvent -= new DataObjectChangeHandler(clientRemotingInterface_ServerDataObjectChangedEvent);
            clientRemotingInterface.ServerUDPEvent -= new EventHandler(clientRemotingInterface_ServerUDPEvent);
            clientRemotingInterface.ServerUDPDrawingUpdate -= new DrawingDataUpdateHandler(clientRemotingInterface_ServerUDPDrawingUpdate);
            clientRemotingInterface.ServerUDPScriptEvent -= new ScriptExecutionHandler(clientRemotingInterface_ServerUDPScriptEvent);
            clientRemotingInterface.ServerUDPFileChangedEvent -= new Vista.QFT.FileChangedHandler(clientRemotingInterface_ServerUDPFileChangedEvent);
            // Handlers are removed before the client closes, so nothing is forwarded while it
            // shuts down; the field is then cleared.
            clientRemotingInterface.Shutdown();
            clientRemotingInterface = null;
        }

        // GetServersAvailableAsStrings ----------------------------------------
        public ArrayList GetServersAvailableAsStrings()
        {
            // Lists master frames only.
            return GetServersAvailableAsStrings(false);
        }

        public ArrayList GetServersAvailableAsStrings(bool includeSlaveFrames)
        {
            // With includeSlaveFrames the list comes from FrameConfigurationUtility's master and
            // slave frame list; otherwise from the servers the remoting client knows. Null on an
            // exception or without a remoting client.
            try
            {
                trace("SMC Call to 'GetServersAvailableAsString'.", TracingLevel.Information, this);
                if (includeSlaveFrames)
                {
                    FrameConfigurationUtility libraryUtility = new FrameConfigurationUtility(this);
                    return new ArrayList(libraryUtility.GetMasterAndSlaveFrameList());
                }

                if (clientRemotingInterface != null)
                    return clientRemotingInterface.GetServersAsStrings();
            }
            catch
            {
                trace("SMC call to 'GetServersAvailableAsString'.", TracingLevel.Error, this);
            }
            return null;
        }

        /// <summary>
        /// The addresses GetServersAvailableAsStrings lists, as an array; empty when it lists none.
        /// </summary>
        public string[] GetServersIPAddresses(bool includeSlaveFrames)
        {
            ArrayList servers = GetServersAvailableAsStrings(includeSlaveFrames);
            return servers == null ? new string[0] : (string[])servers.ToArray(typeof(string));
        }

        // ConnectToServer -----------------------------------------------------
        public bool ConnectToServer(string ipAddr)
        {
            // Order: drop any current connection, start the QFT and UDP clients on the address,
            // then connect the remoting client. Only a connect that also yields a remote manager
            // switches to Remote and returns true; anything else disconnects again and returns
            // false. CurrentServerChanged is raised in finally on every path, the early false
            // returns included.
            try
            {
                if (clientRemotingInterface == null)
                    return false;

                IPAddress ip;
                if (!IPAddress.TryParse(ipAddr, out ip))
                    return false;

                if (IsConnected)
                    DisconnectFromServer();

                trace("SMC Call to 'ConnectToServer'.", TracingLevel.Information, this);

                // The results of these starts are not used here; connectQFT and connectUDP restart
                // the clients later when they are not connected.
                qftClient.Startup(ip);
                udpClient.Startup(ip);
                if (clientRemotingInterface.Connect(ip))
                {
                    if (clientRemotingInterface.Remote != null)
                    {
                        remoteSystemMgr = clientRemotingInterface.Remote;
                        this.CurrentAccessType = AccessType.Remote;
                        return true;
                    }
                }

                DisconnectFromServer();
                return false;
            }
            catch
            {
                trace("Exception in SMC call to 'ConnectToServer'.", TracingLevel.Warning, this);
                DisconnectFromServer();
            }
            finally
            {
                OnCurrentServerChanged(EventArgs.Empty);
            }

            return false;
        }

        // DisconnectFromServer ------------------------------------------------
        public void DisconnectFromServer()
        {
            // Switches to Local and drops the remote manager before closing the clients, so
            // IsConnected is already false for anything those steps trigger. The view script and
            // cue become -1. CurrentServerChanged is raised in finally, even after an exception.
            try
            {
                trace("SMC Call to 'DisconnectFromServer'.", TracingLevel.Information, this);
                this.CurrentAccessType = AccessType.Local;
                remoteSystemMgr = null;

                viewScriptID = -1;
                viewCue = -1;

                if (clientRemotingInterface != null)
                    clientRemotingInterface.Disconnect();

                if (this.qftClient != null)
                    this.qftClient.Shutdown();

                if (udpClient != null)
                    udpClient.Shutdown();
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception disconnecting from server: " + e.Message, TracingLevel.Error, this);
            }
            finally
            {
                OnCurrentServerChanged(EventArgs.Empty);
            }
        }

        // GetCurrentRemoteServer ----------------------------------------------
        public SystemMgr GetCurrentRemoteServer()
        {
            // Reads the remoting client's Remote, not remoteSystemMgr; null without a remoting
            // client or on an exception.
            try
            {
                trace("SMC Call to 'GetCurrentRemoteServer'.", TracingLevel.Information, this);
                if (clientRemotingInterface == null)
                    return null;

                return clientRemotingInterface.Remote;
            }
            catch
            {
                trace("SMC call to 'GetCurrentRemoteServer'.", TracingLevel.Error, this);
            }

            return null;
        }


        // SetDataObject
        public void SetDataObject(AccessType t, ZallaVexConfigData config)
        {
            // Local first for Local, Both or a disconnected Remote, then the server while
            // connected.
            trace("SMC Call to 'SetDataObject'", TracingLevel.Information, this);
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.SetDataObject(config);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    remoteSystemMgr.SetDataObject(config);
                }
                catch
                {
                    trace("SMC Exception 'SetDataObject' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
        }

        // SetDataObject -------------------------------------------------------
        public void SetDataObject(AccessType t, ZallaVexConfigData config, int version)
        {
            // The version is passed through to each side.
            trace("SMC Call to 'SetDataObject'", TracingLevel.Information, this);
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.SetDataObject(config, version);
            }

            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    remoteSystemMgr.SetDataObject(config, version);
                }
                catch
                {
                    trace("SMC Exception 'SetDataObject' to Remote System Mgr", TracingLevel.Error, this);
                }
            }
        }

        // SetScript
        public int SetScript(AccessType t, ScriptFile script)
        {
            // Stores the script on each side and writes the revision the manager returns back into
            // script.Revision. For Both the local revision, set last, is returned; for Remote the
            // server's; a failed server call leaves the revision as it was.
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    script.Revision = remoteSystemMgr.SetScript(script.ID, script);
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'SetScript' to Remote System Mgr - " + e.Message, TracingLevel.Error, this);
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
                script.Revision = localSystemMgr.SetScript(script.ID, script);

            return script.Revision;
        }

        // GetNextScriptID -----------------------------------------------------
        public int GetNextScriptID(AccessType t)
        {
            // Both returns the server's next ID while connected and the local one otherwise; a
            // Remote call with no answer gives 0.
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetNextScriptID();
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'GetNextScriptID' to Remote System Mgr - " + e.Message, TracingLevel.Error, this);
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
                return localSystemMgr.GetNextScriptID();

            return 0;
        }

        // GetViewScript
        public ScriptFile GetViewScript(AccessType t)
        {
            // Reads the script in view; Remote and Both read the server, falling back to the local
            // copy.
            trace(string.Concat("SMC Call to 'GetViewScript' script=", viewScriptID), TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetScriptFile(viewScriptID);
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'GetViewScript' to Remote System Mgr: " + e.Message, TracingLevel.Error, this);
                }
            }
            return localSystemMgr.GetScriptFile(viewScriptID);
        }

        // GetScript
        public virtual ScriptFile GetScript(AccessType t, int scriptID)
        {
            // Remote and Both read the server, falling back to the local copy. Virtual; the
            // caching subclass answers from Scripts when it holds the ID.
            trace(string.Concat("SMC Call to 'GetScript' script=", scriptID), TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetScriptFile(scriptID);
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'GetScript' to Remote System Mgr: " + e.Message, TracingLevel.Error, this);
                }
            }
            return localSystemMgr.GetScriptFile(scriptID);
        }

        // GetScriptManagerData
        public ScriptManagerData GetScriptManagerData(AccessType t)
        {
            // A server exception returns null instead of the local data, while a missing
            // connection reads locally.
            trace("SMC Call to 'GetScriptManagerData'", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetScriptManagerData();
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'GetScriptManagerData' to Remote System Mgr: " + e.Message, TracingLevel.Error, this);
                    return null;
                }
            }
            return localSystemMgr.GetScriptManagerData();
        }

        public void SetScriptManagerData(AccessType t, ScriptManagerData data)
        {
            // Both sets the server and then the local manager; each failure is traced separately
            // and does not stop the other.
            trace("SMC Call to 'SetScriptManagerData'", TracingLevel.Information, this);
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    remoteSystemMgr.SetScriptManagerData(data);
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'SetScriptManagerData' to Remote System Mgr: " + e.Message, TracingLevel.Error, this);
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                try
                {
                    localSystemMgr.SetScriptManagerData(data);
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'SetScriptManagerData' to Local System Mgr: " + e.Message, TracingLevel.Error, this);
                }
            }
        }

        // TEST_StartupLocalSystemAsRemote -------------------------------------
        public void TEST_StartupLocalSystemAsRemote()
        {
            // Starts the local manager's own remoting interface so this process can act as a
            // server; failures are traced.
            try
            {
                localSystemMgr.StartupRemotingInterface();
            }
            catch
            {
                trace("SMC Exception Starting up Local System Manager as a Remote Server", TracingLevel.Error, this);
            }
        }

        #endregion

        #region Private

        // clientRemotingInterface_ServerActivityChanged -----------------------
        private void clientRemotingInterface_ServerActivityChanged(object sender, EventArgs e)
        {
            // pass up to UI
            try
            {
                // Re-raised as ServerListChanged with this client as sender; handler exceptions
                // are caught and traced.
                if (ServerListChanged != null)
                    this.ServerListChanged(this, EventArgs.Empty);
            }
            catch
            {
                trace("SMC call to 'clientRemotingInterface_ServerActivityChanged'.", TracingLevel.Error, this);
            }
        }

        // ClientRemotingInterface_RemoteConnectionLost ------------------------
        private void clientRemotingInterface_RemoteConnectionLost(object sender, System.EventArgs e)
        {
            try
            {
                // Ignored unless a connection is held, so a second notice does nothing;
                // DisconnectFromServer runs before ConnectionLost is raised.
                if (this.IsConnected)
                {
                    DisconnectFromServer();

                    if (this.ConnectionLost != null)
                        ConnectionLost(this, e);
                }
            }
            catch
            {
                trace("SMC call to 'ClientRemotingInterface_RemoteConnectionLost'.", TracingLevel.Error, this);
            }
        }

        // clientRemotingInterface_ServerUDPAlertEvent -------------------------
        private void clientRemotingInterface_ServerUDPAlertEvent(object sender, Vista.Diagnostics.TracingEvent e)
        {
            try
            {
                // Forwards server trace alerts to RemoteTracePosted subscribers with the original
                // sender.
                if (this.remoteTracePosted != null)
                    this.remoteTracePosted(sender, e);
            }
            catch (Exception alertError)
            {
                trace("SMC call to 'clientRemotingInterface_ServerUDPAlerEvent'. " + alertError.Message, TracingLevel.Error, this);
            }
        }

        // clientRemotingInterface_ServerUDPEvent ------------------------------
        private void clientRemotingInterface_ServerUDPEvent(object sender, EventArgs e)
        {
            // The arguments are cast to UDPEventArgs to read the event type and data. Each server
            // event type goes to its matching Remote event; script changes and diagnostic
            // refreshes go through their On methods; other types are traced and raised on
            // RemoteEvent.
            UDPEventArgs args = (UDPEventArgs)e;
            try
            {
                if (args.Type == ServerEventTypes.AutoSyncComplete)
                {
                    if (RemoteAutoSyncComplete != null)
                        RemoteAutoSyncComplete(sender, e);
                }
                else if (args.Type == ServerEventTypes.EffectComplete)
                {
                    if (RemoteEffectComplete != null)
                        RemoteEffectComplete(sender, e);
                }
                else if (args.Type == ServerEventTypes.InputConfigLoaded)
                {
                    if (RemoteInputConfigLoaded != null)
                        RemoteInputConfigLoaded(sender, e);
                }
                else if (args.Type == ServerEventTypes.OutputConfigLoaded)
                {
                    if (RemoteOutputConfigLoaded != null)
                        RemoteOutputConfigLoaded(sender, e);
                }
                else if (args.Type == ServerEventTypes.StillLoaded)
                {
                    if (this.RemoteStillLoaded != null)
                        this.RemoteStillLoaded(sender, e);
                }
                else if (args.Type == ServerEventTypes.PixelSpacesChanged)
                {
                    if (RemotePixelSpacesChanged != null)
                        RemotePixelSpacesChanged(sender, e);
                }
                else if (args.Type == ServerEventTypes.SourceSelected)
                {
                    if (RemoteSourceSelected != null)
                        RemoteSourceSelected(sender, e);
                }
                else if (args.Type == ServerEventTypes.ScriptModified)
                {
                    int data = args.Data;

                    // the value arrives as an unsigned 16-bit number, so convert
                    // the maximum back to -1 before passing it on
                    if (args.Data == UInt16.MaxValue)
                        data = -1;

                    OnRemoteScriptModified(data);
                }
                else if (args.Type == ServerEventTypes.UserDiagnosticsRefreshed)
                {
                    OnRemoteUserDiagnosticsRefreshed();
                }
                else
                {
                    trace("SMC Unrecognized UDP Event", TracingLevel.Warning);
                    if (remoteEvent != null)
                        remoteEvent(sender, e);
                }
            }
            catch
            {
                trace("SMC Exception occured in attached event in 'clientRemotingInterface_ServerUDPEvent'", TracingLevel.Warning);
            }
        }

        // clientRemotingInterface_ServerDataObjectChangedEvent ----------------
        private void clientRemotingInterface_ServerDataObjectChangedEvent(Object sender, DataObjectChangedEventArgs e)
        {
            try
            {
                // Goes through the virtual OnRemoteDataObjectChanged so the caching override sees
                // the change.
                OnRemoteDataObjectChanged(e);
            }
            catch (Exception changeError)
            {
                trace("Exception in clientRemotingInterface_ServerDataObjectChangedEvent: " + changeError.Message, TracingLevel.Warning, this);
            }
        }

        // clientRemotingInterface_ServerFrontPanelUpdate ----------------------
        private void clientRemotingInterface_ServerFrontPanelUpdate(object sender, FrontPanel.FrontPanelPresentation display)
        {
            try
            {
                // Re-raised with this client as sender; handler exceptions are traced.
                if (RemoteFrontPanelUpdate != null)
                    RemoteFrontPanelUpdate(this, display);
            }
            catch (Exception e)
            {
                trace("SMC call to 'clientRemotingInterface_ServerFrontPanelUpdate': " + e.Message, TracingLevel.Error, this);
            }
        }

        // clientRemotingInterface_ServerUDPDrawingUpdate ----------------------
        private void clientRemotingInterface_ServerUDPDrawingUpdate(object sender, DrawingData e)
        {
            try
            {
                // Copy the incoming structure into the local drawing structure
                if (this.CurrentAccessType == AccessType.Remote || this.CurrentAccessType == AccessType.Both)
                {
                    // When the remote side is in use the server's data is copied into
                    // localDrawingData and that same copy is passed on, so DrawingData and the
                    // event argument are one object. Otherwise the received object is passed
                    // unchanged.
                    localDrawingData = new DrawingData(e);
                    OnRemoteDrawingUpdate(localDrawingData);
                }
                else
                {
                    OnRemoteDrawingUpdate(e);
                }

            }
            catch
            {
                trace("SMC call to 'clientRemotingInterface_ServerUDPDrawingUpdate'.", TracingLevel.Error, this);
            }
        }

        // localSystemMgr_FrontPanelChanged ------------------------------------
        private void localSystemMgr_FrontPanelChanged(object sender, FrontPanel.FrontPanelPresentation display)
        {
            try
            {
                // Re-raised with this client as sender; handler exceptions are traced.
                if (LocalFrontPanelUpdate != null)
                    LocalFrontPanelUpdate(this, display);
            }
            catch (Exception e)
            {
                trace("SMC call to 'localSystemMgr_FrontPanelChanged': " + e.Message, TracingLevel.Error, this);
            }
        }

        // localSystemMgr_DrawingDataChanged -----------------------------------
        private void localSystemMgr_DrawingDataChanged(object sender, DrawingData e)
        {
            try
            {
                // Copy the incoming structure into the local drawing structure
                if (this.CurrentAccessType == AccessType.Local)
                    localDrawingData = new DrawingData(e);

                // Handlers always get their own new copy, separate from the one kept in
                // localDrawingData.
                OnLocalDrawingUpdate(new DrawingData(e));
            }
            catch (Exception drawingError)
            {
                trace("SMC call to 'localSystemMgr_DrawingDataChanged'. " + drawingError.Message, TracingLevel.Error, this);
            }
        }

        // clientRemotingInterface_ServerUDPScriptEvent -----------------------------
        private void clientRemotingInterface_ServerUDPScriptEvent(object sender, int scriptID, int cue, bool complete)
        {
            try
            {
                // Keeps viewCue following the server when the script in view runs.
                if (scriptID == viewScriptID)
                    viewCue = cue;

                if (RemoteScriptRun != null)
                    RemoteScriptRun(sender, scriptID, cue, complete);
            }
            catch
            {
                trace("SMC call to 'clientRemotingInterface_ServerUDPScriptEvent'.", TracingLevel.Error, this);
            }
        }

        private void clientRemotingInterface_ServerUDPFileChangedEvent(object sender, Vista.QFT.FileChangedArgs e)
        {
            // Ignored while disconnected, and when the server address equals this machine's first
            // local address.
            if (!IsConnected)
                return;

            // don't try to sync to ourselves; check to see if we are the master and if so return
            if (clientRemotingInterface.CurrentServerIP == Vista.Net.Utilities.GetFirstLocalIPAddress())
                return;

            // Automatically pull the files from the server if there is a change
            if (e.Type == QFT.FileChangeType.Created || e.Type == QFT.FileChangeType.Changed)
            {
                // The pull runs on a thread-pool thread through getServerFile, so this handler
                // returns at once.
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(getServerFile));
            }
        }

        private bool connectQFT()
        {
            // Returns whether the QFT client can be used against the current server. Disconnected
            // gives false. A connected client is pinged and restarted when the ping fails or
            // throws; one not connected is shut down and started again. Start-up errors are traced
            // and give false.
            lock (fileLock)
            {
                try
                {
                    if (!this.IsConnected)
                    {
                        return false;
                    }

                    // if the qftclient is already connected, ping it to see if it is still connected;
                    // if not restart it
                    if (qftClient.Connected)
                    {
                        try
                        {
                            if (qftClient.Ping())
                            {
                                return true;
                            }
                            else
                            {
                                return qftClient.Startup(IPAddress.Parse(RemotingClient.CurrentServerIP));
                            }
                        }
                        catch
                        {
                            return qftClient.Startup(IPAddress.Parse(RemotingClient.CurrentServerIP));
                        }
                    }
                    else
                    {
                        qftClient.Shutdown();
                        return qftClient.Startup(IPAddress.Parse(RemotingClient.CurrentServerIP));
                    }

                }
                catch (Exception e)
                {
                    trace("Error creating 'connectQFT':" + e.Message, TracingLevel.Warning, this);
                }
                return false;
            }
        }

        public bool SyncDirectory(string localDirectory, Vista.QFT.ReplicationDirection direction)
        {
            // Syncs with no progress callback.
            return SyncDirectory(localDirectory, direction, null);
        }

        public bool SyncDirectory(string localDirectory, Vista.QFT.ReplicationDirection direction, Vista.QFT.FileProgressDelegate progress)
        {
            // Syncs with the server folder at the same path relative to the QFT base, in the given
            // direction.
            return SyncDirectory(localDirectory, qftClient.ConvertAbsolutePathToRelative(localDirectory), direction, progress);
        }

        public bool SyncDirectory(string localDirectory, string remoteDirectory, Vista.QFT.ReplicationDirection direction, Vista.QFT.FileProgressDelegate progress)
        {
            // Holds fileLock for the whole sync so no other transfer interleaves; false when QFT
            // cannot connect or the sync throws.
            trace("SMC call to SyncDirectory", TracingLevel.Information, this);
            lock (fileLock)
            {
                // make sure we are connected
                if (!connectQFT())
                {
                    trace("Unable to syncronize directory.  QFT is not connected.", TracingLevel.Warning, this);
                    return false;
                }

                try
                {
                    return qftClient.SyncFolder(localDirectory, remoteDirectory, direction, progress);
                }
                catch (Exception e)
                {
                    trace("Exception encountered in SyncDirectory: " + e.Message, TracingLevel.Warning, this);
                    return false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Gives the still file a Still register entry, named by its file name, unless one exists.
        /// </summary>
        public void AddStillRegister(AccessType t, string fileName)
        {
            // A missing register list, such as a remote read while disconnected, adds nothing.
            SortedList list = GetRegisterList(t, RegTypes.Still);
            if (list == null)
                return;
            string fileOnly = Path.GetFileName(fileName);
            // The name comparison ignores case, so Logo.PNG matches a register named logo.png.
            if (list.Values.Cast<Register>().Any(r => string.Compare(fileOnly, r.Name, true) == 0))
                return;
            SetRegister(t, RegTypes.Still, -1, new Register(RegTypes.Still, -1, fileOnly), RegisterSetOptions.Insert);
        }

        public bool EnsureStillAtServer(ref string fileName)
        {
            // Makes a still present in the image folder and, while connected, on the server, and
            // gives it a Still register. fileName is ref: a file from elsewhere is copied into the
            // image folder and fileName becomes that copy. Example: D:\pics\logo.png with the
            // image folder C:\Data\Images becomes C:\Data\Images\logo.png.
            lock (fileLock)
            {
                string localFile = Path.Combine(ImageFolder, Path.GetFileName(fileName));

                // A case-insensitive match means the file already is the image folder copy, so it
                // is not copied onto itself.
                bool same = string.Compare(localFile, fileName, true) == 0;

                if (!same && File.Exists(fileName))
                {
                    try
                    {
                        // An existing copy is overwritten; a failed copy is traced and the path
                        // still switches to the image folder copy.
                        File.Copy(fileName, localFile, true);
                    }
                    catch (Exception e)
                    {
                        TraceQueue.Trace(
                            "Exception writing file to local cache directory: " + e.Message,
                            TracingLevel.Warning,
                            this);
                    }

                    fileName = localFile;
                }

                // The register list of the side in use is searched by file name ignoring case; a
                // missing still gets a new register inserted with ID -1.
                SortedList list = GetRegisterList(CurrentAccessType, RegTypes.Still);
                if (list != null)
                {
                    string fileOnly = Path.GetFileName(fileName);

                    Register reg = list.Values
                        .Cast<Register>()
                        .FirstOrDefault(r => string.Compare(fileOnly, r.Name, true) == 0);

                    if (reg == null)
                    {
                        SetRegister(
                            CurrentAccessType,
                            RegTypes.Still,
                            -1,
                            new Register(RegTypes.Still, -1, fileOnly),
                            RegisterSetOptions.Insert);
                    }
                }

                if (IsConnected)
                {
                    string remoteFile = qftClient.ConvertAbsolutePathToRelative(localFile);

                    trace("SMC Call to 'ensureStillAtServer'", TracingLevel.Information, this);

                    try
                    {
                        // When the server has the file and there is no local copy, nothing is
                        // sent. With both present, equal modified times skip the upload and any
                        // difference sends the local copy. Only a file missing on both sides
                        // returns false.
                        if (FileExists(remoteFile))
                        {
                            if (!File.Exists(localFile))
                            {
                                return true;                            // Written by server
                            }
                            else
                            {
                                DateTime remoteModifiedTime = qftClient.GetModifiedTime(remoteFile);
                                DateTime fileLastModified = new FileInfo(localFile).LastWriteTime;

                                if (remoteModifiedTime == fileLastModified)
                                {
                                    return true;                        // No need to update, same file
                                }
                                else
                                {
                                    return SendFile(localFile, remoteFile);
                                }
                            }
                        }
                        else
                        {
                            if (File.Exists(localFile))
                            {
                                return SendFile(localFile, remoteFile);
                            }
                            else
                            {
                                TraceQueue.Trace(
                                    "SMC EnsureStillAtServer - File not found: " + fileName,
                                    TracingLevel.Warning,
                                    this);
                                return false;
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        trace("Exception in 'ensureStillAtServer': " + x.Message,
                            TracingLevel.Warning, this);
                        return false;
                    }
                }
                else
                {
                    // Without a connection only the local copy and the register are handled, and
                    // the result is true.
                    return true;
                }
            }
        }

        public bool RemoveFile(string fileName)
        {
            try
            {
                // A thumbs.db file counts as removed without any transfer; the name is compared in
                // lower case, so Thumbs.DB matches too.
                if (Path.GetFileName(fileName).ToLower() == "thumbs.db")
                {
                    return true;
                }

                // The absolute path is made relative to the QFT base before deleting; false
                // without a QFT client or on an exception.
                if (qftClient != null )
                {
                    return qftClient.DeleteFile(qftClient.ConvertAbsolutePathToRelative(fileName));
                }

                return false;
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in RemoveFile: " + e.Message, TracingLevel.Warning, this);
                return false;
            }
        }

        public bool SendFile(string FileName)
        {
            // Sends to the path relative to the QFT base that matches the local path; false
            // without a QFT client.
            return qftClient != null && SendFile(FileName, qftClient.ConvertAbsolutePathToRelative(FileName));
        }

        public bool SendFile(string FileName, string RemoteFile)
        {
            // Sends with no progress callback.
            return SendFile(FileName, RemoteFile, null);
        }

        public bool SendFile(string FileName, string RemoteFile, FileProgressDelegate progress)
        {
            // As in RemoveFile, a thumbs.db file is reported as sent without a transfer.
            if (Path.GetFileName(FileName).ToLower() == "thumbs.db")
            {
                return true;
            }

            lock (fileLock)
            {
                // Up to three attempts. Each makes sure QFT is connected, deletes any existing
                // remote file, then counts the send as done only if the file exists on the server
                // afterwards; otherwise the client is shut down, 100 ms pass and connectQFT starts
                // it again on the next attempt. An exception moves on to the next attempt.
                for (int i = 0; i < 3; i++)
                {
                    if (!connectQFT())
                    {
                        return false;
                    }

                    trace("SMC QFT Call to 'SendFile'", TracingLevel.Information, this);

                    if (IsConnected)
                    {
                        try
                        {
                            if (qftClient.FileExists(RemoteFile))
                            {
                                qftClient.DeleteFile(RemoteFile);
                            }

                            // If we failed on send, go ahead and reset this end 
                            // and try the send again
                            if (qftClient.SendFile(FileName, RemoteFile, true, progress) && qftClient.FileExists(RemoteFile))
                            {
                                return true;
                            }

                            // shutdown the curren connection and try again....
                            qftClient.Shutdown();
                            // ... but wait for a tiny bit of time first to allow
                            // the server to settle down
                            Thread.Sleep(100);
                        }
                        catch (Exception x)
                        {
                            trace("Exception in 'SendFile' call: " + x.Message,
                                TracingLevel.Warning, this);
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            // Reached after all three attempts failed.
            return false;
        }

        public bool GetFile(string LocalFile, string RemoteFile)
        {
            // Fetches with no progress callback.
            return GetFile(LocalFile, RemoteFile, null);
        }

        public bool GetFile(string LocalFile, string RemoteFile, FileProgressDelegate progress)
        {
            // Up to three attempts, as in SendFile. A failed QFT connect or a missing remote file
            // returns false at once. When the local file exists with the same modified time as the
            // remote one the download is skipped and true is returned. Without a connection the
            // method returns true and fetches nothing.
            lock (fileLock)
            {
                for (int i = 0; i < 3; i++)
                {
                    trace("SMC QFT Call 'GetFile'", TracingLevel.Information, this);

                    if (IsConnected)
                    {
                        try
                        {
                            if (!connectQFT())
                            {
                                return false;
                            }

                            if (!qftClient.FileExists(RemoteFile))
                            {
                                return false;
                            }

                            if (File.Exists(LocalFile))
                            {
                                DateTime remoteTime = qftClient.GetModifiedTime(RemoteFile);
                                DateTime localTime = new FileInfo(LocalFile).LastWriteTime;

                                if (remoteTime == localTime)
                                {
                                    return true;
                                }
                            }

                            if (qftClient.ReceiveFile(RemoteFile, LocalFile, true, progress))
                            {
                                return true;
                            }

                            // shutdown the curren connection and try again....
                            qftClient.Shutdown();
                            // ... but wait for a tiny bit of time first to allow
                            // the server to settle down
                            Thread.Sleep(100);
                        }
                        catch (Exception x)
                        {
                            trace("Exception in 'GetFile' call: " + x.Message,
                                TracingLevel.Warning, this);
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public ArrayList GetFileList(string RemoteDirectory)
        {
            // Lists the server directory, dropping empty names; an empty list when QFT cannot
            // connect or after three failed attempts.
            lock (fileLock)
            {
                // Try it up to three times
                for (int i = 0; i < 3; i++)
                {
                    if (!connectQFT())
                    {
                        return new ArrayList();
                    }

                    trace("SMC QFT Call to 'GetFileList'", TracingLevel.Information, this);

                    if (IsConnected)
                    {
                        try
                        {
                            string[] serverFiles = qftClient.GetFiles(RemoteDirectory);
                            ArrayList names = new ArrayList();

                            if (serverFiles.Length > 0)
                            {
                                for (int j = 0; j < serverFiles.Length; j++)
                                {
                                    if (serverFiles[j].Length > 0)
                                    {
                                        names.Add(serverFiles[j]);
                                    }
                                }
                            }

                            return names;
                        }
                        catch (Exception x)
                        {
                            trace("Exception in 'GetFileList' call: " + x.Message,
                                TracingLevel.Warning, this);
                        }
                    }
                    else
                    {
                        return new ArrayList();
                    }
                }

                TraceQueue.Trace("Get File List attempt failed past limit.  Operation aborted.",
                    TracingLevel.Warning, this);
                return new ArrayList();
            }
        }

        public DateTime GetFileModifiedTime(string RemoteFile)
        {
            // DateTime.MinValue stands for no connection, a missing file or three failed attempts.
            lock (fileLock)
            {
                // Try it up to three times
                for (int i = 0; i < 3; i++)
                {
                    if (!connectQFT())
                    {
                        return DateTime.MinValue;
                    }

                    trace("SMC QFT Call to 'GetFileModifiedTime'", TracingLevel.Information, this);

                    if (IsConnected)
                    {
                        try
                        {
                            if (qftClient.FileExists(RemoteFile))
                            {
                                return qftClient.GetModifiedTime(RemoteFile);
                            }
                            else
                            {
                                return DateTime.MinValue;
                            }
                        }
                        catch (Exception x)
                        {
                            trace("Exception in 'GetFileModifiedTime' call: " + x.Message,
                                TracingLevel.Warning, this);
                        }
                    }
                    else
                    {
                        return DateTime.MinValue;
                    }
                }

                TraceQueue.Trace("GetModifiedTime attempt failed past limit.  Operation Aborted.",
                    TracingLevel.Warning, this);
                
                return DateTime.MinValue;
            }
        }

        public bool FileDelete(string RemoteFile)
        {
            // Takes an absolute path and converts it to the relative form; for a disconnected
            // client it returns true without deleting.
            lock (fileLock)
            {
                // Try it up to three times...
                for (int i = 0; i < 3; i++)
                {
                    trace("SMC QFT Call to 'FileDelete'", TracingLevel.Information, this);

                    if (IsConnected)
                    {
                        try
                        {
                            if (!connectQFT())
                            {
                                return false;
                            }

                            return qftClient.DeleteFile(qftClient.ConvertAbsolutePathToRelative(RemoteFile));
                        }
                        catch (Exception x)
                        {
                            trace("Exception in 'FileDelete' call: " + x.Message,
                                TracingLevel.Warning, this);
                        }
                    }
                    else
                    {
                        return true;
                    }
                }

                TraceQueue.Trace("FileDelete operation failed past limit.  Operation Aborted.",
                    TracingLevel.Warning, this);
                
                return false;
            }
        }

        public bool FileExists(string RemoteFile)
        {
            // connectQFT gives false when not connected, so a disconnected client gets false from
            // this first check.
            lock (fileLock)
            {
                if (!connectQFT())
                {
                    return false;
                }

                trace("SMC QFT Call to 'FileExists'", TracingLevel.Information, this);

                if (IsConnected)
                {
                    try
                    {
                        return qftClient.FileExists(RemoteFile);
                    }
                    catch (Exception x)
                    {
                        trace("Exception in 'FileExists' call: " + x.Message,
                            TracingLevel.Warning, this);
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// MD5 hash of a file on the server, read through a temporary local copy. Empty when the
        /// file cannot be fetched.
        /// </summary>
        public byte[] GetFileMD5Hash(string RemoteFile)
        {
            // The temporary file is deleted in finally whether or not the hash was computed.
            string temp = Path.GetTempFileName();
            try
            {
                if (!GetFile(temp, qftClient != null ? qftClient.ConvertAbsolutePathToRelative(RemoteFile) : RemoteFile))
                    return new byte[0];
                using (var md5 = MD5.Create())
                using (var stream = File.OpenRead(temp))
                    return md5.ComputeHash(stream);
            }
            finally
            {
                if (File.Exists(temp))
                    File.Delete(temp);
            }
        }

        /// <summary>
        /// A file name not yet used in the image folder: the name itself when free, else the name
        /// with "_1", "_2" ... before its extension. Remote access checks the server's folder.
        /// </summary>
        public string GetUniqueImageName(AccessType t, string fileName)
        {
            // Example: with logo.png taken, logo_1.png is tried next, then logo_2.png, until a
            // free name is found; the loop has no upper bound.
            string name = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            string candidate = fileName;
            for (int i = 1; ; i++)
            {
                string path = Path.Combine(ImageFolder, candidate);
                bool used = (t == AccessType.Remote || t == AccessType.Both) && IsConnected
                    ? FileExists(qftClient != null ? qftClient.ConvertAbsolutePathToRelative(path) : path)
                    : File.Exists(path);
                if (!used)
                    return candidate;
                candidate = name + "_" + i + extension;
            }
        }

        /// <summary>
        /// Checks to see if the client udpRemotingInterface is assigned, and if
        /// it is connected or not.  Connecting the udpRemotingInterface if necessary.
        /// </summary>
        private bool connectUDP()
        {
            // Restarts the UDP client against the current server when it is not connected; false
            // when there is no server or the start throws.
            try
            {
                // Server must be running before starting the client network connection.
                if (!IsConnected)
                {
                    return false;
                }

                if (!udpClient.Connected)
                {
                    udpClient.Shutdown();
                    return udpClient.Startup(IPAddress.Parse(this.RemotingClient.CurrentServerIP));
                }

                return true;
            }
            catch (Exception e)
            {
                trace("Error creating 'connectUDP':" + e.Message,
                    TracingLevel.Warning, this);

                return false;
            }
        }

        /// <summary>
        /// Sends a restart signal to all registered hosts, which should themselves
        /// kill and resurrect their server.
        /// </summary>
        public bool ServerRestart()
        {
            // Needs a connection and a started UDP client; the command's own result is returned,
            // false on an exception.
            if (!IsConnected || !connectUDP())
            {
                return false;
            }

            try
            {
                return udpClient.ServerRestart();
            }
            catch (Exception e)
            {
                trace("Error sending UDP 'ServerRestart' command: " + e.Message, 
                    TracingLevel.Warning, this);

                return false;
            }
        }

        #region Config Helper Functions

        /// <summary>
        /// Applies parallel config settings to a particular frame on the network.
        /// </summary>
        /// <param name="result">Description of the result/error.</param>
        public virtual bool ConfigHelperParallelConfiguration(IPAddress frameIP, ParallelConfiguration configuration, out string result)
        {
            // result starts empty so the out parameter is set on every path. The frame is reached
            // by address, whatever server is current.
            result = string.Empty;

            trace("SMC call to External ConfigHelperParallelConfiguration",
                TracingLevel.Information, this);

            try
            {
                if (frameIP == null || clientRemotingInterface == null)
                    return false;

                SystemMgr sysmgr = clientRemotingInterface.GetSystemMgrRef(frameIP);

                if (sysmgr == null)
                    return false;

                return sysmgr.ConfigHelperParallelConfiguration(configuration, out result);
            }
            catch
            {
                trace("Exception encountered in ClearFrameConfigs",
                    TracingLevel.Warning, this);

                return false;
            }
        }

        public virtual bool ConfigHelperParallelConfiguration(AccessType t, ParallelConfiguration configuration, out string result)
        {
            // Remote and Both ask the server while connected and return its answer, or false if it
            // throws, with no local attempt; Both while disconnected and Local use the local
            // manager.
            result = string.Empty;

            trace("SMC call to ConfigHelperParallelConfiguration",
                TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        trace("SMC Call to Remote 'ConfigHelperParallelConfiguration'",
                            TracingLevel.Information, this);

                        return remoteSystemMgr.ConfigHelperParallelConfiguration(configuration, out result);
                    }
                    catch
                    {
                        trace("SMC Exception in 'ConfigHelperParallelConfiguration' call to Remote System Mgr",
                            TracingLevel.Error, this);

                        return false;
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                return localSystemMgr.ConfigHelperParallelConfiguration(configuration, out result);
            }

            return false;
        }

        public bool ConfigHelperConfigSourceMode(AccessType t, string sourceName, out int layerID, out int outputID, out string result)
        {
            // The out values start as -1, -1 and null so they are set even when no manager
            // answers.
            layerID = -1;
            outputID = -1;
            result = null;

            trace("SMC call to ConfigHelperConfigSourceMode.", TracingLevel.Information, this);

            // For Both a server exception falls through to the local manager.
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.ConfigHelperConfigSourceMode(
                            sourceName, out layerID, out outputID, out result);
                    }
                    catch (Exception e)
                    {
                        trace("Exception in ConfigHelperConfigSourceMode: " + e.Message,
                            TracingLevel.Warning, this);
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                try
                {
                    return localSystemMgr.ConfigHelperConfigSourceMode(
                        sourceName, out layerID, out outputID, out result);
                }
                catch (Exception e)
                {
                    trace("Exception in ConfigHelperConfigSourceMode: " + e.Message,
                        TracingLevel.Warning, this);
                }
            }

            return false;
        }

        public void ConfigHelperExitConfigSource(AccessType t)
        {
            // Server first while connected, then local for Local and Both; each failure is only
            // traced.
            trace("SMC call to ConfigHelperExitConfigSource.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.ConfigHelperExitConfigSource();
                    }
                    catch (Exception e)
                    {
                        trace("Exception in ConfigHelperExitConfigSource: " + e.Message,
                            TracingLevel.Warning, this);
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                try
                {
                    localSystemMgr.ConfigHelperExitConfigSource();
                }
                catch (Exception e)
                {
                    trace("Exception in ConfigHelperExitConfigSource: " + e.Message,
                        TracingLevel.Warning, this);
                }
            }
        }

        public int ConfigHelperGetConfigOutput(AccessType t)
        {
            // For Both the server's value is read first and then overwritten by the local one; -1
            // when neither read succeeded.
            int outputID = -1;

            trace("SMC call to GetConfigOutput.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        outputID = remoteSystemMgr.ConfigOutput;
                    }
                    catch (Exception e)
                    {
                        trace("Exception in GetConfigOutput: " + e.Message,
                            TracingLevel.Warning, this);
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                try
                {
                    outputID = localSystemMgr.ConfigOutput;
                }
                catch (Exception e)
                {
                    trace("Exception in GetConfigOutput: " + e.Message,
                        TracingLevel.Warning, this);
                }
            }

            return outputID;
        }

        public bool ConfigHelperIsInConfigMode(AccessType t)
        {
            // Both tries the server and, on failure or without a connection, the local manager;
            // false when neither answered.
            trace("SMC call to ConfigHelperIsInConfigMode.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.ConfigHelperIsSourceConfigMode();
                    }
                    catch (Exception e)
                    {
                        trace("Exception in ConfigHelperExitConfigSource: " + e.Message,
                            TracingLevel.Warning, this);
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                try
                {
                    return localSystemMgr.ConfigHelperIsSourceConfigMode();
                }
                catch (Exception e)
                {
                    trace("Exception in ConfigHelperExitConfigSource: " + e.Message,
                        TracingLevel.Warning, this);
                }
            }

            return false;
        }

        public void CreateDemoHALFromConfiguration(AccessType t)
        {
            // Local first for Local, Both or a disconnected Remote, then the server while
            // connected.
            trace("SMC Call to 'CreateDemoHALFromConfiguration'.",
                TracingLevel.Information, this);

            if ((t == AccessType.Local) || (t == AccessType.Both) || !IsConnected)
            {
                localSystemMgr.CreateDemoHALFromConfiguration();
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.CreateDemoHALFromConfiguration();
                    }
                    catch
                    {
                        trace("SMC Exception 'CreateDemoHALFromConfiguration' to Remote System Mgr",
                            TracingLevel.Error, this);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// DIAGNOSTICS ONLY!
        /// </summary>
        public IUSBInterface DIAG_GetBus()
        {
            // Both, or Remote with no remote manager, gives null; exceptions are swallowed and
            // also give null.
            try
            {
                if (currentAccessType == AccessType.Local)
                {
                    return localSystemMgr.GetBus();
                }
                else if (currentAccessType == AccessType.Remote)
                {
                    return remoteSystemMgr.GetBus();
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// DIAGNOSTICS ONLY!
        /// </summary>
        public SystemMgr DIAG_GetSystemMgr()
        {
            // Both gives null; Remote gives whatever remoteSystemMgr holds, null when
            // disconnected.
            if (currentAccessType == AccessType.Local)
            {
                return localSystemMgr;
            }
            else if (currentAccessType == AccessType.Remote)
            {
                return remoteSystemMgr;
            }

            return null;
        }

        #region Local Event Handlers

        /// <summary>
        /// Event handler for local script run calls.
        /// </summary>
        private void localSystemMgr_ScriptRun(object sender, int scriptID, int cue, bool complete)
        {
            // Keeps viewCue following local runs of the script in view before raising
            // LocalScriptRun with the original sender.
            if (scriptID == viewScriptID)
            {
                viewCue = cue;
            }

            if (LocalScriptRun != null)
            {
                LocalScriptRun(sender, scriptID, cue, complete);
            }
        }

        private void localSystemMgr_ScriptModified(object sender, int scriptID)
        {
            // Goes through OnLocalScriptModified so the caching override can update its script
            // list.
            OnLocalScriptModified(scriptID);
        }

        #endregion

        #region Apply/Set Register calls

        /// <summary>
        /// Calls the SystemMgr with the new type and id to
        /// load into the currently loaded CueEngine.
        /// </summary>
        public bool ApplyRegister(AccessType t, RegTypes regType,
            int registerID, MixerBus bus, bool updateElements, params int[] layerIDs)
        {
            // An empty layer list returns false. Remote and Both return the server's result while
            // connected and false if it throws; Both while disconnected and Local return the local
            // result.
            trace("SMC Call to 'ApplyRegister'.", TracingLevel.Information, this);

            if (layerIDs == null || layerIDs.Length == 0)
            {
                trace(
                    "Apply Register call's supplied layer ID list was null or empty",
                    TracingLevel.Warning,
                    this);

                return false;
            }

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.ApplyRegister(regType, registerID, bus,
                            new List<int>(layerIDs), updateElements);
                    }
                    catch (Exception e)
                    {
                        trace("Exception applying register: " + e.Message, TracingLevel.Warning, this);
                        return false;
                    }
                }
            }

            if ((t == AccessType.Both) || (t == AccessType.Local))
            {
                try
                {
                    return localSystemMgr.ApplyRegister(regType, registerID, bus,
                        new List<int>(layerIDs), updateElements);
                }
                catch (Exception e)
                {
                    trace("Exception applying register: " + e.Message, TracingLevel.Warning, this);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Inserts a new slot in the appropriate register list at the specified index.
        /// </summary>
        public void InsertRegister(AccessType t, RegTypes type, int atIndex)
        {
            // The local insert runs for every access type, Remote included, after the server
            // insert.
            trace("SMC Call to 'InsertRegister'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.InsertRegister(type, atIndex);
                    }
                    catch
                    {
                        trace("SMC Exception in 'InsertRegister' from Remote System Mgr",
                            TracingLevel.Error, this);
                    }
                }
            }

            localSystemMgr.InsertRegister(type, atIndex);
        }

        public void RegisterDataAutoMap(AccessType t, RegTypes type)
        {
            // Runs ConsoleAutoMap for the register type on each side selected, server first.
            trace("SMC Call to 'RegisterDataAutoMap'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.ConsoleAutoMap(type);
                    }
                    catch
                    {
                        trace("SMC Exception in 'ConsoleDataAutoMap' from Remote System Mgr",
                            TracingLevel.Error, this);
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.ConsoleAutoMap(type);
            }
        }

        /// <summary>
        /// Removes the register slot with the given ID.
        /// </summary>
        /// <param name="t">Local or Remote System access.</param>
        /// <param name="type">Type of register being removed.</param>
        /// <param name="regID">ID/Index of register e.g. Scene or Cue # or index of stored still.</param>
        public void RemoveRegisterSlot(AccessType t, RegTypes type, int regID)
        {
            // Server first while connected, then local for Local and Both.
            trace("SMC Call to 'RemoveRegisterSlot'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.RemoveRegisterSlot(type, regID);
                    }
                    catch
                    {
                        trace("SMC Exception in 'RemoveRegisterSlot' from Remote System Mgr",
                            TracingLevel.Error, this);
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.RemoveRegisterSlot(type, regID);
            }
        }

        /// <summary>
        /// Returns the configuration for the entire environment. The values of the 
        /// SortedList are FrameConfig objects.  If all calls fail on remote this method
        /// will return null.
        /// </summary>
        public virtual SortedList<int, FrameConfig> GetFrameConfigs(AccessType t)
        {
            // Remote and Both return the server's configs while connected; Both falls back locally
            // after a failure, while Remote then gives null.
            trace("SMC call to GetFrameConfigs",
                TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        trace("SMC Call to Remote 'GetFrameConfigs'",
                            TracingLevel.Information, this);

                        return remoteSystemMgr.GetFrameConfigs();
                    }
                    catch
                    {
                        trace("SMC Exception in 'GetFrameConfigs' call to Remote System Mgr",
                            TracingLevel.Error, this);
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                return localSystemMgr.GetFrameConfigs();
            }

            return null;
        }

        /// <summary>
        /// Adds the specified config to the dictionary of FrameConfigs maintained by system
        /// mgr.
        /// </summary>
        public virtual void AddFrameConfig(AccessType t, FrameConfig config)
        {
            // Stored under config.FrameID on each side selected, server first.
            trace("SMC call to AddFrameConfig",
                TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        trace("SMC Call to Remote 'AddFrameConfig'",
                            TracingLevel.Information, this);

                        remoteSystemMgr.AddFrameConfig(config.FrameID, config);
                    }
                    catch
                    {
                        trace("SMC Exception in 'AddFrameConfig' call to Remote System Mgr",
                            TracingLevel.Error, this);
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.AddFrameConfig(config.FrameID, config);
            }
        }

        #endregion

        #region Register list functions

        public bool RemoveRegisterIDAndData(AccessType t, RegTypes type, params int[] registerIDs)
        {
            // Keeps local image files.
            return RemoveRegisterIDAndData(t, type, false, registerIDs);
        }

        public bool RemoveRegisterIDAndData(AccessType t, 
            RegTypes type, bool removeLocalFileIfConnected, params int[] registerIDs)
        {
            // Returns false when any removal that ran failed or threw.
            List<string> toRemove = new List<string>();
            bool ok = true;

            trace("SMC Call to 'RemoveRegisterIDAndData'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        if (
                            removeLocalFileIfConnected && 
                            (type == RegTypes.Still)
                            )
                        {
                            // The file names are collected before the server removes the registers
                            // they are read from. Each becomes the local image folder path of the
                            // register's name.
                            SortedList list = GetRegisterList(AccessType.Remote, RegTypes.Still);
                            if (list != null)
                            {
                                foreach (int id in registerIDs)
                                {
                                    if (list.ContainsKey(id))
                                    {
                                        Register reg = (Register)list[id];

                                        if (reg != null)
                                        {
                                            toRemove.Add(Path.Combine(ImageFolder, reg.Name));
                                        }
                                    }
                                }
                            }
                        }

                        if (!remoteSystemMgr.RemoveRegisterIDAndData(type, registerIDs))
                        {
                            TraceQueue.Trace(
                                "Failed to remove data from remote system manager",
                                TracingLevel.Warning, this);

                            ok = false;
                        }
                        else
                        {
                            // Local copies are deleted only after the server removal succeeded; a
                            // file that cannot be deleted is traced and the rest still go.
                            foreach (string fileName in toRemove)
                            {
                                if (File.Exists(fileName))
                                {
                                    try
                                    {
                                        File.Delete(fileName);
                                    }
                                    catch (Exception x)
                                    {
                                        string error = string.Format(
                                            "Failed to remove local image file {0}: {1}.  Continuing...",
                                            fileName,
                                            x.Message);

                                        TraceQueue.Trace(
                                            error,
                                            TracingLevel.Warning,
                                            this);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        ok = false;
                        trace(
                            "SMC Exception in 'RemoveRegisterIDAndData' from Remote System Mgr",
                            TracingLevel.Error, this);
                    }
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
            {
                // The local removal runs for Local and Both; its failure also makes the result
                // false.
                if (!localSystemMgr.RemoveRegisterIDAndData(type, registerIDs))
                {
                    TraceQueue.Trace(
                        "Failed to remove data from local system manager",
                        TracingLevel.Warning, this);

                    ok = false;
                }
            }

            return ok;
        }

        #endregion

        #region Local File Functions

        private void getServerFile(object fileName)
        {
            // Thread-pool callback: the state is taken as a local path, and GetFile fetches the
            // server file at the matching relative path into it.
            string loc = fileName as string;

            GetFile(loc, qftClient.ConvertAbsolutePathToRelative(loc));
        }

        private void localSystemMgr_FileChanged(object sender, FileChangedArgs e)
        {
            // Re-raised with the original sender and arguments.
            if (LocalFileChanged != null)
            {
                LocalFileChanged(sender, e);
            }
        }

        #endregion

        public HardwareType GetHardwareType(AccessType t) 
        {
            // Remote and Both read the server's hardware type, falling back to the local one.
            trace("SMC Call to 'GetHalType'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        return remoteSystemMgr.HardwareType;
                    }
                    catch
                    {
                        trace("SMC Exception getting HardwareType from Remote System Mgr",
                            TracingLevel.Error, this);
                    }
                }
            }

            return localSystemMgr.HardwareType;
        }

        /// <summary>
        /// Whether the server of the given access runs without hardware (HardwareType.Virtual).
        /// </summary>
        public bool IsVirtualServer(AccessType t)
        {
            return GetHardwareType(t) == HardwareType.Virtual;
        }

        /// <summary>
        /// Gets the text from the LCD.
        /// </summary>
        public List<string> GetLCDDisplayText(IPAddress frameIP)
        {
            // Reads the LCD lines of any frame by address; null without an address, a remoting
            // client or a reference, or on an exception.
            trace("SMC call to GetLCDDisplayText",
                TracingLevel.Information, this);

            try
            {
                if (frameIP == null || clientRemotingInterface == null)
                    return null;

                SystemMgr sysmgr = clientRemotingInterface.GetSystemMgrRef(frameIP);

                if (sysmgr == null)
                    return null;

                return sysmgr.GetLCDDisplayText();
            }
            catch(Exception e)
            {
                TraceQueue.Trace("Exception getting LCD Display Text: " + e.Message,
                    TracingLevel.Warning, this);

                return null;
            }
        }

    // <summary>
    // Object that provides proxy access to a SystemMgr in .NET Remoting.
    // </summary>
        #region Public Methods

        public bool Backup(AccessType t, string fileName, bool saveStills)
        {
            // Remote and Both back up the server and pull the file to fileName; Local backs up
            // this machine. Both or Remote without a connection returns false, since the local
            // block takes Local alone.
            trace("SMC call to Backup", TracingLevel.Information, this);

            if (String.IsNullOrEmpty(fileName))
            {
                trace("Specified file for backup was empty.", TracingLevel.Warning, this);
                return false;
            }

            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (IsConnected)
                {
                    string remoteBackupFile = string.Empty;

                    try
                    {
                        // The server writes the backup and returns its path; an empty path means
                        // it failed.
                        remoteBackupFile = remoteSystemMgr.Backup(saveStills);
                        if (String.IsNullOrEmpty(remoteBackupFile))
                        {
                            trace("RemoteSystemMgr failed to backup file.", TracingLevel.Error, this);
                            return false;
                        }
                        if (backupRestoreStatusPosted != null) backupRestoreStatusPosted(this.CurrentServer, 100, "Pulling file from server");

                        // Server's backup command returns path to backup. We need to 
                        // convert this to a path relative to RBaseDirectory, then pull 
                        // the file into the requested location.

                        string relPath = qftClient.ConvertAbsolutePathToRelative(remoteBackupFile);

                        // The server path is made relative to the QFT base and the file pulled
                        // into fileName, overwriting it.
                        if (!(qftClient.ReceiveFile(relPath, fileName, true)))
                        {
                            trace("Failed to pull backup file from server.", TracingLevel.Error, this);
                            return false;
                        }

                        return true;
                    }
                    catch (Exception ex)
                    {
                        trace("Exception backing up to remote server: " + ex.Message, TracingLevel.Error, this);
                        return false;
                    }
                    finally
                    {
                        // No matter what happened on the server, always request deletion of 
                        // the remote backup file per protocol.

                        if ((!String.IsNullOrEmpty(remoteBackupFile)) && (String.Compare(remoteBackupFile, BackupRestore.BackupCacheFile, true) != 0))
                        {
                            // The shared backup cache file is kept; any other backup file is
                            // deleted from the server after the pull, whether it succeeded or not.
                            if (!(qftClient.DeleteFile(qftClient.ConvertAbsolutePathToRelative(remoteBackupFile))))
                                trace("Failed to delete remote backup file from server after backup process.", TracingLevel.Warning, this);
                        }
                    }
                }
            }
            
            if (t == AccessType.Local)
            {
                try
                {
                    // The local backup path is checked before use, and an existing target file is
                    // deleted first.
                    string localBackupFile = localSystemMgr.Backup(saveStills);

                    if (!(File.Exists(localBackupFile)))
                    {
                        trace("Failed to backup local system.", TracingLevel.Warning, this);
                        return false;
                    }

                    if (File.Exists(fileName)) File.Delete(fileName);

                    // The cache file is copied so it stays in place; any other backup file is
                    // moved to fileName.
                    if (String.Compare(localBackupFile, BackupRestore.BackupCacheFile, true) == 0)
                        File.Copy(localBackupFile, fileName);
                    else
                        File.Move(localBackupFile, fileName);

                    return true;
                }
                catch (Exception ex)
                {
                    trace("Exception backing up local system: " + ex.Message, TracingLevel.Error, this);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Restores system according to requested parameters.
        /// </summary>
        /// <param name="t">Which SystemMgr to restore.</param>
        /// <param name="fileName">Restore file to use.</param>
        /// <returns>Flag indicating restoration success or failure.</returns>
        public bool Restore(AccessType t, string fileName)
        {
            // The restore file must exist locally. Remote and Both push it to the server's default
            // restore location and restart the server manager; Local copies it to the local
            // default location and restarts locally. Both without a connection returns false.
            trace("SMC call to Restore.", TracingLevel.Information, this);

            if (!(File.Exists(fileName)))
            {
                string msg = String.Format("Specified restore file ({0}) does not exist.", fileName);
                trace(msg, TracingLevel.Error, this);
                return false;
            }

            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (IsConnected)
                {
                    try
                    {
                        // Push file to server.

                        string relPath = qftClient.ConvertAbsolutePathToRelative(BackupRestore.GetDefaultRestoreFileName(localSystemMgr));

                        // The default restore name is worked out from the local manager and made
                        // relative, so the server receives it at the same relative location.
                        if (!(qftClient.SendFile(fileName, relPath, true)))
                        {
                            trace("Failed to send file to remote server.  Restore failed.", TracingLevel.Error, this);
                            return false;
                        }

                        // Restart SystemMgr to pick up new restore.
                        if (!(RestartSystemMgr(AccessType.Remote)))
                        {
                            trace("Failed to restart SystemMgr after sending restore file.  Restore failed.", TracingLevel.Error, this);
                            return false;
                        }
                        return true;
                    }
                    catch (Exception ex)
                    {
                        trace("Exception restoring remote system: " + ex.Message, TracingLevel.Error, this);
                        return false;
                    }
                }
            }
            
            if (t == AccessType.Local)
            {
                try
                {
                    // Copy file to expected location.

                    string defFileName = BackupRestore.GetDefaultRestoreFileName(localSystemMgr);

                    if (File.Exists(defFileName))
                    {
                        // A read-only restore file in the way is made writable so the copy can
                        // overwrite it.
                        if ((File.GetAttributes(defFileName) & FileAttributes.ReadOnly) > 0)
                            File.SetAttributes(defFileName, FileAttributes.Normal);
                    }

                    File.Copy(fileName, defFileName, true);

                    // Restart SystemMgr to pick up restore.
                    if (!(RestartSystemMgr(AccessType.Local)))
                    {
                        trace("Failed to restart SystemMgr after writing restore file", TracingLevel.Error, this);
                        return false;
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    trace("Exception restoring locally: " + ex.Message, TracingLevel.Error, this);
                    return false;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Sets preview only scripting flag.
        /// </summary>
        public void SetPreviewOnlyScripting(AccessType t, bool enabled)
        {
            // Local for Local and Both; the server call has no connection test, and a missing
            // server only leads to a traced warning.
            trace("SMC call to SetPreviewOnlyScripting", TracingLevel.Information);
            
            if ((t == AccessType.Local) || (t == AccessType.Both))
                localSystemMgr.PreviewOnlyScriptingEnabled = enabled;

            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                try
                {
                    remoteSystemMgr.PreviewOnlyScriptingEnabled = enabled;
                }
                catch (Exception ex)
                {
                    trace("Exception setting PreviewOnlyScripting: " + ex.Message, TracingLevel.Warning, this);
                }
            }
        }

        /// <summary>
        /// Sets live update mode.
        /// </summary>
        public void SetLiveUpdateMode(AccessType t, bool enableLiveUpdates)
        {
            // Routes like SetPreviewOnlyScripting.
            trace("SMC call to SetLiveUpdatesEnabled", TracingLevel.Information);

            if ((t == AccessType.Local) || (t == AccessType.Both))
                localSystemMgr.SetLiveUpdateMode(enableLiveUpdates);

            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                try
                {
                    remoteSystemMgr.SetLiveUpdateMode(enableLiveUpdates);
                }
                catch (Exception ex)
                {
                    trace("Exception setting live updates enabled flag: " + ex.Message, TracingLevel.Warning, this);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Variant of SystemMgrClient that will cache information where appropriate.
    /// </summary>
    public class CachingSystemMgrClient : SystemMgrClient
    {
        #region Members

        /// <summary>
        /// Input configs of the side in use, filled by refreshData; while null, the getters read
        /// through to the managers.
        /// </summary>
        public InputConfigSortedList InputConfigs { get; protected set; }

        /// <summary>
        /// Sources of the side in use, filled by refreshData; while null, the getters read through
        /// to the managers.
        /// </summary>
        public SourceSortedList Sources { get; protected set; }

        /// <summary>
        /// This class only ever clears Treatments, Scripts, CommandKeys, CommandKeyPages,
        /// FunctionKeys and FunctionKeyPages; until something else assigns them, the matching
        /// getters read through to the base calls.
        /// </summary>
        public TreatmentSortedList Treatments { get; protected set; }

        public ScriptSortedList Scripts { get; protected set; }

        public CommandKeySortedList CommandKeys { get; protected set; }

        /// <summary>
        /// Hashtable of sorted lists to support command key pages. 
        /// </summary>
        public SortedList CommandKeyPages { get; protected set; }

        public FunctionKeySortedList FunctionKeys { get; protected set; }

        /// <summary>
        /// Hashtable of sorted lists to support function key pages. 
        /// </summary>
        public SortedList FunctionKeyPages { get; protected set; }

        /// <summary>
        /// Timestamp of DrawingData after last cached refresh.
        /// </summary>
        private int lastDataObjectVersion = -1;

        /// <summary>
        /// The last diagnostic data of the side in use, stored when a refresh event for that side
        /// arrives.
        /// </summary>
        public ServerDiagnosticsData DiagnosticData { get; protected set; }

        /// <summary>
        /// Cleared on Shutdown and when register list types are invalidated.
        /// </summary>
        public RegisterDataMap RegMap { get; protected set; }
        #endregion

        #region Constructor

        public CachingSystemMgrClient()
            : base()
        {

        }

        #endregion

        #region Protected Methods

        protected override void init(string configFile)
        {
            // Base init first, so the managers exist before the first full refresh.
            base.init(configFile);
            RefreshData();
        }

        public override void Shutdown()
        {
            // The cached lists are dropped after the base shutdown so they are not kept alive.
            base.Shutdown();

            // Free memory.
            InputConfigs = null;
            Sources = null;
            Treatments = null;
            Scripts = null;
            CommandKeys = null;
            CommandKeyPages = null;
            FunctionKeyPages = null;
            FunctionKeyPages = null;
            RegMap = null;
        }

        public void RefreshData()
        {
            // Full refresh at the version in the current side's drawing data; nothing happens when
            // that data cannot be read, such as a remote read while disconnected.
            DrawingData data = GetDrawingData(CurrentAccessType);
            if (data != null)
                refreshData(data.DataObjectVersion, DataTypes.All);
        }

        public void RefreshDataAsync()
        {
            // Sets an impossible last version, so the next drawing update or change event finds a
            // gap and reloads all types. Example: an update with version 42 compares with
            // int.MinValue and refreshes DataTypes.All.
            lastDataObjectVersion = int.MinValue;
        }
        
        protected void refreshDataIfNeeded(int expectedDataObjectVersion, DataTypes lastChangeTypes)
        {
            // Stopping conditions.
            if (expectedDataObjectVersion == lastDataObjectVersion)
                return;

            if (lastDataObjectVersion == expectedDataObjectVersion - 1)
                refreshData(expectedDataObjectVersion, lastChangeTypes);
            else
                refreshData(expectedDataObjectVersion, DataTypes.All);
        }

        /// <summary>
        /// Set null variables to force refresh.
        /// </summary>
        protected void invalidateData(DataTypes types)
        {
            try
            {
                // Clearing a list makes its getters read through until the next refresh.
                // CommandKeys also clears scripts and pages, FunctionKeys clears the pages, and
                // only DataTypes.All drops the diagnostic data.
                if ((types & DataTypes.InputConfigs) > 0) InputConfigs = null;
                if ((types & DataTypes.Sources) > 0) Sources = null;
                if ((types & DataTypes.Treatments) > 0) Treatments = null;
                if ((types & DataTypes.CommandKeys) > 0)
                {
                    Scripts = null;
                    CommandKeys = null;
                    CommandKeyPages = null;
                }
                if ((types & DataTypes.FunctionKeys) > 0) 
                {
                    FunctionKeys = null;
                    FunctionKeyPages = null;
                }
                if ((types & DataTypes.RegisterListTypes) > 0) RegMap = null;
                if (types == DataTypes.All) DiagnosticData = null;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception invalidating data type(s): " + ex.Message, TracingLevel.Warning, this);
            }
        }

        /// <summary>
        /// Update the cache for types specified.
        /// </summary>
        protected void refreshData(int dataObjectVersion, DataTypes types)
        {
            try
            {
                // Set this right away to guard potential threading infinite loops.

                lastDataObjectVersion = dataObjectVersion;
                
                // Only input configs and sources are reloaded, each from the base call so the
                // cache is not read back into itself.
                if ((types & DataTypes.InputConfigs) > 0)
                    InputConfigs = base.GetInputConfigs(CurrentAccessType);

                if ((types & DataTypes.Sources) > 0)
                    Sources = base.GetSources(CurrentAccessType);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception refreshing data type(s): " + ex.Message, TracingLevel.Warning, this);
            }
        }

        protected override void OnCurrentServerChanged(EventArgs e)
        {
            // The cache is reloaded for the new side before handlers hear of the change.
            RefreshData();

            base.OnCurrentServerChanged(e);
        }

        protected override void OnLocalDrawingUpdate(DrawingData data)
        {
            // Only drawing updates of the side in use move the cache.
            if (CurrentAccessType == AccessType.Local)
                refreshDataIfNeeded(data.DataObjectVersion, data.DataObjectLastChangeType);

            base.OnLocalDrawingUpdate(data);
        }

        protected override void OnRemoteDrawingUpdate(DrawingData data)
        {
            // Remote and Both count as the remote side being in use.
            if ((CurrentAccessType == AccessType.Remote) || (CurrentAccessType == AccessType.Both))
                refreshDataIfNeeded(data.DataObjectVersion, data.DataObjectLastChangeType);

            base.OnRemoteDrawingUpdate(data);
        }

        protected override void OnLocalDataObjectChanged(DataObjectChangedEventArgs e)
        {
            // Only local changes while Local is in use move the cache.
            if (CurrentAccessType == AccessType.Local)
                refreshDataIfNeeded(e.Version, e.ChangeTypes);

            base.OnLocalDataObjectChanged(e);
        }

        protected override void OnRemoteDataObjectChanged(DataObjectChangedEventArgs e)
        {
            // Remote changes move the cache when Remote or Both is in use.
            if ((CurrentAccessType == AccessType.Remote) || (CurrentAccessType == AccessType.Both))
                refreshDataIfNeeded(e.Version, e.ChangeTypes);

            base.OnRemoteDataObjectChanged(e);
        }

        protected override void OnLocalUserDiagnosticsRefreshed()
        {
            // The diagnostics are stored before the base raises the event, so the base's read
            // returns this same object through the GetUserDiagnosticData override.
            if (CurrentAccessType == AccessType.Local)
                DiagnosticData = base.GetUserDiagnosticData(AccessType.Local);

            base.OnLocalUserDiagnosticsRefreshed();
        }

        protected override void OnRemoteUserDiagnosticsRefreshed()
        {
            // Remote and Both count as the remote side being in use.
            if ((CurrentAccessType == AccessType.Remote) || (CurrentAccessType == AccessType.Both))
                DiagnosticData = base.GetUserDiagnosticData(AccessType.Remote);

            base.OnRemoteUserDiagnosticsRefreshed();
        }

        protected override void OnLocalScriptModified(int scriptID)
        {
            // A modified script is fetched fresh from the local manager and added to Scripts, when
            // that list exists and Local is in use.
            if ((Scripts != null) && (CurrentAccessType == AccessType.Local))
                Scripts.Add(scriptID, base.GetScript(AccessType.Local, scriptID));

            base.OnLocalScriptModified(scriptID);
        }

        protected override void OnRemoteScriptModified(int scriptID)
        {
            // The remote counterpart; here only Remote, not Both, updates the list.
            if ((Scripts != null) && (CurrentAccessType == AccessType.Remote))
                Scripts.Add(scriptID, base.GetScript(AccessType.Remote, scriptID));

            base.OnRemoteScriptModified(scriptID);
        }

        #endregion

        #region Cached Retrieval Methods

        public override InputConfig GetInputConfig(AccessType t, int inputConfigID)
        {
            // The cache answers only when t is exactly the current access type; Both while Remote
            // is in use, for example, goes to the base call.
            if ((t == CurrentAccessType) && (InputConfigs != null))
                return InputConfigs[inputConfigID];
            else
                return base.GetInputConfig(t, inputConfigID);
        }

        public override InputConfigSortedList GetInputConfigs(AccessType t)
        {
            // The same rule: the cached list only for the side in use.
            if ((t == CurrentAccessType) && (InputConfigs != null))
                return InputConfigs;
            else
                return base.GetInputConfigs(t);
        }

        public override Source GetSourceOnLayer(AccessType t, MixerBus bus, int layerID)
        {
            // Looks the source name up from the keyframe in the stored drawing data, then resolves
            // it through GetSource; with no data or no keyframe for the layer the base call is
            // used.
            DrawingData dd = this.DrawingData;
            if (dd != null)
            {
                DrawingKeyFrame dkf = dd.GetDrawingKeyFrame(bus, layerID);
                if (dkf != null)
                    return GetSource(t, dkf.Source);
            }

            return base.GetSourceOnLayer(t, bus, layerID);
        }

        public override Source GetSource(AccessType t, string name)
        {
            // The cached list's indexer answers by name when t is the side in use.
            if ((t == CurrentAccessType) && (Sources != null))
                return Sources[name];
            else
                return base.GetSource(t, name);
        }

        public override SourceSortedList GetSources(AccessType t)
        {
            // The cached list is returned itself, so callers share it.
            if ((t == CurrentAccessType) && (Sources != null))
                return Sources;
            else
                return base.GetSources(t);
        }

        public override TreatmentSortedList GetTreatmentList(AccessType t)
        {
            // Treatments is only filled from outside this class, so this normally reads through.
            if ((t == CurrentAccessType) && (Treatments != null))
                return Treatments;
            else
                return base.GetTreatmentList(t);
        }

        public override SortedList GetCommandKeyPages(AccessType t)
        {
            // Read through unless CommandKeyPages has been filled.
            if ((t == CurrentAccessType) && (CommandKeyPages != null))
                return CommandKeyPages;
            else
                return base.GetCommandKeyPages(t);
        }

        public override CommandKeySortedList GetCommandKeys(AccessType t)
        {
            // Read through unless CommandKeys has been filled.
            if ((t == CurrentAccessType) && (CommandKeys != null))
                return CommandKeys;
            else
                return base.GetCommandKeys(t);
        }

        public override ScriptFile GetScript(AccessType t, int scriptID)
        {
            // A script missing from the cache is read from the manager.
            if ((t == CurrentAccessType) && (Scripts != null) && (Scripts.ContainsKey(scriptID)))
                return Scripts[scriptID];
            else
                return base.GetScript(t, scriptID);
        }

        public override ScriptSortedList GetScripts(AccessType t)
        {
            // Read through unless Scripts has been filled.
            if ((t == CurrentAccessType) && (Scripts != null))
                return Scripts;
            else
                return base.GetScripts(t);
        }

        public override FunctionKey GetFunctionKey(AccessType t, int id)
        {
            // The cached list's indexer answers by ID when it is filled and t is the side in use.
            if ((t == CurrentAccessType) && (FunctionKeys != null))
                return FunctionKeys[id];
            else
                return base.GetFunctionKey(t, id);
        }

        public override FunctionKeySortedList GetFunctionKeys(AccessType t)
        {
            // Read through unless FunctionKeys has been filled.
            if ((t == CurrentAccessType) && (FunctionKeys != null))
                return FunctionKeys;
            else
                return base.GetFunctionKeys(t);
        }

        public override SortedList GetFunctionKeyPages(AccessType t)
        {
            // Read through unless FunctionKeyPages has been filled.
            if ((t == CurrentAccessType) && (FunctionKeyPages != null))
                return FunctionKeyPages;
            else
                return base.GetFunctionKeyPages(t);
        }

        public override ServerDiagnosticsData GetUserDiagnosticData(AccessType t)
        {
            // The stored diagnostics answer for the side in use; a null copy reads through to the
            // manager.
            if ((t == CurrentAccessType) && (DiagnosticData != null))
                return DiagnosticData;
            else
                return base.GetUserDiagnosticData(t);
        }

        #endregion
    }

}
