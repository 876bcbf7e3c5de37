using System;

namespace FenvoRix
{
    /// <summary>
    /// Content a background mix effect can show on a pixel space: a still (BackgroundStill) or a
    /// live source (BackgroundSource). ID is its own; PixelSpaceID is the pixel space it belongs to.
    /// </summary>
    [Serializable]
    public abstract class BackgroundContent : IVideoContent
    {
        public int ID = -1;
        public string Name = string.Empty;
        public string Thumbnail = string.Empty;
        public int PixelSpaceID = -1;

        string IVideoContent.Name => Name;

        string IVideoContent.Thumbnail => Thumbnail;
    }
}
