/*
 * A function key that shifts the program-bus key frame of each target layer by a fixed horizontal
 * and vertical offset and morphs the layer to it. Targets are the key's absolute layers when
 * Absolute is set, and otherwise the layers selected in the arguments. Layers or key frames that
 * can't be found are skipped.
 */
using System;
using FenvoRix;

namespace Vista.SystemManager
{
    [Serializable]
    public class PositionOffsetKey : FunctionKey
    {
        /// <summary>
        /// Offsets added to the key frame's VPos and HPos on each press; they may be negative.
        /// </summary>
        public float VOffset;
        public float HOffset;

        /// <summary>Frames the move to the offset position takes.</summary>
        public int Duration = 60;
        
        public PositionOffsetKey()
            : base("Offset", true)
        { }
        
        public override void Execute(SystemMgr sys, FunctionKeyArgs args)
        {            
            if (sys == null || args == null) return;

            int[] keysToExecuteOn = (Absolute ? AbsoluteLayers : args.SelectedLayers);

            if (keysToExecuteOn != null)
            {
                for (int i = 0; i < keysToExecuteOn.Length; i++)
                {
                    int layerId = keysToExecuteOn[i];
                    LayerBase layer = sys.GetLayer(layerId);
                    KeyFrame key = sys.GetKeyFrameFromLayer(MixerBus.Program, layerId);
                    if (layer != null && key != null)
                    {
                        // The offset is relative, so each press adds to the current position. The
                        // change is then morphed in over Duration steps.
                        key.HPos += HOffset;
                        key.VPos += VOffset;
                        layer.MorphToKeyFrame(key, Duration, false);
                    }
                }
            }
        }

        public override void CopyFrom(FunctionKey copyFrom)
        {
            base.CopyFrom(copyFrom);
            // A source of another FunctionKey type copies only the base fields.
            PositionOffsetKey key = copyFrom as PositionOffsetKey;
            if (key == null) return;
            this.HOffset = key.HOffset;
            this.VOffset = key.VOffset;
            this.Duration = key.Duration;
        }

        public override bool Equals(object obj)
        {
            // Equality needs matching offsets and duration as well as the base fields. The hash
            // comes from the base alone, so keys that differ only in offset or duration share a
            // hash.
            PositionOffsetKey key = obj as PositionOffsetKey;
            if (key == null) return false;
            if (key.VOffset != this.VOffset) return false;
            if (key.HOffset != this.HOffset) return false;
            if (key.Duration != this.Duration) return false;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
