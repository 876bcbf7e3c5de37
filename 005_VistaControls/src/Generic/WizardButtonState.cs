/*
 * Holds the navigation-button settings that a wizard panel reports: whether Back and Next are
 * enabled, and which name the close button carries.
 */
namespace Vista.Controls.Generic {

    public class WizardButtonState {
        public WizardButtonState() {
        }

        private bool backEnabled;

        public bool BackEnabled {
            get { return backEnabled; }
            set { backEnabled = value; }
        }

        private bool nextEnabled;

        public bool NextEnabled {
            get { return nextEnabled; }
            set { nextEnabled = value; }
        }

        private ButtonName closeButtonName;

        public ButtonName CloseButtonName {
            get { return closeButtonName; }
            set { closeButtonName = value; }
        }


        /// <summary>
        /// Assigns all three fields in one call and skips the property setters, so nothing is
        /// validated or raised.
        /// </summary>
        public void Set(bool backEnabled, bool nextEnabled, ButtonName closeButtonName) {
            this.backEnabled = backEnabled;
            this.nextEnabled = nextEnabled;
            this.closeButtonName = closeButtonName;
        }


    }
}
