namespace FenvoRix
{
    /// <summary>
    /// What a multi-viewer preset loads: a multiviewer configuration, the operator monitor, the
    /// source monitor (input config), or a mix of these.
    /// </summary>
    public enum MultiviewerPresetType
    {
        Multiviewer,
        OperatorMonitor,
        InputConfig,
        Mixed,
    }
}
