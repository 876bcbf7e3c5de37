/*
 * Runs front-panel refreshes on one background thread. RefreshPanels signals an auto-reset event,
 * and the worker wakes on that signal or after one second and then calls the subclass's
 * refreshPanels. Several signals sent before the worker wakes collapse into one refresh.
 */
using System;
using System.Linq;
using System.Threading;
using Vista.Diagnostics;

namespace Vista.SystemManager.FrontPanel
{
    public abstract class InteractiveFrontPanel
    {
        public bool Running { get; private set; }

        public event FrontPanelRefreshHandler Refresh;
        protected void OnRefresh(FrontPanelPresentation display)
        {
            if (Refresh != null)
                Refresh(this, display);
        }

        private Thread updateThread;
        private AutoResetEvent updateEvent = new AutoResetEvent(false);

        public virtual void Startup()
        {
            // Stops any existing worker first, so calling Startup twice does not leave two refresh
            // threads running.
            Shutdown();
            Running = true;

            updateThread = new Thread(new ThreadStart(updateThreadWorker));
            updateThread.Name = "Front Panel Refresh Thread";
            updateThread.IsBackground = true;
            updateThread.Start();
        }

        public virtual void Shutdown()
        {
            Running = false;
            if (updateThread != null)
            {
                // Wakes the worker so it sees Running as false at once instead of waiting out its
                // one-second timeout. If the thread has not exited after 10 seconds, it is
                // aborted.
                updateEvent.Set();
                bool success = updateThread.Join(10000);
                if (!success)
                    updateThread.Abort();
                updateThread = null;
            }
        }

        public abstract void LockFrontPanel();

        public void RefreshPanels()
        {
            this.updateEvent.Set();
        }

        protected abstract void refreshPanels();

        private void updateThreadWorker()
        {
            while (Running)
            {
                try
                {
                    this.updateEvent.WaitOne(1000);
                    if (!Running)
                        break;
                    this.refreshPanels();
                }
                catch (ThreadAbortException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    // Other exceptions are traced as warnings and the loop keeps running, so one
                    // failed refresh does not stop later ones.
                    TraceQueue.Trace("Exception in front panel refresh worker: " + ex.Message, TracingLevel.Warning, this);
                }
            }
        }

        public abstract void ButtonAction(int portID, int buttonIndex, bool pressed);
    }
}
