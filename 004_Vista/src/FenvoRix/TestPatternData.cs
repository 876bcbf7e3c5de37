using System;

namespace FenvoRix
{
    /// <summary>
    /// A test pattern as a client sends it to the server to be generated: its type, colours
    /// (ARGB values) and overlays.
    /// </summary>
    [Serializable]
    public class TestPatternData
    {
        public TestPatternType Type { get; set; }
        public uint BackgroundColor { get; set; }
        public uint ForegroundColor { get; set; }
        public bool IsXEnabled { get; set; }
        public bool IsCirclesEnabled { get; set; }
        public bool IsCenterCircleEnabled { get; set; }
        public bool IsOutlineEnabled { get; set; }
        public bool IsGridEnabled { get; set; }
        public bool IsAnimationEnabled { get; set; }
    }
}
