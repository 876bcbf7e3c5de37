/*
 * A function key that freezes or unfreezes layers on the program mixer bus for each device
 * numbered in AbsoluteLayers. The three public flags choose the top layer, the bottom layer, or
 * both, and give the freeze state to apply. CopyFrom and Equals handle these flags before passing
 * to the FunctionKey base.
 */
using System;
using System.Xml.Serialization;
using Common = FenvoRix;


namespace Vista.SystemManager
{
    [Serializable]
    public class FreezeDeviceKey : FunctionKey
    {
        public bool SetTopLayer;
        public bool SetBottomLayer;
        public bool FreezeEnabled;

        public FreezeDeviceKey()
            : base("Freeze Device(s)", false)
        {
        }

        /// <summary>
        /// The flags are copied only when the source is a FreezeDeviceKey; the base part is copied
        /// in either case.
        /// </summary>
        public override void CopyFrom(FunctionKey copyFrom)
        {
            FreezeDeviceKey k = copyFrom as FreezeDeviceKey;
            if (k != null)
            {
                SetBottomLayer = k.SetBottomLayer;
                SetTopLayer = k.SetTopLayer;
                FreezeEnabled = k.FreezeEnabled;
            }
            base.CopyFrom(copyFrom);
        }

        /// <summary>
        /// The type and all three flags must match before the base comparison is reached.
        /// </summary>
        public override bool Equals(object obj)
        {
            FreezeDeviceKey k = obj as FreezeDeviceKey;

            if (k == null)
                return false;
            if (k.SetTopLayer != SetTopLayer)
                return false;
            if (k.SetBottomLayer != SetBottomLayer)
                return false;
            if (k.FreezeEnabled != FreezeEnabled)
                return false;

            return base.Equals(obj);
        }

        /// <summary>
        /// Does nothing when sys, args or AbsoluteLayers is null. It skips any number for which
        /// GetDevice returns null. With both layer flags false, no layer is touched. FreezeEnabled
        /// is passed as the freeze state for each selected layer.
        /// </summary>
        public override void Execute(SystemMgr sys, FunctionKeyArgs args)
        {
            if (sys == null || args == null)
                return;

            int[] devs = AbsoluteLayers;
            if (devs == null)
                return;

            foreach(int dev in devs)
            {
                Common.ControlDevice ctrlDevice = sys.GetDevice(dev);
                if (ctrlDevice != null)
                {
                    if (SetTopLayer == true)
                    {
                        sys.LayerFreeze(Common.MixerBus.Program, ctrlDevice.TopLayer, FreezeEnabled);
                    }
                    if (SetBottomLayer == true)
                    {
                        sys.LayerFreeze(Common.MixerBus.Program, ctrlDevice.BotLayer, FreezeEnabled);
                    }
                }
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
