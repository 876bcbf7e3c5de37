/*
 * Three cursor display modes, numbered from one: visible, blinking and invisible.
 */
namespace Vista.HAL.Spider
{
    public enum CursorState
    {
        Visible = 1,
        Blinking = 2,
        Invisible = 3
    }
}
