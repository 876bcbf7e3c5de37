/*
 * Declares the P/Invoke entry points used to read a file's version resource and to replace a file,
 * or schedule its replacement, with MoveFileEx. No CharSet is given, so strings are marshaled as
 * ANSI, which matches the ANSI read in the custom marshaler.
 */
using System;
using System.Runtime.InteropServices;

namespace X20FrameworkUpdater
	{
	public class Win32Imports
		{
		[DllImport("version.dll")]
		public static extern int GetFileVersionInfoSize(string sFileName, out int handle);
		[DllImport("version.dll")]
		public static extern bool GetFileVersionInfo(string sFileName, int handle, int size, byte[] infoBuffer);
		/// <summary>
		/// This overload is used for version strings such as ProductVersion. The returned pointer
		/// is read into a managed string by BorrowedAnsiStringMarshaler.
		/// </summary>
		[DllImport("version.dll")]
		public static extern unsafe bool VerQueryValue(byte[] pBlock, String pSubBlock, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(BorrowedAnsiStringMarshaler))] out string pValue, out uint len);

		// The string VerQueryValue returns points into the caller's buffer: it is read, never freed.
		private sealed class BorrowedAnsiStringMarshaler : ICustomMarshaler
			{
			public static ICustomMarshaler GetInstance(string cookie) { return new BorrowedAnsiStringMarshaler(); }
			public object MarshalNativeToManaged(IntPtr pNativeData) { return pNativeData == IntPtr.Zero ? null : Marshal.PtrToStringAnsi(pNativeData); }
			public IntPtr MarshalManagedToNative(object managedObj) { return IntPtr.Zero; }
			public void CleanUpNativeData(IntPtr pNativeData) { }
			public void CleanUpManagedData(object managedObj) { }
			public int GetNativeDataSize() { return -1; }
			}

		/// <summary>
		/// This overload is used for \VarFileInfo\Translation, read as two 16-bit numbers, language
		/// then code page, that are formatted X4 into the StringFileInfo query path.
		/// </summary>
		[DllImport("version.dll")]
		public static extern unsafe bool VerQueryValue(byte[] pBlock, String pSubBlock, out Int16* pValue, out uint len);
		[DllImport("kernel32.dll")]
		public static extern bool MoveFileEx(string existingFileName, string newFileName, int deleteFlags);
		}
	}
