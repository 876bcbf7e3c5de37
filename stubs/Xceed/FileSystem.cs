// Stand-in for Xceed.FileSystem (Xceed Zip for .NET), written from this project's calls only:
// files and folders on disk or inside a zip archive, copied from one to the other through streams.
// Files inside a zip archive are read and written by Xceed.Zip.ZipArchive with SharpZipLib.
using System;
using System.IO;

namespace Xceed.FileSystem
{
    /// <summary>Holds the licence key the callers set; the stand-in needs none.</summary>
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }

    /// <summary>A file on disk or in an archive.</summary>
    public abstract class AbstractFile
    {
        public abstract string FullName { get; }
        /// <summary>The file's name; setting it renames the file where it lies.</summary>
        public abstract string Name { get; set; }
        public abstract bool Exists { get; }

        protected internal abstract Stream OpenRead();
        protected internal abstract Stream OpenWrite();

        /// <summary>Unix permission bits the file carries (0: none known).</summary>
        protected internal virtual int UnixMode { get { return 0; } }

        /// <summary>Gives the file the Unix permission bits of its source, where the file system has them.</summary>
        protected internal virtual void ApplyUnixMode(int mode) { }

        /// <summary>Copies this file into the folder under its own name and returns the copy.</summary>
        public AbstractFile CopyTo(AbstractFolder destinationFolder, bool replaceExistingFiles)
        {
            AbstractFile target = destinationFolder.GetFile(Name);
            CopyTo(target, replaceExistingFiles);
            return target;
        }

        /// <summary>Copies this file's data over the destination file.</summary>
        public void CopyTo(AbstractFile destinationFile, bool replaceExistingFiles)
        {
            if (!Exists)
                throw new FileNotFoundException("File not found", FullName);
            if (destinationFile.Exists && !replaceExistingFiles)
                throw new IOException("The destination file already exists: " + destinationFile.FullName);
            using (Stream input = OpenRead())
            using (Stream output = destinationFile.OpenWrite())
                input.CopyTo(output);
            if (UnixMode != 0)
                destinationFile.ApplyUnixMode(UnixMode);
        }
    }

    /// <summary>A folder on disk or an archive.</summary>
    public abstract class AbstractFolder
    {
        /// <summary>The file of that path (relative to this folder, '/' or '\' separated); it need not exist.</summary>
        public abstract AbstractFile GetFile(string relativeName);

        /// <summary>The files of this folder, with those of its subfolders when recursive.</summary>
        public abstract AbstractFile[] GetFiles(bool recursive);

        /// <summary>Path of a file of GetFiles relative to this folder.</summary>
        protected internal abstract string RelativeNameOf(AbstractFile file);

        /// <summary>Copies every file (of every subfolder when recursive) into the destination, keeping the folder layout.</summary>
        public void CopyFilesTo(AbstractFolder destinationFolder, bool recursive, bool replaceExistingFiles)
        {
            foreach (AbstractFile file in GetFiles(recursive))
                file.CopyTo(destinationFolder.GetFile(RelativeNameOf(file)), replaceExistingFiles);
        }
    }

    /// <summary>A file on disk.</summary>
    public class DiskFile : AbstractFile
    {
        private string path;

        public DiskFile(string fullName)
        {
            path = Path.GetFullPath(fullName);
        }

        public override string FullName { get { return path; } }

        public override string Name
        {
            get { return Path.GetFileName(path); }
            set
            {
                string newPath = Path.Combine(Path.GetDirectoryName(path), value);
                File.Move(path, newPath);
                path = newPath;
            }
        }

        public override bool Exists { get { return File.Exists(path); } }

        /// <summary>Creates the file empty (and its folder when missing).</summary>
        public void Create()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Create(path).Dispose();
        }

        protected internal override Stream OpenRead()
        {
            return File.OpenRead(path);
        }

        [System.Runtime.InteropServices.DllImport("libc", SetLastError = true)]
        private static extern int chmod(string path, uint mode);

        /// <summary>On Unix, sets the mode bits (so an extracted program stays executable); elsewhere nothing.</summary>
        protected internal override void ApplyUnixMode(int mode)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                chmod(path, (uint)mode & 0xFFF);
        }

        protected internal override Stream OpenWrite()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (File.Exists(path))
                File.SetAttributes(path, FileAttributes.Normal);
            return File.Create(path);
        }
    }

    /// <summary>A folder on disk; created when a file is written into it.</summary>
    public class DiskFolder : AbstractFolder
    {
        private readonly string path;

        public DiskFolder(string fullName)
        {
            path = Path.GetFullPath(fullName);
        }

        public override AbstractFile GetFile(string relativeName)
        {
            string local = relativeName.TrimStart('/', '\\').Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar);
            return new DiskFile(Path.Combine(path, local));
        }

        public override AbstractFile[] GetFiles(bool recursive)
        {
            if (!Directory.Exists(path))
                return new AbstractFile[0];
            string[] names = Directory.GetFiles(path, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            return Array.ConvertAll(names, n => (AbstractFile)new DiskFile(n));
        }

        protected internal override string RelativeNameOf(AbstractFile file)
        {
            return file.FullName.Substring(path.Length).TrimStart(Path.DirectorySeparatorChar);
        }
    }
}
