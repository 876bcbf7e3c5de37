namespace FenvoRix
{
    /// <summary>
    /// A feature that a frame model may or may not have; asked through ModelInfo.HasCapability.
    /// </summary>
    public enum ModelCapability
    {
        /// <summary>The background image mixer (the Mix BG function key) runs on the frame.</summary>
        BackgroundMixEffect,

        /// <summary>Stills are loaded straight onto layers (the Still function key).</summary>
        SfpStillsGrid,

        /// <summary>Layers can be frozen (the simulator's Toggle Freeze).</summary>
        Freeze,

        /// <summary>An input's colour levels (brightness, contrast, hue, saturation) apply.</summary>
        ColorEffects,

        /// <summary>An input can be colour or luma keyed.</summary>
        ChromaKeying,

        /// <summary>The frame can be its system's master (not only a passive slave).</summary>
        Master,

        /// <summary>
        /// Test patterns are drawn as bitmaps and loaded as a layer's still (the layer panel's
        /// test pattern section), rather than made by a generator in the input hardware.
        /// </summary>
        BitmapTestPattern,
    }
}
