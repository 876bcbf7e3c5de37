/*
 * Delegate that IClockSourceProvider's ClockSourceUpdate event uses, passing sender and
 * ClockSourceEventArgs.
 */
namespace FenvoRix
{
   public delegate void ClockSourceEventHandler(object sender, ClockSourceEventArgs args);
}
