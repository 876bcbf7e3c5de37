using System;

namespace Vista.SystemManager
{
    /// <summary>
    /// Recalls a multi-viewer preset. Added from the function key grid's "Add Multi-Viewer Preset".
    /// </summary>
    [Serializable]
    public class MultiViewerPresetKey : FunctionKey
    {
        public MultiViewerPresetKey()
            : base("Multi-Viewer Preset", false)
        {
        }
    }
}
