/*
 * Each of the four methods traces the call and then, for Remote or Both, forwards it to
 * remoteSystemMgr, but only while connected. It then runs the same call on localSystemMgr for
 * Local or Both. The remote call always comes first, and its failure never stops the local one.
 * Any AccessType value other than these three does nothing after the trace.
 */
using FenvoRix;
using Vista.Diagnostics;

namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        public void IdentifyOutput(AccessType t, int outputID)
        {
            trace("SMC Call to 'IdentifyOutput'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                // When not connected, the remote step is skipped with no error trace, and the
                // caller learns nothing of it.
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.IdentifyOutput(outputID);
                    }
                    catch
                    {
                        // The bare catch discards the exception itself; only the method name
                        // reaches the trace.
                        trace("SMC Exception in 'IdentifyOutput' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            // This local call lies outside the try, so its exceptions reach the caller. It still
            // runs when the remote call threw.
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.IdentifyOutput(outputID);
        }

        public void IdentifyAllOutputs(AccessType t)
        {
            trace("SMC Call to 'IdentifyAllOutputs'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.IdentifyAllOutputs();
                    }
                    catch
                    {
                        trace("SMC Exception in 'IdentifyAllOutputs' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.IdentifyAllOutputs();
        }

        public void IdentifyLayer(AccessType t, MixerBus bus, int layerID)
        {
            trace("SMC Call to 'IdentifyLayer'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        // The bus and layer ID are passed unchanged to both managers; nothing here
                        // checks them.
                        remoteSystemMgr.IdentifyLayer(bus, layerID);
                    }
                    catch
                    {
                        trace("SMC Exception in 'IdentifyLayer' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.IdentifyLayer(bus, layerID);
        }

        public void IdentifyAllLayers(AccessType t)
        {
            trace("SMC Call to 'IdentifyAllLayers'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.IdentifyAllLayers();
                    }
                    catch
                    {
                        trace("SMC Exception in 'IdentifyAllLayers' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            // This follows the same pattern: with Both, the local layers are identified even when
            // the remote call was skipped or failed.
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.IdentifyAllLayers();
        }
    }
}
