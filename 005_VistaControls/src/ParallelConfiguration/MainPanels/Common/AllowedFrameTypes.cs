using Vista.SystemManager;

namespace Vista.Controls.ParallelConfiguration.MainPanels.Common
{
    /// <summary>
    /// Various allowed frame types
    /// </summary>
    public enum AllowedFrameTypes
    {
        /// <summary>
        /// Permit only Spyder frames in the system
        /// </summary>
        Spyder,

        /// <summary>
        /// Permit only Cricket frames in the system
        /// </summary>
        Cricket,

        /// <summary>
        /// Permit both Spyder and Cricket frames in the system
        /// </summary>
        Both
    }
}
