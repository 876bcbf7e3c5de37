using System;

namespace Vista.IO.USB
{
    /*
     * THESE COMMANDS ARE SETTING BITS FROM GENERIC MEMORY LOCATIONS 0x0E00-0x0fff
     * THOSE MEMORY LOCATGIONS ARE 512 GENERIC MEMORY LOCATIONS ( REFERENCE C8051 DATA SHEET )
     * Contents are mirrior in 0x3400 Memory Banks region.  That memory region is also shared  
     * with Spider which has it's own memory interface and has different regions.
     */

    /// <summary>
    /// Specific commands that can be sent overthe USB interface.
    /// </summary>
    public enum USBCommands : int
    {
        /// <summary>
        /// Codes 0xA0 to 0xA5 equal the same-named Spider and Cricket commands.
        /// </summary>
        AnchorDownLoad = 0xA0,  // iB[0] =length l, iB[1..63] Data	Downloads code to C8051
        Renumerate = 0xA1,      // none	On interrupt I return Data = 0xA1 Disconnect from USB and Connect as same device
        //                  C8051 will wait 2 seconds between disconnect/connect
        //                  used by fileman
        EEProm = 0xA2,          // none	Wait for key, C8051 disconnects USB and write EEProm Data = 0
        GetChipRev = 0xA3,      // none	Set I2C Switch OFF count
        I2C100khz = 0xA4,       // 100 Khz I2C
        I2C400khz = 0xA5,       // none	400 khz I2C
        USBIFDcmReset = 0xAF,
        HighSpeedOFF = 0xC0,
        HighSpeedON = 0xC1,
        GetFWVersion = 0xC2,        // Return 1 byte = C8051 version
        /// <summary>
        /// Port C read value, read config and write use 0xC6 to 0xC8, above the Spider boot codes
        /// 0xC4 and 0xC5.
        /// </summary>
        PortCReadValue= 0xC6,
        PortCReadConfig = 0xC7,
        PortCWrite = 0xC8
    }

}
