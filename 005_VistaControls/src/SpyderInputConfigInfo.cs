using System;
using FenvoRix;

namespace Vista.Controls
{
    /// <summary>
    /// Asks for the input configuration of a layer, for the named source on the given bus.
    /// </summary>
    [Serializable]
    public class SpyderInputConfigInfo : InfoBase
    {
        public string Source { get; set; } = string.Empty;
        public MixerBus Bus { get; set; }

        public SpyderInputConfigInfo(int layerID) : base(String.Empty, layerID)
        {
        }

        public int LayerID
        {
            get { return ID; }
        }
    }
}
