/*
 * Picks the closing message of the licence wizard from the shared wizard State when the panel is
 * loaded, and offers only the finishing step.
 */
using Vista.Controls.Generic;

namespace Vista.Controls.LicenseManager
{
    /// <summary>
    /// Last step of the request and install paths: says whether the wizard met any errors.
    /// </summary>
    public class FinishedPanel : LicenseWizardPanelBase
    {
        public FinishedPanel()
        {
            lblHeader.Text = "Finished";
        }

        public override void LoadPanel()
        {
            // Errors are checked first, so an install run that met an error shows the error text
            // instead of the restart note. The GenerateLicense and ViewLicenses actions get the
            // generic text.
            if (State.ErrorsEncountered)
                lblBody.Text = "The license manager finished with errors. Go back to see which steps failed.";
            else if (State.LicenseAction == LicenseManagerAction.InstallLicenses)
                lblBody.Text = "The license packages were installed. They take effect when the servers restart.";
            else
                lblBody.Text = "The license manager finished successfully.";
        }

        public override void GetButtonState(WizardButtonState state)
        {
            state.Set(true, false, ButtonName.Finish);
        }
    }
}
