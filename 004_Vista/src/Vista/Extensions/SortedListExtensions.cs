/*
 * Reshapes a SortedList to a wanted key set or to mirror another SortedList, compares two lists
 * key by key, and looks up values with a null fallback. EnsureSize adds default-constructed values
 * for missing keys and drops extra ones. UpdateList copies non-null source entries into the
 * target: value types by assignment, reference types through a caller-supplied copy handler. It
 * then trims target keys that the source lacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenvoRix;

namespace Vista.Extensions
{
    public static class SortedListExtensions
    {
        public static void EnsureSize<T>(this SortedList<int, T> targetList, int newItemCount) where T : new()
        {
            // Builds keys 0 to newItemCount - 1; for example, 3 gives 0, 1 and 2. A negative count
            // throws from the List constructor.
            List<int> expectedKeys = new List<int>(newItemCount);
            for (int i = 0; i < newItemCount; i++)
                expectedKeys.Add(i);

            EnsureSize<int, T>(targetList, expectedKeys);
        }

        public static void EnsureSize<TKey, TValue>(this SortedList<TKey, TValue> targetList, IEnumerable<TKey> expectedKeys) where TValue : new()
        {
            foreach (TKey key in expectedKeys)
            {
                // Existing entries keep their values; only absent keys get a new TValue().
                if (!targetList.ContainsKey(key))
                    targetList.Add( key, new TValue());
            }

            // dont let the list grow larger than expected
            int expectedCount = expectedKeys.Count();
            // Example: keys {1, 5} with expected {0, 1, 2} become {0, 1, 2, 5} after the adds, so
            // the count 4 exceeds 3 and key 5 is removed. The keys are collected into a list first
            // because removing while enumerating Keys would break the enumeration.
            if (targetList.Count > expectedCount)
            {
                IEnumerable<TKey> removable = targetList.Keys.Where(key => !expectedKeys.Contains(key)).ToList();
                foreach (TKey item in removable)
                    targetList.Remove(item);
            }
        }

        public static void UpdateList<TKey, TValue>(this SortedList<TKey, TValue> targetList, SortedList<TKey, TValue> sourceList)
            where TKey : IComparable
            where TValue : new()
        {
            // Assigning to the lambda parameter does not reach the target list, so for reference
            // types the entries are then assigned directly from the source list.
            UpdateList<TKey, TValue>(targetList, sourceList, (sourceItem, targetItem) => 
            {
                targetItem = sourceItem;
            });
            // For reference types the net effect is that the target holds the source's own
            // objects, not copies; a null source entry leaves the target entry as it was.
            if (sourceList != null)
                foreach (TKey id in sourceList.Keys)
                    if (sourceList[id] != null)
                        targetList[id] = sourceList[id];
        }

        // summary
        // doesnt make a deep copy.  copyHandler is required to do the copying.
        public static void UpdateList<TKey, TValue>(this SortedList<TKey, TValue> targetList, SortedList<TKey, TValue> sourceList, ListItemCopyHandler<TValue> copyHandler)
            where TKey : IComparable
            where TValue : new()
        {
            if (sourceList == null)
                return;

            // Value types are copied by assignment, so copyHandler is never called for them.
            bool typeIsValueType = typeof(TValue).IsValueType;

            foreach (TKey id in sourceList.Keys)
            {
                TValue s = sourceList[id];
                if (s != null)
                {
                    if (!targetList.ContainsKey(id))
                    {
                        // For reference types a fresh TValue is created and filled by copyHandler,
                        // so the added object is separate from the source entry; existing target
                        // entries are filled in place instead.
                        TValue m = new TValue();
                        if (typeIsValueType)
                            m = s;
                        else
                            copyHandler(s, m);
                        targetList.Add(id, m);
                    }
                    else
                    {
                        if (typeIsValueType)
                            targetList[id] = s;
                        else
                            copyHandler(s, targetList[id]);
                    }
                }
            }

            if (targetList.Count > sourceList.Count)
            {
                // Keys stay sorted, so removing at index i shifts the next key into i, and i only
                // advances past kept keys. Example: target {1, 2, 3} and source {2, 3}: key 1 is
                // removed at index 0, the count drops to 2 and the loop stops.
                for (int i = 0; targetList.Count > sourceList.Count; )
                {
                    TKey key = targetList.Keys[i];
                    if (sourceList.ContainsKey(key))
                        i++;
                    else
                        targetList.RemoveAt(i);
                }
            }
        }

        /// <summary>The value under the key, or null when the key is not there.</summary>
        public static TValue GetValueOrNull<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : class
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : null;
        }

        public static bool Equals<TValue>(this SortedList<int, TValue> targetList, SortedList<int, TValue> sourceList, ListItemIDHandler<TValue> itemIDFinder)
        {
            // Compares items with their own Equals by passing it as the handler to the overload
            // below.
            return targetList.Equals(sourceList, (item1, item2) =>
            {
                return item1.Equals(item2);
            });
        }

        // summary:
        // Lists are equal when they have the same number of items and same key->item ordering.
        // Items are equal when items.Equal returns true
        public static bool Equals<TValue>(this SortedList<int, TValue> targetList, SortedList<int, TValue> sourceList, ListItemEqualsHandler<TValue> equalsHandler)
        {
            // A null source or a different item count is unequal.
            if( sourceList == null || sourceList.Count != targetList.Count)
                return false;

            int count = sourceList.Count;
            for(int i = 0; i < count; i++)
            {
                // SortedList keeps keys in ascending order, so lists with the same keys have them
                // at the same index.
                int sourceKey = sourceList.Keys[i];
                int targetKey = targetList.Keys[i];

                if( sourceKey != targetKey)
                    return false;

                TValue s = sourceList[sourceKey];
                TValue t = targetList[targetKey];

                // Two null items count as equal, while one null against a value is unequal, so
                // equalsHandler only ever sees two non-null items.
                if(s != null || t != null)
                {
                    if(s == null || t == null)
                        return false;
                    if(!equalsHandler(s, t))
                        return false;
                }
            }
            return true;
        }
    }
}
