/*
 * A window that shows a LogProvider's log items one at a time through the default collection view
 * of its LogItems. Setting LogProvider binds mainTab's DataContext to that view. The up and down
 * buttons move the view's current item, and Copy writes the current TracingEvent to the clipboard
 * as text. GetDefaultView returns the same view for the same collection, so the view that
 * currentView fetches is the one the tab is bound to, and moving its current item updates the tab.
 * When HideOnlyOnClose is set, closing hides the window instead of closing it.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using Vista.Diagnostics;
using FenvoRix.Bindable;

namespace WpfControls.Diagnostics
{
    /// <summary>
    /// Interaction logic for AlertViewerDetailForm.xaml
    /// </summary>
    public partial class AlertViewerDetailForm : Window
    {
        public static readonly DependencyProperty LogProviderProperty = DependencyProperty.Register(
            "LogProvider", typeof(LogProvider), typeof(AlertViewerDetailForm),
            new FrameworkPropertyMetadata(onLogProviderChanged));

        private static void onLogProviderChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            AlertViewerDetailForm self = sender as AlertViewerDetailForm;
            if (self != null)
            {
                LogProvider logProvider = e.NewValue as LogProvider;
                if (logProvider != null)
                {
                    // Binding the DataContext to the view rather than to the raw list lets the
                    // tab's child bindings resolve against the view's current item.
                    ICollectionView cv = CollectionViewSource.GetDefaultView(logProvider.LogItems);
                    self.mainTab.SetBinding(
                        FrameworkElement.DataContextProperty, new Binding()
                        {
                            Source = cv,
                            Mode = BindingMode.OneWay
                        });
                }
                else
                {
                    // A null value, or one that is not a LogProvider, clears the DataContext so
                    // the tab stops showing the previous provider's items.
                    self.mainTab.ClearValue(FrameworkElement.DataContextProperty);
                }
            }
        }

        public LogProvider LogProvider
        {
            get { return GetValue(LogProviderProperty) as LogProvider; }
            set { SetValue(LogProviderProperty, value); }
        }

        /// <summary>
        /// Not cached: each access looks up the default view again, and it returns null while no
        /// provider is set.
        /// </summary>
        protected ICollectionView currentView
        {
            get
            {
                return LogProvider != null ? CollectionViewSource.GetDefaultView(LogProvider.LogItems) : null;
            }
        }

        public bool HideOnlyOnClose { get; set; }

        public AlertViewerDetailForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing when no provider is set or the current item is not a TracingEvent, for
        /// example when the collection is empty.
        /// </summary>
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            if (currentView == null)
                return;
            TracingEvent te = currentView.CurrentItem as TracingEvent;
            if (te == null)
                return;
            StringBuilder sbdr = new StringBuilder();
            // Builds one CRLF-terminated "Label: value" line per field and puts the message last,
            // under its own heading.
            sbdr.AppendFormat("Event Type: {0}\r\n", te.Level);
            sbdr.AppendFormat("Event Source: {0}\r\n", te.Source);
            sbdr.AppendFormat("Event Category: {0}\r\n", te.Category);
            sbdr.AppendFormat("Event ID: {0}\r\n", te.EventId);
            sbdr.AppendFormat("Date: {0}\r\n", te.Time.ToShortDateString());
            sbdr.AppendFormat("Time: {0}\r\n", te.Time.ToShortTimeString());
            sbdr.AppendFormat("Description:\r\n{0}\r\n\r\n", te.Message);
            Clipboard.SetText(sbdr.ToString(), TextDataFormat.Text);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            if (currentView != null)
            {
                // MoveCurrentToPrevious on the first item leaves the view before the first item,
                // so it is pulled back and pressing up at the top stays on the first item.
                currentView.MoveCurrentToPrevious();
                if (currentView.IsCurrentBeforeFirst)
                    currentView.MoveCurrentToFirst();
            }
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            if (currentView != null)
            {
                currentView.MoveCurrentToNext();
                // Likewise, pressing down on the last item stays on the last item.
                if (currentView.IsCurrentAfterLast)
                    currentView.MoveCurrentToLast();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close and hiding keeps this instance alive so it can be shown again.
            // Without the flag the window closes normally.
            if (HideOnlyOnClose)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
