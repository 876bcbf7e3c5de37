namespace Vista.SystemManager.Cricket.LE.Packets
{
    /// <summary>
    /// Specifies the type of Front Panel Mounted
    /// </summary>
    public enum FrontPanelModule : int { Disabled, Key2x8LCD, Key4x4LCD }
    /// <summary>
    /// Legacy ProductTypeD Values
    /// </summary>
    public enum CalBoardType : ushort { Disabled = 0x0000, Key2x8LCD = 0x0001, Key4x4LCD = 0x0002 }
    /// <summary>
    /// Specifies access for FrontPanelUSB Flash
    /// </summary>
    public enum CalPromAccess : ushort { None = 0x0000, Write = 0x00A5, Read = 0x0002 }
}
