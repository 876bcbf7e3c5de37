/*
 * A user control with two drop-down lists: the frame rates supported by the current Spyder
 * hardware type, and the pixel-space setup mode. Both lists are rebuilt whenever the static
 * Configuration reports a new hardware type. During a rebuild the editing flag mutes
 * SelectionChanged, and one event is raised afterwards only if the effective selection moved. Each
 * frame-rate item is owner-drawn with its rate in Hz and a pixel count that depends on the
 * selected mode, so a mode change repaints the rate list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using FenvoRix;
using Vista.Diagnostics;

namespace Vista.Controls.ParallelConfiguration.MainPanels.Common
{
    [DefaultEvent("SelectionChanged")]
    public partial class FrameRateSelector : UserControl
    {
        public FrameRateSelector()
        {
            InitializeComponent();

            Configuration.SpyderConfigurationChanged += new EventHandler(Configuration_SpyderConfigurationChanged);
            // Invoked once directly so the lists are filled from the current configuration before
            // any change is reported.
            Configuration_SpyderConfigurationChanged(this, EventArgs.Empty);
        }

        public event EventHandler SelectionChanged;
        protected void OnSelectionChanged(EventArgs e)
        {
            // Suppressed while a list is being rebuilt, so item clearing and reselection do not
            // leak intermediate selections to listeners.
            if (SelectionChanged != null && !this.editing)
            {
                SelectionChanged(this, e);
            }
        }

        public FieldRate SelectedFieldRate
        {
            get
            {
                // With nothing selected, for example an empty rate list, the getter reports FR_60
                // rather than failing.
                return cbFrameRate.SelectedItem != null ? (FieldRate)cbFrameRate.SelectedItem : FieldRate.FR_60;
            }
            set
            {
                cbFrameRate.SelectedItem = value;
            }
        }
        public PixelSpaceSetupMode SelectedMode
        {
            get
            {
                // SelectedValue is the wrapper's Value because ValueMember is set to "Value" when
                // the list is built.
                return (cbMode.SelectedValue != null ? (PixelSpaceSetupMode)cbMode.SelectedValue : PixelSpaceSetupMode.Normal);
            }
            set
            {
                // Items are wrappers, so the match is on their Value; a mode not in the list
                // leaves the selection unchanged.
                foreach (ComboBoxEnumWrapper<PixelSpaceSetupMode> wrapper in cbMode.Items)
                {
                    if (wrapper.Value == value)
                    {
                        cbMode.SelectedItem = wrapper;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// True only while updateValidModes or updateValidFrameRates is rebuilding a list; read by
        /// OnSelectionChanged.
        /// </summary>
        private bool editing = false;
        /// <summary>
        /// Null until the first configuration arrives, so the first non-null config always fills
        /// both lists.
        /// </summary>
        private HardwareType? lastHardwareType = null;

        private void Configuration_SpyderConfigurationChanged(object sender, EventArgs e)
        {
            SpyderConfiguration config = Configuration.GetSpyderConfig();

            if (config != null)
            {
                // Lists are rebuilt only when the hardware type differs from the last one seen;
                // other configuration changes are ignored here, and a null config changes nothing.
                if (!lastHardwareType.HasValue || lastHardwareType.Value != config.HardwareType)
                {
                    lastHardwareType = config.HardwareType;
                    updateValidFrameRates(config);
                    updateValidModes(config);
                }
            }
        }
        protected void updateValidModes(SpyderConfiguration config)
        {
            // Captured before the rebuild so the same mode can be reselected and the change check
            // in finally has a baseline.
            PixelSpaceSetupMode currentMode = SelectedMode;
            try
            {
                this.editing = true;
                cbMode.BeginUpdate();
                // The mode list is selectable only when the license allows stereoscopic use, but
                // it is filled either way.
                cbMode.Enabled = GlobalSettings.License.StereoScopic;

                List<ComboBoxEnumWrapper<PixelSpaceSetupMode>> modes = new List<ComboBoxEnumWrapper<PixelSpaceSetupMode>>();
                // Every value of the enum is offered, wrapped so the list shows each name with
                // underscores turned into spaces.
                foreach (PixelSpaceSetupMode mode in Enum.GetValues(typeof(PixelSpaceSetupMode)))
                {
                    modes.Add(new ComboBoxEnumWrapper<PixelSpaceSetupMode>(mode));
                }

                cbMode.ValueMember = "Value";
                cbMode.DisplayMember = "DisplayName";
                cbMode.DataSource = modes;

                SelectedMode = currentMode;
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception updating valid mode list: " + e.Message, TracingLevel.Error, this);
            }
            finally
            {
                // Runs even after a traced exception, so the list update is always ended and
                // editing is cleared before the single change notification.
                cbMode.EndUpdate();
                cbMode.Refresh();
                this.editing = false;

                if (currentMode != SelectedMode)
                {
                    this.OnSelectionChanged(EventArgs.Empty);
                }
            }
        }
        protected void updateValidFrameRates(SpyderConfiguration config)
        {
            FieldRate currentRate = SelectedFieldRate;
            try
            {
                this.editing = true;
                cbFrameRate.BeginUpdate();

                cbFrameRate.Items.Clear();
                foreach (FieldRate rate in VICalculations.GetSupportedFieldRates(config.HardwareType))
                {
                    cbFrameRate.Items.Add(rate);
                }

                // The previous rate is kept if the new hardware still supports it; otherwise the
                // first supported rate is chosen, and with no supported rates nothing is selected
                // and the getter falls back to FR_60.
                if (cbFrameRate.Items.Contains(currentRate))
                {
                    cbFrameRate.SelectedItem = currentRate;
                }
                else if (cbFrameRate.Items.Count > 0)
                {
                    cbFrameRate.SelectedIndex = 0;
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception updating valid frame rate list: " + e.Message, TracingLevel.Error, this);
            }
            finally
            {
                cbFrameRate.EndUpdate();
                cbFrameRate.Refresh();
                this.editing = false;

                // Compared after editing is reset so this raise is not muted; e.g. switching to
                // hardware without the old rate selects index 0 and fires once.
                if (currentRate != SelectedFieldRate)
                {
                    this.OnSelectionChanged(EventArgs.Empty);
                }
            }
        }

        #region cbFrameRate event handlers
        private void cbFrameRate_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;

            FieldRate rate = (FieldRate)cbFrameRate.Items[e.Index];

            e.DrawBackground();
            Graphics g = e.Graphics;

            // The enum name is turned into text: FR_60 becomes "60", which parses as a number and
            // gets " Hz"; names that do not parse are shown without the suffix.
            string rateString = rate.ToString().Replace("FR_", String.Empty).Replace("_", ".");
            float r;
            if (float.TryParse(rateString, out r))
            {
                rateString += " Hz";
            }
            g.DrawString(rateString, this.Font, Brushes.Black, 10, e.Bounds.Top + 1);

            // Only the two SpySync modes count as narrow, which changes the pixel count shown
            // beside each rate.
            bool narrowPixelSpaceSetup = (SelectedMode == PixelSpaceSetupMode.SpySync_Pixel_Doubling
                || SelectedMode == PixelSpaceSetupMode.SpySync_Every_Other_Pixel);

            int verticalPixelCount = Configuration.GetPixelCount(1024, rate, narrowPixelSpaceSetup);
            // Integer division truncates to a multiple of 100000, e.g. 1,234,567 becomes 1,200,000
            // and is shown as 1.2 Million Pixels.
            verticalPixelCount = (verticalPixelCount / 100000) * 100000;
            const float MillionPixels = 1000000.0f;
            float milPixels = verticalPixelCount / MillionPixels;
            string toDisplay = " - " + milPixels + " Million Pixels";

            g.DrawString(toDisplay, this.Font, Brushes.DarkGray, 75, e.Bounds.Top);

        }
        private void cbFrameRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OnSelectionChanged(e);
        }
        #endregion

        #region cbMode handlers
        private void cbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbFrameRate.Invalidate(); // The pixel counts shown in cbFrameRate depend on cbMode's selected mode

            this.OnSelectionChanged(e);
        }
        #endregion

        #region ComboBoxEnumWrapper

        class ComboBoxEnumWrapper<T>
        {
            public T Value { get; set; }
            public string DisplayName { get; private set; }

            public ComboBoxEnumWrapper(T value)
            {
                // Rejects null and non-enum types, so only enum values are wrapped.
                if (value == null || !value.GetType().IsEnum)
                    throw new ArgumentException("Invalid parameter", "value");

                this.Value = value;
                DisplayName = Value.ToString().Replace('_', ' ');
            }

            /// <summary>
            /// Lets the wrapper show its display name wherever it is turned into text.
            /// </summary>
            public override string ToString()
            {
                return DisplayName;
            }
        }

        #endregion
    }
}
