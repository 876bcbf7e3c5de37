/*
 * Handler signature taking a sender and a file name, for image loads.
 */
namespace Vista.Controls.DisplaySimulator
{
	public delegate void ImageLoadHandler(object sender, string fileName);
}
