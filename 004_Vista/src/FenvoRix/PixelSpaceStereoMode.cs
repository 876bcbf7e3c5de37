/*
 * Stereo setting of a pixel space: Off, Stereo or MirageHD.
 */
namespace FenvoRix
{
   public enum PixelSpaceStereoMode
   {
      Off,
      Stereo,
      MirageHD
   }
}
