/*
 * Shows two lines of text on a hardware front panel from a thread-pool worker, while the caller
 * changes the text through locked properties. A 500 ms timer toggles the blink phase, swaps
 * between normal and alternate second-line text, and lowers the countdown once a minute. The timer
 * and each property change signal an AutoResetEvent that wakes the worker, which also wakes on its
 * own at least once a second. Startup starts the worker; Shutdown waits until the worker has
 * released the panel and its USB connection.
 */
using System;
using System.Linq;
using System.Threading;
using Vista.Extensions;

namespace X20FrameworkUpdater
	{
	public class UpdaterFrontPanelManager
		{
		/// <summary>
		/// This lock is static, so all instances share it for their properties.
		/// </summary>
		static public object lockObject = new object();

		/// <summary>
		/// The event starts signaled, so the worker's first wait returns at once and draws the
		/// initial text.
		/// </summary>
		private AutoResetEvent resetEvent = new AutoResetEvent(true);
		private bool running = false;
		private bool threadRunning = false;

		private Timer timer = null;

		private Boolean blink = false;
		private Boolean showAlternateText = false;
		private int alternateSeconds = 0;
		/// <summary>
		/// After 120 ticks of 500 ms, one minute, the countdown drops by one until it reaches 0.
		/// </summary>
		private int intervalsCounted = 0;

		private string line1 = string.Empty;
		private string line2 = string.Empty;
		private string line2Alternate = "Do NOT Power Off";
		private bool blinkEnabled = true;

		private int alternateInterval = 15;
		private bool showCountDown = false;
		private int countDownMinutes = 20;

		public UpdaterFrontPanelManager()
			{
			timer = new Timer(onTimer, new Object(), 0, 500);
			}

		private void onTimer(object state)
			{
			alternateSeconds ++;
			if(alternateSeconds >= alternateInterval)
				{
				alternateSeconds = 0;
				showAlternateText = !showAlternateText;
				}

			intervalsCounted ++;
			if(intervalsCounted >= 120)
				{
				intervalsCounted = 0;
				if(countDownMinutes > 0)
					CountDownMinutes -= 1;
				}

			blink = !blink;
			resetEvent.Set();
			}

		public void Startup()
			{
			// Stopping any earlier worker first keeps two workers from driving the panel at once.
			Shutdown();
			running = true; 
			ThreadPool.QueueUserWorkItem(new WaitCallback(frontPanelWorker));
			}
		
		public void Shutdown()
			{
			running = false;
			// Polls every 100 ms until the worker's finally block clears threadRunning, which
			// happens after the panel and the USB connection are shut down.
			while(threadRunning == true)
				Thread.Sleep(100);
			}

		public void StartCountDown(int minutes)
			{
			lock(lockObject)
				{
				this.CountDownMinutes = minutes;
				this.ShowCountDown = true;
				resetEvent.Set();
				}
			}

		public void StopCountDown()
			{
			lock(lockObject)
				{
				this.CountDownMinutes = 0;
				this.ShowCountDown = false;
				resetEvent.Set();
				}
			}

		public String Line1
			{
			get
				{
				lock(lockObject)
					{
					return (line1);
					}
				}
			set
				{
				lock(lockObject)
					{
					if(line1 != value)
						{
						line1 = value;
						resetEvent.Set();
						}
					}
				}
			}

		public String Line2
			{
			get
				{
				lock(lockObject)
					{
					return (line2);
					}
				}
			set
				{
				lock(lockObject)
					{
					// Because a change cancels the countdown, Program sets Line2 before calling
					// StartCountDown; setting the same text again leaves a running countdown
					// untouched.
					if(line2 != value)
						{
						// Line2 explicity set, override countdown.
						this.CountDownMinutes = 0;
						this.ShowCountDown = false;

						line2 = value;
						resetEvent.Set();
						}
					}
				}
			}

		public String Line2Alternate
			{
			get
				{
				lock(lockObject)
					{
					return (line2Alternate);
					}
				}
			set
				{
				lock(lockObject)
					{
					if(line2Alternate != value)
						{
						line2Alternate = value;
						resetEvent.Set();
						}
					}
				}
			}

		public Boolean BlinkEnabled
			{
			get
				{
				lock(lockObject)
					{
					return (blinkEnabled);
					}
				}
			set
				{
				lock(lockObject)
					{
					if(blinkEnabled != value)
						{
						blinkEnabled= value;
						resetEvent.Set();
						}
					}
				}
			}
		
		public int AlternateInterval
			{
			get
				{
				lock(lockObject)
					{
					return (alternateInterval);
					}
				}
			set
				{
				lock(lockObject)
					{
					if(alternateInterval != value)
						{
						alternateInterval = value;
						resetEvent.Set();
						}
					}
				}
			}

		public Boolean ShowCountDown
			{
			get
				{
				lock(lockObject)
					{
					return (showCountDown);
					}
				}
			set
				{
				lock(lockObject)
					{
					if(showCountDown != value)
						{
						showCountDown = value;
						resetEvent.Set();
						}
					}
				}
			}

		public int CountDownMinutes
			{
			get
				{
				lock(lockObject)
					{
					return (countDownMinutes);
					}
				}
			set
				{
				lock(lockObject)
					{
					if(countDownMinutes != value)
						{
						countDownMinutes = value;
						resetEvent.Set();
						}
					}
				}
			}

		private delegate void setDataHandler(string line1, string line2);

		private void frontPanelWorker(object state)
			{
			threadRunning = true;
			Vista.HAL.Cricket.CricketUSB cricket = null;
			Vista.SystemManager.Cricket.CricketFrontPanel frontPanel = null;
			try
				{
				Vista.SystemManager.FrontPanel.FrontPanelPresentation displayData = new Vista.SystemManager.FrontPanel.FrontPanelPresentation(true);
				setDataHandler dataHandler = delegate(string line1, string line2)
					{
					if((frontPanel != null) && (displayData != null))
						{
						var segment = displayData.GetSegment(2);
						if(segment != null)
							{
							if(line1 != null) segment.TextLine3 = line1;
							if(line2 != null) segment.TextLine4 = line2;
							frontPanel.UpdateFrontPanel(displayData);
							}
						}
					};

				// Connect to the cricket.
				cricket = new Vista.HAL.Cricket.CricketUSB();
				cricket.Startup();

				// Connect to the front panel.
				frontPanel = new Vista.SystemManager.Cricket.CricketFrontPanel(cricket);
				frontPanel.Startup();
				frontPanel.UpdateFrontPanel(FenvoRix.FrontPanelDisplayCommand.ClearDisplay);

				// Loop updating the arrival/departure.
				string prevLine1 = null;
				string prevLine2 = null;
				while(running)
					{
					try
						{
						// Returns on the next signal or after one second, whichever comes first;
						// the result is ignored, so the text is recomputed either way.
						resetEvent.WaitOne(1000, false);

						// Get any current time based updates.
						bool timeChange = false;

						// Update the front panel.
						string line1 = Line1;

						string line2;
						if(showAlternateText)
							{
							line2 = Line2Alternate;
							}
						else if(ShowCountDown == true)
							{
							int minutes = CountDownMinutes;
							if(minutes > 1)
								line2 = CountDownMinutes.ToString() + " Minutes Remaining";
							else if(minutes == 1)
								line2 = "1 Minute Remaining";
							else
								line2 = "Please Wait...";
							}
						else
							{
							line2 = Line2;
							}

						// Only update the front panel if the line has changed or for blinking.
						if((prevLine1 == null) || (prevLine2 == null) || (String.Compare(prevLine1, line1) != 0 || String.Compare(prevLine2, line2) != 0) || timeChange)
							{
							prevLine1 = line1;
							prevLine2 = line2;
							dataHandler(line1, line2);
							}

						// If we get here, need to update. But check what needs it.
						// Did we need to update line 1?
						bool updateLine1 = false;
						if((prevLine1 == null) || (String.Compare(prevLine1, line1) != 0))
							{
							prevLine1 = line1;
							updateLine1 = true;
							}

						// Did we need to update line 2?
						bool updateLine2 = false;
						if((prevLine2 == null) || (String.Compare(prevLine2, line2) != 0) || timeChange)
							{
							prevLine2 = line2;
							updateLine2 = true;
							}

						// If we need to update both lines, do so now
						if(updateLine1 && updateLine2)
							{
							dataHandler(line1, line2);
							}
						else if(updateLine1)
							{
							// Need to add the . for the blinking?
							if(blink == true)
								{
								line1 = line1.PadRight(18, ' ');
								line1 += ".";
								}

							// Need to update the first line of the front panel.
							dataHandler(line1, null);
							}
						else if(updateLine2) 
							{
							// Need to update the line, but we need to re-add the first one.
							string actualData = line1.ClipOrPad(19);
							actualData = actualData + (blink == true ? '.' : ' ');

							dataHandler(actualData, line2);
							}
						else
							{
							// Need to update the line, but we need to re-add the first one.
							string actualData = line1.ClipOrPad(19);
							actualData = actualData + (blink == true ? '.' : ' ');

							dataHandler(actualData, null);
							}

						}
					catch (System.Exception ex)
						{
						// Errors within one pass are printed and the loop goes on, so a single
						// panel error does not end the display.
						Console.WriteLine("LCD front panel error: " + ex.Message);
						}
					}
				}
			catch (System.Exception ex)
				{
				Console.WriteLine("LCD front panel error: " + ex.Message);
				}
			finally
				{
				// Disconnect from the front panel.
				if(frontPanel != null)
					{
					// The panel is shut down before the USB connection it was built from.
					// threadRunning is cleared last, so Shutdown does not return while the
					// hardware is still in use.
					frontPanel.Shutdown();
					frontPanel = null;
					}

				// Disconnect from the cricket.
				if(cricket != null)
					{
					cricket.Shutdown();
					cricket = null;
					}

				threadRunning = false;
				}
			}
		}
	}
