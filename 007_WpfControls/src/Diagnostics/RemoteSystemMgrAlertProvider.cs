/*
 * Adapts a SystemMgrClient into an alert provider. Startup subscribes to the client's remote-trace
 * and server-change events. Each non-null trace is forwarded as AlertAdded, and each server change
 * recomputes Visible from the client's access type. Level reads and writes straight through to the
 * client. Visible starts false and raises VisibleChanged only when its value actually changes.
 */
using System;
using Vista.SystemManager.Net;
using Vista.Diagnostics;

namespace WpfControls.Diagnostics
{
    public class RemoteSystemMgrAlertProvider : IAlertViewerProvider
    {
        private SystemMgrClient smc;

        #region IAlertViewerProvider Members

        public event EventHandler VisibleChanged;
        protected void OnVisibleChanged(EventArgs e)
        {
            if (VisibleChanged != null)
                VisibleChanged(this, e);
        }

        /// <summary>
        /// Not stored locally: every get and set goes to the client, keyed by the client's current
        /// access type at that moment.
        /// </summary>
        public TracingLevel Level
        {
            get
            {
                return smc.GetTracingLevel(smc.CurrentAccessType);
            }
            set
            {
                smc.SetTracingLevel(smc.CurrentAccessType, value);
            }
        }

        private bool visible = false;
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }

        public string Name
        {
            get { return "Remote"; }
        }

        public event TracingEventHandler AlertAdded;

        public event EventHandler LevelChanged;
        protected void OnLevelChanged(EventArgs e)
        {
            if (LevelChanged != null)
                LevelChanged(this, e);
        }

        #endregion

        public RemoteSystemMgrAlertProvider(SystemMgrClient smc)
        {
            this.smc = smc;
        }

        public void Startup()
        {
            // Unsubscribing first means repeated Startup calls leave one subscription, not two.
            // Removal works with new delegates because delegates for the same method and target
            // compare equal.
            Shutdown();
            if (smc != null)
            {
                smc.RemoteTracePosted += new TracingEventHandler(smc_RemoteTracePosted);
                smc.CurrentServerChanged += new EventHandler(smc_CurrentServerChanged);
            }
        }

        public void Shutdown()
        {
            if (smc != null)
            {
                smc.RemoteTracePosted -= new TracingEventHandler(smc_RemoteTracePosted);
                smc.CurrentServerChanged -= new EventHandler(smc_CurrentServerChanged);
            }
        }

        void smc_RemoteTracePosted(object sender, TracingEvent e)
        {
            if (e != null && AlertAdded != null)
                AlertAdded(this, e);
        }

        /// <summary>
        /// Visible is true for every access type other than Unconnected.
        /// </summary>
        void smc_CurrentServerChanged(object sender, EventArgs e)
        {
            Visible = smc.CurrentAccessType != AccessType.Unconnected;
        }
    }
}
