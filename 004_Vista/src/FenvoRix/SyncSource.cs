namespace FenvoRix
{
    /// <summary>What a frame times its video from: its own clock, or an external genlock signal.</summary>
    public enum SyncSource
    {
        Internal,
        Genlock
    }
}
