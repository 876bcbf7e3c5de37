/*
 * Output sync types; Undefined is the last member at value 9, not 0.
 */
namespace FenvoRix
{
   public enum OutputSyncType
   {
      SOG,
      CSYNC,
      negHV,
      posHV,
      posHnegV,
      negHposV,
      TriLevel,
      Stereo,
      StereoInverted,
      Undefined
   }
}
