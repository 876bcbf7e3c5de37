/*
 * Builds a list of named address ranges for a flash image from one of three sources: the
 * semicolon-separated map text at the end of a POF file (raw or inside a zip), a text map file
 * read line by line, or a .bin file treated as one range. The constructor is private, so the
 * static Load methods are the only way to get an instance, and each returns null when the file
 * does not exist. GetFileAddressOffset finds where image data begins, opening files through
 * GetStreamForPOFFile just as the POF loader does.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Vista.Diagnostics;
using Vista.IO;
using Vista.Properties;
using Xceed.Compression;
using Xceed.FileSystem;
using Xceed.Zip;

namespace Vista.SystemManager.Cricket
{
    public class CricketFlashMap
    {
        /// <summary>
        /// Returned by the stream overload of GetFileAddressOffset when no marker turns up in the
        /// bytes it scans.
        /// </summary>
        private const int defaultFileOffset = 0x8A;

        private List<CricketFlashMapListing> listings = new List<CricketFlashMapListing>();

        public List<CricketFlashMapListing> Listings { get { return listings; } }

        public string FileName { get; private set; }

        private CricketFlashMap(string fileName)
        {
            FileName = fileName;
        }

        public int GetFileAddressOffset()
        {
            return GetFileAddressOffset(FileName);
        }

        /// <summary>
        /// Scans up to the first 1024 bytes for the ASCII marker "Vista" and returns the index of
        /// its first byte, e.g. 64 if the marker begins at byte 64. A null stream, or any read
        /// error (which is traced), gives -1.
        /// </summary>
        public static int GetFileAddressOffset(Stream fileStream)
        {
            if (fileStream == null)
                return -1;

            try
            {
                byte[] fileData = new byte[1024];
                fileStream.Seek(0, SeekOrigin.Begin);
                int bytesRead = fileStream.Read(fileData, 0, fileData.Length);

                for (int i = 0; i < bytesRead - 5; i++)
                {
                    if (fileData[i] == 'V' &&
                        fileData[i + 1] == 'i' &&
                        fileData[i + 2] == 's' &&
                        fileData[i + 3] == 't' &&
                        fileData[i + 4] == 'a')
                    {
                        return i;
                    }
                }

                return defaultFileOffset;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception looking for POF address offset: " + ex.Message, TracingLevel.Warning);
                return -1;
            }

        }

        /// <summary>
        /// Returns -1 for an empty name or a missing file, and 0 for any .bin file, whose extension
        /// is matched regardless of case. Other files are opened through GetStreamForPOFFile, so a
        /// zip holding no .pof entry gives a null stream and therefore -1.
        /// </summary>
        public static int GetFileAddressOffset(string fileName)
        {
            if (String.IsNullOrEmpty(fileName))
                return -1;
            if (!File.Exists(fileName))
                return -1;

            if (fileName.ToLower().EndsWith(".bin"))
            {
                return 0;
            }
            
            using (FileStream fileStream = GetStreamForPOFFile(fileName)) 
            {
                return GetFileAddressOffset(fileStream);
            }
        }
        
        /// <summary>
        /// If fileName is a raw POF file, just returns a file stream to open it. 
        /// If fileName is a zipped POF file, extract it and return a file stream for the temp POF file.
        /// </summary>
        public static FileStream GetStreamForPOFFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }
            
            string extension = Path.GetExtension(fileName);
            // The extension test ignores case, so .ZIP is handled as an archive, and every other
            // extension is opened directly and read-only as a POF file.
            if (String.Compare(extension, ".zip", true) == 0)
            {
                Xceed.Compression.Licenser.LicenseKey = Resources.XceedCompressionLicenseKey;
                Xceed.Zip.Licenser.LicenseKey = Resources.XceedFileSystemLicenseKey;
                Xceed.Zip.Licenser.LicenseKey = Resources.XceedZipLicenseKey;
                
                ZipArchive zipArchive = new ZipArchive(new DiskFile(fileName));
                // Only the first entry whose extension is .pof, in any case, is used: it is copied
                // to a new temporary file and returned as a SelfDeletingFileStream. If no entry
                // matches, the result is null.
                foreach (AbstractFile file in zipArchive.GetFiles(true))
                {
                    extension = Path.GetExtension(file.FullName);
                    if (String.Compare(extension, ".pof", true) == 0)
                    {
                        string tempPOFFileName = Path.GetTempFileName();
                        file.CopyTo(new DiskFile(tempPOFFileName), true);
                        return new SelfDeletingFileStream(tempPOFFileName);
                    }
                }
                return null;
            }
            else
            {
                //assume it is a .pof file
                return new FileStream(fileName, FileMode.Open, FileAccess.Read);
            }
        }

        /// <summary>
        /// Any exception is traced and gives null. This includes a file shorter than 1000 bytes,
        /// where the seek from the end fails, and a zip with no .pof entry, where the stream is
        /// null.
        /// </summary>
        public static CricketFlashMap LoadFromPOFFile(string fileName)
        {
            if(!File.Exists(fileName))
            {
                return null;
            }

            try
            {
                byte[] mapFileData;
                using (Stream pofFileStream = GetStreamForPOFFile(fileName))
                {
                    //go back from end of file, seek to the last letter 'm'
                    //cannot do this the easy way beause a .map file can be specified and 
                    //result in 'map's that do not have addresses!
                    pofFileStream.Seek(-1000, SeekOrigin.End);
                    // Starting 1000 bytes before the end, bytes are read one at a time. The loop
                    // stops at the first 'm' in that tail, not the last one, or at the
                    // second-to-last byte if there is no 'm'.
                    while (pofFileStream.ReadByte() != 'm' && pofFileStream.Position < (pofFileStream.Length - 1))
                    {
                        // empty body intentional to seek to the last letter 'm' in the file.
                    }

                    // ReadByte has already moved past the 'm', so stepping back one byte makes the
                    // copied data start with it. The size is everything from there to the end of
                    // the file.
                    pofFileStream.Seek(-1, SeekOrigin.Current);
                    long mapDataSize = pofFileStream.Length - pofFileStream.Position;
                    if (mapDataSize <= 0) 
                        return null;
                    
                    mapFileData = new byte[mapDataSize];
                    pofFileStream.Read(mapFileData, 0, mapFileData.Length);
                }
                
                string mapString = Encoding.ASCII.GetString(mapFileData);
                //get rid of null terminator
                mapString = mapString.Remove(mapString.LastIndexOf(';'));

                // Everything from the last ';' onward is dropped before splitting, and empty
                // pieces are discarded, so "a;b;" followed by a terminator becomes the entries "a"
                // and "b". A string with no ';' makes Remove throw, which the catch turns into
                // null. Entries that ParsePofEntry returns as null are skipped.
                string[] splitMaps = mapString.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries );

                CricketFlashMap map = new CricketFlashMap(fileName);
                foreach(string s in splitMaps)
                {
                    CricketFlashMapListing listing = CricketFlashMapListing.ParsePofEntry(s);
                    if(listing != null)
                        map.listings.Add(listing);
                }
                return map;
            }
            catch(Exception ex)
            {
                TraceQueue.Trace("Exception loading map data from POF file: " + ex.Message, TracingLevel.Warning);
                return null;
            }

        }

        /// <summary>
        /// Parses each line with ParseFileLine and skips lines that return null. Unlike the POF
        /// loader, this method does not catch read errors.
        /// </summary>
        public static CricketFlashMap LoadFromMapFile(string fileName)
        {
            if(!File.Exists(fileName))
            {
                return null;
            }

            CricketFlashMap map = new CricketFlashMap(fileName);
            string[] allLines = File.ReadAllLines(fileName);
            foreach(string line in allLines)
            {
                CricketFlashMapListing listing = CricketFlashMapListing.ParseFileLine(line);
                if(listing != null)
                    map.listings.Add(listing);
            }
            return map;
        }

        /// <summary>
        /// Represents a raw image as one listing from address 0 to the file length in bytes, e.g. 0
        /// to 4096 for a 4096-byte file. The collection initializer adds it to the existing
        /// listings list.
        /// </summary>
        public static CricketFlashMap LoadFromBinFile(string fileName)
        {
            if(!File.Exists(fileName))
            {
                return null;
            }
            long fileLength = new FileInfo(fileName).Length;
            return new CricketFlashMap(fileName) { listings = 
			    {
				    new CricketFlashMapListing()
				    {
					    StartAddress = 0,
					    EndAddress = (int)fileLength,
					    Name = "Entire Flash"
				    } 
			    } };
        }
    }
}
