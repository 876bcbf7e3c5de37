/*
 * Places the DC pulse either on the back porch or on sync.
 */
namespace FenvoRix
{
   public enum DCPulsePos
   {
      OnBackPorch, OnSync
   }
}
