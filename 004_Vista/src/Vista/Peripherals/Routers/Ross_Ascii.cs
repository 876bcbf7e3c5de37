/*
 * Drives a router over a serial link with short ASCII commands. QueryOutput asks the device which
 * input feeds one output at the current ControlLevel and stores the answer in the base class's
 * cached routing. SetOutput updates that cache first and then sends the crosspoint command. Both
 * methods raise fireOutputChanged only when the cached value for the output really changes, and
 * both call fireCommunicationFailure when the expected reply does not arrive.
 */
using System;
using System.Text;
using Vista.Peripherals.Transports;
using Vista.Diagnostics;

namespace Vista.Peripherals.Routers
{
	[RouterSerialSettings()]
	[RouterDescription(Manufacturer = "Ross")]
	public class Ross_Ascii : SerialRouterBase, ILevelControlledRouter
	{
		/// <summary>
		/// Zero-based index of the level that is read and switched; QueryOutput uses it to pick a
		/// comma-separated field of the reply.
		/// </summary>
		private int controlLevel = 0;
		private int levelCount = 1;

		public Ross_Ascii()
			: base()
		{
		}

		#region IRouter Members

		public override bool QueryOutput(int Output)
		{
			if (Output < 0 || Output > 2048)
				return false;

			// The output number is left-padded to three digits, so output 5 becomes "R005".
			string command = String.Format("R{0}", Output.ToString().PadLeft(3, '0'));

			Transmit(GetByteArray(command));
			System.Threading.Thread.Sleep(25);
			byte[] term = new byte[] { 13 };
			byte[] rxData = new byte[2048];

			// Asks for a length-terminated reply of 43 bytes; if it fails, the failure is reported
			// and no cached routing changes.
			if (Retrieve(term, TerminationType.Length, 43, RxTimeout, ref rxData) == false)
			{
				fireCommunicationFailure();
				return false;
			}
			try
			{
				StringBuilder sb = new StringBuilder(rxData.Length);
				{
					// Only digits and commas are kept, stopping at the first zero byte, so a reply
					// whose digits read "005,012" with ControlLevel 1 selects "012", which is
					// input 12.
					foreach (byte b in rxData)
					{
						char c = (char)b;
						if (c == 0)
							break;
						if (Char.IsNumber(c) || c == ',')
							sb.Append(Char.ToUpper(c));
					}
				}
				string asStr = sb.ToString();
				if (!String.IsNullOrEmpty(asStr))
				{
					string[] parsed = asStr.Split(',');
					if (parsed.Length > ControlLevel)
					{
						string tmp = parsed[ControlLevel];
						// A longer field keeps its last three digits; a field shorter than three
						// makes Substring throw, which the catch below turns into false.
						if (tmp.Length != 3)
						{
							tmp = tmp.Substring(tmp.Length - 3, 3);
						}
						int val = int.Parse(tmp);

						int curr = GetOutput(Output);
						base.SetOutput(Output, val);
						if (curr != GetOutput(Output))
						{
							fireOutputChanged(Output, val);
						}
						return true;
					}
				}
			}
			catch (Exception x)
			{
				TraceQueue.Trace("Exception querying output: " + x.Message, TracingLevel.Error, this);
				return false;
			}

			TraceQueue.Trace("Failed to properly query output.", TracingLevel.Warning, this);
			return false;
		}

		public override void SetOutput(int Output, int Input)
		{
			// The cache is updated before sending, so the change event below depends only on the
			// cached value, not on whether the device replied.
			int startingInput = GetOutput(Output);
			base.SetOutput(Output, Input);
			bool ret;
			// Output 5, input 12 at level 0 gives "X005,012,0".
			string command = String.Format("X{0},{1},{2}", Output.ToString().PadLeft(3, '0'), Input.ToString().PadLeft(3, '0'), ControlLevel);
			Transmit(GetByteArray(command));
			System.Threading.Thread.Sleep(25);
			byte[] term = new byte[] { 13 };
			byte[] rxData = new byte[2048];
			ret = Retrieve(term, TerminationType.Length, 8, RxTimeout, ref rxData);
			if (startingInput != GetOutput(Output))
			{
				fireOutputChanged(Output, Input);
			}
			if (ret == false)
			{
				fireCommunicationFailure();
			}
		}

		public int ControlLevel
		{
			get { return controlLevel; }
			set { controlLevel = value; }
		}

		public int LevelCount
		{
			get { return levelCount; }
			set { levelCount = value; }
		}
		#endregion
	}
}
