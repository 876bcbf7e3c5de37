namespace Vista.Controls.LicenseManager
{
  using System;
  using System.Collections.Generic;
  using Vista.Licensing;

  /// <summary>
  /// Represents the state object for the license manager wizard.
  /// </summary>
  public class LicenseWizardState
  {
    /// <summary>
    /// The action chosen by the user to execute or initiate.
    /// </summary>
    public LicenseManagerAction LicenseAction = LicenseManagerAction.GenerateLicense;

    /// <summary>
    /// The state selected for license request file creation.
    /// </summary>
    public LicenseRequestState RequestState = new LicenseRequestState();

    /// <summary>
    /// The state selected for license installation.
    /// </summary>
    public LicenseInstallState InstallState = new LicenseInstallState();

    /// <summary>
    /// Indicates whether any errors were encountered during the execution of the license wizard.
    /// </summary>
    public bool ErrorsEncountered = false;
  }

  /// <summary>
  /// Relates to state selected by the user when creating a license request file.
  /// </summary>
  public class LicenseRequestState
  {
    /// <summary>
    /// The list of server names to license.
    /// </summary>
    public List<string> ServersToLicense = new List<string>();

    /// <summary>
    /// The selected output directory for the license request file.
    /// </summary>
    public string LicenseRequestPath = string.Empty;

    /// <summary>
    /// The default file name for the license request file.
    /// </summary>
    public readonly string LicenseFileName = "License.req";

    /// <summary>
    /// The selected license request type.
    /// </summary>
    public LicenseRequestType RequestType = LicenseRequestType.SingleServer;

    /// <summary>
    /// Contains information about the license customer.
    /// </summary>
    public LicenseCustomerInformation CustomerInfo = new LicenseCustomerInformation();
  }

  /// <summary>
  /// Relates to state selected by the user when installing a license.
  /// </summary>
  public class LicenseInstallState
  {
    /// <summary>
    /// The folder path to search for license packages.
    /// </summary>
    public string LicenseFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

    /// <summary>
    /// The system generated license packages to install.
    /// </summary>
    public SortedList<string, string> LicensePackages = new SortedList<string, string>();
  }
}
