namespace Vista.SystemManager.Net {
    using System;
    using System.Net;
    using System.IO;
    using System.Runtime.Remoting;
    using System.Security.Cryptography;
    using System.Collections;
    using System.Collections.Generic;

    using FenvoRix;
    using Vista.Diagnostics;
    using Vista.Licensing;
    using Vista.QFT;

using Vista.SystemManager;

    public partial class SystemMgrClient {
        /**
         * PixelSpace Commands
         */
        # region Public Pixel Space Commands
        public PixelSpaceSortedList GetPixelSpaces(AccessType t) {
            trace("SMC Call to 'GetPixelSpaces'.", TracingLevel.Information, this);
            // Reads prefer the remote manager only for Remote; Both reads local here. A remote
            // exception is traced and the local list is returned instead.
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
            trace("SMC Call to 'AddPixelSpace'.", TracingLevel.Information, this);
            if (ps == null) {
                trace("SMC Call to 'AddPixelSpace' with NO PixelSpace!.", TracingLevel.Information, this);
                return;
            }

            // The same routing rule is used across this file: a local write happens for Local, for
            // Both, or for any type when the remote link is down, so a Remote write while
            // disconnected still lands locally instead of being lost.
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.AddPixelSpace(id, ps);

            // The remote write runs only when connected, and a remote failure is traced and
            // swallowed, so the caller cannot tell whether the remote manager got the change.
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
            trace("SMC Call to 'IsPixelSpaceAPreview'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote) && (this.IsConnected)) {
                try {
                    // Calls back into this class with Remote, so the preview list itself may
                    // already have fallen back to local.
                    PreviewPixelSpaceSortedList pPS = GetPreviewPixelSpaces(t);
                    // The null check in the loop condition makes a missing preview list count as
                    // "not a preview" instead of throwing.
                    for (Int32 i = 0; pPS != null && i < pPS.Count; ++i) {
                        if (psID == pPS[i]) { return true; }
                    }

                    // A successful remote lookup returns here; only a remote exception falls
                    // through to the local check below.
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
            trace("SMC Call to 'GetPreviePixelSpaceID'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote) && (this.IsConnected)) {
                try {
                    // The cast unboxes whatever the list holds under ID; an absent key or a
                    // non-Int32 value throws, which sends a remote failure to the local lookup
                    // below.
                    return (Int32)this.remoteSystemMgr.PreviewPixelSpaces[ID];
                } catch {
                    trace("SMC Exception 'GetPreviewPixelSpaceID' to Remote System Mgr", TracingLevel.Error, this);
                }
            }

            // The local lookup has no try, so a missing ID or failed unbox throws to the caller.
            return (Int32)this.localSystemMgr.PreviewPixelSpaces[ID];
        }

        public void PreviewPixelSpacesClear(AccessType t) {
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
            trace("SMC Call to 'PixelSpacesAdd'.", TracingLevel.Information, this);
            // A null pixel space is dropped without a trace, unlike AddPixelSpace, which logs the
            // same case.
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
            trace("SMC Call to 'PixelSpaceCount'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote) && (this.IsConnected)) {
                try {
                    // getSortedListCount is applied to the remote list inside the try, so a remote
                    // failure falls back to the local count.
                    return getSortedListCount(this.remoteSystemMgr.PixelSpaces);
                } catch {
                    trace("SMC Exception 'PixelSpaceCount' to Remote System Mgr", TracingLevel.Error, this);
                }
            }

            return getSortedListCount(this.localSystemMgr.PixelSpaces);
        }

        public Object GetPixelSpaceByIndex(AccessType t, Int32 index) {
            trace("SMC Call to 'GetPixelSpaceByIndex'.", TracingLevel.Information, this);
            // Unlike the other reads in this region, Both also reads from the remote manager here
            // when connected.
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
            trace("SMC Call to\t'LoadNextBackgrounImage'", TracingLevel.Information, this);
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.LoadBackgroundImage(MixerBus.Preview, pixelSpaceID, fileName);

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (this.IsConnected) {
                    try {
                        // EnsureStillAtServer may rewrite fileName through ref, so the remote
                        // manager can be given a different path than the local one; when it
                        // returns false the remote load is skipped without a trace.
                        if (EnsureStillAtServer(ref fileName))
                            this.remoteSystemMgr.LoadBackgroundImage(MixerBus.Preview, pixelSpaceID, fileName);
                    } catch {
                        trace("SMC Exception 'LoadNextBackgrounImage' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        public void LoadBackgroundImage(AccessType t, Int32 pixelSpaceID, string fileName) {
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
            trace("SMC Call to 'TransitionBackground'.", TracingLevel.Information, this);
            // The local transition is wrapped in try, unlike most local calls here, so a local
            // failure is traced and the remote transition is still attempted.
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
            IPAddress ipTo = null;
            // Only a literal IP address is accepted; a host name fails parsing and null is
            // returned without any network traffic.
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
                // Shutdown runs on every path after construction, including the early return when
                // Startup fails.
                if (clientUdp != null) {
                    clientUdp.Shutdown();
                    clientUdp = null;
                }
            }
        }

        public SpyderLicensedOptions GetLicense(string serverIP) {
            trace("SystemMgrClient call to GetLicense at " + serverIP, TracingLevel.Information);

            IPAddress ipTo = null;
            // A null or empty IP is rejected before TryParse; null is returned for every failure
            // in this method, never an exception.
            if (string.IsNullOrEmpty(serverIP) || !IPAddress.TryParse(serverIP, out ipTo)) {
                trace("Failed to parse supplied server IP", TracingLevel.Warning);
                return null;
            }

            QFTClient qftClient = null;
            // The temp file is created before the try, so the finally block can always delete it;
            // if GetTempFileName throws, nothing is left to clean up.
            string temporaryD = Path.GetTempFileName();
            try {
                qftClient = new QFTClient();
                if (!qftClient.Startup(ipTo)) {
                    trace("Failed to connect to server over QFT.", TracingLevel.Warning, this);
                    return null;
                }




                string licensePath = Path.Combine(LicensedOptions.LicensePath, LicensedOptions.LicenseFile);
                // The remote frame is asked for the license by a path relative to its own root,
                // built from the locally known license path and file name.
                licensePath = qftClient.ConvertAbsolutePathToRelative(licensePath);


                if (!qftClient.ReceiveFile(licensePath, temporaryD)) {

                    trace("Failed to download file from remote frame.", TracingLevel.Warning, this);
                    return null;
                }

                SpyderLicensedOptions spyderLicense = new SpyderLicensedOptions();
                // A file that downloads but fails to load is treated like a missing file: null is
                // returned and the temp copy is still deleted.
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

                // Deletes the downloaded temp copy on every path, so no license data is left in
                // the temp folder after the call.
                if (File.Exists(temporaryD)) {
                    File.Delete(temporaryD);
                }
            }
        }

        public Vista.Licensing.SpyderLicensedOptions GetLicense(AccessType t) {
            trace("SystemMgrClient call to GetLicense", TracingLevel.Information);
            // query remote license if asked for.
            if (t == AccessType.Remote || t == AccessType.Both) {
                try {
                    // When Remote is requested but not connected, nothing is thrown and control
                    // falls to the local check, which returns null for Remote alone.
                    if (IsConnected) {
                        return new SpyderLicensedOptions(this.remoteSystemMgr.License);
                    }

                } catch (Exception e) {
                    trace("Exception getting license from remote: " + e.Message, TracingLevel.Error);
                    // A remote exception returns null at once, even for Both, so the local license
                    // is not tried in that case.
                    return null;
                }
            }

            // if asked for local, or both, or failed to get remote then return local.
            if (t == AccessType.Local || t == AccessType.Both) {
                // A new SpyderLicensedOptions is built around the manager's License, so the caller
                // gets its own object rather than the manager's.
                return new SpyderLicensedOptions(this.localSystemMgr.License);
            }

            // we failed to get any valid license data.
            return null;
        }
        #endregion Public License Functions

        #region Public Register Methods
        public void SetRegister(AccessType t, RegTypes type, Int32 registerID, Register register, RegisterSetOptions option) {
            trace("SMC call to SetRegister", TracingLevel.Information, this);
            // Register writes go to exactly one side: Remote and Both reach only the remote
            // manager, and only Local reaches the local one. While disconnected, Remote and Both
            // do nothing.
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
                    // Returns null for Remote or Both while disconnected, so callers cannot tell a
                    // missing link from a failed remote read.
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

            // Null means the read failed or there was no connection; an empty list means the
            // manager holds no registers of this type.
            return registers;
        }

        public void RelocateRegister(AccessType t, RegTypes type, Int32 registerID, Int32 newRegisterID, RegisterSetOptions option) {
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
        public SortedList GetDevices(AccessType t) {
            trace("SMC call to GetDevices", TracingLevel.Information, this);
            SortedList devices;
            // Follows the same one-side rule as the register reads: Remote and Both read only the
            // remote list and return null when disconnected.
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

            return devices;
        }

        public void SetDevice(AccessType t, Int32 id, ControlDevice device) {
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
            // Both is caught by this first branch, so the button action is sent only to the local
            // manager and the else branch runs only for Remote.
            if ((t == AccessType.Local) || (t == AccessType.Both)) {
                // The local call is not wrapped in try, so a local failure throws to the caller.
                this.localSystemMgr.FrontPanelButtonAction(portID, buttonIndex, pressed);
            } else if ((t == AccessType.Remote) || (t == AccessType.Both)) {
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
            // -1 is passed to SetScriptView as the reset value after every restart attempt,
            // successful or not.
            SetScriptView(-1);
        }

        /// <summary>
        /// Re-initialized the system manager in-place.
        /// </summary>
        public Boolean RestartSystemMgr(AccessType t) {
            trace("SMC Call to 'RestartSystemMgr'.", TracingLevel.Information, this);
            // Both returns from inside this local block on success or failure, so for Local, Both,
            // or any call while disconnected the remote block below is not reached and the result
            // reflects the local restart alone.
            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected)) {
                try {

                    // Shutdown, Post and AppInit run in this order to tear down, self-test and
                    // rebuild the manager in place; if any step throws, the later steps are
                    // skipped and false is returned.
                    this.localSystemMgr.Shutdown(false);
                    this.localSystemMgr.Post(true);
                    this.localSystemMgr.AppInit();

                    return true;
                } catch (Exception e) {
                    trace("Exception in local call to RestartSystemMgr: " + e.Message, TracingLevel.Error, this);
                    return false;
                } finally {
                    // Runs whether the restart succeeded or threw, so the script view is reset to
                    // -1 even after a partial restart.
                    resetSystemMgrState();
                }
            }

            if ((t == AccessType.Remote) || (t == AccessType.Both)) {
                if (IsConnected) {
                    try {

                        this.remoteSystemMgr.Shutdown(false);
                        this.remoteSystemMgr.Post(true);
                        this.remoteSystemMgr.AppInit();

                        return true;
                    } catch (Exception e) {
                        trace("Exception in RestartSystemMgr: " + e.Message, TracingLevel.Warning, this);
                        return false;
                    } finally {
                        // The script view is reset here as well, so a remote restart leaves the
                        // same client state as a local one.
                        resetSystemMgrState();
                    }
                }
            }

            // Reached only for Remote while connected but with no restart path taken, or for an
            // AccessType other than Local, Remote or Both.
            return false;
        }

        public virtual void ClearAll(AccessType t) {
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
            trace("SMC call to 'ApplyBitmapBorder'", TracingLevel.Information, this);
            // This method does not fall back to local when disconnected; Remote while disconnected
            // does nothing.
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
            trace("SMC Call to 'ApplyKeyFrame' (LiveUpdateMode)", TracingLevel.Information, this);
            // The local apply has no try, so a local exception throws before the remote call is
            // attempted.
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
                    // Only this overload traces a missing connection, as an error, because a
                    // live-update change was meant for the remote wall.
                    trace("SMC 'ApplyKeyFrame' (LiveUpdateMode) -- NOT CONNECTED", TracingLevel.Error, this);
                }
            }
        }

        public void ApplyKeyFrame(AccessType t, MixerBus bus, Int32 layerID, KeyFrame kf) {
            trace("SMC Call to 'ApplyKeyFrame'", TracingLevel.Information, this);

            // A null key frame is dropped for both sides before any routing, with no trace.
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
    }
}
