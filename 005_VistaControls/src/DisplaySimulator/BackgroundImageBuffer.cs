/*
 * Selects the current or the next background image buffer.
 */
namespace Vista.Controls.DisplaySimulator
{
	public enum BackgroundImageBuffer
	{
		Current = 0,
		Next = 1
	}
}
