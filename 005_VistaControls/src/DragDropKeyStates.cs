/*
 * Distinct power-of-two bits, so mouse buttons and modifier keys can be combined.
 */
namespace Vista.Controls
{
	public enum DragDropKeyStates
	{
		LeftMouse = 1,
		RightMouse = 2,
		Shift = 4,
		Ctrl = 8,
		MiddleMouse = 16,
		Alt = 32
	}
}
