/*
 * S-video input standard, signal kind and field rate. Note that Freq60 is 0 and Freq50 is 1.
 */
namespace Vista.SystemManager.Cricket.LE.Packets
{
    public enum InputSVidStandard { NTSM_MJ, NTSC_443, PAL_M, PAL_60, PAL_BGHID, SECAM, PALCombinationN, SEACAM_525 }
    public enum InputSVidSignal { SVideo, Composite }
    public enum InputSVidRate { Freq50 = 0x01, Freq60 = 0x00 }
}
