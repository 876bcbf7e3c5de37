/*
 * Sweep colors Red, Green, Blue and Black, valued 0 to 3.
 */
namespace FenvoRix
{
   public enum SweepColor
   {
      Red, 
      Green, 
      Blue, 
      Black
   }
}
