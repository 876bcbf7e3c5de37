/*
 * Shows a modal progress dialog while a BackgroundWorker runs. The constructor copies the worker's
 * progress and cancellation settings into dependency properties and subscribes to its events. The
 * worker starts only once the window has loaded, and its progress reports update the bar and the
 * message. On completion the window unsubscribes, sets DialogResult and closes, and it refuses to
 * close while the worker is still busy.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using FenvoRix.Bindable;

namespace WpfControls.Dialogs
{
	/// <summary>
	/// Interaction logic for BusyWindow.xaml
	/// </summary>
	public partial class BusyWindow : Window
	{
		public static readonly DependencyProperty IsIndeterminateProperty = DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(BusyWindow));
		public static readonly DependencyProperty DisplayMessageProperty = DependencyProperty.Register("DisplayMessage", typeof(string), typeof(BusyWindow));
		public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register("Progress", typeof(double), typeof(BusyWindow));
		public static readonly DependencyProperty SupportsCancellationProperty = DependencyProperty.Register("SupportsCancellation", typeof(bool), typeof(BusyWindow));

		public bool IsIndeterminate
		{
			get { return (bool)GetValue(IsIndeterminateProperty); }
			set { SetValue(IsIndeterminateProperty, value); }
		}

		public string DisplayMessage
		{
			get { return (string)GetValue(DisplayMessageProperty); }
			set { SetValue(DisplayMessageProperty, value); }
		}

		public double Progress
		{
			get { return (double)GetValue(ProgressProperty); }
			set { SetValue(ProgressProperty, value); }
		}

		public bool SupportsCancellation
		{
			get { return (bool)GetValue(SupportsCancellationProperty); }
			set { SetValue(SupportsCancellationProperty, value); }
		}

		/// <summary>
		/// Returns true only if the worker finished without an error and without cancellation, and
		/// false otherwise.
		/// </summary>
		public static bool? ShowDialog(Window owner, BackgroundWorker worker, object workerState, string displayMessage)
		{
			return new BusyWindow(worker, workerState, displayMessage) { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = owner }.ShowDialog();
		}

		private BackgroundWorker worker;
		private object workerState;
		public BusyWindow(BackgroundWorker worker, object workerState, string displayMessage)
		{
			InitializeComponent();
			this.worker = worker;
			this.workerState = workerState;
			// A worker that doesn't report progress gets an indeterminate bar.
			this.IsIndeterminate = !worker.WorkerReportsProgress;
			this.DisplayMessage = displayMessage;
			this.SupportsCancellation = worker.WorkerSupportsCancellation;

			worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
			worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
			this.Loaded += new RoutedEventHandler(BusyWindow_Loaded);
		}

		void BusyWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// Starting on Loaded rather than in the constructor means the window is already shown
			// when the work begins.
			worker.RunWorkerAsync(workerState);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Closing requests, including the title bar button, are cancelled while the worker
			// runs. By the time RunWorkerCompleted fires, IsBusy is false, so the Close there goes
			// through.
			if(worker.IsBusy)
			{
				e.Cancel = true;
			}
		}


		private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.Progress = e.ProgressPercentage;
			// Only a string UserState replaces the message; any other state leaves it as it was.
			if (e.UserState is string)
				this.DisplayMessage = (string)e.UserState;
		}

		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Removing the handlers lets the same worker run again without this closed window
			// still receiving its events.
			worker.ProgressChanged -= new ProgressChangedEventHandler(worker_ProgressChanged);
			worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
			if (e.Error != null || e.Cancelled)
			{
				this.DialogResult = false;
			}
			else
			{
				this.DialogResult = true;
			}
			this.Close();
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			// This only requests cancellation; the worker's code must check CancellationPending
			// and set Cancel for the dialog to return false.
			this.worker.CancelAsync();
		}
	}
}
