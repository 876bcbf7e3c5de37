using System.IO;

namespace Vista.Controls
{
    public static partial class Constants
    {
        /// <summary>
        /// Thumbnail of the dummy sources the source grid can fill in. No image ships for them,
        /// so they show the default source thumbnail.
        /// </summary>
        public const string DummySourceThumbnailImageFileName = "";

        /// <summary>Thumbnail of the dummy play items; like the dummy sources, none ships.</summary>
        public const string DummyPlayItemThumbnailImageFileName = "";

        /// <summary>
        /// The server's folder for captures on their way to the client: "Temp" in the image folder.
        /// </summary>
        public static string TempImageFolder
        {
            get { return Path.Combine(ImageFolder, "Temp"); }
        }
    }
}
