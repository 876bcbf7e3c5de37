using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WpfControls.ValueConverters
{
    /// <summary>
    /// Reads image files into frozen image sources that keep no lock on the file.
    /// </summary>
    public static class ImageSourceHelper
    {
        /// <summary>
        /// The image decoded at most decodePixelWidth pixels wide (0: full size), read whole into
        /// memory so the file is free again at once; null when the file is missing.
        /// </summary>
        public static ImageSource GetImageSource(string fileName, int decodePixelWidth)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return null;

            BitmapImage image = new BitmapImage();
            using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(fileName)))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                if (decodePixelWidth > 0)
                    image.DecodePixelWidth = decodePixelWidth;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }
    }
}
