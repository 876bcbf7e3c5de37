using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;
using System.Globalization;

using Vista.HAL.Spider;
using Vista.Diagnostics;

namespace Vista.SystemManager
{
	/// <summary>
	/// Class for managing the front panel device on a Spider.
	/// </summary>
	public class SpiderFrontPanel
	{
		#region Consts
		/// <summary>
		/// Position the cursor is parked at on every watchdog hit; the act of setting it is the
		/// keep-alive.
		/// </summary>
		private const int WATCH_DOG_POS = 39;
		/// <summary>
		/// Upper bound on the gap between watchdog hits; the loop waits this long, or less if
		/// Shutdown signals early.
		/// </summary>
		private const int WATCH_DOG_TIMEOUT = 2000;			//In milliseconds
		/// <summary>
		/// The queue is trimmed before each enqueue, so it can briefly hold one more than this.
		/// </summary>
		private const int MAX_MESSAGES_IN_QUEUE = 30;
		public const int DELAY_SHORT = 300;					//In milliseconds
		public const int DELAY_FOREVER = -1;				//In milliseconds
		#endregion

		#region Variables

		private object controllerLock = new object();

		private bool running = false;
		private LCDController controller;
		private Thread wdThread;
		private Thread msgThread;

		private Queue msgQueue = new Queue();
		private AutoResetEvent wdResetEvent = new AutoResetEvent(false);
		private AutoResetEvent msgReady = new AutoResetEvent(false);

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the lock to provide controlled access to BaseController
		/// </summary>
		public object SyncRoot
		{
			get { return controllerLock; }
		}

		/// <summary>
		/// Gets the LCDController for this LCD display.
		/// </summary>
		/// <value>The LCDController interface.</value>
		public LCDController BaseController
		{
			get { return controller; }
		}

		#endregion

		#region Public Functions

		/// <summary>
		/// Creates a new instance of the <c>SpiderFrontPanel</c> class.
		/// </summary>
		public SpiderFrontPanel()
		{
		}

		/// <summary>
		/// Starts the front panel display
		/// </summary>
		public void Startup()
		{
			Startup(CursorState.Invisible);
		}

		/// <summary>
		/// Starts the front panel display and sets the cursor state to the desired state.
		/// </summary>
		public void Startup(CursorState cursor)
		{
			// Stops any earlier threads and controller first, so calling Startup twice leaves one
			// pair of threads, not two.
			Shutdown();

			// Set before the threads start, so their loops do not exit on the first check.
			running = true;

			// Create controller and hit our first watch dog
			lock (controllerLock)
			{
				controller = new LCDController();
				controller.Cursor = cursor;
				controller.Startup();
				// The first hit happens under the same lock as controller creation, before the
				// watchdog thread exists.
				hitwd();
			}

			// Start our threads
			wdThread = new Thread(new ThreadStart(hitWatchDogEntry));
			wdThread.Name = "LCD Display Watchdog Thread";
			wdThread.IsBackground = true;
			wdThread.Start();

			msgThread = new Thread(new ThreadStart(msgProcessorEntry));
			msgThread.Name = "LCD Display Message Thread";
			msgThread.IsBackground = true;
			msgThread.Start();
		}

		/// <summary>
		/// Shuts down the LCD display.
		/// </summary>
		public void Shutdown()
		{
			// Cleared before the events are set, so each woken loop sees false and exits instead
			// of waiting again.
			running = false;
			if (msgThread != null)
			{
				msgReady.Set();
				// Bounded join: a message sleeping out a long DisplayTime can outlast this, and
				// the thread is then abandoned.
				msgThread.Join(10000);	// Ten seconds...
				msgThread = null;
			}

			if (wdThread != null)
			{
				wdResetEvent.Set();
				wdThread.Join(10000);	// Ten seconds...
				wdThread = null;
			}

			// Threads are joined before this, so no write or watchdog hit can reach the controller
			// after it is shut down.
			lock (controllerLock)
			{
				if (controller != null)
				{
					controller.Clear();
					controller.SetPosition(0);
					controller.Write(0, "Shutting Down");
					// Cursor is parked here after the farewell text; unlike WATCH_DOG_POS, this
					// value is used only at shutdown.
					controller.SetPosition(231);
					controller.Shutdown();
					controller = null;
				}
			}
		}

		/// <summary>
		/// Writes the specified string on line 1 and 2 of the LCD display.
		/// If there is a previous message left displaying it will be overwritten.
		/// </summary>
		/// <param name="line0">The string to write to line 0.</param>
		/// <param name="line1">The string to write to line 1.</param>
		public void Write(string line0, string line1)
		{
			// Same 500 ms as FrontPanelData.DEFAULT_MESSAGE_TIME, but written out rather than
			// taken from that constant.
			Write(line0, line1, 500);
		}

		/// <summary>
		/// Writes the specified string on line 1 and 2 of the LCD display.
		/// If there is a previous message left displaying it will be overwritten.
		/// </summary>
		/// <param name="line0">The string to write to line 0.</param>
		/// <param name="line1">The string to write to line 1.</param>
		/// <param name="displayTime">Time in milliseconds to display text.</param>
		public void Write(string line0, string line1, int displayTime)
		{
			FrontPanelData fpd = new FrontPanelData(line0, line1, displayTime);
			lock (msgQueue.SyncRoot)
			{
				// Keep queue fresh with latest messages
				while (msgQueue.Count > MAX_MESSAGES_IN_QUEUE)
					msgQueue.Dequeue();

				msgQueue.Enqueue(fpd);
			}
			// Wakes the message thread; an AutoResetEvent collapses several Sets into one wake,
			// which is enough because the thread drains the whole queue.
			msgReady.Set();
		}

		/// <summary>
		/// Used to set the front panel text as a status line.
		/// </summary>
		/// <param name="version">Application version and/or coprocessor version.</param>
		/// <param name="inputs">Number of inputs running.</param>
		/// <param name="outputs">Number of outputs running.</param>
		/// <param name="address">IP address.</param>
		public void WriteStatus(string version, int inputs, int outputs, string address)
		{
			// Padding to two characters keeps the I/O counts aligned; 5 becomes " 5", while 100
			// stays three wide.
			string i = inputs.ToString().PadLeft(2, ' ');
			string o = outputs.ToString().PadLeft(2, ' ');

			string line0 = string.Format(CultureInfo.CurrentCulture,
				"Ver:{0} {1}I {2}O",
				version, i, o);

			string line1 = string.Format(CultureInfo.CurrentCulture,
				"IP:{0}", address);

			Write(line0, line1);
		}

		#endregion

		#region Private Functions

		////////////////////////////////////////////////////////////////
		private void hitWatchDogEntry()
		{
			while (running)
			{
				try
				{
					// Hit first, then wait, so a failed hit is retried after one timeout rather
					// than ending the loop.
					hitwd();
				}
				catch (System.Exception ex)
				{
					TraceQueue.Trace("Exception in front panel watchdog loop: " + ex.Message, TracingLevel.Error, this);
				}

				// Returns early when Shutdown sets the event, so the thread exits without waiting
				// out the full timeout.
				wdResetEvent.WaitOne(WATCH_DOG_TIMEOUT, false);
			}
		}

		////////////////////////////////////////////////////////////////
		private void msgProcessorEntry()
		{
			FrontPanelData item;

			while (running)
			{
				try
				{
					// Count is read outside the lock; this is safe only because this thread is the
					// sole consumer.
					while (msgQueue.Count > 0)
					{
						lock (msgQueue.SyncRoot)
						{
							item = (FrontPanelData)msgQueue.Dequeue();
						}
						write(item.Line0, item.Line1);
						// Sleeps outside any lock, so new Write calls can enqueue while a message
						// is on screen.
						if (item.DisplayTime != DELAY_FOREVER)
							Thread.Sleep(item.DisplayTime);
					}
				}
				catch (System.Exception ex)
				{
					TraceQueue.Trace("Exception in front panel message loop: " + ex.Message, TracingLevel.Error, this);
				}

				// Blocks until the next Write or Shutdown; messages queued while draining are
				// caught by the Count check above.
				msgReady.WaitOne();
			}
		}

		////////////////////////////////////////////////////////////////
		private void write(string line0, string line1)
		{
			lock (controllerLock)
			{
				// Null after Shutdown, so a late write is silently dropped.
				if (controller != null)
				{
					controller.Write(0, line0);
					controller.Write(1, line1);
				}
			}
		}

		////////////////////////////////////////////////////////////////
		private void hitwd()
		{
			lock (controllerLock)
			{
				if (controller != null)
					controller.SetPosition(WATCH_DOG_POS);
			}
		}

		#endregion

	}
}
