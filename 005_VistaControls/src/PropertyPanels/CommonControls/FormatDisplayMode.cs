namespace Vista.Controls.PropertyPanels.CommonControls
{
    /// <summary>
    /// Which formats a FormatList offers: the factory formats (with the VESA choice) or the
    /// user's own formats.
    /// </summary>
    public enum FormatDisplayMode
    {
        FactoryFormats,
        UserFormats
    }

    /// <summary>
    /// Whether a FormatList picks an input or an output format; the VESA size limits differ.
    /// </summary>
    public enum FormatIOType
    {
        Input,
        Output
    }
}
