/*
 * Renders display test patterns into a 24-bit GDI+ bitmap of hSize by vSize pixels from a set of
 * settings fields, and saves or loads those settings as XML. Callers change settings through the
 * properties, then call GetBitmap or Save, which run createBitmap. createBitmap discards the
 * previous bitmap and Graphics, clears the canvas, dispatches on mode to one pattern routine, and
 * then draws the enabled overlays on top. Each draw method paints through the shared pad field, so
 * they only work while createBitmap has a live bitmap. Setting Mode, HSize or VSize runs setMode,
 * which recomputes bar or step spacing from the current size and step count, so a step count has
 * to be set before the mode it applies to.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections;
using System.Threading.Tasks;

using Vista.Diagnostics;
using Vista.Runtime.Serialization;
using System.Threading;

namespace FenvoRix
{
    #region Test Pattern Generator
    //##########################################################
    //##########################################################
    [Serializable]
    public class TestPatternGenerator
    {
        //----------------------------------------------------------
        [NonSerialized]protected Bitmap  bitmap;
        /// <summary>
        /// The Graphics surface over bitmap; createBitmap disposes and recreates the two together,
        /// and the draw methods write through it rather than taking a Graphics argument.
        /// </summary>
        [NonSerialized]protected Graphics pad;
        [NonSerialized]protected Font    font;

        // Setting Which will be saved to file.
        private TestPatternMode mode = TestPatternMode.VColorBars;

        /// <summary>
        /// Chooses what drawVColorBars paints in its bottom section; it is only read when the mode
        /// is VColorBars.
        /// </summary>
        private TestPatternPluge plugeMode        = TestPatternPluge.GrayScale;
        /// <summary>
        /// Only read by drawGamma: Traditional draws thirteen labelled gray blocks over a pixel
        /// grill, OnOff50 splits the image into alternating lines and flat gray.
        /// </summary>
        private GammaModes   gammaMode     = GammaModes.OnOff50;
        private bool        isGridEnabled         = false;
        private bool        isXEnabled            = false;
        private bool        isLogoVisible         = false;
        /// <summary>
        /// When true the bar palette uses 191 instead of 255 as its high channel value, about 75
        /// percent of full scale.
        /// </summary>
        private bool        is75PercentBars       = false;
        private bool        isCircleEnabled       = false;
        private bool        isCenterCircleEnabled = false;
        /// <summary>
        /// Inverts each gray level b to 255 - b in the grayscale patterns and the grayscale pluge;
        /// the inverse halves of the split patterns invert too.
        /// </summary>
        private bool        isGrayScaleReversed   = false;
        private bool        isOutlineEnabled      = false;
        /// <summary>
        /// Divisor for every gray level: a step index i from 0 to grayScaleSteps gives (i /
        /// grayScaleSteps) * 255, so the patterns cycle through grayScaleSteps + 1 levels; setMode
        /// and drawGrayScalePluge also divide by it.
        /// </summary>
        private int         grayScaleSteps      = 64;
        /// <summary>
        /// Pen width shared by the grid, X and circle overlays.
        /// </summary>
        private int         gridLineWidth       = 1;

        // Add new items here.
        private Color backgroundColor = Color.Black;
        /// <summary>
        /// Color for the grid, X, circle, center circle and outline overlays.
        /// </summary>
        private Color gridColor = Color.White;

        /// <summary>
        /// drawGrid uses this as the step between vertical lines (along x), while gridHSpacing
        /// steps the horizontal lines (along y).
        /// </summary>
        private int gridVSpacing = 128;
        private int gridHSpacing = 128;
        /// <summary>
        /// Width of each vertical color bar; 147 is what setMode computes for the default
        /// 1024-pixel width, 1024 / 7 rounded up, so seven bars span the image.
        /// </summary>
        private int colorBarsHSpacing = 147;
        /// <summary>
        /// Height of each band in HColorBars mode.
        /// </summary>
        private int colorBarsVSpacing = 16;
        /// <summary>
        /// Width of each column in the vertical and split grayscale patterns.
        /// </summary>
        private int grayScaleHSpacing = 16;
        private int grayScaleVSpacing = 16;
        /// <summary>
        /// With the default 1024 by 768 size, circles of 256 pixels start at x 0 and 768 and at y 0
        /// and 512, giving four circles.
        /// </summary>
        private int circleSize = 256;
        private int circleHSpacing = 768;
        private int circleVSpacing = 512;
        private SweepColor gradientHorizontalSweepColor;
        private SweepColor gradientVerticalSweepColor = SweepColor.Green;
        private SweepColor gradientDiagonalSweepColor = SweepColor.Blue;
        /// <summary>
        /// Output size in pixels; createBitmap draws nothing and leaves bitmap null if either is
        /// zero or negative.
        /// </summary>
        private int hSize = 1024;
        private int vSize = 768;
        //----------------------------------------------------------

        //----------------------------------------------------------
        // Member Functions 
        public TestPatternGenerator() { }
        //----------------------------------------------------------
        //----------------------------------------------------------
        #region Accessor Functions

        public int HSize
        {
            get { return hSize; }
            set
            {
                hSize = value;
                // Recompute spacing for the current mode from the new width; in VColorBars a width
                // of 1920 gives bars of 1920 / 7 rounded up, 275 pixels.
                setMode(mode);
            }
        }
        public int VSize
        {
            get { return vSize; }
            set
            {
                vSize = value;
                // HColorBars and HGrayScale derive their band height from VSize, so the current
                // mode is applied again.
                setMode(mode);
            }
        }
        public TestPatternMode Mode
        {
            get { return(mode); }
            // Goes through setMode rather than assigning the field, so switching modes also
            // resizes bars or gray steps to fill the image.
            set { setMode(value); }
        }
        public TestPatternPluge PlugeMode
        {
            get { return plugeMode; }
            set { plugeMode = value; }
        }
        public GammaModes GammaMode
        {
            get { return gammaMode; }
            set { gammaMode = value; }
        }
        public bool IsGridEnabled
        {
            get { return isGridEnabled; }
            set { isGridEnabled = value; }
        }
        public bool IsXEnabled
        {
            get { return isXEnabled; }
            set { isXEnabled = value; }
        }
        public bool IsLogoVisible
        {
            get { return isLogoVisible; }
            set { isLogoVisible = value; }
        }
        public bool Is75PercentBars
        {
            get { return is75PercentBars; }
            set { is75PercentBars = value; }
        }
        public bool IsCircleEnabled
        {
            get { return isCircleEnabled; }
            set { isCircleEnabled = value; }
        }
        public bool IsCenterCircleEnabled
        {
            get { return isCenterCircleEnabled; }
            set { isCenterCircleEnabled = value; }
        }
        public bool IsGrayScaleReversed
        {
            get { return isGrayScaleReversed; }
            set { isGrayScaleReversed = value; }
        }
        public bool IsOutlineEnabled
        {
            get { return isOutlineEnabled; }
            set { isOutlineEnabled = value; }
        }
        //---------------------------------------------------
        public int GrayScaleSteps
        {
            get { return grayScaleSteps; }
            // Changes no spacing by itself; spacing follows only when Mode, HSize or VSize is set
            // afterwards, which is why SetToDefault sets the step count before the mode.
            set { grayScaleSteps = value; }
        }
        public int GridLineWidth
        {
            get { return gridLineWidth; }
            set { gridLineWidth = value; }
        }
        //---------------------------------------------------
        // Add new items here.
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        public Color GridColor
        {
            get { return gridColor; }
            set { gridColor = value; }
        }

        public int GridVSpacing
        {
            get { return gridVSpacing; }
            set { gridVSpacing = value; }
        }

        public int GridHSpacing
        {
            get { return gridHSpacing; }
            set { gridHSpacing = value; }
        }

        public int ColorBarsHSpacing
        {
            get { return colorBarsHSpacing; }
            set { 
                colorBarsHSpacing = value;
                // Ties the gray step width to seven bars using the step count read at this moment:
                // with 147 and 64 steps, 147 * 7 / 65 = 15 pixels after integer division.
                grayScaleHSpacing = colorBarsHSpacing * 7 / (grayScaleSteps + 1);
            }
        }

        public int ColorBarsVSpacing
        {
            get { return colorBarsVSpacing; }
            set { colorBarsVSpacing = value; }
        }

        public int GrayScaleHSpacing
        {
            get { return grayScaleHSpacing; }
            set { grayScaleHSpacing = value; }
        }

        public int GrayScaleVSpacing
        {
            get { return grayScaleVSpacing; }
            set { grayScaleVSpacing = value; }
        }

        public int CircleSize
        {
            get { return circleSize; }
            set { circleSize = value; }
        }

        public int CircleHSpacing
        {
            get { return circleHSpacing; }
            set { circleHSpacing = value; }
        }

        public int CircleVSpacing
        {
            get { return circleVSpacing; }
            set { circleVSpacing = value; }
        }

        public SweepColor GradientHorizontalSweepColor
        {
            get { return gradientHorizontalSweepColor; }
            set { gradientHorizontalSweepColor = value; }
        }

        public SweepColor GradientVerticalSweepColor
        {
            get { return gradientVerticalSweepColor; }
            set { gradientVerticalSweepColor = value; }
        }

        public SweepColor GradientDiagonalSweepColor
        {
            get { return gradientDiagonalSweepColor; }
            set { gradientDiagonalSweepColor = value; }
        }

        //---------------------------------------------------
        #endregion
     
        //---------------------------------------------------
        // Bitmap to Return...
        public Bitmap GetBitmap()
        {
            // Renders anew on every call, and createBitmap disposes the bitmap returned by the
            // previous call, so an earlier result must not be used after a later call. Returns
            // null when either size is zero or negative.
            createBitmap();
            return(bitmap);
        }

        //---------------------------------------------------
        // Crop a portion of the bitmap.
        public Bitmap GetBitmap(Rectangle rect)
        {
            // orig is the same object held in the bitmap field; after it is disposed below, only
            // the cropped copy stays usable.
            Bitmap orig = GetBitmap();

            // new Bitmap(width, height) uses the default 32-bit ARGB format, unlike the 24-bit
            // render.
            Bitmap cropped = new Bitmap(rect.Width, rect.Height);

            Graphics g = Graphics.FromImage(cropped);

            // Negating the origin draws the full image shifted so the requested corner lands at
            // (0,0): for rect (100, 50, 200, 100) the image is drawn at (-100, -50) and everything
            // outside the 200 by 100 target is clipped.
            rect.X = rect.X * -1;
            rect.Y = rect.Y * -1;
            g.DrawImageUnscaled(orig, rect);
            g.Dispose();
            g = null;
            orig.Dispose();
            orig = null;

            return cropped;
        }

        public Bitmap GetBitmap(Rectangle rect, bool isOutlined)
        {
            Bitmap bm = GetBitmap(rect);

            // The outline is drawn on the crop, so it frames the cropped edges rather than the
            // edges of the full image.
            if (isOutlined)
            {
                outlineBitmap(bm);
            }

            return bm;
        }
       
        //---------------------------------------------------
        // Create the Bitmap.
        private void createBitmap()
        {
            // Release the previous drawing surface before the bitmap it draws on, so every render
            // starts from new objects.
            if (pad != null)
            {
                pad.Dispose();
                pad = null;
            }
            if (bitmap != null)
            {
                bitmap.Dispose();
                bitmap = null;
            }

            // Make sure given values are valid.
            if (hSize <= 0 || vSize <= 0)
            {
                // Leaves bitmap null and skips every overlay; GetBitmap then returns null.
                return;
            }               
            // 24 bits per pixel with no alpha channel, so every color drawn is opaque in the
            // result.
            bitmap = new Bitmap(hSize, vSize, PixelFormat.Format24bppRgb);
            pad = Graphics.FromImage(bitmap);
            
            // A solid color field is filled with the background color.
            if (mode == TestPatternMode.ColorField)
            {
                // Only ColorField uses backgroundColor; the grid defaults rely on this mode to
                // show their lines over that color.
                pad.Clear(backgroundColor);
            }

            //Now, if the mode isn't solid colors, just clear to black on the begining.
            else
            { 
                // Other modes start from black, so any area a pattern leaves uncovered (the gap in
                // the split pattern, remainders of bar thirds) stays black, and a mode with no
                // branch below renders plain black.
                pad.Clear(Color.Black);

                if (mode == TestPatternMode.HColorBars)
                {
                    drawHColorBars();
                }

                else if (mode == TestPatternMode.VColorBars)
                { 
                    drawVColorBars();
                }
                else if (mode == TestPatternMode.HGrayScale)
                {
                    drawHGrayScale();
                }
                else if (mode == TestPatternMode.VGrayScale)
                {
                    drawVGrayScale();
                }
                else if (mode == TestPatternMode.SplitGrayScale)
                {
                    drawSplitGrayScale();
                }
                else if (mode == TestPatternMode.VPixelOnOff)
                {
                    drawVPixelOnOff();
                }
                else if (mode == TestPatternMode.HPixelOnOff)
                {
                    drawHPixelOnOff();
                }
                else if (mode == TestPatternMode.Gamma)
                {
                    drawGamma();
                }
                else if (mode == TestPatternMode.ColorRamp8Bit)
                {
                    drawColorRange8Bit();
                }
                else if(mode==TestPatternMode.ColorGradient8Bit)
                {
                    drawColorGradient8Bit();
                }

            }

            //------------------------------------------------------
            // Check for all other item...
            //------------------------------------------------------                    
            if (isGridEnabled)
            {
                // Overlays are drawn after the base pattern in this fixed order, so each paints
                // over the pattern and over the overlays before it.
                drawGrid();
            }
            if (isXEnabled)
            {
                drawX();
            }
            if (isCircleEnabled)
            {
                drawCircles();
            }
            if (isCenterCircleEnabled)
            {
                drawCenterCircle();
            }
            if (isOutlineEnabled)
            {
                drawOutline();
            }
        }

        // Color Bars...
        private ArrayList getColorBarArray()
        {
            int hiColor = 255;
            int loColor = 0;
            // Should we have 75 % bars ??
            if (is75PercentBars == true)
            {
                // 191 is 75 percent of 255, rounded down from 191.25.
                hiColor = 191;
            }

            // Create color bars array of 7 base colors.
            ArrayList pixelArray = new ArrayList
            {
                Color.FromArgb(hiColor, hiColor, hiColor),
                Color.FromArgb(hiColor, hiColor, loColor),
                Color.FromArgb(loColor, hiColor, hiColor),
                Color.FromArgb(loColor, hiColor, loColor),
                Color.FromArgb(hiColor, loColor, hiColor),
                Color.FromArgb(hiColor, loColor, loColor),
                Color.FromArgb(loColor, loColor, hiColor)
            };
            // The order is white, yellow, cyan, green, magenta, red, blue; drawVColorBars and
            // drawCalrevelPluge pick entries by index, so reordering changes both patterns.
            return pixelArray;
        }


        private void drawLine(Color color, int width,
                                         Point pt1, Point pt2)
        {
            // Every line helper funnels through here, so all line output goes to pad with the
            // given pen width.
            Pen   pen = new Pen(color, width);
            pad.DrawLine(pen, pt1, pt2);
        }

        private void drawRect(Color color, int width, Rectangle rect)
        {
            int top, left, bottom, right;

            // bottom and right are Top + Height and Left + Width, so the sides lie on those
            // coordinates; drawOutline passes hSize - 1 and vSize - 1 so they land on the last
            // pixel column and row.
            top    = rect.Top;
            left   = rect.Left;
            bottom = rect.Top + rect.Height;
            right  = rect.Left + rect.Width;

            // Draw the four sides...
            drawLine(color, width, new Point(left, top), new Point(right, top));
            drawLine(color, width, new Point(right, top), new Point(right, bottom));
            drawLine(color, width, new Point(right, bottom), new Point(left, bottom));
            drawLine(color, width, new Point(left, bottom), new Point(left, top));
        }

        private void drawBlock(Color color, Rectangle rect)
        {
            // Parts of rect outside the bitmap are clipped, which the band loops rely on when
            // their last band runs past the edge.
            SolidBrush brush = new SolidBrush(color);

            pad.FillRectangle(brush, rect);
        }

        private void drawCircle(Color color, int width, Rectangle rect)
        {
            // DrawEllipse inscribes the shape in rect, so only a square rect gives a circle.
            Pen pen = new Pen(color, width);
            pad.DrawEllipse(pen, rect);
        }

        private void drawHorizTick(Color color, Point start,
                                               int width, int length)
        {
            // The tick runs length pixels to the right of start.
            Point end = new Point(start.X + length, start.Y);
            drawLine(color, width, start, end);
        }

        private void drawVertTick(Color color, Point start,
                                              int width, int length)
        {
            // The tick runs length pixels down from start.
            Point end = new Point(start.X, start.Y + length);
            drawLine(color, width, start, end);
        }

        private void drawString(Color color, Point start, int size, string s)
        {
            SolidBrush  brush = new SolidBrush(color);
            // size is the Arial em size in points; a new font and brush are made for each string.
            Font        font  = new Font("Arial", size);
            pad.DrawString(s, font, brush, start.X, start.Y);
        }

        private void drawGrid()
        {
            // The loops use <=, so a line is also drawn at the far edge coordinate when the size
            // is a multiple of the step: 128 on 1024 by 768 gives y = 0 to 768 (7 lines) and x = 0
            // to 1024 (9 lines).
            int vStep = gridHSpacing;
            int y;

            int hStep = gridVSpacing;
            int x;

            // Draw horizontal lines...
            for (y = 0; y <= vSize; y += vStep)
            {
                Point start = new Point(0, y);
                Point end   = new Point(hSize, y);
                drawLine(gridColor, gridLineWidth, start, end);
            }
            // Draw vertical lines...
            for (x = 0; x <= hSize; x += hStep)
            {
                Point start = new Point(x, 0);
                Point end   = new Point(x, vSize);
                drawLine(gridColor, gridLineWidth, start, end);
            }
        }
                
        private void drawX()
        {
            Point start;
            Point end;
            
            // Upper left to Lower Right. 
            start = new Point(0, 0);
            // The two diagonals join opposite corners, crossing at the image center.
            end = new Point(hSize, vSize);
            drawLine(gridColor, gridLineWidth, start, end);

            // Lower left to Upper Right.
            start = new Point(0, vSize);
            end = new Point(hSize, 0);
            drawLine(gridColor, gridLineWidth, start, end);
        }

        private void drawCenterCircle()
        {
            // The shape is inscribed in the image less one pixel, so it touches all four sides; a
            // non-square image gets an ellipse.
            drawCircle(gridColor, gridLineWidth, new Rectangle(1, 1, hSize - 1, vSize - 1));
        }

        private void drawCircles()
        {
            int y = 0;
            int x = 0;

            // Make sure the user didn't forget to give us settings.
            if (circleHSpacing == 0 || circleVSpacing == 0)
            {
                // A zero spacing would never advance the loops below, so nothing is drawn.
                return;
            }

            // Each circle's bounding box has its top-left corner on a spacing point, so circles
            // are not centered on the grid points, and those near the right or bottom edge are
            // clipped.
            for (y = 0; y < vSize; y += circleVSpacing)
            {
                for (x = 0; x < hSize; x += circleHSpacing)
                {
                    drawCircle(gridColor, gridLineWidth, new Rectangle(x, y, circleSize, circleSize));
                }
            }
        }

        private void drawHColorBars()
        {
            int y;
            int i = 0;

            // Bands of colorBarsVSpacing rows cycle through the seven colors; with 768 rows and
            // spacing 110 (768 / 7 rounded up) there are seven bands, and the last, at y = 660, is
            // clipped to 108 rows.
            ArrayList bars = getColorBarArray();

            for (y = 0; y < vSize; y += colorBarsVSpacing)
            {
                Color color = (Color)bars[i];

                drawBlock(color, new Rectangle(0, y, hSize, colorBarsVSpacing));
                
                // Next color...
                i++;
                if (i >= bars.Count)
                {
                    i = 0;
                }
            }
        }

        private void drawVColorBars()
        {
            int x;
            int i = 0;

            ArrayList bars = getColorBarArray();

            // Top section.
            int barY1 = (int) (vSize * 0.666f);
            // Middle section.
            int barY2 = (int) (vSize * 0.0833333f);

            // Bars are colorBarsHSpacing wide and the index wraps after seven, so a narrower
            // spacing repeats the palette across the width.
            for (x = 0; x < hSize; x += colorBarsHSpacing)
            {
                // First section of color bars.
                Color color = (Color)bars[i];

                drawBlock(color, new Rectangle(x, 0, colorBarsHSpacing, barY1));
           
                // Second section of color bars.
                Color c2;
                // The middle strip under each bar is blue under white, magenta under cyan, cyan
                // under magenta, white under blue and black under the other three.
                if (i == 0)
                {
                    c2 = (Color)bars[6];
                }
                else if (i == 1)
                {
                    c2 = Color.FromArgb(0, 0, 0);
                }
                else if (i == 2)
                {
                    c2 = (Color)bars[4];
                }
                else if (i == 3)
                {
                    c2 = Color.FromArgb(0, 0, 0);
                }
                else if (i == 4)
                {
                    c2 = (Color)bars[2];
                }
                else if (i == 5)
                {
                    c2 = Color.FromArgb(0, 0, 0);
                }
                else if (i == 6)
                {
                    c2 = (Color)bars[0];
                }
                else
                {
                    c2 = Color.FromArgb(0, 0, 0);
                }

                drawBlock(c2, new Rectangle(x, barY1, colorBarsHSpacing, barY2));

                // Next color...
                i++;
                if (i >= bars.Count)
                {
                    i = 0;
                }
            }

            // So far we have drawn the bars... now decide if we even want a Pluge...
            // ok, if pluge is asked, draw it in the bottom section...
            if (plugeMode != TestPatternPluge.Off)
            {
                // Off, or any other value, leaves the bottom section black from the initial clear.
                if (plugeMode == TestPatternPluge.VistaPluge)
                {
                    drawCalrevelPluge();
                }
                else if (plugeMode == TestPatternPluge.GrayScale)
                {
                    drawGrayScalePluge();
                }
            }
        }

        private void drawCalrevelPluge()
        {
            int x;
            int i = 0;

            ArrayList bars = getColorBarArray();

            // Top section.
            int barY1 = (int)(vSize * 0.666f);
            // Middle section.
            int barY2 = (int)(vSize * 0.0833333f);
            // Bottom section...
            int barY3 = vSize - barY1 - barY2;

            for (x = 0; x < hSize; x += colorBarsHSpacing)
            {
                // The 1/3 dich bits...
                int hDiv3 = colorBarsHSpacing / 3;

                // Bottom section per bar position: white, three near-black steps 0/8/16, white,
                // gray 128, black, three near-white steps 255/247/239, black.
                if (i == 0)
                {
                    Color c = (Color)bars[0];
                    drawBlock(c, new Rectangle(x, barY1 + barY2, colorBarsHSpacing, barY3));
                }
                else if (i == 1)
                {
                    Color c = Color.FromArgb(0, 0, 0);
                    drawBlock(c, new Rectangle(x, barY1 + barY2, hDiv3, barY3));
                    c = Color.FromArgb(8, 8, 8);
                    drawBlock(c, new Rectangle(x + hDiv3, barY1 + barY2, hDiv3, barY3));
                    c = Color.FromArgb(16, 16, 16);
                    drawBlock(c, new Rectangle(x + hDiv3 + hDiv3, barY1 + barY2, hDiv3, barY3));
                }
                else if (i == 2)
                {
                    Color c = (Color)bars[0];
                    drawBlock(c, new Rectangle(x, barY1 + barY2, colorBarsHSpacing, barY3));
                }
                else if (i == 3)
                {
                    Color c = Color.FromArgb(128, 128, 128);
                    drawBlock(c, new Rectangle(x, barY1 + barY2, colorBarsHSpacing, barY3));
                }
                else if (i == 4)
                {
                    Color c = Color.FromArgb(0, 0, 0);
                    drawBlock(c, new Rectangle(x, barY1 + barY2, colorBarsHSpacing, barY3));
                }
                else if (i == 5)
                {
                    Color c = Color.FromArgb   (255, 255, 255);
                    drawBlock(c, new Rectangle(x, barY1 + barY2, hDiv3, barY3));
                    c = Color.FromArgb(247, 247, 247);
                    drawBlock(c, new Rectangle(x + hDiv3, barY1 + barY2, hDiv3, barY3));
                    c = Color.FromArgb(239, 239, 239);
                    drawBlock(c, new Rectangle(x + hDiv3 + hDiv3, barY1 + barY2, hDiv3, barY3));
                }
                else if (i == 6)
                {
                    Color c = Color.FromArgb(0, 0, 0);
                    drawBlock(c, new Rectangle(x, barY1 + barY2, colorBarsHSpacing, barY3));
                }

                // Next color...
                i++;
                if (i >= bars.Count)
                {
                    i = 0;
                }
            }
        }

        private void drawGrayScalePluge()
        {
            int x;

            // Top section.
            int barY1 = (int)(vSize * 0.666f);
            // Middle section.
            int barY2 = (int)(vSize * 0.0833333f);
            // Bottom section...
            int barY3 = vSize - barY1 - barY2;

            int i = 0;
            // x moves one gray step per pass: the loop's x += 1 plus the x += hDelta - 1 below.
            for (x = 0; x < hSize; x += 1)
            {
                // Figure out the value of "gray" material...
                byte b = (byte)((i / (float)grayScaleSteps) * 255);
                if (isGrayScaleReversed)
                {
                    b = (byte)(255 - b);
                }

                // The gray goes in the upper half...
                Color c = Color.FromArgb(b, b, b);

                // Width of one gray step.
                int hSpace = colorBarsHSpacing*7;
                // hSpace is the width of seven bars and hDelta one step: with 147 and 32 steps
                // that is 1029 / 32 = 32 pixels, so 32 steps fill x = 0 to 1023.
                int hDelta = hSpace / grayScaleSteps;

                // Avoid Divide by Zero...
                if (hDelta == 0)
                {
                    // When there are more steps than pixels across seven bars, hDelta is 0 and
                    // this returns on the first pass before anything is drawn, leaving the section
                    // black.
                    return;
                }
                // The gray step fills the upper half of the bottom section.
                drawBlock(c, new Rectangle(x, barY1 + barY2, hDelta, barY3/2));
                      
                // Then, draw the inverse on the lower half...
                byte r = (byte)(255 - b);
                c = Color.FromArgb(r, r, r);
                // The inverse fills the lower half; both halves are barY3 / 2 rows, so an odd
                // barY3 leaves its last row black.
                drawBlock(c, new Rectangle(x, barY1 + barY2 + barY3 / 2, hDelta, barY3 / 2));

                x += hDelta - 1;

                i++;
                // i runs from 0 to grayScaleSteps inclusive, so the levels reach a full 255 before
                // wrapping back to black.
                if (i > grayScaleSteps)
                {
                    i = 0;
                }
            }
        }

        private void drawHGrayScale()
        {
            int i = 0;
            int y;

            // Bands run top to bottom from black unless reversed. With 768 rows and 16 steps,
            // setMode makes the bands 48 rows tall, so the 16 bands end at level 15 / 16 * 255 =
            // 239; a sweep with steps = VSize and spacing 1 gives one level per row.
            for (y = 0; y<vSize; y += grayScaleVSpacing)
            {
                // The cast truncates the float: i = 8 of 16 gives 127.5, stored as 127.
                byte b = (byte) ((i / (float) grayScaleSteps) * 255);

                if (isGrayScaleReversed)
                {
                    b = (byte)(255 - b);
                }

               Color c = Color.FromArgb(b, b, b);
               drawBlock(c, new Rectangle(0, y, hSize, grayScaleVSpacing));

               i++;
               if (i > grayScaleSteps)
               {
                   i = 0;
               }
            }
        }

        private void drawVGrayScale()
        {
            int i = 0;
            int x;

            // Columns of grayScaleHSpacing run left to right; the left-to-right sweep uses 1024
            // steps of 1 pixel, so column 512 gets 127.
            for (x = 0; x < hSize; x += grayScaleHSpacing)
            {
                byte b = (byte)((i / (float)grayScaleSteps) * 255);

                if (isGrayScaleReversed)
                {
                    b = (byte)(255 - b);
                }

                Color c = Color.FromArgb(b, b, b);
                drawBlock(c, new Rectangle(x, 0, grayScaleHSpacing, vSize));

                i++;
                if (i > grayScaleSteps)
                {
                    i = 0;
                }
            }
        }

        private void drawSplitGrayScale()
        {
            int i = 0;
            int x;

            // The top band fills rows 0 to vSize / 2 - 20 and its inverse starts at vSize / 2 +
            // 20, leaving 40 black rows across the middle; with 768 rows each band is 364 rows and
            // rows 364 to 403 stay black.
            for (x = 0; x < hSize; x += grayScaleHSpacing)
            {
                // Draw the top half...
                byte b = (byte)((i / (float)grayScaleSteps) * 255);

                if (isGrayScaleReversed)
                {
                    b = (byte)(255 - b);
                }

                Color c = Color.FromArgb(b, b, b);
                drawBlock(c, new Rectangle(x, 0, grayScaleHSpacing, vSize/2-20));

                // Fill in next to size...
                byte b2 = (byte)(255 - b);
                c = Color.FromArgb(b2, b2, b2);
                drawBlock(c, new Rectangle(x, vSize/2+20, grayScaleHSpacing, vSize / 2 - 20));

                i++;
                if (i > grayScaleSteps)
                {
                    i = 0;
                }
            }
        }

        private void drawVPixelOnOff()
        {
            int x;

            // Even columns are white and odd ones black, one pixel each; the black lines repaint
            // what the clear already made black.
            for (x = 0; x < hSize; x++)
            {
                if ((x % 2) == 0)
                {
                    drawLine(Color.White, 1, new Point(x, 0), new Point(x, vSize));
                }
                else
                {
                    drawLine(Color.Black, 1, new Point(x, 0), new Point(x, vSize));
                }
            }
        }

        private void drawColorGradient8Bit()
        {
            // Channel choices for the three sweeps: red follows the column, green the row and blue
            // the diagonal average.
            Color hSweepColor = Color.Red;
            Color vSweepColor = Color.Green;
            Color diagSweepColor = Color.Blue;

            // A 512 by 512 tile is built once and then repeated over the whole image by a
            // TextureBrush.
            using (var buffer = new Bitmap(512, 512, PixelFormat.Format24bppRgb))
            {
                // Lock the bits once
                var bitmapData = buffer.LockBits(
                    new Rectangle(0, 0, 512, 512),
                    ImageLockMode.WriteOnly,
                    PixelFormat.Format24bppRgb);

                // Each index maps to its own three bytes, so the parallel iterations never write
                // the same byte. The (byte) casts wrap at 256, so each ramp runs 0 to 255 twice
                // across the tile: column 300 gets 44, and the diagonal (col + row) / 2, spanning
                // 0 to 511, wraps the same way.
                unsafe
                {
                    // Get pointer to the pixel buffer
                    byte* pBase = (byte*)bitmapData.Scan0.ToPointer();

                    // For a 512x512 image with Format24bppRgb:
                    // #pixels = 512 * 512 = 262144, each pixel is 3 bytes, stored blue, green, red.
                    int totalPixels = 262144;

                    // Parallel.For across all pixels
                    Parallel.For(0, totalPixels, index =>
                    {
                        // Compute row, col
                        int row = index / 512;
                        // For 24bpp the row stride is 512 * 3 = 1536 bytes, already a multiple of
                        // four, so rows carry no padding and index * 3 addresses the pixel
                        // directly; bytes are stored blue, green, red, hence red at offset + 2.
                        int col = index % 512;

                        // The offset into the buffer for this pixel
                        int offset = index * 3;

                        // 1) Horizontal
                        if (hSweepColor == Color.Red)
                            pBase[offset + 2] = (byte)col;
                        else if (hSweepColor == Color.Green)
                            pBase[offset + 1] = (byte)col;
                        else if (hSweepColor == Color.Blue)
                            pBase[offset] = (byte)col;

                        // 2) Vertical
                        if (vSweepColor == Color.Red)
                            pBase[offset + 2] = (byte)row;
                        else if (vSweepColor == Color.Green)
                            pBase[offset + 1] = (byte)row;
                        else if (vSweepColor == Color.Blue)
                            pBase[offset] = (byte)row;

                        // 3) Diagonal
                        if (diagSweepColor == Color.Red)
                            pBase[offset + 2] = (byte)((col + row) / 2);
                        else if (diagSweepColor == Color.Green)
                            pBase[offset + 1] = (byte)((col + row) / 2);
                        else if (diagSweepColor == Color.Blue)
                            pBase[offset] = (byte)((col + row) / 2);
                    });
                }
                // Unlock before the buffer is used as a texture; the written bytes are committed
                // to the bitmap here.
                buffer.UnlockBits(bitmapData);

                // Finally use TextureBrush
                using (var tBr = new TextureBrush(buffer))
                {
                    // The brush tiles from the origin, so a 1024 by 768 image shows the tile twice
                    // across and one and a half times down.
                    pad.FillRectangle(tBr, new Rectangle(0, 0, hSize, vSize));
                }
            }
        }


        private void drawColorRange8Bit()
        {
            // Origin...
            Point origin = new Point(0, 0);

            // Ending Point...
            Point destination = new Point(hSize-1, 0);

            // First Red...
            int height = vSize / 3;
            // Round the band height up: 768 gives 256 and 770 gives 257, so three bands cover
            // every row, and the last is clipped where it runs past the edge.
            if ((vSize % 3) > 0)
            {
                height++;
            }
            // The gradient runs from black at x = 0 to the full color at x = hSize - 1 and varies
            // only along x, so the same two points serve all three bands.
            using (LinearGradientBrush brush = new LinearGradientBrush(origin,
                                                        destination, Color.Black, Color.Red))
            {
                pad.FillRectangle(brush, new Rectangle(0, 0, hSize, height));
            }

            // Then Green...
            using (LinearGradientBrush brush = new LinearGradientBrush(origin,
                                                        destination, Color.Black, Color.Green))
            {
                pad.FillRectangle(brush, new Rectangle(0, height, hSize, height));
            }

            // finally Blue...
            using (LinearGradientBrush brush = new LinearGradientBrush(origin,
                                                        destination, Color.Black, Color.Blue))
            {
                pad.FillRectangle(brush, new Rectangle(0, height*2, hSize, height));
            }
        }

        private void drawGamma()
        {
            Color c;
            int x;
            int y;
            int width;
            int i;
            int delta;
            float ilHeight;
            string s;

            if (gammaMode == GammaModes.Traditional)
            {
                // The blocks are drawn over a full vertical grill, which stays visible above and
                // below them.
                drawVPixelOnOff();
                c = Color.Black;

                x = 0;
                // Blocks start one sixth of the way down (127 rows for 768) and are a fixed 300
                // rows tall; each is hSize / 13 wide, 78 pixels for 1024.
                y = (int)(vSize * 0.1666666f);
                width = hSize / 13;
                i = 0;
                delta = 0;
                while (x < hSize)
                {
                    // Thirteen gray levels from 202 down to 80, each paired with a delta shown as
                    // delta / 10 on its block.
                    switch (i)
                    {
                        case 0: c = Color.FromArgb(202, 202, 202); delta = 30; break;
                        case 1: c = Color.FromArgb(198, 198, 198); delta = 28; break;
                        case 2: c = Color.FromArgb(196, 196, 196); delta = 26; break;
                        case 3: c = Color.FromArgb(190, 190, 190); delta = 24; break;
                        case 4: c = Color.FromArgb(186, 186, 186); delta = 22; break;
                        case 5: c = Color.FromArgb(180, 180, 180); delta = 20; break;
                        case 6: c = Color.FromArgb(174, 174, 174); delta = 18; break;
                        case 7: c = Color.FromArgb(164, 164, 164); delta = 16; break;
                        case 8: c = Color.FromArgb(156, 156, 156); delta = 14; break;
                        case 9: c = Color.FromArgb(142, 142, 142); delta = 12; break;
                        case 10: c = Color.FromArgb(128, 128, 128); delta = 10; break;
                        case 11: c = Color.FromArgb(106, 106, 106); delta = 8; break;
                        case 12: c = Color.FromArgb(80, 080, 080); delta = 6; break;
                    }
                    
                    // Draw the block...
                    drawBlock(c, new Rectangle(x, y, width, 300));

                    // in level...
                    ilHeight = (float)(delta / 10.0f);
                    // One decimal place: delta 30 is drawn as 3.0 and delta 6 as 0.6, in yellow at
                    // the block's top-left corner.
                    s = string.Format("{0:f1}", ilHeight);
                    drawString(Color.Yellow, new Point(x, y), 20, s);

                    x += width;
                    i++;  // Next level...
                    // After 13 blocks the levels wrap: 13 * 78 = 1014 on a 1024-pixel width, so a
                    // 14th block at x = 1014 repeats level 202 and is clipped to 10 columns.
                    if (i > 12)
                    {
                        i = 0;
                    }
                }
            }
            else if (gammaMode == GammaModes.OnOff50)
            {
                // Left half: white on even rows, with odd rows left black from the clear, so half
                // the rows are lit; right half: flat gray 128 beside it.
                using (var pen = new Pen(Color.White, 1.0F))
                {
                    for (var y2 = 0; y2 < vSize; y2++)
                    {
                        if ((y2 % 2) == 0)
                            pad.DrawLine(pen, 0, y2, (hSize / 2), y2);
                    }
                }

                using (var b = new SolidBrush(Color.FromArgb(128, 128, 128)))
                {
                    var w = hSize/2;
                    // w is hSize / 2 truncated, so for an odd width such as 1025 the gray fills
                    // columns 512 to 1023 and the last column stays black.
                    pad.FillRectangle(b, w, 0, w, vSize);
                }
            }
        }

        private void drawHPixelOnOff()
        {
            int y;

            // Even rows are white and odd rows black, one pixel each, across the full width.
            for (y = 0; y < vSize; y++)
            {
                if ((y % 2) == 0)
                {
                    drawLine(Color.White, 1, new Point(0, y), new Point(hSize, y));
                }
                else
                {
                    drawLine(Color.Black, 1, new Point(0, y), new Point(hSize, y));
                }
            }
        }
       
        private void drawOutline()
        {
            // The rectangle ends at hSize - 1 and vSize - 1, so drawRect puts the outline on the
            // outermost pixel row and column.
            Rectangle rect = new Rectangle(0, 0, hSize-1, vSize-1);
            this.drawRect(gridColor, 1, rect);
        }

        private void outlineBitmap(Bitmap bm)
        {
            // The lines sit on the first and last pixel row and column of bm and are always white,
            // whatever gridColor is.
            Graphics g = Graphics.FromImage(bm);
            Pen pen = new Pen(Color.White, 1);

            g.DrawLine(pen, new Point(0, 0), new Point(bm.Width - 1, 0));
            g.DrawLine(pen, new Point(bm.Width - 1, 0), new Point(bm.Width - 1, bm.Height - 1));
            g.DrawLine(pen, new Point(bm.Width - 1, bm.Height - 1), new Point(0, bm.Height - 1));
            g.DrawLine(pen, new Point(0, bm.Height - 1), new Point(0, 0));
        }
        
        private void setMode(TestPatternMode mode)
        {
            this.mode = mode;

            // Each branch rounds its spacing up so the bands cover the full size: HSize 1024 gives
            // 1024 / 7 = 146 remainder 2, so 147. Modes not listed here keep whatever spacing they
            // had.
            if (mode == TestPatternMode.VColorBars)
            {
                // All Good...
                colorBarsHSpacing = HSize / 7;
                if (HSize % 7 > 0)
                {
                    colorBarsHSpacing++;
                }
            }
            else if (mode == TestPatternMode.HColorBars)
            {
                // All Good...
                colorBarsVSpacing = VSize / 7;
                if (VSize % 7 > 0)
                {
                    colorBarsVSpacing++;
                }
            }
            else if (mode == TestPatternMode.HGrayScale)
            {
                // Divides by grayScaleSteps, so the step count must be nonzero here; 768 rows with
                // 32 steps gives 24-row bands.
                grayScaleVSpacing = VSize / grayScaleSteps;
                if (VSize % grayScaleSteps > 0)
                {
                    grayScaleVSpacing++;
                }
            }
            else if (mode == TestPatternMode.SplitGrayScale)
            {
                // Split and vertical grayscale divide the width the same way: 1024 with 16 steps
                // gives 64-pixel columns.
                grayScaleHSpacing = HSize / grayScaleSteps;
                if (HSize % grayScaleSteps > 0)
                {
                    grayScaleHSpacing++;
                }
            }
            else if (mode == TestPatternMode.VGrayScale)
            {
                grayScaleHSpacing = HSize / grayScaleSteps;
                if (HSize % grayScaleSteps > 0)
                {
                    grayScaleHSpacing++;
                }
            }
        }

        #region Stream I/O functions...

        public void SaveSettingsToFile(string fileName)
        {
            try
            {
                // Errors are traced at Error level instead of thrown, so the caller gets no sign
                // that a save failed.
                RegularXmlSerializer.Serialize(fileName, typeof(TestPatternGenerator), this);
            }
            catch(Exception exc)
            {
                TraceQueue.Trace("Exception Saving TPG Settings To File " + exc.Message, TracingLevel.Error, this);
            }
        }

        public void LoadSettingsFromFile(string fileName)
        {
            try
            {
                // Fills this instance in place rather than returning a new one; as with saving, a
                // failure is only traced, not thrown.
                RegularXmlSerializer.Deserialize(fileName, typeof(TestPatternGenerator), this, false);
            }
            catch (Exception exc)
            {
                TraceQueue.Trace("Exception Loading TPG Settings From File " + exc.Message, TracingLevel.Error, this);
            }
        }

        public void Save(string fileName)
        {
            // Renders into the bitmap field, which is then written to fileName.
            GetBitmap();
            bitmap.Save(fileName);
        }


        #endregion
        //---------------------------------------------------

        //------------------------------------------
        #region Default Sets...

        public ArrayList GetDefaults()
        {
            // Builds a new list of 22 entries on every call; the category filter below depends on
            // the categories assigned here.
            ArrayList list = new ArrayList();

            // Color Bars...
            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.ColorBarsGray, 
                                        TestPatternDefaultCategory.ColorBars,
                                        "Color Bars, GrayScale Lower"));
            
            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.ColorBarsPluge, 
                                        TestPatternDefaultCategory.ColorBars,
                                        "Color Bars, Pluge Lower"));

            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.ColorBarsHorizontal, 
                                        TestPatternDefaultCategory.ColorBars,
                                        "Color Bars, Horizontal"));

            // Color Field...
            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.SingleColor, 
                                        TestPatternDefaultCategory.ColorField,
                                        "Single Color"));
     
            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.ColorRamp8Bit, 
                                        TestPatternDefaultCategory.ColorField,
                                        "8-Bit Color Ramps"));

            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.RGBColorGradient8Bit, 
                                        TestPatternDefaultCategory.ColorField,
                                        "8-Bit RGB Checkerboard"));

            // Grid...
            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.Grid32, 
                                        TestPatternDefaultCategory.Grid,
                                        "Grid (32 x 32)"));

            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.Grid64, 
                                        TestPatternDefaultCategory.Grid,
                                        "Grid (64 x 64)"));
            
            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.Grid128, 
                                        TestPatternDefaultCategory.Grid,
                                        "Grid (128 x 128)"));

            // Gray Scale...
            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.GrayGamma, 
                                        TestPatternDefaultCategory.Gray,
                                        "Gamma (ON/OFF - 50%)"));

            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.GrayTB16, 
                                        TestPatternDefaultCategory.Gray,
                                        "Gray 16 Steps Top to Bottom"));

            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.GrayBT16, 
                                        TestPatternDefaultCategory.Gray,
                                        "Gray 16 Steps Bottom to Top"));

            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.GrayTB32, 
                                        TestPatternDefaultCategory.Gray,
                                        "Gray 32 Steps Top to Bottom"));

            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.GrayBT32, 
                                        TestPatternDefaultCategory.Gray,
                                        "Gray 32 Steps Bottom to Top"));

            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.GraySplit16, 
                                        TestPatternDefaultCategory.Gray,
                                        "Gray 16 Steps Split"));

            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.GraySplit32, 
                                        TestPatternDefaultCategory.Gray,
                                        "Gray 32 Steps Split"));

            // Grill...
            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.GrillH, 
                                        TestPatternDefaultCategory.Grill,
                                        "Grill Horizontal"));

            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.GrillV, 
                                        TestPatternDefaultCategory.Grill,
                                        "Grill Vertical"));

            // Sweeps...
            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.SweepBT, 
                                        TestPatternDefaultCategory.Sweep,
                                        "Sweep Bottom to Top"));

            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.SweepLR, 
                                        TestPatternDefaultCategory.Sweep,
                                        "Sweep Left to Right"));

            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.SweepRL, 
                                        TestPatternDefaultCategory.Sweep,
                                        "Sweep Right to Left"));

            list.Add(new TestPatternGeneratorDefault(
                                        TestPatternDefaults.SweepTB, 
                                        TestPatternDefaultCategory.Sweep,
                                        "Sweep Top to Bottom"));
                     
            return list;
        }


        public ArrayList GetDefaults(TestPatternDefaultCategory cat)
        {
            // Filters a freshly built list and keeps the order in which GetDefaults adds entries;
            // a category with no entries gives an empty list.
            ArrayList retList = GetDefaults();

            ArrayList keepers = new ArrayList();
            foreach(TestPatternGeneratorDefault item in retList)
            {
                if (item.Category == cat)
                {
                    keepers.Add(item);
                }
            }

            return keepers;
        }


        public void SetToDefault(TestPatternGeneratorDefault def)
        {
            // Each branch sets only the fields it names, so other settings such as colors, outline
            // or circles carry over; a default with no branch changes nothing.
            if (def.Default == TestPatternDefaults.ColorBarsGray)
            {  
               
               IsGridEnabled = false;
               PlugeMode = TestPatternPluge.GrayScale;
               // GrayScaleSteps is set before Mode because assigning Mode runs setMode, which
               // reads the step count.
               this.GrayScaleSteps = 32;
               this.Mode = TestPatternMode.VColorBars;
            }
            else if (def.Default == TestPatternDefaults.ColorBarsPluge)
            {  
                // The step count is left as it is, since the pluge chosen here does not read it.
                PlugeMode = TestPatternPluge.VistaPluge;
                IsGridEnabled = false;
                this.Mode = TestPatternMode.VColorBars;
            }
            else if (def.Default == TestPatternDefaults.ColorBarsHorizontal)
            {  
                PlugeMode = TestPatternPluge.Off;
                IsGridEnabled = false;
                this.Mode = TestPatternMode.HColorBars;
            }
            else if (def.Default == TestPatternDefaults.SingleColor)
            {  
                IsOutlineEnabled = false;
                IsGridEnabled = false;
                this.Mode = TestPatternMode.ColorField;
            }
            else if (def.Default == TestPatternDefaults.ColorRamp8Bit)
            {  
                IsOutlineEnabled = false;
                IsGridEnabled = false;
                this.Mode = TestPatternMode.ColorRamp8Bit;
            }
            else if (def.Default == TestPatternDefaults.RGBColorGradient8Bit)
            {  
                IsOutlineEnabled = false;
                IsGridEnabled = false;
                // The sweep fields are assigned directly, bypassing their properties, before the
                // mode is applied.
                gradientHorizontalSweepColor = SweepColor.Red;
                gradientVerticalSweepColor = SweepColor.Green;
                gradientDiagonalSweepColor = SweepColor.Blue;
                this.Mode = TestPatternMode.ColorGradient8Bit;
            }

            else if (def.Default == TestPatternDefaults.GrayBT16)
            {  
                GrayScaleSteps = 16;
                IsGrayScaleReversed = true;
                IsGridEnabled = false;
                this.Mode = TestPatternMode.HGrayScale;
            }
            else if (def.Default == TestPatternDefaults.GrayBT32)
            {  
                GrayScaleSteps = 32;
                IsGrayScaleReversed = true;
                IsGridEnabled = false;
                this.Mode = TestPatternMode.HGrayScale;
            }
            else if (def.Default == TestPatternDefaults.GraySplit16)
            {  
                GrayScaleSteps = 16;
                IsGrayScaleReversed = false;
                IsGridEnabled = false;
                this.Mode = TestPatternMode.SplitGrayScale;
            }
            else if (def.Default == TestPatternDefaults.GraySplit32)
            {  
                GrayScaleSteps = 32;
                IsGrayScaleReversed = false;
                IsGridEnabled = false;
                this.Mode = TestPatternMode.SplitGrayScale;
            }
            else if (def.Default == TestPatternDefaults.GrayGamma)
            {  
                // Only the mode changes, so grid, X and other overlays stay as they were.
                this.Mode = TestPatternMode.Gamma;
            }
            else if (def.Default == TestPatternDefaults.GrayTB16)
            {  
                GrayScaleSteps = 16;
                IsGrayScaleReversed = false;
                IsGridEnabled = false;
                this.Mode = TestPatternMode.HGrayScale;
            }
            else if (def.Default == TestPatternDefaults.GrayTB32)
            {  
                GrayScaleSteps = 32;
                IsGrayScaleReversed = false;
                IsGridEnabled = false;
                this.Mode = TestPatternMode.HGrayScale;
            }
            else if (def.Default == TestPatternDefaults.Grid128)
            {  
                // Grids use ColorField, so backgroundColor shows between the lines.
                GridHSpacing = 128;
                GridVSpacing = 128;
                IsGridEnabled = true;
                this.Mode = TestPatternMode.ColorField;
            }
            else if (def.Default == TestPatternDefaults.Grid32)
            {  
                GridHSpacing = 32;
                GridVSpacing = 32;
                IsGridEnabled = true;
                this.Mode = TestPatternMode.ColorField;
            }
            else if (def.Default == TestPatternDefaults.Grid64)
            {  
                GridHSpacing = 64;
                GridVSpacing = 64;
                IsGridEnabled = true;
                this.Mode = TestPatternMode.ColorField;
            }
            else if (def.Default == TestPatternDefaults.GrillH)
            {
                this.Mode = TestPatternMode.HPixelOnOff;
            }
            else if (def.Default == TestPatternDefaults.GrillV)
            {
                this.Mode = TestPatternMode.VPixelOnOff;
            }
            else if (def.Default == TestPatternDefaults.SweepBT)
            {
                IsGridEnabled = false;
                IsGrayScaleReversed = false;
                // Mode is set first here, so setMode computes spacing from the old step count;
                // GrayScaleVSpacing = 1 then replaces it, giving one gray level per row: with 768
                // rows, row 384 gets 127.
                Mode = TestPatternMode.HGrayScale;
                GrayScaleSteps = VSize;
                GrayScaleVSpacing = 1;
            }
            else if (def.Default == TestPatternDefaults.SweepLR)
            {  
                IsGridEnabled = false;
                IsGrayScaleReversed = false;
                Mode = TestPatternMode.VGrayScale;
                GrayScaleSteps = this.HSize;
                // One column per level across the full width, from black at the left edge.
                GrayScaleHSpacing = 1;
            }
            else if (def.Default == TestPatternDefaults.SweepRL)
            {
                IsGridEnabled = false;
                // Reversed, so the left column is 255 and the levels fall toward the right.
                IsGrayScaleReversed = true;
                Mode = TestPatternMode.VGrayScale;
                GrayScaleSteps = this.HSize;
                GrayScaleHSpacing = 1;
            }
            else if (def.Default == TestPatternDefaults.SweepTB)
            { 
                IsGridEnabled = false;
                // Reversed, so row 0 at the top is white and the rows darken downward.
                IsGrayScaleReversed = true;
                Mode = TestPatternMode.HGrayScale;
                GrayScaleSteps = VSize;
                GrayScaleVSpacing = 1;
            }
        }


        public TestPatternGenerator Copy()
        {
            // Initializers run in the order listed. ColorBarsHSpacing also rewrites the gray
            // column width using the copy's default 64 steps, but GrayScaleHSpacing is assigned
            // later and replaces it. HSize runs setMode while the copy is still in VColorBars, and
            // VSize, assigned last after Mode, runs it again for the copied mode, so spacing that
            // mode derives is recomputed from the copied sizes. The bitmap and Graphics are not
            // carried over.
            TestPatternGenerator copy = new TestPatternGenerator()
            {
                BackgroundColor = this.BackgroundColor,
                CircleHSpacing = this.CircleHSpacing,
                CircleSize = this.CircleSize,
                CircleVSpacing = this.CircleVSpacing,
                ColorBarsHSpacing = this.ColorBarsHSpacing,
                ColorBarsVSpacing = this.ColorBarsVSpacing,
                GammaMode = this.GammaMode,
                GradientDiagonalSweepColor = this.GradientDiagonalSweepColor,
                GradientHorizontalSweepColor = this.GradientHorizontalSweepColor,
                GradientVerticalSweepColor = this.GradientVerticalSweepColor,
                GrayScaleHSpacing = this.GrayScaleHSpacing,
                GrayScaleSteps = this.GrayScaleSteps,
                GrayScaleVSpacing = this.GrayScaleVSpacing,
                GridColor = this.GridColor,
                GridHSpacing = this.GridHSpacing,
                GridLineWidth = this.GridLineWidth,
                GridVSpacing = this.GridVSpacing,
                HSize = this.HSize,
                Is75PercentBars = this.Is75PercentBars,
                IsCenterCircleEnabled = this.IsCenterCircleEnabled,
                IsCircleEnabled = this.IsCircleEnabled,
                IsGrayScaleReversed = this.IsGrayScaleReversed,
                IsGridEnabled = this.IsGridEnabled,
                IsLogoVisible = this.IsLogoVisible,
                IsOutlineEnabled = this.IsOutlineEnabled,
                IsXEnabled = this.IsXEnabled,
                Mode = this.Mode,
                PlugeMode = this.PlugeMode,
                VSize = this.VSize
            };

            return copy;
        }
        #endregion
        //------------------------------------------
    }

    #endregion
}
