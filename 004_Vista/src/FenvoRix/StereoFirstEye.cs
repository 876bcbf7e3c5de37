namespace FenvoRix
{
    /// <summary>Which eye a frame-sequential stereo input sends first.</summary>
    public enum StereoFirstEye
    {
        Left,
        Right
    }
}
