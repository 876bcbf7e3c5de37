/*
 * Keeps a server executable updated and running in a supervisor loop. Each pass of Main creates a
 * fresh AppUpdater and stops if another copy of this program is running. It then ensures and loads
 * the config, validates the environment, applies available updates (up to ten attempts, possibly
 * rebooting), and waits on the executable, starting it if it is not already running. Every stage
 * catches and logs its own exceptions so the loop carries on, and all Log overloads funnel into
 * one method that writes to the console and the Windows event log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Vista.Updater
{
    class AppStart
    {
        /// <summary>
        /// The build number is shown in the console title and the first log entry, and is part of
        /// the event log source name, e.g. "AppStart (Build 114)". Changing it therefore changes
        /// the source that entries are filed under.
        /// </summary>
        private const int build = 114;

        [STAThread]
        static int Main()
        {
            int iRetVal = 0;
            Console.Title = string.Format("Vista Application Updater (Build {0})", build);
            Log(string.Format("Starting Updater: Build {0}", build), EventLogEntryType.Information);
            Console.WriteLine("============================================");
            // Every stage reruns on each pass. The loop is left only when another instance is
            // found or an executable started here exits with a non-zero code.
            while(true)
            {
                // A new client is created on every pass, so no client object state carries over
                // from the previous pass.
                AppUpdater client = new AppUpdater();

                // This check runs on every pass, not just at startup, so a second copy started
                // later still stops this loop.
                if(AnotherInstanceRunning)
                {
                    Log("Another instance of Updater is already running.  Exiting...", EventLogEntryType.Warning);
                    break;
                }

                //Ensure that the config file exists
                try
                {
                    // A failure to create the file is only logged, and loading is still attempted
                    // below.
                    if(!client.ConfigFileExists)
                    {
                        Log("WARNING: Config file missing - Attempting to re-generate", EventLogEntryType.Warning);
                        client.CreateConfigFile();
                    }
                }
                catch(Exception ex)
                {
                    Log("Exception validating/creating config file.", ex);
                }

                //Load config file            
                try
                {
                    Console.WriteLine("Loading AppStart Configuration File");
                    if(!client.LoadConfigFile())
                        Log("Configuration file failed to load properly.", EventLogEntryType.Warning);
                }
                catch(Exception ex)
                {
                    Log("ERROR: Exception Loading AppStart Configuration File.", ex);
                }

                //Ensure that environment is valid
                try
                {
                    Console.WriteLine("Validating AppStart Environment");
                    client.EnsureEnvironmentIsValid();
                }
                catch(Exception ex)
                {
                    Log("Exception validating AppStart environment", ex);
                }

                //Download updates
                try
                {
                    Console.WriteLine("Checking for Updates");
                    // The condition is re-evaluated before each attempt. The loop ends when
                    // IsUpdateAvail reports false, after a success that needs no reboot, or after
                    // 10 attempts. A failed Update or an exception moves on to the next attempt.
                    for(int i = 0; client.IsUpdateAvail && i < 10; i++)
                    {
                        try
                        {
                            Log(string.Format("Update Found, Updating (Attempt {0})... ", i + 1), EventLogEntryType.Information);
                            bool rebootRequired = false;
                            if(!client.Update(ref rebootRequired))
                            {
                                Console.WriteLine("Failed");
                            }
                            else
                            {
                                if(rebootRequired)
                                {
                                    Console.WriteLine("Rebooting to complete update");
                                    Win32Imports.RebootWindows();
                                    // After the reboot request the thread sleeps forever, so this
                                    // pass never reaches the launch stage below.
                                    while(true)
                                    {
                                        System.Threading.Thread.Sleep(1000);
                                    }
                                }
                                else
                                {
                                    Console.WriteLine("OK");
                                    break;
                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            Log("Exception processing update.", ex);
                        }
                    }
                }
                catch(Exception ex)
                {
                    Log("Exception updating (2)", ex);
                }

                //Ensure that executable is running
                try
                {
                    Console.WriteLine("Looking for Executable");
                    string execPath = client.GetExecPath();
                    bool WaitForExistingProcess = false;
                    Process execProc = null;
                    // Processes are matched by file name without extension; for example, a path
                    // ending in Server.exe looks for processes named Server. The first match is
                    // the one that gets waited on.
                    Process[] processes = Process.GetProcessesByName(Path.    GetFileNameWithoutExtension(execPath));
                    if(null != processes && processes.Length > 0)
                        execProc = processes[0];
                    // An instance already running is waited on, but its exit code is never read,
                    // and its end always starts a new pass.
                    if(null != execProc)
                    {
                        WaitForExistingProcess = true;
                        Log("Server instance already running.  Waiting for instance to complete", EventLogEntryType.Warning);
                    }
                    else if(File.Exists(execPath))
                    {
                        Console.WriteLine("Launching Executable: {0}", execPath);
                        ProcessStartInfo details = new ProcessStartInfo()
                        {
                            FileName = execPath,
                            WorkingDirectory = Path.GetDirectoryName(execPath)
                        };
                        execProc = Process.Start(details);
                    }
                    else
                    {
                        // Sleeping a second before the next pass keeps a missing executable from
                        // making the loop spin at full speed.
                        Log("Executable not found", EventLogEntryType.Warning, execPath);
                        System.Threading.Thread.Sleep(1000);
                    }

                    if(null != execProc)
                    {
                        try
                        {
                            execProc.WaitForExit();
                            if(WaitForExistingProcess)
                            {
                                Log("Server process has exited, restarting AppStart loop", EventLogEntryType.Information);
                                continue;
                            }
                            else
                            {
                                // Only a process started in this pass has its exit code checked.
                                // Zero starts another pass, meaning an update check and then a
                                // relaunch; any other value leaves the loop.
                                int exitCode = execProc.ExitCode;
                                Log("Server process has exited.", EventLogEntryType.Information,    string.Format("Exit Code: {0}", exitCode));
                                if(exitCode != 0)
                                    break;
                            }
                        }
                        catch(Exception ex)
                        {
                            Log("Exception waiting for process to exit.", ex);
                        }
                    }
                }
                catch(Exception ex)
                {
                    Log("Exception in process run loop.", ex);
                }
            }
            // iRetVal is not assigned after its initialisation, so Main returns 0 however the loop
            // ends.
            return iRetVal;
        }

        /// <summary>
        /// The process name comes from the executing assembly's name. Any process with that name
        /// and a different Id makes this true; otherwise the answer comes from
        /// MonoProcesses.AnotherInstanceRunning, given the same name and the current Id.
        /// </summary>
        protected static bool AnotherInstanceRunning
        {
            get
            {
                string procName = Assembly.GetExecutingAssembly().GetName().Name;
                Process currentProc = Process.GetCurrentProcess();
                Process[] processes = Process.GetProcessesByName(procName);
                if(null != processes)
                {
                    foreach(Process proc in processes)
                    {
                        if(proc.Id != currentProc.Id)
                            return true;
                    }
                }
                return Vista.Diagnostics.MonoProcesses.AnotherInstanceRunning(procName, currentProc.Id);
            }
        }

        public static void Log(string sourceMessage, EventLogEntryType messageType)
        {
            // Passing string.Empty means the event log message is just the source text followed by
            // two empty line breaks.
            Log(sourceMessage, messageType, string.Empty);
        }

        public static void Log(string sourceMessage, Exception ex)
        {
            // A null exception is still logged as an Error, with a placeholder text in place of
            // the message and stack trace.
            if(null == ex)
                Log(sourceMessage, EventLogEntryType.Error, "No Exception Data Available");
            else
                Log(sourceMessage, EventLogEntryType.Error, string.Format("Exception:\r\n{0}\r\n\r\nStack Trace:\r\n{1}", ex.Message, ex.StackTrace));
        }

        /// <summary>
        /// All logging ends here. The console gets only the short message, while the event log gets
        /// it together with the additional info. Any exception from writing the console or the
        /// event entry is caught and printed, so logging never throws to its caller.
        /// </summary>
        public static void Log(string sourceMessage, EventLogEntryType messageType, string additionalInfo)
        {
            try
            {
                Console.WriteLine(sourceMessage);
                string source = string.Format("AppStart (Build {0})", build);
                string message = string.Format("{0}\r\n\r\n{1}", sourceMessage, additionalInfo);
                EventLog.WriteEntry(source, message, messageType);
            }
            catch(Exception ex)
            {
                Console.WriteLine("\r\n\r\nException writing log: {0}\r\n\r\n", ex.Message);
            }
        }
    }
}
