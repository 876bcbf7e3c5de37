/*
 * Holds the three inputs a router patch calculation needs: input configs, sources and drawing
 * data. They are taken either directly or from one of several system manager objects. IsValid is
 * true only when all three were obtained non-null.
 */
using FenvoRix;
using Vista.SystemManager;
using Vista.SystemManager.Net;

namespace Vista.Peripherals.Routers
{
    public class RouterPatchCalculationData
    {
        public InputConfigSortedList InputConfigs { get; protected set; }
        public SourceSortedList SourceList { get; protected set; }
        public DrawingData DrawingData { get; protected set; }
        
        public bool IsValid
        {
            get
            {
                if (InputConfigs == null || SourceList == null || DrawingData == null)
                    return false;
                return true;
            }
        }

        public RouterPatchCalculationData(InputConfigSortedList inputConfigs, DrawingData drawingData, SourceSortedList sourceList)
        {
            this.InputConfigs = inputConfigs;
            this.DrawingData = drawingData;
            this.SourceList = sourceList;
        }

        public RouterPatchCalculationData(SystemMgr sys)
        {
            this.InputConfigs = sys.InputConfigs;
            this.DrawingData = sys.GetDrawingData();
            this.SourceList = sys.Sources;
        }

        public RouterPatchCalculationData(CachingSystemMgrClient smc)
        {
            this.InputConfigs = smc.InputConfigs;
            this.DrawingData = smc.DrawingData;
            this.SourceList = smc.Sources;
        }

        public RouterPatchCalculationData(SystemMgrClient smc)
        {
            // This client is asked for the config and source lists of its current access type.
            this.InputConfigs = smc.GetInputConfigs(smc.CurrentAccessType);
            this.DrawingData = smc.DrawingData;
            this.SourceList = smc.GetSources(smc.CurrentAccessType);
        }
    }
}
