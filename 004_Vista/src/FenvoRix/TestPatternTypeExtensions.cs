using System;

namespace FenvoRix
{
    /// <summary>Converts between the type clients send and the type a TestPattern draws, by name.</summary>
    public static class TestPatternTypeExtensions
    {
        public static TestPatterns.TestPatternType ToTestPatternType(this TestPatternType type)
        {
            return (TestPatterns.TestPatternType)Enum.Parse(typeof(TestPatterns.TestPatternType), type.ToString());
        }

        public static TestPatternType ToDataTestPatternType(this TestPatterns.TestPatternType type)
        {
            return (TestPatternType)Enum.Parse(typeof(TestPatternType), type.ToString());
        }
    }
}
