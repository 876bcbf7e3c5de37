namespace Vista.HAL
{
    /// <summary>
    /// ModuleType enumeration
    /// </summary>
    /// <remarks> these types refer to the 4 bit type code that is returned
    /// from the module identification packet and whether it is an Input
    /// Output or Control module
    /// </remarks>
    public enum ModuleType
    {
        // Control modules: 0-99
        Control8x = 0x00,
        // Output Modules: 100-199
        Output = 0x64,
        /// <summary>
        /// Takes 101 implicitly, one past Output; a member inserted above it would shift this
        /// value.
        /// </summary>
        OutputDX4,  // 101,
        // Input Modules: 200-299
        Input = 0xc8,
        // DX 16, universalVGA
        // Control24x - used prior to hardware rev 5
        Control24x = 0x12c,
        // 300
        // Spider cricket:
        CricketCP = 0x190, // 400
        /// <summary>
        /// Cricket values are spaced by ten, so each one stays within its hundred band.
        /// </summary>
        CricketVIC = 0x19A, //410
        CricketOutput = 0x1A4,  // 420
        CricketXP = 0x1F4,  // 500
        CricketInput = 0x1FE,   //510
        CricketFRC = 0x208,      // 520
        // No module answered: the type word reads back all ones.
        None = 0xFFFF
    }



}
