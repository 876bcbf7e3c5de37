using System;
using System.Collections;

namespace Vista.SystemManager
{
    /// <summary>
    /// The scripts of a system, keyed by script ID, in ID order. Enumerating it gives the
    /// scripts, not key/value pairs.
    /// </summary>
    [Serializable]
    public class ScriptSortedList : SortedList
    {
        public ScriptSortedList()
        {
        }

        /// <summary>Stores the script under the ID, replacing any script already there.</summary>
        public void Add(int id, ScriptFile script)
        {
            if (script == null)
            {
                return;
            }
            if (ContainsKey(id))
            {
                base.Remove(id);
            }
            base.Add(id, script);
        }

        /// <summary>Removing an ID that is not present does nothing.</summary>
        public void Remove(int id)
        {
            if (ContainsKey(id))
            {
                base.Remove(id);
            }
        }

        /// <summary>The script with the ID, null when there is none.</summary>
        public ScriptFile this[int id]
        {
            get { return ContainsKey(id) ? (ScriptFile)base[id] : null; }
        }

        public new IEnumerator GetEnumerator()
        {
            return Values.GetEnumerator();
        }
    }
}
