/*
 * Fourteen named shapes, Callout_Rough at 0 through Triangle at 13; ShapeSource has a member of
 * the same name.
 */
namespace FenvoRix
{
   public enum ShapeType
   {
      Callout_Rough,
      Callout_Round,
      Callout_Fine,
      Half_Circles,
      Simple_Spikes,
      Talking_Balloon_Left,
      Talking_Balloon_Right,
      Thought_Balloon_Left,
      Thought_Balloon_Right,
      Rectangle_Rounded,
      Star_Five_Sided,
      Star_Six_Sided,
      Star_Seven_Sided,
      Triangle
   }
}
