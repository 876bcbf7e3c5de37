namespace Vista.Controls.LicenseManager
{
    /// <summary>
    /// The panels of the licence manager wizard; the member name is the panel's key.
    /// </summary>
    public enum LicensePanelKey
    {
        Welcome,
        CollectCustomerInfo,
        LicenseRequestOptions,
        GenerateRequest,
        InstallLicensePackages,
        SelectLicensePath,
        ViewLicense,
        Finished
    }

    /// <summary>
    /// What the user chose to do on the welcome panel of the licence manager.
    /// </summary>
    public enum LicenseManagerAction
    {
        GenerateLicense,
        InstallLicenses,
        ViewLicenses
    }

    /// <summary>
    /// The kind of licence request file to make.
    /// </summary>
    public enum LicenseRequestType
    {
        SingleServer
    }
}
