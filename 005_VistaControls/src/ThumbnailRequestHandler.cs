/*
 * Callback receiving a ThumbnailImage and the caller's state object.
 */
namespace Vista.Controls
{
	public delegate void ThumbnailRequestHandler(ThumbnailImage tn, object state);
}
