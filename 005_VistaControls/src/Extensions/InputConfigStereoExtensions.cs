using FenvoRix;
using Vista.Controls.PropertyPanels.CommonControls;

namespace Vista.Extensions
{
    /// <summary>
    /// The stereo mode an input config's InputStereoMode shows as in the stereo mode lists.
    /// </summary>
    public static class InputConfigStereoExtensions
    {
        public static StereoMode GetStereoMode(this InputConfig config)
        {
            switch (config.StereoMode)
            {
                case InputStereoMode.ActiveLeft:
                case InputStereoMode.ActiveRight:
                case InputStereoMode.FrameSequential:
                    return StereoMode.Active;
                case InputStereoMode.PassiveLeft:
                case InputStereoMode.PassiveRight:
                    return StereoMode.Passive;
                case InputStereoMode.Interleaved:
                    return StereoMode.Interleaved;
                case InputStereoMode.SideBySide:
                    return StereoMode.SideBySide;
                case InputStereoMode.TopBottom:
                    return StereoMode.TopBottom;
                default:
                    return StereoMode.Off;
            }
        }
    }
}
