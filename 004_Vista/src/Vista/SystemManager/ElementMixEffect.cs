using System;
using FenvoRix;

namespace Vista.SystemManager
{
    /// <summary>
    /// An element run through a mix effect: when its content is readied (cue offset 0) the mix
    /// effect MixEffectID is selected onto its start layer on that layer's bus; otherwise it runs
    /// like any element, following its key frames and sources.
    /// </summary>
    [Serializable]
    public class ElementMixEffect : ElementBase
    {
        public int MixEffectID = -1;

        public ElementMixEffect()
            : base(ElementType.MixEffect)
        {
        }

        public ElementMixEffect(ElementBase copyFrom)
            : base(ElementType.MixEffect)
        {
            CopyFrom(copyFrom);
        }

        public override void CopyFrom(ElementBase e)
        {
            base.CopyFrom(e);
            Type = ElementType.MixEffect;
            ElementMixEffect me = e as ElementMixEffect;
            if (me != null)
                MixEffectID = me.MixEffectID;
        }

        public override object Clone()
        {
            return new ElementMixEffect(this);
        }

        public override void Run(SystemMgr sys, LayerBase layer, int scriptID, int cueOffset)
        {
            base.Run(sys, layer, scriptID, cueOffset);
            if (Disabled || sys == null || layer == null || layer.IsBackground)
                return;

            if (cueOffset == 0 && layer.LayerID == StartLayer)
                sys.SelectMixEffect(MixEffectID, layer.LayerID, layer.IsPreviewLayer ? MixerBus.Preview : MixerBus.Program);
        }
    }
}
