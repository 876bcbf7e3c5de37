using System;
using System.Drawing;

namespace Vista.Drawing
{
    public static class SizeUtils
    {
        /// <summary>
        /// The largest size with the aspect ratio of size that fits inside bounds; for example
        /// 4096x2048 in 1920x1200 gives 1920x960. Each side is at least 1.
        /// </summary>
        public static Size FindConstrainedSize(Size size, Size bounds)
        {
            if (size.Width <= 0 || size.Height <= 0)
                return bounds;

            double scale = Math.Min((double)bounds.Width / size.Width, (double)bounds.Height / size.Height);
            int width = Math.Max(1, (int)Math.Floor(size.Width * scale));
            int height = Math.Max(1, (int)Math.Floor(size.Height * scale));
            return new Size(Math.Min(width, bounds.Width), Math.Min(height, bounds.Height));
        }
    }
}
