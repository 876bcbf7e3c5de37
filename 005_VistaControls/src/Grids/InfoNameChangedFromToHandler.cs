namespace Vista.Controls.Grids
{
    /// <summary>
    /// Tells that the user renamed an item in a grid from oldName to newName.
    /// </summary>
    public delegate void InfoNameChangedFromToHandler(string oldName, string newName);
}
