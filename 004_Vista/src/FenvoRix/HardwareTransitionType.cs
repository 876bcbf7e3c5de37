/*
 * Hardware transition kinds: a dissolve or one of four wipe directions.
 */
namespace FenvoRix
{
   public enum HardwareTransitionType
   {
      Dissolve, WipeLeftToRight, WipeRightToLeft, WipeTopToBottom, WipeBottomToTop
   }
}
