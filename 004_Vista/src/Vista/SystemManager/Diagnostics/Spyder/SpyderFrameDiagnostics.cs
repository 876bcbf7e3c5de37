/*
 * Builds the module diagnostic list for one Spyder frame. Entry 0 is always the frame's control
 * data. Each module ident follows, using its output or generic diagnostic class. It returns false
 * if the hardware layer is not Spyder or the frame cannot be found.
 */
using System;
using Vista.HAL;
using Vista.HAL.Spider;

namespace Vista.SystemManager.Diagnostics.Spyder
{
    [Serializable]
    public class SpyderFrameDiagnostics : FrameDiagnostics
    {
        public SpyderFrameDiagnostics(int frameID) : base(frameID) { }

        protected override bool collectModules(SystemMgr sys)
        {
            HALSpider hal = sys.HAL as HALSpider;
            if (hal == null || hal.Frames == null || frameID >= hal.Frames.Count)
                return false;

            SpiderFrame frame = hal.Frames[frameID] as SpiderFrame;
            if (frame == null)
                return false;

            SpyderModuleDiagnosticData moduleUIData = new SpyderControlDiagnosticData(frameID, 0,
                frame.IdentPacket);
            Modules.Add(moduleUIData);

            for (int i = 0, iEnd = frame.ModuleIdents.Count; i < iEnd; i++)
            {
                SpyderIdentPacket p = frame.ModuleIdents[i];
                if (p == null)
                    continue;

                ModuleType modType = p.ModType;
                // The index is taken from the ident's position plus one, not from the count added.
                // A null ident therefore leaves a gap, and the later modules keep their slot
                // numbers after the control entry at 0.
                int index = i + 1;

                if (modType == ModuleType.Output || modType == ModuleType.OutputDX4)
                    moduleUIData = new SpyderOutputDiagnosticData(frameID, index, p);
                else
                    moduleUIData = new SpyderModuleDiagnosticData(frameID, index, p);

                Modules.Add(moduleUIData);
            }

            return true;
        }
    }
}
