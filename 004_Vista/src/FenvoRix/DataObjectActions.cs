namespace FenvoRix
{
    /// <summary>
    /// Change types a data object change is read by when an editor reloads what it shows: Editing
    /// when a background content was edited, LoadFromDb when the data was loaded anew (every
    /// category, or a content added).
    /// </summary>
    public static class DataObjectActions
    {
        public const DataTypes Editing = DataTypes.BackgroundContentReplaced;
        public const DataTypes LoadFromDb = DataTypes.All | DataTypes.BackgroundContentAdded;
    }
}
