/*
 * Keeps output configurations in a SortedList keyed by integer ID, storing clones; lookups by a
 * missing ID or an out-of-range index return null instead of throwing, and enumeration yields the
 * stored items in key order.
 */
namespace FenvoRix
{
    using System;
    using System.Collections;

    /// <summary>
    /// Summary description for OutputConfigSortedList.
    /// </summary>
    [Serializable]
    public class OutputConfigSortedList : SortedList
    {
        #region Constructor

        public OutputConfigSortedList() : base() { }

        public void Add(int ID, OutputConfigBase OutputConfigItem)
        {
            if (OutputConfigItem == null)
                return;

            int key = ID;
            // A negative ID takes one past the last key, which is the largest since keys sort
            // ascending: keys 0, 3, 7 give 8; an empty list gives 0.
            if (key < 0)
                key = this.Count == 0 ? 0 : (int)this.GetKey(this.Count - 1) + 1;

            // Stamped on the caller's item before cloning, so both it and the stored clone carry
            // the final key.
            OutputConfigItem.ID = key;

            if (base.ContainsKey(key))
                this.Remove(key);

            base.Add(key, OutputConfigItem.Clone());
        }

        public void Remove(int ID)
        {
            if (base.ContainsKey(ID))
                base.Remove(ID);
        }

        public new OutputConfigBase this[int ID]
        {
            get
            {
                if (!base.ContainsKey(ID))
                    return null;
                return base[ID] as OutputConfigBase;
            }
        }

        public new OutputConfigBase GetByIndex(int index)
        {
            if (index < 0 || index >= this.Count)
                return null;
            return base.GetByIndex(index) as OutputConfigBase;
        }

        public new IEnumerator GetEnumerator()
        {
            return this.Values.GetEnumerator();
        }

        #endregion Constructor
    }
}
