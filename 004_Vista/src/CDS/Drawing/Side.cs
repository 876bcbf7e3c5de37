namespace CDS.Drawing
{
    /// <summary>
    /// Where something is placed against an edge: on one side, inside the edge (Internal), outside
    /// it (External), or nowhere in particular (None: inside the content).
    /// </summary>
    public enum Side
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        Internal,
        External,
    }
}
