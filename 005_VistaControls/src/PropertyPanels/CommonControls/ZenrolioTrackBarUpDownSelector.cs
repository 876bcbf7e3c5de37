/*
 * A user control that keeps a trackbar and a spin editor in step on one float value, with a label
 * beside them. Each property setter stores its field and calls pushToControls, which copies the
 * range, decimals and increment to the spin editor and scales them by 10^DecimalPlaces into
 * integers for the trackbar. A user change on either control goes through value_changed, which
 * reads the value back, pushes it to both controls and raises ValueChanged. Errors in both paths
 * are logged, not thrown.
 */
using Kleinware;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vista.Controls.ControlBaseClasses;

using Vista.Diagnostics;

namespace Vista.Controls.PropertyPanels.CommonControls
{
    [DefaultEvent("ValueChanged")]
    public partial class ZenrolioTrackBarUpDownSelector : UserControl
    {
        public event KeyPressEventHandler UpDownKeyPress;
        /// <summary>
        /// Set while value_changed runs, so the ValueChanged events that pushToControls causes on
        /// the two controls return early instead of re-entering.
        /// </summary>
        private bool editing = false; // if the controls are doing stuff

        private int decimalPlaces = 0;
        private float increment = 1;
        private float minimum = 0;
        private float maximum = 100;

        private float currentValue = 0;


        public ZenrolioTrackBarUpDownSelector()
        {
            InitializeComponent();
            // Marking wheel events handled keeps the mouse wheel from moving the trackbar.
            ZenrolioTrackBar.MouseWheel += (sender, e) => ( e as HandledMouseEventArgs ).Handled = true;
            upDown.KeyPress+=(sender,e)=>UpDownKeyPress?.Invoke(sender,e);
        }

        public event EventHandler ValueChanged;
        protected void OnValueChanged( EventArgs e )
        {
            if ( ValueChanged != null )
                ValueChanged( this, e );
        }

        [Browsable( true )]
        public string LabelText
        {
            get { return lblText.Text; }
            set { lblText.Text = value; }
        }

        [Browsable( true )]
        public int DecimalPlaces
        {
            get { return decimalPlaces; }
            set
            {
                decimalPlaces = value;
                pushToControls();
            }
        }
        [Browsable( true )]
        public float Increment
        {
            get { return increment; }
            set
            {
                increment = value;
                pushToControls();
            }
        }
        [Browsable( true )]
        public float Minimum
        {
            get { return minimum; }
            set
            {
                minimum = value;
                pushToControls();
            }
        }
        [Browsable( true )]
        public float Maximum
        {
            get { return maximum; }
            set
            {
                maximum = value;
                pushToControls();
            }
        }
        [Browsable( true )]
        public float Value
        {
            // Reads are clamped to the range but currentValue keeps what was set: with Maximum
            // 100, setting 150 reads 100, and raising Maximum to 200 later makes it read 150.
            get { if ( currentValue > Maximum ) return Maximum; else if ( currentValue < Minimum ) return Minimum; else return currentValue; }
            set
            {
                currentValue = value;
                pushToControls();
            }
        }

        /// <summary>
        /// Factor that turns the float range into trackbar steps, e.g. 1000 for three decimal
        /// places.
        /// </summary>
        private float scrollMultiplier { get { return (float)Math.Pow( 10, decimalPlaces ); } }

        protected void pushToControls()
        {
            try
            {
                upDown.Minimum = (decimal)Minimum;
                upDown.Maximum = (decimal)Maximum;
                upDown.Value = (decimal)Value;
                upDown.DecimalPlaces = decimalPlaces;
                upDown.Increment = (decimal)increment;

                float mult = scrollMultiplier;

                // The casts truncate: with range 0 to 2 and three decimals the trackbar spans 0 to
                // 2000, and a value of 1.2345 becomes 1234.
                int min = (int)( Minimum * mult );
                int max = (int)( Maximum * mult );
                int val = (int)( Value * mult );

                ZenrolioTrackBar.Minimum = min;
                ZenrolioTrackBar.Maximum = max;
                ZenrolioTrackBar.Value = val; 
            }
            catch ( Exception ex )
            {
                TraceQueue.Error( this, ex, "Exception in pushToControls: " + ex.Message );
            }
        }

        private void value_changed( object sender, EventArgs e )
        {
            if ( editing ) return;

            try
            {
                editing = true;

                // A trackbar position is divided back by the same factor, so 1234 becomes 1.234.
                if ( sender == upDown )
                    Value = (float)upDown.Value;
                else
                    Value = ZenrolioTrackBar.Value / scrollMultiplier;

                OnValueChanged( new EventArgs() );
            }
            catch ( Exception ex )
            {
                TraceQueue.Warn( this, "Exception in value changed handler: " + ex.Message );
            }
            finally
            {
                editing = false;
            }
        }

    }
}
