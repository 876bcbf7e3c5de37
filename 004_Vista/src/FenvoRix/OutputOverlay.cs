using System;
using System.Drawing;

namespace FenvoRix
{
    public class OutputOverlay
    {
        public int Index = 0;
        public Rectangle Rect = Rectangle.Empty;
        public OutputOverlay(Rectangle rect, int displayID)
        {
            Rect = rect;
            Index = displayID;
        }

        // Spot safety area can't be set smaller than this
        static int marginLeft = 4;
        static int marginTop = 1;
        static int marginRight = 1;
        static int marginLabelRight = 19;
        static int marginBot = 6;

        /// <summary>
        /// Maps a layer rectangle from source space to dest space using dest.Width/source.Width for
        /// both axes. For example, source width 1920 and dest width 480 give 0.25, so a layer X of
        /// 960 with source X 0 and dest X 10 becomes 250.
        /// </summary>
        public static Rectangle GetOutputOverlay(Rectangle layer, Rectangle dest, Rectangle clip, Rectangle source, bool isProgram)
        {
            float fRatio = dest.Width / (float)source.Width;
            Rectangle overlay = layer;
            overlay.X = (int)((overlay.X - source.X) * fRatio) + dest.X;
            overlay.Y = (int)((overlay.Y - source.Y) * fRatio) + dest.Y;
            overlay.Width = (int)(overlay.Width * fRatio);
            overlay.Height = (int)(overlay.Height * fRatio);

            clip.X = (int)((clip.X - source.X) * fRatio) + dest.X;
            clip.Y = (int)((clip.Y - source.Y) * fRatio) + dest.Y;
            clip.Width = (int)(clip.Width * fRatio);
            clip.Height = (int)(clip.Height * fRatio);

            // bump in the clipping area a bit so that overlay doesn't hide the safety margins
            clip.X += marginLeft;
            clip.Y += marginTop;
            clip.Width -= marginRight + marginLeft;
            clip.Height -= marginTop + marginBot;

            // some trimming
            if (overlay.Bottom > clip.Bottom)							// if height too big...
                overlay.Height = clip.Bottom - overlay.Y;		// ...make it smaller
            if (overlay.X < clip.X)
            {
                overlay.Width -= clip.X - overlay.X;						// ...make it smaller
                overlay.X = clip.X;
            }
            if (overlay.Y < clip.Top)
            {
                overlay.Height -= clip.Y - overlay.Y;						// ...make it smaller
                overlay.Y = clip.Top;
            }
            if (overlay.Y > clip.Bottom)
                overlay.Y = clip.Bottom;

            if (overlay.Bottom > clip.Bottom)
                overlay.Height = clip.Bottom - overlay.Top;

            // Keeps X at least 19 pixels left of the clip's right edge.
            if (overlay.X > clip.Right - marginLabelRight)
                overlay.X = clip.Right - marginLabelRight;

            if (overlay.Right > clip.Right)
                overlay.Width = clip.Right - overlay.Left;

            // make the overlay minimum size of 6 x 6 -- quad handles this case specially
            if (overlay.Width < 6)
                overlay.Width = 6;
            if (overlay.Height < 6)
                overlay.Height = 6;

            return overlay;
        }

    }
}
