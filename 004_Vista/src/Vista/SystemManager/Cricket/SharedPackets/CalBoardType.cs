namespace Vista.SystemManager.Cricket.SharedPackets
{
    /// <summary>
    /// The Cricket Hardware Calibration screen has a option to choose the calibration board
    /// </summary>
    public enum CalBoardType : ushort
    {
        Disabled = 0,
        Key2x8LCD = 1,
        Key4x4LCD = 2
    }
}
