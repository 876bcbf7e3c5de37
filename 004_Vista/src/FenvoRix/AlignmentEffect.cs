/*
 * Serializable enum of window alignment, snap, size, spacing and stack operations.
 */
namespace FenvoRix
{
   [System.Serializable]
   public enum AlignmentEffect
   {
      /// <summary>
      /// Values count up from this explicit 0, so AlignLeft is 1 and StackGrid is 27; inserting a
      /// member renumbers every later one.
      /// </summary>
      SwapWindows=0,
      AlignLeft,
      AlignCenter,
      AlignRight,
      AlignTop,
      AlignMiddle,
      AlignBottom,
      SnapRight,
      SnapLeft,
      SnapTop,
      SnapBottom,
      SizeToDisplayWidth,
      SizeToDisplayHeight,
      MakeSameWidth,
      MakeSameHeight,
      MakeHorizontalEqual,
      HorizontalIncrement,
      HorizontalDecrement,
      RemoveHorizontalSpacing,
      MakeVerticallyEqual,
      VerticalIncrement,
      VerticalDecrement,
      RemoveVerticalSpacing,
      StackHorizontal,
      StackVertical,
      CenterHorizontal,
      CenterVertical,
      StackGrid
   }
}
