/*
 * Color space choices, with RGB as value 0 and the default.
 */
namespace FenvoRix
{
   public enum ColorSpace
   {
      RGB,
      BETA60,
      BETA50,
      M_II,
      EBU,
      S_272,
      S_470M,
      xvYCC
   }
}
