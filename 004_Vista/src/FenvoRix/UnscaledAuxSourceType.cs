namespace FenvoRix
{
    /// <summary>
    /// What an unscaled auxiliary output shows, named by the output's UnscaledAuxSourceId: an
    /// input, an output layer (a scaler) or a mix effect.
    /// </summary>
    public enum UnscaledAuxSourceType
    {
        Input,
        OutputLayer,
        MixEffect
    }
}
