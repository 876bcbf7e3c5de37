using System;
using System.Runtime.InteropServices;

namespace X20FrameworkUpdater
	{
	/// <summary>
	/// P/Invoke signatures for the version resource API and MoveFileEx.
	/// </summary>
	public class Win32Imports
		{
		[DllImport("version.dll")]
		public static extern int GetFileVersionInfoSize(string sFileName, out int handle);
		[DllImport("version.dll")]
		public static extern bool GetFileVersionInfo(string sFileName, int handle, int size, byte[] infoBuffer);
		[DllImport("version.dll")]
		public static extern unsafe bool VerQueryValue(byte[] pBlock, String pSubBlock, out string pValue, out uint len);

		[DllImport("version.dll")]
		public static extern unsafe bool VerQueryValue(byte[] pBlock, String pSubBlock, out Int16* pValue, out uint len);
		[DllImport("kernel32.dll")]
		public static extern bool MoveFileEx(string existingFileName, string newFileName, int deleteFlags);
		}
	}
