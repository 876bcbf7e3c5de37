using System;

namespace FenvoRix
{
    /// <summary>A content a script element shows: its name and what kind of content it is.</summary>
    [Serializable]
    public class ContentData
    {
        public string Name = string.Empty;
        public ContentType Type = ContentType.Source;
    }
}
