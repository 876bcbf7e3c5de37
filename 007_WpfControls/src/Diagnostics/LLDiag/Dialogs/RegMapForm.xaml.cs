using System.Windows;

namespace WpfControls.Diagnostics.LLDiag.Dialogs
{
	/// <summary>
	/// Edits a packet definition (RegMap) in place: name, description, packet type and the header
	/// values Value1, Key0 and Key1. OK or Enter returns true; Cancel or Escape returns false.
	/// </summary>
	public partial class RegMapForm : Window
	{
		public static readonly DependencyProperty RegMapProperty = DependencyProperty.Register("RegMap", typeof(RegMap), typeof(RegMapForm));

		public RegMap RegMap
		{
			get { return (RegMap)GetValue(RegMapProperty); }
			set { SetValue(RegMapProperty, value); }
		}

		public RegMapForm()
		{
			InitializeComponent();
			// The packet type is chosen among the known ones; null in design mode.
			cbPacketType.ItemsSource = DataManager.Global.PacketTypes;
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
			this.Close();
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
			this.Close();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			txtName.Focus();
		}
	}
}
