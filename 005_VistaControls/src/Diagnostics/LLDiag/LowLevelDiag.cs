using Vista.SystemManager;

namespace Vista.Controls.Diagnostics.LLDiag
{
    /// <summary>
    /// Defines the types of Loopback Diagnostics provided.
    /// </summary>
    public enum LoopbackType
    {
        /// <summary>
        /// Loopback testing is implemented in the 8051 controller firmware.
        /// </summary>
        Loopback8051,
        /// <summary>
        /// Loopback testing is implemented in the FPGA firmware.
        /// </summary>
        LoopbackFPGA,
        /// <summary>
        /// Loopback testing is implemented throug the DataIO hardware directly.
        /// </summary>
        LoopbackDataIO,
    }

    /// <summary>
    /// Defines the loopback testing modes supported.
    /// </summary>
    public enum LoopbackMode
    {
        /// <summary>
        /// Tests the selected input slot by reading and echoing everything to the input slot connector.
        /// </summary>
        InputSlot,
        /// <summary>
        /// Tests the selected output slot by reading and echoing everything to the output slot connector.
        /// </summary>
        OutputSlot,
        /// <summary>
        /// Tests all input and output slots by reading the data from the inputslot connector and echoing it to the output slot connector. 
        /// Parameter0 selects the backplane port.
        /// </summary>
        Multiple,
    }

    /// <summary>
    /// Defines the types of elements contained in a loopback test script.
    /// </summary>
    public enum ScriptElementType
    {
        /// <summary>
        /// A poke element contains a 32-bit alligned address and possibly a data value.
        /// </summary>
        Poke,
        /// <summary>
        /// A periodic wait loop consisting a maximum parameter and a read address/mask/value set.
        /// </summary>
        Wait,
        /// <summary>
        /// Provides 1K of data for the port specified by Parameter0
        /// </summary>
        Inline,
        /// <summary>
        /// Returns when the receive FIFO pointed to by Parameter0 is at least 32-bits.
        /// </summary>
        InputPort,
        /// <summary>
        /// Sends 32-bits of zeroes to the transmit FIFO pointed to by Parameter0.
        /// </summary>
        OutputPort,
        /// <summary>
        /// Allows setting a breakpoint for debug purposes.
        /// </summary>
        BreakPoint,
        /// <summary>
        /// Signals the start of a port test operation..
        /// </summary>
        ControllerPort,
        /// <summary>
        /// Outputs the contents of one or more RX FIFOs to the UDP data stream.
        /// </summary>
        InputFrame,
        /// <summary>
        /// Echoes the contents of one or more RX FIFOs to their corresponding TX FIFOs
        /// </summary>
        OutputFrame,
    };


    /// <summary>
    /// Defines the flash operations supported.  All other values defined signal the end of an erase operation.
    /// </summary>
    public enum WriteOperation : ushort
    {
        /// <summary>
        /// Write operation.
        /// </summary>
        Write = 0xCA01,
        /// <summary>
        /// Erase operation.
        /// </summary>
        Erase = 0xCA0E,
        /// <summary>
        /// Operation complete.
        /// </summary>
        OperationComplete = 0x0000,
        /// <summary>
        /// No operation pending: the device has finished (same code as OperationComplete).
        /// </summary>
        None = OperationComplete,
    };
}
