/*
 * A width and height in pixels that may be fractional, compared field by field.
 */
using System;

namespace CDS.Drawing
{
    /// <summary>A size of the drawing generator, in pixels that may be fractional.</summary>
    public struct Size : IEquatable<Size>
    {
        public double Width;
        public double Height;

        /// <summary>
        /// Empty is 0 by 0. IsEmpty tests both fields, so a size such as 0 by 5 is not empty.
        /// </summary>
        public static readonly Size Empty = new Size(0, 0);

        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public bool IsEmpty => Width == 0 && Height == 0;

        public bool Equals(Size other) => Width == other.Width && Height == other.Height;

        public override bool Equals(object obj) => obj is Size other && Equals(other);

        /// <summary>
        /// Equal sizes always hash alike. The 397 factor makes a swapped width and height, such as
        /// 2x3 and 3x2, unlikely to share a hash.
        /// </summary>
        public override int GetHashCode() => Width.GetHashCode() ^ (Height.GetHashCode() * 397);

        public static bool operator ==(Size x, Size y) => x.Equals(y);

        public static bool operator !=(Size x, Size y) => !x.Equals(y);

        public override string ToString() => Width + "x" + Height;
    }
}
