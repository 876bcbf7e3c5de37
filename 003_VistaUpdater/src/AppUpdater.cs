/*
 * Applies a pending update delivered as a zip file. It takes the first zip GetFiles returns from
 * the update folder, extracts it to a temp folder and moves the build folder inside it under the
 * build root. It then records that folder as the current build, moves the zip to the processed
 * folder and applies replacement files and batch scripts shipped in the new build. All paths come
 * from one shared AppStartConfigFile whose fields are null until LoadConfigFile or
 * CreateConfigFile runs, so one of those comes first. GetExecPath resolves the executable to start
 * from the current build, optionally redirected by an XML file in that folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using Xceed.Zip;
using Xceed.FileSystem;
using System.Xml.Linq;

namespace Vista.Updater
{
    public class AppUpdater
    {
        /// <summary>
        /// Optional file in a build folder that points GetExecPath at another location.
        /// </summary>
        const string appstartRedirectFile = "AppStartRedirect.xml";
        /// <summary>
        /// Subfolders of a new build: batch scripts run after install, replacement files overwrite
        /// matching paths under the drive root, and files in the last folder flag a reboot whenever
        /// they differ.
        /// </summary>
        const string updateBatchFileFolder = "InstallBatchFiles";
        const string updateReplacementFilesFolder = "ReplacementFiles";
        const string updateReplacementRebootRequiredFolder = "ReplacementFilesRequiringReboot";

        /// <summary>
        /// Shared by every member; Update changes CurBuild on it and saves it.
        /// </summary>
        AppStartConfigFile cf;

        public AppUpdater()
        {
            cf = new AppStartConfigFile("AppStart.xml");
            // Set in the constructor so it is in place before Update creates any ZipArchive.
            Xceed.Zip.Licenser.LicenseKey = Properties.Resources.XceedZipLicenseKey;
        }

        public bool LoadConfigFile()
        {
            return cf.LoadFromFile();
        }

        public bool ConfigFileExists
        {
            get
            {
                return cf.ConfigFileExists;
            }
        }

        /// <summary>
        /// Looks only at .zip files directly in the folder; GetFiles without a search option does
        /// not descend into subfolders.
        /// </summary>
        public bool IsUpdateAvail
        {
            get
            {
                if (Directory.Exists(cf.UpdateDirectory))
                {
                    var zipFiles = Directory.GetFiles(cf.UpdateDirectory, "*.zip");
                    if (zipFiles.Length > 0)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Clears attributes depth-first so read-only files can later be deleted or overwritten.
        /// Any error silently ends the walk of the folder where it happened.
        /// </summary>
        private void removeFileAttributes(string rootDirectory)
        {
            try
            {
                if (!Directory.Exists(rootDirectory))
                    return;

                var directories = Directory.GetDirectories(rootDirectory);
                for (int i = 0; i < directories.Length; i++)
                {
                    string curDirectory = directories[i];
                    removeFileAttributes(curDirectory);
                }

                var files = Directory.GetFiles(rootDirectory);
                for (int i = 0; i < files.Length; i++)
                {
                    string curFile = files[i];
                    File.SetAttributes(curFile, FileAttributes.Normal);
                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Deletes children first (each with removeDirectory true), resets attributes, then removes
        /// this folder's files. With removeDirectory false the root survives, empty. Exceptions
        /// reach the caller.
        /// </summary>
        private void clearDirectory(string directoryRoot, bool removeDirectory)
        {
            if (!Directory.Exists(directoryRoot))
                return;

            var directories = Directory.GetDirectories(directoryRoot);
            for (int i = 0; i < directories.Length; i++)
            {
                string curDirectory = directories[i];
                clearDirectory(curDirectory, true);
            }

            removeFileAttributes(directoryRoot);

            var files = Directory.GetFiles(directoryRoot);
            for (int i = 0; i < files.Length; i++)
            {
                string curFile = files[i];
                File.Delete(curFile);
            }

            if (removeDirectory)
            {
                Directory.Delete(directoryRoot, true);
            }
        }

        /// <summary>
        /// Steps run in a fixed order: clear the temp folder, prune the update folder, extract,
        /// move the build, save the config, move the zip to the processed folder, clear the temp
        /// folder, copy replacement files, run batch files, reboot. A false return before the save
        /// leaves the stored CurBuild unchanged. rebootRequired is only ever set to true along this
        /// path, never reset, so its incoming value carries through.
        /// </summary>
        public bool Update(ref bool rebootRequired)
        {
            // A fixed temp folder, wiped before and after use, so files left by an interrupted run
            // are not mixed into this extraction.
            string extractPath = Path.Combine(Path.GetTempPath(), "Xtract");
            // Captured before pruning so the loop below can tell the zips apart from other files
            // and keep them.
            List<string> zipFiles = new List<string>(Directory.GetFiles(cf.UpdateDirectory, "*.zip"));

            try
            {
                clearDirectory(extractPath, true);
            }
            catch
            {
                Console.WriteLine("Exception Deleting Extraction Path");
                return false;
            }

            try
            {
                // Every subfolder and every non-zip file in the update folder is removed. Failures
                // are logged but do not stop the update.
                if (Directory.Exists(cf.UpdateDirectory))
                {
                    removeFileAttributes(cf.UpdateDirectory);
                    var directories = Directory.GetDirectories(cf.UpdateDirectory);
                    for (int i = 0; i < directories.Length; i++)
                    {
                        var curDirectory = directories[i];
                        Directory.Delete(curDirectory, true);
                    }

                    var files = Directory.GetFiles(cf.UpdateDirectory);
                    for (int i = 0; i < files.Length; i++)
                    {
                        string curFile = files[i];
                        if (!zipFiles.Contains(curFile))
                        {
                            File.Delete(curFile);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AppStart.Log("Exception clearing extra files from NewUpdate path", e);
            }

            // Kept so CurBuild can be put back if moving the new build fails.
            string curBuild = cf.CurBuild;

            ZipArchive archive;
            DiskFolder extractFolder;
            try
            {
                archive = new ZipArchive(new DiskFile(zipFiles[0]));
                extractFolder = new DiskFolder(extractPath);

                if (archive == null || extractFolder == null)
                {
                    Console.WriteLine("Error Opening Zip File ");
                    return false;
                }
            }
            catch (Exception e)
            {
                AppStart.Log("Exception Opening Zip File", e);
                return false;
            }

            try
            {
                // Attributes are cleared after extraction so the tree can be moved and later
                // deleted.
                archive.CopyFilesTo(extractFolder, true, true);
                removeFileAttributes(extractPath);
                archive = null;
                extractFolder = null;
            }
            catch (Exception e)
            {
                AppStart.Log("Exception Copying Zip Files to Extract Directory", e);
                return false;
            }

            try
            {
                // Expected layout is Xtract\<UpdateRoot>\<zip name without .zip>\... If the
                // UpdateRoot folder is absent, nothing moves and CurBuild stays as before, yet the
                // steps below still run.
                if (Directory.Exists(Path.Combine(extractPath, cf.UpdateRoot)))
                {
                    // The zip's name names the build, e.g. "Version 2.1.zip" gives build folder
                    // "Version 2.1".
                    string newBuildDirectoryName = Path.GetFileNameWithoutExtension(zipFiles[0]);
                    string buildDirectoryRoot = Path.Combine(cf.BuildRoot, newBuildDirectoryName);

                    // An existing folder with the same build name is deleted first, because
                    // Directory.Move fails when the destination exists.
                    clearDirectory(buildDirectoryRoot, true);

                    string moveFromPath = Path.Combine(extractPath, cf.UpdateRoot);
                    moveFromPath = Path.Combine(moveFromPath, newBuildDirectoryName);

                    Directory.Move(moveFromPath, buildDirectoryRoot);
                    cf.CurBuild = newBuildDirectoryName;
                }
            }
            catch (Exception e)
            {
                // Restores only the in-memory value; nothing is written to the file on this path.
                cf.CurBuild = curBuild;
                AppStart.Log("Exception Copying Zip Files to Extract Directory", e);
                return false;
            }
            finally
            {
                archive = null;
                extractFolder = null;
            }

            try
            {
                // Persisting CurBuild here is what makes a later GetExecPath use the new build.
                cf.SaveToFile();
            }
            catch (Exception e)
            {
                AppStart.Log("Exception Copying Zip Files to Extract Directory", e);
                return false;
            }

            // Moving the zip out of the update folder is what makes IsUpdateAvail stop reporting
            // it. A file of the same name already in the processed folder is replaced.
            var processedFile = Path.Combine(cf.UpdatesProcessedDirectory, Path.GetFileName(zipFiles[0]));
    
            if (File.Exists(processedFile))
            {
                File.Delete(processedFile);
            }

            File.Move(zipFiles[0], processedFile);

            clearDirectory(extractPath, true);

            Console.WriteLine("Processing Replacement Files");

            // Points at the new build if the move succeeded, otherwise at the build that was
            // current before.
            string upgradedAppPath = Path.Combine(cf.BuildRoot, cf.CurBuild);

            string inputFolder = Path.Combine(upgradedAppPath, updateReplacementFilesFolder);
            if (Directory.Exists(inputFolder))
            {
                // Replacement files mirror paths from the drive root, e.g.
                // ReplacementFiles\Windows\a.dll targets c:\Windows\a.dll.
                processReplacementFiles(inputFolder, @"c:\", false, ref rebootRequired);
            }

            inputFolder = Path.Combine(upgradedAppPath, updateReplacementRebootRequiredFolder);
            if (Directory.Exists(inputFolder))
            {
                processReplacementFiles(inputFolder, @"c:\", true, ref rebootRequired);
            }

            inputFolder = Path.Combine(upgradedAppPath, updateBatchFileFolder);
            if (Directory.Exists(inputFolder))
            {
                processBatchFiles(inputFolder);
            }

            // Requested after the batch files finish. RebootWindows returns once the request is
            // made, so Update still returns true.
            if (rebootRequired)
            {
                Console.WriteLine("Restarting Windows to Complete Updates");
                Win32Imports.RebootWindows();
            }

            return true;
        }

        /// <summary>
        /// Replaces only files that already exist at the matching destination path. New files and
        /// subfolders with no matching destination folder are skipped. Recurses with the same
        /// folder names. An exception is logged and ends the walk of the folder where it happened.
        /// </summary>
        private void processReplacementFiles(string sourceDirectory, string destDirectory, bool requireRebootIfUpdated, ref bool restartRequired)
        {
            try
            {
                if (!Directory.Exists(sourceDirectory))
                    return;

                if (!Directory.Exists(destDirectory))
                    return;

                var files = Directory.GetFiles(sourceDirectory);
                for (int i = 0; i < files.Length; i++)
                {
                    string sourceFile = files[i];
                    string destFile = Path.Combine(destDirectory, Path.GetFileName(sourceFile));

                    if (!File.Exists(destFile))
                    {
                        continue;
                    }

                    // For the reboot pass, any difference flags a restart before copying, even
                    // when the copy then succeeds directly.
                    if (requireRebootIfUpdated && !ExtractedFileProcessor.FilesAreSame(sourceFile, destFile))
                        restartRequired = true;

                    // CopyFile can also set the flag, when the target cannot be overwritten now
                    // and the move is deferred.
                    if (!ExtractedFileProcessor.CopyFile(sourceFile, destFile, ref restartRequired))
                        Console.WriteLine("Failed to copy file: " + destFile);
                }

                var directories = Directory.GetDirectories(sourceDirectory);
                for (int i = 0; i < directories.Length; i++)
                {
                    string sourceDir = directories[i];
                    string destDir = Path.Combine(destDirectory, (new DirectoryInfo(sourceDir)).Name);

                    processReplacementFiles(sourceDir, destDir, requireRebootIfUpdated, ref restartRequired);
                }
            }
            catch (Exception e)
            {
                AppStart.Log("Exception processing replacement files", e);
            }
        }

        /// <summary>
        /// Runs each .bat file found directly in the folder, one at a time in GetFiles order,
        /// waiting for each to exit. The first exception logs and skips the remaining scripts.
        /// </summary>
        void processBatchFiles(string directory)
        {
            Console.Write("\r\nRunning Batch File(s): ");
            try
            {
                string[] batFiles = Directory.GetFiles(directory, "*.bat");

                for (int i = 0; i < batFiles.Length; i++)
                {
                    var curFile = batFiles[i];

                    var proc = System.Diagnostics.Process.Start(curFile);
                    proc.WaitForExit();
                }

                Console.WriteLine("OK");
            }
            catch (Exception e)
            {
                AppStart.Log("Error processing batch files", e);
                Console.WriteLine("Error.  Check Event Viewer");
            }
        }

        public void CreateConfigFile()
        {
            cf.CreateAppStartFile();
        }

        /// <summary>
        /// Creates any of the three configured folders that are missing; CreateDirectory also
        /// creates missing parent folders.
        /// </summary>
        public void EnsureEnvironmentIsValid()
        {
            if (!Directory.Exists(cf.BuildRoot))
                Directory.CreateDirectory(cf.BuildRoot);

            if (!Directory.Exists(cf.UpdateDirectory))
                Directory.CreateDirectory(cf.UpdateDirectory);

            if (!Directory.Exists(cf.UpdatesProcessedDirectory))
                Directory.CreateDirectory(cf.UpdatesProcessedDirectory);
        }

        /// <summary>
        /// Default result is BuildRoot\CurBuild\AppExecutable. With a redirect whose PathIsRelative
        /// is true and ServerPath is "bin", it becomes BuildRoot\CurBuild\bin\AppExecutable; when
        /// it is false, ServerPath is used as given.
        /// </summary>
        public string GetExecPath()
        {
            string path = Path.Combine(cf.BuildRoot, cf.CurBuild);
            string redirectFileName = Path.Combine(path, appstartRedirectFile);

            if (File.Exists(redirectFileName))
            {
                try
                {
                    XDocument doc;
                    // DTDs are refused and no resolver is set, so loading cannot fetch external
                    // content.
                    var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (var reader = XmlReader.Create(redirectFileName, settings))
                        doc = XDocument.Load(reader);
                    var server = doc.Element("ServerRedirect");
                    var serverPath = server.Element("ServerPath").Value;

                    bool isRelative = Boolean.Parse(server.Element("PathIsRelative").Value);
                    if (isRelative)
                        path = Path.Combine(path, serverPath);
                    else
                        path = serverPath;
                }
                catch (Exception e)
                {
                    // A parse failure (missing element, non-boolean flag) is thrown before path is
                    // reassigned, so the build folder itself is used.
                    AppStart.Log("Exception parsing server redirect file", e);
                }
            }

            return Path.Combine(path, cf.AppExecutable);
        }
    }
}
