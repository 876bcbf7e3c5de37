/*
 * Keeps Source objects in a SortedList keyed by name, so entries stay in key order and positional
 * indexing follows that order. Adding under an existing name replaces the old entry. Both indexers
 * return null instead of throwing for unknown names or out-of-range positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FenvoRix
{
    [Serializable]
    public class SourceSortedList : SortedList
    {
        public SourceSortedList()
        { }

        public void DemoPopulate(int Count)
        {
            // Clearing first makes repeated calls replace the list. Keys sort as strings, so with
            // Count 12, "Source 10" comes before "Source 2".
            this.Clear();

            for (int i = 0; i < Count; i++)
            {
                string name = "Source " + (i + 1);
                this.Add(name, new Source(name, i, 0, i));
            }
        }

        /// <summary>
        /// Add an item based on sourceitem.name
        /// </summary>
        /// <param name="SourceItem"></param>
        public void Add(Source SourceItem)
        {
            if (SourceItem == null) return;

            Add(SourceItem.Name, SourceItem);
        }

        public void Add(string Name, Source SourceItem)
        {
            // The base Add throws on a duplicate key, so removing first turns a repeated name into
            // a replacement.
            if (this.ContainsKey(Name)) Remove(Name);

            base.Add(Name, SourceItem);
        }

        public void Remove(string Name)
        {
            if (this.ContainsKey(Name)) base.Remove(Name);
        }

        public Source this[string Name]
        {
            get
            {
                // Testing for null first keeps the lookup from throwing on a null key.
                if (string.IsNullOrEmpty(Name) || !this.ContainsKey(Name)) return null;

                return (Source)base[Name];
            }
        }

        public Source this[int Index]
        {
            get
            {
                if (Index < 0 || Index >= this.Count) return null;

                return (Source)base.GetByIndex(Index);
            }
        }


        /// <summary>
        /// Needed so array can be used by xmlserializable
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public new Source GetByIndex(int Index)
        {
            return this[Index];
        }
        /// <summary>
        /// Enumerates the stored values instead of the key/value entries
        /// </summary>
        /// <returns></returns>
        public new IEnumerator GetEnumerator()
        {
            // This hides the base enumerator, so foreach yields Source values only through a
            // SourceSortedList reference. Through a SortedList or IEnumerable reference it still
            // yields DictionaryEntry items.
            return this.Values.GetEnumerator();
        }
    }
}
