using System;

namespace FenvoRix
{
    /// <summary>A still image shown as background content; FileName is the image's file.</summary>
    [Serializable]
    public class BackgroundStill : BackgroundContent
    {
        public string FileName = string.Empty;
    }
}
