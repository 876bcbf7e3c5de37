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


namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        #region SystemMgrClient data members

        // Maximum number of tries to connect via QFT
        private const int MAX_FILE_RETRY = 3;

        // Local event handlers
        public event EventHandler LiveUpdateModeEnabledChanged;
        public event EventHandler ServerListChanged;
        public event EventHandler CurrentServerChanged;
        public event EventHandler LocalAutoSyncComplete;
        public event DataObjectChangeHandler LocalDataObjectChanged;
        public event EventHandler LocalOutputConfigLoaded;
        public event UserDiagnosticUpdateHandler LocalUserDiagnosticsRefreshed;
        public event EventHandler LocalStillLoaded;
        public event DrawingDataUpdateHandler LocalDrawingUpdate;
        public event FrontPanelRefreshHandler LocalFrontPanelUpdate;
        public event EventHandler LocalSourceSelected;
       
        // Remote event handlers
        public event EventHandler RemoteAutoSyncComplete;
        public event DataObjectChangeHandler RemoteDataObjectChanged;
        public event EventHandler RemoteEffectComplete;
        public event EventHandler RemoteInputConfigLoaded;
        public event EventHandler RemoteOutputConfigLoaded;
        public event EventHandler RemotePixelSpacesChanged;
        public event EventHandler RemoteStillLoaded;
        public event DrawingDataUpdateHandler RemoteDrawingUpdate;
        public event FrontPanelRefreshHandler RemoteFrontPanelUpdate;
        public event EventHandler RemoteSourceSelected;
        public event UserDiagnosticUpdateHandler RemoteUserDiagnosticsRefreshed;

        // Common event handlers
        public event EventHandler PixelSpacesChanged;
        public event EventHandler EffectComplete;
        public event EventHandler InputConfigLoaded;

        /// <summary>
        /// File change notifications from QFT are raised only for the local side.
        /// </summary>
        public event QFT.FileChangedHandler LocalFileChanged;

        public event ScriptExecutionHandler LocalScriptRun;
        public event ScriptExecutionHandler RemoteScriptRun;

        public event ScriptModifiedHandler LocalScriptModified;
        public event ScriptModifiedHandler RemoteScriptModified;

        /// <summary>
        /// Raised when the connection to the remote system is lost.
        /// </summary>
        public event EventHandler ConnectionLost;

        public SystemMgr localSystemMgr;
        public QFTClient qftClient;

        private SystemMgr remoteSystemMgr;
        private AccessType currentAccessType;
        private ClientRemotingInterface clientRemotingInterface;

        private ClientUdpInterface udpClient;

        /// <summary>
        /// Cached drawing data for the current access type, replaced each time the current server
        /// changes.
        /// </summary>
        protected DrawingData localDrawingData;
        private int viewScriptID;
        private int viewCue;

        private SystemMachineMgr machineManager;
        
        #endregion

        #region Event handlers

        /// <summary>
        /// Unlike the other raisers, this one is not virtual, so subclasses cannot override it.
        /// </summary>
        protected void OnLiveUpdateModeEnabledChanged(EventArgs e)
        {
            if (LiveUpdateModeEnabledChanged != null)
            {
                LiveUpdateModeEnabledChanged(this, e);
            }
        }

        protected virtual void OnCurrentServerChanged(EventArgs e)
        {
            // Refresh the cached drawing data before raising the event, so handlers that read it
            // see the data for the newly selected server. This uses CurrentAccessType as it stands
            // when the event is raised.
            localDrawingData = GetDrawingData(CurrentAccessType);
            if (CurrentServerChanged != null)
            {
                CurrentServerChanged(this, e);
            }
        }

        /// <summary>
        /// Raisers follow the same pattern: do nothing when there are no subscribers, and pass this
        /// client as the sender.
        /// </summary>
        protected virtual void OnLocalDataObjectChanged(DataObjectChangedEventArgs e)
        {
            if (LocalDataObjectChanged != null)
            {
                LocalDataObjectChanged(this, e);
            }
        }

        /// <summary>
        /// Takes no arguments because the payload is read from the local side at the moment the
        /// event is raised.
        /// </summary>
        protected virtual void OnLocalUserDiagnosticsRefreshed()
        {
            if (LocalUserDiagnosticsRefreshed != null)
            {
                // The local diagnostic data is fetched only when someone is subscribed, and it is
                // fetched again for every raise.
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

        protected virtual void OnRemoteDataObjectChanged(DataObjectChangedEventArgs e)
        {
            // The version and change types are traced before the subscriber check, so every remote
            // change is logged even when no handler is attached.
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
        }

        protected virtual void OnRemoteDrawingUpdate(DrawingData data)
        {
            if (RemoteDrawingUpdate != null)
            {
                RemoteDrawingUpdate(this, data);
            }
        }

        /// <summary>
        /// Takes no arguments because the payload is read from the remote side at the moment the
        /// event is raised.
        /// </summary>
        protected virtual void OnRemoteUserDiagnosticsRefreshed()
        {
            // Remote diagnostics are raised only while connected. When the connection is down the
            // event is skipped and GetUserDiagnosticData is never called for the remote side.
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
        #endregion
    }
}
