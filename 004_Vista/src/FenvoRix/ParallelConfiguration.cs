/*
 * Holds a serializable system layout: frame configs, pixel spaces with their preview and stereo
 * links, output configs and routers. It works out the VI height from either an explicit value or
 * the largest frame area.
 */
using System;
using System.Collections.Generic;
using FenvoRix;
using Vista.Peripherals.Routers;

namespace FenvoRix
{
    [Serializable]
    public class ParallelConfiguration
    {
        public DataTypes DataTypesToClear;

        public SortedList<int, FrameConfig> FrameConfigs = new SortedList<int, FrameConfig>();
        public List<PixelSpace> PixelSpaces = new List<PixelSpace>();
        public SortedList<int, int> PreviewPixelSpaceLinks = new SortedList<int,int>();
        public SortedList<int, int> StereoPixelSpaceLinks = new SortedList<int,int>();
        public SortedList<int, OutputConfigBase> OutputConfigurations = new SortedList<int, OutputConfigBase>();
        public FieldRate VIFieldRate = FieldRate.NTSC;
        /// <summary>
        /// -1 means "not set": GetActualVIHeight then derives the height from the frame areas
        /// instead of returning this value.
        /// </summary>
        public int VIHeight = -1;
        public List<RouterData> Routers = new List<RouterData>();

        public ParallelConfiguration()
        {
        }

        public string Serialize()
        {
            return string.Empty; // not implemented
        }

        public bool DeSerialize(string data)
        {
            return false; // not implemented
        }

        public int GetActualVIHeight(HardwareType halType)
        {
            if (VIHeight != -1)
                return VIHeight;

            // Width and height are each taken as the maximum over all frames, so they may come
            // from different frames. For example, 1920x1080 and 2560x720 give 2560x1080. With no
            // frames the size passed on is 0x0.
            int theHeight = 0;
            int theWidth = 0;
            if (FrameConfigs != null)
                foreach (FrameConfig fc in FrameConfigs.Values)
                {
                    if (fc.FrameAOR.Height > theHeight)
                        theHeight = fc.FrameAOR.Height;
                    if (fc.FrameAOR.Width > theWidth)
                        theWidth = fc.FrameAOR.Width;
                }
            return VICalculations.GetActualVIHeight(halType, VIFieldRate, new System.Drawing.Size(theWidth, theHeight));
        }
    }
}
