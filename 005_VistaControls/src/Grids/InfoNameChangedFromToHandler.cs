namespace Vista.Controls.Grids
{
    /// <summary>
    /// Raised by InfoDataModel before an edited name is stored, with the old and the new name.
    /// </summary>
    public delegate void InfoNameChangedFromToHandler(string fromName, string toName);
}
