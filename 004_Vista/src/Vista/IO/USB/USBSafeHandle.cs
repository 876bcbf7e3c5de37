/*
 * Wraps a native USB device pointer so that disposing or finalizing it calls the library's Close
 * export, with a zero pointer counting as invalid.
 */
using System;
using System.Runtime.InteropServices;

namespace Vista.IO.USB
{
    /// <summary>
    /// Wrapper for handling of USB device using the USB library.
    /// </summary>
    public class USBSafeHandle : SafeHandle
    {
        [DllImport("USBLibrary.dll", EntryPoint = "Close", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private extern static int close(IntPtr hDevice);

        /// <summary>
        /// Passing true makes the handle owned, so ReleaseHandle runs on dispose or finalization.
        /// </summary>
        public USBSafeHandle(IntPtr hDevice) : base(hDevice, true) { }

        public bool IsValid { get { return !this.IsInvalid && !IsClosed; } }
        public override bool IsInvalid { get { return this.handle == IntPtr.Zero; } }
        protected override bool ReleaseHandle()
        {
            int result = close(handle);
            // Only a zero return from Close counts as a successful release.
            return (result == 0);
        }
    }
}
