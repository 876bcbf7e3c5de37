using System;
using Vista.Diagnostics;

namespace WpfControls.Diagnostics
{
	/// <summary>
	/// Alert source for the traces of this process: the events posted to the local TraceQueue. Its
	/// level is the filter of the current queue. The local counterpart of
	/// RemoteSystemMgrAlertProvider.
	/// </summary>
	public class TraceQueueAlertProvider : IAlertViewerProvider
	{
		#region IAlertViewerProvider Members

		/// <summary>
		/// The local queue is always there, so the log is always shown and this is never raised.
		/// </summary>
		public event EventHandler VisibleChanged;

		public bool Visible
		{
			get { return true; }
		}

		public string Name
		{
			get { return "Local"; }
		}

		/// <summary>
		/// The filter of the current trace queue; with no queue the level reads as the default
		/// and setting it does nothing.
		/// </summary>
		public TracingLevel Level
		{
			get
			{
				TraceQueue queue = TraceQueue.CurrentQueue;
				return queue != null ? queue.TraceFilter : default(TracingLevel);
			}
			set
			{
				TraceQueue queue = TraceQueue.CurrentQueue;
				if (queue != null)
					queue.TraceFilter = value;
			}
		}

		public event TracingEventHandler AlertAdded;

		public event EventHandler LevelChanged;
		protected void OnLevelChanged(EventArgs e)
		{
			if (LevelChanged != null)
				LevelChanged(this, e);
		}

		#endregion

		public void Startup()
		{
			// Unsubscribing first keeps a repeated Startup from adding the handlers twice.
			Shutdown();
			TraceQueue.TracePosted += new TracingEventHandler(traceQueue_TracePosted);
			TraceQueue.TraceFilterChanged += new EventHandler(traceQueue_TraceFilterChanged);
		}

		public void Shutdown()
		{
			TraceQueue.TracePosted -= new TracingEventHandler(traceQueue_TracePosted);
			TraceQueue.TraceFilterChanged -= new EventHandler(traceQueue_TraceFilterChanged);
		}

		void traceQueue_TracePosted(object sender, TracingEvent e)
		{
			// Null trace events are dropped, and nothing is raised without subscribers.
			if (e != null && AlertAdded != null)
				AlertAdded(this, e);
		}

		void traceQueue_TraceFilterChanged(object sender, EventArgs e)
		{
			OnLevelChanged(EventArgs.Empty);
		}
	}
}
