/*
 * Powers off, restarts or logs off Windows for the current session. Each public method passes one
 * ExitWindowsEx action flag to exitWindows, which first enables the shutdown privilege on the
 * current process token and then requests the exit. Each call returns true only when every native
 * step reports success.
 */
using System;
using System.Runtime.InteropServices;

namespace FenvoRix
{
    public class OperatingSystemController
    {
        /// <summary>
        /// Mirrors a TOKEN_PRIVILEGES buffer holding one privilege: a count, a LUID and its
        /// attribute flags, packed with no padding so the native call reads the fields at the
        /// expected offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct TokPriv1Luid  
        { 
            public int Count; 
            public long Luid; 
            public int Attr; 
        } 

        [DllImport("kernel32.dll", ExactSpelling = true) ] 
        internal static extern IntPtr GetCurrentProcess(); 
        [DllImport("advapi32.dll", ExactSpelling=true, SetLastError=true)] 
        internal static extern bool OpenProcessToken( IntPtr h, int acc, ref IntPtr phtok ); 
        [DllImport("advapi32.dll", SetLastError = true)] 
        internal static extern bool LookupPrivilegeValue( string host, string name, ref long pluid ); 
        [DllImport("advapi32.dll", ExactSpelling=true, SetLastError=true)] 
        internal static extern bool AdjustTokenPrivileges( IntPtr htok, bool disall, ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen );

        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool ExitWindowsEx(int flg, int rea);

        /// <summary>
        /// Values are the Windows SDK constants of the same names, passed unchanged to the native
        /// calls above.
        /// </summary>
        internal const int SE_PRIVILEGE_ENABLED = 0x00000002;
        internal const int TOKEN_QUERY = 0x00000008;
        internal const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;
        internal const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";
        internal const int EWX_POWEROFF = 0x00000008;
        internal const int EWX_RESTART = 0x00000002;
        internal const int EWX_LOGOFF = 0x00000000;
        internal const int EWX_FORCEIFHUNG = 0x00000010;

        public static bool ShutdownPC(bool force)
        {
            return exitWindows(EWX_POWEROFF, force);
        }
        public static bool RestartPC(bool force)
        {
            return exitWindows(EWX_RESTART, force);
        }
        public static bool LogOff(bool force)
        {
            return exitWindows(EWX_LOGOFF, force);
        }

        /// <summary>
        /// Steps must run in order: open the token with adjust and query rights, look up the LUID
        /// of SeShutdownPrivilege, enable it, and only then call ExitWindowsEx. Without the
        /// privilege, the exit request would be refused for a process that has not enabled it.
        /// </summary>
        static bool exitWindows(int shutdownFlags, bool force)
        { 
            // With force set, the flags are combined with EWX_FORCEIFHUNG, so a power-off request
            // becomes EWX_POWEROFF | EWX_FORCEIFHUNG.
            if (force)
            {
                shutdownFlags |= EWX_FORCEIFHUNG;
            }

            TokPriv1Luid tokenPriv; 
            IntPtr hproc = GetCurrentProcess(); 
            IntPtr htok = IntPtr.Zero;
            if (OpenProcessToken(hproc, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref htok)) 
            { 
                    tokenPriv.Count = 1; 
                    tokenPriv.Luid = 0; 
                    tokenPriv.Attr = SE_PRIVILEGE_ENABLED;
                
                    if (LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, ref tokenPriv.Luid))  
                    { 
                        // Passing 0 and null for the previous-state buffer means the old privilege
                        // state is not returned.
                        if (AdjustTokenPrivileges(htok, false, ref tokenPriv, 0, IntPtr.Zero, IntPtr.Zero))  
                        { 
                            return ExitWindowsEx(shutdownFlags, 0); 
                        } 
                    } 
                
            }

            // Any failed native step ends here with false; the reason is left in the last Win32
            // error.
            return false;                                                                                               
        }
    }
}
