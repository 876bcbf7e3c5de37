/*
 * Tells apart the details and recommendations kinds of rich-text panel.
 */
namespace Vista.Controls.Diagnostics.UserDiagnostics.Panels
{
	public enum RichTextPanelType
	{
		Details = 0,
		Recommendations = 1
	}
}
