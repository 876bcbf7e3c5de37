namespace Vista.SystemManager.Net
{
    /// <summary>
    /// How a slide (a layer recalled by a slide layout, or an element with a built-in entrance
    /// or exit) comes on or goes off. None means no built-in transition, Cut shows it at once
    /// and Remove takes the layer off; the others are the effects SlideEffectBuilder builds.
    /// </summary>
    public enum SlideTransitionType
    {
        None,
        Cut,
        Remove,
        Fade,
        Ascend,
        Descend,
        Compress,
        Expand,
        CurveUp,
        RiseUp,
        EaseIn,
        FadedZoom,
        Glide,
        Magnify,
        SpiralIn,
        Stretch,
        Zoom
    }

    /// <summary>What a slide shows: a source through a layer input, or a still image file.</summary>
    public enum SlideContentType
    {
        Source,
        Still
    }
}
