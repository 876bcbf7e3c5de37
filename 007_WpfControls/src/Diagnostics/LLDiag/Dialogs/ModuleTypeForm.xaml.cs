/*
 * Dialog window for editing a ModuleType object exposed through a dependency property. OK and
 * Cancel set DialogResult to true or false and close the window, and the name box gets focus once
 * the window has loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfControls.Diagnostics.LLDiag.Dialogs
{
    /// <summary>
    /// Interaction logic for ModuleTypeForm.xaml
    /// </summary>
    public partial class ModuleTypeForm : Window
    {
        
        public static readonly DependencyProperty ModuleTypeProperty = DependencyProperty.Register("ModuleType", typeof(ModuleType), typeof(ModuleTypeForm));

        public ModuleType ModuleType
        {
            get { return (ModuleType)GetValue(ModuleTypeProperty); }
            set { SetValue(ModuleTypeProperty, value); }
        }

        public ModuleTypeForm()
        {
            
            InitializeComponent();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult requires the window to have been opened with ShowDialog, and
            // the caller reads true as confirmation.
            base.DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            base.DialogResult = false;
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtName.Focus();
        }

 


        
    }
}
