/*
 * Calculation curve choices, Linear at 0 through Hermite at 3.
 */
namespace FenvoRix
{
   public enum CalcType
   {
      Linear,
      Velocity,
      Bezier,
      Hermite
   }
}
