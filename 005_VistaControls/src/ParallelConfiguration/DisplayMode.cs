namespace Vista.Controls.ParallelConfiguration
{
    /// <summary>
    /// Display Modes used by the Parallel Configuration wizard 
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>
        /// Display only the logo on the stack controls
        /// </summary>
        Logo,

        /// <summary>
        /// Display only represented pixel spaces on the stack control
        /// </summary>
        PixelSpaces,

        /// <summary>
        /// Display both represented pixel spaces and partition colors on the stack control
        /// </summary>
        Partitions
    };
}
