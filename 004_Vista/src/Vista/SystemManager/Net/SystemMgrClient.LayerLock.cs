/*
 * Sends a layer's lock state to the system managers the access type names. The remote call goes
 * first and only while connected; its exception is traced and swallowed, so the local call for
 * Both still runs.
 */
using FenvoRix;
using Vista.Diagnostics;

namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        public void SetLayerLock(AccessType t, int layerID, bool locked)
        {
            trace("SMC Call to 'SetLayerLock'.", TracingLevel.Information, this);
            if (t == AccessType.Both || t == AccessType.Remote)
            {
                if (IsConnected)
                {
                    try
                    {
                        remoteSystemMgr.SetLayerLock(layerID, locked);
                    }
                    catch
                    {
                        trace("SMC Exception in 'SetLayerLock' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
            // With Remote while disconnected nothing is changed: the local manager is not used as
            // a fallback here.
            if (t == AccessType.Both || t == AccessType.Local)
                localSystemMgr.SetLayerLock(layerID, locked);
        }
    }
}
