/*
 * Adds periodic notifications to the high-resolution timer it extends. Start restarts the base
 * timer and builds a System.Timers.Timer whose ticks are re-raised as this object's Elapsed event.
 * Stop tears that timer down and returns the tick span, and the frame properties turn the base's
 * Seconds into whole video frames.
 */
using System;
using System.Timers;
using System.Threading;

using Vista.Timers;

namespace FenvoRix
{
    public class VideoTimer : HighResTimer
    {
		protected System.Timers.Timer timer;
        /// <summary>
        /// Tick period in milliseconds, 30 by default, used by the parameterless Start.
        /// </summary>
        protected int _eventInterval = 30;

		public event EventHandler Elapsed;

		public VideoTimer()
			: base()
		{
		}

		public VideoTimer(int EventInterval)
			: base()
		{
			// This constructor starts timing and notifications at once.
			Start(EventInterval);
		}

		public int EventInterval
		{
			get { return _eventInterval; }
			set 
			{ 
				_eventInterval = value;
				// Without a running timer, a new value takes effect only at the next Start.
				if (timer != null)
					timer.Interval = value;
			}
		}

		public void Start()
		{
			Start(_eventInterval);
		}

		public void Start(int EventInterval)
		{
			base.Start();
			
			_eventInterval = EventInterval;
			// Each Start stops and releases the timer before creating a new one.
			if (timer != null)
			{
				timer.Stop();
				timer.Dispose();
			}
			timer = new System.Timers.Timer(_eventInterval);
			timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
			timer.Start();

		}

        public new long Stop()
        {
            base.Stop();
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
                timer = null;
            }
            return ElapsedTicks;
        }

        public long ElapsedTicks
        {
            get { return _stop - _start; }
        }

        public ulong ElapsedFrames60hz
        {
            get
            {
                // Reading any frame count calls base.Stop() first, and the cast truncates: 2.5
                // seconds gives 150 frames here, 1.99 seconds gives 119.
                base.Stop();
                return (ulong)(Seconds * 60.0);
            }
        }

        public ulong ElapsedFrames50hz
        {
            get
            {
                base.Stop();
                return (ulong)(Seconds * 50.0);
            }
        }

        public ulong ElapsedFrames30hz
        {
            get
            {
                base.Stop();
                return (ulong)(Seconds * 30.0);
            }
        }

        public ulong ElapsedFrames25hz
        {
            get
            {
                base.Stop();
                return (ulong)(Seconds * 25.0);
            }
        }

		private void timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// System.Timers.Timer raises its event on a thread-pool thread, so subscribers run off
			// the caller's thread.
			if (Elapsed != null)
				Elapsed(this, e);
		}
    }
}
