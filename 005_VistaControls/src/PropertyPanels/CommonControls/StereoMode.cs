namespace Vista.Controls.PropertyPanels.CommonControls
{
    /// <summary>
    /// Defines the Stereo Modes available for outputs.
    /// </summary>
    public enum StereoMode
    {
        /// <summary>
        /// Stereo mode not available or supported.
        /// </summary>
        Off,
        /// <summary>
        /// Passive stereo operation.
        /// </summary>
        Passive,
        /// <summary>
        /// Active stereo operation.
        /// </summary>
        Active,
        /// <summary>
        /// Interleaved.
        /// </summary>
        Interleaved,
    }
}
