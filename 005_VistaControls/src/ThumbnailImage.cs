using System.Drawing;

namespace Vista.Controls
{
    /// <summary>
    /// A thumbnail of an image file and a line about the file: its pixel size and its size on
    /// disk.
    /// </summary>
    public class ThumbnailImage
    {
        public Image Image { get; }

        public string FileInfo { get; }

        public ThumbnailImage(Image image, string fileInfo)
        {
            Image = image;
            FileInfo = fileInfo;
        }
    }
}
