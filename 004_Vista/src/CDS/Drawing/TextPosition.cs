namespace CDS.Drawing
{
    /// <summary>Where a drawn title sits along the top or the bottom of the layer.</summary>
    public enum TextPosition
    {
        Left,
        Center,
        Right,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }
}
