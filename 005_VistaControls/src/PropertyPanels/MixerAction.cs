namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// The transition a mixer makes, as the mixer panels offer it; it stands for the mixer's two
    /// flags: Morph alone, ThruBlack alone (Mix Thru Black), both (True Mix) or neither (Mix).
    /// </summary>
    public enum MixerAction
    {
        Morph,
        Mix,
        MixThruBlack,
        TrueMix
    }
}
