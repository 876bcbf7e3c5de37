using System;
using System.Collections.Generic;
using System.Linq;

namespace Vista.Extensions
{
    /// <summary>
    /// Small helpers that the controls call on strings, lists and values.
    /// </summary>
    public static class CommonExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>True for a null sequence or one without items.</summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        /// <summary>A sequence holding only this item.</summary>
        public static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            return new[] { item };
        }

        /// <summary>The value brought within min .. max.</summary>
        public static T Constrain<T>(this T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                return min;
            if (value.CompareTo(max) > 0)
                return max;
            return value;
        }
    }
}
