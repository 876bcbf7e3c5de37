/*
 * Lets the user pick a grid array size by moving the mouse over rectangles laid out in a Grid.
 * Hovering copies the hovered rectangle's Grid.Row and Grid.Column indexes into Rows and Columns,
 * which raise PropertyChanged. A left click turns those zero-based indexes into a column-by-row
 * count, stores it in the user's grid alignment options and then runs the bound Command. A
 * separate handler opens the grid alignment options window as a modal dialog.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

using Vista.Drawing;
using Vista.Drawing;


namespace Vista.Controls.DisplaySimulator
{
    /// <summary>
    /// Interaction logic for GridAlignmentControl.xaml
    /// </summary>
    public partial class GridAlignmentControl : UserControl, INotifyPropertyChanged
    {
        #region DependencyProperties

        /// <summary>
        /// Runs after a click has stored the new array size, and only when its CanExecute returns
        /// true for CommandParameter.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(GridAlignmentControl));

        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }


        /// <summary>
        /// Passed unchanged to both CanExecute and Execute of Command.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(GridAlignmentControl));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        #endregion

        /// <summary>
        /// Zero-based row index of the last hovered rectangle, not a row count.
        /// </summary>
        private int rows;
        
        public int Rows
        {
            get { return rows; }
            set
            {
                // Raises PropertyChanged only on a real change, so hovering the same cell again
                // stays silent.
                if (rows != value)
                {
                    rows = value;
                    OnPropertyChanged("Rows");
                }
            }
        }

        private int columns;

        public int Columns
        {
            get { return columns; }
            set
            {
                if (columns != value)
                {
                    columns = value;
                    OnPropertyChanged("Columns");
                }
            }
        }

        public GridAlignmentControl()
        {
            InitializeComponent();
        }

        private void Rectangle_MouseEnter(object sender, MouseEventArgs e)
        {
            // Events from senders that are not Rectangles are ignored.
            Rectangle rect = sender as Rectangle;

            if (rect == null) return;

            // A rectangle with no Grid.Row or Grid.Column set reads the default of 0.
            Rows = (int)rect.GetValue(Grid.RowProperty); 
            Columns = (int)rect.GetValue(Grid.ColumnProperty); 
        }

        private void Rectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Adds one to turn indexes into counts: a last hover on row 2, column 3 stores Size(4,
            // 3), with width as columns and height as rows.
            GlobalSettings.User.GridAlignOptions.ArraySize = new System.Drawing.Size(Columns + 1, Rows + 1);

            ICommand cmd = this.Command;
            object cmdParam = this.CommandParameter;

            // If no Command is bound, the size is still stored and nothing else runs.
            if (cmd != null && cmd.CanExecute(cmdParam))
                cmd.Execute(cmdParam);
        }

        private void gridOptions_Clicked(object sender, RoutedEventArgs e)
        {
            GridAlignmentOptionsWindow window = new GridAlignmentOptionsWindow();
            // ShowDialog blocks this handler until the window closes.
            window.ShowDialog();
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Event that is fired when any public properties change
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


    }
}
