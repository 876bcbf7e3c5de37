namespace Vista.Controls.Diagnostics.LLDiag
{
    /// <summary>
    /// Event handler for scriptschanged event.
    /// </summary>
    public delegate void DataElementHandler(DataElementEventArgs e);
    /// <summary>
    /// Event handler for scriptsreceived event.
    /// </summary>
    public delegate void DataElementArrayHandler(DataElement[] elements);
}
