/*
 * Wraps a delegate as a WPF ICommand with a display Text: Execute calls the delegate, CanExecute
 * asks the optional predicate, and changes in enablement are signalled through CommandManager
 * rather than raised by this class.
 */
using System;
using System.Windows.Input;

namespace WpfControls.Commands
{
	public class RelayCommand : ICommand
	{
		public string Text { get; set; }

		private readonly System.Action<object> execute = null;
		/// <summary>
		/// Left null when no predicate is given, which makes CanExecute return true for every
		/// parameter.
		/// </summary>
		private readonly Predicate<object> canExecute = null;

		public RelayCommand(string text, Action<object> execute)
			: this(text, execute, null)
		{
		}

		public RelayCommand(string text, Action<object> execute, Predicate<object> canExecute)
		{
			if (execute == null)
			{
				throw new ArgumentNullException("execute", "The execute parameter is required for a new relay command");
			}
			this.Text = text;
			this.execute = execute;
			this.canExecute = canExecute;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public bool CanExecute(object parameter)
		{
			return canExecute == null || canExecute(parameter);
		}

		/// <summary>
		/// Handlers are attached to CommandManager.RequerySuggested, so bound controls re-query
		/// CanExecute whenever WPF suggests a requery.
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public void Execute(object parameter)
		{
			this.execute(parameter);
		}
	}
}
