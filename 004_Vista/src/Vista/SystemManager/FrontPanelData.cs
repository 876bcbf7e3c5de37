using System;

namespace Vista.SystemManager
{
	/// <summary>
	/// Class to hold data so the front panel can display for more than one second.
	/// This allows prompts to be displayed for short durations of time without overwriting
	/// what the user was already looking at, and even being able to queue messages.
	/// </summary>
	public class FrontPanelData
	{
		/// <summary>
		/// Default time to display the message (in milliseconds).
		/// </summary>
		public const int DEFAULT_MESSAGE_TIME = 500;

		/// <summary>
		/// String to display on line zero of the front panel.
		/// </summary>
		public string Line0;

		/// <summary>
		/// String to display on line one of the front panel.
		/// </summary>
		public string Line1;

		/// <summary>
		/// The amount of time (in milliseconds) to display this message.
		/// Default value is <c>DEFAULT_MESSAGE_TIME</c>.
		/// </summary>
		public int DisplayTime = DEFAULT_MESSAGE_TIME;

		/// <summary>
		/// Number of times to display this message before deleting it from the display queue.
		/// The default value is one (1).
		/// </summary>
		public int DisplayCount = 1;

		/// <summary>
		/// Creates a new instance of the <c>FrontPanelData</c> class.
		/// </summary>
		/// <param name="line0">Information to display on line zero.</param>
		/// <param name="line1">Information to display on line one.</param>
		public FrontPanelData(string line0, string line1)
		{
			// Lines are stored as given; null is passed straight on to the controller's Write.
			Line0 = line0;
			Line1 = line1;
		}

		/// <summary>
		/// Creates a new instance of the <c>FrontPanelData</c> class.
		/// </summary>
		/// <param name="line0">Information to display on line zero.</param>
		/// <param name="line1">Information to display on line one.</param>
		/// <param name="displayTime">Maximum time to display the information.</param>
		public FrontPanelData(string line0, string line1, int displayTime)
			: this(line0, line1)
		{
			// Milliseconds; the message thread passes it to Thread.Sleep, where a negative value
			// other than -1 throws.
			DisplayTime = displayTime;
		}
	}
}
