using System;
using Vista.Diagnostics;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
	/// <summary>
	/// Description of Lightware.
	/// </summary>
	[RouterDescription(Manufacturer = "Lightware")]
	[RouterSerialSettings]
	public class Lightware : SerialRouterBase
	{
		/// <summary>
		/// Initializes a new instance of the Lightware class.
		/// </summary>
		public Lightware()
		{
			RxTimeout = 200;
			msDelayAfterCommand = 20;
		}

		public override bool QueryDevice()
		{
			string cmd = "{VC}\r\n";
			byte[] responseBuffer = new byte[2048];

			if(!this.Retrieve(GetByteArray(cmd), TerminationType.Value, 41, RxTimeout, ref responseBuffer))
			{
				this.fireCommunicationFailure();
				return false;
			}

			bool isValid = false;

			string response = GetString(responseBuffer);

			try
			{
				if(!string.IsNullOrEmpty(response))
				{
					// The reply is split on spaces with empty entries dropped; the first token is
					// skipped and each later token holds the 1-based input for one output, so a
					// matrix with 8 outputs must give 9 tokens.
					string[] outputs = response.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

					int expectedOutputs = this.Outputs + 1;

					if(outputs.Length == expectedOutputs)
					{
						isValid = true;

						for(int i = 0; i < Outputs; i++)
						{
							int currentIn;

							string currentIn_str = outputs[i + 1];

							if(int.TryParse(currentIn_str, out currentIn))
							{
								// The device counts inputs from 1 and this class from 0, so "3"
								// becomes 2; a "0" becomes -1, the same value used for an
								// unparseable or out-of-range input.
								currentIn--;

								if(currentIn >= Inputs)
									currentIn = -1;
							}
							else
								currentIn = -1;

							// Notify any consumers that the current I/O mapping has changed...
                            int oldCurrentIn = GetOutput(i);

                            // The cached route is updated before any event fires, so listeners
                            // that read GetOutput inside the handler see the new value.
                            base.SetOutput(i, currentIn);

							if(oldCurrentIn != currentIn)
								fireOutputChanged(i, currentIn);
						}
					}
				}

				if(!isValid)
					TraceQueue.Trace("Failed to parse device query response: " + response, TracingLevel.Warning, this);

				return isValid;
			}
			catch(Exception ex)
			{
				TraceQueue.Trace("Exception processing device query response: " + ex.Message, TracingLevel.Warning, this);
				return false;
			}
		}

		public override bool QueryOutput(int Output)
		{
			// Outputs above 2048 are rejected before any command is built; the output is sent
			// 1-based and padded to two digits, so output 0 becomes "{?01}".
			if(Output < 0 || Output > 2048)
				return false;

			string text = string.Format("{{?{0:d2}", Output + 1);
			text += "}\r\n";

			byte[] responseBuffer = new byte[2048];

			if(!this.Retrieve(GetByteArray(text), TerminationType.Value, 10, RxTimeout, ref responseBuffer))
			{
				this.fireCommunicationFailure();
				return false;
			}

			string rxText = GetString(responseBuffer).ToUpper();

			try
			{
				/*
					Requesting configuration
					Request for the current input routed to output 01 {?01}<CR><LF>
					Request for the current input routed to output 01 with the non existing ID „NON (not a number) ”
					use of the question mark in the curly brackets {?NON}<CR><LF>
					Request for the current input routed to output 01 and 02 {?01 02}<CR><LF>
					Request for the current input routed to all the outputs (Good as a status request) {?}<CR><LF>
					
					Reply examples
					Reply for the {?01} command: (O01 I01)<CR><LF>
					Reply for the {?NON} command: (O01 I01)<CR><LF>
					Reply for the {?01 02} command: (O01 I01)<CR><LF>
					(O02 I03)<CR><LF>
					Reply for the {?} command: (O01 I01)<CR><LF>
					(O02 I03)<CR><LF>
					(O03 I00)<CR><LF>
					(O04 I00)<CR><LF>
					(O05 I00)<CR><LF>
					(O06 I00)<CR><LF>
				*/

				if(!string.IsNullOrEmpty(rxText))
				{
					// Only the last space-separated part is read, so a reply such as "(O01 I03)"
					// yields "I03)" and the digits between 'I' and ')' give the input.
					string[] values = rxText.Split(new char[] { ' ' });
					string valuePart = values[values.Length - 1];

					int start = valuePart.IndexOf('I') + 1;
					int end = valuePart.IndexOf(')') - start;

					// IndexOf returns -1 when 'I' is missing, so start is always 0 or more; a
					// missing ')' makes end negative and the reply is rejected.
					if(start >= 0 && end >= 0)
					{
						// I/O string is valid...
						string strCurIn = valuePart.Substring(start, end);
						int curIn;

						if(int.TryParse(strCurIn, out curIn))
						{
							curIn--;

							// A reported input of 0 becomes -1 here; the whole device is then
							// queried again instead of storing this one route.
							if(curIn == -1)
							{
								// Free running input. Clearly we missed this change,
								// so re-query the device...
								return QueryDevice();
							}
							else
							{
								if (curIn >= Inputs)
									curIn = -1;

								// Notify consumers of any change in IO mapping...
                                int oldCurIn = GetOutput(Output);

                                base.SetOutput(Output, curIn);

								if(oldCurIn != curIn)
									fireOutputChanged(Output, curIn);

								return true;
							}
						}
					}
				}
				TraceQueue.Trace("Unexpected response: " + rxText, TracingLevel.Warning, this);
				return false;
			}
			catch (Exception ex)
			{
				string msg = string.Format("Exception parsing response ({0}): {1}", rxText, ex.Message);
				TraceQueue.Trace(msg, TracingLevel.Error, this);
				return false;
			}
		}

		public override void SetOutput(int Output, int Input)
		{
			/*
				Change current source OutIn{CR}{LF}
				Change current source OutIn{CR}{LF}
				ASCII Binary Example Description
				{3@2}
				{7B333A3240327D0D0A}
				3 => Input 3
				@ => assigned to
				2 => Output 2
				A successful change of a current source is acknowledged by ASCII {CR}{LF} character telegram returned by the Lightware matrix switch main board.
				{3@2} ? {7B333A3240327D0D0A} ?
				(O02 I03)<CR><LF> {28 4F 30 32 20 49 30 33 29 0D 0A}
			*/

			int oldInput = GetOutput(Output);

			// Always queue the command...
            base.SetOutput(Output, Input);

			bool searchedOK = false;
			byte[] responseBuffer = new byte[2048];

			// Input 3 to output 2 is sent as "{03@02}" with CR LF, and the expected
			// acknowledgement is "(O02 I03)" with CR LF, compared without regard to case.
			string text = string.Format("{{{0:d2}@{1:d2}", Input + 1, Output + 1);
			text += "}\r\n";

			if(this.Retrieve(GetByteArray(text), TerminationType.Value, 10, RxTimeout, ref responseBuffer))
			{
				string ret = string.Format("(O{0:d2} I{1:d2})\r\n", Output + 1, Input + 1);
				string rx = GetString(responseBuffer);

				if(string.Compare(ret, rx, true) == 0)
					searchedOK = true;
				else
					TraceQueue.Trace("Unexpected response on set output: " + rx, TracingLevel.Warning, this);
			}

			// Notify any consumers that the current I/O mapping has changed...
			if(oldInput != GetOutput(Output))
				fireOutputChanged(Output, Input);

			// A failure event is raised for a missing reply and for an unexpected one alike.
			if(!searchedOK)
				this.fireCommunicationFailure();
		}
	} // End class
} // End namespace
