using FenvoRix;

namespace Vista.Controls.ParallelConfiguration
{
    /// <summary>
    /// A copy of a pixel space setup placed in a VI partition: HPosition is its left edge there.
    /// The configuration guesser places these copies, so the setups themselves keep no position.
    /// </summary>
    public class PositionedPixelSpaceSetup : PixelSpaceSetup
    {
        public int HPosition;

        public PositionedPixelSpaceSetup(PixelSpaceSetup setup)
            : base(setup)
        {
        }
    }
}
