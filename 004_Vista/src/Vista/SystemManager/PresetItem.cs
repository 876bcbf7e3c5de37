using System;

namespace Vista.SystemManager
{
    /// <summary>
    /// An entry of a preset list (PresetCollection): the basic preset it stands for, shown by
    /// its ID and name.
    /// </summary>
    [Serializable]
    public class PresetItem
    {
        public PresetItem(BasicPreset preset)
        {
            Preset = preset;
        }

        public BasicPreset Preset { get; private set; }

        public int ID
        {
            get { return Preset == null ? -1 : Preset.ID; }
        }

        public string Name
        {
            get { return Preset == null ? string.Empty : Preset.Name; }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", ID, Name);
        }
    }
}
