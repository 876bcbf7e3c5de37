using FenvoRix;

namespace Vista.SystemManager
{
    public partial class SystemMgr
    {
        /// <summary>
        /// Asserts hot plug on the input of the layer, so the connected source reads the EDID
        /// again and restarts its signal.
        /// </summary>
        public virtual void AsserInputHotPlug(MixerBus bus, int layerID)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer != null)
                layer.AssertHotPlug();
        }

        /// <summary>
        /// Resets the input of the layer: it measures its timing again and gets its configuration
        /// written anew.
        /// </summary>
        public virtual void ResetInput(MixerBus bus, int layerID)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer != null)
                layer.ResetInput();
        }

        /// <summary>
        /// The widest input (HActive) the source may have at the current VI height and field rate
        /// of the frame it is shown on (the first frame's when no layer shows it); 0 when the
        /// source or the outputs are unknown, which means no limit.
        /// </summary>
        public virtual int GetInputMaxHActive(string sourceName)
        {
            if (hal == null || string.IsNullOrEmpty(sourceName) || GetSource(sourceName) == null)
                return 0;

            int frameID = -1;
            foreach (LayerBase layer in hal.Layers)
            {
                if (layer != null && !layer.IsBackground && layer.CurSource == sourceName)
                {
                    frameID = layer.FrameID;
                    break;
                }
            }

            OutputBase output = null;
            foreach (OutputBase o in hal.Outputs)
            {
                if (o == null)
                    continue;
                if (output == null || o.FrameID == frameID)
                    output = o;
                if (o.FrameID == frameID)
                    break;
            }
            if (output == null)
                return 0;
            return VICalculations.GetMaxInputWidth(HardwareType, output.VIHeight, output.VIFieldRate);
        }
    }
}
