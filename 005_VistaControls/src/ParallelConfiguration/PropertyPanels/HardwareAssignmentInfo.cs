namespace Vista.Controls.ParallelConfiguration.PropertyPanels
{
    /// <summary>
    /// Represents the hardware assignment info to send to the property panel
    /// </summary>
    public class HardwareAssignmentInfo : Vista.Controls.InfoBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="renewalGroupID"></param>
        public HardwareAssignmentInfo(int renewalGroupID)
            :
            base(string.Empty, renewalGroupID)
        {

        }
    }
}
