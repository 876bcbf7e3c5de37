namespace Vista.SystemManager.Cricket.SharedPackets
{

    /// <summary>
    /// The Cricket Factory Calibration screen has a option to show the cal prom access register
    /// </summary>
    public enum CalPromAccess : ushort
    {
        None = 0,
        Write = 0xA5,
        Read = 0x2
    }
}
