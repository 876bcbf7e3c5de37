#region Using Directives

using System;
using System.Windows.Forms;
using DevAge.Drawing;
using FenvoRix;
using Vista.Diagnostics;
using Vista.HAL;

#endregion

namespace Vista.Controls.Diagnostics.LLDiag
{
    /// <summary>
    /// Low-Level Diagnostic Tool
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Parameterless method that returns a bool. The StatusBarPanels flags below give each
        /// panel its own bit, so presets are unions: Spyder is 0xCF (every bit but output slot bits
        /// 4 and 5), Cricket is 0xFF, Console is 0x0C.
        /// </summary>
        private delegate bool BoolHandler();

        /// <summary>
        /// Status bar panels
        /// </summary>
        [Flags]
        protected enum StatusBarPanels
        {
            /// <summary>label showing 'Slot:'</summary>
            InputSlotLabel = 1 << 0,
            /// <summary>label showing the slot number</summary>
            InputSlotValue = 1 << 1,

            /// <summary>label showing 'Port:'</summary>
            InputPortLabel = 1 << 2,
            /// <summary>label showing the port number</summary>
            InputPortValue = 1 << 3,

            /// <summary>label showing 'Slot:'</summary>
            OutputSlotLabel = 1 << 4,
            /// <summary>label showing the slot number</summary>
            OutputSlotValue = 1 << 5,

            /// <summary>label showing 'Port:'</summary>
            OutputPortLabel = 1 << 6,
            /// <summary>label showing the port number</summary>
            OutputPortValue = 1 << 7,

            /// <summary>
            /// All statue bar panels hidden
            /// </summary>
            None = 0x0,

            /// <summary>
            /// Show the input slot/port panels and the output port panels
            /// </summary>
            Spyder = InputSlotLabel | InputSlotValue | InputPortLabel | InputPortValue | OutputPortLabel | OutputPortValue,

            /// <summary>
            /// Show all slot/port panels
            /// </summary>
            Cricket = InputSlotLabel | InputSlotValue | InputPortLabel | InputPortValue | OutputSlotLabel | OutputSlotValue | OutputPortLabel | OutputPortValue,

            /// <summary>
            /// Show only the input port panels
            /// </summary>
            Console = InputPortLabel | InputPortValue
        }
    }
}
