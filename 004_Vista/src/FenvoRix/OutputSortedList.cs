/*
 * Keeps output items sorted by integer ID. Null items are skipped on add, a missing ID reads as
 * null, and enumeration yields the items themselves rather than key/value entries.
 */
using System.Collections;
using System.Collections.Generic;

namespace FenvoRix
{
    public class OutputSortedList : SortedList
    {
        public void Add(int ID, OutputBase OutputItem)
        {
            if (OutputItem == null)
                return;

            base.Add(ID, OutputItem);
        }

        public void Remove(int ID)
        {
            base.Remove(ID);
        }

        public OutputBase this[int ID]
        {
            // A missing ID yields null instead of throwing.
            get { return (ContainsKey(ID)) ? base[ID] as OutputBase : null; }
        }

        new public System.Collections.IEnumerator GetEnumerator()
        {
            return Values.GetEnumerator();
        }
    }
}
