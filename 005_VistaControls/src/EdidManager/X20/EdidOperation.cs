namespace Vista.Controls.EdidManager.X20
{
    /// <summary>
    /// Lists the set of main resultant work of the EDID manager program
    /// </summary>
    public enum EdidOperation
    {
        /// <summary>
        /// Save factory EDID data (that has been grossly edited by the user already) from the x20
        /// to the user's hard disk.
        /// </summary>
        SaveToDisk,
        /// <summary>
        /// Programs an x20's input with selected EDID block
        /// </summary>
        ProgramInput,
        /// <summary>
        /// Verify that an x20's input contains specified EDID data block
        /// </summary>
        VerifyInput
    }

    /// <summary>
    /// Available values for saving and loading operation 
    /// </summary>
    public enum FactoryEdidFormat
    {
        /// <summary>
        /// Analog signal mode
        /// </summary>
        Analog,

        /// <summary>
        /// Digital signal mode
        /// </summary>
        Digital
    }
      
    /// <summary>
    /// Possible values for operation such as: saving, program, verify
    /// </summary>
    public enum OperationResult
    {
        /// <summary>
        /// Operation has not yet been performed
        /// </summary>
        NotRun,

        /// <summary>
        /// Operation succeed
        /// </summary>
        Success,

        /// <summary>
        /// Operation encounters error
        /// </summary>
        Error
    }
}
