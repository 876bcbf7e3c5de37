/*
 * Base user control for one wizard step, laid out as a header label, a body label and a fill panel
 * for derived content. Startup stores a SystemMgrClient and Shutdown clears it. The virtual
 * GetButtonState, LoadPanel and GetNextPanel let derived panels set up the buttons, fill
 * themselves and name the next panel. By default these disable Back and Next, show Cancel and
 * cancel navigation. The ButtonStateChanged and PanelImageChanged events let a panel tell its
 * listeners that those values changed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Vista.Controls;
using Vista.SystemManager.Net;

namespace Vista.Controls.Generic {
    public partial class WizardPanelBase : UserControl {
        public event EventHandler ButtonStateChanged;
        public event EventHandler PanelImageChanged;

        protected Vista.SystemManager.Net.SystemMgrClient smc;
        private object state;
        protected object StateObject {
            get { return state; }
            set { state = value; }
        }

        private string panelKey = "Undefined";
        private Image panelImage = null;

        public WizardPanelBase() {
            InitializeComponent();
        }

        public virtual void Startup(Vista.SystemManager.Net.SystemMgrClient smc) {
            // Shutdown runs first, so any earlier client, including an override's own state, is
            // released before the new client is stored.
            Shutdown();
            this.smc = smc;
        }

        public virtual void Shutdown() {
            this.smc = null;
        }

        public virtual string PanelKey {
            get { return panelKey; }
            set { panelKey = value; }
        }

        public Image PanelImage {
            get { return panelImage; }
            set {
                // This is a reference comparison, so assigning the same Image object again raises
                // nothing.
                if (value != panelImage) {
                    panelImage = value;
                    OnPanelImageChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Reads an embedded resource named by getPanelImageResourceName from the assembly that
        /// contains WizardPanelBase. A null or empty name, a missing resource or an unreadable
        /// stream all return null, and the last case also logs a warning. Each call creates a new
        /// Image and does not set PanelImage.
        /// </summary>
        public virtual Image GetPanelImage() {
            string resourceName = getPanelImageResourceName();
            if (string.IsNullOrEmpty(resourceName)) {
                return null;
            }

            System.Reflection.Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();
            System.IO.Stream imageStream = assem.GetManifestResourceStream(resourceName);
            if (imageStream != null) {
                try {
                    return Image.FromStream(imageStream);
                } catch (Exception exp) {
                    Vista.Diagnostics.TraceQueue.Warn(this, "Exception getting panel image: " + exp.Message);
                    return null;
                }
            }
            return null;
        }

        protected virtual string getPanelImageResourceName() {
            return null;
        }

        protected void OnPanelImageChanged(EventArgs e) {
            if (PanelImageChanged != null)
                PanelImageChanged(this, e);
        }

        protected void OnButtonStateChanged(EventArgs e) {
            if (ButtonStateChanged != null)
                ButtonStateChanged(this, e);
        }

        public virtual void GetButtonState(WizardButtonState state) {
            state.BackEnabled = false;
            state.NextEnabled = false;
            state.CloseButtonName = ButtonName.Cancel;
        }

        public virtual void LoadPanel() {
            // Default, don't do anything.
        }

        public virtual void GetNextPanel(ref bool cancel, ref string nextPanelKey) {
            // Default, no next panel, cancel.
            cancel = true;
        }

    }
}
