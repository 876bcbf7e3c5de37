using System;
using System.Net;
using System.Collections.Generic;
using System.Collections;
using System.Windows;

using FenvoRix;
using Vista.SystemManager.Diagnostics;
using Vista.QFT;
using Vista.Diagnostics;
using Vista.SystemManager.FrontPanel;
using System.Linq;

namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        #region --- Events ---
        #region --- DataObject events ---
        private EventHandler remoteEvent;
        private TracingEventHandler remoteTracePosted;
        private BackupRestoreEventHandler backupRestoreStatusPosted;

        /// <summary>
        /// Subscriptions are combined into the private delegate field. Removing a handler that was
        /// never added leaves it unchanged.
        /// </summary>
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
        private object fileLock = new object();
        
        #endregion

        #region --- properties ---
        public System.Net.IPAddress CurrentServer
        {
            get
            {
                IPAddress currentServer = null;
                if (this.clientRemotingInterface != null)
                {
                    // TryParse leaves the value null when the string does not parse. The property
                    // is therefore null both when no remoting interface exists and when the
                    // reported address is not a valid IP.
                    IPAddress.TryParse(
                        this.clientRemotingInterface.CurrentServerIP,
                        out currentServer);
                }
                return currentServer;
            }
        }

        public bool IsConnected
        {
            // Only the presence of the remote reference is checked, not whether the link is still
            // alive. Remote calls stay wrapped in try/catch for that reason.
            get { return (this.remoteSystemMgr != null); }
        }

        public DrawingData DrawingData
        {
            // Holds the value fetched at the end of init, and is null before Startup.
            get { return this.localDrawingData; }            
        }
        #endregion

        #region --- Creators & Destructors ---
        public SystemMgrClient()
        {
            trace("SMC Call to 'SystemMgrClient' constructor.", TracingLevel.Information, this);
        }

        /// <summary>
        /// Closes this SystemMgrClient
        /// </summary>
        public virtual void Shutdown()
        {
            // The remoting client is closed before the local manager, so no remote traffic is
            // relayed into a manager that is being torn down.
            ShutdownRemotingClient();

            // Handlers are detached before the local manager shuts down, so events it raises while
            // closing are not relayed. Removing through a new delegate works because delegate
            // equality compares target and method, and removing one that is absent changes
            // nothing.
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
            init(String.Empty);
        }

        public void Startup(string configFile)
        {
            init(configFile);
        }

        protected virtual void init(string configFile)
        {
            trace("SMC Call to Init.", TracingLevel.Information, this);

            // A null or empty path selects the parameterless constructor.
            this.localSystemMgr = String.IsNullOrEmpty(configFile) ? new SystemMgr() : new SystemMgr(configFile);
            resetSystemMgrState();

            // always Post first
            switch (localSystemMgr.ConfigFile.HalType)
            {
                case HardwareType.Spider0806:
                    this.localSystemMgr.Post(false);
                    localSystemMgr.AppInit();
                    break;
                default:
                    this.localSystemMgr.Post(false);
                    localSystemMgr.AppInit();
                    break;
            }
                        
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
            this.udpClient = new ClientUdpInterface();

            //attempt to startup the remoting client
            StartupRemotingClient();
            machineManager = new SystemMachineMgr();
            machineManager.Startup(this);            

            localDrawingData = GetDrawingData(CurrentAccessType);
        }

        void localSystemMgr_UserDiagnosticDataRefreshed(object sender, EventArgs e)
        {
            OnLocalUserDiagnosticsRefreshed();
        }        

        private void localSystemMgr_AutoSyncComplete(object sender, EventArgs e)
        {
            trace("SMC Call to 'localSystemMgr_AutoSyncComplete'.", TracingLevel.Information, this);
            // Relays only when someone has subscribed. Sender and arguments pass through
            // unchanged.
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
            // Only LayerBase senders are relayed. Subscribers receive the loaded still's path as
            // sender instead of the layer.
            LayerBase lb = sender as LayerBase;
            if (lb != null)
            {
                string path = lb.LoadedStill;
                trace("SMC Call to 'localSystemMgr_StillLoaded'. " + path, TracingLevel.Information, this);
                if (LocalStillLoaded != null)
                {
                    LocalStillLoaded(path, e);
                }                
            }            
        }

        private void localSystemMgr_SourceSelected(object sender, EventArgs e)
        {
            // The sender must be a boxed int or this cast throws before anything is relayed.
            trace("SMC Call to 'localSystemMgr_SourceSelected'. " + ((int)sender).ToString(), TracingLevel.Information, this);
            if (LocalSourceSelected != null)
            {
                LocalSourceSelected(sender, e);
            }
        }

        private void localSystemMgr_DataObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
            trace(String.Format("Local DataObject Version {0} type(s): {1}",
                e.Version, e.ChangeTypes.ToString()), TracingLevel.Information, this);
            // The version and change types are traced before the change is relayed.
            OnLocalDataObjectChanged(e);
        }

        public void PS_pixelSpacesChanged(object sender, EventArgs e)
        {
            trace("SMC Call to 'PS_pixelSpacesChamged'.", TracingLevel.Information, this);
            if (PixelSpacesChanged != null)
            {
                PixelSpacesChanged(sender, e);
            }
        }

        private int getNextKey(SortedList sl)
        {
            trace("SMC Call to 'getNextKey'.", TracingLevel.Information, this);
            if (sl == null || sl.Count == 0)
            {
                return 0;
            }
            else
            {
                // SortedList keeps keys in ascending order, so the last key is the largest and the
                // result is one past it. For example, keys 0, 1 and 5 give 6, and a null or empty
                // list gives 0. Keys must be boxed ints or the cast throws. In an unchecked
                // context a last key of int.MaxValue wraps to int.MinValue.
                return ((int)sl.GetKey(sl.Count - 1) + 1);
            }
        }

        private int getSortedListCount(SortedList sl)
        {
            trace("SMC Call to 'getSortedListCount'.", TracingLevel.Information, this);
            // A null list counts as empty.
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
            trace("SMC Call to 'Save'.", TracingLevel.Information, this);
            bool result = true;
            // Routing rule shared by the command methods: Local or Both runs locally, and so does
            // any request while no remote manager is held. A Remote request with no connection
            // therefore falls back to the local machine. The result is true only if every save
            // that ran reported success.
            if ((AccessType.Local == t) || (AccessType.Both == t) || (this.IsConnected == false))
            {
                if (!this.localSystemMgr.Save())
                {
                    result = false;
                }
            }

            // Only the remote step is wrapped. A remote exception is traced and counted as
            // failure, while a local exception propagates to the caller.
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
            trace("SMC call to External Save", TracingLevel.Information, this);
            try
            {
                // False is returned without any remote call when there is no address or no
                // remoting interface. Any exception during lookup or save also gives false.
                if ((frameIP == null) || (this.clientRemotingInterface == null))
                {
                    return false;
                }

                // The manager is resolved by address, independently of the connection that
                // IsConnected reports on.
                SystemMgr externalSystemMgr = this.clientRemotingInterface.GetSystemMgrRef(frameIP);

                if (externalSystemMgr == null)
                {
                    return false;
                }

                externalSystemMgr.Save();
                return true;
            }
            catch
            {
                trace("Exception in external Save command", TracingLevel.Warning, this);
                return false;
            }
        }

        public void Save(AccessType t, ZallaVexConfig config)
        {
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

        /// <summary>
        /// Records the supplied object as the trace source instead of this instance.
        /// </summary>
        private void trace(string msg, TracingLevel level, object This)
        {
            TraceQueue.Trace(msg, level, This);
        }

        private void trace(string msg, TracingLevel level)
        {
            TraceQueue.Trace(msg, level, this);
        }

        private object GetByIndex(int index, SortedList sl)
        {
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
                    // An out-of-range index is caught and turned into null. A null result can mean
                    // either a bad index or a stored null value.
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
                    // Yields a boxed int, -1 when the value is absent. Null is returned only for
                    // null inputs or an exception.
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
            trace("SMC Call to 'ContainsValue'.", TracingLevel.Information, this);
            // A null value is never searched for, so a stored null is reported as absent.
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
            trace("SMC Call to 'SetTracingLevel'", TracingLevel.Information, this);
            // The remote level is set before the local one. Unlike the command methods, a Remote
            // request does not fall back to the local machine when disconnected.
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
            trace("SMC Call to 'GetTracingLevel'", TracingLevel.Information, this);
            // Remote or Both reports the remote level. If that call throws, the local level is
            // returned instead, and Information is returned when the local call also fails.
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
            trace("SMC call to ResetUserDiagnosticErrorCounters", TracingLevel.Information, this);
            // Remote or Both goes only to the remote manager and never falls back to local. With
            // no connection or on an exception the result is false. Only an exact Local request
            // reaches the local machine.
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
            trace("SMC call to RunUserDiagnosticsNow", TracingLevel.Information, this);
            // Same routing as ResetUserDiagnosticErrorCounters: Remote or Both is remote-only, and
            // failure or no connection gives false.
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
            trace("SMC call to GetUserDiagnosticData", TracingLevel.Information, this);
            // Remote or Both is remote-only. Null means either no connection or a failed remote
            // call, so callers must handle null.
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
            trace("SMC Call to 'BasicPresetSortedList'.", TracingLevel.Information, this);
            // Only an exact Remote request reads from the remote manager; Both reads the local
            // list. A remote exception or no connection also falls back to the local list.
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
            BasicPreset result = null;
            trace("SMC Call to 'LearnBasicPreset'.", TracingLevel.Information, this);
            // Remote is learned first so its preset wins. The local result is used only when the
            // remote step was skipped, threw, or returned null. With Remote requested and
            // connected, a remote failure yields null because the local step does not run.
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
            trace("SMC Call to 'LearnBasicPreset'.", TracingLevel.Information, this);
            // When connected, a Remote or Both request is answered by the remote manager alone,
            // and an exception there yields null without trying the local machine.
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
            trace("SMC Call to 'RemoveBasicPreset'.", TracingLevel.Information, this);
            // Local runs first. A local exception propagates and prevents the remote step.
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
            trace("SMC Call to 'ClearBasicPresets'.", TracingLevel.Information, this);
            // Same routing as Save: a Remote request falls back to local when disconnected, and
            // remote errors are traced only.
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
            trace("SMC Call to 'ApplyBasicPresets'.", TracingLevel.Information, this);
            // A null list is rejected before any machine is touched, so neither side is changed.
            if (null == presets)
            {
                trace("Supplied presets list was null; returning without action", TracingLevel.Warning, this);
                return;
            }

            // Remote is sent before local, and a remote failure is traced without stopping the
            // local step.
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

            if ((AccessType.Local == t))
            {
                this.localSystemMgr.ApplyBasicPresets(presets);
            }
        }

        public void ApplyBasicPreset(AccessType t, int presetID, int dur)
        {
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

            // Because mask is unsigned this test is true only for zero. Any nonzero bit reaches
            // both targets.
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
            trace("SMC Call to 'GetEffects'.", TracingLevel.Information, this);
            // Only an exact Remote request reads remote effects. Both, failure, or no connection
            // returns the local list.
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
            trace("SMC Call to 'RunEffect'.", TracingLevel.Information, this);

            // Local runs first and its exceptions propagate. The remote step is attempted only
            // when connected, and its errors are traced.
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
    }
}
