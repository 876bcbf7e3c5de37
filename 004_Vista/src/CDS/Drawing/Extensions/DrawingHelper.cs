using System;

namespace CDS.Drawing.Extensions
{
    public static class DrawingHelper
    {
        /// <summary>
        /// The largest size of the same aspect ratio that keeps within the maximum width, height
        /// and pixel count (0: no limit); never larger than the size given. With
        /// clampToDivisiblePixels the result is rounded down to whole pixels that keep it inside
        /// the limits.
        /// </summary>
        public static SizeI DownscaleToMaximumSize(int width, int height, int maximumWidth, int maximumHeight, int maximumPixels, bool clampToDivisiblePixels)
        {
            if (width <= 0 || height <= 0)
                return new SizeI(Math.Max(0, width), Math.Max(0, height));

            double scale = 1.0;
            if (maximumWidth > 0)
                scale = Math.Min(scale, (double)maximumWidth / width);
            if (maximumHeight > 0)
                scale = Math.Min(scale, (double)maximumHeight / height);
            if (maximumPixels > 0)
                scale = Math.Min(scale, Math.Sqrt(maximumPixels / ((double)width * height)));

            double w = width * scale;
            double h = height * scale;
            if (!clampToDivisiblePixels)
                return new SizeI((int)Math.Round(w), (int)Math.Round(h));

            int iw = (int)Math.Floor(w);
            int ih = (int)Math.Floor(h);
            while (maximumPixels > 0 && (long)iw * ih > maximumPixels && iw > 1 && ih > 1)
            {
                iw--;
                ih = (int)Math.Floor((double)iw * height / width);
            }
            return new SizeI(iw, ih);
        }
    }
}
