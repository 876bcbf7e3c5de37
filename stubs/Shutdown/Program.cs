// Stand-in for Windows' Shutdown.exe, written from the updaters' calls ("-r -f -t 1": restart,
// force, after 1 s). It never restarts this machine: it says what was asked on the console and
// notes it in restart-requested.txt in the working folder, where a run or a test can see it.
using System;
using System.IO;

namespace Shutdown
{
    static class Program
    {
        static int Main(string[] args)
        {
            string request = string.Join(" ", args);
            bool restart = Array.Exists(args, a => a == "-r" || a == "/r");
            string text = (restart ? "Restart" : "Shutdown") + " requested (" + request + "); this machine is left running.";
            Console.WriteLine(text);
            File.AppendAllText(Path.Combine(Directory.GetCurrentDirectory(), "restart-requested.txt"), DateTime.Now.ToString("s") + " " + text + Environment.NewLine);
            return 0;
        }
    }
}
