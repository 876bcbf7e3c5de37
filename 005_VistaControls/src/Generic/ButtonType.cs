/*
 * A normal, up-arrow or down-arrow button kind, numbered 0 to 2.
 */
namespace Vista.Controls.Generic
{
	public enum ButtonType
	{
		Normal = 0,
		UpArrow = 1,
		DownArrow = 2
	}
}
