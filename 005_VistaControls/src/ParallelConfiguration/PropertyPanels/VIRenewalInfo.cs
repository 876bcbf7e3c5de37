namespace Vista.Controls.ParallelConfiguration.PropertyPanels
{
    /// <summary>
    /// Represents the virtual renewal info to send to the property panel
    /// </summary>
    public class VIRenewalInfo : Vista.Controls.InfoBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id"></param>
        public VIRenewalInfo(int id)
            :
            base(string.Empty, id)
        {

        }
    }
}
