/*
 * Signature for handlers that receive one posted message string.
 */
namespace Vista.Controls.Forms
{
	public delegate void MessagePostedHandler(string NewMessage);
}
