/*
 * Keeps two persistent flags for the framework install in the current user's registry hive, stored
 * as string values "1" or "0" under a fixed subkey of Software. CreateSubKey makes that subkey on
 * first use, so a read never fails just because it is missing. A read treats a missing value, an
 * error or anything other than "1" as false, and a write swallows errors, so callers only ever see
 * true or false.
 */
using System;
using Microsoft.Win32;

namespace NetFramework2Updater {
  public class RegistryAccess {
    public static bool FrameworkUpdateStarted {
      get {
        RegistryKey key = null;
        try {
          key = Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("Vista Systems").CreateSubKey("SpyderServer");
          object value = key.GetValue("FrameworkUpdateStarted");
          if (value == null) return false;
          // Compared as text, so a DWORD value of 1 would also read as true, because its ToString
          // is "1".
          return value.ToString() == "1" ? true : false;
        }
        catch (Exception ex) {
          Console.WriteLine("Exception getting FrameworkUpdateStarted: " + ex.Message);
          return false;
        }
        finally {
          // Closes the leaf key on every path.
          if (key != null) key.Close();
        }
      }
      set {
        RegistryKey key = null;
        try {
          key = Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("Vista Systems").CreateSubKey("SpyderServer");
          key.SetValue("FrameworkUpdateStarted", value ? "1" : "0");
        }
        catch (Exception ex) { }
        finally {
          if (key != null) key.Close();
        }
      }
    }

    public static bool FrameworkUpdateCompleted {
      get {
        RegistryKey key = null;
        try {
          key = Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("Vista Systems").CreateSubKey("SpyderServer");
          object value = key.GetValue("FrameworkUpdateCompleted");
          if (value == null) return false;
          return value.ToString() == "1" ? true : false;
        }
        catch (Exception ex) {
          Console.WriteLine("Exception getting FrameworkUpdateCompleted: " + ex.Message);
          return false;
        }
        finally {
          if (key != null) key.Close();
        }
      }
      set {
        RegistryKey key = null;
        try {
          key = Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("Vista Systems").CreateSubKey("SpyderServer");
          key.SetValue("FrameworkUpdateCompleted", value ? "1" : "0");
        }
        catch (Exception ex) { }
        finally {
          if (key != null) key.Close();
        }
      }
    }
  }
}
