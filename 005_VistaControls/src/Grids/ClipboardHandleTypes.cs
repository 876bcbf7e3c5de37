namespace Vista.Controls.Grids
{
    /// <summary>
    /// The clipboard action a key grid asks its host to carry out.
    /// </summary>
    public enum ClipboardHandleTypes
    {
        Cut,
        Copy,
        Paste
    }
}
