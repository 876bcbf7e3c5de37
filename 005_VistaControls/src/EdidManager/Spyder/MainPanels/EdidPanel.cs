namespace Vista.Controls.EdidManager.Spyder.MainPanels
{
    /// <summary>
    /// Unique values identifying an EDID manager panel
    /// </summary>
    public enum EdidPanel
    {
        /// <summary>
        /// Panel welcoming the user to the EDID manager and displaying
        /// initial workflow options
        /// </summary>
        Welcome,

        /// <summary>
        /// Panel used when recording EDID data
        /// </summary>
        Record,

        /// <summary>
        /// Panel used when programming EDID data into a Spyder input
        /// </summary>
        Program,

        /// <summary>
        /// Panel used when editing EDID data
        /// </summary>
        Edit,

        /// <summary>
        /// Panel used when saving EDID data to a file
        /// </summary>
        Save,

        /// <summary>
        /// Panel used when loading EDID data from a file
        /// </summary>
        Load,

        /// <summary>
        /// Panel used when all work is complete
        /// </summary>
        Finished
    }


    /// <summary>
    /// Type of dialog locked/required by the caller
    /// </summary>
    public enum DialogType
    {
        /// <summary>
        /// Dialog was saving EDID
        /// </summary>
        SaveDialog,
        /// <summary>
        /// Dialog was loading EDID
        /// </summary>
        LoadDialog
    }
}
