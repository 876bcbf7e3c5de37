namespace Vista.HAL.Cricket
{
    /// <summary>
    /// Every member has the same name and value in SpiderUSBCommands; the Spider-only SimulateInt,
    /// high-speed, master-mode and boot codes are not defined here.
    /// </summary>
    public enum CricketUSBCommands
    {
        AnchorDownLoad = 0xA0,  // iB[0] =length l, iB[1..63] Data	Downloads code to C8051
        Renumerate = 0xA1,      // none	On interrupt I return Data = 0xA1 Disconnect from USB and Connect as same device
                                //                  C8051 will wait 2 seconds between disconnect/connect
        EEProm = 0xA2,          // none	Wait for key, C8051 disconnects USB and write EEProm Data = 0
        GetChipRev = 0xA3,      // none	Set I2C Switch OFF count
        I2C100khz = 0xA4,       // 100 Khz I2C
        I2C400khz = 0xA5,       // none	400 khz I2C
        LoopBackEP26Off = 0xAA, // *** Cricket Specific ***
        LoopBackEP26On = 0xAB,  // *** Cricket Specific ***
        FPGALoopbackOFF = 0xAD, // Cricket Specific
        FPGALoopbackON = 0xAE,  // Cricket Specific
        GetFWVersion = 0xC2,    // Return 1 byte = C8051 version
        ResetControlBoard = 0xC3    // none	On interrupt Disconnect from USB and Connect as same device
    }
}
