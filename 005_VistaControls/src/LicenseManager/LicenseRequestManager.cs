/*
 * Sets up a license wizard. Eight panels are registered under the string names of their
 * LicensePanelKey values, each panel is given the same state field, and the wizard starts on the
 * Welcome panel.
 */
using System.Windows.Forms;
using Vista.Controls.LicenseManager;
using Vista.Controls.Generic;
using Vista.Net;
using Vista.SystemManager.Net;
namespace Vista.Controls.LicenseManager {
	public class LicenseRequestManager : WizardFormBase {
		/// <summary>
		/// Assigned to each panel that is added through the enum-keyed addPanel overload below.
		/// </summary>
		LicenseWizardState state = new LicenseWizardState();

		public LicenseRequestManager(SystemMgrClient smc) : base(smc) {
			this.Text = "Spyder License Manager";
		}

		protected override void initializePanels() {
			addPanel(LicensePanelKey.Welcome, new WelcomePanel());
			addPanel(LicensePanelKey.CollectCustomerInfo, new CustomerInfoPanel());
			addPanel(LicensePanelKey.LicenseRequestOptions, new LicenseRequestOptionsPanel());
			addPanel(LicensePanelKey.GenerateRequest, new GeneratingPanel());
			addPanel(LicensePanelKey.InstallLicensePackages, new ApplyLicensePanel());
			addPanel(LicensePanelKey.SelectLicensePath, new BrowseLicensePanel());
			addPanel(LicensePanelKey.ViewLicense, new ViewLicensePanel());
			addPanel(LicensePanelKey.Finished, new FinishedPanel());
		}
		
		protected void addPanel(LicensePanelKey panelKey, LicenseWizardPanelBase panel) {
			panel.State = state;
			// The base overload takes a string key, so the enum key is converted with ToString.
			addPanel(panelKey.ToString(), panel);
		}
		
		protected override string getDefaultPanelKey() {
			// Uses the same ToString form as addPanel, so it matches the key the Welcome panel was
			// registered under.
			return LicensePanelKey.Welcome.ToString();
		}
	}
}
