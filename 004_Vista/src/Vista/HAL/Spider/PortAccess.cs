using System.Runtime.InteropServices;
using FenvoRix;


namespace Vista.HAL.Spider
{
    /// <summary>
    /// Low level port interface class
    /// </summary>
    public class PortAccess
    {
        /// <summary>
        /// write to a DCB io port.
        /// </summary>
        /// <param name="adress">The io port</param>
        /// <param name="value">The value to write</param>
        [DllImport("inpout32.dll", EntryPoint = "Out32")]
        public static extern void Output(int adress, int value);
        /// <summary>
        /// Reads from a DCB io port.
        /// </summary>
        /// <param name="adress">the io port</param>
        /// <returns>The value of the io port.</returns>
        [DllImport("inpout32.dll", EntryPoint = "Inp32")]
        public static extern int Input(int adress);
    }
}
