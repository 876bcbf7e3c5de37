/*
 * Process-wide image cache for the display simulator. GetImage either returns an image already
 * decoded or queues the request and returns null while a background thread loads it. The worker
 * takes each queued file from the client's image folder or temp image folder, or else fetches it
 * through the system manager client. It then decodes the file, caches it under its lower-cased
 * bare file name and raises ImageLoadCompleted. Files that cannot be found or fetched go on an
 * unavailable list, so later requests return null at once until forceReload is used. Startup must
 * run before requests are served, and Shutdown stops the thread and empties all three lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Media;
using Vista.Diagnostics;
using WpfControls.ValueConverters;
using Vista.SystemManager.Net;

namespace Vista.Controls.DisplaySimulator
{
    public class GlobalTextures
    {
        private Thread                          textureLoadThread;
        /// <summary>
        /// Wakes the worker when a request is queued or on Shutdown; the worker also wakes on its
        /// own after one second.
        /// </summary>
        private readonly AutoResetEvent         textureLoadReset        = new AutoResetEvent(false);
        private readonly object                 loadListLock            = new object();
        /// <summary>
        /// Pending requests holding the caller's full path; the worker always takes element 0, so
        /// requests are served in arrival order.
        /// </summary>
        private readonly List<GlobalTextureLoadInfo>  loadList          = new List<GlobalTextureLoadInfo>();
        private readonly object                 loadedFilesLock         = new object();
        /// <summary>
        /// Cache keyed by lower-cased file name without folder, so the same name in two folders
        /// shares one entry.
        /// </summary>
        private readonly List<GlobalTextureLoadedFile> loadedFiles      = new List<GlobalTextureLoadedFile>();
        private readonly object                 unavailableFilesLock    = new object();
        /// <summary>
        /// Lower-cased names that failed to resolve or fetch; GetImage returns null for these
        /// unless forceReload is set.
        /// </summary>
        private readonly List<string>           unavailableFiles        = new List<string>();

        /// <summary>
        /// Raised from the loader thread with the lower-cased bare name, so handlers run on that
        /// thread.
        /// </summary>
        public event ImageLoadHandler           ImageLoadCompleted;

        /// <summary>
        /// The private constructor makes this the only instance.
        /// </summary>
        public static GlobalTextures            Instance                { get; } = new GlobalTextures();
        
        protected void OnImageLoadCompleted(string fileName)
        {
            ImageLoadCompleted?.Invoke(this,fileName);
        }

        private GlobalTextures()
        {
        }

        public bool Running { get; private set; }

        public Vista.SystemManager.Net.SystemMgrClient SMC    { get; private set; } 

        /// <summary>
        /// Calls Shutdown first so a second Startup drops the old thread and caches. It always
        /// returns true, and the background thread does not keep the process alive.
        /// </summary>
        public bool Startup(Vista.SystemManager.Net.SystemMgrClient smc)
        {
            Shutdown();

            Running = true;

            SMC = smc;

            textureLoadThread = new Thread(loadThreadWorker) { Name="Simulator Texture Loader", IsBackground = true };

            textureLoadThread.Start();

            return true;
        }

        /// <summary>
        /// Clearing Running and then signalling lets the worker leave its wait and exit the loop.
        /// It is given ten seconds before Abort, and the lists are cleared only after it has
        /// stopped.
        /// </summary>
        public void Shutdown()
        {
            Running = false;

            if (textureLoadThread!=null)
            {
                textureLoadReset.Set();

                if (!textureLoadThread.Join(10000))
                {
                    textureLoadThread.Abort();
                }

                textureLoadThread = null;
            }

            SMC = null;
            
            lock(loadedFilesLock)
            {
                loadedFiles.Clear();
            }

            lock (loadListLock)
            {
                loadList.Clear();
            }

            lock (unavailableFilesLock)
            {
                unavailableFiles.Clear();
            }
        }


        public bool IsImageLoaded(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return false;

            // Path.GetFileName strips folders, so "C:\img\Logo.PNG" is looked up as "logo.png".
            string fileNameOnly = Path.GetFileName(fileName).ToLower();

            lock (loadedFilesLock)
            {
                if (loadedFiles.FirstOrDefault(file => file.FileName == fileNameOnly) == null) return false;
            }

            return true;
        }

        public void RemoveImageFromCache(string fileName)
        {
            lock (loadedFilesLock)
            {
                // Entries are stored lower-cased, so the case-insensitive match finds them
                // whatever case the caller used.
                var tempfile = Path.GetFileName(fileName);
                var i = loadedFiles?.FirstOrDefault(file => file.FileName.Equals(tempfile, StringComparison.OrdinalIgnoreCase));
                if (i != null)
                {
                    loadedFiles.Remove(i);
                }
            }
        }

        /// <summary>
        /// A null result does not mean failure; callers wait for ImageLoadCompleted and call again.
        /// With forceReload the unavailable check is skipped and any cached entry is dropped, so
        /// the file is queued again.
        /// </summary>
        public ImageSource GetImage(string fileName, bool forceReload = false, bool blockUntilComplete = false)
        {
            if (string.IsNullOrEmpty(fileName)) return null;

            string fileNameOnly = Path.GetFileName(fileName).ToLower();

            if (!forceReload)
            {
                lock(unavailableFilesLock)
                {
                    if (unavailableFiles.Contains(fileNameOnly)) return null;
                }
            }

            lock (loadedFilesLock)
            {
                GlobalTextureLoadedFile loadedFile = loadedFiles.FirstOrDefault(file => file.FileName == fileNameOnly);

                if (loadedFile != null)
                {
                    if (forceReload)
                        loadedFiles.Remove(loadedFile);
                    else
                        return loadedFile.Image;
                }
            }

            lock (loadListLock)
            {
                // A file already queued is not added twice; queued entries hold full paths, so
                // bare lower-cased names are compared.
                GlobalTextureLoadInfo loadFile = loadList.FirstOrDefault(file =>
                {
                    string filename = Path.GetFileName(file.FileName);
                    return filename != null && filename.ToLower()==fileNameOnly ;
                });

                if (loadFile == null)
                {
                    loadList.Add(new GlobalTextureLoadInfo(fileName));
                    textureLoadReset.Set();
                    return null;
                }
            }

            return null;
        }

        private void loadThreadWorker()
        {
            while(Running)
            {
                try
                {
                    // When the queue is empty, the worker waits until signalled or one second
                    // passes, then loops to recheck Running.
                    if (loadList.Count==0)
                    {
                        textureLoadReset.WaitOne(1000);

                        if (loadList.Count==0)
                        {
                           continue;
                        }
                    }
                    
                    GlobalTextureLoadInfo loadInfo = loadList[0];

                    string fileNameOnly = Path.GetFileName(loadInfo.FileName).ToLower();

                    lock (unavailableFilesLock)
                    {
                        // This request is a fresh attempt, so any earlier failure mark for the
                        // name is cleared.
                        if (unavailableFiles.Contains(fileNameOnly)) unavailableFiles.Remove(fileNameOnly);
                    }                    

                    // Local folders are tried first, and a found path replaces FileName so the
                    // local copy is decoded.
                    string fileLocation = GetFileLocationFromImageFolderOrTempImageFolder(loadInfo.FileName);
          
                    if (!string.IsNullOrWhiteSpace(fileLocation))
                    {
                        loadInfo.FileName = fileLocation;
                    }
                    else
                    {
                        // Otherwise the file is fetched only when the client is connected with
                        // Read access. Any failure marks the name unavailable and dequeues it
                        // without raising the event.
                        if (!SMC.IsConnected || SMC.CurrentAccessType != AccessType.Read || !SMC.GetFile(loadInfo.FileName, loadInfo.FileName, null))
                        {
                            lock (unavailableFilesLock)
                            {
                                unavailableFiles.Add(fileNameOnly);
                            }

                            lock (loadListLock)
                            {
                                loadList.RemoveAt(0);
                            }

                            continue;
                        }
                    }

                    //If image was in loaded file - remove it.

                    lock(loadedFilesLock)
                    {
                        // Removing the old entry means at most one entry per name exists after the
                        // add below. Meanwhile the name is still queued, so GetImage does not
                        // queue it again.
                        GlobalTextureLoadedFile loadedFile = loadedFiles.FirstOrDefault(file => file.FileName == fileNameOnly);
                        if (loadedFile != null)
                            loadedFiles.Remove(loadedFile);
                    }

                    // An unreadable file stays at the head of the queue and is retried every
                    // second.
                    if (!Vista.IO.FileSystemHelper.IsFileReadable(loadInfo.FileName))
                    {
                        Thread.Sleep(1000);
                        continue;
                    }

                    // CreatedDate is set here as well as in the constructor, so it reflects when
                    // decoding finished.
                    GlobalTextureLoadedFile newFile = new GlobalTextureLoadedFile()
                    {
                        Image       = ImageSourceHelper.GetImageSource(loadInfo.FileName,512),
                        CreatedDate = DateTime.Now,
                        FileName    = fileNameOnly,
                    };

                    lock (loadedFilesLock)
                    {
                        loadedFiles.Add(newFile);
                    }

                    lock (loadListLock)
                    {
                        // Removed by reference; the entry is still at the head because only this
                        // thread dequeues in the normal path.
                        loadList.Remove(loadInfo);
                    }

                    // Raised after the entry is cached, so a handler calling GetImage receives the
                    // image.
                    OnImageLoadCompleted(fileNameOnly);
                }
                catch (Exception ex)
                {
                    // The exception is logged and the item at the head of the queue is dropped,
                    // so the loop carries on with the next request.
                    TraceQueue.Warn(this, "Exception loading texture: " + ex.Message);

                    // The failing head item is dropped so one bad file does not stall the rest of
                    // the queue.
                    lock (loadListLock)
                    {
                        if (loadList.Count > 0) loadList.RemoveAt(0);
                    }
                }
            }

        }

        /// <summary>
        /// Returns the path in ImageFolder if the file exists there, else in TempImageFolder, else
        /// an empty string, which the caller treats as not local.
        /// </summary>
        private string GetFileLocationFromImageFolderOrTempImageFolder(string fileName)
        {
            var f = Path.Combine(SMC.ImageFolder, Path.GetFileName(fileName) ?? string.Empty);

            if (File.Exists(f))
                return f;

            f = Path.Combine(SMC.TempImageFolder, Path.GetFileName(fileName) ?? string.Empty);

            return File.Exists(f) ? f : string.Empty;
        }
    }

    /// <summary>
    /// One cache entry; FileName holds the lower-cased bare name used for every lookup.
    /// </summary>
    public class GlobalTextureLoadedFile
    {
        public DateTime CreatedDate { get; set; }
        public ImageSource Image    { get; set; }
        public string FileName      { get; set; }

        public GlobalTextureLoadedFile()
        {
            CreatedDate = DateTime.Now; 
        }
    }

}
