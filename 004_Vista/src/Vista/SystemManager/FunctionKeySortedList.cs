using System;
using System.Collections;
using Vista.SystemManager;


namespace Vista.SystemManager
{
    /// <summary>
    /// obselete
    /// </summary>
    [Serializable]
    public class FunctionKeySortedList : SortedList
    {
        #region Contruction

        public FunctionKeySortedList()
        {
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
    }
}
