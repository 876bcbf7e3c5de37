/*
 * Two loopback modes. Only_8051 is zero, so it is the default.
 */
using System.Windows;

namespace WpfControls.Diagnostics.LLDiag
{
    public enum LoopbackMode
    {
        Only_8051 = 0,
        FPGA_Via_8051 = 1
    }
}
