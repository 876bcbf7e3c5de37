using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vista.SystemManager;


namespace Vista.SystemManager
{
    /// <summary>
    /// obselete
    /// </summary>
    [Serializable]
    public class FunctionKeySortedList : SortedList, IEnumerable<FunctionKey>
    {
        #region Contruction

        public FunctionKeySortedList()
        {
        }

        /// <summary>
        /// A list of the given keys, each under its own ID (as a drag of selected keys carries
        /// them).
        /// </summary>
        public FunctionKeySortedList(IEnumerable<FunctionKey> keys)
        {
            foreach (FunctionKey key in keys)
                Add(key);
        }
        #endregion

        #region Interface
        /// <summary>
        /// Add FunctionKey to the List
        /// </summary>
        /// <param name="functionKey">Key to add</param>
        public void Add(Int32 id, FunctionKey functionKey)
        {
            //NOTE: This is called by the BUTTONDIALOG so don't change
            if (functionKey != null)
            {
                // A negative id means the next free key should be assigned. SortedList keeps its
                // keys in ascending order, so the last key is the largest. For example, with
                // existing keys 0, 3 and 7 the new key is 8, and in an empty list it is 0.
                int key = id;
                if (key < 0)
                {
                    key = Count != 0 ? (Int32)this.GetKey(Count - 1) + 1 : 0;
                }
                // The key is written onto the function key itself, so its ID always matches its
                // position key in the list.
                functionKey.ID = key;
                    
                // An entry with the same key is replaced rather than rejected. Calling base.Add on
                // a duplicate key would throw.
                if (ContainsKey(key))
                    Remove(key);

                base.Add(key, functionKey);
            }
        }

        /// <summary>
        /// Adds the key under its own ID, replacing a key with the same ID.
        /// </summary>
        public void Add(FunctionKey functionKey)
        {
            if (functionKey != null)
                Add(functionKey.ID, functionKey);
        }

        /// <summary>
        /// Adds the key under the next free ID (one past the largest), writes that ID onto the
        /// key and returns it.
        /// </summary>
        public int AddNewID(FunctionKey functionKey)
        {
            Add(-1, functionKey);
            return functionKey.ID;
        }

        /// <summary>
        /// Whether the list holds a key with this key's ID.
        /// </summary>
        public bool Contains(FunctionKey functionKey)
        {
            return functionKey != null && ContainsKey(functionKey.ID);
        }
        #region Remove

        /// <summary>
        /// Remove FunctionKey from the List
        /// </summary>
        /// <param name="id">Key to remove</param>
        public void Remove(int id)
        {
            // Removing an id that is not present does nothing.
            if (ContainsKey(id))
                base.Remove(id);
        }
        #endregion

        #region Indexers

        /// <summary>
        /// Access FunctionKeys indirectly by id.
        /// </summary>
        public FunctionKey this[int id]
        {
            get
            {
                // A missing id returns null instead of throwing.
                return ContainsKey(id) ? base[id] as FunctionKey : null;
            }
        }

        /// <summary>
        /// An index outside the range 0 to Count-1 returns null instead of throwing.
        /// </summary>
        public FunctionKey GetByIndex(int index)
        {
            if (index < 0 || index >= this.Count)
                return null;

            return (FunctionKey)base.GetByIndex(index);
        }
        #endregion
        /// <summary>
        /// This is a linear search by page and key number combined as Page*1000+KeyID. For example,
        /// page 2 key 15 gives 2015. If two keys combine to the same number, the first one in
        /// sorted order is returned; if none match, the result is null.
        /// </summary>
        public FunctionKey GetAtKeyID(int ID)
        {
            FunctionKey f = null;
            int i;
            foreach (FunctionKey v in Values)
            {
                i = v.Page * 1000 + v.KeyID;
                if (i == ID)
                {
                    f = v;
                    break;
                }
            }
            return f;
        }
        #endregion

        /// <summary>
        /// Enumerates the keys (the values) in ID order, as CommandKeySortedList does.
        /// </summary>
        public new IEnumerator<FunctionKey> GetEnumerator()
        {
            return Values.Cast<FunctionKey>().GetEnumerator();
        }
    }
}
