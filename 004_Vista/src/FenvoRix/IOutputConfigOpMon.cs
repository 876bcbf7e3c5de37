namespace FenvoRix
{
    /// <summary>An output configuration that can become an operator monitor of a pixel space.</summary>
    public interface IOutputConfigOpMon
    {
        /// <summary>Shows the program pixel space and its preview (may be null) on the monitor.</summary>
        void SetAsOpMon(PixelSpace program, PixelSpace preview);
    }
}
