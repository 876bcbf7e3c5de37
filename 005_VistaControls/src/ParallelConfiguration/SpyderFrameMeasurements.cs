using System.Collections.Generic;
using System.Linq;
using FenvoRix;

namespace Vista.Controls.ParallelConfiguration
{
    /// <summary>
    /// A group of frames that drives one VI partition and what it offers: the layers (inputs) and
    /// outputs of its frames. With the system preview on, one output of the group shows it.
    /// </summary>
    public class SpyderFrameMeasurements
    {
        private readonly bool previewEnabled;

        public List<SpyderFrame> SpyderFrames = new List<SpyderFrame>();

        public SpyderFrameMeasurements(bool previewEnabled)
        {
            this.previewEnabled = previewEnabled;
        }

        public int Inputs { get; private set; }
        public int TotalOutputs { get; private set; }

        public void Add(SpyderFrame frame)
        {
            SpyderFrames.Add(frame);
            Inputs += frame.Layers;
            TotalOutputs += frame.TotalOutputs;
        }

        /// <summary>The frames have the layers and outputs the partition's setups need.</summary>
        public bool IsValidFor(PixelSpaceMeasurements partition)
        {
            int outputs = previewEnabled ? TotalOutputs - 1 : TotalOutputs;
            return Inputs >= partition.Inputs && outputs >= partition.Outputs;
        }

        /// <summary>The setups, those needing the most outputs (then layers) first.</summary>
        public static IEnumerable<T> SortByComplexity<T>(IEnumerable<T> setups) where T : PixelSpaceSetup
        {
            return setups.OrderByDescending(s => s.RequiredOutputs).ThenByDescending(s => s.RequiredLayers);
        }
    }
}
