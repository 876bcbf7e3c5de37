namespace Vista.SystemManager.TestModules
{
    /// <summary>
    /// The FilterMode specifies how the listview should filter for specific values.
    /// </summary>
    public enum FilterMode
    {
        None,
        Enabled,
        /// <summary>
        /// Filters the listview to elements counted as defective but not failed.
        /// </summary>
        Errors //Errors are DEFECTIVE, but not FAILED.
    }
}
