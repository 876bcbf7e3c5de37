/*
 * Modal dialog that exposes a PacketType dependency property for its XAML to bind and reports OK
 * or Cancel through DialogResult.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfControls.Diagnostics.LLDiag.Dialogs
{
	/// <summary>
	/// Interaction logic for PacketForm.xaml
	/// </summary>
	public partial class PacketForm : Window
	{
		public static readonly DependencyProperty PacketTypeProperty = DependencyProperty.Register("PacketType", typeof(PacketType), typeof(PacketForm));
		public PacketType PacketType
		{
			get { return (PacketType)this.GetValue(PacketTypeProperty); }
			set { this.SetValue(PacketTypeProperty, value); }
		}

		public PacketForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Setting DialogResult works only on a window opened with ShowDialog and throws otherwise.
		/// </summary>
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
	}
}
