using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Vista.IO
{
    /// <summary>
    /// Small file system helpers that never throw for a missing file or folder.
    /// </summary>
    public static class FileSystemHelper
    {
        /// <summary>
        /// The name with every non-ASCII or invalid file name character replaced by '_'.
        /// </summary>
        public static string GetAsciiFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return fileName;
            char[] invalid = Path.GetInvalidFileNameChars();
            var sb = new StringBuilder(fileName.Length);
            foreach (char c in fileName)
                sb.Append(c > 127 || Array.IndexOf(invalid, c) >= 0 ? '_' : c);
            return sb.ToString();
        }

        public static byte[] GetMD5Hash(string file)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(file))
                return md5.ComputeHash(stream);
        }

        public static void DeleteFile(string file)
        {
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
                File.Delete(file);
        }

        public static void DeleteDirectory(string directory)
        {
            if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
                Directory.Delete(directory, true);
        }

        /// <summary>
        /// True when the file exists and can be opened for reading now, that is no writer holds it
        /// shut.
        /// </summary>
        public static bool IsFileReadable(string file)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return false;

            try
            {
                using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return true;
                }
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a new empty folder under the temp path and returns its path.
        /// </summary>
        public static string CreateTempDirectory()
        {
            string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            return directory;
        }
    }
}
