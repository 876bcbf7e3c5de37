using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace WpfControls.Forms
{
	/// <summary>
	/// Interaction logic for EnumPromptDialog.xaml
	/// </summary>
	public partial class EnumPromptDialog : Window
	{
		/// <summary>
		/// Bound two-way to the combo box, so it follows the user's choice even when the dialog is
		/// cancelled. Callers should check DialogResult.
		/// </summary>
		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		/// <summary>
		/// Falls back to "New Name:" unless the caller sets a header.
		/// </summary>
		public static readonly DependencyProperty HeaderProperty =
			DependencyProperty.Register("Header", typeof(string), typeof(EnumPromptDialog), new PropertyMetadata("New Name:"));

		public string Header
		{
			get { return (string)GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}

		// Using a DependencyProperty as the backing store for ItemsSource.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ItemsSourceProperty =
			DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(EnumPromptDialog));

		/// <summary>
		/// If this is null or empty, the list is empty and OK returns true with SelectedItem null.
		/// </summary>
		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		// Using a DependencyProperty as the backing store for SelectedItem.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty SelectedItemProperty =
			DependencyProperty.Register("SelectedItem", typeof(object), typeof(EnumPromptDialog));

		public EnumPromptDialog()
		{
			InitializeComponent();
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
			this.Close();
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			// The Cancel button is IsCancel, so Escape also reaches this handler and returns
			// false.
			this.DialogResult = false;
			this.Close();
		}
	}
}
