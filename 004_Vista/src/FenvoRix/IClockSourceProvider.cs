/*
 * Contract for a type that raises ClockSourceUpdate events through ClockSourceEventHandler.
 */
namespace FenvoRix
{
   public interface IClockSourceProvider
   {
      event ClockSourceEventHandler ClockSourceUpdate;
   }
}
