using System;
using System.Diagnostics;
using System.IO;

namespace Vista.Diagnostics
{
    /// <summary>
    /// Under Mono another program shows the runtime's process name ("mono") rather than its
    /// assembly name, so there a copy of a program is known by its command line, which names
    /// processName.exe. Elsewhere this finds nothing, and the process-name lookup stands alone.
    /// </summary>
    public static class MonoProcesses
    {
        public static bool AnotherInstanceRunning(string processName, int thisProcessId)
        {
            if (Type.GetType("Mono.Runtime") == null)
                return false;
            foreach (string host in new string[] { "mono", "mono-sgen" })
                foreach (Process p in Process.GetProcessesByName(host))
                {
                    try
                    {
                        if (p.Id == thisProcessId)
                            continue;
                        foreach (string arg in File.ReadAllText("/proc/" + p.Id + "/cmdline").Split('\0'))
                            if (string.Compare(Path.GetFileName(arg), processName + ".exe", true) == 0)
                                return true;
                    }
                    catch (Exception) { } // gone meanwhile, or its command line cannot be read
                }
            return false;
        }
    }
}
