/*
 * Keeps an ordered list of CommandKey values on top of CollectionBase, giving callers typed
 * signatures instead of object. Most members forward to the List wrapper, which runs
 * CollectionBase's On* hooks, while both AddRange overloads write to InnerList directly and skip
 * those hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace Vista.SystemManager
{
    public class CommandKeyCollection : CollectionBase
    {
        public CommandKeyCollection()
        {
        }

        /// <summary>
        /// Adds keys one at a time in sequence order through Add, so the hooks run for each item.
        /// </summary>
        public CommandKeyCollection(IEnumerable<CommandKey> keys)
        {
            foreach (CommandKey key in keys)
                Add(key);
        }

        public virtual bool IsFixed
        {
            get
            {
                return false;
            }
        }
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        public virtual CommandKey this[int index]
        {
            get
            {
                return (CommandKey)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        public virtual int IndexOf(CommandKey item)
        {
            return List.IndexOf(item);
        }
        /// <summary>
        /// Returns the new item's zero-based position, e.g. 2 when two keys were already present.
        /// </summary>
        public virtual int Add(CommandKey item)
        {
            return List.Add(item);
        }
        public virtual void Remove(CommandKey item)
        {
            List.Remove(item);
        }
        public virtual void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }
        public virtual void AddRange(CommandKeyCollection collection)
        {
            // Appends the other collection's elements, not the collection object, because AddRange
            // takes an ICollection and copies its items.
            InnerList.AddRange(collection);
        }
        public virtual void AddRange(CommandKey[] collection)
        {
            InnerList.AddRange(collection);
        }
        public virtual bool Contains(CommandKey item)
        {
            return List.Contains(item);
        }
        public virtual void Insert(int index, CommandKey item)
        {
            List.Insert(index, item);
        }
    }
}
