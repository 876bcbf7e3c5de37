namespace Vista.Controls.Diagnostics
{
    /// <summary>
    /// Handler used to refresh the displayed diagnostic results.
    /// </summary>
    public delegate void RefreshResultsDelegate();
}
