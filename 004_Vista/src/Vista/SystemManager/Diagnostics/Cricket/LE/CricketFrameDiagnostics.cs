/*
 * Builds the module diagnostic list for one Cricket frame. It finds the frame by ID in the Cricket
 * hardware layer, then adds one diagnostic object per module ident packet, choosing the class from
 * module type and port. It returns false without adding anything when the hardware layer is not
 * Cricket, has no frames, or the frame ID is past the end or not a Cricket frame.
 */
using System;
using Vista.HAL;
using Vista.SystemManager.Cricket;
using Vista.SystemManager.Cricket.LE;

namespace Vista.SystemManager.Diagnostics.Cricket.LE
{
    [Serializable]
    public class CricketFrameDiagnostics : FrameDiagnostics
    {
        public int SlotID
        {
            // This is the same value as the frame ID passed to the constructor.
            get { return frameID; }
        }

        public CricketFrameDiagnostics(int SlotID) : base(SlotID) { }

        protected override bool collectModules(SystemMgr sys)
        {
            if (sys == null)
                return false;

            HALCricket hal = sys.HAL as HALCricket;
            if (hal == null || hal.Frames == null || frameID >= hal.Frames.Count)
                return false;

            CricketFrame frame = hal.Frames[frameID] as CricketFrame;
            if (frame == null)
                return false;

            foreach (CricketIdentPacket p in frame.ModuleIdents)
            {
                int portID = p.PortID;
                ModuleDiagnosticData mIDD = null;

                if (p.ModType == ModuleType.CricketFRC)
                {
                    // FRC modules on ports 0 and 4 get the main FRC diagnostics, and all other
                    // ports get the plain FRC class.
                    if (portID == 0 || portID == 4)
                        mIDD = new FRCMainModuleDiagnosticData(frameID, p);
                    else
                        mIDD = new FRCModuleDiagnosticData(frameID, p);
                }
                else if (p.ModType == ModuleType.CricketXP)
                    mIDD = new XPModuleDiagnosticStatus(frameID, p);
                else if (p.ModType == ModuleType.CricketInput)
                    mIDD = new IPModuleDiagnosticData(frameID, p);
                else if (p.ModType == ModuleType.CricketVIC)
                    mIDD = new VICModuleDiagnosticData(frameID, p);
                else if (p.ModType == ModuleType.CricketCP)
                {
                    // A CP module is reported only for frame 0; on other frames it is skipped.
                    if (frameID == 0)
                        mIDD = new CPModuleDiagnosticData(frameID, p);
                }
                else if (p.ModType == ModuleType.CricketOutput)
                {
                    // Even output ports get the main output diagnostics and odd ports the
                    // secondary class. For example, port 3 yields OPModuleDiagnosticData.
                    if ((portID % 2) == 0)
                        mIDD = new OPMainModuleDiagnosticData(frameID, p);
                    else
                        mIDD = new OPModuleDiagnosticData(frameID, p);
                }

                // Idents of any module type not matched above leave mIDD null and add no entry.
                if (mIDD != null)
                    Modules.Add(mIDD);
            }

            return true;
        }
    }
}
