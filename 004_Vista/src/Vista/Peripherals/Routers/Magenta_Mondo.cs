using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Vista.Peripherals.Transports;
using Vista.Peripherals.Routers;
using Vista.Diagnostics;

namespace Vista.Peripherals.Routers
{
	[RouterSerialSettings()]	
	[RouterDescription(Manufacturer = "Magenta")]
	public class Magenta_Mondo : SerialRouterBase
	{
		public Magenta_Mondo()
		{
			this.RxTimeout = 1000;  //arbitrary
		}

		/// <summary>
		/// sets the output input
		/// </summary>
		/// <param name="Output">0 based</param>
		/// <param name="Input">0 based</param>
		public override void SetOutput(int Output, int Input)
		{
			// Read before base.SetOutput stores the new value, so the change event below fires
			// only when the stored input really differs.
			int lastVal = this.GetOutput(Output);

			//always save the value, this makes it easier for preset switching
			base.SetOutput(Output, Input);

			//router inputs are 1 based, so we need to adjust the inputs
			string inString = (Input + 1).ToString().PadLeft(3, '0');
			// Example: Output 4, Input 11 gives "005" and "012", so the command is "B005012\r".
			string outString = (Output + 1).ToString().PadLeft(3, '0');

			//send the command
			string cmd = string.Format("B{0}{1}\r", outString, inString);

			//it worked unless otherwise determined
			bool succeeded = true;

			//retreive the ACK
			Byte[] rxBuff = new byte[2048];
			if (!this.Retrieve(GetByteArray(cmd), TerminationType.Value, 62, this.RxTimeout, ref rxBuff))
			{
				succeeded = false;
			}

			string check = this.GetString(rxBuff);

			// The match ignores case, and any reply other than exactly "OK>" is a failure even
			// when Retrieve returned true.
			if (string.Compare("OK>", check, true) != 0)
			{
				succeeded = false;
			}

			//fire output for this index if we need to
			if (lastVal != this.GetOutput(Output))
			{
				this.fireOutputChanged(Output, Input);
			}

			if (!succeeded)
			{
				fireCommunicationFailure();
			}
		}

		public override bool QueryOutput(int Output)
		{
			// The whole table is read, so the Output argument is not used.
			return this.QueryDevice();  // just query every one
		}

		public override bool QueryDevice()
		{
			//		RECEIVE: Vx Ay    -->   "Output x receives input #y
			//      MONDO---> "D->" 	
			//		WMOND---> "O ->"
			//		2000---| "S . 8_"

			string cmd = "D\r";  //display matrix "Input output Connect" table
			Byte[] rxBuff = new byte[2048];
			bool status = true;

			// On a failed read the stored routing is left untouched and false is returned.
			if (!this.Retrieve(GetByteArray(cmd), TerminationType.Value, 62, this.RxTimeout, ref rxBuff))
			{
				TraceQueue.Trace("Failed to query router for output status.", TracingLevel.Warning, this);
				return false;
			}

			try
			{
				// The method returns true only if at least one line parsed as two numbers.
				int goodCount = 0; // make sure we got some good results

				// The format of the response is: 
				//		 "\n\r" (ignored)
				//       "1 2\n\r" (output 1 receives input 2)
				//       "2 3\n\r" (output 2 receives input 3)
				//       etc. 

				//Parse response.
				//check every char
				StringBuilder curLine = new StringBuilder(16);
				// Scanning stops at the first zero byte, which ends the received text inside the
				// fixed 2048-byte buffer.
				foreach (byte b in rxBuff)
				{
					char c = (char)b;
					//if the curchar is a null char stop processing the buffer
					if (c == (char)0x00) break;

					if (c == '\r')
					{  //end of line, process data
						//we have an end of line, determine if this is an input / output assignment
						string line = curLine.ToString();
						//strip off ANY non numeric chars
						line = line.Replace("V", string.Empty);
						// Characters are upper-cased as they are appended, so a lowercase "v", "a"
						// or "d" is stripped too.
						line = line.Replace("A", string.Empty);
						line = line.Replace("D", string.Empty); //extra safety

						//now split the input and output strings
						string[] stringvals = line.Split(new char[] { ' ' });

						//if we got two strings then we sould have an input connection...
						//this might not be very specialized since the inputs both come from the same string of output data
						//but at least this is a little more elegant...
						if (stringvals.Length >= 2 && isNumeric(stringvals[0]) && isNumeric(stringvals[1]))
						{
							//fire change events
							int OutNumber = int.Parse(stringvals[0]) - 1;
							// The router numbers from 1; the stored routing numbers from 0.
							int InNumber = int.Parse(stringvals[1]) - 1;
							int prevOut = this.GetOutput(OutNumber);
							// base.SetOutput only records the value; nothing is sent back to the
							// router.
							base.SetOutput(OutNumber, InNumber);  //save value without triggering since fireOutputChanged differs

							goodCount++;

							if(prevOut != InNumber)
								this.fireOutputChanged(OutNumber, InNumber);
							// Parsing stops once the last output is read, so any trailing text is
							// ignored.
							if (OutNumber == this.Outputs - 1)
								break;
						}
						//clear stringbuilder
						curLine.Remove(0, curLine.Length);
					}
					else if (c == '\n')
					{   //ignore
					}
					else
					{ //append char to string
						curLine.Append(char.ToUpper(c));
					}
				}

				// Did we get at least one good response?
				status = goodCount > 0;
			}
			catch (Exception exc)
			{
				TraceQueue.Trace("Exception querying Magenta router: " + exc.Message, TracingLevel.Warning, this);
				status = false;
			}

			return status;
		}

	}
}
