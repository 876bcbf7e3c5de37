using System;
using System.Drawing;

namespace FenvoRix
{
    /// <summary>
    /// One input feeding a background source: DisplayRect is the part of the background it
    /// fills, InputCrop what is cut off each edge of its signal and OriginalInputResolution the
    /// resolution of its signal.
    /// </summary>
    [Serializable]
    public class BackgroundSourceInput
    {
        public Rectangle DisplayRect = Rectangle.Empty;
        public ThicknessI InputCrop;
        public Size OriginalInputResolution = Size.Empty;
    }
}
