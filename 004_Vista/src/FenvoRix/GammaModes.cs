/*
 * Two gamma modes, Traditional being value 0 and the default.
 */
namespace FenvoRix
{
   public enum GammaModes
   {
      Traditional,
      OnOff50
   }
}
