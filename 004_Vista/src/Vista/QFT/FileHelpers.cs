using Vista.Extensions;

namespace Vista.QFT
{
    public static class FileHelpers
    {
        /// <summary>
        /// The local path without its root, the form in which the file transfer server names files.
        /// </summary>
        public static string ConvertToRelativePath(string path)
        {
            return path.ConvertToRelativePath();
        }
    }
}
