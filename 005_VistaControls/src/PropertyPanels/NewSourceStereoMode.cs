namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// Defines the stereo options available when creating new sources.
    /// </summary>
    public enum NewSourceStereoMode
    {
        /// <summary>
        /// Stereo is off.
        /// </summary>
        Off,
        /// <summary>
        /// Passive stereo.
        /// </summary>
        Passive,
        /// <summary>
        /// Active stereo.
        /// </summary>
        Active,
        /// <summary>
        /// Side-by-side stereo
        /// </summary>
        Interleaved,
    }
}
