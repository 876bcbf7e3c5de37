/*
 * Four theme choices: Windows Classic and three XP colours.
 */
namespace Vista.Controls.Generic
{
	public enum Theme
	{
		WindowsClassic = 0,
		XPBlue = 1,
		XPGreen = 2,
		XPSilver = 3
	}
}
