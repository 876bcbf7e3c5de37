/*
 * Exposes both a text message event and a percent-complete progress event.
 */
namespace Vista.Controls.Forms
{
	public interface IAsyncResponse
	{
		event MessagePostedHandler MessagePosted;

		event ProgressPostedHandler ProgressPosted;
	}
}
