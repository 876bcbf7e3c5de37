/*
 * Settings bag for resizing a layer. The constructor defaults to the Program bus, center origin,
 * kept aspect ratio, and both element updates and slave-layer linking turned off. HResize and
 * VResize stay 0 until set.
 */
using System;
using FenvoRix;

namespace Vista.SystemManager
{
    [Serializable]
    public class LayerResizeOptions
    {
        public MixerBus Bus { get; set; }
        public bool AutoLinkSlaveLayers { get; set; }
        public float HResize { get; set; }
        public float VResize { get; set; }
        public bool MaintainAspectRatio { get; set; }
        public bool UpdateElements { get; set; }
        public ResizeOrigin ResizeOrigin { get; set; }

        public LayerResizeOptions()
            : base()
        {
            MaintainAspectRatio = true;
            ResizeOrigin = ResizeOrigin.Center;
            UpdateElements = false;
            AutoLinkSlaveLayers = false;
            Bus = MixerBus.Program;
        }
    }
}
