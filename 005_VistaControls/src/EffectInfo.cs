using System;
using FenvoRix;

namespace Vista.Controls
{
    /// <summary>
    /// A key frame (Index) of an effect (ID), with the layer and bus it is edited for.
    /// </summary>
    [Serializable]
    public class EffectInfo : InfoBase
    {
        public int LayerID = -1;
        public MixerBus Bus;

        public EffectInfo(string name, int keyFrameIndex, int effectID) : base(name, keyFrameIndex, effectID)
        {
        }
    }
}
