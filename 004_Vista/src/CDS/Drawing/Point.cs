namespace CDS.Drawing
{
    /// <summary>A point of the drawing generator, in pixels that may be fractional.</summary>
    public struct Point
    {
        public double X;
        public double Y;

        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public override string ToString() => X + "," + Y;
    }
}
