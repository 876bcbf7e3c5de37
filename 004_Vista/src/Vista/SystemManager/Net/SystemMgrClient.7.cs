using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using FenvoRix;
using Vista.Diagnostics;
using Vista.QFT;

namespace Vista.SystemManager.Net
{
    #region Public Class  -  SystemManagerClient

    public partial class SystemMgrClient
    {
        // Methods  --------------------------------

        #region Public

        // LiveShowLayer -------------------------------------------------------
        public void LiveShowLayer(AccessType t, MixerBus bus, int layerID, int pixelSpaceID, KeyFrame kf)
        {
            // Every command below follows the same pattern. Remote is tried first, only while
            // connected, and remote exceptions are logged and swallowed. The local call then runs
            // without a try, so local errors reach the caller. With Both, a remote failure does
            // not prevent the local change.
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
            trace("SMC Call to CoLocate.", TracingLevel.Information, this);
            // Unlike the other Colocate overloads and the layer commands, local is applied before
            // remote here. A local exception is not caught, so it stops the call before the remote
            // server is updated.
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
            trace("SMC Call to CoLocate.", TracingLevel.Information, this);
            // Same order as the list overload: local first, then remote. Remote failures are
            // logged only as warnings.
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
            trace("SMC Call to 'SyncRemoteToRemote'.", TracingLevel.Information, this);

            bool result = false;
            try
            {
                // The out parameter is assigned on both paths, so errorMsg is always set before
                // the trace below. The trace uses it as an informational message on success and as
                // an error message on failure.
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
            trace("SMC Call to 'SyncRemoteToLocal'.", TracingLevel.Information, this);

            // Sync Remote to Local
            try
            {
                if (IsConnected)
                {
                    // Script manager data is copied first, then the remaining remote state is
                    // pulled into localSystemMgr, and only then is the local state saved to disk.
                    SetScriptManagerData(AccessType.Local, GetScriptManagerData(AccessType.Remote));
                    int result = clientRemotingInterface.SyncRemoteToLocal(localSystemMgr);
                    Save(AccessType.Local);

                    // The remoting call reports success as a non-negative count. The local save
                    // above has already happened even when this check fails.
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
            trace("SMC Call to SyncLocalToRemote.", TracingLevel.Information, this);

            try
            {
                if (IsConnected)
                {
                    // Script manager data is pushed before the bulk sync, and the remote state is
                    // saved afterwards. This method returns true without checking the result of
                    // the sync call.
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
        /// Gives access to the current remoting client. It is null before StartupRemotingClient and
        /// after ShutdownRemotingClient.
        /// </summary>
        public ClientRemotingInterface RemotingClient { get { return clientRemotingInterface; } }

        // StartupRemotingClient -----------------------------------------------
        public void StartupRemotingClient()
        {
            try
            {
                trace("SMC Call to 'StartupRemotingClient'.", TracingLevel.Information, this);
                // Any previous client is torn down first so its handlers are detached. Calling
                // StartupRemotingClient twice does not leave two subscriptions to each server
                // event.
                ShutdownRemotingClient();
                clientRemotingInterface = new ClientRemotingInterface();

                // Startup runs before the handlers are attached, so events raised during Startup
                // itself are not delivered to this class.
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

                // The image folder is copied at startup only. A later change to ImageFolder does
                // not reach this client unless StartupRemotingClient runs again.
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
            // Safe to call before any startup or more than once. After it returns,
            // clientRemotingInterface is null, and ConnectToServer and the server list calls then
            // return false or null.
            if (clientRemotingInterface == null)
                return;

            // Removing a newly constructed delegate works because delegate equality compares
            // target and method, not instance.
            clientRemotingInterface.ServerActivityChanged -= new EventHandler(clientRemotingInterface_ServerActivityChanged);
            clientRemotingInterface.RemoteConnectionLost -= new System.EventHandler(clientRemotingInterface_RemoteConnectionLost);

            clientRemotingInterface.ServerUDPAlertEvent -= new TracingEventHandler(clientRemotingInterface_ServerUDPAlertEvent);
            clientRemotingInterface.ServerDataObjectChangedEvent -= new DataObjectChangeHandler(clientRemotingInterface_ServerDataObjectChangedEvent);
            clientRemotingInterface.ServerUDPEvent -= new EventHandler(clientRemotingInterface_ServerUDPEvent);
            clientRemotingInterface.ServerUDPDrawingUpdate -= new DrawingDataUpdateHandler(clientRemotingInterface_ServerUDPDrawingUpdate);
            clientRemotingInterface.ServerUDPScriptEvent -= new ScriptExecutionHandler(clientRemotingInterface_ServerUDPScriptEvent);
            clientRemotingInterface.ServerUDPFileChangedEvent -= new Vista.QFT.FileChangedHandler(clientRemotingInterface_ServerUDPFileChangedEvent);
            clientRemotingInterface.Shutdown();
            // Clearing the field marks the client as shut down for every method that null-checks
            // it.
            clientRemotingInterface = null;
        }

        // GetServersAvailableAsStrings ----------------------------------------
        public ArrayList GetServersAvailableAsStrings()
        {
            return GetServersAvailableAsStrings(false);
        }

        public ArrayList GetServersAvailableAsStrings(bool includeSlaveFrames)
        {
            try
            {
                trace("SMC Call to 'GetServersAvailableAsString'.", TracingLevel.Information, this);
                // The frame list is built without the remoting client, so it is returned even when
                // no client has been started.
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
            // This null is returned both when no client exists and when an exception occurred.
            // Callers must handle null rather than an empty list.
            return null;
        }

        // ConnectToServer -----------------------------------------------------
        public bool ConnectToServer(string ipAddr)
        {
            try
            {
                // These early returns still pass through the finally block, so
                // OnCurrentServerChanged fires even when the address is never used.
                if (clientRemotingInterface == null)
                    return false;

                IPAddress ip;
                if (!IPAddress.TryParse(ipAddr, out ip))
                    return false;

                // An existing connection is closed first so that the QFT, UDP and remoting clients
                // are all started against the same new address.
                if (IsConnected)
                    DisconnectFromServer();

                trace("SMC Call to 'ConnectToServer'.", TracingLevel.Information, this);

                // File transfer and UDP clients are started before the remoting connect. On any
                // failure, DisconnectFromServer below shuts them down again.
                qftClient.Startup(ip);
                udpClient.Startup(ip);
                if (clientRemotingInterface.Connect(ip))
                {
                    if (clientRemotingInterface.Remote != null)
                    {
                        // The remote manager and the Remote access type are set only when both the
                        // connect succeeded and a remote object is available.
                        remoteSystemMgr = clientRemotingInterface.Remote;
                        this.CurrentAccessType = AccessType.Remote;
                        return true;
                    }
                }

                // DisconnectFromServer raises OnCurrentServerChanged itself, and the finally block
                // raises it again. A failed connect therefore notifies listeners twice.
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
                // This runs on every exit path, success or failure, so the UI always refreshes its
                // server display after a connect attempt.
                OnCurrentServerChanged(EventArgs.Empty);
            }

            return false;
        }

        // DisconnectFromServer ------------------------------------------------
        public void DisconnectFromServer()
        {
            try
            {
                trace("SMC Call to 'DisconnectFromServer'.", TracingLevel.Information, this);
                // The access type is switched to Local before the remote reference is cleared. Any
                // code that checks CurrentAccessType will not route calls to a null remote
                // manager.
                this.CurrentAccessType = AccessType.Local;
                remoteSystemMgr = null;

                // -1 means no script is being viewed. GetViewScript then asks for script -1, and
                // the UDP script handler stops matching cue updates.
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
                // Listeners are notified even if shutting down one of the clients threw.
                OnCurrentServerChanged(EventArgs.Empty);
            }
        }

        // GetCurrentRemoteServer ----------------------------------------------
        public SystemMgr GetCurrentRemoteServer()
        {
            try
            {
                trace("SMC Call to 'GetCurrentRemoteServer'.", TracingLevel.Information, this);
                // Returns null both before StartupRemotingClient and after ShutdownRemotingClient.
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
            trace("SMC Call to 'SetDataObject'", TracingLevel.Information, this);
            // The local manager is written when Local or Both is asked, and also whenever no
            // server is connected. A Remote-only call made while disconnected therefore still
            // updates the local configuration instead of being dropped.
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
            trace("SMC Call to 'SetDataObject'", TracingLevel.Information, this);
            // As in the overload without a version, a Remote-only call falls back to the local
            // manager while disconnected. The version number is passed through unchanged to
            // whichever managers receive the data.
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
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    // With Both, the remote revision stored here is overwritten by the local
                    // assignment below. The value returned is then the local manager's revision.
                    script.Revision = remoteSystemMgr.SetScript(script.ID, script);
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'SetScript' to Remote System Mgr - " + e.Message, TracingLevel.Error, this);
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
                script.Revision = localSystemMgr.SetScript(script.ID, script);

            // If nothing was written, for example Remote while disconnected or a remote call that
            // threw, the script's existing Revision is returned unchanged.
            return script.Revision;
        }

        // GetNextScriptID -----------------------------------------------------
        public int GetNextScriptID(AccessType t)
        {
            if (t == AccessType.Remote || t == AccessType.Both)
                if (IsConnected)
            {
                try
                {
                    // With Both, the remote ID wins, and local is consulted only if the remote
                    // call throws. A Remote-only request that fails or runs while disconnected
                    // falls through and returns 0.
                    return remoteSystemMgr.GetNextScriptID();
                }
                catch (Exception e)
                {
                    trace("SMC Exception 'GetNextScriptID' to Remote System Mgr - " + e.Message, TracingLevel.Error, this);
                }
            }

            if (t == AccessType.Local || t == AccessType.Both)
                return localSystemMgr.GetNextScriptID();

            // This is reached only for a Remote request that was not served. Callers should treat
            // 0 as "no ID obtained".
            return 0;
        }

        // GetViewScript
        public ScriptFile GetViewScript(AccessType t)
        {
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
            // This runs for every access type. A Local call, a disconnected Remote call and a
            // Remote call that threw all end up reading the local script with the current
            // viewScriptID. After a disconnect that ID is -1.
            return localSystemMgr.GetScriptFile(viewScriptID);
        }

        // GetScript
        public virtual ScriptFile GetScript(AccessType t, int scriptID)
        {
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
            // This is reached for every access type, including a Remote request whose remote call
            // failed. The caller cannot tell which manager produced the script.
            return localSystemMgr.GetScriptFile(scriptID);
        }

        // GetScriptManagerData
        public ScriptManagerData GetScriptManagerData(AccessType t)
        {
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
                    // A remote failure returns null here rather than falling back to the local
                    // manager. SyncRemoteToLocal passes this value straight into
                    // SetScriptManagerData, so a failed remote read can reach the local manager as
                    // null.
                    return null;
                }
            }
            // When a Remote or Both request is made while disconnected, this local read is used
            // instead.
            return localSystemMgr.GetScriptManagerData();
        }

        public void SetScriptManagerData(AccessType t, ScriptManagerData data)
        {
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
            try
            {
                // This starts the local manager's own remoting interface, so this process can act
                // as a server to itself.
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
                // The handler acts only while connected. A connection-loss event arriving after a
                // disconnect neither disconnects again nor notifies listeners a second time.
                if (this.IsConnected)
                {
                    DisconnectFromServer();

                    // The disconnect happens before listeners are told, so handlers already see
                    // the Local access type and no remote manager.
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
            // The sender is expected to raise this event only with UDPEventArgs. The cast sits
            // outside the try block.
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
                    // Data is widened to int so that -1 can be represented after the conversion
                    // below.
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
                    // Unknown event types are still forwarded, so listeners can handle types this
                    // switch does not name.
                    trace("SMC Unrecognized UDP Event", TracingLevel.Warning);
                    if (remoteEvent != null)
                        remoteEvent(sender, e);
                }
            }
            catch
            {
                // A listener that throws is reduced to a warning here, so one failing handler does
                // not break event delivery from the remoting client.
                trace("SMC Exception occured in attached event in 'clientRemotingInterface_ServerUDPEvent'", TracingLevel.Warning);
            }
        }

        // clientRemotingInterface_ServerDataObjectChangedEvent ----------------
        private void clientRemotingInterface_ServerDataObjectChangedEvent(Object sender, DataObjectChangedEventArgs e)
        {
            try
            {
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
                    // In Remote or Both mode, the server's drawing replaces the cached
                    // localDrawingData. Listeners receive the copy, not the instance owned by the
                    // remoting client.
                    localDrawingData = new DrawingData(e);
                    OnRemoteDrawingUpdate(localDrawingData);
                }
                else
                {
                    // In Local mode, the cache is left untouched, and the remote drawing is passed
                    // on as received without copying.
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

                // Listeners always get a fresh copy, separate from both the source object and the
                // cached localDrawingData, so they may modify it freely.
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
                // Only the cue of the script currently being viewed is tracked. Events for other
                // scripts are still forwarded to listeners.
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
            // File change events can arrive after a disconnect; they are ignored then.
            if (!IsConnected)
                return;

            // don't try to sync to ourselves; check to see if we are the master and if so return
            if (clientRemotingInterface.CurrentServerIP == Vista.Net.Utilities.GetFirstLocalIPAddress())
                return;

            // Automatically pull the files from the server if there is a change
            if (e.Type == QFT.FileChangeType.Created || e.Type == QFT.FileChangeType.Changed)
            {
                // The pull runs on a thread pool thread, so the UDP event thread is not blocked by
                // file transfer. Deletions and other change types are not pulled.
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(getServerFile));
            }
        }

        private bool connectQFT()
        {
            // SyncDirectory already holds fileLock when it calls this method. C# lock is
            // re-entrant on the same thread, so the nested lock does not deadlock. It also keeps a
            // pool-thread pull and a directory sync from restarting the QFT client at the same
            // time.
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
                                // IPAddress.Parse throws on a malformed CurrentServerIP. The outer
                                // catch turns that into a false return.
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
                        // The shutdown before startup clears any half-open state, so Startup
                        // always begins from a stopped client.
                        qftClient.Shutdown();
                        return qftClient.Startup(IPAddress.Parse(RemotingClient.CurrentServerIP));
                    }

                }
                catch (Exception e)
                {
                    trace("Error creating 'connectQFT':" + e.Message, TracingLevel.Warning, this);
                }
                // Reached only after an exception. Every other path returns from inside the try.
                return false;
            }
        }

        public bool SyncDirectory(string localDirectory, Vista.QFT.ReplicationDirection direction)
        {
            return SyncDirectory(localDirectory, direction, null);
        }

        public bool SyncDirectory(string localDirectory, Vista.QFT.ReplicationDirection direction, Vista.QFT.FileProgressDelegate progress)
        {
            // The remote path is derived from the local one by the QFT client, so localDirectory
            // must lie under the root that client maps from.
            return SyncDirectory(localDirectory, qftClient.ConvertAbsolutePathToRelative(localDirectory), direction, progress);
        }

        public bool SyncDirectory(string localDirectory, string remoteDirectory, Vista.QFT.ReplicationDirection direction, Vista.QFT.FileProgressDelegate progress)
        {
            trace("SMC call to SyncDirectory", TracingLevel.Information, this);
            // Holding fileLock across connect and sync keeps another thread from restarting the
            // QFT client in the middle of a transfer.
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
                    // Returns the QFT client's own result. Exceptions are converted into false and
                    // logged as a warning.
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
    }
    #endregion
}
