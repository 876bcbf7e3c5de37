namespace CDS.Drawing
{
    /// <summary>A size in whole pixels, as an output resolution is.</summary>
    public struct SizeI
    {
        public int Width;
        public int Height;

        public SizeI(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public override string ToString() => Width + "x" + Height;
    }
}
