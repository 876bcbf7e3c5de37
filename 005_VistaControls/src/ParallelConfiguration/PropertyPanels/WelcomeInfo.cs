namespace Vista.Controls.ParallelConfiguration.PropertyPanels
{
    /// <summary>
    /// Represents the welcome page info to send to the property panel
    /// </summary>
    public class WelcomeInfo : Vista.Controls.InfoBase
    {
        /// <summary>
        /// Passes -1 as the ID so that no configuration item is selected.
        /// </summary>
        public WelcomeInfo()
            :
            base(string.Empty, -1)
        {

        }
    }
}
