/*
 * Maps each test pattern category to the pattern types listed under it. A new array is built on
 * every call, so a list one caller holds is not shared with the next call.
 */
using System.Collections.Generic;

namespace FenvoRix
{
    public static class TestPatternCategoryExtensions
    {
        /// <summary>The test pattern types listed under a category, in list order.</summary>
        public static IEnumerable<TestPatternType> GetTypes(this TestPatternCategory category)
        {
            switch (category)
            {
                case TestPatternCategory.Geometric:
                    return new[] { TestPatternType.Main, TestPatternType.Crosshatch, TestPatternType.Dots };
                case TestPatternCategory.Color:
                    return new[] { TestPatternType.ColorBars, TestPatternType.Color, TestPatternType.GrayScale, TestPatternType.Gradient };
                case TestPatternCategory.Pixel:
                    return new[] { TestPatternType.HorizontalGrill, TestPatternType.VerticalGrill };
                case TestPatternCategory.Stereoscopic:
                    return new[] { TestPatternType.StereoLeftRight, TestPatternType.StereoTopBottom };
                // A value outside the four named categories, such as one cast from an integer,
                // gets an empty list rather than an exception.
                default:
                    return new TestPatternType[0];
            }
        }
    }
}
