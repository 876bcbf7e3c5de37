using System.Collections.Generic;
using System.Linq;

namespace Vista.Extensions
{
    /// <summary>
    /// Sequence helpers of the grids and the display simulator.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The first value at or after start that the sequence does not hold: for 0, 1, 3 and a
        /// start of 0 it is 2.
        /// </summary>
        public static int GetFirstAvailableValue(this IEnumerable<int> usedValues, int start)
        {
            var used = new HashSet<int>(usedValues);
            int value = start;
            while (used.Contains(value))
                value++;
            return value;
        }

        /// <summary>
        /// True when both sequences hold the same values the same number of times, in any order.
        /// </summary>
        public static bool ContentEqual<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
                return ReferenceEquals(first, second);
            var a = first.ToList();
            var b = second.ToList();
            if (a.Count != b.Count)
                return false;
            foreach (T item in a)
            {
                if (!b.Remove(item))
                    return false;
            }
            return true;
        }

        /// <summary>True when index is a valid position in the list (0 to Count - 1).</summary>
        public static bool WithinCount<T>(this IList<T> list, int index)
        {
            return list != null && index >= 0 && index < list.Count;
        }
    }
}
