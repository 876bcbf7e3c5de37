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
        None = 0xFFFF,
        // Low-level diagnostics script and view targets (600 band): the part of a system a
        // register map is poked on; the diagnostics form turns each into a frame and port.
        Common = 0x258,
        Source = 0x259,
        Destination = 0x25A,
        Admin = 0x25B,
        Arcnet = 0x25C,
        Eval = 0x25D,
        Stingray = 0x25E,
        Ray = 0x25F,
        CricketPHT = 0x260,
        Tiger = 0x261,
        CricketMini = 0x262,
        Type420 = 0x263,
        Type510 = 0x264,
        InputBoard = 0x265,
        OutputBoard = 0x266,
        InputInterface = 0x267,
        OutputInterface = 0x268
    }



}
