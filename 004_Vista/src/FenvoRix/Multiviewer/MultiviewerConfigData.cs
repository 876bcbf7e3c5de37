using System;

namespace FenvoRix.Multiviewer
{
    /// <summary>
    /// A multiviewer (operator monitor) configuration: its ID, name and the frame it belongs to.
    /// An active one is shown on an output; the function key panel offers them by name.
    /// </summary>
    [Serializable]
    public class MultiviewerConfigData
    {
        public int ID = -1;
        public string Name = string.Empty;
        public int FrameId = -1;

        public override string ToString()
        {
            return Name;
        }
    }
}
