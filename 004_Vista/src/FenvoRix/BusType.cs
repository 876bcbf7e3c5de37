/*
 * Picks the Preview or Program bus, with Preview as default 0.
 */
namespace FenvoRix
{
   public enum BusType
   {
      Preview,
      Program
   }
}
