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
        /// <summary>
        /// Both eyes side by side in one input.
        /// </summary>
        SideBySide,
        /// <summary>
        /// Both eyes one above the other in one input.
        /// </summary>
        TopBottom,
    }
}
