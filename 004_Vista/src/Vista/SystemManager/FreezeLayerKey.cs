using System;
using FenvoRix;

namespace Vista.SystemManager
{
    /// <summary>
    /// Freezes or unfreezes layers on the Program bus: its AbsoluteLayers when Absolute, else the
    /// layers selected when it runs. Added from the function key grid's "Add Layer Freeze Key".
    /// </summary>
    [Serializable]
    public class FreezeLayerKey : FunctionKey
    {
        public FreezeKeyAction Freeze = FreezeKeyAction.Freeze;

        public FreezeLayerKey()
            : base("Freeze Layer(s)", true)
        {
        }

        public override void Execute(SystemMgr sys, FunctionKeyArgs args)
        {
            if (sys == null || args == null)
                return;

            int[] layers = Absolute ? AbsoluteLayers : args.SelectedLayers;
            if (layers == null)
                return;

            foreach (int layer in layers)
                sys.LayerFreeze(MixerBus.Program, layer, Freeze == FreezeKeyAction.Freeze);
        }

        /// <summary>
        /// The action is copied only from another FreezeLayerKey; the base fields are always copied.
        /// </summary>
        public override void CopyFrom(FunctionKey copyFrom)
        {
            if (copyFrom is FreezeLayerKey k)
                Freeze = k.Freeze;
            base.CopyFrom(copyFrom);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is FreezeLayerKey k) || k.Freeze != Freeze)
                return false;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
