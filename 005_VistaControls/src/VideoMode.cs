using System.ComponentModel;

namespace Vista.Controls
{
    /// <summary>
    /// Output video modes offered as the default output format; None means no mode.
    /// </summary>
    public enum VideoMode
    {
        [Description("None")]
        None,

        [Description("480 (701x540) 7.8 MHz 10 fields 59.94 Hz (Illuma)")]
        _480_701x540_7800Mhz_10_Fields_58_94Hz_Illuma,

        [Description("1080p 60 (2K, 12G)")]
        Mode_1080P_60p_2Ki_12G
    }
}
