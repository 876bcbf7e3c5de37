/*
 * Keeps PixelSpace regions in a SortedList keyed by integer ID, so enumeration and GetByIndex run
 * in ascending ID order. Add stores copies rather than the caller's objects. The indexer and
 * GetByIndex return null instead of throwing. GetOutBoundryRect relies on the typed enumerator to
 * walk the regions.
 */
using System;
using System.Collections;
using System.Drawing;
using FenvoRix;

namespace FenvoRix
{
    [Serializable]
    public class PixelSpaceSortedList : SortedList
    {
        #region constructor

        public PixelSpaceSortedList()
            : base()
        {
        }

        #endregion

        #region Add/Remove/GetEnumerator

        public void Add(int ID, PixelSpace PixelSpace)
        {
            if (PixelSpace == null)
            {
                return;
            }

            int id = ID;

            // A negative ID asks for the next free ID, one past the largest key since keys are
            // sorted: with keys 0, 3 and 7 the new ID is 8, and an empty list starts at 0.
            if (ID < 0)
            {
                id = this.Count == 0 ? 0 : (int)this.GetKey(this.Count - 1) + 1;
            }

            // The chosen ID is written onto the caller's object as well as used as the key.
            PixelSpace.ID = id;

            PixelSpace existingPixelSpace = this[id];

            // An existing entry is updated in place, so every holder of it sees the change. A new
            // entry stores a clone, so later edits to the argument do not reach the list.
            if (existingPixelSpace != null)
            {
                existingPixelSpace.CopyFrom(PixelSpace);
            }
            else
            {
                base.Add(id, PixelSpace.Clone());
            }
        }

        public void Remove(int ID)
        {
            if (base.ContainsKey(ID))
            {
                base.Remove(ID);
            }
        }

        public PixelSpace this[int ID]
        {
            get
            {
                if (base.Count == 0)
                {
                    return null;
                }

                if (!base.ContainsKey(ID))
                {
                    return null;
                }

                return base[ID] as PixelSpace;
            }
        }

        public PixelSpace GetByIndex(int Index)
        {
            if (Index < 0 || Index >= base.Count)
            {
                return null;
            }
            return base.GetByIndex(Index) as PixelSpace;
        }

        /// <summary>
        /// Hides the base enumerator so foreach yields PixelSpace values rather than
        /// DictionaryEntry pairs.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return Values.GetEnumerator();
        }

        /// <summary>
        /// The width is the furthest right edge and the height the furthest bottom edge, so the
        /// rectangle contains every region. An empty list gives a 0x0 rectangle at the origin.
        /// </summary>
        public virtual Rectangle GetOutBoundryRect()
        {
            int imgWidth = 0;
            int imgHeight = 0;

            foreach (PixelSpace ps in this)
            {
                if (ps.Rect.Right > imgWidth)
                {
                    imgWidth = ps.Rect.Right;
                }

                if (ps.Rect.Bottom > imgHeight)
                {
                    imgHeight = ps.Rect.Bottom;
                }
            }

            return new Rectangle(0, 0, imgWidth, imgHeight);
        }

        /// <summary>
        /// The base Clone is shallow, so the copy holds the same PixelSpace objects as this list.
        /// </summary>
        public override object Clone()
        {
            return base.Clone();
        }
        #endregion
    }
}
