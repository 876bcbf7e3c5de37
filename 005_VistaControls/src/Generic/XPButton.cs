/*
 * Paints a rounded, gradient-filled push button into an offscreen bitmap and copies the finished
 * bitmap to the screen on each paint. Property setters and the mouse, focus and resize handlers
 * store state in fields and mostly call Refresh, so the change shows through OnPaint. OnPaint
 * draws the background, then either text and image or an arrow glyph, then the border. A release
 * of the mouse while the pointer is still inside toggles Pushed when PushButton is on and raises
 * Clicked. Recoloured image copies are cached: the transparency copy is dropped when Image or
 * TransparencyColor changes, the grayscale copy only when a non-null Image is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vista.Controls.Generic
{
    /// <summary>
    /// Makes Click the event a designer wires by default; the control's own Clicked event is
    /// separate and is raised from the mouse-up handler.
    /// </summary>
    [System.ComponentModel.DefaultEvent("Click")]
    public class XPButton : Control
    {
        #region Variables

        /// <summary>
        /// Offscreen bitmap the size of the client area, recreated on every resize; it stays null
        /// while width or height is 0.
        /// </summary>
        private Bitmap backBuffer = null;
        /// <summary>
        /// Grayscale copy built once by convertToGrayscale and reused for disabled painting until a
        /// new non-null Image is assigned.
        /// </summary>
        private Bitmap grayScaleCache = null;

        // so transparency doesnt need to be calculated every paint
        protected Image transparencyCache = null;

        private Image image = null;
        /// <summary>
        /// Set on a press of any mouse button and cleared on release; while set, the background is
        /// darkened and the hover and focus borders are not drawn.
        /// </summary>
        private bool mouseDown = false;
        /// <summary>
        /// Tracks whether the pointer is over the control; it selects the orange hover border and
        /// decides whether a release counts as a click.
        /// </summary>
        private bool mouseEntered = false;
        private ButtonTextMode textMode = ButtonTextMode.SingleLine;
        private ButtonType buttonType = ButtonType.Normal;
        /// <summary>
        /// Color.Empty means no key colour; any other value makes enabled drawing use
        /// withoutTransparencyColor.
        /// </summary>
        protected Color transColor = Color.Empty;
        /// <summary>
        /// Drawn size of the image; the Image setter resets it to the image's own size, so
        /// ImageSize must be set after Image to scale it.
        /// </summary>
        protected System.Drawing.Size size;

        private string subText = string.Empty;
        private System.Drawing.Font subTextFont = null;
        private ContentAlignment textAlign = ContentAlignment.MiddleCenter;
        protected RotateFlipType rotation = RotateFlipType.RotateNoneFlipNone;

        // indicates whether the button will look like a normal PushButton
        protected bool pushButton = false;
        // indicates whether the button is currently pushed
        protected bool pushed = false;
        #endregion

        #region Constructor

        /// <summary>
        /// If the client area is still empty here, no buffer is allocated and one is made later by
        /// the Resize handler or OnPaint.
        /// </summary>
        public XPButton()
        {
            BackColor = System.Drawing.Color.White;
            createBackBuffer();

            Text = "XP Button";

            // Each handler repaints, so hover, press and focus changes show at once.
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.XPButton_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.XPButton_MouseUp);
            this.MouseEnter += new EventHandler(this.XPButton_MouseEnter);
            this.MouseLeave += new EventHandler(this.XPButton_MouseLeave);
            this.Resize += new EventHandler(this.XPButton_Resize);
            this.LostFocus += new EventHandler(this.XPButton_LostFocus);
            this.GotFocus += new EventHandler(this.XPButton_GotFocus);
        }

        /// <summary>
        /// The old bitmap is disposed before a new one is allocated, so repeated resizes do not
        /// keep old buffers alive.
        /// </summary>
        protected void createBackBuffer()
        {
            if (backBuffer != null)
            {
                backBuffer.Dispose();
                backBuffer = null;
            }

            if (this.ClientRectangle.Width > 0 && this.ClientRectangle.Height > 0)
                backBuffer = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter also resets textAlign, MiddleCenter for SingleLine and TopCenter otherwise,
        /// overwriting any TextAlignment set earlier.
        /// </summary>
        public ButtonTextMode TextMode 
        {
            set 
            {
                this.textMode = value;

                if (this.textMode == ButtonTextMode.SingleLine)
                    this.textAlign = ContentAlignment.MiddleCenter;
                else
                    this.textAlign = ContentAlignment.TopCenter;

                this.Refresh();
            }
            get { return this.textMode; }
        }

        /// <summary>
        /// Repaints only when the value changes; a non-Normal value replaces text and image with
        /// the arrow drawn by drawButtonType.
        /// </summary>
        public ButtonType ButtonType 
        {
            set 
            {
                if (this.buttonType != value)
                {
                    this.buttonType = value;
                    this.Refresh();
                }
            }
            get { return this.buttonType; }
        }

        /// <summary>
        /// Assigning null keeps the old size and caches; a non-null image resets size to its own
        /// size and drops both caches so they are rebuilt from the new image.
        /// </summary>
        public System.Drawing.Image Image 
        {
            set 
            {
                this.image = value;

                if (this.image != null)
                {
                    this.size = image.Size;
                    if (this.grayScaleCache != null)
                    {
                        grayScaleCache.Dispose();
                        grayScaleCache = null;
                    }
                    if (this.transparencyCache != null)
                    {
                        transparencyCache.Dispose();
                        transparencyCache = null;
                    }
                }
                this.Refresh();
            }
            get { return this.image; }
        }

        /// <summary>
        /// Does not repaint; the new size is used on the next paint.
        /// </summary>
        public Size ImageSize 
        {
            set {
                this.size = value; }
            get { return this.size; }
        }

        /// <summary>
        /// A changed key colour discards only the transparency cache; the grayscale cache keeps
        /// whatever key was in effect when it was built.
        /// </summary>
        public Color TransparencyColor 
        {
            set 
            {
                // to reset flag
                if(this.transColor != value)
                {
                    if(this.transparencyCache != null)
                    {
                        transparencyCache.Dispose();
                        transparencyCache = null;
                    }   
        
                    this.transColor = value;
                    this.Refresh();
                }
            }
            get { return this.transColor; }
        }

        /// <summary>
        /// Drawn only when TextMode is TwoLine.
        /// </summary>
        public string SubText 
        {
            set 
            {
                this.subText = value;
                this.Refresh();
            }
            get { return this.subText; }
        }

        /// <summary>
        /// Null falls back to Font; setting it does not repaint.
        /// </summary>
        public System.Drawing.Font SubTextFont 
        {
            set { this.subTextFont = value; }
            get { return this.subTextFont; }
        }

        /// <summary>
        /// drawText positions only MiddleCenter and TopCenter; any other value leaves the text at
        /// (1,1). Setting it does not repaint.
        /// </summary>
        public System.Drawing.ContentAlignment TextAlignment 
        {
            set { this.textAlign = value; }
            get { return this.textAlign; }
        }

        /// <summary>
        /// Applied to the rendered text and sub-text bitmaps, not to the image.
        /// </summary>
        public System.Drawing.RotateFlipType Rotation 
        {
            set 
            {
                this.rotation = value;
                this.Refresh();
            }
            get { return this.rotation; }
        }

        /// <summary>
        /// Turning the mode off also clears pushed, so the button cannot stay drawn as pressed.
        /// </summary>
        public bool PushButton 
        {
            set 
            {
                this.pushButton = value;
                if (value == false)
                    this.pushed = false;

                this.Refresh();

            }
            get { return this.pushButton; }
        }
        
        /// <summary>
        /// Can be set whether or not PushButton is on; getBackColor darkens only when pushButton is
        /// also true, while drawBorder hides the hover and focus rings whenever Pushed is true.
        /// </summary>
        public bool Pushed 
        {
            set 
            {   
                this.pushed = value;
                this.Refresh();
            }
            get { return this.pushed; }
        }
        #endregion

        #region Drawing
        /// <summary>
        /// All drawing goes into backBuffer and reaches the screen in one DrawImage, so the screen
        /// gets only the finished image.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.backBuffer == null)
                createBackBuffer();

            Graphics g = Graphics.FromImage(backBuffer);
            // When not Visible the buffer is cleared to the system Control colour and nothing is
            // copied to the screen.
            if (this.Visible == true)
            {
                drawBackground(g);

                // Order matters: the image is drawn after the text and covers it where they
                // overlap, and the border comes last so it sits on top of both.
                if (this.ButtonType == ButtonType.Normal)
                {
                    drawText(g);
                    drawImage(g);
                }
                else
                    drawButtonType(g);

                drawBorder(g);

                e.Graphics.DrawImage(this.backBuffer, 0, 0);
            }
            else
                g.Clear(Color.FromKnownColor(KnownColor.Control));
            
            g.Dispose();
            base.OnPaint(e);
        }

        /// <summary>
        /// Clears to BackColor, then fills inside a 1-pixel margin. Disabled controls get a flat
        /// fill. Enabled ones get a vertical gradient from getBackColor at the top to a colour 25
        /// darker per channel at the bottom, clamped at 0: White gives (230,230,230), and
        /// (10,200,30) gives (0,175,5).
        /// </summary>
        protected void drawBackground(Graphics g)
        {
            g.Clear(this.BackColor);

            if (this.Enabled == false)
                g.FillRectangle(new SolidBrush(this.getBackColor()),
                    1, 1, this.ClientRectangle.Width - 2, this.ClientRectangle.Height - 2);
            else
            {
                Rectangle rect;
                rect = new Rectangle(1, 1, this.ClientRectangle.Width - 3,
                    this.ClientRectangle.Height - 3);
                Color from = this.getBackColor();
            
                int tR = (from.R > 25) ? from.R - 25 : 0;
                int tG = (from.G > 25) ? from.G - 25 : 0;
                int tB = (from.B > 25) ? from.B - 25 : 0;

                Color to = Color.FromArgb( tR, tG, tB);

                g.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(rect,
                    from, to, System.Drawing.Drawing2D.LinearGradientMode.Vertical), rect);
            }
            // Corner pixels are reset to the system Control colour so the corners look cut off;
            // drawBorder later adds the pixels that round them.
            if (this.backBuffer != null)
            {
                backBuffer.SetPixel(0, 0, Color.FromKnownColor( KnownColor.Control));
                backBuffer.SetPixel(this.ClientRectangle.Width - 1, 0, Color.FromKnownColor( KnownColor.Control));
                backBuffer.SetPixel(this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1, Color.FromKnownColor( KnownColor.Control));
                backBuffer.SetPixel(0, this.ClientRectangle.Height - 1, Color.FromKnownColor( KnownColor.Control));
            }
        }

        /// <summary>
        /// A disabled control uses a fixed colour. While the mouse is down, or a push button is
        /// pushed, each channel of BackColor is lowered by 20 and clamped at 0, so White becomes
        /// (235,235,235). The result is always opaque.
        /// </summary>
        protected Color getBackColor()
        {
            Color backColor;

            if (!this.Enabled)
                backColor = Color.FromArgb(238, 238, 226);
            else
            {
                if (this.mouseDown == true || (this.pushButton == true && this.pushed == true))
                {
                    // darken normal color
                    int tR = (this.BackColor.R > 20) ? this.BackColor.R - 20 : 0;
                    int tG = (this.BackColor.G > 20) ? this.BackColor.G - 20 : 0;
                    int tB = (this.BackColor.B > 20) ? this.BackColor.B - 20 : 0;

                    backColor = Color.FromArgb( tR, tG, tB);
                }
                else
                    backColor = this.BackColor;
            }
            return backColor;
        }

        /// <summary>
        /// Draws an optional inner ring, then the outer frame. Hover (orange) is checked before
        /// focus (blue), so a focused button under the pointer shows the hover ring. Neither ring
        /// is drawn while pressed, pushed or disabled.
        /// </summary>
        protected void drawBorder(Graphics g)
        {   
            Color tLeftColor;
            Color bRightColor;

            Pen p;
 
            if (this.mouseDown == false && this.mouseEntered == true && 
                this.Enabled == true && this.Pushed == false)
            {
                Color borderColor = Color.FromArgb(230, 139, 44);   // dark orange
                Color highlight = Color.FromArgb(255, 153, 51);     // orange
                Color highlight2 = Color.FromArgb(242, 201, 119);   // light

                g.DrawLine(new Pen(highlight2, 1), 1, 1, this.ClientRectangle.Width - 2, 1);
                g.DrawLine(new Pen(borderColor, 1), 1, this.ClientRectangle.Height - 2, 
                        this.ClientRectangle.Width - 2, this.ClientRectangle.Height - 2);
                g.DrawLine(new Pen(highlight, 1), 1, 1, 1, this.ClientRectangle.Height - 2);
                g.DrawLine(new Pen(highlight, 1), this.ClientRectangle.Width - 2, 1, 
                    this.ClientRectangle.Width - 2, this.ClientRectangle.Height - 2);
                g.DrawRectangle(new Pen(highlight, 1), 2, 2, 
                    this.ClientRectangle.Width - 5, this.ClientRectangle.Height - 5);
            }
            else if (this.mouseDown == false && this.mouseEntered == false && 
                this.Enabled == true && this.Pushed == false && this.Focused == true)
            {
                Color borderColor = Color.FromArgb(202, 228, 251);
                Color highlight = Color.FromArgb(118, 160, 220);
                Color highlight2 = Color.FromArgb(83, 111, 234);

                g.DrawLine(new Pen(borderColor, 1), 1, 1, this.ClientRectangle.Width - 2, 1);
                g.DrawLine(new Pen(highlight2, 1), 1, this.ClientRectangle.Height - 2, 
                    this.ClientRectangle.Width - 2, this.ClientRectangle.Height - 2);
                g.DrawLine(new Pen(highlight, 1), 1, 1, 1, this.ClientRectangle.Height - 2);
                g.DrawLine(new Pen(highlight, 1), this.ClientRectangle.Width - 2, 1, 
                    this.ClientRectangle.Width - 2, this.ClientRectangle.Height - 2);
                g.DrawRectangle(new Pen(highlight, 1), 2, 2, 
                    this.ClientRectangle.Width - 5, this.ClientRectangle.Height - 5);
            }

            // tLeftColor is used for all four frame lines and the four inner corner pixels;
            // bRightColor is used for the pixels either side of each corner, which softens the
            // rounding.
            if (this.Enabled)
            {
                tLeftColor = Color.FromArgb(3, 27, 91);
                bRightColor = Color.FromArgb(105, 138, 157);
                p = new Pen(tLeftColor, 1);
            }
            else
            {
                tLeftColor = Color.FromArgb(191, 185, 169);
                bRightColor = Color.FromArgb(219, 217, 204);
                p = new Pen(tLeftColor, 1);
            }

            // Outer rectangle width
            g.DrawLine(p,
                2, 0, this.ClientRectangle.Width - 3, 0);
            g.DrawLine(p,
                0, 2, 0, this.ClientRectangle.Height - 3);
            g.DrawLine(p,
                this.ClientRectangle.Width - 1, 2,
                this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 2);
            g.DrawLine(p,
                2, this.ClientRectangle.Height - 1,
                this.ClientRectangle.Width - 2, this.ClientRectangle.Height - 1);

            // These pixels are written straight into backBuffer, which only matches g because
            // OnPaint creates g from backBuffer.
            backBuffer.SetPixel(1, 1, tLeftColor);
            backBuffer.SetPixel(this.ClientRectangle.Width - 2, 1, tLeftColor);
            backBuffer.SetPixel(this.ClientRectangle.Width - 2,
                this.ClientRectangle.Height - 2, tLeftColor);
            backBuffer.SetPixel(1, this.ClientRectangle.Height - 2, tLeftColor);
            backBuffer.SetPixel(1, 0, bRightColor);
            backBuffer.SetPixel(0, 1, bRightColor);
            backBuffer.SetPixel(this.ClientRectangle.Width - 2, 0, bRightColor);
            backBuffer.SetPixel(this.ClientRectangle.Width - 1, 1, bRightColor);
            backBuffer.SetPixel(this.ClientRectangle.Width - 1,
                this.ClientRectangle.Height - 2, bRightColor);
            backBuffer.SetPixel(this.ClientRectangle.Width - 2,
                this.ClientRectangle.Height - 1, bRightColor);
            backBuffer.SetPixel(1, this.ClientRectangle.Height - 1, bRightColor);
            backBuffer.SetPixel(0, this.ClientRectangle.Height - 2, bRightColor);
        }       

        /// <summary>
        /// Centres the image at ImageSize inside the client area using integer division: a 75x23
        /// client with a 16x16 size gives X=29, Y=3. Enabled with no key colour draws the image as
        /// is, enabled with a key draws the cached keyed copy, and disabled draws the grayscale
        /// copy.
        /// </summary>
        protected void drawImage(Graphics g)
        {
            // values used for text and image in all cases, also see below (drawText)
            Point origin = new Point(1, 1);
            Rectangle imageBounds = new Rectangle(0, 0, 1, 1);

           
            if (this.image != null)
            {
                imageBounds.X = (this.ClientRectangle.Width - this.ImageSize.Width) / 2;
                imageBounds.Y = (this.ClientRectangle.Height - this.ImageSize.Height) / 2;
                imageBounds.Width = this.ImageSize.Width;
                imageBounds.Height = this.ImageSize.Height;

                if (this.Enabled && this.transColor == Color.Empty)
                    g.DrawImage(image, imageBounds);
                else if (this.Enabled)
                    g.DrawImage(this.withoutTransparencyColor(), imageBounds);
                else
                    g.DrawImage(this.convertToGrayscale(image), imageBounds);
            }
        }

        /// <summary>
        /// Returns the cache when present, null when there is no image, and otherwise builds a
        /// 32-bit ARGB copy pixel by pixel. Pixels whose red, green and blue equal the key become
        /// fully transparent; alpha is not compared. The cast requires Image to be a Bitmap, and
        /// the per-pixel GetPixel/SetPixel loop is why the result is cached.
        /// </summary>
        public Image withoutTransparencyColor()
        {
            if (this.transparencyCache != null)
                return this.transparencyCache;
            else if (this.image == null)
                return null;
            else
            {
                this.transparencyCache = new Bitmap(this.image.Width, this.image.Height,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                Color transparent = Color.FromArgb(0, 0, 0, 0);
                Bitmap image = (Bitmap) this.image;
            
                for (int x = 0; x < image.Width; x++)
                {
                    for (int y = 0; y < image.Height; y++)
                    {
                        Color currColor = image.GetPixel(x, y);
                        if (currColor.R == this.transColor.R && 
                            currColor.G == this.transColor.G &&
                            currColor.B == this.transColor.B)
                            ((Bitmap)this.transparencyCache).SetPixel(x, y, transparent);
                        else
                            ((Bitmap)this.transparencyCache).SetPixel(x, y, currColor);
                    }
                }
                return this.transparencyCache;
            }
        }

        /// <summary>
        /// Centres a 5x2 box and fills and outlines a black triangle in it. For a 17x15 client,
        /// left = floor(8.5-2.5) = 6 and top = floor(7.5-1) = 6, so an up arrow has points (8.5,6),
        /// (6,8) and (11,8). Any value other than UpArrow or DownArrow draws nothing.
        /// </summary>
        private void drawButtonType(Graphics g)
        {
            float left = (int) System.Math.Floor((double)(this.ClientRectangle.Width / 2.0f - 2.5f));
            float top = (int) System.Math.Floor((double)(this.ClientRectangle.Height / 2.0f - 1f));

            RectangleF r = new RectangleF(left, top, 5, 2);

            PointF[] points = new PointF[3];
            if (this.buttonType == ButtonType.UpArrow)
            {
                points[0] = new PointF(left + 2.5f, r.Top);
                points[1] = new PointF(r.Left, r.Bottom);
                points[2] = new PointF(r.Right, r.Bottom);        
            }
            else if (this.buttonType == ButtonType.DownArrow)
            {
                points[0] = new PointF(r.X + 2.5f, r.Bottom);;
                points[1] = new PointF(r.Left, r.Top);
                points[2] = new PointF(r.Right, r.Top);          
            }
            else
                return;

            g.FillPolygon(System.Drawing.Brushes.Black, points, System.Drawing.Drawing2D.FillMode.Alternate);
            g.DrawPolygon(System.Drawing.Pens.Black, points);
        }

        /// <summary>
        /// Once the cache exists it is returned and the source argument is ignored. source must be
        /// a Bitmap. Pixels whose full ARGB equals a non-Empty key get alpha 0 and are copied as
        /// they are. Every other pixel with non-zero alpha is weighted 0.3/0.59/0.11: (200,100,50)
        /// gives 60+59+5.5 = 124.5, stored as opaque (124,124,124), so partial alpha is lost.
        /// </summary>
        public Image convertToGrayscale(Image source)
        {
            if (grayScaleCache != null)
                return grayScaleCache;
            else
            {
                // Create a Blank Bitmap
                Bitmap result = new Bitmap(source.Width, source.Height);

                int nHeight = result.Height;
                int nWidth = result.Width;

                for (int y = 0; y < nHeight; y++)
                {
                    for (int x = 0; x < nWidth; x++)
                    {
                        int nBlue;

                        Color color = ((Bitmap)source).GetPixel(x, y);

                        if (color.ToArgb() == this.transColor.ToArgb() && this.transColor != Color.Empty)
                            color = Color.FromArgb(0, color.R, color.G, color.B);

                        if (color.A != 0)
                        {
                            nBlue = (int)(color.R * .3 + color.G * .59 + color.B * .11);
                            result.SetPixel(x, y, Color.FromArgb(nBlue, nBlue, nBlue));
                        }
                        else
                            result.SetPixel(x, y, color);
                    }
                }

                this.grayScaleCache = result;
                return result;
            }
        }

        /// <summary>
        /// Renders Text into a temporary bitmap 1 pixel larger than MeasureString reports, rotates
        /// it, then places it. With MiddleCenter, a 23-pixel-high buffer and a 14-pixel-high text
        /// bitmap give Y=(23-14)/2=4; TopCenter fixes Y at 5. In TwoLine mode it writes TopCenter
        /// into TextAlignment, and that change persists.
        /// </summary>
        public virtual void drawText(Graphics g)
        {

            if (this.Text != null || this.Text != String.Empty)
            {

                Point origin = new Point(1, 1);
                // textSize uses only approximated values, also see above (drawImage)
                SizeF textSize = g.MeasureString(this.Text, this.Font);
                Bitmap textImage = new Bitmap((int) textSize.Width + 1, (int) textSize.Height + 1);
                Graphics c = Graphics.FromImage(textImage);
                // The bitmap starts fully transparent, so only the glyphs cover the gradient.
                c.Clear(Color.FromArgb(0, 255, 255, 255));
                c.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), 0, 0);

                // Rotation happens before positioning, so centring uses the rotated size: a
                // quarter turn swaps width and height.
                textImage.RotateFlip(this.rotation);

                // this mode overrides anything else selected
                if (this.TextMode == ButtonTextMode.TwoLine)
                    this.TextAlignment = ContentAlignment.TopCenter;

                switch (this.TextAlignment)
                {
                    case ContentAlignment.MiddleCenter:
                        origin.X = (this.backBuffer.Width - textImage.Width) / 2;
                        origin.Y = (this.backBuffer.Height - textImage.Height) / 2;
                        break;
                    case ContentAlignment.TopCenter:
                        origin.X = (this.backBuffer.Width - textImage.Width) / 2;
                        origin.Y = 5;
                        break;
                }

                c.Flush();
                c.Dispose();

                g.DrawImage(textImage, origin);
                textImage.Dispose();
            }

            // when text mode 2 is selected, we draw subText below the text
            if (this.TextMode == ButtonTextMode.TwoLine)
            {
                // The sub-text bitmap is cleared to getBackColor, which is opaque, so it covers
                // the gradient in a flat box. Its top edge sits at half the buffer height, for
                // example y=20 for a 40-pixel-high button.
                if (this.SubText != null && this.SubText != String.Empty)
                {
                    Font f = this.subTextFont;
                    if (f == null)
                        f = this.Font;

                    Point origin = new Point(1, 1);
                    // textSize uses only approximated values, also see above (drawImage)
                    SizeF textSize = g.MeasureString(this.SubText, f);
                    Bitmap textImage = new Bitmap((int) textSize.Width + 1, (int) textSize.Height + 1);
                    Graphics c = Graphics.FromImage(textImage);
                    c.Clear(getBackColor());
                    c.DrawString(this.SubText, f, new SolidBrush(this.ForeColor), 0, 0);

                    textImage.RotateFlip(this.rotation);

                    origin.X = (this.backBuffer.Width - textImage.Width) / 2;
                    origin.Y = this.backBuffer.Height / 2;
   
                    c.Flush();
                    c.Dispose();

                    g.DrawImage(textImage, origin);
                    textImage.Dispose();
                }
            }
        }


        #endregion
        
        #region Events
        /// <summary>
        /// Raised only from the mouse-up handler; the base Control raises its own Click separately.
        /// </summary>
        public event EventHandler Clicked;

        private void XPButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.mouseDown = true;
            this.Refresh();
        }

        /// <summary>
        /// A release counts as a click only if the press started on the control and the pointer is
        /// still inside. Pushed is toggled before Clicked is raised, so handlers see the new state.
        /// mouseDown is cleared in every case.
        /// </summary>
        private void XPButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.mouseDown == true && this.mouseEntered == true)
            {
                if (this.PushButton == true)
                    this.Pushed = !this.Pushed;
                if(this.Clicked != null)
                    this.Clicked(this, new EventArgs());
                
                this.Focus();
            }
            this.mouseDown = false;
            this.Refresh();
        }

        private void XPButton_MouseEnter(object sender, EventArgs e)
        {
            this.mouseEntered = true;
            this.Refresh();
        }

        private void XPButton_MouseLeave(object sender, EventArgs e)
        {
            this.mouseEntered = false;
            this.Refresh();
        }

        /// <summary>
        /// The buffer must be recreated before repainting, because the drawing code writes pixels
        /// up to Width-1 and Height-1 of the current client area.
        /// </summary>
        private void XPButton_Resize(object sender, EventArgs e)
        {
            this.createBackBuffer();
            this.Refresh();
        }

        /// <summary>
        /// Repainting on focus changes shows or hides the blue focus ring.
        /// </summary>
        private void XPButton_LostFocus(object sender, EventArgs e)
        {
            this.Refresh();
        }

        private void XPButton_GotFocus(object sender, EventArgs e)
        {
            this.Refresh();
        }
        #endregion
    }
}
