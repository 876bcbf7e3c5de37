/*
 * Lists the items of the shared DataManager.Global.ViewItems collection that belong to the View
 * assigned to this control, through a filtered CollectionViewSource built in the constructor.
 * Changing View re-runs the filter. Dropping a list of ViewItems onto the control reassigns them
 * to this View and adds them to the shared collection.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WpfControls.Diagnostics.LLDiag.Controls
{
    /// <summary>
    /// Interaction logic for ViewControl.xaml
    /// </summary>
    public partial class ViewControl : UserControl
    {
        CollectionViewSource collectionView;

        public ViewControl()
        {
            InitializeComponent();
            collectionView = new CollectionViewSource();
            collectionView.Source = DataManager.Global.ViewItems;
            collectionView.Filter += new FilterEventHandler(collectionView_Filter);
            lvItems.ItemsSource = collectionView.View;
        }

        void collectionView_Filter(object sender, FilterEventArgs e)
        {
            ViewItem i = e.Item as ViewItem;
            // Without a View nothing is shown, so a fresh control stays empty until View is set.
            if (View == null)
            {
                e.Accepted = false;
                return;
            }
            if (i == null)
            {
                e.Accepted = false;
                return;
            }
            // Membership is decided only by ParentView matching the current View's ID.
            e.Accepted =i.ParentView == View.ID;
        }

        private static void onViewChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ViewControl OI = sender as ViewControl;
            // The filter is not re-evaluated by itself when View changes, so the view is refreshed
            // here.
            if (OI != null)
                OI.collectionView.View.Refresh();
        }

        public static readonly DependencyProperty ViewProperty = 
            DependencyProperty.Register("View", 
            typeof(View), typeof(ViewControl), 
            new FrameworkPropertyMetadata(onViewChanged));

        public View View
        {
            get { return (View)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        private void UserControl_Drop(object sender, DragEventArgs e)
        {
            if (View == null)
                return;
            if (e.Data.GetDataPresent(typeof(List<ViewItem>)))
            {
                List<ViewItem> sils = (List<ViewItem>)e.Data.GetData(typeof(List<ViewItem>));
                foreach (ViewItem i in sils)
                {
                    // Each dropped item is moved to this View before it is added, so the filter
                    // then accepts it here.
                    i.ParentView = View.ID;
                    DataManager.Global.ViewItems.Add(i);
                }

                e.Handled = true;

            }
        }

        private void viewFollows_Clicked(object sender, RoutedEventArgs e)
        {
            LLDiagForm.RefreshViewPorts.Execute(this, this);
        }
    }
}
