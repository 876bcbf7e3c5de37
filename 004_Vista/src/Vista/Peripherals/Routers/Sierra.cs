/*
 * Drives a Sierra router with text commands framed by "**" and "!!", reading each reply up to the
 * first '!'. Outputs and inputs are 0-based in RouterBase and 1-based on the wire. SetOutput
 * updates the cached crosspoint first. It then either sends one framed switch command and checks
 * the reply for "OK", or, while stacking, queues the bare command for SendStack to wrap and send
 * as one block. QueryDevice and QueryOutput pass their replies to ParseSierraStatus, which writes
 * each crosspoint it recognises into the cache.
 */
using System;
using System.Text;
using FenvoRix;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.Routers
{
	[RouterSerialSettings()]
	[RouterDescription( Manufacturer = "Sierra" )]
	public class Sierra : SerialRouterBase, IStackingRouter
	{
		private const byte TERM_EXCLAMATION_MARK = 33;

		public Sierra()
		{
			// Replaces the serial default so replies get 250 ms.
			this.RxTimeout = 250;
		}

		/// <summary>
		/// Sends U0 and succeeds only if the reply holds "OK". Exceptions are traced and become
		/// false.
		/// </summary>
		protected bool disableOutputChangedReporting()
		{
			try
			{
				byte[] rxData = new byte[RX_BUFF_SIZE];
				bool result = Retrieve( GetByteArray( "**U0!!" ), TerminationType.Value, 33, RxTimeout, ref rxData );
				if ( result )
				{
					result = responseContainsOK( rxData );
				}
				return result;
			}
			catch ( Exception ex )
			{
				Vista.Diagnostics.TraceQueue.Trace( "Exception disabling output reporting: " + ex.Message, Vista.Diagnostics.TracingLevel.Warning, this );
				return false;
			}
		}

		/// <summary>
		/// Searches the whole buffer for the bytes 'O' then 'K'. The buffer starts zeroed, so bytes
		/// past the reply cannot match.
		/// </summary>
		protected bool responseContainsOK( byte[] rxData )
		{
			if ( rxData != null )
			{
				for ( int i = 0 ; i < rxData.Length - 1 ; i++ )
				{
					if ( rxData[i] == 'O' && rxData[i + 1] == 'K' )
					{
						return true;
					}
				}
			}
			return false;
		}

		public override void SetOutput( int Output, int Input )
		{
			// While stacking, base.SetOutput writes stackList rather than the cache. The later
			// comparison therefore finds no change, and RouterBase.SendStack raises OutputChanged
			// instead.
			int oldInput = GetOutput( Output );
			base.SetOutput( Output, Input );
			// Example: Output 0, Input 4 gives "X1,5,0 ", which is sent alone as "**X1,5,0 !!".
			string command = String.Concat( "X", Output + 1, ",", Input + 1, ",0 " );

			bool result;
			if ( !this.isStacking )
			{
				command = command.Insert( 0, "**" );
				command += "!!";
				// Its result is ignored, and only the switch reply decides success.
				disableOutputChangedReporting();

				byte[] rxData = new byte[RX_BUFF_SIZE];
				result = Retrieve( GetByteArray( command ), TerminationType.Value, TERM_EXCLAMATION_MARK, RxTimeout, ref rxData );
				if ( result )
				{
					result = responseContainsOK( rxData );
				}
			}
			else
			{
				result = SendCommand( command );
			}

			if ( oldInput != GetOutput( Output ) )
			{
				fireOutputChanged( Output, GetOutput( Output ) );
			}
			// The cache is not rolled back on failure; CommunicationFailure is the only signal.
			if ( !result )
			{
				this.fireCommunicationFailure();
			}
		}

		public override bool QueryDevice()
		{
			byte[] rxData = new byte[RX_BUFF_SIZE];
			// One S command returns the status of every output, so the base per-output loop is
			// bypassed.
			bool result = Retrieve( GetByteArray( "**S!!" ), TerminationType.Value, TERM_EXCLAMATION_MARK, 200, ref rxData );
			if ( !result )
			{
				this.fireCommunicationFailure();
				return false;
			}
			return ParseSierraStatus( rxData );
		}

		#region Code to parse Sierra data ---------------------------------
		/// <summary>
		/// Parses the Sierra Query Status command. 
		/// </summary>
		/// <param name="RxData">The data received from the router.</param>
		private bool ParseSierraStatus( byte[] RxData )
		{
			// Bytes are read up to the first NUL and uppercased, so lowercase markers also parse.
			StringBuilder sb = new StringBuilder();
			char current;
			foreach ( byte C in RxData )
			{
				current = (char)C;
				if ( current == 0 )
				{
					break;
				}
				sb.Append( char.ToUpper( current ) );
			}
			string dataString = sb.ToString();
			int current_index = -1;
			int length = dataString.Length;
			bool success = false;

			// Each X, Y or V that is not followed by another such letter starts an entry, and it
			// needs at least two characters after it.
			while ( ( ++current_index ) < length - 2 )
			{
				char current_char = dataString[current_index];
				if ( current_char == 'X' || current_char == 'Y' || current_char == 'V' )
				{
					if ( length > current_index + 1 )
					{
						char next_char = dataString[current_index + 1];
						if ( next_char != 'X' && next_char != 'Y' && next_char != 'V' )
						{
							int crosspoint = -1;
							int input = -1;
							try
							{
								// X and V entries read output and input between commas. An X entry
								// also needs a space-ended third field equal to 1. For example,
								// "X3,7,1 " sets output index 2 to input 6, and "X3,7,0 " is
								// dropped.
								if ( current_char == 'X' || current_char == 'V' )
								{
									int comma_index = dataString.IndexOf( ',', current_index );
									string crosspointString = dataString.Substring( current_index + 1, comma_index - ( current_index + 1 ) );
									crosspoint = Int32.Parse( crosspointString );

									int next_comma_index = dataString.IndexOf( ',', ( comma_index + 1 ) );
									string inputString = dataString.Substring( ( comma_index + 1 ), ( next_comma_index - ( comma_index + 1 ) ) );
									input = Int32.Parse( inputString );
									if ( current_char == 'X' )
									{
										int pOrH = dataString.IndexOf( ' ', ( next_comma_index + 1 ) );
										string pOrHstring = dataString.Substring( ( next_comma_index + 1 ), ( pOrH - ( next_comma_index + 1 ) ) );
										int pOrHvalue = Int32.Parse( pOrHstring );
										if ( pOrHvalue != 1 )
										{ // we don't care about unlocked or hidden crosspoints
											crosspoint = -1;
											input = -1;
										}

									}
								}
								else if ( current_char == 'Y' )
								{
									// Y entries carry only output and input, with the input ending
									// at a space, as in "Y2,4 ".
									int comma_index = dataString.IndexOf( ',', current_index );
									string crosspointString = dataString.Substring( current_index + 1, comma_index - ( current_index + 1 ) );
									crosspoint = Int32.Parse( crosspointString );

									int next_comma_index = dataString.IndexOf( ' ', ( comma_index + 1 ) );
									string inputString = dataString.Substring( ( comma_index + 1 ), ( next_comma_index - ( comma_index + 1 ) ) );
									input = Int32.Parse( inputString );
								}
							}
							catch ( Exception ex )
							{
								// A missing comma or space makes Substring or Parse throw. The
								// entry is traced and skipped, and scanning continues.
								string exceptionText = string.Format( "Exception parsing Sierra command ({0}): {1}", dataString, ex.Message );
								Vista.Diagnostics.TraceQueue.Trace( exceptionText, Vista.Diagnostics.TracingLevel.Warning, this );
								crosspoint = -1;
								input = -1;
							}
							// Only wire numbers 1 to MaxRouterOutputs are accepted before the
							// shift to 0-based.
							if ( crosspoint < 1 || crosspoint > MaxRouterOutputs )
							{
								crosspoint = -1;
							}
							if ( crosspoint != -1 && input != -1 )
							{
								// One applied entry makes the whole parse succeed.
								success = true;
								crosspoint--;
								input--;
								int oldInput = GetOutput( crosspoint );
								base.SetOutput( crosspoint, input );
								if ( oldInput != GetOutput( crosspoint ) )
								{
									fireOutputChanged( crosspoint, input );
								}
							}
						}
					}
				}
			}
			if ( !success )
			{
				Console.WriteLine( "No sierra outputs parsed." );
			}
			return success;
		}
		#endregion

		public override void SendStack()
		{
			// Acts only while stacking with queued commands; otherwise nothing is sent and
			// stacking stays on. One frame wraps the whole queue, so several switches travel in a
			// single exchange.
			if ( cmdStack != null && cmdStack.Length > 0 && isStacking )
			{
				cmdStack = cmdStack.Insert( 0, "**" );
				cmdStack.Append( "!!" );
				if ( !SendStack(
					TERM_EXCLAMATION_MARK, // termination value
					TerminationType.Value, // termination type (value, # of chars, timeout of bytes
					200 ) ) // timeout after stack execution, // timeout for each command
				{
					this.fireCommunicationFailure();
				}
			}
		}

		public override bool QueryOutput( int Output )
		{
			byte[] rxData = new byte[RX_BUFF_SIZE];
			// Example: Output 4 sends "**O5!!".
			string Command = "**O" + ( Output + 1 ) + "!!";
			bool result = Retrieve( GetByteArray( Command ), TerminationType.Value, TERM_EXCLAMATION_MARK, RxTimeout, ref rxData );
			if ( !result )
			{
				this.fireCommunicationFailure();
				return false;
			}
			return ParseSierraStatus( rxData );
		}

		/// <summary>
		/// Stacking works only because this class implements IStackingRouter, which Stackable
		/// checks by interface name.
		/// </summary>
		public override void StartStacking()
		{
			base.StartStacking();
		}
	}
}
