using Vista.Controls.Generic;

namespace Vista.Controls.EdidManager.Spyder.MainPanels
{
    /// <summary>
    /// Last page of the EDID manager: tells whether the work completed and offers Finish.
    /// </summary>
    public class PanelFinished : EdidManagerPanelBase
    {
        public PanelFinished()
        {
            lblHeader.Text = "Finished";
        }

        public override void LoadPanel()
        {
            lblBody.Text = State.Errors
                ? "The EDID manager finished with errors.  Go back to try again, or click Finish to close."
                : "The EDID manager has completed successfully.  Click Finish to close.";
        }

        public override void GetButtonState(WizardButtonState state)
        {
            state.Set(State.Errors, false, ButtonName.Finish);
        }
    }
}
