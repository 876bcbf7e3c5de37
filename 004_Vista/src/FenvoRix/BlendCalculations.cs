/*
 * Blend calculation curve: Bezier, the default 0, Gamma or Velocity.
 */
namespace FenvoRix
{
   public enum BlendCalculations
   {
      Bezier,
      Gamma,
      Velocity
   }
}
