/*
 * Field rate choices, FR_60 at 0 through FR_23_98 at 8.
 */
namespace FenvoRix
{
   public enum FieldRate
   {
      FR_60,
      NTSC,
      PAL,
      FR_48, 
      FR_30,
      FR_29_97,
      FR_25,
      FR_24,
      FR_23_98
   }
}
