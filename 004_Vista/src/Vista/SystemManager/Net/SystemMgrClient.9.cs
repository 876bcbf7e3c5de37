using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Management;

using FenvoRix;
using Vista.Diagnostics;
using Vista.QFT;
using Vista.SystemManager.Diagnostics;

namespace Vista.SystemManager.Net
{
    /// <summary>
    /// Object that provides proxy access to a SystemMgr in .NET Remoting.
    /// </summary>
    public partial class SystemMgrClient
    {
        #region Public Methods

        /// <summary>
        /// Backs up the chosen system into fileName. Remote and Both both take the remote path, and
        /// Both never backs up the local system. Returns false if not connected, on any failure, or
        /// for any other access type.
        /// </summary>
        public bool Backup(AccessType t, string fileName, bool saveStills)
        {
            trace("SMC call to Backup", TracingLevel.Information, this);

            // A null or empty target is rejected before any server call, so no remote backup file
            // is created that would then need deleting.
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
                        // The server writes the backup on its side and returns its absolute path
                        // there. An empty result means that no file exists to pull or delete.
                        remoteBackupFile = remoteSystemMgr.Backup(saveStills);
                        if (String.IsNullOrEmpty(remoteBackupFile))
                        {
                            trace("RemoteSystemMgr failed to backup file.", TracingLevel.Error, this);
                            return false;
                        }
                        // The progress callback is optional, so a null handler is skipped.
                        if (backupRestoreStatusPosted != null) backupRestoreStatusPosted(this.CurrentServer, 100, "Pulling file from server");

                        // Server's backup command returns path to backup. We need to 
                        // convert this to a path relative to RBaseDirectory, then pull 
                        // the file into the requested location.

                        string relPath = qftClient.ConvertAbsolutePathToRelative(remoteBackupFile);

                        // The file is pulled into the caller's path. The final true is passed
                        // through to ReceiveFile as given.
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
                            if (!(qftClient.DeleteFile(qftClient.ConvertAbsolutePathToRelative(remoteBackupFile))))
                                trace("Failed to delete remote backup file from server after backup process.", TracingLevel.Warning, this);
                        }
                    }
                }
            }
            
            // Only Local reaches this path. A disconnected Remote or Both request falls through to
            // the final false.
            if (t == AccessType.Local)
            {
                try
                {
                    string localBackupFile = localSystemMgr.Backup(saveStills);

                    // The returned path is checked on disk rather than for emptiness, so a null or
                    // missing file is reported as a failure.
                    if (!(File.Exists(localBackupFile)))
                    {
                        trace("Failed to backup local system.", TracingLevel.Warning, this);
                        return false;
                    }

                    // File.Move and File.Copy without overwrite both throw if the target exists,
                    // so any existing target is removed first.
                    if (File.Exists(fileName)) File.Delete(fileName);

                    // The cache file is copied so that it stays in place. Any other backup file is
                    // temporary and is moved, which leaves nothing behind.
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
            trace("SMC call to Restore.", TracingLevel.Information, this);

            // The restore file must exist locally for both directions, because even a remote
            // restore pushes this local file.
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
            
            // As in Backup, Both only restores the remote system, and a disconnected remote
            // request returns false.
            if (t == AccessType.Local)
            {
                try
                {
                    // Copy file to expected location.

                    string defFileName = BackupRestore.GetDefaultRestoreFileName(localSystemMgr);

                    if (File.Exists(defFileName))
                    {
                        // A read-only target would make the overwriting copy throw, so the
                        // attribute is cleared first.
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
            // The local setting is applied without a try block, so an exception there propagates
            // and the remote system is never set.
            trace("SMC call to SetPreviewOnlyScripting", TracingLevel.Information);
            
            if ((t == AccessType.Local) || (t == AccessType.Both))
                localSystemMgr.PreviewOnlyScriptingEnabled = enabled;

            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                try
                {
                    // A remote failure is only traced, so the caller never learns whether the
                    // server took the setting.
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
            trace("SMC call to SetLiveUpdatesEnabled", TracingLevel.Information);

            // As with preview scripting, a local exception propagates and skips the remote call.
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

        public InputConfigSortedList InputConfigs { get; protected set; }

        public SourceSortedList Sources { get; protected set; }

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

        public ServerDiagnosticsData DiagnosticData { get; protected set; }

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
            base.init(configFile);
            // The cache is filled straight after base setup, so it can be served before the first
            // change notification arrives.
            RefreshData();
        }

        public override void Shutdown()
        {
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
            // A null drawing means nothing to read, so the cache keeps its current contents.
            DrawingData data = GetDrawingData(CurrentAccessType);
            if (data != null)
                refreshData(data.DataObjectVersion, DataTypes.All);
        }

        public void RefreshDataAsync()
        {
            // No fetch happens here. int.MinValue matches no real version and is never one less
            // than one, so the next drawing or change event triggers a full refresh.
            lastDataObjectVersion = int.MinValue;
        }
        
        protected void refreshDataIfNeeded(int expectedDataObjectVersion, DataTypes lastChangeTypes)
        {
            // Stopping conditions.
            if (expectedDataObjectVersion == lastDataObjectVersion)
                return;

            // Only a single-step advance, for example from 7 to 8, can trust that event's change
            // types. Any gap or restart (7 to 10, or 7 to 3) might have skipped changes, so
            // everything is reloaded.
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
                // DataTypes is used as a bit-flag set, so several types can be cleared in one
                // call.
                if ((types & DataTypes.InputConfigs) > 0) InputConfigs = null;
                if ((types & DataTypes.Sources) > 0) Sources = null;
                if ((types & DataTypes.Treatments) > 0) Treatments = null;
                if ((types & DataTypes.CommandKeys) > 0)
                {
                    // Command keys and their pages are cleared along with scripts, because a
                    // script change also touches them.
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
                // Diagnostics are cleared only on an exact All, not on any combination of flags.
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
                
                // Only input configs and sources are fetched here. The other lists stay as they
                // are until another path sets them.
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
            // The cache is reloaded before base listeners run, so handlers that react to the new
            // server already read its data.
            RefreshData();

            base.OnCurrentServerChanged(e);
        }

        protected override void OnLocalDrawingUpdate(DrawingData data)
        {
            // Only events from the side that feeds the cache can update it. Otherwise another
            // system's versions would be mixed in.
            if (CurrentAccessType == AccessType.Local)
                refreshDataIfNeeded(data.DataObjectVersion, data.DataObjectLastChangeType);

            base.OnLocalDrawingUpdate(data);
        }

        protected override void OnRemoteDrawingUpdate(DrawingData data)
        {
            if ((CurrentAccessType == AccessType.Remote) || (CurrentAccessType == AccessType.Both))
                refreshDataIfNeeded(data.DataObjectVersion, data.DataObjectLastChangeType);

            base.OnRemoteDrawingUpdate(data);
        }

        protected override void OnLocalDataObjectChanged(DataObjectChangedEventArgs e)
        {
            if (CurrentAccessType == AccessType.Local)
                refreshDataIfNeeded(e.Version, e.ChangeTypes);

            base.OnLocalDataObjectChanged(e);
        }

        protected override void OnRemoteDataObjectChanged(DataObjectChangedEventArgs e)
        {
            if ((CurrentAccessType == AccessType.Remote) || (CurrentAccessType == AccessType.Both))
                refreshDataIfNeeded(e.Version, e.ChangeTypes);

            base.OnRemoteDataObjectChanged(e);
        }

        protected override void OnLocalUserDiagnosticsRefreshed()
        {
            if (CurrentAccessType == AccessType.Local)
                DiagnosticData = base.GetUserDiagnosticData(AccessType.Local);

            base.OnLocalUserDiagnosticsRefreshed();
        }

        protected override void OnRemoteUserDiagnosticsRefreshed()
        {
            if ((CurrentAccessType == AccessType.Remote) || (CurrentAccessType == AccessType.Both))
                DiagnosticData = base.GetUserDiagnosticData(AccessType.Remote);

            base.OnRemoteUserDiagnosticsRefreshed();
        }

        protected override void OnLocalScriptModified(int scriptID)
        {
            // This adds an entry to the cache, and only when the script cache already exists.
            if ((Scripts != null) && (CurrentAccessType == AccessType.Local))
                Scripts.Add(scriptID, base.GetScript(AccessType.Local, scriptID));

            base.OnLocalScriptModified(scriptID);
        }

        protected override void OnRemoteScriptModified(int scriptID)
        {
            if ((Scripts != null) && (CurrentAccessType == AccessType.Remote))
                Scripts.Add(scriptID, base.GetScript(AccessType.Remote, scriptID));

            base.OnLocalScriptModified(scriptID);
            base.OnRemoteScriptModified(scriptID);
        }

        #endregion

        #region Cached Retrieval Methods

        public override InputConfig GetInputConfig(AccessType t, int inputConfigID)
        {
            // The cache answers only for the access type it was filled from. Other types, or an
            // empty cache, go to the server.
            if ((t == CurrentAccessType) && (InputConfigs != null))
                return InputConfigs[inputConfigID] as InputConfig;
            else
                return base.GetInputConfig(t, inputConfigID);
        }

        public override InputConfigSortedList GetInputConfigs(AccessType t)
        {
            if ((t == CurrentAccessType) && (InputConfigs != null))
                return InputConfigs;
            else
                return base.GetInputConfigs(t);
        }

        public override Source GetSourceOnLayer(AccessType t, MixerBus bus, int layerID)
        {
            // The layer is resolved from the drawing data this object already holds, and the name
            // is looked up through the cached GetSource. If there is no drawing or key frame, the
            // call falls back to the server.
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
            if ((t == CurrentAccessType) && (Sources != null))
                return Sources[name] as Source;
            else
                return base.GetSource(t, name);
        }

        public override SourceSortedList GetSources(AccessType t)
        {
            if ((t == CurrentAccessType) && (Sources != null))
                return Sources;
            else
                return base.GetSources(t);
        }

        public override TreatmentSortedList GetTreatmentList(AccessType t)
        {
            if ((t == CurrentAccessType) && (Treatments != null))
                return Treatments;
            else
                return base.GetTreatmentList(t);
        }

        public override SortedList GetCommandKeyPages(AccessType t)
        {
            if ((t == CurrentAccessType) && (CommandKeyPages != null))
                return CommandKeyPages;
            else
                return base.GetCommandKeyPages(t);
        }

        public override CommandKeySortedList GetCommandKeys(AccessType t)
        {
            if ((t == CurrentAccessType) && (CommandKeys != null))
                return CommandKeys;
            else
                return base.GetCommandKeys(t);
        }

        public override ScriptFile GetScript(AccessType t, int scriptID)
        {
            // A script missing from the cache is fetched rather than returned as null.
            if ((t == CurrentAccessType) && (Scripts != null) && (Scripts.ContainsKey(scriptID)))
                return Scripts[scriptID];
            else
                return base.GetScript(t, scriptID);
        }

        public override ScriptSortedList GetScripts(AccessType t)
        {
            if ((t == CurrentAccessType) && (Scripts != null))
                return Scripts;
            else
                return base.GetScripts(t);
        }

        public override FunctionKey GetFunctionKey(AccessType t, int id)
        {
            if ((t == CurrentAccessType) && (FunctionKeys != null))
                return FunctionKeys[id] as FunctionKey;
            else
                return base.GetFunctionKey(t, id);
        }

        public override FunctionKeySortedList GetFunctionKeys(AccessType t)
        {
            if ((t == CurrentAccessType) && (FunctionKeys != null))
                return FunctionKeys;
            else
                return base.GetFunctionKeys(t);
        }

        public override SortedList GetFunctionKeyPages(AccessType t)
        {
            if ((t == CurrentAccessType) && (FunctionKeyPages != null))
                return FunctionKeyPages;
            else
                return base.GetFunctionKeyPages(t);
        }

        public override ServerDiagnosticsData GetUserDiagnosticData(AccessType t)
        {
            if ((t == CurrentAccessType) && (DiagnosticData != null))
                return DiagnosticData;
            else
                return base.GetUserDiagnosticData(t);
        }

        #endregion
    }
}
