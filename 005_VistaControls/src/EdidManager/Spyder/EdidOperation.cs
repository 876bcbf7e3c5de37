namespace Vista.Controls.EdidManager.Spyder
{
    /// <summary>
    /// Describes the main work that the EDID manager is intended to do
    /// </summary>
    public enum EdidOperation
    {
        /// <summary>
        /// Manager is recording EDID data for later use
        /// </summary>
        RecordEdid,
        /// <summary>
        /// Manager is programming a Spyder input from previously loaded EDID block
        /// </summary>
        ProgramEdid,
        /// <summary>
        /// Manager is verifying that a Spyder input is programmed to the
        /// values displayed the loaded EDID block
        /// </summary>
        VerifyEdid,
    };
}
