using FenvoRix;

namespace WpfControls
{
    /// <summary>
    /// Spyder is zero, so it is the value of an unset field. CricketURS is 1.
    /// </summary>
    public enum EnvironmentType
    {
        Spyder = 0,
        CricketURS,
        /// <summary>The Advanced client program.</summary>
        Advanced
    }
}
