/*
 * Callback receiving an image, its file information string and caller state.
 */
using System.Drawing;

namespace Vista.Controls
{
	public delegate void ImageRequestHandler(Image image, string fileInfo, object state);
}
