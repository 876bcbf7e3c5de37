using System;

namespace Vista.Controller.Modules
{
    /// <summary>
    /// What a panel layout keeps of one segment: its port, its role and the two pages shown.
    /// </summary>
    [Serializable]
    public class SegmentConfig
    {
        public int PortID;
        public SubControllerTypes Type;
        public int ConfigB;
        public int ConfigC;

        public SegmentConfig()
        {
        }

        public SegmentConfig(Segment segment)
        {
            PortID = segment.PortID;
            Type = (SubControllerTypes)segment.ConfigA;
            ConfigB = segment.ConfigB;
            ConfigC = segment.ConfigC;
        }
    }
}
