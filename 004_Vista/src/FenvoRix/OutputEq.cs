/*
 * Output setting OFF, HalfLine or FullLine, the same member names as OutputSerrations.
 */
namespace FenvoRix
{
   public enum OutputEq
   {
      OFF, HalfLine, FullLine
   }
}
