using System;
using FenvoRix;

namespace Vista.SystemManager
{
    /// <summary>
    /// An element that takes its layer off: at its first cue the layer mixes off (with the exit
    /// effect when one is set) and stays off until the element ends. It has no content and no
    /// key frames.
    /// </summary>
    [Serializable]
    public class ElementOff : ElementBase
    {
        public ElementOff()
            : base(ElementType.Off)
        {
        }

        public ElementOff(ElementBase copyFrom)
            : base(ElementType.Off)
        {
            CopyFrom(copyFrom);
        }

        public override void CopyFrom(ElementBase e)
        {
            base.CopyFrom(e);
            Type = ElementType.Off;
        }

        public override object Clone()
        {
            return new ElementOff(this);
        }

        /// <summary>Always valid: there is nothing to check.</summary>
        public override bool IsValid(SystemMgr sys)
        {
            return true;
        }

        public override void ForceValid(SystemMgr sys)
        {
        }

        public override void Run(SystemMgr sys, LayerBase layer, int scriptID, int cueOffset)
        {
            this.sys = sys;
            if (Disabled || sys == null || layer == null || layer.IsBackground)
            {
                return;
            }
            layer.LastScript = scriptID;
            layer.LastCueOffset = cueOffset;
            layer.LastElement = this;

            // Offset 0 readies the next cue, which has nothing to show.
            if (cueOffset <= 0 || !layer.IsVisible || layer.IsMixingOff)
            {
                return;
            }
            if (OffEffectID >= 0)
            {
                Effect offEffect = sys.GetEffect(OffEffectID);
                if (offEffect != null)
                {
                    layer.RunEffectOff(offEffect);
                }
            }
            layer.MixOff(MixOffRate);
        }

        /// <summary>An off layer matches when nothing shows on it.</summary>
        protected override bool isContentMatched(SystemMgr sys, LayerBase layer, int cueOffset)
        {
            return layer != null && !layer.IsVisible;
        }

        protected override bool loadContent(SystemMgr sys, LayerBase layer, int cueOffset)
        {
            return true;
        }
    }
}
