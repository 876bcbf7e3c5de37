/*
 * Replaces one file with its freshly extracted copy. It skips the file when the version strings
 * match; otherwise it copies over the target at once. If that throws, it asks Windows to do the
 * replacement at the next reboot and records that a restart is needed.
 */
using System;
using System.IO;

namespace NetFramework2Updater {
  public partial class ExtractedFileProcessor {

    /// <summary>
    /// Private constructor: only the static members are used.
    /// </summary>
    private ExtractedFileProcessor() { }

    /// <summary>
    /// Returns false unless the ".new" file exists; a target not yet present is created. Matching
    /// version strings count as done and leave the ".new" file in place.
    /// </summary>
    public static bool MoveFile(string tempFileName, string targetFileName, ref bool restartRequired) {
      if (!File.Exists(tempFileName)) return false;
  
      // The version check runs only when a target exists; if either version is null, the file goes
      // on to be replaced.
      if (File.Exists(targetFileName)) {
        string version1 = GetVersion(targetFileName);
        string version2 = GetVersion(tempFileName);
        if (version1 != null && version2 != null && string.Compare(version1, version2) == 0) return true;
      }

      try {
        // Overwrites the target, then removes the .new file; if either call throws, the deferred
        // path below is tried.
        File.Copy(tempFileName, targetFileName, true);
        File.Delete(tempFileName);
        return true;
      } catch (Exception) {
      }

      try {
        int flags = 5; // MOVEFILE_REPLACE_EXISTING | MOVEFILE_DELAY_UNTIL_REBOOT
        bool result = Win32Imports.MoveFileEx(tempFileName, targetFileName, flags);
        // Success here only queues the move, so the caller is told that a restart is required.
        if (result) restartRequired = true;
        return result;
      } catch (Exception) {
        return false;
      }
    }
  }

  public class Win32Imports {
    [System.Runtime.InteropServices.DllImport("kernel32.dll")]
    public	static extern bool MoveFileEx(string existingFileName, string newFileName, int deleteFlags);

    [System.Runtime.InteropServices.DllImport("version.dll")]
    public static extern bool GetFileVersionInfo(string sFileName, int handle, int size, byte[] infoBuffer);

    [System.Runtime.InteropServices.DllImport("version.dll")]
    public static extern int GetFileVersionInfoSize(string sFileName, out int handle);

    [System.Runtime.InteropServices.DllImport("version.dll")]
    public static extern bool VerQueryValue(byte[] pBlock, string pSubBlock, out string pValue, out uint len);
    [System.Runtime.InteropServices.DllImport("version.dll")]
    public unsafe static extern bool VerQueryValue(byte[] pBlock, string pSubBlock, out short *pValue, out uint len);
  }
}
