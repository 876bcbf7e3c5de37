using System;
using System.Management;

namespace Vista.IO.USB
{
    /// <summary>
    /// Summary description for USBLock.
    /// </summary>
    public class USBLock : MarshalByRefObject
    {


        /// <summary>
        /// The class has no members; it only derives from MarshalByRefObject.
        /// </summary>
        public USBLock()
        {
        }

    }
}
