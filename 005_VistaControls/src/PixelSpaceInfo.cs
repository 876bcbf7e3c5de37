using System;
using FenvoRix;

namespace Vista.Controls
{
    /// <summary>
    /// A pixel space, by its ID, with the bus it belongs to: a pixel space at full scale is on
    /// program, a scaled one on preview.
    /// </summary>
    [Serializable]
    public class PixelSpaceInfo : InfoBase
    {
        public MixerBus Bus;

        public PixelSpaceInfo(PixelSpace pixelSpace) : base(pixelSpace.Name, pixelSpace.ID)
        {
            Bus = pixelSpace.Scale == 1f ? MixerBus.Program : MixerBus.Preview;
        }
    }
}
