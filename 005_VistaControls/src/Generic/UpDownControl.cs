/*
 * A numeric spin box built from a text box and two repeat buttons. Value is clamped to
 * Minimum..Maximum, and each accepted change rewrites the text through cancelTextChange and raises
 * ValueChanged. Typed text only becomes Value when the user presses Enter or leaves the box, both
 * through applyTextChange; Escape restores the formatted Value. Holding a button sets
 * pressDirection and starts pressTimer, whose ticks call the same click handlers and speed up over
 * time. KeyDown decides whether a keystroke is acceptable and sets nonNumberEntered, which the
 * KeyPress that follows reads to drop the character.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Vista.Controls.ControlBaseClasses;

namespace Vista.Controls.Generic
{
    [DefaultEvent("ValueChanged")]
   public class UpDownControl : UserControl
    {
        /// <summary>
        /// Delay in milliseconds before the first repeat, and the interval the timer is reset to
        /// after release; pressTimer_Tick compares against it to decide when to move to the faster
        /// rate.
        /// </summary>
        private const int initialInterval = 250;
        /// <summary>
        /// Count of repeated steps in the current press; it goes back to 0 only when a tick finds
        /// pressDirection is None.
        /// </summary>
        private uint pressIncrements;
        private System.Windows.Forms.Timer pressTimer;
        /// <summary>
        /// Set by the buttons' MouseDown, cleared by MouseUp, and read on every timer tick to
        /// choose the step direction.
        /// </summary>
        private Direction pressDirection = Direction.None;
        private ZenrolioRadTextBox txtBox;
        private Telerik.WinControls.UI.RadRepeatButton btnUp;
        private Telerik.WinControls.UI.RadRepeatButton btnDown;
        private ZenrolioRadPanel zenrolioRadPanel1;
        private System.ComponentModel.Container components = null;
        private enum Direction
        {
            None,
            Up,
            Down
        }
        public event EventHandler TextChanged;
        public event EventHandler ValueChanged;

        decimal val = 1;
        int decimalPlaces = 0;
        decimal minimum = 0;
        decimal maximum = 65535;
        decimal increment = 1;
        /// <summary>
        /// The mouse wheel is hooked here, not in InitializeComponent, and the call to
        /// cancelTextChange replaces the designer text "3" with the formatted default Value of 1.
        /// </summary>
        public UpDownControl()
        {
            InitializeComponent();
            pressTimer = new System.Windows.Forms.Timer();
            pressTimer.Interval = UpDownControl.initialInterval;
            pressTimer.Tick += new EventHandler(pressTimer_Tick);
            this.txtBox.MouseWheel += new MouseEventHandler(txtBox_MouseWheel);

            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.cancelTextChange();
            Height = 24;
            this.txtBox.TextAlign = HorizontalAlignment.Left;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        [Browsable(true), Description("Controls the backcolor of the textbox")]
        public Color TextBoxBackColor
        {
            get { return txtBox.BackColor; }
            set { txtBox.BackColor = value; }
        }

        [DefaultValue(1), Description("Contains the current value for the updown control")]
        public decimal Value
        {
            get { return val; }
            // The setter acts only when the incoming value differs from val. Example: with Minimum
            // 0 and Maximum 10, assigning 15 stores 10, the text becomes "10", and ValueChanged is
            // raised.
            set
            {
                if (val != value)
                {
                    if (value < Minimum)
                        val = Minimum;
                    else if (value > Maximum)
                        val = Maximum;
                    else
                        val = value;
                    this.cancelTextChange();
                    if (ValueChanged != null)
                        ValueChanged(this, EventArgs.Empty);
                }
            }


        }
        [DefaultValue(0), Description("Number of decimal places to display on the control"), Category("Appearance")]
        public int DecimalPlaces
        {
            get
            {
                return decimalPlaces;
            }
            // A change rewrites the text at once. Example: with Value 3, setting this to 2 shows
            // "3.00".
            set
            {
                if (!(decimalPlaces == value))
                {
                    decimalPlaces = value;
                    this.cancelTextChange();
                }
            }
        }

        [DefaultValue(0), Description("Minimum value for this control")]
        public decimal Minimum
        {
            get { return minimum; }
            // Lowering the range below Value leaves it alone, but raising Minimum above Value
            // pulls Value up through its setter, which also raises ValueChanged.
            set
            {
                minimum = value;
                if (Value < minimum)
                    Value = minimum;
            }
        }

        [DefaultValue(65535), Description("Maximum value for this control")]
        public decimal Maximum
        {
            get { return maximum; }
            set
            {
                maximum = value;
                if (Value > maximum)
                    Value = maximum;
            }
        }

        [DefaultValue(1), Description("Increment / Decrememt amout using up-down arrow buttons")]
        public decimal Increment
        {
            get { return increment; }
            set { increment = value; }
        }

        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment TextAlign
        {
            get { return txtBox.TextAlign; }
            set { txtBox.TextAlign = value; }
        }


        [DefaultValue(false), Description("Determines if values contained in this control are read-only")]
        public bool ReadOnly
        {
            get { return txtBox.ReadOnly; }
            // Both buttons and the text box are disabled together, so neither clicks nor typing
            // can change Value while this is true.
            set
            {
                btnUp.Enabled = !value;
                btnDown.Enabled = !value;
                txtBox.ReadOnly = value;
                txtBox.Enabled = !value;
            }
        }

        object tag;
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Written by txtBox_KeyDown and read by txtBox_KeyPress for the same keystroke, so KeyDown
        /// must run first.
        /// </summary>
        bool nonNumberEntered;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpDownControl));
            this.txtBox = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.zenrolioRadPanel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.btnDown = new Telerik.WinControls.UI.RadRepeatButton();
            this.btnUp = new Telerik.WinControls.UI.RadRepeatButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadPanel1)).BeginInit();
            this.zenrolioRadPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUp)).BeginInit();
            this.SuspendLayout();
            // 
            // txtBox
            //
            this.txtBox.AcceptsReturn = true;
            this.txtBox.AcceptsTab = true;
            this.txtBox.AutoSize = false;
            this.txtBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBox.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txtBox.Location = new System.Drawing.Point(0, 0);
            this.txtBox.Name = "txtBox";
            this.txtBox.RootElement.UseDefaultDisabledPaint = false;
            this.txtBox.Size = new System.Drawing.Size(117, 21);
            this.txtBox.TabIndex = 0;
            this.txtBox.Text = "3";
            this.txtBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtBox.ThemeName = "CustomDarkTheme";
            this.txtBox.TextChanged += new System.EventHandler(this.txtBox_TextChanged);
            this.txtBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBox_KeyDown);
            this.txtBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBox_KeyPress);
            this.txtBox.Leave += new System.EventHandler(this.txtBox_Leave);
            // 
            // zenrolioRadPanel1
            //
            this.zenrolioRadPanel1.Controls.Add(this.btnDown);
            this.zenrolioRadPanel1.Controls.Add(this.btnUp);
            this.zenrolioRadPanel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.zenrolioRadPanel1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadPanel1.Location = new System.Drawing.Point(117, 0);
            this.zenrolioRadPanel1.Name = "zenrolioRadPanel1";
            this.zenrolioRadPanel1.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadPanel1.Size = new System.Drawing.Size(17, 21);
            this.zenrolioRadPanel1.TabIndex = 2;
            this.zenrolioRadPanel1.ThemeName = "CustomDarkTheme";
            // 
            // btnDown
            //
            this.btnDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnDown.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnDown.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnDown.Image = ((System.Drawing.Image)(resources.GetObject("btnDown.Image")));
            this.btnDown.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnDown.Location = new System.Drawing.Point(0, 10);
            this.btnDown.MaximumSize = new System.Drawing.Size(16, 11);
            this.btnDown.MinimumSize = new System.Drawing.Size(16, 11);
            this.btnDown.Name = "btnDown";
            this.btnDown.RootElement.MaxSize = new System.Drawing.Size(16, 11);
            this.btnDown.RootElement.MinSize = new System.Drawing.Size(16, 11);
            this.btnDown.Size = new System.Drawing.Size(16, 11);
            this.btnDown.TabIndex = 1;
            this.btnDown.TabStop = false;
            this.btnDown.ThemeName = "CustomDarkTheme";
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            this.btnDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnDown_MouseDown);
            this.btnDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnDown_MouseUp);
            // 
            // btnUp
            //
            this.btnUp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnUp.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnUp.Image = ((System.Drawing.Image)(resources.GetObject("btnUp.Image")));
            this.btnUp.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnUp.Location = new System.Drawing.Point(0, 0);
            this.btnUp.MaximumSize = new System.Drawing.Size(16, 11);
            this.btnUp.MinimumSize = new System.Drawing.Size(16, 11);
            this.btnUp.Name = "btnUp";
            this.btnUp.RootElement.MaxSize = new System.Drawing.Size(16, 11);
            this.btnUp.RootElement.MinSize = new System.Drawing.Size(16, 11);
            this.btnUp.Size = new System.Drawing.Size(16, 11);
            this.btnUp.TabIndex = 1;
            this.btnUp.TabStop = false;
            this.btnUp.ThemeName = "CustomDarkTheme";
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            this.btnUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnUp_MouseDown);
            this.btnUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnUp_MouseUp);
            // 
            // UpDownControl
            //
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.txtBox);
            this.Controls.Add(this.zenrolioRadPanel1);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Name = "UpDownControl";
            this.Size = new System.Drawing.Size(134, 21);
            ((System.ComponentModel.ISupportInitialize)(this.txtBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadPanel1)).EndInit();
            this.zenrolioRadPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUp)).EndInit();
            this.ResumeLayout(false);

        }

        public void SelectAll()
        {
            this.txtBox.SelectAll();
        }

        #region Event Handlers

        /// <summary>
        /// While the text box has focus and its text parses, the step starts from the typed text
        /// instead of the committed Value. Example: Value 3, Increment 1, Maximum 10 gives 4; Value
        /// 9.5 gives 10.5, which is not below 10, so Maximum is used. The timer also calls this on
        /// each repeat.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            decimal currentValue;
            if (!(txtBox.Focused && Decimal.TryParse(txtBox.Text, out currentValue)))
                currentValue = Value;
            if (Value + Increment < Maximum)
                Value = currentValue + Increment;
            else
              Value = Maximum;
        }

        /// <summary>
        /// Example: with currentValue 0.5, Increment 1 and Minimum 0, the result -0.5 is not above
        /// 0, so Value becomes Minimum.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            decimal currentValue;
            if (!(txtBox.Focused && Decimal.TryParse(txtBox.Text, out currentValue)))
                currentValue = Value;
            if (currentValue - Increment > Minimum)
                Value = currentValue - Increment;
            else
              Value = Minimum;
        }

        /// <summary>
        /// Passes on the inner text change with this control as sender, so it fires on every
        /// keystroke as well as on each reformat.
        /// </summary>
        private void txtBox_TextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Enter commits the text and moves focus to the control itself. Escape discards the typing
        /// and reselects the text. Any other key is flagged unless it is a digit, a Ctrl
        /// combination, Backspace, a period or decimal key, or a minus at caret position 0.
        /// </summary>
        private void txtBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    this.applyTextChange();
                    this.Focus();
                    break;
                case Keys.Escape:
                    this.cancelTextChange();
                    txtBox.Focus();
                    txtBox.SelectAll();
                    break;
                default:
                    nonNumberEntered = false;
                    if ((e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9) && !e.Control)
                    {
                        if ((e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9))
                        {
                            // A minus, from either keyboard, is let through only as the first character.
                            if ((e.KeyCode != Keys.Back && e.KeyCode != Keys.OemPeriod && e.KeyCode != Keys.Decimal && e.KeyCode != Keys.Subtract && e.KeyCode != Keys.OemMinus))
                            {
                                nonNumberEntered = true;
                            }
                            else if ((e.KeyCode == Keys.Subtract || e.KeyCode == Keys.OemMinus) && txtBox.SelectionStart > 0)
                                nonNumberEntered = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Text that does not parse, or a parse that throws, falls back to showing the current
        /// Value. A parsed number equal to Value, such as "3.0" when Value is 3, does not pass the
        /// setter's check, so the text is left as typed.
        /// </summary>
        private void applyTextChange()
        {
            try
            {
                decimal newVal;
                if (decimal.TryParse(txtBox.Text, out newVal))
                {
                    this.Value = newVal;
                }
                else
                {
                    this.cancelTextChange();
                }
            }
            catch
            {
                this.cancelTextChange();
            }
        }
        /// <summary>
        /// Builds a format such as "{0:f2}" from DecimalPlaces. Math.Round defaults to rounding
        /// half to even, so Value 1.005 with two places shows "1.00". Refresh repaints the box
        /// right away.
        /// </summary>
        private void cancelTextChange()
        {
            txtBox.Text = String.Format("{0:f" + this.DecimalPlaces.ToString() + "}", Math.Round(Value, DecimalPlaces));
            txtBox.Refresh();
        }

        /// <summary>
        /// Setting Handled drops the character from the text box. The flag was computed in KeyDown
        /// for the same key.
        /// </summary>
        private void txtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (nonNumberEntered)
            {
                e.Handled = true;
            }
            txtBox.Focus();
        }

        /// <summary>
        /// Leaving the box commits typed text the same way Enter does, so switching focus is enough
        /// to apply an edit.
        /// </summary>
        private void txtBox_Leave(object sender, EventArgs e)
        {
            this.applyTextChange();
        }

        /// <summary>
        /// Marks the button as down, and starts the timer if it's not already started.
        /// </summary>
        private void btnUp_MouseDown(object sender, MouseEventArgs e)
        {
            this.pressDirection = Direction.Up;
            this.pressTimer.Start();
        }

        /// <summary>
        /// Marks the button as up.
        /// </summary>
        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {         
            this.pressDirection = Direction.None;
        }

        /// <summary>
        /// Marks the button as down, and starts the timer if it's not already started.
        /// </summary>
        private void btnDown_MouseDown(object sender, MouseEventArgs e)
        {
            this.pressDirection = Direction.Down;
            this.pressTimer.Start();
        }

        /// <summary>
        /// Marks the button as up.
        /// </summary>
        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            this.pressDirection = Direction.None;
        }
        /// <summary>
        /// Ticks arriving on another thread are sent back to the UI thread with Invoke. The timer
        /// is stopped while a step runs and is restarted afterwards with the interval that applies
        /// now.
        /// </summary>
        private void pressTimer_Tick(object sender, EventArgs e)
        {
            if (this.InvokeRequired && Created)
            {
                object[] args = { sender, e };
                Invoke(new EventHandler(pressTimer_Tick), args);
                return;
            }
            this.pressTimer.Stop();

            // The count is checked before it is incremented. The wait drops to 100 ms on the tick
            // that finds more than 5 steps, and to 25 ms once more than 15 steps have been
            // counted.
            if (pressIncrements > 5 && UpDownControl.initialInterval == pressTimer.Interval)
            {
                pressTimer.Interval = 100;
            }
            else if (pressIncrements > 15 && pressTimer.Interval == 100)
            {
                pressTimer.Interval = 25;
            }

            pressIncrements++;
            switch (pressDirection)
            {
                case Direction.Up:
                    btnUp_Click(this, EventArgs.Empty);
                    break;
                case Direction.Down:
                    btnDown_Click(this, EventArgs.Empty);
                    break;
                // After release, the next tick resets the interval and the count and returns
                // without restarting, so the timer stays stopped until the next MouseDown.
                case Direction.None:
                    this.pressTimer.Stop();
                    this.pressTimer.Interval = UpDownControl.initialInterval;
                    this.pressIncrements = 0;
                    return;
            }
            this.pressTimer.Start();
        }

        /// <summary>
        /// Each notch moves by one Increment through the Value setter, so the result is clamped. A
        /// Delta of zero counts as up, and the step starts from the committed Value, not from typed
        /// text.
        /// </summary>
        private void txtBox_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta < 0)
                Value -= Increment;
            else
                Value += Increment;
        }
        #endregion

        private decimal _nullableValue;
        /// <summary>
        /// Plain stored value; setting it does not change Value or the displayed text.
        /// </summary>
        public decimal NullableValue
        {
            get
            {
                return this._nullableValue;
            }
            set
            {
                this._nullableValue = value;
            }
        }

        private string _themeName;
        public string ThemeName
        {
            get
            {
                return _themeName;
            }
            set
            {
                _themeName = value;
            }
        }

        private object _rootElement;
        public object RootElement
        {
            get
            {
                return _rootElement;
            }
            set
            {
                _rootElement = value;
            }
        }

        private HorizontalAlignment _textAlignment;
        /// <summary>
        /// The getter reads the text box alignment through TextAlign, and the setter forwards to
        /// it, so both properties always report the same alignment.
        /// </summary>
        public HorizontalAlignment TextAlignment
        {
            get { return TextAlign; }
            set
            {
                _textAlignment = value;
                TextAlign = _textAlignment;
            }
        }
    }
}
