/*
 * Runs an unattended update pass on a device with a front-panel display. It installs Windows
 * Installer 3.0 and .NET Framework 2.0 when needed, applies files from a replacement zip, copies
 * version packages onward, and reboots when a step asks for it. Main drives every step in order
 * and shows progress on both the console and the panel through writeLcd, which accepts a null
 * panel. Registry flags from RegistryAccess bracket the framework install, so an interrupted run
 * is retried on the next start. If the installer, extraction or framework step fails, the panel
 * shows a numbered failure and the process then sleeps forever, so nothing after it runs.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Vista.SystemManager;
using Microsoft.Win32;

namespace NetFramework2Updater {
  class Class1 {

    /// <summary>
    /// Zip looked for beside the executable; processReplacementFiles writes its entries under c:\.
    /// </summary>
    static string replacementFileName = "ReplacementFiles.zip";
    /// <summary>
    /// Scratch folder that the framework package is extracted into; it is deleted at the start of
    /// every extraction and then holds install.exe.
    /// </summary>
    static string netFxTempDirectory = @"c:\temp\Framework2-0";
    /// <summary>
    /// Destination for the "Version *.zip" packages copied by moveUpdateToAppStart.
    /// </summary>
    static string newUpdateDirectory = @"c:\applications\newupdate";

    [STAThread]
    static void Main(string[] args) {

      // Stays null when the panel cannot start; every later panel call either checks for null or
      // goes through writeLcd.
      UpdaterFrontPanelManager lcd = null;

      try {
        Console.Write("Initializing front panel: ");
        lcd = new UpdaterFrontPanelManager();
        lcd.BlinkEnabled = true;
        lcd.AlternateInterval = 15;
        lcd.Line2Alternate = "Do NOT Power Off";
        lcd.Startup();
        writeLcd(lcd, "Running Update", "Please Wait...");
        Console.WriteLine("OK");
      }
      catch (Exception ex) {
        // Any failure during panel setup drops the panel entirely, so the update still runs with
        // console output only.
        lcd = null;
        Console.WriteLine(ex.Message);
      }

      try {

        // check for .Net Framework 2.0
        if (!netFramework2IsInstalled) {
          try {
            // Set before any install work so that, if the install is interrupted,
            // netFramework2IsInstalled reports false on the next run even though the framework
            // folder may already exist.
            RegistryAccess.FrameworkUpdateStarted = true;

            // first make sure Windows Installer 3.0 is installed
            string lcdMessage = "Updating Installer";
            writeLcd(lcd, lcdMessage, "Please Wait...");

            Console.WriteLine("Windows Installer 3.0");
            Console.WriteLine("==================================\r\n");

            // Failures 0, 1 and 2 end the run here: the panel keeps its message and the thread
            // sleeps forever, so neither the replacement files nor the reboot step runs.
            if (!updateWindowsInstaller()) {
              writeLcd(lcd, lcdMessage, "Failed (0)");
              while (true) System.Threading.Thread.Sleep(500);
            }

            writeLcd(lcd, lcdMessage, "Success");
            System.Threading.Thread.Sleep(2000);
            Console.WriteLine("\r\nProcess completed Successfully\r\n\r\n");

            lcdMessage = "Updating Framework";
            writeLcd(lcd, lcdMessage, "Please Wait...");

            Console.WriteLine(".Net Framework 2.0 Loader");
            Console.WriteLine("==================================\r\n");

            // extract only the files we want from the .exe
            if (!extractFrameworkFiles()) {
              writeLcd(lcd, lcdMessage, "Failed (1)");
              while (true) System.Threading.Thread.Sleep(500);
            }

            if (lcd != null) lcd.StartCountDown(8);
            // now is taken after extraction, so the logged span measures only installFramework.
            DateTime now = DateTime.Now;

            // now install the framework update files
            if (!installFramework()) {
              writeLcd(lcd, lcdMessage, "Failed (2)");
              while (true) System.Threading.Thread.Sleep(500);
            }

            // Completed is set only after install.exe exits with 0 or 3010; from then on
            // netFramework2IsInstalled returns true whatever the Started flag says.
            RegistryAccess.FrameworkUpdateCompleted = true;
            if (lcd != null) lcd.StopCountDown();
            writeLcd(lcd, lcdMessage, "Success");

            System.Threading.Thread.Sleep(2000);
            Console.WriteLine("\r\nProcess completed Successfully");

            TimeSpan span = DateTime.Now.Subtract(now);

            // lets log the time it toook to install the framework...just out of curiosity
            StreamWriter sw = null;
            try {
              // Logging is best effort: any error is swallowed, and the finally block still
              // flushes and closes the writer if it was opened.
              sw = File.CreateText(@"c:\temp\frameworkinstallTime.log");
              sw.WriteLine("Time to update framework: " + span.ToString());
            } catch { } finally {
              if (sw != null) {
                sw.Flush();
                sw.Close();
                sw = null;
              }
            }
          }
          catch (Exception ex) {
            // An exception here ends only the framework section; the replacement files and the
            // update copy still run.
            Console.WriteLine("Unhandled Framework loader Exception: " + ex.Message);
          }
        }

        // now check for file processing
        bool restartRequired = false;
        if (File.Exists(Path.Combine(getAppPath(), replacementFileName))) {
          try {
            writeLcd(lcd, "Processing Files", "Please Wait...");

            Console.WriteLine("Processing Replacement Files");
            Console.WriteLine("==================================\r\n");
            if (processReplacementFiles(ref restartRequired)) {
              Console.WriteLine("Processed replacement files successfully");
            } else {
              Console.WriteLine("Failed to process replacement files");
            }
          } catch (Exception ex) {
            Console.WriteLine("Exception encountered replacing files: " + ex.Message);
          }
        }

        // lets make sure that we are going to re-check for an update
        if (!moveUpdateToAppStart() || restartRequired) {
          Console.WriteLine("Rebooting to complete update(s)");
          runProcess("Shutdown.exe", "-t 1 -f -r");
          if (lcd != null) lcd.Shutdown();
          lcd = null;
          while (true) System.Threading.Thread.Sleep(1000);
        }
      }
      catch (Exception ex) {
        Console.WriteLine("Unhandled application exception: " + ex.Message);
      }
      finally {
        // Reached on normal completion and after an unhandled exception, but not on the reboot
        // path, which never leaves its loop.
        if (lcd != null) lcd.Shutdown();
        lcd = null;
      }
    }

    // writeLcd will not throw exceptions. if there is an exception,
    // it is ignored.  Therefore the value of the lcd doesn't matter.
    // if it is null, no exception will be thrown.
    private static void writeLcd(UpdaterFrontPanelManager lcd, string line1, string line2) {
      if (lcd == null) return;
      // Passes the panel's current alternate text back in, so this overload changes only the two
      // main lines.
      writeLcd(lcd, line1, line2, lcd.Line2Alternate);
    }

    private static void writeLcd(UpdaterFrontPanelManager lcd, string line1, string line2, string line2Alternate) {
      if (lcd == null) return;
      // Panel errors are swallowed so a display problem never interrupts the update.
      try {
        lcd.Line1 = line1;
        lcd.Line2 = line2;
        lcd.Line2Alternate = line2Alternate;
      } catch { }
    }

    private static bool netFramework2IsInstalled {
      get {
        // Order matters. The Completed flag wins. A Started flag without Completed means an
        // earlier install was interrupted, so false is returned even if the v2.0.50727 folder
        // exists. Only when neither flag is set does the folder decide.
        if (RegistryAccess.FrameworkUpdateCompleted) return true;
        if (RegistryAccess.FrameworkUpdateStarted) return false;
        if (Directory.Exists(@"c:\windows\microsoft.net\framework\v2.0.50727")) return true;
        return false;
      }
    }

    // replacement file section
    private static bool processReplacementFiles(ref bool restartRequired) {
      // One 4 KB buffer is reused for every entry.
      byte[] buffer = new byte[4096];
      try {
        string fileName = Path.Combine(getAppPath(), replacementFileName);
        // A missing zip counts as success.
        if (!File.Exists(fileName)) return true;

        Console.Write("Processing Replacement Files: ");

        ZipFile file = null;
        try {
          using (FileStream fs = File.OpenRead(fileName)) {
            file = new ZipFile(fs);
            foreach (ZipEntry tempEntry in file) {
              // Each entry name is resolved under c:\; a name that would land outside it is
              // skipped rather than failing the whole run.
              string tempFileName = getReplacementTarget(@"c:\", tempEntry.Name);
              if (tempFileName == null) {
                Console.WriteLine(" - Skipping entry outside target directory: " + tempEntry.Name);
                continue;
              }
              // A folder entry only makes its folder; a file's folder is made before it is written.
              if (tempEntry.IsDirectory) {
                Directory.CreateDirectory(tempFileName);
                continue;
              }
              // The entry is first written next to its target with a .new suffix, and MoveFile
              // then replaces the target from it; an old .new file is deleted so File.Create
              // starts fresh.
              string extractedFileName = tempFileName + ".new";
              try {
                Directory.CreateDirectory(Path.GetDirectoryName(tempFileName));
                if (File.Exists(extractedFileName)) File.Delete(extractedFileName);
                Stream tempInputStream = file.GetInputStream(tempEntry);
                using (FileStream output = File.Create(extractedFileName)) {
                  int readBytes = 0;
                  do {
                    // Copies in 4096-byte chunks until Read returns 0.
                    readBytes = tempInputStream.Read(buffer, 0, 4096);
                    if (readBytes > 0) output.Write(buffer, 0, readBytes);
                  } while (readBytes > 0);
                }
              }
              catch (Exception ex) {
                Console.WriteLine(" - Exception unpacking {0}: {1}", Path.GetFileName(tempFileName), ex.Message);
                // A failed unpack skips the remaining entries and reports failure; files already
                // moved stay in place.
                return false;
              }

              // A failed move is only logged and the loop goes on; it does not change the return
              // value.
              if (!ExtractedFileProcessor.MoveFile(extractedFileName, tempFileName, ref restartRequired)) {
                Console.WriteLine(" - Failed to move file: " + Path.GetFileName(tempFileName));
              }
            }
          }

          // True once every entry has been visited, even if some moves failed.
          return true;
        } finally {
          // This finally runs before the outer catch, so the ZipFile is closed on every path.
          if (file != null) {
            file.Close();
            file = null;
          }
        }
      } catch (Exception ex) {
        Console.WriteLine(" - Exception in main loop: " + ex.Message);
        return false;
      }
    }

    private static string getReplacementTarget(string baseDirectory, string entryName) {
      // GetFullPath collapses .. segments. For example, entry windows\a.dll gives c:\windows\a.dll
      // and is kept, while an absolute entry such as d:\a.dll makes Path.Combine ignore root and
      // fails the prefix test.
      string root = Path.GetFullPath(baseDirectory);
      if (!root.EndsWith(Path.DirectorySeparatorChar.ToString())) root += Path.DirectorySeparatorChar;
      string target = Path.GetFullPath(Path.Combine(root, entryName));
      // Rejects a target that equals the root or does not start with it; the comparison ignores
      // case.
      if (target.Length <= root.Length || string.Compare(target, 0, root, 0, root.Length, true) != 0) return null;
      return target;
    }

    // Windows Installer 3.0 section
    private static bool updateWindowsInstaller() {
      try {
        Console.Write("Running Update for Windows Installer 3.0: ");
        string sFile = Path.Combine(getAppPath(), "WindowsInstaller.exe");
        // The installer's exit code is not checked; success means it started and exited.
        return runProcess(sFile, "/quiet /norestart");
      } catch (Exception ex) {
        Console.WriteLine(ex.Message);
        return false;
      }
    }

    // .Net Framework 2.0 section
    private static bool extractFrameworkFiles() {
      try {
        Console.Write("Extracting required framework files: ");
        string sFile = Path.Combine(getAppPath(), "dotnetfx.exe");

        // make sure that the destination directory is completely empty
        if (Directory.Exists(netFxTempDirectory)) {
          clearReadOnlyFlag(netFxTempDirectory);
          Directory.Delete(netFxTempDirectory, true);
        }

        // extract the .Net framework 2.0
        bool rtn = runProcess(sFile, "/c /t:" + netFxTempDirectory);
        Console.WriteLine(rtn ? "OK" : "Failed");
        return rtn;
      } catch (Exception ex) {
        Console.WriteLine(ex.Message);
        return false;
      }
    }

    /// <summary>
    /// Walks the tree depth-first, clearing only the ReadOnly bit and keeping every other
    /// attribute.
    /// </summary>
    private static void clearReadOnlyFlag(string directory) {
      foreach (string sFile in Directory.GetFiles(directory)) {
        FileAttributes attributes = File.GetAttributes(sFile);
        if ((attributes & FileAttributes.ReadOnly) > 0) {
          attributes = attributes & (~FileAttributes.ReadOnly);
          File.SetAttributes(sFile, attributes);
        }
      }
      foreach (string subDir in Directory.GetDirectories(directory)) {
        clearReadOnlyFlag(subDir);
      }
    }

    private static bool installFramework() {
      try {
        Console.Write("Installing .Net 2.0 Framework: ");
        string sFile = Path.Combine(netFxTempDirectory, "install.exe");
        // Only this step checks the exit code, so only 0 or 3010 count as success.
        bool rtn = runProcess(sFile, "/q", true);
        Console.WriteLine(rtn ? "OK" : "Failed");
        return rtn;
      } catch (Exception ex) {
        Console.WriteLine(ex.Message);
        return false;
      }
    }

    private static bool moveUpdateToAppStart() {
      try {
        Console.Write("Moving Update File(s) to NewUpdate: ");
        // Pauses 5 seconds before copying.
        System.Threading.Thread.Sleep(5000);

        if (!Directory.Exists(newUpdateDirectory)) Directory.CreateDirectory(newUpdateDirectory);

        // Takes files named "Version ..." in the executable's folder; only those with a .zip
        // extension (any case) are copied, overwriting existing copies.
        string[] files = Directory.GetFiles(getAppPath(), "Version *.*");

        for(int i = 0; i < files.Length; i++) {
          string fileName = files[i];
          string extension = Path.GetExtension(fileName);
          if (string.Compare(extension, ".zip", true) == 0) {
            string destination = Path.Combine(newUpdateDirectory, Path.GetFileName(fileName));
            File.Copy(fileName, destination, true);
          }
        }

        Console.WriteLine("OK");
        return true;
      } catch (Exception ex) {
        Console.WriteLine(ex.Message);
        return false;
      }
    }

    // utility functions
    private static string getAppPath() {
      // Folder of the running executable; the bundled installers and the replacement zip are all
      // looked up here.
      string str = Assembly.GetExecutingAssembly().Location;
      str = Path.GetDirectoryName(str);
      return str;
    }

    /// <summary>
    /// Returns true once the process has exited, with checkExitCode only on exit code 0 or 3010
    /// (success, restart needed); otherwise false, as when it could not be started.
    /// </summary>
    private static bool runProcess(string processName, string args, bool checkExitCode = false) {
      Process p = null;
      try {
        ProcessStartInfo info = new ProcessStartInfo(processName, args);
        p = Process.Start(info);
        // Blocks until the child exits, with no timeout.
        p.WaitForExit();
        return !checkExitCode || p.ExitCode == 0 || p.ExitCode == 3010;
      } catch (Exception ex) {
        Console.WriteLine("Process Exception: " + ex.Message);
        return false;
      }
    }
  }

}
