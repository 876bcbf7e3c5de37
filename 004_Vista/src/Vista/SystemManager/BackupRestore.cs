using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Vista.Diagnostics;

namespace Vista.SystemManager
{
    /// <summary>
    /// Backs up and restores the content of a system: everything under its data root (the system
    /// settings file, the scripts and, on request, the still images) packed into one zip file
    /// with the paths relative to the data root.
    /// </summary>
    /// <remarks>
    /// A backup is written to a new file in the Backups folder of the data root, which the
    /// caller moves away. The last backup is also kept as BackupCacheFile; while nothing under
    /// the data root changed since, Backup hands out the cache instead of packing again, and the
    /// caller must copy it rather than move or delete it.
    /// A restore is a two-step process: the client puts the backup file at
    /// GetDefaultRestoreFileName and restarts the system manager, which unpacks it over the data
    /// root (ProcessDefaultRestoreFileIfPresent) before loading its settings.
    /// </remarks>
    public static class BackupRestore
    {
        private const string BackupFolderName = "Backups";
        private const string ImagesFolderName = "Images";
        private const string ScriptsFolderName = "Scripts";
        private const string RestoreFileName = "Restore.zip";
        private const string InfoEntryName = "Backup.info";
        private const string InfoWithStills = "stills=true";
        private const string InfoWithoutStills = "stills=false";

        /// <summary>
        /// The last backup made, kept under the default data root.
        /// </summary>
        public static string BackupCacheFile
        {
            get { return Path.Combine(@"C:\Spyder\", BackupFolderName, "BackupCache.zip"); }
        }

        /// <summary>
        /// Where a restore file is put so that the next start of the system manager restores it.
        /// </summary>
        public static string GetDefaultRestoreFileName(SystemMgr sys)
        {
            string root = sys == null ? @"C:\Spyder\" : sys.DataRoot;
            return Path.Combine(root, RestoreFileName);
        }

        /// <summary>
        /// Saves the system and packs its data root into a backup file, with the still images
        /// only when saveStills is set. backupFile gets the file written (or the cache file when
        /// it is still current); false when the backup failed.
        /// </summary>
        public static bool Backup(SystemMgr sys, bool saveStills, out string backupFile)
        {
            backupFile = string.Empty;
            if (sys == null)
                return false;

            if (!sys.Save())
                TraceQueue.Trace("Backup continues with the last saved system settings.", TracingLevel.Warning, sys);

            string root = sys.DataRoot;
            List<string> files = getBackupFiles(root, saveStills);

            if (cacheIsCurrent(files, saveStills))
            {
                backupFile = BackupCacheFile;
                return true;
            }

            string folder = Path.Combine(root, BackupFolderName);
            Directory.CreateDirectory(folder);
            string target = Path.Combine(folder, string.Format("Backup_{0:yyyyMMdd_HHmmss}.zip", DateTime.Now));
            try
            {
                if (File.Exists(target))
                    File.Delete(target);

                using (ZipArchive archive = ZipFile.Open(target, ZipArchiveMode.Create))
                {
                    foreach (string file in files)
                        archive.CreateEntryFromFile(file, getRelativePath(root, file), CompressionLevel.Optimal);

                    ZipArchiveEntry info = archive.CreateEntry(InfoEntryName);
                    using (StreamWriter writer = new StreamWriter(info.Open()))
                        writer.Write(saveStills ? InfoWithStills : InfoWithoutStills);
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception writing backup file: " + ex.Message, TracingLevel.Error, sys);
                deleteQuietly(target);
                return false;
            }

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(BackupCacheFile));
                File.Copy(target, BackupCacheFile, true);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Could not keep the backup cache: " + ex.Message, TracingLevel.Warning, sys);
            }

            backupFile = target;
            return true;
        }

        /// <summary>
        /// Unpacks a restore file waiting at GetDefaultRestoreFileName over the data root and
        /// deletes it. The scripts are replaced as a whole, and the still images too when the
        /// backup holds them. A damaged file is renamed (.bad) so it is not tried again.
        /// </summary>
        public static bool ProcessDefaultRestoreFileIfPresent(SystemMgr sys)
        {
            string restoreFile = GetDefaultRestoreFileName(sys);
            if (sys == null || !File.Exists(restoreFile))
                return false;

            string root = Path.GetFullPath(sys.DataRoot);
            TraceQueue.Trace("Restoring system from " + restoreFile, TracingLevel.Information, sys);
            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(restoreFile))
                {
                    bool hasScripts = false;
                    bool hasImages = false;
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string first = entry.FullName.Replace('\\', '/').Split('/')[0];
                        if (entry.FullName.IndexOf('/') > 0 || entry.FullName.IndexOf('\\') > 0)
                        {
                            hasScripts |= string.Equals(first, ScriptsFolderName, StringComparison.OrdinalIgnoreCase);
                            hasImages |= string.Equals(first, ImagesFolderName, StringComparison.OrdinalIgnoreCase);
                        }
                    }

                    if (hasScripts)
                        clearFolder(Path.Combine(root, ScriptsFolderName));
                    if (hasImages)
                        clearFolder(Path.Combine(root, ImagesFolderName));

                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        if (string.Equals(entry.FullName, InfoEntryName, StringComparison.OrdinalIgnoreCase) ||
                            string.IsNullOrEmpty(entry.Name))
                            continue;

                        string target = Path.GetFullPath(Path.Combine(root, entry.FullName));
                        // Entries must stay inside the data root.
                        if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                            continue;

                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        if (File.Exists(target) && (File.GetAttributes(target) & FileAttributes.ReadOnly) != 0)
                            File.SetAttributes(target, FileAttributes.Normal);
                        entry.ExtractToFile(target, true);
                    }
                }

                File.Delete(restoreFile);
                deleteQuietly(BackupCacheFile);
                TraceQueue.Trace("System restore complete.", TracingLevel.Success, sys);
                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception restoring system: " + ex.Message, TracingLevel.Error, sys);
                try
                {
                    string bad = restoreFile + ".bad";
                    deleteQuietly(bad);
                    File.Move(restoreFile, bad);
                }
                catch (Exception moveEx)
                {
                    TraceQueue.Trace("Could not set the restore file aside: " + moveEx.Message, TracingLevel.Warning, sys);
                }
                return false;
            }
        }

        /// <summary>
        /// Every file under the data root, except the backups, a waiting restore file and, unless
        /// saveStills is set, the still images.
        /// </summary>
        private static List<string> getBackupFiles(string root, bool saveStills)
        {
            List<string> files = new List<string>();
            if (!Directory.Exists(root))
                return files;

            string backups = Path.Combine(root, BackupFolderName);
            string images = Path.Combine(root, ImagesFolderName);
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                if (isInside(backups, file))
                    continue;
                if (!saveStills && isInside(images, file))
                    continue;
                if (string.Equals(Path.GetFileName(file), RestoreFileName, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(Path.GetDirectoryName(file).TrimEnd('\\', '/'), root.TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase))
                    continue;
                files.Add(file);
            }
            return files;
        }

        /// <summary>
        /// The cache can stand for a new backup when it was made with the same stills choice and
        /// no file to back up was written after it.
        /// </summary>
        private static bool cacheIsCurrent(List<string> files, bool saveStills)
        {
            string cache = BackupCacheFile;
            if (!File.Exists(cache))
                return false;

            DateTime cacheTime = File.GetLastWriteTimeUtc(cache);
            foreach (string file in files)
            {
                if (File.GetLastWriteTimeUtc(file) >= cacheTime)
                    return false;
            }

            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(cache))
                {
                    ZipArchiveEntry info = archive.GetEntry(InfoEntryName);
                    if (info == null)
                        return false;
                    using (StreamReader reader = new StreamReader(info.Open()))
                        return reader.ReadToEnd().Trim() == (saveStills ? InfoWithStills : InfoWithoutStills);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool isInside(string folder, string file)
        {
            string prefix = folder.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            return file.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
        }

        private static string getRelativePath(string root, string file)
        {
            string prefix = root.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string relative = file.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? file.Substring(prefix.Length) : Path.GetFileName(file);
            return relative.Replace('\\', '/');
        }

        private static void clearFolder(string folder)
        {
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
        }

        private static void deleteQuietly(string file)
        {
            try
            {
                if (File.Exists(file))
                    File.Delete(file);
            }
            catch (Exception)
            {
            }
        }
    }
}
