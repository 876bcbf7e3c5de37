/*
 * Parses text commands, dispatches each one by its first word to a registered handler, and formats
 * the result as a numeric error code optionally followed by response data. Handlers are registered
 * by the virtual setCommandHandlers, which the base constructor calls, and derived classes add
 * their own commands there. Raw bytes come in through ProcessCommand(byte[]) for a whole command,
 * or through ProcessChars for a character stream. ProcessChars builds a line in
 * serialCommandBuilder across calls, handles backspace and escape, and runs the line on carriage
 * return. SDN powers the machine off through Windows API calls, and RHI returns serialized license
 * hardware information.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using Vista.Diagnostics;
using Vista.Runtime.Serialization;
using Vista.Peripherals;
using Vista.Peripherals.Routers;
using Vista.Peripherals.Transports;
using System.Runtime.InteropServices;
using System.Security;
using System.Net.Sockets;
using Vista.Licensing;
using Vista.SystemManager;

namespace Vista.SystemManager
{
	public abstract class StringCommandProcessorBase : ICommandProcessor
	{
		#region class StringCommand

		/// <summary>
		/// One entry in the command table: the handler to call plus its description and help text.
		/// </summary>
		protected class StringCommand
		{
			public CmdDelegate CmdHandler;
			public string HelpText = String.Empty;
			public string Description = String.Empty;

			public StringCommand()
			{
			}

			public StringCommand(CmdDelegate cmdHandler, string description)
			{
				this.CmdHandler = cmdHandler;
				Description = description;
			}

			public StringCommand(CmdDelegate cmdHandler, string description, string helpText)
			{
				this.CmdHandler = cmdHandler;
				this.HelpText = helpText;
				Description = description;
			}

		}

		#endregion

		#region Restart/ExitWindows imports


		/// <summary>
		/// Matches the Win32 TOKEN_PRIVILEGES layout with a single LUID-and-attributes entry,
		/// packed so Count, Luid and Attr are laid out back to back.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct TokPriv1Luid
		{
			public int	Count;
			public long	Luid;
			public int	Attr;
		}


		[DllImport("kernel32.dll", ExactSpelling=true)]
		internal static extern IntPtr GetCurrentProcess();

		[DllImport("advapi32.dll", ExactSpelling=true, SetLastError=true)]
		internal static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok);

		[DllImport("advapi32.dll", SetLastError=true)]
		internal static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);

		[DllImport("advapi32.dll", ExactSpelling=true, SetLastError=true)]
		internal static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall, ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen);

		[DllImport("user32.dll", ExactSpelling=true, SetLastError=true)]
		internal static extern bool ExitWindowsEx(int flg, int rea);

		internal const int SE_PRIVILEGE_ENABLED = 0x00000002;
		internal const int TOKEN_QUERY = 0x00000008;
		internal const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;
		internal const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";
		internal const int EWX_POWEROFF = 0x00000008;
		internal const int EWX_FORCEIFHUNG = 0x00000010;

		#endregion


		/// <summary>
		/// Upper limit on the number of pieces when a handler splits its command text; any extra
		/// words stay joined in the last piece.
		/// </summary>
		protected const int MAX_VALUES_IN_COMMAND_STRING = 100;

		/// <summary>
		/// A handler receives the whole command line, including the command word, and may set
		/// response data; its return code becomes the leading number of the reply.
		/// </summary>
		protected delegate StringCommandError CmdDelegate(string cmd, ref string response);

		/// <summary>
		/// Lookup is case-sensitive while incoming words are upper-cased, so keys must be
		/// upper-case. Adding the same key twice throws.
		/// </summary>
		protected SortedList<string, StringCommand> cmdHandlers = new SortedList<string, StringCommand>();
		protected char[] cmdDelimiter = { ' ' };

		private const char serialCommandTerminator = '\r';
		/// <summary>
		/// Holds a partial serial line between ProcessChars calls.
		/// </summary>
		private StringBuilder serialCommandBuilder = new StringBuilder();

		public StringCommandProcessorBase()
		{
			// This virtual call runs an override before the derived constructor body, so the
			// override cannot rely on state that the body sets.
			setCommandHandlers(cmdHandlers);
		}

		public virtual void Shutdown()
		{

		}

		/// <summary>
		/// Overrides should call this base version to keep SDN and RHI registered.
		/// </summary>
		protected virtual void setCommandHandlers(SortedList<string, StringCommand> handlers)
		{
			handlers.Add("SDN", new StringCommand(new CmdDelegate(sdn_Handler), "Restart Spyder Server"));
			handlers.Add("RHI", new StringCommand(new CmdDelegate(rhi_Handler), "Request Hardware Information"));
		}

		public virtual StringCommandError ProcessCommand(string cmd, out string response)
		{
			response = String.Empty;

			log("String Processor Command RX: " + cmd);
			try
			{
				// Empty input returns Empty and leaves the response empty.
				if (String.IsNullOrEmpty(cmd))
				{
					return StringCommandError.Empty;
				}

				// Splits into at most two parts, so "sdn 1" gives "sdn" and "1"; only the first
				// part is used for lookup.
				string[] strValues = cmd.Split(cmdDelimiter, 2);
				string command = strValues[0]; // first word is the command...
				command = command.ToUpper(); // make upper-case for comparison

				if (cmdHandlers.ContainsKey(command))
				{
					// Found The command, now call its delegate...
					StringCommand stringCommand = cmdHandlers[command];
					if (stringCommand == null || stringCommand.CmdHandler == null)
					{
						return StringCommandError.Header;
					}

					StringCommandError sce = stringCommand.CmdHandler(cmd, ref response);

					// Success with data "abc" gives the numeric code, a space, then "abc"; any
					// other result gives only the code, and handler data is dropped.
					if ((sce == StringCommandError.Success) && (!String.IsNullOrEmpty(response)))
					{
						response = String.Format("{0} {1}", (int)sce, response);
					}
					else
					{
						response = String.Format("{0}", (int)sce);
					}

					return sce;
				}
				else
				{
					log("String Processor Unrecognized Command: " + cmd, TracingLevel.Error);
					response = String.Format("{0}", (int)StringCommandError.Header);
					return StringCommandError.Header;
				}
			}
			catch (Exception ex)
			{
				// On an exception the response stays empty.
				log("Exception processing command: " + ex.Message, TracingLevel.Error);
				return StringCommandError.Execution;
			}
		}

		#region SDN -- Restart Spyder Server

		private StringCommandError sdn_Handler(string cmd, ref string responseData)
		{
			// For "SDN 1", vals[1] is "1"; text that is not a number makes int.Parse throw, which
			// gives ArgValue.
			string[] vals = cmd.Split(cmdDelimiter, MAX_VALUES_IN_COMMAND_STRING); // first word is the command...
			if (vals == null || vals.Length < 2)
				return StringCommandError.ArgCount;
			try
			{
				// Any integer casts to RestartMode; processRestart rejects every value except
				// PowerOff.
				RestartMode restartMode = (RestartMode)int.Parse(vals[1]);
				return processRestart(restartMode);
			}
			catch (Exception ex)
			{
				TraceQueue.Trace("Exception in restart command: " + ex.Message, TracingLevel.Warning, this);
			}
			return StringCommandError.ArgValue;

		}
		#endregion

		#region RHI -- Requests License Hardware Information

		private StringCommandError rhi_Handler(string cmd, ref string responseData)
		{
			try
			{
				LicenseHardwareInformation hw = LicensedOptions.GenerateHardwareSignature();
				if (hw == null)
					return StringCommandError.Execution;
				responseData = hw.Serialize();
				return StringCommandError.Success;
			}
			catch (Exception ex)
			{
				log("Exception generating hardware information: " + ex.Message, TracingLevel.Error);
				return StringCommandError.Execution;
			}
		}

		#endregion

		#region log

		protected virtual void log(string msg)
		{
			log(msg, TracingLevel.Information);
		}

		protected virtual void log(string msg, TracingLevel level)
		{
			TraceQueue.Trace(msg, level, this);
		}

		#endregion

		#region string <--> byte conversions
		/// <summary>
		/// Converts a string contaning printable ASCII, spaces will be replaced with "%20".
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		protected string stringEncode(string text)
		{
			return stringEncode(text, Int32.MaxValue);
		}

		/// <summary>
		/// Replaces spaces with "%20", then cuts the text to maxChars while trying not to split a
		/// marker. For "ab cd ef" with maxChars 9, the encoded text is "ab%20cd%20ef"; the search
		/// from index 6 finds "%20" at 7, which is below 9, so the result is "ab%20cd" rather than
		/// "ab%20cd%2".
		/// </summary>
		protected string stringEncode(string text, int maxChars)
		{
			string ret = text;
			if (ret == null) ret = String.Empty;
			ret = ret.Replace(" ", "%20");
			if (ret.Length > maxChars)
			{
				int endIndex = maxChars;
				if (maxChars > 2)
				{
					// look for a space within the last three characters (indexes maxchars-3 ... maxchars-1 inclusive)
					int startIndex = (maxChars > 3) ? maxChars - 3 : 0;
					int last20MarkIndex = ret.IndexOf("%20", startIndex);
					// Only the first marker found at or after startIndex is considered.
					if (last20MarkIndex >= 0 && last20MarkIndex < maxChars)
					{
						endIndex = last20MarkIndex;
					}
				}

				ret = ret.Substring(0, endIndex);
			}
			return ret;
		}

		/// <summary>
		/// Turns "%20" back into spaces; a null text throws NullReferenceException.
		/// </summary>
		protected string stringDecode(string text)
		{
			string ret = text.Replace("%20", " ");
			return ret;
		}

		/// <summary>
		/// Each char is cast to a byte, keeping only its low 8 bits, so characters above 255 do not
		/// round-trip.
		/// </summary>
		protected byte[] toByteArray(string text)
		{
			int len = text.Length;
			byte[] ret = new byte[len];
			for (int i = 0; i < len; ++i)
			{
				ret[i] = (byte)text[i];
			}

			return ret;
		}

		#endregion

		#region misc helper methods

		/// <summary>
		/// Accepts digits, '.', ',' and '-' in any order, so "-1,2.5" and "--" both pass; null or
		/// empty gives false.
		/// </summary>
		protected bool isNumeric(string command)
		{
			if (command == null || command.Length == 0) return false;

			for (int i = 0; i < command.Length; ++i)
			{
				if (!Char.IsNumber(command, i) && command[i] != '.' && command[i] != ',' && command[i] != '-')
					return false;
			}

			return true;
		}

		#endregion

		#region Restart/ExitWindows
		protected virtual StringCommandError processRestart(RestartMode mode)
		{
			try
			{
				// Only PowerOff is acted on; every other mode returns ArgValue.
				if (mode == RestartMode.PowerOff)
				{
					// Perform the restart...
					exitWindows(EWX_POWEROFF | EWX_FORCEIFHUNG);
					return StringCommandError.Success;
				}
				else
				{
					return StringCommandError.ArgValue;
				}
			}
			catch (Exception ex)
			{
				TraceQueue.Trace("Exception processing restart: " + ex.Message, TracingLevel.Error, this);
				return StringCommandError.Execution;
			}
		}

		/// <summary>
		/// Shuts down or logs off windows...
		/// </summary>
		/// <param name="shutdownFlags"></param>
		internal static void exitWindows(int shutdownFlags)
		{
			// Order matters: the process token is opened, the shutdown privilege is looked up and
			// enabled, and only then is ExitWindowsEx called, because that call needs the
			// privilege.
			TokPriv1Luid tp;
			IntPtr htok = IntPtr.Zero;
			IntPtr hproc = GetCurrentProcess();
			OpenProcessToken(hproc, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref htok);
			tp.Count	= 1;
			tp.Luid	= 0L;
			tp.Attr	= SE_PRIVILEGE_ENABLED;
			LookupPrivilegeValue(null, SE_SHUTDOWN_NAME,ref tp.Luid);
			AdjustTokenPrivileges(htok,false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
			ExitWindowsEx(shutdownFlags,0);

		}
		#endregion

		#region ICommandProcessor interface

		/// <summary>
		/// Maps each byte to the char with the same value, runs the command and converts the reply
		/// back with toByteArray.
		/// </summary>
		public byte[] ProcessCommand(byte[] cmd, SystemMgr sys, out StringCommandError result)
		{
			int len = cmd.Length;
			StringBuilder sb = new StringBuilder(len);
			for (int i = 0; i < len; ++i)
			{
				sb.Append((char)cmd[i]);
			}

			string response;
			result = ProcessCommand(sb.ToString(), out response);
			return toByteArray(response);
		}

		/// <summary>
		/// Returns the reply for the first finished line only. bytesProcessed says how many bytes
		/// were used, so the caller can pass the rest on the next call; for "RHI\rX" it stops after
		/// the carriage return with bytesProcessed 4.
		/// </summary>
		public byte[] ProcessChars(byte[] buffer, int startIndex, int length, SystemMgr sys, out StringCommandError result, out int bytesProcessed)
		{
			byte[] response = new byte[0];
			bytesProcessed = 0;
			if (buffer == null)
			{
				result = StringCommandError.Success;
				return response;
			}
			for (int i = startIndex; i < (startIndex + length); ++i)
			{
				// Indexes outside the buffer are skipped and not counted.
				if (i >= 0 && i < buffer.Length)
				{
					bytesProcessed = i - startIndex + 1;

					byte b = buffer[i];

					switch (b)
					{
						// Line feeds are ignored, so a CR LF pair runs the line only once.
						case (byte)'\n':
							// Don't process/record '\n' commands...
							break;
						case (byte)'\b':
							if (serialCommandBuilder.Length > 0)
							{
								serialCommandBuilder.Remove(serialCommandBuilder.Length - 1, 1); // remove the last character
							}
							break;
						case 27: // Escape
						case (byte)'\r':
							{
								//  Restart the serial command builder on escape, and return an empty line...
								//    This acts as an interrupt to any streaming that might be happening 
								//    in the control software, returning the user to a clear response prompt.
								if (b == 27 || serialCommandBuilder.Length == 0)
								{
									serialCommandBuilder = new StringBuilder();
									response = new byte[] { (byte)'\r', (byte)'\n', (byte)'0', (byte)'>' };
									result = StringCommandError.Success;
									return response;
								}
							}
							// execute the command on the ending CR char.
							if (b == (byte)'\r')
							{
								string resp;
								result = ProcessCommand(serialCommandBuilder.ToString(), out resp);
								serialCommandBuilder = new StringBuilder();
								// Trailing spaces are trimmed, so a reply of "5 " is sent as
								// "\r\n5>".
								string respWCR = String.Format("\r\n{0}>", resp.TrimEnd(' '));
								return toByteArray(respWCR);
							}
							break;
						default:
							// Other printable characters, just record them for the eventual command
							serialCommandBuilder.Append((char)b);
							break;
					}
				}
			}
			// With no finished line the reply is empty and the result is Success.
			result = StringCommandError.Success;
			return response;
		}

		#endregion

	}
}
