using Vista.SystemManager.Diagnostics;

namespace Vista.SystemManager.Net
{
    /// <summary>
    /// Tells that a server's user diagnostics were refreshed, with the new data.
    /// </summary>
    public delegate void UserDiagnosticUpdateHandler(object sender, ServerDiagnosticsData data);
}
