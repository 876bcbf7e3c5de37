/*
 * Vertical or horizontal scroll button orientation, numbered 0 and 1.
 */
namespace Vista.Controls.Generic
{
	public enum ScrollButtonOrientation
	{
		Vertical = 0,
		Horizontal = 1
	}
}
