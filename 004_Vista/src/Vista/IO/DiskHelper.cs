using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Vista.Diagnostics;

namespace Vista.IO {
  /// <summary>
  /// Helpers for removing leftover temporary files.
  /// </summary>
  public static class DiskHelper {

    /// <summary>
    /// Runs ClearWindowsTempFiles on a non-blocking worker thread.
    /// </summary>
    /// <remarks>Use this method with great care as it will delete any *.tmp files that are not open by an existing process.</remarks>
    public static void ClearWindowsTempFilesAsync() {
      // Runs on a pool thread; any exception from listing the directory is not caught there.
      ThreadPool.QueueUserWorkItem(state => ClearWindowsTempFiles());
    }

    /// <summary>
    /// Deletes all of the .tmp files that are present in the Windows temp directory.  
    /// </summary>
    /// <remarks>Use this method with great care as it will delete any *.tmp files that are not open by an existing process.</remarks>
    public static void ClearWindowsTempFiles() {
      string[] tempFiles = System.IO.Directory.GetFiles(System.IO.Path.GetTempPath(), "*.tmp");
      // Files are deleted in parallel; one failing deletion, such as a file still open, is logged
      // and does not stop the rest.
      Parallel.ForEach(tempFiles, file => {
        try {
          System.IO.File.Delete(file);
        }
        catch (Exception ex) {
          TraceQueue.Trace("Unable to remove temporary file: " + ex.Message, TracingLevel.Warning);
        }
      });
    }
  }
}
