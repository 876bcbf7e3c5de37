using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Vista.IO
{
    /// <summary>
    /// Packs files into a zip archive under given entry names and unpacks an archive to a folder.
    /// </summary>
    public static class ZipPackager
    {
        /// <summary>
        /// entries maps the entry name in the archive to the file that supplies it. An existing
        /// archive file is replaced.
        /// </summary>
        public static void Archive(string archiveFile, IDictionary<string, string> entries)
        {
            if (File.Exists(archiveFile))
                File.Delete(archiveFile);
            using (ZipArchive zip = ZipFile.Open(archiveFile, ZipArchiveMode.Create))
            {
                foreach (KeyValuePair<string, string> entry in entries)
                    zip.CreateEntryFromFile(entry.Value, entry.Key.Replace('\\', '/'));
            }
        }

        public static void Extract(string archiveFile, string directory)
        {
            ZipFile.ExtractToDirectory(archiveFile, directory);
        }
    }
}
