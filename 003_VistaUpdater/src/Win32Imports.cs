/*
 * Declares the native Windows calls the updater uses: version-resource reading for file
 * comparison, MoveFileEx for deferred file replacement, and token-privilege and ExitWindowsEx
 * calls for restarting or powering off. exitWindows first enables the shutdown privilege on the
 * current process token, which ExitWindowsEx needs, and then requests the exit with the given
 * flags.
 */
using System;
using System.Runtime.InteropServices;

namespace Vista.Updater
{
    public static class Win32Imports
    {
        /// <summary>
        /// Packed to match a token-privileges block holding one privilege: a count, then a LUID and
        /// its attribute flags.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct TokPriv1Luid
        {
            public int Count;
            public long Luid;
            public int Attr;
        }

        [DllImport("version.dll")]
        public static extern bool GetFileVersionInfo(string sFileName, int handle, int size, byte[] infoBuffer);

        [DllImport("version.dll")]
        public static extern int GetFileVersionInfoSize(string sFileName, out int handle);

        [DllImport("kernel32.dll")]
        public static extern bool MoveFileEx(string existingFileName, string newFileName, int deleteFlags);

        /// <summary>
        /// Pointer overload, used for the translation table, which holds pairs of 16-bit values
        /// rather than text.
        /// </summary>
        [DllImport("version.dll")]
        public static unsafe extern bool VerQueryValue(byte[] pBlock, String pSubBlock, out short* pValue, out uint len);

        [DllImport("version.dll")]
        public static extern bool VerQueryValue(byte[] pBlock, String pSubBlock, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(BorrowedAnsiStringMarshaler))] out string pValue, out uint len);

        /// <summary>
        /// Converts in one direction only. It copies the ANSI string at the returned pointer and
        /// frees nothing, because that memory lies inside the caller's version-info buffer. A null
        /// pointer gives null.
        /// </summary>
        private sealed class BorrowedAnsiStringMarshaler : ICustomMarshaler
        {
            public static ICustomMarshaler GetInstance(string cookie) { return new BorrowedAnsiStringMarshaler(); }
            public object MarshalNativeToManaged(IntPtr pNativeData) { return pNativeData == IntPtr.Zero ? null : Marshal.PtrToStringAnsi(pNativeData); }
            public IntPtr MarshalManagedToNative(object managedObj) { return IntPtr.Zero; }
            public void CleanUpNativeData(IntPtr pNativeData) { }
            public void CleanUpManagedData(object managedObj) { }
            public int GetNativeDataSize() { return -1; }
        }

        [DllImport("kernel32", ExactSpelling = true)]
        static extern IntPtr GetCurrentProcess();

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool LookupPrivilegeValue(String host, String name, ref long pluid);

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall, ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen);

        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        static extern bool ExitWindowsEx(int flg, int rea);

        const int SE_PRIVILEGE_ENABLED = 0x00000002;
        const int TOKEN_QUERY = 0x00000008;
        const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;
        const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";
        const int EWX_REBOOT = 2;
        const int EWX_POWEROFF = 0x00000008;
        /// <summary>
        /// EWX_FORCEIFHUNG lets Windows end applications that stop responding during the exit.
        /// </summary>
        const int EWX_FORCEIFHUNG = 0x00000010;

        /// <summary>
        /// Opens the process token with adjust and query rights, looks up the shutdown privilege's
        /// LUID and enables it, then calls ExitWindowsEx with reason 0.
        /// </summary>
        static void exitWindows(int shutdownFlags)
        {
            bool ok;
            TokPriv1Luid tp;
            IntPtr hproc = GetCurrentProcess();
            IntPtr htok = IntPtr.Zero;

            ok = OpenProcessToken(hproc, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY,
              ref htok);
            tp.Count = 1; tp.Luid = 0;
            tp.Attr = SE_PRIVILEGE_ENABLED;
            ok = LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, ref tp.Luid);
            ok = AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
            // ExitWindowsEx only starts the shutdown and returns, so the caller keeps running
            // until the system ends it.
            ok = ExitWindowsEx(shutdownFlags, 0);

            return;
        }

        public static void ShutdownWindows()
        {
            exitWindows(EWX_POWEROFF | EWX_FORCEIFHUNG);
        }

        public static void RebootWindows()
        {
            exitWindows(EWX_REBOOT | EWX_FORCEIFHUNG);
        }
    }
}
