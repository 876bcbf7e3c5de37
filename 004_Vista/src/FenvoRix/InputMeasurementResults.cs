namespace FenvoRix
{
    /// <summary>
    /// What measuring an input found: whether a signal is connected at all, and the input
    /// configuration of the format list that best fits the measured timing (null when none was
    /// found).
    /// </summary>
    public class InputMeasurementResults
    {
        public bool ConnectionDetected;
        public InputConfig BestMatch;
    }
}
