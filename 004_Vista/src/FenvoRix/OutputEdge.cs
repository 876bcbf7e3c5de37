/*
 * Output edges valued in order Top 0, Left 1, Bottom 2, Right 3.
 */
namespace FenvoRix
{
   public enum OutputEdge
   {
      Top,
      Left,
      Bottom,
      Right
   }
}
