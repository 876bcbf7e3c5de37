/*
 * Output pair modes, each given an explicit value so that the numbers 0 to 8 stay fixed whatever
 * the declaration order.
 */
namespace FenvoRix
{
   public enum DX4OutputPairMode
   {
      Off = 0,
      Unconnected = 1,
      Mirror = 2,
      Separate = 3,
      Twin = 4,
      ActiveStereo = 5,
      PassiveStereo = 6,
      PairTwoHalfSizedLeftRight = 7,
      PairOneFullSizedLeftRight = 8
   }
}
