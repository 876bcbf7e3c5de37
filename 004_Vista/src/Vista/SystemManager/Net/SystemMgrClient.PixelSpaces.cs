using FenvoRix;
using Vista.Diagnostics;

namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        /// <summary>
        /// Stores the pixel space under its ID, replacing the one there; layers on it take its new
        /// values. The routing is AddPixelSpace's.
        /// </summary>
        public void SetPixelSpace(AccessType t, PixelSpace ps)
        {
            trace("SMC Call to 'SetPixelSpace'.", TracingLevel.Information, this);
            if (ps == null)
                return;

            if ((t == AccessType.Local) || (t == AccessType.Both) || (!IsConnected))
                this.localSystemMgr.SetPixelSpace(ps);

            if ((t == AccessType.Remote) || (t == AccessType.Both))
            {
                if (this.IsConnected)
                {
                    try
                    {
                        this.remoteSystemMgr.SetPixelSpace(ps);
                    }
                    catch
                    {
                        trace("SMC Exception 'SetPixelSpace' to Remote System Mgr", TracingLevel.Error, this);
                    }
                }
            }
        }

        /// <summary>
        /// The system's stereo mode: Stereo once any pixel space of t's drawing data has a stereo
        /// partner, else Off.
        /// </summary>
        public PixelSpaceStereoMode GetStereoMode(AccessType t)
        {
            DrawingData data = GetDrawingData(t);
            return (data != null && data.StereoPixelSpaceIDs.Count > 0) ? PixelSpaceStereoMode.Stereo : PixelSpaceStereoMode.Off;
        }
    }
}
