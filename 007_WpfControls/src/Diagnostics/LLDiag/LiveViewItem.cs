/*
 * Pairs a ViewItem definition with the last short value stored for it, raising PropertyChanged so
 * that bound controls update.
 */
using System.ComponentModel;

namespace WpfControls.Diagnostics.LLDiag
{
	public class LiveViewItem : INotifyPropertyChanged
	{
		#region Public Properties

		private ViewItem definition;
		public ViewItem Definition
		{
			get
			{
				return definition;
			}
			set
			{
				// Both setters raise PropertyChanged only when the value changes, so assigning the
				// same value again raises no event.
				if (definition != value)
				{
					definition = value;
					this.OnPropertyChanged("Definition");
				}
			}
		}

		private short lastValue;
		public short LastValue
		{
			get
			{
				return lastValue;
			}
			set
			{
				if (lastValue != value)
				{
					lastValue = value;
					this.OnPropertyChanged("LastValue");
				}
			}
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			// The null check skips raising the event when no one has subscribed.
			if(this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
