/*
 * Sends each package in State.InstallState.LicensePackages, keyed by server address, to that
 * server with a QFT client, and shows one line per package saying whether it went through. Any
 * failure sets State.ErrorsEncountered, and the wizard then moves on to the Finished panel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.Generic;
using Vista.Licensing;
using Vista.QFT;

namespace Vista.Controls.LicenseManager
{
    /// <summary>
    /// Install step: copies each license package into the license folder of its server, where
    /// the server unpacks it the next time it starts (LicensedOptions.ProcessLicenseFile).
    /// </summary>
    public class ApplyLicensePanel : LicenseWizardPanelBase
    {
        private readonly ZenrolioRadLabel lblResult = new ZenrolioRadLabel();

        public ApplyLicensePanel()
        {
            lblHeader.Text = "Installing License Packages";
            lblBody.Text = "The license packages are copied to their servers, which apply them when they restart.";
            lblResult.AutoSize = false;
            lblResult.Location = new Point(22, 8);
            lblResult.Size = new Size(318, 180);
            lblResult.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlBody.Controls.Add(lblResult);
        }

        public override void LoadPanel()
        {
            StringBuilder result = new StringBuilder();
            // The copies run on the UI thread, so the wait cursor shows until every package has
            // been tried; the finally block restores it even if an exception escapes.
            Cursor = Cursors.WaitCursor;
            try
            {
                foreach (KeyValuePair<string, string> package in State.InstallState.LicensePackages)
                {
                    if (sendPackage(package.Key, package.Value))
                    {
                        result.AppendLine("Installed the license package for " + package.Key + ".");
                    }
                    else
                    {
                        // A failed package does not stop the loop, so the remaining servers are
                        // still tried.
                        State.ErrorsEncountered = true;
                        result.AppendLine("Unable to install the license package for " + package.Key + ".");
                    }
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
            nextPanelKey = LicensePanelKey.Finished;
        }

        /// <summary>
        /// Returns false, without connecting, when the key is not an IP address or the package file
        /// no longer exists.
        /// </summary>
        private static bool sendPackage(string serverIP, string packageFile)
        {
            IPAddress address;
            if (!IPAddress.TryParse(serverIP, out address) || !File.Exists(packageFile))
                return false;

            QFTClient qftClient = new QFTClient();
            try
            {
                // A failed connection counts as a failed install.
                if (!qftClient.Startup(address))
                    return false;
                // The remote name is the server's license folder plus the package's own file name,
                // converted into the relative form the QFT client uses.
                string remoteFile = qftClient.ConvertAbsolutePathToRelative(Path.Combine(LicensedOptions.LicensePath, Path.GetFileName(packageFile)));
                return qftClient.SendFile(packageFile, remoteFile);
            }
            catch (System.Exception e)
            {
                // Any exception during connect or send is logged and reported as a failed install
                // instead of ending the step.
                Vista.Diagnostics.TraceQueue.Warn(typeof(ApplyLicensePanel), "Exception installing license package: " + e.Message);
                return false;
            }
            finally
            {
                // Runs on every path, including the early return and the caught exception.
                qftClient.Shutdown();
            }
        }
    }
}
