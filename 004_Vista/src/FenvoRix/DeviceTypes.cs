/*
 * Three device kinds: LYR at 0, DLYR at 1 and MIXR at 2.
 */
namespace FenvoRix
{
   public enum DeviceTypes
   {
      LYR,
      DLYR,
      MIXR
   }
}
