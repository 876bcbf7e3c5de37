/*
 * Keeps presets in a SortedList keyed by integer ID, stamping each preset's ID and a default name
 * when it is added. A negative ID appends after the highest key, and an ID already present is
 * replaced.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;

using FenvoRix;

namespace Vista.SystemManager
{
    [Serializable]
    public class BasicPresetSortedList : SortedList
    {
        public BasicPresetSortedList()
            :base()
        { }

        public void Add(int presetID, BasicPreset preset)
        {
            int presetIDIndex = presetID;

            if (presetID < 0)//if -1, add to Count
            {
                // For example, with keys 0, 3 and 7 an ID of -1 becomes 8; in an empty list it
                // becomes 0.
                if (Count > 0)
                {
                    presetIDIndex = (int)GetKey(Count - 1) + 1;
                }
                else//list is empty
                {
                    presetIDIndex = 0;
                }
            }

            if (ContainsKey(presetIDIndex)) Remove(presetIDIndex);
            preset.ID = presetIDIndex;
            if (preset.Name == null || preset.Name == "") preset.Name = "Preset " + presetIDIndex;

            base.Add(presetIDIndex, preset);
        }

        public void Remove(int presetID)
        {
            base.Remove(presetID);
        }

        public BasicPreset this[int presetID]
        {
            get
            {
                if (!ContainsKey(presetID)) return null;
                return (BasicPreset)base[presetID];
            }
        }

        public void CopyFrom(BasicPresetSortedList source)
        {
            if (source == null) return;
            // Walks the source's presets through the GetEnumerator below and adds a new
            // BasicPreset built from each one. A source ID that already exists here replaces the
            // existing entry.
            foreach (BasicPreset preset in source)
            {
                Add(preset.ID, new BasicPreset(preset));
            }
        }

        /// <summary>
        /// Hides SortedList's enumerator so that foreach over this type yields presets instead of
        /// key-value entries.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.Values.GetEnumerator();
        }
    }
}
