/*
 * Supported blend directions; Both is its own value 3, not combined flags.
 */
namespace FenvoRix
{
   public enum BlendingSupported
   {
      None,
      Horizontal, 
      Vertical, 
      Both
   }
}
