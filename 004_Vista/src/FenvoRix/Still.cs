using System;

namespace FenvoRix
{
    /// <summary>
    /// A still image named by its file in the image folder (the name of its still register), as
    /// put on a mix effect bus; the file is also its thumbnail.
    /// </summary>
    [Serializable]
    public class Still : IVideoContent
    {
        public string Name = string.Empty;

        public Still(string name)
        {
            Name = name;
        }

        string IVideoContent.Name => Name;

        string IVideoContent.Thumbnail => Name;
    }
}
