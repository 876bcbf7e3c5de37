/*
 * Groups frames, outputs, layers and pixel spaces by renewal group. Each dictionary maps a
 * resource ID to the master frame ID of the group it renews with. Update fills the maps either
 * from drawing data or from the live system manager; both paths clear every map first, so a null
 * source leaves the map empty. After filling, RenewalGroupCount and GetMasterFrameID turn 0-based
 * group indexes into master frame IDs. GetCountInRenewalGroupByType then counts how many resources
 * of one kind share that master frame ID.
 */
using System.Collections.Generic;
using Vista.SystemManager;

namespace FenvoRix
{
    public class RenewalGroupMap
    {
        public Dictionary<int, int> Frames     = new Dictionary<int, int>();
        public Dictionary<int, int> Outputs    = new Dictionary<int, int>();
        public Dictionary<int, int> DX4Outputs = new Dictionary<int, int>();
        public Dictionary<int, int> OpMonOutputs = new Dictionary<int, int>();
        /// <summary>
        /// Only layers with ID 2 or above are recorded, so layers 0 and 1 never appear here.
        /// </summary>
        public Dictionary<int, int> Layers     = new Dictionary<int, int>();
        public Dictionary<int, int> PgmPixelSpaces = new Dictionary<int, int>();
        public Dictionary<int, int> PvwPixelSpaces = new Dictionary<int, int>();

        public RenewalGroupMap() { }
        public RenewalGroupMap(SystemMgr sys)    { Update(sys); }
        public RenewalGroupMap(DrawingData data) { Update(data); }

        private void clearAll()
        {
            Frames.Clear();
            Outputs.Clear();
            DX4Outputs.Clear();
            OpMonOutputs.Clear();
            Layers.Clear();
            PgmPixelSpaces.Clear();
            PvwPixelSpaces.Clear();
        }

        public void Update(DrawingData data)
        {
            clearAll();
            if (data == null)
                return;
            // Dictionary.Add throws on a repeated key, so every ID must occur once per source.
            foreach (int id in data.Frames.Keys)
                Frames.Add(id, data.Frames[id].RenewMasterFrameID);
            foreach (DrawingOutput o in data.Outputs)
            {
                // Universal and X20 outputs are split by mode into OpMon and ordinary outputs, and
                // DX4 outputs go to their own map. Any other output type is left out of every map.
                if (o.OutputType == OutputModuleType.SpyderUniversal ||
                    o.OutputType == OutputModuleType.X20)
                {
                    if (o.OutputMode == OutputMode.OpMon)
                        OpMonOutputs.Add(o.ID, o.RenewalMasterFrameID);
                    else
                        Outputs.Add(o.ID, o.RenewalMasterFrameID);
                }
                else if (o.OutputType == OutputModuleType.SpyderDX4)
                    DX4Outputs.Add(o.ID, o.RenewalMasterFrameID);
            }
            foreach (DrawingKeyFrame k in data.DrawingKeyFrames.Values)
                if (k.LayerID >= 2)
                    Layers.Add(k.LayerID, k.RenewMasterFrameID);
            foreach (PixelSpace p in data.PixelSpaces.Values)
            {
                // A pixel space counts as program only when its scale is exactly 1.0; any other
                // scale, larger or smaller, is treated as preview.
                if (p.Scale == 1.0f)
                    PgmPixelSpaces.Add(p.ID, p.RenewMasterFrameID);
                else
                    PvwPixelSpaces.Add(p.ID, p.RenewMasterFrameID);
            }
        }

        public void Update(SystemMgr sys)
        {
            clearAll();
            if (sys == null)
                return;
            foreach (FrameConfig f in sys.FrameConfigs.Values)
                Frames.Add(f.FrameID, f.RenewMasterFrameID);
            // This mirrors the drawing-data path, but classifies outputs by runtime type (spider
            // or DX4) and reads the group from each output's frame config. Background layers are
            // also excluded.
            foreach (OutputBase o in sys.HAL.Outputs)
                if (o is OutputBaseSpider)
                {
                    if ((o as OutputBaseSpider).Config.Mode == OutputMode.OpMon)
                        OpMonOutputs.Add(o.ID, o.FrameConfig.RenewMasterFrameID);
                    else
                        Outputs.Add(o.ID, o.FrameConfig.RenewMasterFrameID);
                }
                else if (o is OutputBaseDX4)
                    DX4Outputs.Add(o.ID, o.FrameConfig.RenewMasterFrameID);
            foreach (LayerBase l in sys.HAL.Layers)
                if ((!l.IsBackground) && (l.LayerID >= 2))
                    Layers.Add(l.LayerID, l.FrameConfig.RenewMasterFrameID);
            foreach (PixelSpace p in sys.PixelSpaces)
            {
                if (p.Scale == 1.0f)
                    PgmPixelSpaces.Add(p.ID, p.RenewMasterFrameID);
                else
                    PvwPixelSpaces.Add(p.ID, p.RenewMasterFrameID);
            }
        }

        /// <summary>
        /// Returns the number of unique renewal groups
        /// </summary>
        public int RenewalGroupCount()
        {
            // This reads Frames by key i for i from 0 to Count - 1 and counts distinct master IDs.
            // For example, {0:0, 1:0, 2:2, 3:2} gives 2.
            List<int> uniqueGroups = new List<int>();
            for (int i = 0; i < Frames.Count; i++)
            {
                if (!uniqueGroups.Contains(Frames[i]))
                    uniqueGroups.Add(Frames[i]);
            }
            return uniqueGroups.Count;
        }

        /// <summary>
        /// Returns the master frame ID for the specified 0-based renewal group index
        /// </summary>
        public int GetMasterFrameID(int renewalGroupIndex)
        {
            // groupCount advances once per distinct group, in order of first appearance, so the
            // first group is index 0, as the callers count from 0 to RenewalGroupCount() - 1.
            int groupCount = -1;
            List<int> previousGroups = new List<int>();

            for (int i = 0, iEnd = Frames.Count; i < iEnd; i++)
            {
                // Trace for {0:0, 1:0, 2:2, 3:2} with index 1: i=0 makes groupCount 0, i=1 repeats
                // group 0, and i=2 sees group 2, makes groupCount 1 and returns 2.
                int currentGroup = Frames[i];
                if (!previousGroups.Contains(currentGroup))
                {
                    previousGroups.Add(currentGroup);
                    groupCount++;
                }
                if (groupCount == renewalGroupIndex)
                    return currentGroup;
            }

            // -1 means no match, including an empty map or a negative index.
            return -1;
        }

        /// <summary>
        /// renewalGroup is a master frame ID, such as one returned by GetMasterFrameID, not a group
        /// index. The result counts entries of the chosen map whose value equals it. An unmatched
        /// type leaves list null and returns 0.
        /// </summary>
        public int GetCountInRenewalGroupByType(int renewalGroup, RenewalGroupResourceType type)
        {
            int count = 0;
            Dictionary<int, int> list = null;

            switch(type)
            {
                case RenewalGroupResourceType.Frames:
                    list = Frames;
                    break;
                case RenewalGroupResourceType.Outputs:
                    list = Outputs;
                    break;
                case RenewalGroupResourceType.DX4Outputs:
                    list = DX4Outputs;
                    break;
                case RenewalGroupResourceType.OpMonOutputs:
                    list = OpMonOutputs;
                    break;
                case RenewalGroupResourceType.Layers:
                    list = Layers;
                    break;
                case RenewalGroupResourceType.PgmPixelSpaces:
                    list = PgmPixelSpaces;
                    break;
                case RenewalGroupResourceType.PvwPixelSpaces:
                    list = PvwPixelSpaces;
                    break;
            }
            if (list != null)
            {
                foreach (int renewGroup in list.Values)
                    if (renewGroup == renewalGroup)
                        count++;
            }
            return count;
        }
    }
}
