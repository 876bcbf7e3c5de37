/*
 * Extension methods that convert points, sizes, colors and rectangles between System.Drawing and
 * WPF types. Going from WPF to System.Drawing casts double coordinates to int, which drops the
 * fraction (2.7 becomes 2 and -1.5 becomes -1). Going the other way keeps the values exactly.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media;

namespace Vista.Extensions
{
    public static class ConversionExtensions
    {
        public static System.Windows.Point Convert(this System.Drawing.Point point)
        {
            return new System.Windows.Point(point.X, point.Y);
        }

        public static System.Drawing.Point Convert(this System.Windows.Point point)
        {
            // The cast truncates toward zero rather than rounding, so a round trip can shift a
            // point by up to one unit.
            return new System.Drawing.Point((int)point.X, (int)point.Y);
        }

        public static System.Windows.Size Convert(this System.Drawing.Size size)
        {
            return new System.Windows.Size(size.Width, size.Height);
        }

        public static System.Drawing.Size Convert(this System.Windows.Size size)
        {
            return new System.Drawing.Size((int)size.Width, (int)size.Height);
        }

        public static System.Windows.Media.Color Convert(this System.Drawing.Color color)
        {
            // All four channels, alpha included, are copied byte for byte, so the conversion keeps
            // the exact value in both directions.
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static System.Drawing.Color Convert(this System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static System.Drawing.Rectangle Convert(this Rect rect)
        {
            // Each field is truncated on its own, so a Rect at 0.6 with width 0.6 becomes a
            // zero-sized Rectangle at 0.
            return new System.Drawing.Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
        }

        public static Rect Convert(this System.Drawing.Rectangle rect)
        {
            return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
