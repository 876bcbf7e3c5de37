namespace FenvoRix
{
    /// <summary>
    /// The processor models of the SpyderModel catalog. Custom is a model given by its own layer
    /// and output counts, Unknown is a frame whose model was not read yet, and Virtual a frame
    /// without hardware. A frame sends its model as one byte.
    /// </summary>
    public enum SpyderModels : byte
    {
        Unknown,
        Custom,
        Virtual,
        Spyder_380,
        Spyder_335,
        Spyder_368,
        Spyder_371,
        Spyder_374,
        Spyder_362,
        Spyder_365,
        Spyder_353,
        Spyder_344,
        Spyder_326,
        Spyder_308,
        Spyder_359,
        Spyder_3410,
        Spyder_240,
        Spyder_234,
        Spyder_231,
        Spyder_225,
        Spyder_222,
        Spyder_213,
        Spyder_207,
        Spyder_204,
        X20_0808,
        X20_1608
    }

    public static class SpyderModelsExtensions
    {
        /// <summary>
        /// True for the X20 frames (Cricket hardware), false for the Spyder models.
        /// </summary>
        public static bool IsX20Frame(this SpyderModels model)
        {
            return model == SpyderModels.X20_0808 || model == SpyderModels.X20_1608;
        }

        /// <summary>
        /// True for the Spyder models (Spider hardware); false for X20 frames, custom, virtual
        /// and unknown frames.
        /// </summary>
        public static bool IsSpyderFrame(this SpyderModels model)
        {
            return model >= SpyderModels.Spyder_380 && model <= SpyderModels.Spyder_204;
        }
    }
}
