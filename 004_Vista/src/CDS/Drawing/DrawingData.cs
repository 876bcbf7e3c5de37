namespace CDS.Drawing
{
    /// <summary>
    /// The layout the drawing generator works out for a border/shadow picture: the whole size
    /// and where the source, border, content, shadow and title go in it, and whether a limit
    /// (maximum size or pixels) made it cut something.
    /// </summary>
    public class DrawingData
    {
        public DrawingData(Size totalSize, Rectangle sourceBounds, Rectangle borderBounds, Rectangle contentBounds,
            Rectangle shadowBounds, Rectangle textBounds, bool exceededMaxSize)
        {
            TotalSize = totalSize;
            SourceBounds = sourceBounds;
            BorderBounds = borderBounds;
            ContentBounds = contentBounds;
            ShadowBounds = shadowBounds;
            TextBounds = textBounds;
            ExceededMaxSize = exceededMaxSize;
        }

        public Size TotalSize { get; }

        public Rectangle SourceBounds { get; }

        public Rectangle BorderBounds { get; }

        public Rectangle ContentBounds { get; }

        public Rectangle ShadowBounds { get; }

        public Rectangle TextBounds { get; }

        public bool ExceededMaxSize { get; }
    }
}
