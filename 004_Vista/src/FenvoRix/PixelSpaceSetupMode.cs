/*
 * Pixel space setup modes, numbered 0 to 11 in declared order: Normal, then the SSO, stereo,
 * line-sequential and SpySync modes.
 */
namespace FenvoRix
{
    public enum PixelSpaceSetupMode
   {
       Normal,
       SSO_Active,
       SSO_Passive,
       SSO2_Active,
       StereoActive, StereoPassive, StereoScanline, StereoScanlineOppositeParity, StereoFrameSequential,
       LineSequential, SpySync_Pixel_Doubling, SpySync_Every_Other_Pixel
   }
}
