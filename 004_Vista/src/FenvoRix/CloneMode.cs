/*
 * Clone setting: Off as default 0, otherwise Offset or Mirror.
 */
namespace FenvoRix
{
   public enum CloneMode
   {
      Off,
      Offset,
      Mirror
   }
}
