using System;
using System.Collections.Generic;
using FenvoRix;

namespace Vista.Controls.ParallelConfiguration
{
    /// <summary>
    /// The pixel space setups of one VI partition and what they need: their width side by side
    /// (with the canvas spacing between them), their height, and the layers (inputs) and outputs
    /// they require. In line sequential mode each setup needs its outputs twice.
    /// </summary>
    public class PixelSpaceMeasurements
    {
        public List<PixelSpaceSetup> PixelSpaceSetups = new List<PixelSpaceSetup>();

        public int Width { get; private set; }
        public int Height { get; private set; }
        public int Inputs { get; private set; }
        public int Outputs { get; private set; }

        public void Add(PixelSpaceSetup setup, PixelSpaceSetupMode mode)
        {
            System.Drawing.Rectangle rect = setup.GetRectangle();
            if (PixelSpaceSetups.Count > 0)
                Width += Configuration.PixelSpaceSpacing;
            Width += rect.Width;
            Height = Math.Max(Height, rect.Height);
            Inputs += setup.RequiredLayers;
            Outputs += setup.RequiredOutputs;
            if (mode == PixelSpaceSetupMode.LineSequential)
                Outputs += setup.RequiredOutputs;
            PixelSpaceSetups.Add(setup);
        }

        /// <summary>The setups fit side by side in a VI of that width.</summary>
        public bool isValid(int viWidth)
        {
            return Width <= viWidth;
        }
    }
}
