namespace Vista.HAL.Spider
{
    /*
     * All Multicast USB commands will send a reply on each port and interface
     * Vendor request format
     * wValueL = code
     * wValueH = I2C Address ( <= 7-bits)
     * wIndex  = count / data values
     
     Data Write * Sets data and presents as 
     * CMD Spec ......  wValueL = 0x08, wValueH = I2C address <= 7-bits
     *                  wValueH = 3 for * bank3 iax
     *                  wValueH = 6 for * bank6 exi
     *                  wValueH = A for * SAA5075
     *                  
     * 
     */

    /// <summary>
    /// Spider specific USB commands
    /// </summary>
    /// <remarks>Spider USB commands are very similar to old DX20
    /// plenum control modules.
    /// </remarks>
    public enum SpiderUSBCommands 
    {
        /// <summary>
        /// Codes 0xA0 to 0xA5, 0xC2 and 0xC3 share names and values with CricketUSBCommands and
        /// USBCommands.
        /// </summary>
        AnchorDownLoad  = 0xA0,     // iB[0] =length l, iB[1..63] Data	Downloads code to C8051
        Renumerate      = 0xA1,     // none	On interrupt I return Data = 0xA1 Disconnect from USB and Connect as same device
        //                  C8051 will wait 2 seconds between disconnect/connect
        EEProm          = 0xA2,     // none	Wait for key, C8051 disconnects USB and write EEProm Data = 0
        GetChipRev      = 0xA3,     // none	Set I2C Switch OFF count
        I2C100khz       = 0xA4,     // 100 Khz I2C
        I2C400khz       = 0xA5,     // none	400 khz I2C
        SimulateIntOff  = 0xA6,     // none	Disables SimulateINT
        SimulateIntOn   = 0xA7,     // none	Tries to emulate INT pin
        LoopBackEP1Off = 0xA8,    // none	Loopback shouldworm
         LoopBackEP1On = 0xA9,     // none	Loopack back int_in packets count
        LoopBackEP26Off = 0xAA,
        LoopBackEP26On = 0xAB,
        /// <summary>
        /// The value arrives as a two-byte count, so it is limited to 0 to 65535.
        /// </summary>
        IntSimCount     = 0xAC,     // two byte count
        FPGALoopbackOFF = 0xAD,     // Cricket Specific
        FPGALoopbackON = 0xAE,      // Cricket Specific
        USBIFDcmReset = 0xAF,       // USB IFDCM Core Reset (pulse)
        /// <summary>
        /// Declared before the 0xC0 codes although its value is higher; every value is explicit, so
        /// member order has no effect.
        /// </summary>
        MasterModeON    = 0xD0,     // 1 = E51 Master mode
        MasterModeOFF   = 0xD1,     // 0 = E51 Slave mode
        HighSpeedOFF = 0xC0,
        HighSpeedON = 0xC1,
        GetFWVersion = 0xC2,        // Return 1 byte = C8051 version
        ResetControlBoard = 0xc3,   // none	On interrupt Disconnect from USB and Connect as same device
        /// <summary>
        /// After 0xC4 the main flash bootloader stays disabled until 0xC5 sets the boot bit again.
        /// </summary>
        DisableMainBoot  = 0xc4,    // on interrupt C8051 clears main flash bootloader and disables reading of main flash.
        EnableMainBoot = 0xc5,      // No data returned / sets boot bit to re-enable main flash bootloader.
        /// <summary>
        /// Status reads (one byte, 1 = on) of the switches above, and two maintenance requests.
        /// The device codes of these commands are not known; they take the free 0xB0 block.
        /// </summary>
        SimulateIntStatus = 0xB0,
        LoopBackEP1Status = 0xB1,
        LoopBackEP26Status = 0xB2,
        FPGALoopbackStatus = 0xB3,
        DCMLockStatus = 0xB4,
        MasterModeStatus = 0xB5,
        ClearInterruptCounts = 0xB6,
        ResetIOProcessor = 0xB7
        
        
    }
    /// <summary>
    /// Enumeration specifying on the PC side, state of the FPGA PROM Wizard
    /// </summary>
    public enum PromAccess
    {
        /// <summary>
        /// Not interchangeable with CalPromAccess, where Write is 0x00A5 rather than 0x01.
        /// </summary>
        None = 0x00,
        Write = 0x01,
        Read = 0x02
    }
}
