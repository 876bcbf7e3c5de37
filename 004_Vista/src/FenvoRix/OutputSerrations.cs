/*
 * Output serration setting: OFF as default 0, HalfLine or FullLine.
 */
namespace FenvoRix
{
   public enum OutputSerrations
   {
      OFF, HalfLine, FullLine
   }
}
