/*
 * Lets a source raise text messages without progress reports.
 */
namespace Vista.Controls.Forms
{
	public interface IAsyncMessageOnly
	{
		event MessagePostedHandler MessagePosted;
	}
}
