/*
 * Five DIMode settings, IntToProg at 0 through Bypass at 4.
 */
namespace FenvoRix
{
   public enum DIMode
   {
      IntToProg,
      FieldMerge,
      FilmRateDC,
      FilmRateDCPSF,
      Bypass
   }
}
