/*
 * Implements a spring-loaded scroll control that reports signed step deltas through OnScrollStep
 * instead of holding a value of its own. A mouse press picks a zone by hit-testing rectangles: end
 * buttons give ±SmallStep, the area between a button and the thumb gives ±LargeStep, and the thumb
 * starts a drag. During a drag, DoSliderMovement maps the thumb's distance from center to 0, small
 * or large. The chosen delta goes into stepSize, and actionTimer raises it again while the mouse
 * stays captured, until StopCapturing resets the state. Draw renders into an offscreen bitmap and
 * also recomputes the rectangles that MouseDown tests, so hit-testing relies on an earlier paint.
 * A wheel notch sends ±SmallStep.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vista.Controls.Generic
{
    /// <summary>
    /// Carries one step notification from ScrollButton to OnScrollStep subscribers.
    /// </summary>
    public class ScrollButtonEventArgs : EventArgs
    {
        /// <summary>
        /// Signed change to apply. Negative means toward the left or top button, positive toward
        /// the right or bottom, and the size is SmallStep or LargeStep from the press zone or drag
        /// distance.
        /// </summary>
        public int Delta;

        public ScrollButtonEventArgs(int delta)
        {
            Delta = delta;
        }
    }

    public class ScrollButton : UserControl
    {
        public delegate void ScrollStepHandler(object sender, ScrollButtonEventArgs be);
        /// <summary>
        /// Raised once on each end-button or mid-area press, once per wheel event, and on each
        /// timer tick while the mouse stays captured with a nonzero stepSize.
        /// </summary>
        public event ScrollStepHandler OnScrollStep = null;

        private Container components = null;
        protected Graphics surface = null;
        protected Bitmap bitmap = null;

        // constants
        private const double stepPointLarge = 0.5;
        /// <summary>
        /// DoSliderMovement compares the drag fraction pct against these. For |pct| below 0.1 the
        /// step is 0, below 0.5 it is SmallStep, and otherwise it is LargeStep.
        /// </summary>
        private const double stepPointSmall = 0.1;

        /// <summary>
        /// Current press mode. It is set in MouseDown and reset to Nothing by StopCapturing. Draw
        /// moves the thumb only in DraggingSlider, and DrawEndButtons highlights a button only in
        /// the matching Stepping state.
        /// </summary>
        protected enum enumWhat { Nothing, SteppingPositive, SteppingNegative, LargeStepPositive, LargeStepNegative, DraggingSlider };
        protected enumWhat doingWhat = enumWhat.Nothing;

        // Properties related to timing.  Used to start stepping after first mouse-down,
        // and to continue stepping at a separate interval.
        protected Timer actionTimer;

        // These are exposed as properties
        protected int repeatInitialWait = 250;
        protected int repeatInterval = 200;
        /// <summary>
        /// Draw and DrawEndButtons divide the client width or height by this, so it must be
        /// nonzero. Larger values give a narrower thumb and smaller end buttons.
        /// </summary>
        protected int divisor = 15;

        protected ScrollButtonOrientation scrollButtonOrientation = ScrollButtonOrientation.Horizontal;

        /// <summary>
        /// Delta that each timer tick re-sends. MouseDown sets it, and DoSliderMovement updates it
        /// during a drag. Zero makes ticks do nothing.
        /// </summary>
        protected int stepSize;
        protected int smallStep = 1;
        protected int largeStep = 5;
        
        // Rectangles that are referenced a lot - these help
        // with drawing and with mouse-click checking
        protected Rectangle sliderThumbRect = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// Draw and DrawEndButtons compute these rectangles in client coordinates, and MouseDown
        /// and DoSliderMovement read them. They stay empty until the first Draw, so a press before
        /// any paint falls through to the mid-area branch.
        /// </summary>
        protected Rectangle buttonRectPositive = new Rectangle(0, 0, 0, 0);
        protected Rectangle buttonRectNegative = new Rectangle(0, 0, 0, 0);

        // volatile stuff, to support changing colors
        protected bool drawBold = false;

        protected Color indicatorColor = Color.FromArgb(31, 115, 153);

        // Center of the control, used to detect direction of scroll
        private int centerX;
        /// <summary>
        /// These are half the client size. SizeChanged recomputes them, and DoSliderMovement treats
        /// them as the zero point of a drag.
        /// </summary>
        private int centerY;

        /// <summary>
        /// Last cursor position during a drag. Draw centers the thumb on it.
        /// </summary>
        protected Point mousePoint = new Point(0, 0);
        protected bool flyOver = false;
        protected string toolTipText = "";
        /// <summary>
        /// Created on the first hover with non-empty ToolTipText and reused after that. Dispose
        /// releases it.
        /// </summary>
        private ToolTip toolTip = null;

        public ScrollButton()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // InitializeComponent sets Size before it hooks SizeChanged, so the handler does not
            // run for that initial 50x15. The bitmap, surface and center values are therefore
            // built here, giving a center of (25, 7).
            actionTimer = new Timer();
            actionTimer.Tick += new EventHandler(OnTimerRepeating);
            this.MouseWheel += new MouseEventHandler(OnMouseWheel);
            bitmap = new Bitmap(this.Width, this.Height);
            surface = Graphics.FromImage(bitmap);
            centerX = this.Width / 2;
            centerY = this.Height / 2;
        }

        [Browsable(true), Description("Gets or sets the color of the internal indicator")]
        public Color IndicatorColor
        {
            get { return indicatorColor; }
            // Repaints at once so the new color shows.
            set { indicatorColor = value; DoRefresh(); }
        }

        [Browsable(true), Description("Gets or sets the number of division in the control for sizing the end buttons.  Bigger numbers mean smaller end buttons.")]
        public int Divisor
        {
            get { return divisor; }
            // Changing this does not redraw. The new value applies at the next Draw.
            set { divisor = value; }
        }

        [Browsable(true), Description("Gets or sets the orientation of the control vertically or horizontally")]
        public ScrollButtonOrientation Orientation
        {
            get { return scrollButtonOrientation; }
            set { scrollButtonOrientation = value; DoRefresh(); }
        }

        [Browsable(true), Description("Gets or sets the interval at which to change the value when holding a key or scrolling (in milliseconds)")]
        public int RepeatInterval
        {
            get { return repeatInterval; }
            // This is read when the timer restarts after a tick, so a change takes effect from the
            // next repeat.
            set { repeatInterval = value; }
        }

        [Browsable(true), Description("Gets or sets the time to wait until a key being pressed down is considered repeating (in milliseconds)")]
        public int RepeatInitialWait
        {
            get { return repeatInitialWait; }
            set { repeatInitialWait = value; }
        }

        [Browsable(true), Description("Gets or sets the step size (delta value) passed back when the end buttons are pressed.")]
        public int SmallStep
        {
            get { return smallStep; }
            // This is copied into stepSize at press time or on each drag move. A change during a
            // held end-button press does not alter the delta being repeated.
            set { smallStep = value; }
        }

        [Browsable(true), Description("Gets or sets the page size (delta value) passed back when paging (mid control mouse press).")]
        public int LargeStep
        {
            get { return largeStep; }
            set { largeStep = value; }
        }

        [Browsable(true), Description("Gets or sets the ToolTip that will hover over the control if the cursor stays parked there")]
        public string ToolTipText
        {
            get { return toolTipText; }
            set { toolTipText = value; }
        }

        /// <summary>
        /// Releases the lazily created tooltip and the offscreen bitmap together with its Graphics,
        /// then lets UserControl dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                if (toolTip != null)
                    toolTip.Dispose();

                if (bitmap != null)
                {
                    bitmap.Dispose();
                    // surface was created from bitmap in the same step, so the two are released as
                    // a pair.
                    surface.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = Color.Black;
            this.ForeColor = Color.FromArgb(224, 224, 224);
            this.Name = "ScrollButton";
            this.Size = new System.Drawing.Size(50, 15);
            this.SizeChanged += new System.EventHandler(ScrollButton_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(ScrollButton_Paint);
            this.KeyDown += new KeyEventHandler(ScrollButton_KeyDown);
            this.KeyUp += new KeyEventHandler(ScrollButton_KeyUp);
            this.Leave += new System.EventHandler(ScrollButton_Leave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(ScrollButton_MouseDown);
            this.MouseEnter += new System.EventHandler(ScrollButton_MouseEnter);
            this.MouseLeave += new System.EventHandler(ScrollButton_MouseLeave);
            this.MouseHover += new System.EventHandler(ScrollButton_MouseHover);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(ScrollButton_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(ScrollButton_MouseUp);
            this.ResumeLayout(false);
        }

        private void OnMouseWheel(object sender, MouseEventArgs e)
        {
            // Any positive Delta counts as one step forward and any other value as one step back.
            // Each event sends a single SmallStep, whatever the Delta magnitude.
            int n = e.Delta > 0 ? 1 : -1;

            if (OnScrollStep != null)
                OnScrollStep(this, new ScrollButtonEventArgs(n * smallStep));
        }

        /// <summary>
        /// Re-sends stepSize while a press is active and the mouse is still captured. A zero
        /// stepSize, as when a drag is inside the dead zone, skips the tick but leaves the timer
        /// running, so the event fires once the drag moves far enough. The timer is stopped while
        /// handlers run, so the next tick is timed from when they return. It then switches from
        /// RepeatInitialWait to RepeatInterval. Once capture is lost, the next tick stops the
        /// timer.
        /// </summary>
        protected void OnTimerRepeating(object o, EventArgs e)
        {
            if( doingWhat != enumWhat.Nothing )
            {
                // Normally, only act if the button is still down
                if (this.Capture && OnScrollStep != null)
                {
                    // Special case: Don't bother repeating for a zero step.
                    if (stepSize == 0)
                        return;

                    // Temporarily disable the actionTimer
                    actionTimer.Stop();                   

                    // Call the step event handler
                    OnScrollStep(this, new ScrollButtonEventArgs(stepSize));

                    // Restart the action timer, if the mouse button isn't up
                    actionTimer.Interval = repeatInterval;
                    // A handler may cause capture to be released, so capture is checked again
                    // before the timer restarts.
                    if (this.Capture)
                        actionTimer.Start();
                }
                else
                    actionTimer.Stop();
            }
        }

        private void ScrollButton_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void ScrollButton_KeyUp(object sender, KeyEventArgs e)
        {

        }

        private void ScrollButton_MouseDown(object sender, MouseEventArgs e)
        {
            Point                p = new Point(e.X, e.Y);

            // End buttons are tested before the thumb. A point inside both counts as a button
            // press.
            if( buttonRectNegative.Contains(p) || buttonRectPositive.Contains(p) )
            {
                // On a single step button
                if( buttonRectNegative.Contains(p))
                {
                    stepSize = -smallStep;
                    doingWhat = enumWhat.SteppingNegative;
                }
                else
                {
                    stepSize = smallStep;
                    doingWhat = enumWhat.SteppingPositive;
                }
                
                // Capturing the mouse routes MouseUp here even when it is released outside the
                // control. OnTimerRepeating also depends on Capture to keep repeating.
                this.Capture = true;

                // Call the step event handler once
                if (OnScrollStep != null)
                    OnScrollStep(this, new ScrollButtonEventArgs(stepSize));

                // Prepare for possible mouse down (repeat)
                drawBold = true;
                DoRefresh();
                // The first repeat waits RepeatInitialWait. Each later repeat uses RepeatInterval,
                // set in OnTimerRepeating.
                actionTimer.Interval = repeatInitialWait;
                actionTimer.Start();

            }
            else if( sliderThumbRect.Contains(p))
            {
                // On the slider - ready for drag
                stepSize = 0;
                // Pressing the thumb raises no event. The timer starts with stepSize 0, so ticks
                // do nothing until MouseMove calls DoSliderMovement and it picks a nonzero step.
                mousePoint = p;
                this.Capture = true;
                doingWhat = enumWhat.DraggingSlider;

                DoRefresh();    // Draw a pushed down button
                actionTimer.Interval = repeatInitialWait;
                actionTimer.Start();
            }
            else
            {
                // On the mid-control area.  Do a big step in the appropriate direction.
                int n = 0;

                // Direction is taken from the thumb's left or top edge. A point at or beyond that
                // edge counts as positive.
                if( Orientation == ScrollButtonOrientation.Horizontal )
                    n = p.X < sliderThumbRect.X ? -1 : 1;
                else
                    n = p.Y < sliderThumbRect.Y ? -1 : 1;

                this.Capture = true;
                stepSize = n * largeStep;
                // Sets the mode for the large-step press, which Draw handles like Nothing-free
                // states by leaving the thumb where it is.
                doingWhat = n < 0 ? ScrollButton.enumWhat.LargeStepNegative : ScrollButton.enumWhat.LargeStepPositive;

                DoRefresh();

                // Call the step event handler once
                if (OnScrollStep != null)
                    OnScrollStep(this, new ScrollButtonEventArgs(stepSize));

                actionTimer.Interval = repeatInitialWait;
                actionTimer.Start();
            }
        }

        /// <summary>
        /// Ends any press: releases capture, stops repeating and redraws the idle control. It acts
        /// only while capture is held, so MouseUp and Leave can both call it safely in sequence.
        /// </summary>
        protected void StopCapturing()
        {
            if( this.Capture )
            {
                this.Capture = false;
                actionTimer.Stop();
                doingWhat = enumWhat.Nothing;
                drawBold = false;
                DoRefresh();
            }
        }

        private void ScrollButton_MouseUp(object sender, MouseEventArgs e)
        {
            StopCapturing();
        }

        private void ScrollButton_Leave(object sender, EventArgs e)
        {
            StopCapturing();
        }

        private void ScrollButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Check for drag of the slider
            if (this.Capture && doingWhat == ScrollButton.enumWhat.DraggingSlider )
            {
                mousePoint = new Point(e.X, e.Y);
                DoSliderMovement(mousePoint);
            }
        }

        /// <summary>
        /// Maps the cursor to a fraction pct from -1 to 1 between the center and the inner edge of
        /// an end button, then picks stepSize from the thresholds. For example, at width 150 with
        /// Divisor 15, center is 75, the negative button ends at 18 and the positive button starts
        /// at 133. At x=40, pct = -(75-40)/(75-18) ≈ -0.61, giving -LargeStep. At x=100, pct =
        /// 25/58 ≈ 0.43, giving SmallStep. At x=70, pct ≈ -0.09, giving 0.
        /// </summary>
        private void DoSliderMovement(Point pt)
        {
            // Calculate our scroll delta based on the movement of the cursor.
            // In this calculation, if the cursor moves past the left/top margin, the
            // slider movement will stop, just as if someone let go of the mouse button.
            // As a result, I've defined the scaling so the largeStep limits are
            // a bit beyond the actual position of where that large step size is in range.
            // This allows for a dead zone so you don't have to perfectly track the
            // mouse vertically (too much) to have the value change.
            double pct = 0;

            if (Orientation == ScrollButtonOrientation.Horizontal)
            {
                if (pt.X < centerX)
                {
                    // Clamps the cursor to the negative button's right edge, so dragging further
                    // left stays at pct -1.
                    double val1 = (buttonRectNegative.Right < pt.X ? pt.X : buttonRectNegative.Right);
                    double val2 = centerX - (double)val1;
                    pct = -val2 / (centerX - (double)buttonRectNegative.Right);
                }
                else
                {
                    double val1 = (pt.X > buttonRectPositive.X ? buttonRectPositive.X : pt.X);
                    double val2 = (double)val1 - centerX;
                    // Cursor positions past the positive button's left edge are clamped above, so
                    // pct stays at most 1.
                    pct = val2 / (buttonRectPositive.X - (double)centerX);
                }
            }
            else
            {
                if (pt.Y < centerY)
                {
                    double val1 = (buttonRectNegative.Bottom < pt.Y ? pt.Y : buttonRectNegative.Bottom);
                    double val2 = centerY - (double)val1;
                    pct = -val2 / (centerY - (double)buttonRectNegative.Bottom);
                }
                else
                {
                    double val1 = (pt.Y > buttonRectPositive.Y ? buttonRectPositive.Y : pt.Y);
                    double val2 = (double)val1 - centerY;
                    pct = val2 / (buttonRectPositive.Y - (double)centerY);
                }
            }

            // pct exactly 0 takes the negative branch. It still ends at step 0, because 0 > -0.1.
            if (pct > 0)
            {
                stepSize = largeStep;
                if (pct < ScrollButton.stepPointLarge) stepSize = smallStep;
                if (pct < ScrollButton.stepPointSmall) stepSize = 0;
            }
            else
            {
                stepSize = -largeStep;
                if (pct > -ScrollButton.stepPointLarge) stepSize = -smallStep;
                if (pct > -ScrollButton.stepPointSmall) stepSize = 0;
            }

            DoRefresh();
        }


        private void ScrollButton_SizeChanged(object sender, EventArgs e)
        {
            // The old bitmap and its Graphics are released before any replacement is made.
            if (bitmap != null)
            {
                bitmap.Dispose();
                surface.Dispose();
            }

            // Wait for the control to be at final size before
            // creating bitmap.  Otherwise, get an exception.
            if (this.Height > 0 && this.Width > 0)
            {
                // A new bitmap is made only when both dimensions are positive, because a
                // zero-sized Bitmap throws.
                bitmap = new Bitmap(this.Width, this.Height);
                surface = Graphics.FromImage(bitmap);
            }

            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            // With an origin of (0,0), these are simply half the width and height, using integer
            // division.
            centerX = rect.X + (rect.Width / 2);
            centerY = rect.Y + (rect.Height / 2);
        }

        private void ScrollButton_MouseHover(object sender, EventArgs e)
        {
            // An empty ToolTipText skips the tooltip setup entirely.
            if (toolTipText.Length > 0)
            {
                // A single ToolTip is reused on each hover, using the current ToolTipText. An empty text
                // shows nothing.
                if (toolTip == null)
                    toolTip = new ToolTip();
                ToolTip tt = toolTip;
                tt.SetToolTip(this, toolTipText);
                tt.Active = true;
            }
        }

        private void ScrollButton_MouseEnter(object sender, EventArgs e)
        {
            // Redraws on enter and leave, because Draw reads flyOver when it clears the surface.
            flyOver = true;
            DoRefresh();
        }

        private void ScrollButton_MouseLeave(object sender, EventArgs e)
        {
            flyOver = false;
            DoRefresh();
        }

        private void ScrollButton_Paint(object sender, PaintEventArgs e)
        {
            // The paint event's own Graphics is not used. Draw renders to the bitmap and copies it
            // out through CreateGraphics.
            DoRefresh();
        }

        private void DoRefresh()
        {
            // Drawing is skipped while the control has no area or no bitmap.
            if (this.Height != 0 && this.Width != 0 && bitmap != null)
                Draw();
        }

        /// <summary>
        /// Recomputes both end-button rectangles from the client rectangle, then paints each as a
        /// dark box with a triangle pointing outward. For a horizontal 150-wide control with
        /// Divisor 15, the negative button is 17 wide starting at x=1, and the positive button
        /// starts at 150-10-7=133.
        /// </summary>
        private void DrawEndButtons(Rectangle crect)
        {
            // Calculate button rectangles for the control surface
            if (Orientation == ScrollButtonOrientation.Horizontal)
            {
                buttonRectNegative.X = crect.X + 1;
                buttonRectNegative.Y = crect.Y + 1;
                buttonRectNegative.Width = (crect.Width / Divisor) + 7;
                buttonRectNegative.Height = crect.Height - 2;
                buttonRectPositive.X = crect.Width - (crect.Width / Divisor) - 7;
                buttonRectPositive.Y = crect.Y + 1;
                buttonRectPositive.Width = (crect.Width / Divisor) + 6;
                buttonRectPositive.Height = crect.Height - 2;
            }
            else
            {
                buttonRectNegative.X = crect.X + 1;
                buttonRectNegative.Y = crect.Y + 1;
                buttonRectNegative.Width = (crect.Width) - 2;
                buttonRectNegative.Height = (crect.Height / Divisor) + 7;
                buttonRectPositive.X = crect.X + 1;
                // In vertical mode, the positive button sits at the bottom and is sized by
                // Height/Divisor instead of Width.
                buttonRectPositive.Y = crect.Y + crect.Height - (crect.Height / Divisor) - 7;
                buttonRectPositive.Width = (crect.Width) - 1;
                buttonRectPositive.Height = (crect.Height / Divisor) + 6;

            }

            SolidBrush backgroundBrush = new SolidBrush(Color.FromArgb(51, 51, 51));
            SolidBrush enabledBrush = new SolidBrush(Color.FromArgb(165, 165, 165));
            SolidBrush flashBrush = new SolidBrush(Color.FromArgb(10, 179, 255));

            // Smaller step to the left/top
            surface.FillRectangle(backgroundBrush, buttonRectNegative);
            Point[] x = new Point[3];
            if (Orientation == ScrollButtonOrientation.Horizontal)
            {
                // The triangle tip is at the outer edge and its base along the inner edge, so the
                // arrow points left, or up in vertical mode.
                x[0] = new Point(buttonRectNegative.X + 2, buttonRectNegative.Y + (buttonRectNegative.Height / 2));
                x[1] = new Point(buttonRectNegative.Right - 1, buttonRectNegative.Y);
                x[2] = new Point(buttonRectNegative.Right - 1, buttonRectNegative.Y + buttonRectNegative.Height);
            }
            else
            {
                x[0] = new Point(buttonRectNegative.X + (buttonRectNegative.Width / 2), buttonRectNegative.Y + 2);
                x[1] = new Point(buttonRectNegative.Right - 1, buttonRectNegative.Y + buttonRectNegative.Height);
                x[2] = new Point(buttonRectNegative.Left + 1, buttonRectNegative.Y + buttonRectNegative.Height);
            }
            surface.FillPolygon(enabledBrush, x);
            // Only the button being held in its Stepping state is highlighted. Large-step and drag
            // presses leave both buttons plain.
            if (drawBold && doingWhat == enumWhat.SteppingNegative)
            {
                surface.FillRectangle(enabledBrush, buttonRectNegative);
                surface.FillPolygon(flashBrush, x);
            }

            // Smaller step to the right/bottom
            surface.FillRectangle(backgroundBrush, buttonRectPositive);
            if (Orientation == ScrollButtonOrientation.Horizontal)
            {
                x[0] = new Point(buttonRectPositive.Right - 2, buttonRectPositive.Y + (buttonRectPositive.Height / 2));
                x[1] = new Point(buttonRectPositive.Left + 1, buttonRectPositive.Y);
                x[2] = new Point(buttonRectPositive.Left + 1, buttonRectPositive.Y + buttonRectPositive.Height);
            }
            else
            {
                x[0] = new Point(buttonRectPositive.X + (buttonRectPositive.Width / 2), buttonRectPositive.Y + buttonRectPositive.Height - 2);
                x[1] = new Point(buttonRectPositive.Right - 1, buttonRectPositive.Y);
                x[2] = new Point(buttonRectPositive.Left + 1, buttonRectPositive.Y);
            }
            surface.FillPolygon(enabledBrush, x);
            if (drawBold && doingWhat == enumWhat.SteppingPositive)
            {
                surface.FillRectangle(enabledBrush, buttonRectPositive);
                surface.FillPolygon(flashBrush, x);
            }

            flashBrush.Dispose();
            enabledBrush.Dispose();
            backgroundBrush.Dispose();
        }

        /// <summary>
        /// Draws the thumb as a diamond whose corners touch the midpoints of sliderThumbRect's
        /// sides. It is filled with IndicatorColor and outlined in grey.
        /// </summary>
        protected void DrawSlider()
        {
            // Draw fixed logical center value
            Point[] x = new Point[4];
            x[0] = new Point(sliderThumbRect.X, sliderThumbRect.Y + sliderThumbRect.Height / 2);
            x[1] = new Point(sliderThumbRect.X + sliderThumbRect.Width / 2, sliderThumbRect.Y);
            x[2] = new Point(sliderThumbRect.Right, sliderThumbRect.Y + sliderThumbRect.Height / 2);
            x[3] = new Point(sliderThumbRect.X + sliderThumbRect.Width / 2, sliderThumbRect.Bottom);
            Pen p = new Pen(Color.FromArgb(112, 112, 112), 1.0f);
            SolidBrush b = new SolidBrush(IndicatorColor);
            surface.FillPolygon(b, x);
            surface.DrawPolygon(p, x);
            b.Dispose();
            p.Dispose();
        }

        /// <summary>
        /// Paints the border, positions the thumb for the current mode, and draws the thumb and
        /// then the end buttons. The end buttons are drawn last, so they cover any thumb overlap.
        /// DrawEndButtons also refreshes the rectangles used for hit-testing. The finished bitmap
        /// is then copied to the screen.
        /// </summary>
        private void Draw()
        {
            if( this.Height == 0 || this.Width == 0 || bitmap == null)
                return;

            // Draw
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            surface.Clear( flyOver ? Color.FromArgb(0, 0, 0) : Color.FromArgb(0, 0, 0));
            Pen bp = new Pen(Color.FromArgb(112, 112, 112), 1.0f);
            surface.DrawRectangle(bp, 0, 0, this.Width - 1, this.Height - 1);
            bp.Dispose();

            // Sizing the thumb indicator.  If we have no pressure, use a default
            // center rectangle to start.  This will be moved as necessary.
            // If we are doing a scroll with the mouse, but not actually stepping
            // the value (ie, we've not gone far enough), also stick with the logic center.
            if (doingWhat == enumWhat.Nothing )
            {
                // While idle, the thumb resets to a center strip that is Width/Divisor wide, or
                // Height/Divisor tall in vertical mode. For a width of 150 and a Divisor of 15, it
                // is 10 wide at x=70. In the stepping and large-step modes, the rectangle is left
                // unchanged.
                sliderThumbRect.X = rect.X;
                sliderThumbRect.Y = rect.Y;
                sliderThumbRect.Width = rect.Width;
                sliderThumbRect.Height = rect.Height;

                if (Orientation == ScrollButtonOrientation.Horizontal)
                {
                    sliderThumbRect.X = centerX - (rect.Width / Divisor) / 2;
                    sliderThumbRect.Width = rect.Width / Divisor;
                }

                if (Orientation == ScrollButtonOrientation.Vertical)
                {
                    sliderThumbRect.Y = centerY - (rect.Height / Divisor) / 2;
                    sliderThumbRect.Height = rect.Height / Divisor;
                }
            }
            else if ( doingWhat == enumWhat.DraggingSlider )
            {
                if (Orientation == ScrollButtonOrientation.Horizontal)
                {
                    // The thumb follows the cursor center and is clamped between the inner edges
                    // of the two end buttons. These come from the previous Draw, because
                    // DrawEndButtons runs after this.
                    sliderThumbRect.X = mousePoint.X - sliderThumbRect.Width / 2;
                    if (sliderThumbRect.X < buttonRectNegative.Right)
                        sliderThumbRect.X = buttonRectNegative.Right;
                    if (sliderThumbRect.Right > buttonRectPositive.X)
                        sliderThumbRect.X = buttonRectPositive.X - sliderThumbRect.Width;
                }
                else
                {
                    sliderThumbRect.Y = mousePoint.Y - sliderThumbRect.Height / 2;
                    if (sliderThumbRect.Y < buttonRectNegative.Bottom)
                        sliderThumbRect.Y = buttonRectNegative.Bottom;
                    if (sliderThumbRect.Bottom > buttonRectPositive.Y)
                        sliderThumbRect.Y = buttonRectPositive.Y - sliderThumbRect.Height;
                }
            }

            // Update controls
            DrawSlider();
            DrawEndButtons(rect);

            // To screen
            using (var graphics = this.CreateGraphics())
            {
                // Copies the bitmap to the control through a Graphics that is created for this
                // call and disposed when the block ends.
                graphics.DrawImage(bitmap, 0, 0, this.Width - 1, this.Height - 1);
            }
        }
    }
}
