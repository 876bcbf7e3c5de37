/*
 * Delegate for button events, giving port ID, button index and pressed state.
 */
namespace FenvoRix
{
   public delegate void ButtonPressHandler(int portID, int buttonIndex, bool pressed);
}
