using System;
using FenvoRix;

namespace Vista.SystemManager
{
    /// <summary>
    /// What a MultiViewerPresetKey loads: a multiviewer configuration (InactiveMultiviewerId)
    /// onto a running multiviewer (ActiveMultiviewerId), or the operator or source monitor
    /// (PresetType, with IDs of -1). InputId and Tag tell presets of one configuration apart.
    /// </summary>
    [Serializable]
    public class MultiViewerPreset
    {
        public string PresetName = string.Empty;
        public int InputId = -1;
        public int InactiveMultiviewerId = -1;
        public int ActiveMultiviewerId = -1;
        public MultiviewerPresetType PresetType = MultiviewerPresetType.Multiviewer;
        public string Tag;

        public MultiViewerPreset()
        {
        }

        public MultiViewerPreset(string presetName, int inputId, int inactiveMultiviewerId, MultiviewerPresetType presetType)
        {
            PresetName = presetName;
            InputId = inputId;
            InactiveMultiviewerId = inactiveMultiviewerId;
            PresetType = presetType;
        }

        public override string ToString()
        {
            return PresetName;
        }
    }
}
