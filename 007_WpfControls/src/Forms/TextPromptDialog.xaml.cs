using System.Windows;

namespace WpfControls.Forms
{
	/// <summary>
	/// Modal prompt for one line of text, the text counterpart of EnumPromptDialog.
	/// </summary>
	public partial class TextPromptDialog : Window
	{
		public static readonly DependencyProperty HeaderProperty =
			DependencyProperty.Register("Header", typeof(string), typeof(TextPromptDialog), new PropertyMetadata("New Name:"));

		public string Header
		{
			get { return (string)GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}

		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register("Text", typeof(string), typeof(TextPromptDialog));

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public TextPromptDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the prompt with <paramref name="header"/> above a box that starts with
		/// <paramref name="defaultText"/>. Returns the text entered on OK, or null on Cancel.
		/// </summary>
		public static string ShowDialog(string header, string defaultText)
		{
			var dialog = new TextPromptDialog()
			{
				Header = header,
				Text = defaultText
			};

			return dialog.ShowDialog() == true ? dialog.Text : null;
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
	}
}
