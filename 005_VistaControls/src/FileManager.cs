/*
 * Moves treatments and function keys in and out of zip packages, and copies image files into the
 * image folder, going through the system manager client when it is connected. Each save serializes
 * the items to XML in a temp file, gathers the images they reference (fetching any that are
 * missing locally from the server), zips everything with the images under "Images", and then
 * replaces the target file. Each load extracts the package into a temp directory, deserializes the
 * items, sets their IDs to -1 and passes each referenced image through AddFileToImages, taking on
 * the stored name when the image had to be renamed. Failures are logged and returned as false,
 * null or an empty string instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using FenvoRix;
using Vista.Runtime.Serialization;

using FenvoRix;
using Vista.IO;
using Vista.Net;
using Vista.Extensions;
using Vista.Diagnostics;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls
{
    public static class FileManager
    {
        /// <summary>
        /// Entry name of the XML list at the root of a treatments package; LoadTreatments reads the
        /// same name back.
        /// </summary>
        public const string TreatmentsFileName = "Treatments.xml";
        public const string FunctionKeysFileName = "FunctionKeys.xml";

        /// <summary>
        /// Resolves a name taken from a package into the extracted Images folder, and returns null
        /// when the result lies outside that folder. For example, with temp directory C:\t, "a.png"
        /// gives C:\t\Images\a.png, while "..\a.png" resolves to C:\t\a.png and gives null, as does
        /// an absolute name, because Path.Combine returns it unchanged.
        /// </summary>
        private static string GetPackageImagePath(string tempDirectory, string fileName)
        {
            var imageDirectory = Path.GetFullPath(Path.Combine(tempDirectory, "Images"));
            // Ends the root with exactly one separator, so that a sibling such as C:\t\Images2\x
            // does not pass the prefix test.
            var root = imageDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var path = Path.GetFullPath(Path.Combine(imageDirectory, fileName));
            // The prefix test ignores case.
            return path.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? path : null;
        }

        /// <summary>
        /// Copies an image into the image folder and returns its path there. It returns an empty
        /// string when the source does not exist, the upload fails or an exception is thrown. When
        /// allowRename is set and a file of the same name already exists, an identical file (same
        /// MD5) is reused without copying, and a different one makes the method ask for a unique
        /// name instead.
        /// </summary>
        public static string AddFileToImages(SystemMgrClient smc, string file, Action<string, int> progress = null, bool allowRename = true)
        {
            var message = "Adding File...";
            try
            {
                if (!File.Exists(file))
                {
                    return String.Empty;
                }

                // The target keeps the source's file name after GetAsciiFileName has converted it.
                var newFile = Path.Combine(Constants.ImageFolder, FileSystemHelper.GetAsciiFileName(Path.GetFileName(file)));

                if (allowRename)
                {
                    var doMove = false;
                    // When connected, existence and hash are checked on the server; otherwise they
                    // are checked in the local image folder.
                    if (smc.IsConnected)
                    {
                        // Is the file already here?
                        if (smc.FileExists(newFile))
                        {
                            var file_hashcode = FileSystemHelper.GetMD5Hash(file);
                            var new_file_hashcode = smc.GetFileMD5Hash(newFile);

                            // If the hashcodes are the same, then the file is already here...
                            if (file_hashcode.SequenceEqual(new_file_hashcode))
                            {
                                return newFile;
                            }

                            // If the hashcodes are different, then we need a unique name...
                            doMove = true;
                        }
                    }
                    else
                    {
                        if (File.Exists(newFile))
                        {
                            var file_hashcode = FileSystemHelper.GetMD5Hash(file);
                            var new_file_hashcode = FileSystemHelper.GetMD5Hash(newFile);

                            // If the hashcodes are the same, then the file is already here...
                            if (file_hashcode.SequenceEqual(new_file_hashcode))
                            {
                                return newFile;
                            }

                            // If the hashcodes are different, then we need a unique name...
                            doMove = true;

                        }
                    }

                    // Reached only when a different file already holds that name; the unique name
                    // is built from the source's own file name, not from its ASCII form.
                    if (doMove) newFile = Path.Combine(Constants.ImageFolder, smc.GetUniqueImageName(smc.CurrentAccessType, Path.GetFileName(file)));
                }

                // copy image
                message = "Adding " + Path.GetFileName(newFile);
                if (progress.IsNotNull()) progress(message, 0);

                // When connected, the file is uploaded to the relative form of the target path,
                // and a failed send returns an empty string. The upload reports progress as
                // percent minus one, from -1 up to 99; for example, 512 of 1024 bytes reports 49.
                if (smc.IsConnected && !smc.SendFile(file, newFile.ConvertToRelativePath(), (bytes, total, msg) => 
                {
                    if (progress != null)
                    {
                        progress(message, (int)(((double)bytes / total) * 100.0) - 1);
                    }

                }))
                {
                    return String.Empty;
                }

                // This also runs after a successful upload. A local copy is made only when no file
                // of that name exists, so with allowRename false an existing file is kept and its
                // path is returned.
                if (!File.Exists(newFile))
                {
                    File.Copy(file, newFile);
                }
                return newFile;
            }
            catch (Exception ex)
            {
                // The exception is only logged as a warning, and the method falls through to
                // return an empty string.
                TraceQueue.Warn(typeof(FileManager), "Error adding image file: " + ex.Message);
            }
            finally
            {
                // Reports 100 on every path, including the early returns inside the try.
                if (progress.IsNotNull()) progress(message, 100);
            }

            return String.Empty;
        }

        /// <summary>
        /// Zips the treatments to file: the serialized list as Treatments.xml, plus the custom
        /// shape and texture images of active borders under "Images". Returns true on success; on
        /// any exception it logs the error and returns false.
        /// </summary>
        public static bool SaveTreatments(SystemMgrClient smc, IEnumerable<Treatment> treatments, string file)
        {
            TraceQueue.Info(typeof(FileManager), "Saving Treatments to " + file + ".");

            // One temp file receives the archive and the other the XML; the finally block deletes
            // both.
            var tempFile = Path.GetTempFileName();
            var tempFile2 = Path.GetTempFileName();
            try
            {
                XmlSerializer.Serialize(tempFile2, treatments);

                var entries = new Dictionary<string, string>();
                entries.Add(FileManager.TreatmentsFileName, tempFile2);

                foreach (var treatment in treatments)
                {
                    // Only an active border whose shape comes from a custom file adds an image.
                    if (treatment.BorderActive && treatment.BorderShapeSource == ShapeSource.CustomFile && treatment.BorderShapeFile.IsNotNullOrEmpty())
                    {
                        var f = Path.Combine(Constants.ImageFolder, treatment.BorderShapeFile);
                        // A missing image is first fetched from the server into the local image
                        // folder; if it still doesn't exist, it is left out of the package without
                        // an error.
                        if (!File.Exists(f) && smc.IsConnected)
                        {
                            smc.GetFile(f, f.ConvertToRelativePath());
                        }

                        if (File.Exists(f))
                        {
                            // Two treatments that share an image map to the same key; the entry is
                            // simply written again.
                            entries[Path.Combine("Images", treatment.BorderShapeFile)] = f;
                        }
                    }

                    // The same steps apply to an active border's custom fill texture.
                    if (treatment.BorderActive && treatment.BorderFillSource == TextureFillSource.CustomFile && treatment.BorderTextureFile.IsNotNullOrEmpty())
                    {
                        var f = Path.Combine(Constants.ImageFolder, treatment.BorderTextureFile);
                        if (!File.Exists(f) && smc.IsConnected)
                        {
                            smc.GetFile(f, f.ConvertToRelativePath());
                        }

                        if (File.Exists(f))
                        {
                            entries[Path.Combine("Images", treatment.BorderTextureFile)] = f;
                        }
                    }
                }

                // The whole archive is built in the temp file before the target is touched, so a
                // failure while serializing or zipping leaves the old file in place.
                ZipPackager.Archive(tempFile, entries);

                // Deleting first lets File.Move replace an existing target.
                FileSystemHelper.DeleteFile(file);
                File.Move(tempFile, file);

                TraceQueue.Info(typeof(FileManager), "Saving Treatments complete.");
                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Error(typeof(FileManager), ex, "Failed to save Treatments.");
            }
            finally
            {
                FileSystemHelper.DeleteFile(tempFile);
                FileSystemHelper.DeleteFile(tempFile2);
            }

            return false;
        }

        /// <summary>
        /// Returns null on any failure. Referenced images are copied into the image folder,
        /// possibly under a unique name that the treatment is updated to use.
        /// </summary>
        public static IEnumerable<Treatment> LoadTreatments(SystemMgrClient smc, string file, Action<string, int> progress = null)
        {
            // Any exception from extracting, deserializing or copying images ends in the catch,
            // which returns null.
            TraceQueue.Info(typeof(FileManager), "Loading Treatments from " + file + ".");

            var tempDirectory = FileSystemHelper.CreateTempDirectory();
            try
            {
                ZipPackager.Extract(file, tempDirectory);

                var treatments = XmlSerializer.Deserialize<IEnumerable<Treatment>>(Path.Combine(tempDirectory, FileManager.TreatmentsFileName), false, null);

                foreach (var treatment in treatments)
                {
                    // Every loaded treatment gets ID -1 and loses the ID it was saved with.
                    treatment.ID = -1;

                    if (treatment.BorderActive && treatment.BorderShapeSource == ShapeSource.CustomFile && treatment.BorderShapeFile.IsNotNullOrEmpty())
                    {
                        // A name that resolves outside the package's Images folder gives null and
                        // is skipped, which leaves the reference unchanged.
                        var f = GetPackageImagePath(tempDirectory, treatment.BorderShapeFile);
                        if (f != null && File.Exists(f))
                        {
                            // Only the stored file name is written back. It may be an existing
                            // identical image or a uniquely renamed copy; when the copy fails, the
                            // old name stays.
                            var stored = AddFileToImages(smc, f, progress);
                            if (stored.IsNotNullOrEmpty()) treatment.BorderShapeFile = Path.GetFileName(stored);
                        }
                    }

                    if (treatment.BorderActive && treatment.BorderFillSource == TextureFillSource.CustomFile && treatment.BorderTextureFile.IsNotNullOrEmpty())
                    {
                        var f = GetPackageImagePath(tempDirectory, treatment.BorderTextureFile);
                        if (f != null && File.Exists(f))
                        {
                            var stored = AddFileToImages(smc, f, progress);
                            if (stored.IsNotNullOrEmpty()) treatment.BorderTextureFile = Path.GetFileName(stored);
                        }
                    }
                }

                TraceQueue.Info(typeof(FileManager), "Loading Treatments complete.");
                return treatments;
            }
            catch (Exception ex)
            {
                TraceQueue.Error(typeof(FileManager), ex, "Failed to load Treatments.");
            }
            finally
            {
                // The extracted files are deleted only after all images have been copied out of
                // them.
                FileSystemHelper.DeleteDirectory(tempDirectory);
            }

            return null;
        }

        /// <summary>
        /// Packages function keys the same way SaveTreatments packages treatments: the list as
        /// FunctionKeys.xml, plus the image of each still-loader key that names one.
        /// </summary>
        public static bool SaveFunctionKeys(SystemMgrClient smc, IEnumerable<FunctionKey> functionKeys, string file)
        {
            TraceQueue.Info(typeof(FileManager), "Saving Function Keys to " + file + ".");

            string tempFile = Path.GetTempFileName();
            string tempFile2 = Path.GetTempFileName();
            try
            {
                XmlSerializer.Serialize(tempFile2, functionKeys);

                var entries = new Dictionary<string, string>();
                entries.Add(FileManager.FunctionKeysFileName, tempFile2);

                // Only StillLoaderKey entries bring images; keys of other types are only
                // serialized.
                foreach (var key in functionKeys.OfType<StillLoaderKey>())
                {
                    if (key.FileName.IsNotNullOrEmpty())
                    {
                        var f = Path.Combine(Constants.ImageFolder, key.FileName);
                        // A missing image is fetched from the server first; if it is still absent,
                        // the key is saved without it.
                        if (!File.Exists(f) && smc.IsConnected)
                        {
                            smc.GetFile(f, f.ConvertToRelativePath());
                        }

                        if (File.Exists(f))
                        {
                            // Keys that share an image map to the same entry, which is simply
                            // written again.
                            entries[Path.Combine("Images", key.FileName)] = f;
                        }
                    }
                }

                ZipPackager.Archive(tempFile, entries);

                // The target is replaced only once the archive is complete.
                FileSystemHelper.DeleteFile(file);
                File.Move(tempFile, file);

                TraceQueue.Info(typeof(FileManager), "Saving Function Keys complete.");
                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Error(typeof(FileManager), ex, "Failed to save Function Keys.");
            }
            finally
            {
                FileSystemHelper.DeleteFile(tempFile);
                FileSystemHelper.DeleteFile(tempFile2);
            }

            return false;
        }

        /// <summary>
        /// Reverses SaveFunctionKeys; returns null when any step throws.
        /// </summary>
        public static IEnumerable<FunctionKey> LoadFunctionKeys(SystemMgrClient smc, string file, Action<string, int> progress = null)
        {
            TraceQueue.Info(typeof(FileManager), "Loading Function Keys from " + file + ".");

            var tempDirectory = FileSystemHelper.CreateTempDirectory();
            try
            {
                ZipPackager.Extract(file, tempDirectory);

                var functionKeys = XmlSerializer.Deserialize<IEnumerable<FunctionKey>>(Path.Combine(tempDirectory, FileManager.FunctionKeysFileName), false, null);

                foreach (var functionKey in functionKeys)
                {
                    // Every loaded key gets ID -1 and loses the ID it was saved with.
                    functionKey.ID = -1;

                    // Only still-loader keys reference a packaged image.
                    if (functionKey is StillLoaderKey slk)
                    {
                        if (slk.FileName.IsNotNullOrEmpty())
                        {
                            // Names that resolve outside the extracted Images folder are skipped.
                            var f = GetPackageImagePath(tempDirectory, slk.FileName);
                            if (f != null && File.Exists(f))
                            {
                                var stored = AddFileToImages(smc, f, progress);
                                // On success the key is pointed at the stored name, which may be a
                                // renamed copy; on failure it keeps its old name.
                                if (stored.IsNotNullOrEmpty()) slk.FileName = Path.GetFileName(stored);
                            }
                        }
                    }
                }

                TraceQueue.Info(typeof(FileManager), "Loading Function Keys complete.");
                return functionKeys;
            }
            catch (Exception ex)
            {
                TraceQueue.Error(typeof(FileManager), ex, "Failed to load Function Keys.");
            }
            finally
            {
                FileSystemHelper.DeleteDirectory(tempDirectory);
            }

            return null;
        }
    }
}
