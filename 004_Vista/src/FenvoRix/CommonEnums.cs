/*
 * Value sets shared across the program for title placement, size and location, mix transition
 * direction, vertical refresh rates and video output formats. None of them carries behaviour of
 * its own.
 */
namespace FenvoRix
{
    public enum TitleLocation { OutsideOfLayer, InsideOfLayer }
    public enum TitlePosition { TopLeft, TopRight, TopCenter, BottomLeft, BottomRight, BottomCenter }
    public enum TitleSize { Small, Medium, Large }
    public enum TransType { MixOn, MixOff }

    /// <summary>
    /// Members take the values 0 to 11 in declaration order, FR_23_98 = 0 through FR_120 = 11, so a
    /// member's value is its index and not a rate in hertz.
    /// </summary>
    public enum VerticalRefreshRate
    {
        FR_23_98,
        FR_24,
        FR_25,
        FR_29_97,
        FR_30,
        FR_50,
        FR_59_94,
        FR_60,
        FR_96,
        FR_100,
        FR_119,
        FR_120,
        /// <summary>
        /// FR_48 is pinned to 48, outside the 0 to 11 run, so it is the only member whose number
        /// matches the rate in its name.
        /// </summary>
        FR_48 = 48
    }

    /// <summary>
    /// Members are numbered implicitly from VF_640x350_85 = 0 in declaration order up to Smart4K60
    /// = 72, so inserting a member anywhere changes the number of every member after it.
    /// </summary>
    public enum VideoFormatType
    {
        VF_640x350_85,
        VF_640x400_85,
        VF_720x400_85,
        VF_NTSC601_30,
        VF_525p,
        VF_VGA_60,
        VF_VGA_72,
        VF_VGA_75,
        VF_VGA_85,
        VF_PAL601_50,
        VF_625p_60,
        VF_SVGA_56,
        VF_SVGA_60,
        VF_SVGA_72,
        VF_SVGA_75,
        VF_SVGA_85,
        VF_XGAi_43,
        VF_XGA_60,
        VF_XGA_70,
        VF_XGA_75,
        VF_XGA_85,
        VF_1152x864_75,
        VF_720p_59,
        VF_720p_60,
        VF_1280x960_60,
        VF_1280x960_85,
        VF_SXGA_60,
        VF_SXGA_75,
        VF_SXGA_85,
        VF_UXGA_60,
        VF_UXGA_65,
        VF_UXGA_70,
        VF_UXGA_75,
        VF_UXGA_85,
        VF_1792x1344_60,
        VF_1792x1344_75,
        VF_1856x1392_60,
        VF_1856x1392_75,
        VF_1920x1440_60,
        VF_1920x1440_75,
        VF_QXGA_60,
        VF_1080i_25,
        VF_1080i_29,
        VF_1080i_30,
        VF_1080i_24,
        VF_1080p_23,
        VF_1080p_24,
        VF_1080p_25,
        VF_1080p_30,
        VF_1080p_50,
        VF_1080p_59,
        VF_1080p_60,
        VF_1400x1050_60,
        VF_1920x1200_60,
        VF_720p_50,
        VF_1400x1050_60_2,
        VF_1360x1024_75,
        VF_1366x1024_60,
        VF_848x480_60,
        VF_852x480_60,
        VF_960x540_60,
        VF_1024x576_60,
        VF_1024x576_72,
        VF_1280x768_56,
        VF_1280x768_60,
        VF_1360x765_60,
        VF_1365x768_60,
        VF_1366x768_60,
        VF_1920x1080_60,
        VF_2048x1200_60,
        VF_2560x1600_60,
        VF_1680x1050_60,
        // 3840x2160 at 60 Hz, the format new sources start from.
        Smart4K60
    }
}
