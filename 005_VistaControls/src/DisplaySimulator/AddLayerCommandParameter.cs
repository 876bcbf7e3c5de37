using FenvoRix;
using Vista.Controls.InfoObjects;

namespace Vista.Controls.DisplaySimulator
{
    /// <summary>Defines the parameter used by the AddLayerCommand.</summary>
    public class AddLayerCommandParameter
    {
        /// <summary>Gets or sets the id of the layer to add.</summary>
        public int LayerID { get; set; }

        /// <summary>Gets or sets the id of the pixel space.</summary>
        public int PixelSpaceID { get; set; }

        /// <summary>Gets or sets the output bus.</summary>
        public MixerBus Bus { get; set; }

        /// <summary>Gets or sets the keyframe provider.</summary>
        public IDragDropControl KeyFrameProvider { get; set; }
    } // end class
} // end namespace
