namespace Vista.Controls.ParallelConfiguration.MainPanels.Common
{
    /// <summary>
    /// Selects the type of frame identification to use when looking up frame information databases 
    /// </summary>
    public enum FrameSelectionType
    {
        /// <summary>
        /// Virtual mode is deprecated, thus will cause exceptions when used
        /// </summary>
        Virtual,

        /// <summary>
        /// Used when selecting a strategy that does not require any frames to be selected to proceed
        /// </summary>
        None,

        /// <summary>
        /// Uses the IP address of the frame as documented in IPDatabase
        /// </summary>
        IPAddress
    }
}
