using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace FenvoRix
{
    /// <summary>
    /// A SortedList of items keyed by their ID, read as a collection of the items: enumerating it
    /// gives the items in ID order, and the indexer gives the item with that ID or null. The ID of
    /// an added item is its ID (or Id) field or property.
    /// </summary>
    [Serializable]
    public class SortedCollection<T> : SortedList, IEnumerable<T> where T : class
    {
        public SortedCollection()
        {
        }

        /// <summary>A collection holding the entries of the list, under the same keys.</summary>
        public SortedCollection(IDictionary entries)
            : base(entries)
        {
        }

        public T this[int id]
        {
            get { return (T)base[id]; }
            set { base[id] = value; }
        }

        public bool ContainsID(int id)
        {
            return ContainsKey(id);
        }

        /// <summary>Adds the item under its ID.</summary>
        public void Add(T item)
        {
            Add(idOf(item), item);
        }

        public new IEnumerator<T> GetEnumerator()
        {
            foreach (object item in Values)
                yield return (T)item;
        }

        private static int idOf(T item)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            Type type = item.GetType();
            PropertyInfo property = type.GetProperty("ID", flags);
            if (property != null)
                return Convert.ToInt32(property.GetValue(item, null));
            FieldInfo field = type.GetField("ID", flags);
            if (field != null)
                return Convert.ToInt32(field.GetValue(item));
            throw new ArgumentException(type.Name + " has no ID.");
        }
    }
}
