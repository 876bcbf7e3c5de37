using System.IO;
using FenvoRix;

namespace Vista.Controls
{
    public static partial class Constants
    {
        /// <summary>The folder of the images (stills, shapes, textures) on this machine.</summary>
        public static string ImageFolder
        {
            get { return EnvironmentVariables.Spyder.ImageFolder; }
        }

        /// <summary>Still images are kept in the image folder.</summary>
        public static string StillsPath
        {
            get { return ImageFolder; }
        }
    }
}
