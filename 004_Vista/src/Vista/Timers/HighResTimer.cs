using System.Runtime.InteropServices;

namespace Vista.Timers
{
	/// <summary>
	/// high-res timer
	/// </summary>
	public class HighResTimer
	{
		[DllImport("kernel32", EntryPoint="QueryPerformanceCounter", SetLastError=true)]
		public static extern uint QueryPerformanceCounter(ref long PerfCount);
		
		[DllImport("kernel32", EntryPoint="QueryPerformanceFrequency", SetLastError=true)]
		public static extern uint QueryPerformanceFrequency(ref long Frequency);
		
		protected long _start;
		protected long _stop;
		private static long frequency;

		/// <summary>
		/// The frequency is read once; the performance counter frequency does not change while the
		/// system runs.
		/// </summary>
		static HighResTimer()
		{
			QueryPerformanceFrequency(ref frequency);
		}
		
		public static long Frequency
		{
			get { return frequency; }
		}

		public static long Ticks
		{
			get
			{
				// This local hides the instance field; reading Ticks never changes any timer's
				// state.
				long _stop = 0;
				QueryPerformanceCounter( ref _stop );
				return _stop;
			}
		}

		/// <summary>
		/// start the timer
		/// </summary>
		public void Start()
		{
			_start = HighResTimer.Ticks;
			// Zero marks the timer as still running.
			_stop = 0;
		}

		/// <summary>
		/// stop the timer
		/// </summary>
		public void Stop()
		{
			_stop = HighResTimer.Ticks;
		}

		/// <summary>
		/// returns the elapsed tme in seconds
		/// </summary>
		public double Seconds
		{
			get
			{
				// While still running, reading the elapsed time stops the timer, so later reads
				// return the same value until Start is called again.
				if (_stop == 0) Stop();

				return (_stop - _start) / (double)HighResTimer.Frequency;
			}
		}

		/// <summary>
		/// returns the elapsed time in hours
		/// </summary>
		public double Hours
		{
			get { return Seconds / 3600; }
		}
		
		/// <summary>
		/// returns the elapsed time in minutes
		/// </summary>
		public double Minutes
		{
			get { return Seconds / 60; }
		}

		/// <summary>
		/// returns the elapsed time in milliseconds
		/// </summary>
		public double Milliseconds
		{
			// Dividing by 0.001 is the same as multiplying by 1000; 0.25 s gives 250.
			get { return Seconds / 0.001; }
		}
		
		/// <summary>
		/// returns the elapsed time in microseconds
		/// </summary>
		public double Microseconds
		{
			get { return Seconds / 0.000001; }
		}
		
		/// <summary>
		/// returns the elapsed time in nanoseconds
		/// </summary>
		public double Nanoseconds
		{
			get { return Seconds / 0.000000001; }
		}	
	}
}
