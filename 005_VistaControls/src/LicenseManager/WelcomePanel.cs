/*
 * Acts as the license wizard's first step, where the user picks what to do. LoadPanel restores the
 * radio choice from the shared State, GetButtonState enables Next with a Cancel close button, and
 * GetNextPanel writes the choice back to State and picks the following panel.
 */
using System.Windows.Forms;
using Vista.Controls.Generic;

namespace Vista.Controls.LicenseManager
{
    public partial class WelcomePanel : LicenseWizardPanelBase
    {
        public WelcomePanel()
        {
            InitializeComponent();
        }

        public override void LoadPanel()
        {
            // If LicenseAction matches none of these three values, no button is set here, leaving
            // the designer default with Generate request checked.
            if (State.LicenseAction == LicenseManagerAction.GenerateLicense)
                rbGenerateRequest.IsChecked = true;
            else if (State.LicenseAction == LicenseManagerAction.InstallLicenses)
                rbInstallLicense.IsChecked = true;
            else if (State.LicenseAction == LicenseManagerAction.ViewLicenses)
                rbViewLicense.IsChecked = true;
        }

        public override void GetButtonState(WizardButtonState state)
        {
            state.NextEnabled = true;
            state.CloseButtonName = ButtonName.Cancel;
        }

        public override void GetNextPanel(ref bool cancel, ref LicensePanelKey nextPanelKey)
        {
            // Checked in order install, generate, view, and the first checked one wins; with none
            // checked, State and nextPanelKey stay unchanged.
            if (rbInstallLicense.IsChecked)
            {
                State.LicenseAction = LicenseManagerAction.InstallLicenses;
                nextPanelKey = LicensePanelKey.SelectLicensePath;
                return;
            }

            if (rbGenerateRequest.IsChecked)
            {
                State.LicenseAction = LicenseManagerAction.GenerateLicense;
                nextPanelKey = LicensePanelKey.CollectCustomerInfo;
                return;
            }

            if (rbViewLicense.IsChecked)
            {
                State.LicenseAction = LicenseManagerAction.ViewLicenses;
                nextPanelKey = LicensePanelKey.ViewLicense;
            }
        }
    }
}
