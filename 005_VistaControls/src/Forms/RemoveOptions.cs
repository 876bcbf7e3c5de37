namespace Vista.Controls.Forms
{
    /// <summary>
    /// What RemovePageDialog was told to do with the keys of the page being removed.
    /// </summary>
    public enum RemoveOptions
    {
        /// <summary>Remove the keys together with the page.</summary>
        Remove,

        /// <summary>Move the keys to another page (SelectedMoveToPage) first.</summary>
        MoveToPage,
    }
}
