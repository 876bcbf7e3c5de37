/*
 * Button text laid out on a single line or two lines.
 */
namespace Vista.Controls.Generic
{
	public enum ButtonTextMode
	{
		SingleLine = 0,
		TwoLine = 1
	}
}
