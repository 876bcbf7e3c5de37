namespace FenvoRix
{
    /// <summary>
    /// Which pair of layers an URS output mixes; Default leaves the choice to the hardware.
    /// </summary>
    public enum URSLayerPair
    {
        Default
    }
}
