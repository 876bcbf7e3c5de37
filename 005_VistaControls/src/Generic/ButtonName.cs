/*
 * Names the Cancel and Finish buttons, numbered 0 and 1.
 */
namespace Vista.Controls.Generic
{
	public enum ButtonName
	{
		Cancel = 0,
		Finish = 1
	}
}
