using System;
using System.IO;
using System.Collections.Generic;
using Vista.Diagnostics;
using FenvoRix;
using Common = FenvoRix;

namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        /// <summary>
        /// Returns the remote time for Remote or Both when reachable. In every other case,
        /// including a remote exception, it returns the local manager's time.
        /// </summary>
        public Common.TimeCode GetSystemTime(AccessType t)
        {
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

        /// <summary>
        /// Reads follow one rule: the remote manager is preferred for Remote or Both, and the local
        /// result is the fallback when the remote is disconnected or throws.
        /// </summary>
        public virtual InputConfigSortedList GetInputConfigs(AccessType t)
        {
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
            trace("SMC Call to 'GetInputConfig'.", TracingLevel.Information, this);

            // Remote lookup for Remote or Both when reachable, with the local lookup as the
            // fallback. Local exceptions are not caught.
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
            trace("SMC Call to 'GetInputConfigFromLayer'.", TracingLevel.Information, this);

            // Same fallback rule as GetInputConfig, keyed by bus and layer.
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
            trace("SMC Call to 'SetInputConfigNamesFromSourceNames'.", TracingLevel.Information, this);

            // The local manager is updated when Local or Both is requested, and also whenever the
            // remote is disconnected, so a Remote request still takes effect somewhere offline.
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
            {
                localSystemMgr.SetInputConfigNamesFromSourceNames();
            }

            // The remote update is best effort: exceptions are traced and swallowed, so the caller
            // gets no signal that the two managers now differ.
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
            trace("SMC Call to 'ApplyInputConmfig'.", TracingLevel.Information, this);

            // The local update runs first and always completes before the remote call, so a remote
            // failure never undoes it.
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
            trace("SMC Call to 'AutoRaster'.", TracingLevel.Information, this);

            // The remote is updated before the local manager here. Unlike the methods that fall
            // back when disconnected, a disconnected Remote request changes neither side.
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
            trace("SMC Call to 'AutoSync'.", TracingLevel.Information, this);
            if (t == AccessType.Local || !IsConnected)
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

        /// <summary>
        /// The factory formats always come from the local manager, whatever AccessType is passed.
        /// </summary>
        public VideoFormatSortedList GetFactoryFormats(AccessType t)
        {
            trace("SMC Call to 'GetFactoryFormates'.", TracingLevel.Information, this);
            return localSystemMgr.FactoryFormats;
        }

        public virtual void AddInputConfig(AccessType t, Common.InputConfig ic)
        {
            trace("SMC Call to 'AddInputConfig'.", TracingLevel.Information, this);

            // The remote add is attempted first. Its failure does not stop the local add for Both,
            // and a disconnected Remote request adds nothing.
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
            trace("SMC call to 'RemoveInputConfig'.", TracingLevel.Information, this);

            // The local removal always happens before the remote one. A disconnected Remote
            // request removes nothing.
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
            trace("SMC Call to 'SaveInputAsConfig'.", TracingLevel.Information, this);

            // Saving follows the write rule: local first, including when disconnected, and then a
            // best-effort remote save.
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

        /// <summary>
        /// Like GetFactoryFormats, this ignores the AccessType and always reads locally.
        /// </summary>
        public OutputConfigFactorySortedList GetFactoryOutputFormats(AccessType t)
        {
            return localSystemMgr.FactoryOutputFormats;
        }

        public OutputConfigSortedList GetUserOutputConfigs(AccessType t)
        {
            trace("SMC Call 'GetUserOutputConfigs'", TracingLevel.Information, this);
            // This is logged twice when the remote is used: once on entry and once before the
            // remote read.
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
            trace("SMC Call to 'SaveOutputAsConfig'.", TracingLevel.Information, this);

            // Same ordering as SaveInputAsConfig: the local save always precedes the remote one.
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
            trace("SMC Call to 'ApplyOutputConfig'.", TracingLevel.Information, this);

            // A null config is ignored on both managers before any remote traffic takes place.
            if (oc == null)
            {
                trace("SMC Call to 'ApplyOutputConfig' -- oc is NULL.", TracingLevel.Information, this);
                return;
            }

            // The remote manager is applied first. The local manager then applies for Local, Both,
            // or any disconnected state.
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
            trace("SMC Call to 'AddOutputConfigs'.", TracingLevel.Information, this);

            // The local add happens first, and also on a disconnected Remote request.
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
                // With Remote or Both, a disconnected or failing remote yields null here, not the
                // local config. Only an AccessType outside Remote and Both reaches the local
                // lookup.
                return null;
            }

            // The local lookup is also guarded, so this method never throws from either manager
            // and signals every failure with null.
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
            trace("SMC Call to 'OutputIsFrameLocked'.", TracingLevel.Information, this);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                if (IsConnected)
                {
                    try
                    {
                        // With Both, a successful remote answer wins and the local manager is not
                        // asked. The local check runs only if the remote is disconnected or
                        // throws.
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

            // False is returned both for "not locked" and for any failure or unmatched AccessType,
            // so callers cannot tell the two apart.
            return false;
        }

        public OutputConfigBase GetOutputConfigFromOutput(AccessType t, int outputNum)
        {
            trace("SMC Call to 'GetOutputConfigFromOutput'.", TracingLevel.Information, this);

            // Remote is preferred when reachable. The local lookup is not wrapped, so its
            // exceptions reach the caller.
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
            trace("SMC Call to 'GetViFieldRate'.", TracingLevel.Information, this);
            // Remote field rate for Remote or Both when reachable, and local otherwise.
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
            trace("SMC Call to 'LoadFactoryOutputConfig'.", TracingLevel.Information, this);

            // The factory config is loaded locally first, including when disconnected, and then on
            // the remote.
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
            trace("SMC Call to 'GetOutputCount'.", TracingLevel.Information, this);

            // Only Remote consults the remote manager. Both, like Local, returns the local count.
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

        /// <summary>
        /// A still is loaded locally for Local, Both, or any disconnected state. Remote loading
        /// depends on the server-side copy below.
        /// </summary>
        public void LoadStillOnOutput(AccessType t, int outputID, string fileName)
        {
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
                        // The still is only sent to the remote manager when EnsureStillAtServer
                        // returns true. The call takes fileName by ref, so it may replace the
                        // caller's path before the rebase below.
                        if (EnsureStillAtServer(ref fileName))
                        {
                            // The remote manager receives only the file name rebased under
                            // ImageFolder, never the client's directory. For example, a path whose
                            // file name is "logo.png" becomes that name combined with ImageFolder.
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
            trace("SMC Call to 'ClearStillOnOutput'.", TracingLevel.Information, this);

            // The still is cleared locally on Local, Both, or when disconnected. Remote failures
            // are only traced.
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

        public void CaptureOutputToImage(AccessType t, int outputID, string fileName)
        {
            trace("SMC Call to 'CaptureOutputToImage'.", TracingLevel.Information, this);

            // The same fileName is passed to both managers unchanged. Unlike loading a still, no
            // path rebasing happens here.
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
                    }
                }
            }
        }

        public void SetOpMonOverlay(AccessType t, bool enable)
        {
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
            else if (t == AccessType.Local || t == AccessType.Both)
            {
                localSystemMgr.OpMonOverlay = enable;
            }
        }

        public bool GetOpMonOverlay(AccessType t)
        {
            trace("SMC Call to 'GetOpMonOverlay'.", TracingLevel.Information, this);

            // Remote or Both reads the remote flag when reachable, and otherwise falls back to the
            // local flag.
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
            trace("SMC Call to 'SetConfigurationOutput'.", TracingLevel.Information, this);

            // The configuration output is set locally first, including on a disconnected Remote
            // request, and then pushed to the remote manager.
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
            trace("SMC Call to 'GetConfigurationOutput'.", TracingLevel.Information, this);

            // Remote is preferred for Remote or Both. The local value is used when the remote is
            // disconnected or throws.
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
                        // Same staging rule as LoadStillOnOutput: the remote load happens only
                        // after EnsureStillAtServer succeeds, using the ImageFolder path.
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
            trace("SMC Call to 'ClearStillOnDX4Output'.", TracingLevel.Information, this);

            // Clears the local channel on Local, Both, or when disconnected. The remote clear is
            // best effort.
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
            trace("SMC Call to 'ReadEdidOnOutput'.", TracingLevel.Information, this);

            // With Both, this returns the local EDID and the remote branch below is never reached.
            // The remote read happens only for Remote.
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
            // Null covers a disconnected remote and a remote exception alike.
            return null;
        }

        public void WriteEdidOnOutput(AccessType t, int outputID, Common.EdidData edid)
        {
            trace("SMC Call to 'WriteEdidOnOutput'.", TracingLevel.Information, this);

            // EDID writes to the local manager do not fall back when disconnected. A disconnected
            // Remote request writes nothing.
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
            trace("SMC Call to 'ReadEdidOnDX4Output'.", TracingLevel.Information, this);

            // Same rule as ReadEdidOnOutput: Both reads the local DX4 channel only, and the remote
            // is consulted only for Remote.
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
            trace("SMC Call to 'WriteEdidOnDX4Output'.", TracingLevel.Information, this);

            // The local DX4 write happens only for Local or Both. The remote write is best effort.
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
            trace("SMC Call to 'WriteEdidOnCricketInput'.", TracingLevel.Information, this);

            // As with the output EDID writes, a disconnected Remote request leaves the input
            // untouched.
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
            trace("SMC Call to 'ReadEdidOnCricketInput'.", TracingLevel.Information, this);

            // Both reads the local input only. Remote returns null when disconnected or when the
            // call throws.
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
            trace("SMC Call to 'CancelTrigger'.", TracingLevel.Information, this);

            // The local trigger is cancelled on Local, Both, or when disconnected, so a Remote
            // cancel still stops the local trigger offline.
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
            trace("SMC Call to 'BuildSlaveLayers'.", TracingLevel.Information, this);


            // Whenever the local branch is taken, its result is returned directly. As a result,
            // Both, or any disconnected state, never reaches the remote manager.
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
                        // A remote exception is reported as false. Messages the remote may have
                        // added to errorMessages before failing stay in the list.
                        return false;
                    }
                }
            }

            return false;
        }

        public virtual ScriptSortedList GetScripts(AccessType t)
        {
            trace("SMC Call to 'GetScripts'.", TracingLevel.Information, this);

            // As in BuildSlaveLayers, Both and disconnected states return the local scripts. The
            // remote is queried only for Remote while connected.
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

            // Null is returned only when the remote call throws.
            return null;
        }

		public void RunViewScript(AccessType t)
		{
			// The cue after the last one run is used, clamped to at least 1. For example, viewCue
			// of 4 runs cue 5, and a viewCue of -3 runs cue 1 rather than a negative cue.
			int cue = viewCue + 1;
			if (cue < 1)
				cue = 1;

			this.RunScript(t, viewScriptID, cue);
		}

		public void RunViewScript(AccessType t, int cue)
		{
			// Triggers are enabled by default for this overload.
			RunViewScript(t, cue, true);
		}

        public void RunViewScript(AccessType t, int cue, bool enableTriggers)
        {
            // A negative cue is dropped here without running anything. Zero is allowed through to
            // RunScript unchanged.
            if (cue < 0)
                return;
            this.RunScript(t, viewScriptID, cue, enableTriggers);
		}
    }
}
