// Stand-in for the Telerik WPF controls, written from this project's calls (compile-only:
// WPF does not run under Mono). Each control does its work on the nearest WPF class.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.GridView")]
[assembly: XmlnsPrefix("http://schemas.telerik.com/2008/xaml/presentation", "telerik")]

namespace Telerik.Windows.Controls
{
    /// <summary>A window; Confirm shows a yes/no box and reports the answer through Closed.</summary>
    public class RadWindow : Window
    {
        public static void Confirm(DialogParameters parameters)
        {
            var answer = MessageBox.Show(Convert.ToString(parameters.Content), Convert.ToString(parameters.Header),
                                         MessageBoxButton.OKCancel, MessageBoxImage.Question);
            parameters.Closed?.Invoke(null, new WindowClosedEventArgs { DialogResult = answer == MessageBoxResult.OK });
        }
    }

    public class DialogParameters
    {
        public object Content { get; set; }
        public object Header { get; set; }
        public EventHandler<WindowClosedEventArgs> Closed { get; set; }
    }

    public class WindowClosedEventArgs : EventArgs
    {
        public bool? DialogResult { get; set; }
    }

    public class RadButton : Button { }
    public class RadComboBox : ComboBox { }
    public class RadSlider : Slider { }
    public class RadMenuItem : MenuItem { }

    /// <summary>A DataGrid whose committed or cancelled cell edits are reported through CellEditEnded.</summary>
    public class RadGridView : DataGrid
    {
        public bool ShowGroupPanel { get; set; }
        public bool CanUserInsertRows { get => CanUserAddRows; set => CanUserAddRows = value; }
        public event EventHandler<GridViewCellEditEndedEventArgs> CellEditEnded;

        protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
        {
            base.OnCellEditEnding(e);
            if (e.Cancel) return;
            var row = new GridView.GridViewRowItem { DataContext = e.Row.Item };
            CellEditEnded?.Invoke(this, new GridViewCellEditEndedEventArgs
            {
                EditAction = e.EditAction == DataGridEditAction.Commit ? GridViewEditAction.Commit : GridViewEditAction.Cancel,
                Cell = new GridView.GridViewCellBase { ParentRow = row },
                EditingElement = e.EditingElement,
            });
        }
    }

    public enum GridViewEditAction { Commit, Cancel }

    public class GridViewCellEditEndedEventArgs : EventArgs
    {
        public GridViewEditAction EditAction { get; set; }
        public GridView.GridViewCellBase Cell { get; set; }
        public FrameworkElement EditingElement { get; set; }
    }

    /// <summary>A text column bound through DataMemberBinding.</summary>
    public class GridViewDataColumn : DataGridTextColumn
    {
        public System.Windows.Data.BindingBase DataMemberBinding { get => Binding; set => Binding = value; }
    }

    /// <summary>A combo box column: DataMemberBinding is the selected value, SelectedValueMemberPath its path in ItemsSource.</summary>
    public class GridViewComboBoxColumn : DataGridComboBoxColumn
    {
        public System.Windows.Data.BindingBase DataMemberBinding { get => SelectedValueBinding; set => SelectedValueBinding = value; }
        public string SelectedValueMemberPath { get => SelectedValuePath; set => SelectedValuePath = value; }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewRowItem : Control { }

    public class GridViewCellBase : ContentControl
    {
        public GridViewRowItem ParentRow { get; set; }
    }
}

namespace Telerik.Windows.Controls.Carousel
{
    /// <summary>The panel that lays out carousel items; here a plain stacking panel.</summary>
    public class CarouselPanel : StackPanel { }
}
