/*
 * Whether a window resizes from its center or from a corner.
 */
namespace Vista.Controls
{
	public enum WindowResizing
	{
		FromCenter = 0,
		FromCorner = 1
	}
}
