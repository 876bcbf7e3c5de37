/*
 * Three choices: don't ask again, don't show again, remember my response.
 */
namespace Vista.Controls.Forms
{
	public enum RememberQuestion
	{
		DontAskAgain = 0,
		DontShowAgain = 1,
		RememberMyResponse = 2
	}
}
