// Stand-in for Xceed.Zip (Xceed Zip for .NET), written from this project's calls only: a zip archive
// seen as a folder of files, read, extracted and written (with an optional password and WinZip AES)
// by SharpZipLib.
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Xceed.FileSystem;

namespace Xceed.Zip
{
    /// <summary>Holds the licence key the callers set; the stand-in needs none.</summary>
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }

    /// <summary>How entries written with a password are encrypted.</summary>
    public enum EncryptionMethod
    {
        WinZipAes = 1,
    }

    /// <summary>A zip archive kept in a file; its entries are the archive's files.</summary>
    public class ZipArchive : AbstractFolder
    {
        private readonly AbstractFile archiveFile;

        public ZipArchive(AbstractFile zipFile)
        {
            archiveFile = zipFile;
            DefaultCompressionLevel = (Xceed.Compression.CompressionLevel)6;
        }

        public string DefaultDecryptionPassword { get; set; }
        public string DefaultEncryptionPassword { get; set; }
        public Xceed.Compression.CompressionLevel DefaultCompressionLevel { get; set; }
        public EncryptionMethod DefaultEncryptionMethod { get; set; }

        public override AbstractFile GetFile(string relativeName)
        {
            return new ZippedFile(this, normalize(relativeName));
        }

        public override AbstractFile[] GetFiles(bool recursive)
        {
            var files = new List<AbstractFile>();
            if (isEmpty) return files.ToArray();
            using (ZipFile zip = openZip())
                foreach (ZipEntry entry in zip)
                {
                    string name = normalize(entry.Name);
                    if (entry.IsFile && (recursive || name.IndexOf('/') < 0))
                        files.Add(new ZippedFile(this, name, unixModeOf(entry)));
                }
            return files.ToArray();
        }

        protected internal override string RelativeNameOf(AbstractFile file)
        {
            return ((ZippedFile)file).EntryName;
        }

        private static string normalize(string name)
        {
            return name.Replace('\\', '/').TrimStart('/');
        }

        private bool isEmpty
        {
            get
            {
                if (!archiveFile.Exists) return true;
                using (Stream s = archiveFile.OpenRead())
                    return s.Length == 0;
            }
        }

        private ZipFile openZip()
        {
            var zip = new ZipFile(archiveFile.OpenRead()) { IsStreamOwner = true };
            string password = DefaultDecryptionPassword ?? DefaultEncryptionPassword;
            if (!string.IsNullOrEmpty(password))
                zip.Password = password;
            return zip;
        }

        private List<string> entryNames()
        {
            var names = new List<string>();
            if (isEmpty) return names;
            using (ZipFile zip = openZip())
                foreach (ZipEntry entry in zip)
                    if (entry.IsFile)
                        names.Add(normalize(entry.Name));
            return names;
        }

        /// <summary>The Unix mode bits stored with the entry by a Unix zip tool, else 0.</summary>
        internal int EntryUnixMode(string name)
        {
            if (isEmpty) return 0;
            using (ZipFile zip = openZip())
            {
                ZipEntry entry = zip.GetEntry(name);
                return entry == null ? 0 : unixModeOf(entry);
            }
        }

        private static int unixModeOf(ZipEntry entry)
        {
            if (entry.HostSystem != (int)HostSystemID.Unix) return 0;
            return (entry.ExternalFileAttributes >> 16) & 0xFFF;
        }

        internal bool HasEntry(string name)
        {
            return entryNames().Contains(name);
        }

        /// <summary>A stream of the entry's data; closing it closes the archive.</summary>
        internal Stream OpenEntry(string name)
        {
            ZipFile zip = openZip();
            ZipEntry entry = zip.GetEntry(name);
            if (entry == null)
            {
                zip.Close();
                throw new FileNotFoundException("No such entry in the archive", name);
            }
            return new EntryStream(zip, zip.GetInputStream(entry));
        }

        /// <summary>Writes the archive anew with the entries as changed by the caller.</summary>
        private void rewrite(Action<List<KeyValuePair<string, byte[]>>> change)
        {
            // Every change in this stub decompresses each file entry into memory and writes the
            // whole archive anew. Folder entries, stored times, Unix modes and each entry's own
            // encryption are lost, and untouched entries take the current level, password and
            // time. Xceed leaves entries it does not change as they were.
            var entries = new List<KeyValuePair<string, byte[]>>();
            if (!isEmpty)
                using (ZipFile zip = openZip())
                    foreach (ZipEntry entry in zip)
                        if (entry.IsFile)
                            using (Stream input = zip.GetInputStream(entry))
                            {
                                var data = new MemoryStream();
                                input.CopyTo(data);
                                entries.Add(new KeyValuePair<string, byte[]>(normalize(entry.Name), data.ToArray()));
                            }
            change(entries);

            var buffer = new MemoryStream();
            using (var zos = new ZipOutputStream(buffer) { IsStreamOwner = false })
            {
                zos.SetLevel((int)DefaultCompressionLevel);
                bool encrypt = !string.IsNullOrEmpty(DefaultEncryptionPassword);
                if (encrypt)
                    zos.Password = DefaultEncryptionPassword;
                foreach (var pair in entries)
                {
                    var entry = new ZipEntry(pair.Key) { DateTime = DateTime.Now };
                    if (encrypt && DefaultEncryptionMethod == EncryptionMethod.WinZipAes)
                        entry.AESKeySize = 256;
                    zos.PutNextEntry(entry);
                    zos.Write(pair.Value, 0, pair.Value.Length);
                    zos.CloseEntry();
                }
                zos.Finish();
            }
            using (Stream output = archiveFile.OpenWrite())
                output.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
        }

        internal void PutEntry(string name, byte[] data)
        {
            rewrite(entries =>
            {
                entries.RemoveAll(e => e.Key == name);
                entries.Add(new KeyValuePair<string, byte[]>(name, data));
            });
        }

        internal void RenameEntry(string oldName, string newName)
        {
            rewrite(entries =>
            {
                int index = entries.FindIndex(e => e.Key == oldName);
                if (index < 0)
                    throw new FileNotFoundException("No such entry in the archive", oldName);
                entries.RemoveAll(e => e.Key == newName);
                index = entries.FindIndex(e => e.Key == oldName);
                entries[index] = new KeyValuePair<string, byte[]>(newName, entries[index].Value);
            });
        }

        /// <summary>The input stream of an entry that closes its archive with it.</summary>
        private class EntryStream : Stream
        {
            private readonly ZipFile zip;
            private readonly Stream inner;

            public EntryStream(ZipFile zip, Stream inner)
            {
                this.zip = zip;
                this.inner = inner;
            }

            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return false; } }
            public override long Length { get { return inner.Length; } }
            public override long Position { get { return inner.Position; } set { throw new NotSupportedException(); } }
            public override void Flush() { }
            public override int Read(byte[] buffer, int offset, int count) { return inner.Read(buffer, offset, count); }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
            public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    inner.Dispose();
                    zip.Close();
                }
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>A file inside a ZipArchive.</summary>
    internal class ZippedFile : AbstractFile
    {
        private readonly ZipArchive archive;

        /// <summary>Listed from the archive: it exists, with these mode bits (read once, not per use).</summary>
        private int? listedUnixMode;

        public ZippedFile(ZipArchive archive, string entryName)
        {
            this.archive = archive;
            EntryName = entryName;
        }

        public ZippedFile(ZipArchive archive, string entryName, int unixMode) : this(archive, entryName)
        {
            listedUnixMode = unixMode;
        }

        /// <summary>The entry's name in the archive, '/' separated.</summary>
        public string EntryName { get; private set; }

        public override string FullName { get { return "\\" + EntryName.Replace('/', '\\'); } }

        public override string Name
        {
            get { return EntryName.Substring(EntryName.LastIndexOf('/') + 1); }
            set
            {
                string newName = EntryName.Substring(0, EntryName.LastIndexOf('/') + 1) + value;
                archive.RenameEntry(EntryName, newName);
                EntryName = newName;
                listedUnixMode = null;
            }
        }

        public override bool Exists { get { return listedUnixMode.HasValue || archive.HasEntry(EntryName); } }

        protected internal override Stream OpenRead()
        {
            return archive.OpenEntry(EntryName);
        }

        protected internal override int UnixMode { get { return listedUnixMode ?? archive.EntryUnixMode(EntryName); } }

        protected internal override Stream OpenWrite()
        {
            return new PendingEntry(this);
        }

        /// <summary>Collects the data written and puts it into the archive when closed.</summary>
        private class PendingEntry : MemoryStream
        {
            private ZippedFile file;

            public PendingEntry(ZippedFile file)
            {
                this.file = file;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && file != null)
                {
                    ZippedFile target = file;
                    file = null;
                    target.archive.PutEntry(target.EntryName, ToArray());
                }
                base.Dispose(disposing);
            }
        }
    }
}
