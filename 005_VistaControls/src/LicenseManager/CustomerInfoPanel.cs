/*
 * Collects the customer's contact details for a license request. LoadPanel fills the boxes from
 * State.RequestState.CustomerInfo, and GetNextPanel writes them back into that same object before
 * moving to the request-options panel, so values the user types are kept when they come back to
 * this step.
 */
using System.Drawing;
using System.Windows.Forms;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.Generic;
using Vista.Licensing;

namespace Vista.Controls.LicenseManager
{
    /// <summary>
    /// Request step: the customer's contact details, kept in State for the license request.
    /// </summary>
    public class CustomerInfoPanel : LicenseWizardPanelBase
    {
        private readonly ZenrolioRadTextBox txtCompany = new ZenrolioRadTextBox();
        private readonly ZenrolioRadTextBox txtFirstName = new ZenrolioRadTextBox();
        private readonly ZenrolioRadTextBox txtLastName = new ZenrolioRadTextBox();
        private readonly ZenrolioRadTextBox txtTelephone = new ZenrolioRadTextBox();
        private readonly ZenrolioRadTextBox txtEmail = new ZenrolioRadTextBox();
        private readonly ZenrolioRadTextBox txtNotes = new ZenrolioRadTextBox();

        public CustomerInfoPanel()
        {
            lblHeader.Text = "Customer Information";
            lblBody.Text = "Enter the contact information to send with the license request.";
            // Rows start at 8 and are 28 pixels apart, so Company sits at 8 and Notes at 148; each
            // label is 3 pixels lower to line up with its box's text.
            int y = 8;
            foreach (var field in new[] {
                new { Label = "Company:", Box = txtCompany }, new { Label = "First name:", Box = txtFirstName },
                new { Label = "Last name:", Box = txtLastName }, new { Label = "Telephone:", Box = txtTelephone },
                new { Label = "E-mail:", Box = txtEmail }, new { Label = "Notes:", Box = txtNotes } })
            {
                pnlBody.Controls.Add(new ZenrolioRadLabel() { Text = field.Label, Location = new Point(22, y + 3) });
                field.Box.Location = new Point(110, y);
                field.Box.Size = new Size(230, 20);
                field.Box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                pnlBody.Controls.Add(field.Box);
                y += 28;
            }
            // Notes is made multiline after the loop and grows to 40 pixels, so it ends at 188 and
            // overlaps no other row.
            txtNotes.Multiline = true;
            txtNotes.Height = 40;
        }

        public override void LoadPanel()
        {
            LicenseCustomerInformation info = State.RequestState.CustomerInfo;
            txtCompany.Text = info.CompanyName;
            txtFirstName.Text = info.FirstName;
            txtLastName.Text = info.LastName;
            txtTelephone.Text = info.Telephone;
            txtEmail.Text = info.Email;
            txtNotes.Text = info.Notes;
        }

        public override void GetButtonState(WizardButtonState state)
        {
            // The second argument, which BrowseLicensePanel ties to having packages, is always
            // true here, so none of the fields is required.
            state.Set(true, true, ButtonName.Cancel);
        }

        public override void GetNextPanel(ref bool cancel, ref LicensePanelKey nextPanelKey)
        {
            // The fields are written into the object held by State rather than into a copy, so
            // later panels see these values.
            LicenseCustomerInformation info = State.RequestState.CustomerInfo;
            info.CompanyName = txtCompany.Text;
            info.FirstName = txtFirstName.Text;
            info.LastName = txtLastName.Text;
            info.Telephone = txtTelephone.Text;
            info.Email = txtEmail.Text;
            info.Notes = txtNotes.Text;
            nextPanelKey = LicensePanelKey.LicenseRequestOptions;
        }
    }
}
