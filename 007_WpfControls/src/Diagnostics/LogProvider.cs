/*
 * Wraps one IAlertViewerProvider as the bindable log behind a tab. Alerts from the provider, which
 * may arrive on any thread, are filtered by FilterLevel and queued under a lock, and PostEvents,
 * called on the UI thread, moves them into LogItems newest first. Both the queue and LogItems are
 * held to MaxAlerts entries by dropping the oldest. The provider's Visible and Level changes are
 * copied back on the dispatcher that created the log, and FilterLevel is written through to the
 * provider's Level. Startup has to be called before alerts flow; Shutdown detaches the log from
 * the provider.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;
using Vista.Diagnostics;

namespace WpfControls.Diagnostics
{
    public class LogProvider : INotifyPropertyChanged
    {
        private ObservableCollection<TracingEvent> logItems;
        private IAlertViewerProvider provider;
        private TracingLevel filterLevel;
        /// <summary>
        /// Dispatcher of the thread that built the log, used to marshal provider events.
        /// </summary>
        private Dispatcher dispatcher;
        private bool visible;
        public bool Visible
        {
            get { return visible; }
            set 
            {
                if (visible != value)
                {
                    visible = value;
                    OnPropertyChanged("Visible");
                }
            }
        }

        public TracingLevel FilterLevel
        {
            get
            {
                return filterLevel;
            }
            set
            {
                // The write happens when either the field or the provider's Level differs from the
                // new value. When the provider reports back the level it was just given, both
                // already match and nothing is raised.
                if (provider.Level != value || filterLevel!=value)
                {
                    filterLevel = value;
                    provider.Level = value;
                    OnPropertyChanged("FilterLevel");
                }
            }
        }

        public IAlertViewerProvider Provider
        {
            get { return this.provider; }
            set
            {
                if (this.provider != value)
                {
                    this.provider = value;
                    OnPropertyChanged("Provider");
                }
            }
        }

        public ObservableCollection<TracingEvent> LogItems
        {
            get { return logItems; }
            protected set
            {
                if (this.logItems != value)
                {
                    this.logItems = value;
                    OnPropertyChanged("LogItems");
                }
            }
        }

        /// <summary>
        /// Starts at the viewer's default cap of 500.
        /// </summary>
        private int maxAlerts = (int)AlertViewer.MaxAlertsProperty.DefaultMetadata.DefaultValue;
        public int MaxAlerts
        {
            get { 
                return this.maxAlerts;
            }
            set
            {
                if (maxAlerts != value)
                {
                    maxAlerts = value;
                    OnPropertyChanged("MaxAlerts");
                }
            }
        }

        /// <summary>
        /// Filled on provider threads and drained on the UI thread; Enqueue and Dequeue go through
        /// unpublishedEventsLock.
        /// </summary>
        private Queue<TracingEvent> unpublishedEvents = new Queue<TracingEvent>();
        private Object unpublishedEventsLock = new Object();

        public LogProvider(IAlertViewerProvider provider)
        {
            // Captured at construction, so the log has to be created on the thread that owns the
            // bindings to LogItems; AlertViewer creates it on the UI thread.
            this.dispatcher = Dispatcher.CurrentDispatcher;

            this.LogItems = new ObservableCollection<TracingEvent>();

            this.Provider = provider;
            this.Visible = provider.Visible;

            this.MaxAlerts = (int)AlertViewer.MaxAlertsProperty.DefaultMetadata.DefaultValue;
        }

        public void Startup()
        {
            Provider.AlertAdded += Provider_AlertAdded;
            Provider.VisibleChanged += new EventHandler(Provider_VisibleChanged);
            Provider.LevelChanged += new EventHandler(Provider_LevelChanged);
            provider.Startup();
            // Takes the provider's own level after the provider has started, without raising
            // FilterLevel; AlertViewer overrides it straight afterwards.
            this.filterLevel = provider.Level;
        }
        public void Shutdown()
        {
            Provider.AlertAdded -= Provider_AlertAdded;
            Provider.VisibleChanged -= new EventHandler(Provider_VisibleChanged);
            provider.Shutdown();
        }

        /// <summary>
        /// Example with MaxAlerts 3, LogItems holding A B C, and D E queued: D is inserted at the
        /// front and C is dropped, then E is inserted and B is dropped, leaving E D A. The final
        /// loop trims LogItems when MaxAlerts has been lowered and nothing is queued.
        /// </summary>
        public void PostEvents()
        {
            TracingEvent evt;
            while (unpublishedEvents.Count > 0)
            {
                lock (unpublishedEventsLock)
                {
                    evt = unpublishedEvents.Dequeue();
                }
                if (evt != null)
                {
                    LogItems.Insert(0, evt);
                }
                if (LogItems.Count > MaxAlerts)
                {
                    LogItems.RemoveAt(LogItems.Count - 1);
                }
            }
            while (LogItems.Count > MaxAlerts)
            {
                LogItems.RemoveAt(LogItems.Count - 1);
            }
        }

        /// <summary>
        /// Invoke waits for the UI thread, so the setter runs on the thread that owns the log.
        /// </summary>
        void Provider_LevelChanged(object sender, EventArgs e)
        {
            if (this.dispatcher != Dispatcher.CurrentDispatcher)
            {
                this.dispatcher.Invoke(
                    new MethodInvoker(() =>
                        {
                            this.FilterLevel = provider.Level;
                        }));
            }
            else
            {
                this.FilterLevel = provider.Level;
            }
        }

        void Provider_VisibleChanged(object sender, EventArgs e)
        {
            if (this.dispatcher != Dispatcher.CurrentDispatcher)
            {
                this.dispatcher.Invoke(
                    new MethodInvoker(() =>
                    {
                        this.Visible = provider.Visible;
                    }));
            }
            else
            {
                this.Visible = provider.Visible;
            }
        }

        private void Provider_AlertAdded(object sender, TracingEvent evt)
        {
            // Only events whose Level is at most FilterLevel are kept; null events are dropped.
            if (evt != null && evt.Level <= this.FilterLevel)
            {
                lock (unpublishedEventsLock)
                {
                    unpublishedEvents.Enqueue(evt);

                    // Caps the backlog between ticks: with maxAlerts at 500 and 600 alerts
                    // arriving before the next PostEvents, the first 100 are discarded.
                    while (unpublishedEvents.Count > maxAlerts)
                    {
                        unpublishedEvents.Dequeue();
                    }
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Gives the lambdas passed to Dispatcher.Invoke a concrete delegate type.
        /// </summary>
        private delegate void MethodInvoker();
    }
}
