namespace FenvoRix
{
    using System;
    using System.Collections;

    /// <summary>
    /// Summary description for SourceNameSortedList.
    /// </summary>
    [Serializable]
    public class SourceNameSortedList : SortedList
    {
        #region Constructor

        public SourceNameSortedList() : base() { }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Add a new SourceName to the list giving the Offset over which the SourceState is Applicable
        /// </summary>
        /// <param name="CueOffset">Indicates the offset form the beginning of the cue when the Sourcestate should be applied.</param>
        public void Add(int CueOffset, string SourceName)
        {
            // Adding at an offset that is already used replaces the old name instead of throwing
            // the way SortedList.Add does.
            if (base.ContainsKey(CueOffset))
            {
                base.Remove(CueOffset);
            }
            base.Add(CueOffset, SourceName);
        }

        /// <summary>
        /// Remove a source affect from the list if one is set for the given Cue Offset
        /// </summary>
        public void Remove(int CueOffset)
        {
            if (!(base.ContainsKey(CueOffset)))
                return;

            base.Remove(CueOffset);
        }

        /// <summary>
        /// Returns null for a missing offset instead of throwing.
        /// </summary>
        public new string this[int CueOffset]
        {
            get
            {
                if (!base.ContainsKey(CueOffset))
                    return null;

                return (string)base[CueOffset];
            }
        }

        public string GetByIndex(int Index)
        {
            // An out-of-range index returns an empty string, while the int indexer returns null
            // for a missing key.
            if (Index < 0 || Index >= this.Count)
                return string.Empty;
            return (string)base.GetByIndex(Index);
        }

        /// <summary>
        /// Enumerates only the names, in key order, not DictionaryEntry pairs.
        /// </summary>
        public new IEnumerator GetEnumerator()
        {
            return this.Values.GetEnumerator();
        }

        /// <summary>
        /// Insert a set of cue durations into the list of affects.
        /// </summary>
        /// <param name="count">Number of cues to create space for</param>
        public void Insert(int index, int count)
        {
            // All keys at index and above are shifted up by count. The stack pops the highest
            // key first, so a moved key never lands on one that has not been moved yet.
            Stack moveKeys = new Stack();
            foreach (int key in this.Keys)
            {
                if (key >= index)
                {
                    moveKeys.Push(key);
                }
            }
            while (moveKeys.Count > 0)
            {
                int moveKey = (int)moveKeys.Pop();
                string info = this[moveKey];
                this.Remove(moveKey);
                this.Add(moveKey + count, info);
            }
        }

        #endregion Methods
    }
}
