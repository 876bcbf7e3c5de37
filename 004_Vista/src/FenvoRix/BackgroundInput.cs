using System;
using System.Drawing;

namespace FenvoRix
{
    /// <summary>
    /// One input feeding a background source: DisplayRect is the part of the background it
    /// fills and OriginalInputResolution the resolution of its signal.
    /// </summary>
    [Serializable]
    public class BackgroundInput
    {
        public Rectangle DisplayRect = Rectangle.Empty;
        public Size OriginalInputResolution = Size.Empty;
    }
}
