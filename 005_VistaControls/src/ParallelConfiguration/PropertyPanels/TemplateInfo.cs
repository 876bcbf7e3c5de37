namespace Vista.Controls.ParallelConfiguration.PropertyPanels
{
    /// <summary>
    /// Represents the template page info to send to the property panel
    /// </summary>
    public class TemplateInfo : Vista.Controls.InfoBase
    {
        /// <summary>
        /// Uses -1 for the ID because the template page has no configuration item.
        /// </summary>
        public TemplateInfo()
            :
            base(string.Empty, -1)
        {

        }
    }
}
