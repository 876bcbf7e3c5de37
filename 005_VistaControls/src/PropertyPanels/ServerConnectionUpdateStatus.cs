namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// Whether a discovered server needs a firmware update, as ServerConnectionItem works it out.
    /// </summary>
    internal enum ServerConnectionUpdateStatus
    {
        NoUpdateRequired,
        MasterRequiresUpdate,
        OnlySlavesRequireUpdate,
        HasInaccessibleFrames
    }
}
