namespace FenvoRix
{
    /// <summary>
    /// The colour levels of an input: brightness, contrast and saturation as gains (1 is
    /// unchanged) and hue in degrees. InputConfig keeps them as BrightnessMaster, ContrastMaster,
    /// Sat and Hue, and hands them out together through InputConfig.Levels.
    /// </summary>
    public class ColorLevelsData
    {
        /// <summary>The levels of a new input config: every gain 1, hue 0.</summary>
        public static ColorLevelsData Default => new ColorLevelsData { Brightness = 1f, Contrast = 1f, Hue = 0f, Saturation = 1f };

        public float Brightness { get; set; }
        public float Contrast { get; set; }
        public float Hue { get; set; }
        public float Saturation { get; set; }

        public override string ToString() => $"Brightness {Brightness}, Contrast {Contrast}, Hue {Hue}, Saturation {Saturation}";
    }
}
