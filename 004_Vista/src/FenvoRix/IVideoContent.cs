namespace FenvoRix
{
    /// <summary>
    /// Content a mix effect can put on its top or bottom bus: a source, a still, another mix
    /// effect or a background content. Name is what the bus records it by, Thumbnail the image
    /// that shows it.
    /// </summary>
    public interface IVideoContent
    {
        string Name { get; }
        string Thumbnail { get; }
    }
}
