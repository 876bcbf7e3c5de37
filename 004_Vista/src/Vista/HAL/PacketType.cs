namespace Vista.HAL
{
    /// <summary>
    /// PacketType enumeration
    /// </summary>
    /// <remarks>newer control modules will return
    /// an 8 bit type code that contains packet type information 
    /// as well as some status flags.</remarks>
    public enum PacketType
    {
        /// <summary>
        /// Codes run consecutively from 0 to 7; an unassigned new member would take 8.
        /// </summary>
        Status = 0x00,          
        RegMap = 0x01,          // Register map packet
        Config = 0x02,          // Config packet for the Spider cards
        RealTime = 0x03,
        ImageIO = 0x04,
        PgmPacket = 0x05,
        Ident = 0x06,
        Calibration = 0x07,     // Calibration Packet Added 1/28/2010
        Cricket_Diag = 0x08,    // Cricket flash program/verify/read packets
        TEST_PACKET = 0x09,     // DataIO loopback test packet
        RecElectrodeData = 0x0A // default packet type of a new diagnostics register map
    }

}
