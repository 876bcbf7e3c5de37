namespace FenvoRix
{
    /// <summary>The scale module temperatures are shown in.</summary>
    public enum TemperatureFormat
    {
        Fahrenheit,
        Celsius
    }
}
