/*
 * Signature for handlers that receive a percent-complete integer.
 */
namespace Vista.Controls.Forms
{
	public delegate void ProgressPostedHandler(int PercentComplete);
}
