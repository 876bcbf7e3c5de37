namespace Vista.SystemManager.Cricket.SharedPackets
{

    /// <summary>
    /// The Cricket Factory Calibration screen has a option to choose the front panel module
    /// </summary>
    public enum FrontPanelModule
    {
        Disabled = 0,
        Key2x8LCD = 1,
        Key4x4LCD = 2,
    }
}
