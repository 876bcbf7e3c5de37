using System;
using System.Windows;
using System.Windows.Controls;

namespace WpfControls.Diagnostics.LLDiag.Dialogs
{
	/// <summary>
	/// Interaction logic for ElementForm.xaml
	/// </summary>
	public partial class ElementForm : Window
	{
		/// <summary>
		/// Raised when the current element is saved.
		/// </summary>
		public event EventHandler ElementSaved;

		/// <summary>
		/// Raises the <see cref="ElementSaved"/> event.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected void OnElementSaved( EventArgs e )
		{
			if ( null != ElementSaved )
				ElementSaved( this, e );
		}

		/// <summary>
		/// Gets or sets the current element.
		/// </summary>
		/// <value>
		/// The current element.
		/// </value>
		public Element CurrentElement
		{
			// A DataContext that is not an Element reads as null.
			get { return DataContext as Element; }
			set { DataContext = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ElementForm"/> class.
		/// </summary>
		public ElementForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent so txtName exists; the form always opens on a new
			// element until a caller assigns CurrentElement.
			resetElement();
		}

		/// <summary>
		/// Handles the Clicked event of the btnSaveAndClose control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void btnSaveAndClose_Clicked( object sender, RoutedEventArgs e )
		{
			// Raised before closing so handlers still see the edited element as CurrentElement.
			OnElementSaved( EventArgs.Empty );
			// Setting DialogResult is valid only for a window opened with ShowDialog; otherwise
			// WPF throws InvalidOperationException.
			this.DialogResult = true;
			this.Close();
		}

		/// <summary>
		/// Handles the Clicked event of the btnSaveAndAdd control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void btnSaveAndAdd_Clicked( object sender, RoutedEventArgs e )
		{
			// Raised before resetElement replaces the DataContext, so handlers get the saved
			// element, not the fresh one.
			OnElementSaved( EventArgs.Empty );
			resetElement();
		}

		/// <summary>
		/// Handles the Clicked event of the btnCancel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void btnCancel_Clicked( object sender, RoutedEventArgs e )
		{
			this.DialogResult = false;
			this.Close();
		}

		/// <summary>
		/// The form stores nothing itself; each new element gets a fresh Guid, and saving is left
		/// to ElementSaved handlers.
		/// </summary>
		private void resetElement()
		{
			CurrentElement = new Element 
			{
				ID = Guid.NewGuid(),
				Name = "New Element"
			};
			txtName.Focus();
		}
	}
}
