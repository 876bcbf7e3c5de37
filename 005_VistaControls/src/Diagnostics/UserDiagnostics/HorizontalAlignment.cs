/*
 * Left or right alignment; a distinct type from the Windows Forms one.
 */
namespace Vista.Controls.Diagnostics.UserDiagnostics
{
	public enum HorizontalAlignment
	{
		Left = 0,
		Right = 1
	}
}
