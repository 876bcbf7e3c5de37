namespace CDS.Drawing
{
    /// <summary>Height of a drawn title: 50, 100 or 150 pixels at a height of 768.</summary>
    public enum TextSize
    {
        Small,
        Normal,
        Large,
    }
}
