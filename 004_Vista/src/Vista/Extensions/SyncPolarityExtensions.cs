using FenvoRix;

namespace Vista.Extensions
{
    public static class SyncPolarityExtensions
    {
        /// <summary>
        /// The EDID detailed timing polarity for a sync polarity.
        /// </summary>
        public static EdidData.EdidPolarity ToEdidPolarity(this SyncPolarity polarity)
        {
            return polarity == SyncPolarity.Negative ? EdidData.EdidPolarity.Negative : EdidData.EdidPolarity.Positive;
        }
    }
}
