namespace CDS.Drawing
{
    /// <summary>How a border shape is fitted to the layer.</summary>
    public enum Stretch
    {
        /// <summary>The plain rectangle of the layer; no shape is stretched.</summary>
        None,
        /// <summary>The shape fills the layer at the key frame's aspect ratio.</summary>
        Fill,
        /// <summary>The shape keeps its own aspect ratio and fits in the layer.</summary>
        Uniform,
        /// <summary>The shape keeps its own aspect ratio and covers the layer.</summary>
        UniformToFill,
    }
}
