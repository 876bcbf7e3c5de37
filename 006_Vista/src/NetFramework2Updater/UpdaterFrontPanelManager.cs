/*
 * Drives a two-line front panel display from a background thread, while callers set its text
 * through locked properties. A 500 ms timer updates the blink, alternate-text and countdown state
 * and then signals an auto-reset event. Every property setter that changes a value signals the
 * same event. The worker started by Startup waits on that event, builds both lines from the shared
 * state, writes them to a SpiderFrontPanel when either one differs from what it last wrote, and
 * toggles a heartbeat character. Shutdown clears the running flag and polls until the worker has
 * closed the panel.
 */
namespace NetFramework2Updater
{
    using Vista.SystemManager;
    using System;
    using System.Threading;

    public class UpdaterFrontPanelManager
    {
        /// <summary>
        /// This field is static, so every instance and every property below share a single lock.
        /// </summary>
        public static object lockObject = new Object();
        /// <summary>
        /// The event is created signaled, so the worker's first wait returns at once and the panel
        /// is written straight away.
        /// </summary>
        private System.Threading.AutoResetEvent resetEvent = new AutoResetEvent(true);
        /// <summary>
        /// The worker loop keeps going while running is set. The worker itself sets threadRunning
        /// and clears it in its finally block, and Shutdown waits on that.
        /// </summary>
        private bool running = false;
        private bool threadRunning = false;
        private Timer timer = null;

        private bool blink = false;
        private bool showAlternateText = false;
        private int alternateSeconds = 0;
        /// <summary>
        /// Counts timer ticks toward the next one-minute countdown step.
        /// </summary>
        private int intervalsCounted = 0;

        private string line1 = string.Empty;
        private string line2 = string.Empty;
        private string line2Alternate = string.Empty;
        private bool blinkEnabled = true;
        private int alternateInterval = 10; //seconds
        private bool showCountDown = false;
        private int countDownMinutes = 20;

        public UpdaterFrontPanelManager()
        {
            // A due time of 0 makes the first tick fire immediately, and after that it fires every
            // 500 ms.
            this.timer = new System.Threading.Timer(new TimerCallback(this.onTimer), new object(), 0, 500); //0.5 sec
        }

        private void onTimer(object state)
        {
            // Each tick adds one. Once the count reaches alternateInterval, the alternate flag
            // flips and the count restarts at zero.
            this.alternateSeconds++;
            if (this.alternateSeconds >= this.alternateInterval)
            {
                this.alternateSeconds = 0;
                this.showAlternateText = !this.showAlternateText;
            }

            this.intervalsCounted++;

            // 2 * 60 ticks of 500 ms make one minute, so the countdown drops by one each minute
            // and stops at zero.
            if (this.intervalsCounted >= 2 * 60)
            {
                this.intervalsCounted = 0;
                if (countDownMinutes > 0)
                {
                    // Going through the property takes the lock and wakes the worker.
                    this.CountDownMinutes -= 1;
                }
            }

            // Flipping on every tick leaves the heartbeat on for 0.5 s and off for 0.5 s.
            this.blink = !this.blink;
            // Signaling on every tick wakes the worker at least twice a second, so the blink is
            // redrawn even when no text changes.
            this.resetEvent.Set();
        }

        public void Startup()
        {
            // Any earlier worker is waited out before a new one is queued.
            this.Shutdown();
            this.running = true;
            System.Threading.ThreadPool.QueueUserWorkItem(this.frontPanelWorker);
        }

        public void Shutdown()
        {
            this.running = false;
            // Polls every 100 ms. The worker notices the cleared flag once its current wait ends,
            // which takes at most one second, and then clears threadRunning in its finally block.
            while (this.threadRunning)
            {
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Front panel should start counting down.
        /// </summary>
        public void StartCountDown(int minutes)
        {
            // Holding the lock across both assignments stops a reader from seeing one change
            // without the other. The nested property locks re-enter, because Monitor locks are
            // reentrant for the owning thread.
            lock (lockObject)
            {
                this.CountDownMinutes = minutes;
                this.ShowCountDown = true;
                this.resetEvent.Set();
            }
        }

        public void StopCountDown()
        {
            lock (lockObject)
            {
                // With zero minutes and the flag off, the second line goes back to plain Line2 or
                // the alternate text.
                this.CountDownMinutes = 0;
                this.ShowCountDown = false;
                this.resetEvent.Set();
            }
        }

        public string Line1
        {
            get
            {
                string val;
                lock (lockObject)
                {
                    val = this.line1;
                }
                return val;
            }
            set
            {
                lock (lockObject)
                {
                    // Only a real change signals the worker, so assigning the same text again
                    // causes no extra redraw.
                    if (this.line1 != value)
                    {
                        this.line1 = value;
                        this.resetEvent.Set();
                    }
                }
            }
        }

        public string Line2
        {
            get
            {
                string val;
                lock (lockObject)
                {
                    val = this.line2;
                }
                return val;
            }
            set
            {
                lock (lockObject)
                {
                    // Any new Line2 text cancels a running countdown, so StartCountDown must be
                    // called again to show it.
                    if (this.line2 != value)
                    {
                        //reset the countdown, if any
                        this.CountDownMinutes = 0;
                        this.ShowCountDown = false;
                        this.line2 = value;
                        this.resetEvent.Set();
                    }
                }
            }
        }

        public string Line2Alternate
        {
            get
            {
                string val;
                lock (lockObject)
                {
                    val = this.line2Alternate;
                }
                return val;
            }
            set
            {
                lock (lockObject)
                {
                    if (this.line2Alternate != value)
                    {
                        this.line2Alternate = value;
                        this.resetEvent.Set();
                    }
                }
            }
        }

        public bool BlinkEnabled
        {
            get
            {
                bool val;
                lock (lockObject)
                {
                    val = this.blinkEnabled;
                }
                return val;
            }
            set
            {
                lock (lockObject)
                {
                    if (this.blinkEnabled != value)
                    {
                        this.blinkEnabled = value;
                        this.resetEvent.Set();
                    }
                }
            }
        }

        public int AlternateInterval
        {
            get
            {
                int val;
                lock (lockObject)
                {
                    val = this.alternateInterval;
                }
                return val;
            }
            set
            {
                lock (lockObject)
                {
                    if (this.alternateInterval != value)
                    {
                        this.alternateInterval = value;
                        this.resetEvent.Set();
                    }
                }
            }
        }

        public bool ShowCountDown
        {
            get
            {
                bool val;
                lock (lockObject)
                {
                    val = this.showCountDown;
                }
                return val;
            }
            set
            {
                lock (lockObject)
                {
                    if (this.showCountDown != value)
                    {
                        this.showCountDown = value;
                        this.resetEvent.Set();
                    }
                }
            }
        }

        public int CountDownMinutes
        {
            get
            {
                int val;
                lock (lockObject)
                {
                    val = this.countDownMinutes;
                }
                return val;
            }
            set
            {
                lock (lockObject)
                {
                    if (this.countDownMinutes != value)
                    {
                        this.countDownMinutes = value;
                        this.resetEvent.Set();
                    }
                }
            }
        }

        private void frontPanelWorker(object state)
        {
            // This flag is set before the panel is opened, so Shutdown still waits if opening it
            // throws.
            this.threadRunning = true;
            SpiderFrontPanel frontPanel = null;
            try
            {
                // A failure here goes to the outer catch, and the finally block still clears
                // threadRunning.
                frontPanel = new SpiderFrontPanel();
                frontPanel.Startup();

                string c1 = null;
                string c2 = null;

                while (running)
                {
                    try
                    {
                        // Returns when a setter or the timer signals the event, or after one
                        // second otherwise.
                        this.resetEvent.WaitOne(1000, false);

                        bool equalityOverride = false;

                        string _c1 = this.Line1;
                        // The alternate text wins while showAlternateText is set. Otherwise, with
                        // a countdown running, 5 minutes gives "5 Minutes Remaining", 1 gives "1
                        // Minute Remaining" and 0 gives "Please Wait...". With no countdown, the
                        // line is the plain Line2.
                        string _c2 = this.showAlternateText ? this.Line2Alternate
                            : this.ShowCountDown ? this.CountDownMinutes > 1 ?
                            this.CountDownMinutes + " Minutes Remaining" : (this.CountDownMinutes == 1 ? "1 Minute Remaining" : "Please Wait...")
                            : this.Line2;

                        // c1 and c2 start as null, so the first pass always writes both lines.
                        // Later passes write only when either line has changed.
                        if (c1 == null || c2 == null || c1.CompareTo(_c1) != 0 || c2.CompareTo(_c2) != 0 || equalityOverride)
                        {
                            c1 = _c1;
                            c2 = _c2;
                            frontPanel.Write(_c1, _c2);
                        }

                        bool c1_equals_c1 = false;
                        if (c1 == null || c1.CompareTo(_c1) != 0)
                        {
                            c1 = _c1;
                            c1_equals_c1 = true;
                        }

                        bool c2_equals_c2 = false;
                        if (c2 == null || c2.CompareTo(_c2) != 0 || equalityOverride)
                        {
                            c2 = _c2;
                            c2_equals_c2 = true;
                        }

                        if (c1_equals_c1 && c2_equals_c2)
                        {
                            //need to write complete thing
                            frontPanel.Write(_c1, _c2);
                        }
                        else if (c1_equals_c1)
                        {
                            if (this.blink)
                            {
                                // The text is padded to 18 characters and a dot is appended, so
                                // "Ready" becomes "Ready" plus 13 spaces and ".". Text longer than
                                // 18 characters is not cut, so the dot simply follows it.
                                _c1 = _c1.PadRight(18, ' ');
                                _c1 = _c1 + ".";
                            }

                            frontPanel.Write(_c1, null);
                        }
                        else if (c2_equals_c2)
                        {
                            frontPanel.Write(null, _c2);
                            frontPanel.Write(0, 19, this.blink ? '.' : ' ');
                        }
                        else
                        {
                            // Toggles the character at position 0, 19 in step with the timer's
                            // blink flag, as a heartbeat.
                            frontPanel.Write(0, 19, this.blink ? '.' : ' ');
                        }
                    }
                    catch (Exception exception)
                    {
                        // Logs the error and keeps looping, so one failed write does not end the
                        // worker.
                        Console.WriteLine("LCD front panel error: " + exception.Message);
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine("LCD front panel error: " + exception.Message);
            }
            finally
            {
                if (frontPanel != null)
                {
                    // Closes the panel however the loop ended, including after a failed startup.
                    frontPanel.Shutdown();
                }
                this.threadRunning = false;
            }
        }
    }
}
