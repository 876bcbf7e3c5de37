/*
 * Hosts a tabbed viewer of tracing alerts: each IAlertViewerProvider placed in AlertProviders is
 * wrapped in a LogProvider, started, and shown as a tab while that log's Visible flag is set.
 * Providers raise alerts into their log's queue, and a dispatcher timer that runs while the
 * control is loaded moves them into each log's LogItems every half second. MaxAlerts and
 * FilterLevel are pushed to every log when they change and copied into each new log, and a
 * one-shot timer sets them to 100 and Warning thirty seconds after construction.
 * UserControl_Unloaded takes all providers out, which shuts their logs down, and
 * UserControl_Loaded puts them back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Threading;
using Vista.Diagnostics;
using Microsoft.Win32;



namespace WpfControls.Diagnostics
{
    /// <summary>
    /// Interaction logic for AlertViewer.xaml
    /// </summary>
    public partial class AlertViewer : UserControl
    {
        #region Dependency Properties
        public static readonly DependencyProperty IsToolbarVisibleProperty = DependencyProperty.Register("IsToolbarVisible", typeof(bool), typeof(AlertViewer), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty TabStripPlacementProperty = DependencyProperty.Register("TabStripPlacement", typeof(Dock), typeof(AlertViewer), new FrameworkPropertyMetadata(Dock.Top));

        /// <summary>
        /// The default of 500 is also read by LogProvider as its starting cap. The callback runs
        /// only when the value actually changes, and it then writes the new cap into every existing
        /// log; logs created later copy it in AlertProviders_CollectionChanged.
        /// </summary>
        public static readonly DependencyProperty MaxAlertsProperty = DependencyProperty.Register("MaxAlerts", typeof(int), typeof(AlertViewer), new FrameworkPropertyMetadata(500, onMaxAlertsChanged));
        private static void onMaxAlertsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            AlertViewer viewer = sender as AlertViewer;
            if (viewer != null)
            {
                int maxAlerts = (int)e.NewValue;

                foreach (LogProvider provider in viewer.LogProviders)
                {
                    provider.MaxAlerts = maxAlerts;
                }
            }
        }

        /// <summary>
        /// Defaults to Information. As with MaxAlerts, a change is written into every log, and each
        /// log passes it on to its provider's Level.
        /// </summary>
        public static readonly DependencyProperty FilterLevelProperty = DependencyProperty.Register("FilterLevel", typeof(TracingLevel), typeof(AlertViewer), new FrameworkPropertyMetadata(TracingLevel.Information, onFilterLevelChanged));
        private static void onFilterLevelChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            AlertViewer viewer = sender as AlertViewer;
            if (viewer != null)
            {
                TracingLevel newLevel = (TracingLevel)e.NewValue;
                foreach (LogProvider provider in viewer.LogProviders)
                {
                    provider.FilterLevel = newLevel;
                }
            }
        }
        #endregion

        /// <summary>
        /// Thread-pool timer started in the constructor that fires once, 30 seconds later (its
        /// period is Timeout.Infinite), carrying the control's Dispatcher as its state.
        /// </summary>
        private Timer filterResetTimer;

        /// <summary>
        /// Public list of sources. Adding an entry creates and starts a matching LogProvider, and
        /// removing one shuts it down, through AlertProviders_CollectionChanged.
        /// </summary>
        public ObservableCollection<IAlertViewerProvider> AlertProviders { get; private set; }

        /// <summary>
        /// Holds one LogProvider per entry in AlertProviders, matched by its Provider reference;
        /// the tab control shows these through logProviderView.
        /// </summary>
        private ObservableCollection<LogProvider> LogProviders { get; set; }

        /// <summary>
        /// Filtered view over LogProviders that hides logs whose Visible is false; it is refreshed
        /// whenever a log reports a Visible change.
        /// </summary>
        private CollectionViewSource logProviderView;

        /// <summary>
        /// Created on the first double-click and kept for later ones.
        /// </summary>
        private AlertViewerDetailForm detailsForm;

        /// <summary>
        /// Created on each Loaded and stopped on Unloaded; its ticks move queued alerts into the
        /// logs on the UI thread.
        /// </summary>
        private DispatcherTimer eventPostingTimer;

        public bool IsToolbarVisible
        {
            get { return (bool)GetValue(IsToolbarVisibleProperty); }
            set { SetValue(IsToolbarVisibleProperty, value); }
        }

        public Dock TabStripPlacement
        {
            get { return (Dock)GetValue(TabStripPlacementProperty); }
            set { SetValue(TabStripPlacementProperty, value); }
        }

        public int MaxAlerts
        {
            get { return (int)GetValue(MaxAlertsProperty); }
            set { SetValue(MaxAlertsProperty, value); }
        }

        public TracingLevel FilterLevel
        {
            get { return (TracingLevel)GetValue(FilterLevelProperty); }
            set { SetValue(FilterLevelProperty, value); }
        }

        public AlertViewer()
        {
            LogProviders = new ObservableCollection<LogProvider>();
            AlertProviders = new ObservableCollection<IAlertViewerProvider>();
            // Subscribed before any provider is added, so the trace queue provider added below
            // already gets a LogProvider.
            AlertProviders.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(AlertProviders_CollectionChanged);

            // Must run before tabControl is used below.
            this.InitializeComponent();

            // The view has to exist before the first provider is added, since each new log lands
            // in LogProviders and the tab control binds to this view.
            logProviderView = new CollectionViewSource() { Source = this.LogProviders };
            logProviderView.Filter += new FilterEventHandler(logProviderView_Filter);
            this.tabControl.ItemsSource = logProviderView.View;

            //add the trace queue provider
            this.AlertProviders.Add(new TraceQueueAlertProvider() { Level = TracingLevel.Information });


            this.Loaded += new RoutedEventHandler(AlertViewer_Loaded);
            this.Unloaded += new RoutedEventHandler(AlertViewer_Unloaded);

            // start a timer to reset the filter level
            filterResetTimer = new Timer(onResetTraceLevel, this.Dispatcher, 30 * 1000, Timeout.Infinite);
        }

        /// <summary>
        /// Each load creates a fresh half-second DispatcherTimer. Because its ticks run on the UI
        /// thread, PostEvents can change the ObservableCollections that the tabs are bound to.
        /// </summary>
        void AlertViewer_Loaded(object sender, RoutedEventArgs e)
        {
            eventPostingTimer = new DispatcherTimer();
            eventPostingTimer.Interval = TimeSpan.FromMilliseconds(500);
            eventPostingTimer.Tick += (s, args) =>
            {
                foreach (LogProvider log in this.LogProviders)
                {
                    log.PostEvents();
                }
            };
            eventPostingTimer.Start();
        }

        /// <summary>
        /// Stops moving alerts into LogItems; anything still queued in a log waits until a timer
        /// runs again.
        /// </summary>
        void AlertViewer_Unloaded(object sender, RoutedEventArgs e)
        {
            eventPostingTimer.Stop();
        }

        void logProviderView_Filter(object sender, FilterEventArgs e)
        {
            LogProvider log = e.Item as LogProvider;
            // Null and hidden logs are left out, so their tabs disappear.
            e.Accepted = log != null && log.Visible;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so the property changes are sent to the UI dispatcher
        /// passed in as the timer state. Setting the dependency properties there fires their change
        /// callbacks, which update every log.
        /// </summary>
        void onResetTraceLevel(object state)
        {
            Dispatcher dispacthRoot = state as Dispatcher;
            if (dispacthRoot != null)
            {
                dispacthRoot.BeginInvoke(
                    new ThreadStart(
                    () =>
                    {
                        // Example: a viewer left at the defaults of Information and 500 ends up at
                        // Warning and 100 about thirty seconds after construction.
                        this.FilterLevel = TracingLevel.Warning;
                        this.MaxAlerts = 100;
                    }));
            }
        }

        /// <summary>
        /// Keeps LogProviders in step with AlertProviders. Remove handles exactly the listed old
        /// items. Clear raises Reset with no OldItems, so the else branch instead shuts down every
        /// log whose provider is no longer in AlertProviders, which after a Clear is all of them.
        /// </summary>
        void AlertProviders_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove ||
                e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                if (e.OldItems != null && e.OldItems.Count>0)
                {
                    foreach (IAlertViewerProvider oldProvider in e.OldItems)
                    {
                        // Logs are found by reference to their provider; a provider without a log
                        // is skipped.
                        var oldLog = this.LogProviders.FirstOrDefault(log => log.Provider == oldProvider);
                        if (oldLog != null)
                        {
                            // Unhooked before Shutdown and removal so the discarded log can no
                            // longer refresh the view.
                            oldLog.PropertyChanged -= logProvider_PropertyChanged;
                            oldLog.Shutdown();
                            this.LogProviders.Remove(oldLog);
                        }
                    }
                }
                else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                {
                    // ToList copies the matches first, because removing from LogProviders while
                    // enumerating it would throw.
                    foreach (var oldLog in this.LogProviders.Where(log => !this.AlertProviders.Any(p => p == log.Provider)).ToList())
                    {
                        oldLog.PropertyChanged -= logProvider_PropertyChanged;
                        oldLog.Shutdown();
                        this.LogProviders.Remove(oldLog);
                    }
                }
            }
            // A Reset raised by Clear carries no NewItems, so in practice only Add creates logs
            // here.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add ||
                e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                if (e.NewItems != null && e.NewItems.Count > 0)
                {
                    foreach (IAlertViewerProvider provider in e.NewItems)
                    {
                        LogProvider log = new LogProvider(provider);
                        // Startup subscribes to the provider and reads its Level. The next two
                        // lines then replace that with the viewer's MaxAlerts and FilterLevel, and
                        // the FilterLevel setter also writes the level back into the provider.
                        log.Startup();
                        log.MaxAlerts = this.MaxAlerts;
                        log.FilterLevel = this.FilterLevel;

                        // Hooked before the log joins LogProviders, so a later Visible change
                        // refreshes the filtered view.
                        log.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(logProvider_PropertyChanged);
                        this.LogProviders.Add(log);
                    }
                }
            }
        }

        /// <summary>
        /// Only Visible matters here, since it is what logProviderView_Filter checks. Refresh
        /// reruns the filter so the tab appears or disappears.
        /// </summary>
        void logProvider_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visible")
            {
                this.logProviderView.View.Refresh();
            }
        }

        /// <summary>
        /// Uses the selected tab's content, which gives null when no tab is selected or the content
        /// is not a LogProvider.
        /// </summary>
        private LogProvider getSelectedProvider()
        {
            return this.tabControl.SelectedContent as LogProvider;
        }

        /// <summary>
        /// One detail window is shared. Its LogProvider is bound one-way to the tab control's
        /// SelectedItem, so it follows the current tab. Later double-clicks only show the window
        /// again if it is hidden, then bring it to the front.
        /// </summary>
        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (detailsForm == null)
            {
                detailsForm = new AlertViewerDetailForm();
                detailsForm.HideOnlyOnClose = true;

                Binding lvBinding = new Binding();
                lvBinding.Source = this.tabControl;
                lvBinding.Path = new PropertyPath("SelectedItem");
                lvBinding.Mode = BindingMode.OneWay;
                detailsForm.SetBinding(AlertViewerDetailForm.LogProviderProperty, lvBinding);
            }
            if (!detailsForm.IsVisible)
            {
                detailsForm.Show();
            }
            detailsForm.Activate();
        }

        /// <summary>
        /// The providers taken out on unload, so that their logs shut down; put back on the next
        /// load.
        /// </summary>
        private IAlertViewerProvider[] unloadedProviders;

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Takes the snapshot first, because Clear raises a Reset that shuts down and removes
            // every log; UserControl_Loaded re-adds these providers to create fresh logs.
            this.unloadedProviders = this.AlertProviders.ToArray();
            this.AlertProviders.Clear();
        }

        private void btnSaveToDisk_Click(object sender, RoutedEventArgs e)
        {
            this.saveAlertsToDisk();
        }

        /// <summary>
        /// Empties only the selected tab's log. Alerts already queued but not yet posted still
        /// arrive on the next tick.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            LogProvider provider = this.getSelectedProvider();
            if (provider != null)
            {
                provider.LogItems.Clear();
            }
        }

        /// <summary>
        /// The item's header must be a number; for example, a header of 100 caps every log at 100,
        /// and a non-numeric header is ignored. The MaxAlerts property itself is left unchanged, so
        /// providers added later still take its value.
        /// </summary>
        private void menuMessageCount_Click(object sender, RoutedEventArgs e)
        {
            MenuItem sourceItem = sender as MenuItem;
            if (sourceItem != null)
            {
                int maxAlerts = 0;
                if (Int32.TryParse(sourceItem.Header.ToString(), out maxAlerts))
                {
                    foreach (LogProvider log in this.LogProviders)
                    {
                        log.MaxAlerts = maxAlerts;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the clicked item from OriginalSource and parses its header as a TracingLevel name;
        /// a header that is not such a name makes Enum.Parse throw. Setting FilterLevel passes the
        /// level to every log through onFilterLevelChanged.
        /// </summary>
        private void menuMessagePriority_Click(object sender, RoutedEventArgs e)
        {
            MenuItem sourceItem = e.OriginalSource as MenuItem;
            if (sourceItem != null)
            {
                TracingLevel filterLevel = (TracingLevel)Enum.Parse(typeof(TracingLevel), sourceItem.Header.ToString());
                this.FilterLevel = filterLevel;
            }
        }

        /// <summary>
        /// Writes a heading stamped with the current time, then one section for each log whose
        /// provider is Visible. A section holds the provider's name and one tab-separated line per
        /// event (level, time, source, message), newest first because PostEvents inserts at the
        /// front. A failure while writing is traced at Error level and reported in a message box; a
        /// cancelled dialog writes nothing.
        /// </summary>
        private void saveAlertsToDisk()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "TXT Files (*.txt)|*.txt|All Files (*.*)|*.*";
            dlg.FileName = "Alert Log.txt";
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dlg.AddExtension = true;

            bool? result = dlg.ShowDialog();
            if (result == true && result.Value == true)
            {
                try
                {
                    using (StreamWriter sw = File.CreateText(dlg.FileName))
                    {
                        sw.WriteLine("===================================================");
                        sw.WriteLine("Alert Viewer: {0}\r\n", DateTime.Now);
                        sw.WriteLine("===================================================");
                        foreach (LogProvider logProvider in this.LogProviders)
                        {
                            if (logProvider.Provider.Visible)
                            {
                                sw.WriteLine("\r\n{0} Alerts:", logProvider.Provider.Name);
                                sw.WriteLine("==================");
                                foreach (TracingEvent evt in logProvider.LogItems)
                                {
                                    sw.WriteLine("{0}\t {1} \t {2} \t {3}", evt.Level, evt.Time, evt.Source, evt.Message);
                                }
                                sw.WriteLine();
                                sw.WriteLine();
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    TraceQueue.Trace("Exception saving alert log to disk: " + exc.Message, TracingLevel.Error, this);
                    MessageBox.Show("Failed to save alert log to disk.", "Error Saving", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// Puts back the providers taken out by UserControl_Unloaded, and each Add creates and
        /// starts a new log. Clearing the field keeps a second Loaded from adding them twice.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.unloadedProviders != null)
            {
                foreach (IAlertViewerProvider provider in this.unloadedProviders)
                {
                    this.AlertProviders.Add(provider);
                }
                this.unloadedProviders = null;
            }
        }

        /// <summary>
        /// Ticks the item whose numeric header equals the MaxAlerts of the log in the menu's
        /// DataContext, and unticks the rest.
        /// </summary>
        private void contextMessageCount_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            MenuItem menu = sender as MenuItem;
            LogProvider provider = menu.DataContext as LogProvider;
            if (menu != null && provider != null)
            {
                foreach (MenuItem item in menu.Items)
                {
                    int messages = 0;
                    if (Int32.TryParse(item.Header.ToString(), out messages) && messages == provider.MaxAlerts)
                    {
                        item.IsChecked = true;
                    }
                    else
                    {
                        item.IsChecked = false;
                    }
                }
            }
        }

        private void menuMessagePriority_SubmenuOpened(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Applies the level held in the clicked item's DataContext to the selected tab's log only;
        /// the viewer's FilterLevel is left as it was.
        /// </summary>
        private void menuTracingLevel_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menu = sender as MenuItem;
            LogProvider provider = getSelectedProvider();
            if (menu != null && provider != null)
            {
                TracingLevel level = (TracingLevel)menu.DataContext;
                provider.FilterLevel = level;
            }
        }

        /// <summary>
        /// Scrolls the list so a newly selected alert is in view; a cleared selection is ignored.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView lv = sender as ListView;
            if (lv != null && lv.SelectedItem!=null)
            {
                lv.ScrollIntoView(lv.SelectedItem);
            }
        }
    }
}
