namespace Vista.HAL
{
    public enum DataIOReadFlag
    {
        ReadData = 0x01,
        OpComplete = 0x00,
        /// <summary>Host asks for a read (same code as ReadData).</summary>
        RequestRead = ReadData,
        /// <summary>Device has answered the read (same code as OpComplete).</summary>
        Success = OpComplete
    }

    public enum DataIOWriteFlag
    {
        WriteData = 0x01,
        /// <summary>
        /// Same values as WriteOperation.Write and WriteOperation.Erase.
        /// </summary>
        WriteDataCricket = 0xCA01,
        WriteBlack = 0x02,
        OpComplete = 0x00,
        VerifyProm = 0x05,
        ReConfigure = 0x06,
        WriteEdid = 0xBAD1,
        Erase = 0xCA0E,
        /// <summary>Write pending (same code as WriteData).</summary>
        WRITE = WriteData,
        /// <summary>Write flag cleared by the device (same code as OpComplete).</summary>
        NOWRITE = OpComplete
    }
}
