using System;

namespace FenvoRix
{
    /// <summary>A whole-pixel width for each of the four edges of a rectangle, as a crop.</summary>
    [Serializable]
    public struct ThicknessI
    {
        public ThicknessI(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }
}
