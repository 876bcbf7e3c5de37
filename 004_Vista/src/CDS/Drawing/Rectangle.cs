using System;

namespace CDS.Drawing
{
    /// <summary>
    /// A rectangle of the drawing generator, in pixels that may be fractional. Empty is the
    /// zero rectangle at the origin.
    /// </summary>
    public struct Rectangle : IEquatable<Rectangle>
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        public static readonly Rectangle Empty = new Rectangle(0, 0, 0, 0);

        public Rectangle(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>A rectangle of the size at the origin.</summary>
        public Rectangle(Size size) : this(0, 0, size.Width, size.Height)
        {
        }

        public Rectangle(Point location, Size size) : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public double Left => X;
        public double Top => Y;
        public double Right => X + Width;
        public double Bottom => Y + Height;

        public Point Location => new Point(X, Y);

        public Point TopLeft => new Point(X, Y);

        public Point BottomRight => new Point(Right, Bottom);

        public Size Size => new Size(Width, Height);

        public bool IsEmpty => Equals(Empty);

        /// <summary>Grows the rectangle by dx on the left and right and dy on the top and bottom.</summary>
        public void Inflate(double dx, double dy)
        {
            X -= dx;
            Y -= dy;
            Width += 2 * dx;
            Height += 2 * dy;
        }

        /// <summary>The smallest rectangle holding both; an empty one counts as a point at its place.</summary>
        public static Rectangle Union(Rectangle a, Rectangle b)
        {
            double left = Math.Min(a.X, b.X);
            double top = Math.Min(a.Y, b.Y);
            return new Rectangle(left, top, Math.Max(a.Right, b.Right) - left, Math.Max(a.Bottom, b.Bottom) - top);
        }

        /// <summary>The area both cover; Empty when they do not overlap.</summary>
        public static Rectangle Intersect(Rectangle a, Rectangle b)
        {
            double left = Math.Max(a.X, b.X);
            double top = Math.Max(a.Y, b.Y);
            double right = Math.Min(a.Right, b.Right);
            double bottom = Math.Min(a.Bottom, b.Bottom);
            if (right < left || bottom < top)
                return Empty;
            return new Rectangle(left, top, right - left, bottom - top);
        }

        public bool Equals(Rectangle other) => X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;

        public override bool Equals(object obj) => obj is Rectangle other && Equals(other);

        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31) ^ (Width.GetHashCode() * 397) ^ (Height.GetHashCode() * 7919);

        public static bool operator ==(Rectangle x, Rectangle y) => x.Equals(y);

        public static bool operator !=(Rectangle x, Rectangle y) => !x.Equals(y);

        public override string ToString() => X + "," + Y + "," + Width + "," + Height;
    }
}
