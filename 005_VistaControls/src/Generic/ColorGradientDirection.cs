/*
 * Whether a colour gradient goes lighter or darker.
 */
namespace Vista.Controls.Generic
{
	public enum ColorGradientDirection
	{
		Lighter = 0,
		Darker = 1
	}
}
