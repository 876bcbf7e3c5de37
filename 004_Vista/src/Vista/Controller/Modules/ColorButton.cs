namespace Vista.Controller.Modules
{
    /// <summary>
    /// One lit button of a panel segment. Color and BlinkColor are palette indexes (see
    /// PaletteColors); a button whose BlinkColor differs from Color flashes between the two.
    /// </summary>
    public class ColorButton
    {
        public string Text = string.Empty;
        public int Color;
        public int BlinkColor;
        public bool Blink2x;
        public bool Dim;

        /// <summary>
        /// Unlabelled and dark.
        /// </summary>
        public void Clear()
        {
            Text = string.Empty;
            Color = (int)PaletteColors.Off;
            BlinkColor = (int)PaletteColors.Off;
            Blink2x = false;
            Dim = false;
        }
    }
}
