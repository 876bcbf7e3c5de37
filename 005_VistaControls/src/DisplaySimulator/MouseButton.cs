/*
 * Left or right mouse button, numbered 0 and 1.
 */
namespace Vista.Controls.DisplaySimulator
{
	public enum MouseButton
	{
		Left = 0,
		Right = 1
	}
}
