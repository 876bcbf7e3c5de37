using System.ComponentModel;

namespace FenvoRix
{
    /// <summary>
    /// An output video mode. None means no mode is set.
    /// </summary>
    public enum VideoMode
    {
        None = 0,
        [Description("480 (701x540), 7.8 MHz, 10 fields, 58.94 Hz (Illuma)")]
        _480_701x540_7800Mhz_10_Fields_58_94Hz_Illuma,
        [Description("1080p 60, 2K interface, 12G")]
        Mode_1080P_60p_2Ki_12G
    }
}
