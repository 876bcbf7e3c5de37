/*
 * Sync polarity, Positive being value 0 and so the default.
 */
namespace FenvoRix
{
   public enum SyncPolarity
   {
      Positive, Negative
   }
}
