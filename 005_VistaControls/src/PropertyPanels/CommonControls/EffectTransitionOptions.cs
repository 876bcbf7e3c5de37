/*
 * Shows a slide-transition effect dropdown and a duration spin box, and raises
 * TransitionOptionChanged when the user changes either one. The dropdown is filled at construction
 * with every SlideTransitionType value. The Duration and EffectType setters set the updating flag
 * around their writes, so changes made from code do not raise the event.
 */
namespace Vista.Controls.PropertyPanels.CommonControls {
    using Vista.Controls.ControlBaseClasses;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    [DefaultEvent("TransitionOptionChanged")]
    public partial class EffectTransitionOptions : UserControl {
        /// <summary>
        /// True only while the Duration or EffectType setter is writing to a child control; while
        /// it is set, OnTransitionOptionChanged drops the event.
        /// </summary>
        private bool updating;
        private bool showEffectList = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="EffectTransitionOptions"/> class.
        /// </summary>
        public EffectTransitionOptions() {
            InitializeComponent();

            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Each item shows the enum name as its text and holds the enum value itself as Value,
            // which EffectType casts back on get and selects by on set.
            foreach (Vista.SystemManager.Net.SlideTransitionType slideTransition in Enum.GetValues(typeof(Vista.SystemManager.Net.SlideTransitionType))) {
                this.cbEffect.Items.Add(new Telerik.WinControls.UI.RadListDataItem(slideTransition.ToString(), slideTransition));
            }
        }

        #region events

        #region TransitionOption Changed eventing

        public event System.EventHandler TransitionOptionChanged;

        protected void OnTransitionOptionChanged(EventArgs e) {
            if (!this.updating && TransitionOptionChanged != null) {
                TransitionOptionChanged(this, e);
            }
        }

        #endregion

        #endregion


        #region properties

        public bool ShowEffectList {
            get {
                return this.showEffectList;
            }
            set {
                this.showEffectList = value;
                this.cbEffect.Visible = value;
                this.lblEffect.Visible = value;
            }
        }

        public bool DurationEnabled {
            get {
                return this.udDuration.Enabled;
            }
            set {
                this.udDuration.Enabled = value;
            }
        }

        public int Duration {
            get {
                // The decimal is truncated to int; the designer limits the spin box to 2 through
                // 65535, so the cast cannot overflow.
                return (int)this.udDuration.Value;
            }

            set {
                this.updating = true;
                this.udDuration.Value = value;
                this.updating = false;
            }
        }

        public Vista.SystemManager.Net.SlideTransitionType EffectType {
            get {
                if (cbEffect.SelectedItem != null)
                    return (Vista.SystemManager.Net.SlideTransitionType) cbEffect.SelectedItem.Value;

                // With nothing selected, the enum's zero value is returned.
                return default(Vista.SystemManager.Net.SlideTransitionType);
            }

            set {
                this.updating = true;
                this.cbEffect.SelectedValue = value;
                this.updating = false;
            }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Two overloads exist because udDuration.ValueChanged uses EventHandler while
        /// cbEffect.SelectedIndexChanged uses PositionChangedEventHandler; both raise the same
        /// event with empty args.
        /// </summary>
        private void effectOptions_Changed(object sender, System.EventArgs e) {
            OnTransitionOptionChanged(System.EventArgs.Empty);
        }

        private void effectOptions_Changed(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e) {
            OnTransitionOptionChanged(System.EventArgs.Empty);
        }

        #endregion

    }
}
