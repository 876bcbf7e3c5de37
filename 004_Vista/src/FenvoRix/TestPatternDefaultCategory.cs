/*
 * Default test pattern categories, counting up from ColorBars pinned at 0.
 */
namespace FenvoRix
{
   public enum TestPatternDefaultCategory
   {
      ColorBars = 0,
      ColorField,
      Grid,
      Gray,
      Grill,
      Sweep,
   }
}
