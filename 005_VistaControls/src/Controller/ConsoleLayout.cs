/*
 * Names the two console layouts, large and small, numbered 0 and 1.
 */
namespace Vista.Controls.Controller
{
	public enum ConsoleLayout
	{
		LargeConsole = 0,
		SmallConsole = 1
	}
}
