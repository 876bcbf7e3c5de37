using System;
using Vista.SystemManager;

namespace FenvoRix
{
    /// <summary>
    /// A device of the control panel: a single layer (LYR), a pair of layers moved together
    /// (DLYR) or a mixer (MIXR), whose top layer is the one on program and whose bottom layer
    /// waits on preview. KeyLayer is the layer a key for the device is taken from, -1 for none.
    /// </summary>
    [Serializable]
    public class ControlDevice
    {
        public int Id = -1;
        public string Name = string.Empty;
        public DeviceTypes Type = DeviceTypes.MIXR;
        public int TopLayer = -1;
        public int BotLayer = -1;
        public int KeyLayer = -1;
        /// <summary>Mixer transitions go through black.</summary>
        public bool ThruBlack;
        /// <summary>Mixer transitions morph the preview layer to the program layer's key frame.</summary>
        public bool MorphEnabled;

        public ControlDevice()
        {
        }

        public ControlDevice(ControlDevice copyFrom)
        {
            CopyFrom(copyFrom);
        }

        public void CopyFrom(ControlDevice copyFrom)
        {
            if (copyFrom == null)
            {
                return;
            }
            Id = copyFrom.Id;
            Name = copyFrom.Name;
            Type = copyFrom.Type;
            TopLayer = copyFrom.TopLayer;
            BotLayer = copyFrom.BotLayer;
            KeyLayer = copyFrom.KeyLayer;
            ThruBlack = copyFrom.ThruBlack;
            MorphEnabled = copyFrom.MorphEnabled;
        }

        /// <summary>
        /// Keeps a mixer's top layer on program: when the bottom layer is the one on program (after
        /// a transition swapped them), the two change places. Other devices stay as they are.
        /// </summary>
        public void NormalizeDevice(SystemMgr sys)
        {
            if (sys == null || Type != DeviceTypes.MIXR)
            {
                return;
            }
            LayerBus topBus = sys.GetLayerBus(TopLayer);
            LayerBus botBus = sys.GetLayerBus(BotLayer);
            if (botBus == LayerBus.PGM && topBus != LayerBus.PGM)
            {
                int swap = TopLayer;
                TopLayer = BotLayer;
                BotLayer = swap;
            }
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? Type.ToString() : Name;
        }
    }
}
