namespace FenvoRix
{
    /// <summary>What a content names: a source, or an audio file (named by its file).</summary>
    public enum ContentType
    {
        Source,
        AudioFile
    }
}
