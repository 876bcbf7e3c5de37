using System;
using System.Linq;
using System.Text;

using Vista.Diagnostics;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
	/// <summary>
	///		Class that handles switching D-Trovision routers
	/// </summary>
	[RouterDescription(Manufacturer = "DTrovision")]
	[RouterSerialSettings(BaudRate = 19200)]
	[TestedRouterModel("MX-3600", "1.00")]
	public class DTrovision : SerialRouterBase
	{
		private int deviceID = 1;

		/// <summary>
		///		Creates a new instance
		/// </summary>
		public DTrovision()
		{
			baudRate = 19200;
			msDelayAfterCommand = 100;
			RxTimeout = 250;
		}

		/// <summary>
		///		Gets or sets the ID of device
		///		(used when controlling multiple DTrovision routers connected in-line)
		/// </summary>
		public int DeviceID
		{
			get { return deviceID; }
			set { deviceID = value; }
		}

		/// <summary>
		///		Changes output routing
		/// </summary>
		/// <param name="Output">Output to change</param>
		/// <param name="Input">Input number to route to Output.  Set to -1 to disable Output</param>
		public override void SetOutput(int Output, int Input)
		{
			// Input and Output are zero-based here but sent one-based as two digits, so Input 0
			// and Output 3 on device 1 give "!0101010101 04*"-style fields "01" and "04"; an Input
			// of -1 is sent as "00".
			string cmd = string.Format("!01{0:D2}0101{1:D2}{2:D2}*", deviceID, Input + 1, Output + 1);
			// The previous routing is read before base.SetOutput updates the cached state, so the
			// change check below compares old against new.
			int prevInput = GetOutput(Output);

			// The cached routing is updated even if the device never confirms, so a change event
			// can fire alongside a communication failure.
			base.SetOutput(Output, Input);

			byte[] b = GetByteArray(cmd);
			byte[] response = new byte[2048];
			bool success = false;

			if (Retrieve(b, TerminationType.Value, '*', RxTimeout, ref response))
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < response.Length; i++)
				{
					// The reply buffer is treated as zero-terminated; bytes after the first zero
					// are ignored.
					if (response[i] == 0) break;
					sb.Append((char)response[i]);
				}

				string s = sb.ToString();
				if (s == "!010101*") success = true;
				else
					TraceQueue.Trace("Unexpected response from SetOutput command: " + s, TracingLevel.Warning, this);
			}

			if (prevInput != GetOutput(Output))
				fireOutputChanged(Output, Input);

			if (!success)
				fireCommunicationFailure();
		}

		/// <summary>
		///		Queries device itself to determine output status
		///		(used for detecting changes made by the remotes, etc)
		/// </summary>
		/// <returns>True if success, false otherwise</returns>
		public override bool QueryDevice()
		{
			string cmd = string.Format("!01{0:D2}10*", DeviceID);
			byte[] b = GetByteArray(cmd);
			byte[] response = new byte[2048];

			if (!Retrieve(b, TerminationType.Value, '*', RxTimeout, ref response))
			{
				fireCommunicationFailure();
				return false;
			}

			try
			{
				string s = GetString(response);
				string header = string.Format("!01{0:D2}10", DeviceID);
				int ix = s.IndexOf(header);
				if (ix < 0)
				{
					TraceQueue.Trace("Unable to parse response from router; missing starting '!' character.", TracingLevel.Warning, this);
					return false;
				}

				ix += header.Length;

				// parse out output settings
				int output = 0;
				// Each output takes two characters after the header; a trailing odd character is
				// not parsed.
				while (ix + 1 < s.Length)
				{
					string hex = s.Substring(ix, 2);
					// Replies are parsed as decimal, not hex, and made zero-based; "00" becomes -1
					// and any value past the last input is also stored as -1.
					int input = int.Parse(hex) - 1;
					if (input >= Inputs) input = -1;
					int prevInput = GetOutput(output);

					base.SetOutput(output, input);

					if (prevInput != GetOutput(output))
						fireOutputChanged(output, input);

					output++;
					ix += 2;
					// Extra pairs beyond the configured number of outputs are ignored.
					if (output >= Outputs) break;
				}

				return true;
			}
			catch (Exception x)
			{
				// A non-numeric pair stops parsing here, leaving outputs before it already
				// updated.
				TraceQueue.Trace("Exception parsing output status: " + x.Message, TracingLevel.Warning, this);
				return false;
			}
		}

		/// <summary>
		///		Queries device itself to determine the current routing of an output
		///		(used for detecting changes made by the remotes, etc)
		/// </summary>
		/// <param name="Output">Index of output</param>
		/// <returns>True if success, false otherwise</returns>
		/// <remarks>
		///		This device does not allow querying a single output, so the whole
		///		device state is queried instead.
		/// </remarks>
		public override bool QueryOutput(int Output)
		{
			return QueryDevice();
		}
	} //end class
} //end namespace
