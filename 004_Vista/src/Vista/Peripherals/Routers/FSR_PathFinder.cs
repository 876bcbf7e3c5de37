using System;
using Vista.Diagnostics;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
	/// <summary>
	/// Description of FSR_PathFinder.
	/// </summary>
	[RouterSerialSettings(BaudRate=38400)]
	[RouterDescription(Manufacturer = "FSR")]
	public class FSR_PathFinder : SerialRouterBase
	{
		/// <summary>
		/// Initializes a new instance of the FSR_PathFinder class.
		/// </summary>
		public FSR_PathFinder()
		{
			baudRate = 38400;
			msDelayAfterCommand = 20;
			RxTimeout = 200;
		}

		/// <summary>
		/// Reads one output route from an "STA O n" reply; the input number is taken from the last
		/// comma part, between the "(" and the ")".
		/// </summary>
		public override bool QueryOutput(int Output)
		{
			if (Output < 0 || Output > 2048)
				return false;

                string cmd = string.Format("STA O {0}\r", Output + 1);

			byte[] responseBuffer = new byte[2048];

			if(!this.Retrieve(GetByteArray(cmd), TerminationType.Value, 41, RxTimeout, ref responseBuffer))
			{
				this.fireCommunicationFailure();
				return false;
			}

                string rxText = GetString(responseBuffer, false).ToUpper();

			try
			{
				//STA O 1<cr><lf>

				if(rxText.IndexOf("STA O") >= 0)
				{
					// For a reply like "Ok, O 2 (1)" the last comma part is " O 2 (1)"; the cut
					// keeps the text between "(" and ")" so TryParse gets "1".
					var sta = rxText.Split(',');

					if(sta != null)
					{
						if(sta.Length > 0)
						{
							string l = sta[sta.Length-1];
							int idx = l.IndexOf(")");

							if(idx > 0)
							{
								l = l.Substring(0, idx);
								l = l.Substring(l.LastIndexOf('(') + 1);

								int x;
								if(int.TryParse(l, out x))
								{
									// The router counts inputs from 1 and this class from 0;
									// unlike the Lightware class, the result is not checked
									// against Inputs.
									x--;

									// Notify any consumers that the current I/O mapping has changed...
                                    int oldCurrentIn = GetOutput(Output);
                                    base.SetOutput(Output, x);

									if(oldCurrentIn != GetOutput(Output))
										fireOutputChanged(Output, x);

									return true;
								}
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
				Set Route
                CON <input> (<output>), -> Example: CON 2 (1)
			    CONnect <input>, <output> (command aliases) -> Example: CON 2 (3)
                Ok 

			    Get Route
                STA <output> (command aliases) -> STA O 2 -> Ok, O 2 (1)
			*/

			int oldInput = GetOutput(Output);

			// Always queue the command...
            base.SetOutput(Output, Input);

			bool searchedOK = false;
			byte[] responseBuffer = new byte[2048];
                // Input 2 to output 1 is sent as "CON 2 (1)" followed by CR.
                string text = string.Format("{0} {1} ({2})\r", "CON", Input + 1, Output + 1);

                // The reply is read by length (6 bytes), and any reply that contains "Ok" counts
                // as success.
                if (this.Retrieve(GetByteArray(text), TerminationType.Length, 6, RxTimeout, ref responseBuffer))
			{
                    string rxText = GetString(responseBuffer, false);

                    if(rxText.IndexOf("Ok") >= 0) //<--match any
                        searchedOK = true;
                    else
                        TraceQueue.Trace("Unexpected response on set output: " + rxText, TracingLevel.Warning, this);
			}

			// Notify any consumers that the current I/O mapping has changed...
			if(oldInput != GetOutput(Output))
				fireOutputChanged(Output, Input);

			if(!searchedOK)
				this.fireCommunicationFailure();
		}

	} // End class

} // End namespace
