using System;
using System.Collections.Generic;
using System.Threading;
using Common = FenvoRix;

namespace Vista.SystemManager.Diagnostics
{
    /// <summary>
    /// Polls frame diagnostics round-robin, one module per signal, on a background thread; full
    /// updates and counter resets run on the caller's thread under the same lock.
    /// </summary>
    [Serializable]
    public class ServerDiagnosticsManager
    {
        #region Private Members
        private bool running;
        private object lockObject = new object();
        /// <summary>The frames being monitored.</summary>
        private SortedList<int, FrameDiagnostics> frames;
        private DateTime lastUpdate;
        private SystemMgr sys;
        private AutoResetEvent resetEvent;
        /// <summary>The thread responsible for module updates.</summary>
        private Thread monitorThread;
        /// <summary>The ID of the frame to be checked next.</summary>
        private int nextFrameToPoll;
        /// <summary>The port number of the frame which needs to be checked next.</summary>
        private int nextPortToPoll;
        #endregion

        #region Public Members
        #region Events
        public event EventHandler FullUpdateCompleted;
        public event FrameDiagnosticsRequestHandler FrameDiagnosticsContainerRequested;
        #endregion

        /// <summary>Creates the frame diagnostics container.</summary>
        private FrameDiagnostics createFrameDiagnostics(Common.HardwareType halType, int frameID)
        {
            FrameDiagnostics results = null;
            // A handler may supply its own container; default creation is used only when it
            // returns null or none is attached.
            if (FrameDiagnosticsContainerRequested != null)
            {
                results = FrameDiagnosticsContainerRequested(frameID);
            }
            if (results == null)
            {
                // Perform default creation logic.
                if (halType == Common.HardwareType.Cricket)
                {
                    // Returns at once; the Spyder branch instead falls through to the common
                    // return.
                    return new Cricket.LE.CricketFrameDiagnostics(frameID);
                }
                else if (halType == Common.HardwareType.Spider0806) 
                {
                    results = new Spyder.SpyderFrameDiagnostics(frameID);
                }
            }
            // Null when no handler answers and the hardware type has no default; Startup then
            // leaves that frame ID out of the list.
            return results;
        }

        /// <summary>Raises the <see cref="FullUpdateCompleted"/> event.</summary>
        protected void onFullUpdateCompleted(EventArgs e)
        {
            // Stamped before handlers run, so LastUpdate already reflects this pass when they read
            // it.
            lastUpdate = DateTime.Now;
            if (FullUpdateCompleted != null)
            {
                FullUpdateCompleted(this, e);
            }
        }

        /// <summary>The last date & time at which a full update was performed.  If this differs substantially from the current time, then we are not receiving feedback on a regular basis.</summary>
        public DateTime LastUpdate 
        {
            get { return lastUpdate; }
        }

        /// <summary>Collection of frame diagnostics.</summary>
        public SortedList<int, FrameDiagnostics> Frames 
        {
            get { return frames; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the diagnostics manager with the supplied system manager.
        /// </summary>
        /// <param name="sys">The system manager within which the monitoring should take place.</param>
        /// <returns>true on success; otherwise false.</returns>
        public bool Startup(SystemMgr sys)
        {
            lock (lockObject)
            {
                // Stops any earlier worker and frames first, so calling Startup twice never leaves
                // two monitor threads polling.
                Shutdown();
                // Set before validation, so a failed startup still leaves running true with no
                // worker and no frames.
                running = true;
                this.sys = sys;
                if (sys == null || sys.HAL == null || sys.HAL.Frames == null || sys.HardwareType == Common.HardwareType.Virtual)
                {
                    return false;
                }

                // Frame IDs are 0 to count-1; an ID whose container comes back null is skipped,
                // leaving a gap in the keys.
                int count = sys.HAL.Frames.Count;
                frames = new SortedList<int, FrameDiagnostics>(count);
                for (int frameID = 0; frameID < count; frameID++)
                {
                    FrameDiagnostics fd = createFrameDiagnostics(sys.HardwareType, frameID);
                    if (fd != null)
                    {
                        fd.Startup(sys);
                        frames.Add(frameID, fd);
                    }
                }

                // Create a thread to process module updates.
                resetEvent = new AutoResetEvent(false);
                monitorThread = new Thread(moduleUpdateWorker);
                // Background so a worker stuck in a module poll cannot keep the process alive at
                // exit.
                monitorThread.IsBackground = true;
                monitorThread.Name = "Diagnostic Status Monitor";
                monitorThread.Priority = ThreadPriority.Normal;
                monitorThread.Start();
                // One full pass right away so Frames holds data before the first single-module
                // signal arrives.
                UpdateAllModules();
                ResetErrorCounters();
            }
            return true;
        }

        /// <summary>
        /// Shuts down the diagnostics manager.
        /// </summary>
        public void Shutdown()
        {
            lock (lockObject)
            {
                // Cleared before the wake-up so the worker sees it on return from WaitOne and
                // leaves its loop.
                running = false;
                if (resetEvent != null && monitorThread != null)
                {
                    resetEvent.Set();   // Wake it up so they can terminate.
                    // Waits up to 10 seconds for a poll in flight to finish before forcing the
                    // thread down.
                    if (!monitorThread.Join(10000))
                    {
                        monitorThread.Abort();  // Give it final notice...
                    }
                }
                monitorThread = null;
                resetEvent = null;

                if (frames != null)
                {
                    foreach (FrameDiagnostics fd in frames.Values)
                    {
                        fd.Shutdown();
                    }
                    frames.Clear();
                    frames = null;
                }
                sys = null;
            }
        }

        /// <summary>Resets the error counters on all modules.</summary>
        public bool ResetErrorCounters()
        {
            // Checked outside the lock; returns false before Startup or after Shutdown.
            if (frames == null || sys == null)
            {
                return false;
            }
            // False when any frame reports failure; the rest are still reset.
            bool hadPorts = true;
            lock (lockObject)
            {
                foreach (FrameDiagnostics fd in frames.Values)
                {
                    if (!fd.ResetErrorCounters(sys))
                    {
                        hadPorts = false;
                    }
                }
            }
            // Raised after the lock is released so handlers that call back into the manager do not
            // hold it.
            onFullUpdateCompleted(EventArgs.Empty);
            return hadPorts;
        }

        /// <summary>Updates the information on all modules.</summary>
        public bool UpdateAllModules()
        {
            if (frames == null || sys == null)
            {
                return false;
            }
            bool hadPorts = true;
            lock (lockObject)
            {
                foreach (FrameDiagnostics fd in frames.Values)
                {
                    if (!fd.UpdateAllModules(sys))
                    {
                        hadPorts = false;
                    }
                }
            }
            onFullUpdateCompleted(EventArgs.Empty);
            return hadPorts;
        }

        /// <summary>Signals the update worker to perform an update of a some module diagnostic information.</summary>
        public void UpdateNextModuleAsync()
        {
            // Before Startup or after Shutdown the event is null and the request is ignored.
            if(resetEvent != null)
            {
                resetEvent.Set();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// This worker thread is signalled whenever a module update is requested.  Only then do we check the operational status of modules.
        /// </summary>
        private void moduleUpdateWorker()
        {
            FrameDiagnostics currentFrame;
            while (running)
            {
                // AutoResetEvent releases one poll per Set; several signals before the wait
                // collapse into one poll.
                resetEvent.WaitOne();
                if (!running || sys == null || frames == null || frames.Count == 0)
                {
                    continue;
                }
                // Signals that arrive during a firmware operation are dropped; the poll position
                // does not move.
                if (sys.HAL != null && sys.HAL.FirmwareOperationInProgress)
                {   // We cannot poll frame diagnostics while firmware upgrade is in progress.  You'll stall the system!
                    continue;
                }

                currentFrame = null;
                try
                {
                    // Looks up by key; if the keys have a gap, the missing ID throws and the catch
                    // logs it, and the finally then starts over at frame 0.
                    currentFrame = frames[nextFrameToPoll];
                    if (currentFrame == null)
                    {
                        string msg = string.Format("Current frame index ({0}) is not available.  Diagnostic processing skipped...", nextFrameToPoll);
                        Vista.Diagnostics.TraceQueue.Trace(msg, Vista.Diagnostics.TracingLevel.Warning, this);
                    }
                    bool success;
                    // Waits for the lock in short steps so that a Shutdown joining this thread while
                    // holding the lock is noticed, and the poll is abandoned.
                    bool lockTaken = false;
                    while (!(lockTaken = Monitor.TryEnter(lockObject, 100)))
                    {
                        if (!running)
                        {
                            break;
                        }
                    }
                    if (!lockTaken)
                    {
                        break;
                    }
                    try
                    {
                        // The lock keeps a single-module poll from overlapping a full update or
                        // counter reset on the same frame.
                        success = currentFrame.UpdateSingleModule(sys, this.nextPortToPoll);
                    }
                    finally
                    {
                        Monitor.Exit(lockObject);
                    }
                    if (!success)
                    {
                        string msg = string.Format("Failed to update diagnostic information for module on frame {0}, port {1}.", this.nextFrameToPoll, this.nextPortToPoll);
                        Vista.Diagnostics.TraceQueue.Trace(msg, Vista.Diagnostics.TracingLevel.Warning, this);
                    }
                }
                catch (Exception ex)
                {
                    Vista.Diagnostics.TraceQueue.Trace("Exception processing single module update: " + ex.Message, Vista.Diagnostics.TracingLevel.Error, this);
                }
                finally
                {
                    // Runs even after an exception, so one failing module cannot stall the
                    // rotation on itself.
                    this.nextPortToPoll++;
                    if (currentFrame == null || this.nextPortToPoll >= currentFrame.ModuleCount)
                    {
                        this.nextPortToPoll = 0;
                        this.nextFrameToPoll++;
                        // Example: with 2 frames, after the last port of frame 1 the index goes to
                        // 2, wraps to 0 and a full pass is reported.
                        if (currentFrame == null || this.nextFrameToPoll >= frames.Count)
                        {
                            this.nextFrameToPoll = 0;
                            onFullUpdateCompleted(EventArgs.Empty);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
