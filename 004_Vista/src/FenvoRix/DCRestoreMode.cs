/*
 * DC restore is Automatic, the default value 0, or Manual.
 */
namespace FenvoRix
{
   public enum DCRestoreMode
   {
      Automatic, Manual
   }
}
