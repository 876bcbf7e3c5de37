using System;
using System.Collections.Generic;
using System.Collections;

namespace Vista.SystemManager
{
    /// <summary>
    /// This class is used to keep a list of CommandKey objects.
    /// </summary>
    [Serializable()]
    public class CommandKeySortedList : SortedList, IEnumerable<CommandKey>
    {
        public CommandKeySortedList()
        {
        }

        /// <summary>
        /// Adds a command key under the given ID.  A negative ID is replaced by one more than the
        /// highest ID in the list, or 0 if the list is empty.  An entry already stored under the
        /// ID is replaced.  The ID used will be set in the command key.
        /// </summary>
        /// <param name="id">Requested ID to use.</param>
        /// <param name="commandKey">Command key to add.</param>
        public void Add(Int32 id, CommandKey commandKey)
        {
            if (commandKey == null)
                return;

            Int32 useID = id;
            if (useID < 0)
            {
                // SortedList keeps keys in ascending order, so the last key is the highest; keys
                // 0, 3, 7 give 8.
                if (this.Count != 0)
                    useID = ((Int32)(this.GetKey(this.Count - 1))) + 1;
                else
                    useID = 0;
            }

            // The ID is written into the key before insertion, so the list key and CommandKey.ID
            // always match.
            commandKey.ID = useID;
            if (this.ContainsKey(useID))
            {
                // SortedList.Add throws on a duplicate key. Removing the old entry first is what
                // makes Add replace it.
                this.Remove(useID);
            }
            base.Add(useID, commandKey);
        }

        /// <summary>
        /// Adds the key under its own ID; a negative ID gets the next free one (see Add(id, key)).
        /// </summary>
        public void Add(CommandKey commandKey)
        {
            if (commandKey != null)
                Add(commandKey.ID, commandKey);
        }

        public void Remove(int id)
        {
            if (this.ContainsKey(id))
            {
                base.Remove(id);
            }
        }

        public CommandKey this[int id]
        {
            get
            {
                // Returns null for a missing ID instead of throwing.
                if (!this.ContainsKey(id))
                    return null;
                return base[id] as CommandKey;
            }
        }

        public CommandKey GetByIndex(int index)
        {
            if (index < 0 || index >= Count)
                return null;
            return (CommandKey)base.GetByIndex(index);
        }

        public CommandKey GetAtKeyID(int keyID)
        {
            foreach (CommandKey key in this.Values)
            {
                // Combined number is Page * 1000 + KeyID, so page 2, key 15 gives 2015. This is a
                // linear scan that returns the first match.
                int testKeyID = (key.Page * 1000) + key.KeyID;
                if (testKeyID == keyID)
                    return key;
            }
            return null;
        }

        /// <summary>
        /// Hides the non-generic enumerator and yields the command keys in ascending ID order.
        /// </summary>
        public new IEnumerator<CommandKey> GetEnumerator()
        {
            foreach (CommandKey key in Values)
                yield return key;
        }
    }
}
