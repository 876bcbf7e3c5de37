/*
 * On load, asks the system manager client smc for the signature of each server address in
 * State.RequestState and collects the ones returned. It then writes them with the customer info to
 * a file under the request path, and shows a line-by-line report in lblResult. A missing signature
 * or a failed save sets State.ErrorsEncountered, which the finished panel reads to pick its
 * message.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.Generic;
using Vista.Licensing;

namespace Vista.Controls.LicenseManager
{
    /// <summary>
    /// Request step: reads the hardware signature of every chosen server and saves them with the
    /// customer information as the license request file. A server that gives no signature is
    /// reported and left out; with none at all no file is written.
    /// </summary>
    public class GeneratingPanel : LicenseWizardPanelBase
    {
        private readonly ZenrolioRadLabel lblResult = new ZenrolioRadLabel();

        public GeneratingPanel()
        {
            lblHeader.Text = "Generating License Request";
            lblBody.Text = "The hardware signatures of the selected servers are collected into a license request file.";
            lblResult.AutoSize = false;
            lblResult.Location = new Point(22, 8);
            lblResult.Size = new Size(318, 180);
            lblResult.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlBody.Controls.Add(lblResult);
        }

        public override void LoadPanel()
        {
            LicenseRequestState request = State.RequestState;
            StringBuilder result = new StringBuilder();
            List<LicenseHardwareInformation> hardware = new List<LicenseHardwareInformation>();

            // The finally block puts the default cursor back even if a call throws; the report
            // text is only shown after a normal return.
            Cursor = Cursors.WaitCursor;
            try
            {
                foreach (string serverIP in request.ServersToLicense)
                {
                    // With no client, every server counts as failed, so each address is reported
                    // and no file is written.
                    LicenseHardwareInformation signature = smc == null ? null : smc.GenerateHardwareSignature(serverIP);
                    if (signature == null)
                    {
                        // Only this server is flagged; the others are still saved. For example,
                        // with two servers of which one fails, the report has one "Unable" line
                        // and one "saved" line, and ErrorsEncountered is true even though the file
                        // exists.
                        State.ErrorsEncountered = true;
                        result.AppendLine("Unable to read the hardware signature of " + serverIP + ".");
                    }
                    else
                    {
                        hardware.Add(signature);
                    }
                }

                string fileName = Path.Combine(request.LicenseRequestPath, request.LicenseFileName);
                // The count check keeps GenerateLicenseRequest from being called with an empty
                // array. An empty list and a false return both end in the else branch.
                if (hardware.Count > 0 && LicensedOptions.GenerateLicenseRequest(fileName, request.CustomerInfo, hardware.ToArray()))
                {
                    result.AppendLine("The license request was saved to " + fileName + ".");
                    result.AppendLine("Send this file to Zenrolio to obtain your license packages.");
                }
                else
                {
                    State.ErrorsEncountered = true;
                    result.AppendLine("The license request could not be saved.");
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            lblResult.Text = result.ToString();
        }

        public override void GetButtonState(WizardButtonState state)
        {
            state.Set(true, true, ButtonName.Cancel);
        }

        public override void GetNextPanel(ref bool cancel, ref LicensePanelKey nextPanelKey)
        {
            // Next always leads to the finished panel, whether or not errors were met.
            nextPanelKey = LicensePanelKey.Finished;
        }
    }
}
