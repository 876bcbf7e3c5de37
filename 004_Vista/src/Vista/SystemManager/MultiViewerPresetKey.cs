using System;

namespace Vista.SystemManager
{
    /// <summary>
    /// Recalls a multi-viewer preset (Preset). Added from the function key grid's "Add
    /// Multi-Viewer Preset".
    /// </summary>
    [Serializable]
    public class MultiViewerPresetKey : FunctionKey
    {
        public MultiViewerPreset Preset = new MultiViewerPreset();

        public MultiViewerPresetKey()
            : base("Multi-Viewer Preset", false)
        {
        }
    }
}
