using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Permissions;
using System.Threading;

namespace Vista.Diagnostics
{
	/// <summary>
	/// Maintains a queue of <see cref="Event"/> objects and processes them on a
	/// low priority background thread
	/// </summary>
	[DebuggerStepThrough()]
	public class TraceQueue
	{
		/// <summary>
		/// Fires when a trace has been posted.
		/// </summary>
		public static event TracingEventHandler TracePosted;
		/// <summary>
		/// Fires when the trace filter changes.
		/// </summary>
		public static event EventHandler TraceFilterChanged;

		/// <summary>
		/// Gets or sets the TracingLevel filter for this TraceQueue.  Will not
		/// accept trace events with a TracingLevel higher than this filter.
		/// </summary>
		TracingLevel traceFilter = TracingLevel.Success;

		/// <summary>
		/// When true, every event gets a stack trace and its Sender is dropped.
		/// </summary>
		bool forceStackTrace = false;

		/// <summary>
		/// The queue of events awaiting processing.
		/// </summary>
		List<TracingEvent> eventQueue = new List<TracingEvent>();

		/// <summary>
		/// The thread on which to process events.  If event processing 
		/// slows or hangs due to event processors, trace events can be
		/// held back without holding up the main thread.
		/// </summary>
		Thread thread;

		/// <summary>
		/// Synchronization point to avoid concurrency problems with queue handling
		/// </summary>
		AutoResetEvent processEvent = new AutoResetEvent(false);

		/// <summary>
		/// Object for lock() statements.
		/// </summary>
		protected object lockObject = new object();

		/// <summary>
		/// True if the thread is currently running.
		/// </summary>
		protected bool running;

		/// <summary>
		/// The static queue used to post system-wide trace events.
		/// </summary>
		private static TraceQueue currentQueue;

		/// <summary>
		/// Whether or not to write events to the Windows event log
		/// </summary>
		protected static bool writeToEventLog = false;

		// The event source to use for writing entries to the event log
		protected static string eventLogSource = eventLogSource = "Spyder";

		/// <summary>
		/// Initializes a new instance of the <see cref="Event"/> class, starts up the event
		/// processing thread, and registers it with the system's event source.
		/// </summary>
		public TraceQueue()
		{
			// Set before Start, or threadProc's loop would exit at once.
			running = true;
			thread = new Thread(threadProc);
			thread.Name = "Event Processor";
			// Background so this thread does not keep the process alive. Events still queued at
			// exit may never be processed.
			thread.IsBackground = true;
			thread.Priority = ThreadPriority.BelowNormal;		// not high priority, events can be posted anytime
			thread.Start();
		}

		/// <summary>
		/// Releases unmanaged resources
		/// </summary>
		~TraceQueue()
		{
			// The finalizer can wait up to 10 seconds in Close while the thread is joined.
			Close();
		}

		/// <summary>
		/// Static constructor - creates the current queue and starts the thread running
		/// </summary>
		static TraceQueue()
		{
			// Creates the default queue so the static Trace methods work without any setup.
			currentQueue = new TraceQueue();
		}

		/// <summary>
		/// Gets or sets the level of events to be allowed into the 
		/// </summary>
		/// <value>The TracingLevel filter.</value>
		public TracingLevel TraceFilter
		{
			get { return traceFilter; }
			set 
			{
				// Notifies only on a real change. The handler is static, but the sender is this
				// instance.
				if (traceFilter != value)
				{
					traceFilter = value;
					// let others know of the change
					if (TraceFilterChanged != null)
						TraceFilterChanged(this, EventArgs.Empty);
				}
			}
		}

		public bool ForceStackTrace
		{
			get { return forceStackTrace; }
			set { forceStackTrace = value; }
		}

		/// <summary>
		/// Gets or sets whether the queue should write events to the Windows event log
		/// </summary>
		public static bool WriteToEventLog
		{
			get { return writeToEventLog; }
			set 
			{
				// Enabling takes effect only if the event source exists or can be created.
				// Otherwise it stays false.
				if (value)
				{
					if (ensureEventSourceExists())
						writeToEventLog = value;
				}
				else
					writeToEventLog = false;
			}
		}

		/// <summary>
		/// Closes down the thread, and releases resources.
		/// </summary>
		public void Close()
		{
			// Cleared before the signal, so the woken thread leaves its loop instead of
			// processing.
			running = false;
			if (thread != null && processEvent != null)
			{
				processEvent.Set();
				// Waits at most 10 seconds. Events still queued after this are not delivered.
				thread.Join(10000);
				thread = null;
			}

			// When this is the current queue, clears the static TracePosted handlers and CurrentQueue,
			// so static Trace calls do nothing until CurrentQueue is set again.
			if (currentQueue == this)
			{
				TracePosted = null;
				currentQueue = null;
			}
			// A null queue makes WriteIf return immediately.
			eventQueue = null;
		}

		/// <summary>
		/// Gets or sets the current queue for posting trace events.
		/// </summary>
		/// <value>The current trace queue.</value>
		public static TraceQueue CurrentQueue
		{
			get { return currentQueue; }
			set { currentQueue = value; }
		}

		/// <summary>
		/// Posts an Informational event to the queue
		/// </summary>
		/// <param name="Message">The message to post.</param>
		public void Write(string Message)
		{
			// These overloads pass a null Sender, so each event captures a stack trace.
			WriteIf(true, Message, TracingLevel.Information, 0, 0, null);
		}

		/// <summary>
		/// Posts a message to the queue with the TracingLevel given.
		/// </summary>
		/// <param name="Message">The message to post.</param>
		/// <param name="Level">The TracingLevel of the message.</param>
		public void Write(string Message, TracingLevel Level)
		{
			WriteIf(true, Message, Level, 0, 0, null);
		}

		/// <summary>
		/// Posts a message to the queue with the TracingLevel given.
		/// </summary>
		/// <param name="Message">The message to post.</param>
		/// <param name="Level">The TracingLevel of the message.</param>
		/// <param name="Category">The application-defined message category.</param>
		public void Write(string Message, TracingLevel Level, short Category)
		{
			WriteIf(true, Message, Level, Category, 0, null);
		}

		/// <summary>
		/// Posts a message to the queue with the TracingLevel given.
		/// </summary>
		/// <param name="Message">The message to post.</param>
		/// <param name="Level">The TracingLevel of the message.</param>
		/// <param name="Category">The application-defined message category.</param>
		/// <param name="EventId">The application-defined event ID.</param>
		public void Write(string Message, TracingLevel Level, short Category, int EventId)
		{
			WriteIf(true, Message, Level, Category, EventId, null);
		}

		/// <summary>
		/// Posts a message to the queue with the TracingLevel given.
		/// </summary>
		/// <param name="Message">The message to post.</param>
		/// <param name="Level">The TracingLevel of the message.</param>
		/// <param name="Category">The application-defined message category.</param>
		/// <param name="EventId">The application-defined event ID.</param>
		/// <param name="Data">The application-defined data.</param>
		public void Write(string Message, TracingLevel Level, short Category, int EventId, byte[] Data)
		{
			WriteIf(true, Message, Level, Category, EventId, Data);
		}

		/// <summary>
		/// Conditionally posts an informational message to the trace queue.
		/// </summary>
		/// <param name="Condition">if <i>true</i> the message is posted, else it is not.</param>
		/// <param name="Message">The message to post.</param>
		public void WriteIf(bool Condition, string Message)
		{
			WriteIf(Condition, Message, TracingLevel.Information, 0, 0, null);
		}

		/// <summary>
		/// Conditionally posts a message to the trace queue.
		/// </summary>
		/// <param name="Condition">if <i>true</i> the message is posted, else it is not.</param>
		/// <param name="Message">The message to post.</param>
		/// <param name="Level">The TracingLevel of the message.</param>
		public void WriteIf(bool Condition, string Message, TracingLevel Level)
		{
			WriteIf(Condition, Message, Level, 0, 0, null);
		}

		/// <summary>
		/// Conditionally posts a message to the trace queue.
		/// </summary>
		/// <param name="Condition">if <i>true</i> the message is posted, else it is not.</param>
		/// <param name="Message">The message to post.</param>
		/// <param name="Level">The TracingLevel of the message.</param>
		/// <param name="Category">The application-defined message category.</param>
		public void WriteIf(bool Condition, string Message, TracingLevel Level, short Category)
		{
			WriteIf(Condition, Message, Level, Category, 0, null);
		}

		/// <summary>
		/// Conditionally posts a message to the trace queue.
		/// </summary>
		/// <param name="Condition">if <i>true</i> the message is posted, else it is not.</param>
		/// <param name="Message">The message to post.</param>
		/// <param name="Level">The TracingLevel of the message.</param>
		/// <param name="Category">The application-defined message category.</param>
		/// <param name="EventId">The application-defined event ID.</param>
		public void WriteIf(bool Condition, string Message, TracingLevel Level, short Category, int EventId)
		{
			WriteIf(Condition, Message, Level, Category, EventId, null);
		}

		/// <summary>
		/// Conditionally posts a message to the trace queue.
		/// </summary>
		/// <param name="Condition">if <i>true</i> the message is posted, else it is not.</param>
		/// <param name="Message">The message to post.</param>
		/// <param name="Level">The TracingLevel of the message.</param>
		/// <param name="Category">The application-defined message category.</param>
		/// <param name="EventId">The application-defined event ID.</param>
		/// <param name="Data">The application-defined data.</param>
		public void WriteIf(bool Condition, string Message, TracingLevel Level, short Category, int EventId, byte[] Data)
		{
			WriteIf(Condition, Message, Level, Category, EventId, Data, null);
		}

		/// <summary>
		/// Conditionally posts a message to the trace queue.
		/// </summary>
		/// <param name="Condition">if <i>true</i> the message is posted, else it is not.</param>
		/// <param name="Message">The message to post.</param>
		/// <param name="Level">The TracingLevel of the message.</param>
		/// <param name="Category">The application-defined message category.</param>
		/// <param name="EventId">The application-defined event ID.</param>
		/// <param name="Data">The application-defined data.</param>
		/// <param name="Sender">The object sending the trace event.</param>
		public void WriteIf(bool Condition, string Message, TracingLevel Level, short Category, int EventId, byte[] Data, object Sender)
		{
			if (eventQueue == null)
				return;			// if there's no queue, return.
			// Levels at or below the filter pass. A filter of None blocks every event.
			if (Condition && traceFilter != TracingLevel.Off && Level <= traceFilter)
			{
				// Create a Stack Trace only when forced by user, or if there is no Sender available.  Both
				// will populate the Stack field, but ForceStackTrace will clear the Sender, where as not
				// having a sender set Stack.
				StackTrace stack = null;
				if (Sender == null || forceStackTrace)
				{
					// Skipping 1 frame leaves this method out of the trace. Passing true asks for
					// file and line information.
					stack = new StackTrace(1, true);
					// A forced stack trace replaces the sender, so an event records one or the
					// other.
					Sender = null;
				}


				TracingEvent newEvent = new TracingEvent(Message, Level, Category, EventId, Data, stack, Sender);

				// Lock on the state lockObject so that changes can't be made in the middle of this
				lock (lockObject)
					eventQueue.Add(newEvent);

				// wake up the thread
				processEvent.Set();
			}
		}

		/// <summary>
		/// Every static Trace and TraceIf call is silently dropped when no current queue is set.
		/// </summary>
		public static void Trace(string Message)
		{
			if (currentQueue != null)
				currentQueue.WriteIf(true, Message, TracingLevel.Information, 0, 0, null, null);
		}

		public static void Trace(string Message, TracingLevel Level)
		{
			if (currentQueue != null)
				currentQueue.WriteIf(true, Message, Level, 0, 0, null, null);
		}

		public static void Trace(string Message, TracingLevel Level, object Sender)
		{
			if (currentQueue != null)
				currentQueue.WriteIf(true, Message, Level, 0, 0, null, Sender);
		}


		public static void Trace(string Message, TracingLevel Level, short Category)
		{
			if (currentQueue != null)
				currentQueue.WriteIf(true, Message, Level, Category, 0, null, null);
		}

		public static void Trace(string Message, TracingLevel Level, short Category, int EventId)
		{
			if (currentQueue != null)
				currentQueue.WriteIf(true, Message, Level, Category, EventId, null, null);
		}

		public static void Trace(string Message, TracingLevel Level, short Category, int EventId, byte[] Data)
		{
			if (currentQueue != null)
				currentQueue.WriteIf(true, Message, Level, Category, EventId, Data, null);
		}

		public static void Trace(string Message, TracingLevel Level, short Category, int EventId, byte[] Data, object Sender)
		{
			if (currentQueue != null)
				currentQueue.WriteIf(true, Message, Level, Category, EventId, Data, Sender);
		}


		/// <summary>
		/// Sender-first forms used by the control library: the message is a composite format when
		/// arguments follow, and an exception is written after the message.
		/// </summary>
		public static void Trace(object Sender, string Message, params object[] Args)
		{
			Trace(format(Message, Args), TracingLevel.Information, Sender);
		}

		public static void Info(object Sender, string Message, params object[] Args)
		{
			Trace(format(Message, Args), TracingLevel.Information, Sender);
		}

		public static void Warn(object Sender, string Message, params object[] Args)
		{
			Trace(format(Message, Args), TracingLevel.Warning, Sender);
		}

		public static void Warn(object Sender, Exception Ex, string Message)
		{
			Trace(Message + Environment.NewLine + Ex, TracingLevel.Warning, Sender);
		}

		public static void Error(object Sender, string Message, params object[] Args)
		{
			Trace(format(Message, Args), TracingLevel.Error, Sender);
		}

		public static void Error(object Sender, Exception Ex, string Message)
		{
			Trace(Message + Environment.NewLine + Ex, TracingLevel.Error, Sender);
		}

		static string format(string Message, object[] Args)
		{
			return Args == null || Args.Length == 0 ? Message : string.Format(Message, Args);
		}

		public static void TraceIf(bool Condition, string Message)
		{
			if (currentQueue != null)
				currentQueue.WriteIf(Condition, Message, TracingLevel.Information, 0, 0, null, null);
		}

		public static void TraceIf(bool Condition, string Message, TracingLevel Level)
		{
			if (currentQueue != null)
				currentQueue.WriteIf(Condition, Message, Level, 0, 0, null, null);
		}

		public static void TraceIf(bool Condition, string Message, TracingLevel Level, object Sender)
		{
			if (currentQueue != null)
				currentQueue.WriteIf(Condition, Message, Level, 0, 0, null, Sender);
		}


		/// <summary>
		/// Sender is null on this path, so a stack trace is captured.
		/// </summary>
		public static void TraceIf(bool Condition, string Message, TracingLevel Level, short Category)
		{
			if (currentQueue != null)
				currentQueue.WriteIf(Condition, Message, Level, Category);
		}

		public static void TraceIf(bool Condition, string Message, TracingLevel Level, short Category, int EventId)
		{
			if (currentQueue != null)
				currentQueue.WriteIf(Condition, Message, Level, Category, EventId);
		}

		public static void TraceIf(bool Condition, string Message, TracingLevel Level, short Category, int EventId, byte[] Data)
		{
			if (currentQueue != null)
				currentQueue.WriteIf(Condition, Message, Level, Category, EventId, Data);
		}

		/// <summary>
		/// Runs the queue processor with a low thread priority
		/// </summary>
		private void threadProc()
		{
			// running is rechecked after every wake-up, so Close can stop the loop with a single
			// Set.
			while (running == true)
			{
				// Wait for events, and offload them to the event handler unless we woke up to kill the thread.
				if (processEvent.WaitOne() && running)
					processQueue();
			}
		}

		/// <summary>
		/// Takes events currently in the queue and passes them to the Event Listener
		/// </summary>
		private void processQueue()
		{
			if (eventQueue != null)
			{
				try
				{
					// Only this thread removes items. Writers only append, under the same lock.
					while (eventQueue.Count > 0)
					{
						TracingEvent evt = null;
						// Lock the lockObject while we do this to avoid altering the queue while the state
						// machine is running
						lock (lockObject)
						{
							evt = eventQueue[0];
							// Removing from the front keeps events in the order they were posted.
							eventQueue.RemoveAt(0);
						}

						// Send the event to the shared event sink
						if (evt != null)
						{
							// Each sink has its own try, so a failing listener does not block the
							// others or end the thread.
							try
							{
								System.Diagnostics.Trace.WriteLine(evt);
							}
							catch
							{ }

							try
							{
								if (TracePosted != null)
									TracePosted(this, evt);
							}
							catch
							{ }

							try
							{
								if (writeToEventLog)
								{
									TracingLevel traceLevel = evt.Level;
									// Levels missing from the switch, such as None, are logged as
									// warnings.
									EventLogEntryType logLevel = EventLogEntryType.Warning;
									switch (traceLevel)
									{
										case TracingLevel.Error:
											logLevel = EventLogEntryType.Error;
											break;
										case TracingLevel.Failure:
											logLevel = EventLogEntryType.FailureAudit;
											break;
										case TracingLevel.Information:
											logLevel = EventLogEntryType.Information;
											break;
										case TracingLevel.Success:
											logLevel = EventLogEntryType.SuccessAudit;
											break;
										case TracingLevel.Warning:
											logLevel = EventLogEntryType.Warning;
											break;
									}

									// Stack is null when a sender was given and stack traces were
									// not forced.
									string info = string.Format("Sender:\r\n{0}\r\n\r\nMessage:\r\n{1}\r\n\r\nStack Trace:\r\n{2}", evt.Source, evt.Message, evt.Stack);
									EventLog.WriteEntry(eventLogSource, info, logLevel);
								}
							}
							catch
							{ }
						}
					}
				}
				catch
				{ }
			}
		}

		/// <summary>
		/// Ensures the event source exists.
		/// </summary>
		/// <returns></returns>
		protected static bool ensureEventSourceExists()
		{
			try
			{
				// Creating a source usually needs administrative rights. Any exception here
				// disables event-log writing and returns false.
				if (!EventLog.Exists(eventLogSource))
				{
					EventLog.CreateEventSource(eventLogSource, eventLogSource);

					EventLog writingLog = new EventLog(eventLogSource);
					if (writingLog != null)
					{
						// When the log is full, entries older than 7 days are overwritten. The
						// size limit is 10240 KB.
						writingLog.ModifyOverflowPolicy(OverflowAction.OverwriteAsNeeded, 7);
						writingLog.MaximumKilobytes = 10240;
					}
				}
				return true;
			}
			catch
			{
				writeToEventLog = false;
				return false;
			}
		}
	}
}
