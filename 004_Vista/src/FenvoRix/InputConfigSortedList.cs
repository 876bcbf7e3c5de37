/*
 * Keeps InputConfig items in a SortedList keyed by integer ID, so enumeration and GetByIndex
 * follow ascending ID order. Add either assigns a free ID or overwrites an existing entry in
 * place, and the lookups return null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vista.Diagnostics;
using System.Drawing.Design;
using System.Collections;
using FenvoRix;

namespace FenvoRix
{
    #region InputConfigSortedList: Input Config collection ................
    [Serializable]
    public class InputConfigSortedList : SortedList
    {
        public InputConfigSortedList()
            : base() { }

        /// <summary>
        /// Returns the ID used, or -1 for a null item. A negative ID picks the lowest free key:
        /// with keys 0, 1 and 3 it picks 2. The chosen ID is written back onto the caller's item.
        /// An existing key has its stored object updated through CopyFrom, and a new key stores a
        /// Clone, so the list never holds the caller's object.
        /// </summary>
        public int Add(int ID, InputConfig InputConfigItem)
        {
            if (InputConfigItem == null)
                return -1;

            int UseID = ID;

            if (UseID < 0)
            {
                UseID = 0;
                while (base.ContainsKey(UseID))
                    UseID++;
            }

            InputConfigItem.ID = UseID;

            if (base.ContainsKey(UseID))
            {
                (base[UseID] as InputConfig).CopyFrom(InputConfigItem);
            }
            else
            {
                base.Add(UseID, InputConfigItem.Clone());
            }

            return UseID;
        }

        public void Remove(int ID)
        {
            if (base.ContainsKey(ID))
                base.Remove(ID);
        }

        public InputConfig this[int ID]
        {
            get { return (base.ContainsKey(ID)) ? (InputConfig)base[ID] : null; }
        }

        public InputConfig GetByIndex(int index)
        {
            if (index < 0 || index >= base.Count)
                return null;

            return (InputConfig)base.GetByIndex(index);
        }

        /// <summary>
        /// Yields the stored InputConfig values, not key/value entries.
        /// </summary>
        public IEnumerator GetEnumerator()
        { return this.Values.GetEnumerator(); }
    }
    #endregion
}
