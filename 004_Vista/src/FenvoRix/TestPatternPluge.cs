/*
 * Pluge setting of a test pattern: Off, VistaPluge or GrayScale.
 */
namespace FenvoRix
{
   public enum TestPatternPluge
   {
      Off,
      VistaPluge,
      GrayScale,
   }
}
