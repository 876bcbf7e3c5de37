/*
 * Keeps Effect objects in a non-generic SortedList keyed by integer ID, so they stay ordered by
 * ID. Adding an existing ID replaces the old entry, removing a missing ID does nothing, reading
 * one returns null, and enumeration yields the Effect values rather than key/value entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenvoRix
{
    [Serializable]
    public class EffectSortedList
        : SortedList
    {
        public EffectSortedList()
        {

        }
        public void DemoPopulate(int Count)
        {
            Clear();
            for (int iEffect = 0; iEffect < Count; iEffect++)
            {
                Effect fx = new Effect(iEffect);  // pass the index as ID
                fx.Name = "Dummy Effect " + (iEffect + 1).ToString();

                // drop in some dummy keyframes at minus and plus half position.
                fx.KeyFrames.Add(new KeyFrame());
                ((KeyFrame)fx.KeyFrames[0]).HPos = -0.5f;

                fx.KeyFrames.Add(new KeyFrame());
                fx.KeyFrames.Add(new KeyFrame());
                ((KeyFrame)fx.KeyFrames[2]).HPos = 0.5f;

                Add(iEffect, fx);
            }
        }

        public void Add(int ID, Effect EffectItem)
        {
            // Removing first lets a duplicate ID overwrite the old effect instead of throwing from
            // the base Add.
            if (base.ContainsKey(ID))
            {
                base.Remove(ID);
            }
            base.Add(ID, EffectItem);
        }

        public void Remove(int ID)
        {
            if (base.ContainsKey(ID))
            {
                base.Remove(ID);
            }
        }

        public new Effect this[int ID]
        {
            get
            {
                if (base.ContainsKey(ID) == false) return null;
                return (Effect)(base[ID]);
            }
        }

        new public IEnumerator GetEnumerator()
        {
            // A foreach over this list therefore receives Effect objects in ascending ID order.
            return Values.GetEnumerator();
        }

        public int GetEffectIDByIndex(int index)
        {
            //returns the ID of the effect at the given position, or -1 if the index is out of range
            if (index > -1 && index < this.Count)
            {
                // The index is the sorted position, so index 0 is the effect with the smallest ID.
                Effect eff = (Effect)base.GetByIndex(index);
                return eff.ID;
            }
            else
            {
                return -1;
            }
        }
    }
}
