using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using Microsoft.Win32;

using FenvoRix;
using Vista.Diagnostics;
using Vista.QFT;
using Vista.IO.USB;

namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        /// <summary>
        /// Makes sure the named still is in the local image folder, has a Still register entry, and
        /// is on the server with the same modified time. On success the ref argument is set to the
        /// cached copy's path, so callers should use the returned name afterwards. Returns true
        /// when not connected, because there is no server to update.
        /// </summary>
        public bool EnsureStillAtServer(ref string fileName)
        {
            // The whole check-and-copy sequence holds fileLock so that another file transfer
            // cannot change the cache or the server copy between the existence test and the send.
            lock (fileLock)
            {
                string localFile = Path.Combine(ImageFolder, Path.GetFileName(fileName));

                // The comparison ignores case, because Windows paths are case-insensitive. A file
                // that already sits in the image folder is therefore not copied onto itself.
                bool same = string.Compare(localFile, fileName, true) == 0;

                if (!same && File.Exists(fileName))
                {
                    try
                    {
                        // A failed copy is only traced, and fileName still moves to the cache path
                        // below. The later steps then work on whatever is in the cache, which may
                        // be nothing.
                        File.Copy(fileName, localFile, true);
                    }
                    catch (Exception e)
                    {
                        TraceQueue.Trace(
                            "Exception writing file to local cache directory: " + e.Message,
                            TracingLevel.Warning,
                            this);
                    }

                    // From here on the caller's ref variable points at the cache, even if the copy
                    // above threw.
                    fileName = localFile;
                }

                // The register list is keyed by register ID, but stills are matched here by bare
                // file name, ignoring case. Adding a still that is already listed therefore
                // creates no duplicate entry.
                SortedList list = GetRegisterList(CurrentAccessType, RegTypes.Still);
                if (list != null)
                {
                    string fileOnly = Path.GetFileName(fileName);

                    Register reg = list.Values
                        .Cast<Register>()
                        .FirstOrDefault(r => string.Compare(fileOnly, r.Name, true) == 0);

                    if (reg == null)
                    {
                        // An index of -1 together with Insert asks for a new Still slot rather
                        // than an overwrite of an existing ID.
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
                    // The server addresses files relative to its own root, so the absolute cache
                    // path is converted before any remote call.
                    string remoteFile = qftClient.ConvertAbsolutePathToRelative(localFile);

                    trace("SMC Call to 'ensureStillAtServer'", TracingLevel.Information, this);

                    try
                    {
                        if (FileExists(remoteFile))
                        {
                            // If the server has the file but there is no local copy, the server is
                            // taken to be the source. Nothing is sent, and the call counts as
                            // success.
                            if (!File.Exists(localFile))
                            {
                                return true;                            // Written by server
                            }
                            else
                            {
                                // Freshness is judged by exact equality of modified times, not by
                                // which copy is newer. Any difference, in either direction, causes
                                // the local copy to be resent.
                                DateTime remoteModifiedTime = qftClient.GetModifiedTime(remoteFile);
                                DateTime fileLastModified = new FileInfo(fileName).LastWriteTime;

                                if (remoteModifiedTime == fileLastModified)
                                {
                                    return true;                        // No need to update, same file
                                }
                                else
                                {
                                    return SendFile(fileName, remoteFile);
                                }
                            }
                        }
                        else
                        {
                            // The server lacks the file, so it can only be pushed if the cache
                            // holds it. Otherwise the call fails with a trace instead of throwing.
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
                    return true;
                }
            }
        }

        public bool RemoveFile(string fileName)
        {
            try
            {
                // Windows thumbnail caches are skipped and reported as success, so folder-wide
                // operations never fail on them.
                if (Path.GetFileName(fileName).ToLower() == "thumbs.db")
                {
                    return true;
                }

                if (qftClient != null )
                {
                    // The name is converted with ConvertAbsolutePathToRelative before deleting.
                    // Callers pass a local absolute path, not a server-relative one.
                    return qftClient.DeleteFile(qftClient.ConvertAbsolutePathToRelative(fileName));
                }

                // With no QFT client there is nothing to delete through, so the call reports
                // failure.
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
            // Short-circuit evaluation means the path conversion only runs when the QFT client
            // exists. A missing client returns false.
            return qftClient != null && SendFile(FileName, qftClient.ConvertAbsolutePathToRelative(FileName));
        }

        public bool SendFile(string FileName, string RemoteFile)
        {
            return SendFile(FileName, RemoteFile, null);
        }

        public bool SendFile(string FileName, string RemoteFile, FileProgressDelegate progress)
        {
            // Thumbnail cache files are reported as sent without any transfer.
            if (Path.GetFileName(FileName).ToLower() == "thumbs.db")
            {
                return true;
            }

            lock (fileLock)
            {
                // Up to three attempts are made. Each failed send shuts the QFT connection down,
                // so the next pass reconnects through connectQFT. After three failed passes the
                // method returns false.
                for (int i = 0; i < 3; i++)
                {
                    // A reconnect failure ends the retries at once, because further passes would
                    // fail the same way.
                    if (!connectQFT())
                    {
                        return false;
                    }

                    trace("SMC QFT Call to 'SendFile'", TracingLevel.Information, this);

                    if (IsConnected)
                    {
                        try
                        {
                            // Any existing remote copy is deleted first. A send that fails partway
                            // then cannot leave the old file in place, where the FileExists check
                            // below would mistake it for a successful send.
                            if (qftClient.FileExists(RemoteFile))
                            {
                                qftClient.DeleteFile(RemoteFile);
                            }

                            // If we failed on send, go ahead and reset this end 
                            // and try the send again
                            if (qftClient.SendFile(FileName, RemoteFile, true, progress) && qftClient.FileExists(RemoteFile))
                            {
                                // Success requires both a true result from the send and the file's
                                // presence on the server afterwards.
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
                        // When disconnected, the send is treated as done. Callers cannot tell this
                        // case apart from a real transfer.
                        return true;
                    }
                }
            }

            return false;
        }

        public bool GetFile(string LocalFile, string RemoteFile)
        {
            return GetFile(LocalFile, RemoteFile, null);
        }

        public bool GetFile(string LocalFile, string RemoteFile, FileProgressDelegate progress)
        {
            lock (fileLock)
            {
                // Uses the same three-pass retry as SendFile. Here IsConnected is tested before
                // connectQFT, so being disconnected returns true without trying to connect.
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

                            // A missing remote file is a definite answer, so it fails without
                            // using up the remaining retries.
                            if (!qftClient.FileExists(RemoteFile))
                            {
                                return false;
                            }

                            // Equal modified times on both sides are taken to mean the same
                            // content, so the download is skipped. Any difference at all triggers
                            // a full receive.
                            if (File.Exists(LocalFile))
                            {
                                DateTime remoteTime = qftClient.GetModifiedTime(RemoteFile);
                                DateTime localTime = new FileInfo(LocalFile).LastWriteTime;

                                // The comparison uses exact DateTime equality, so a difference in
                                // precision between the two clocks counts as a change.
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

        /// <summary>
        /// Never returns null. Every failure path returns an empty list, so callers cannot tell an
        /// empty directory from an error.
        /// </summary>
        public ArrayList GetFileList(string RemoteDirectory)
        {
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
                                // Blank entries returned by the server are dropped, so the list
                                // holds only non-empty names.
                                for (int j = 0; j < serverFiles.Length; j++)
                                {
                                    if (serverFiles[j].Length > 0)
                                    {
                                        names.Add(serverFiles[j]);
                                    }
                                }
                            }

                            // Returns from the first successful pass. Only exceptions lead to a
                            // retry.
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

        /// <summary>
        /// DateTime.MinValue stands for "unknown". It covers a missing file, disconnection, failed
        /// connection and repeated exceptions alike.
        /// </summary>
        public DateTime GetFileModifiedTime(string RemoteFile)
        {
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

        /// <summary>
        /// Unlike RemoveFile, there is no special case for thumbnail files. Reports true when
        /// disconnected.
        /// </summary>
        public bool FileDelete(string RemoteFile)
        {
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

                            // The argument is converted to a server-relative path here. Passing an
                            // already relative name depends on how ConvertAbsolutePathToRelative
                            // treats it.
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

        /// <summary>
        /// Makes a single attempt with no retry. An exception reads as "not found", and a
        /// disconnected client reads as "found".
        /// </summary>
        public bool FileExists(string RemoteFile)
        {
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
                    // Reporting true while disconnected lets callers such as EnsureStillAtServer
                    // go on with their local-only path.
                    return true;
                }
            }
        }

        /// <summary>
        /// Checks to see if the client udpRemotingInterface is assigned, and if
        /// it is connected or not.  Connecting the udpRemotingInterface if necessary.
        /// </summary>
        private bool connectUDP()
        {
            try
            {
                // Server must be running before starting the client network connection.
                if (!IsConnected)
                {
                    return false;
                }

                // A stale UDP client is shut down before it is restarted, so Startup always begins
                // from a closed state. It binds to the remoting client's current server IP.
                if (!udpClient.Connected)
                {
                    udpClient.Shutdown();
                    // IPAddress.Parse throws if the server IP string is not a valid address. The
                    // catch below turns that into false.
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
            // The short-circuit order matters: connectUDP is only attempted when remoting is
            // already connected.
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
            // The out parameter is set to empty first, so callers see a defined value even on the
            // early-return and exception paths.
            result = string.Empty;

            trace("SMC call to External ConfigHelperParallelConfiguration",
                TracingLevel.Information, this);

            try
            {
                // This overload talks directly to the frame at frameIP rather than to the current
                // remote manager. A missing interface or address fails without throwing.
                if (frameIP == null || clientRemotingInterface == null)
                    return false;

                SystemMgr sysmgr = clientRemotingInterface.GetSystemMgrRef(frameIP);

                if (sysmgr == null)
                    return false;

                sysmgr.ConfigHelperParallelConfiguration(configuration, out result);

                // Returns true once the call comes back, whatever it reported through result.
                // Callers must inspect result for errors.
                return true;
            }
            catch
            {
                trace("Exception encountered in ClearFrameConfigs",
                    TracingLevel.Warning, this);

                return false;
            }
        }

        /// <summary>
        /// With Both, a connected remote returns straight away, so the local manager is not called.
        /// Local is used only when the remote side is disconnected, or when Local was requested.
        /// </summary>
        public virtual bool ConfigHelperParallelConfiguration(AccessType t, ParallelConfiguration configuration, out string result)
        {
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
            // The outputs start at -1 and null, so callers see these values whenever every attempt
            // fails.
            layerID = -1;
            outputID = -1;
            result = null;

            trace("SMC call to ConfigHelperConfigSourceMode.", TracingLevel.Information, this);

            // With Both, a remote exception is swallowed and falls through to the local manager. A
            // remote result returns at once.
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
            trace("SMC call to ConfigHelperExitConfigSource.", TracingLevel.Information, this);

            // With Both, the remote and local managers each leave config-source mode on their own.
            // A failure on one side does not stop the other.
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
            // -1 is returned when no side answers. With Both, a successful local read overwrites
            // the remote value, so the local output wins.
            int outputID = -1;

            trace("SMC call to GetConfigOutput.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        outputID = (int)remoteSystemMgr.ConfigOutput;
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
                    outputID = (int)localSystemMgr.ConfigOutput;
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
            trace("SMC call to ConfigHelperIsInConfigMode.", TracingLevel.Information, this);

            // With Both, the remote answer is returned when reachable. Otherwise the local manager
            // is asked, and false means "no answer" as well as "not in config mode".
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
            trace("SMC Call to 'CreateDemoHALFromConfiguration'.",
                TracingLevel.Information, this);

            // The local demo HAL is also built whenever the client is disconnected, even for
            // Remote-only requests, so there is always a HAL to work with.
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
            try
            {
                // Returns null for Both and on any exception, because only a single explicit
                // access type selects a manager.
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
            // Only Local or Remote selects a manager. Any other access type yields null.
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
            // The current cue is tracked only for the script being viewed. Every script-run event
            // is still forwarded to er.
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
            trace("SMC Call to 'ApplyRegister'.", TracingLevel.Information, this);

            // An empty layer list is refused before any call is made, because a register with no
            // target layers cannot be applied.
            if (layerIDs == null || layerIDs.Length == 0)
            {
                trace(
                    "Apply Register call's supplied layer ID list was null or empty",
                    TracingLevel.Warning,
                    this);

                return false;
            }

            // With Both, a connected remote returns its result at once and the local manager is
            // not called. A remote exception returns false without falling back to local.
            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        // The params array is copied into a List, which is the type the manager
                        // expects.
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

            // The local insert always runs, even for Remote-only requests. This keeps the local
            // list's indices in line with the remote one.
            localSystemMgr.InsertRegister(type, atIndex);
        }

        public void RegisterDataAutoMap(AccessType t, RegTypes type)
        {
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

            // With Both, the local auto-map runs even when the remote call threw, because the
            // remote exception is only traced.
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
            trace("SMC call to GetFrameConfigs",
                TracingLevel.Information, this);

            // With Both, a remote exception falls back to the local configs. Null comes back only
            // when neither side is selected.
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

                        // Configs are keyed by their own FrameID, so adding a config with an
                        // existing FrameID depends on how the manager handles that key.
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
            return RemoveRegisterIDAndData(t, type, false, registerIDs);
        }

        /// <summary>
        /// Returns false if either side fails. With Both, the local removal still runs after a
        /// remote failure.
        /// </summary>
        public bool RemoveRegisterIDAndData(AccessType t, 
            RegTypes type, bool removeLocalFileIfConnected, params int[] registerIDs)
        {
            List<string> toRemove = new List<string>();
            bool ok = true;

            trace("SMC Call to 'RemoveRegisterIDAndData'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        // Still file names are gathered before the remote removal, because the
                        // register entries that hold them are gone afterwards.
                        if (
                            removeLocalFileIfConnected && 
                            (type == RegTypes.Still)
                            )
                        {
                            SortedList list = GetRegisterList(AccessType.Remote, RegTypes.Still);
                            if (list != null)
                            {
                                foreach (int id in registerIDs)
                                {
                                    // IDs that are not in the remote list are skipped, so unknown
                                    // IDs add no file to delete.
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

                        // Cached image files are deleted only after the server confirms the
                        // removal. A failed removal therefore leaves the cache consistent with the
                        // registers that still exist.
                        if (!remoteSystemMgr.RemoveRegisterIDAndData(type, registerIDs))
                        {
                            TraceQueue.Trace(
                                "Failed to remove data from remote system manager",
                                TracingLevel.Warning, this);

                            ok = false;
                        }
                        else
                        {
                            foreach (string fileName in toRemove)
                            {
                                if (File.Exists(fileName))
                                {
                                    try
                                    {
                                        // A delete that fails is traced and the loop goes on, so
                                        // one locked file does not stop the others from being
                                        // removed.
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

        /// <summary>
        /// Takes an object argument so it can serve as a thread start callback. A non-string
        /// argument becomes null through the as cast.
        /// </summary>
        private void getServerFile(object fileName)
        {
            string loc = fileName as string;

            GetFile(loc, qftClient.ConvertAbsolutePathToRelative(loc));
        }

        private void localSystemMgr_FileChanged(object sender, FileChangedArgs e)
        {
            if (LocalFileChanged != null)
            {
                LocalFileChanged(sender, e);
            }
        }

        #endregion

        public HardwareType GetHardwareType(AccessType t) 
        {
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

            // Falls back to the local hardware type whenever the remote is not selected, not
            // connected, or throws. Even a Local request lands here.
            return localSystemMgr.HardwareType;
        }

        /// <summary>
        /// Gets the text from the LCD.
        /// </summary>
        public List<string> GetLCDDisplayText(IPAddress frameIP)
        {
            trace("SMC call to GetLCDDisplayText",
                TracingLevel.Information, this);

            try
            {
                // Queries the frame at frameIP directly. Null is returned on a missing address, a
                // missing interface, an unknown frame, or any exception.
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
    }
}
