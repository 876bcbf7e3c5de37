using System;
using System.Collections.Generic;
using System.Collections;

namespace FenvoRix
{
    /// <summary>
    /// Maps program IDs to preview IDs, kept sorted by program ID, and resolves either side through
    /// the wrapped pixel space list.
    /// </summary>
    [Serializable()]
    public class PreviewPixelSpaceSortedList : SortedList
    {
        protected PixelSpaceSortedList innerPixelSpace;

        public PreviewPixelSpaceSortedList(PixelSpaceSortedList InnerPixelSpace)
        {
            innerPixelSpace = InnerPixelSpace;
        }

        /// <summary>
        /// Adds a single previewID mapped to a ProgramID.  If the ProgramID already
        /// exists, the mapping with be upated with the new previewID.
        /// </summary>
        /// <param name="ProgramID">The PixelSpace Program ID</param>
        /// <param name="PreviewID">The PixelSpace Preview ID</param>
        public void Add(int ProgramID, int PreviewID)
        {
            // A repeated program ID replaces its preview mapping instead of throwing as
            // SortedList.Add would.
            if (ContainsKey(ProgramID))
            {
                base[ProgramID] = PreviewID;
            }
            else
            {
                base.Add(ProgramID, PreviewID);
            }
        }

        /// <summary>
        /// Removes the ProgramID mappings from the list if the ProgramID
        /// was found in the list.
        /// </summary>
        /// <param name="ProgramID"></param>
        public void Remove(int ProgramID)
        {
            // Removing an unknown program ID is a silent no-op.
            if (ContainsKey(ProgramID))
            {
                base.Remove(ProgramID);
            }
        }

        /// <summary>
        /// Gets the previewID for a particular ProgramID. Returns -1
        /// if the requested ProgramID is invalid.
        /// </summary>
        public int this[int ProgramID]
        {
            get
            {
                // Returns -1 for a missing key, so -1 must never be used as a real preview ID.
                return ContainsKey(ProgramID) ? (int)base[ProgramID] : -1;
            }
        }

        /// <summary>
        /// Gets the preview PixelSpace for a particular ProgramID by performing
        /// a lookup on our internal list of PixelSpaces.  Returns NULL in the 
        /// event of an invalid ProgramID.
        /// </summary>
        /// <param name="ProgramID">The PixelSpace Program ID</param>
        /// <returns>The PixelSpace for the requested Preview ID or NULL if not found.</returns>
        public PixelSpace GetPreviewPixelSpace(int ProgramID)
        {
            // The preview ID is looked up in the inner list, so a stale mapping can still yield
            // whatever that list returns for a missing ID.
            return (ContainsKey(ProgramID)) ? innerPixelSpace[this[ProgramID]] : null;
        }

        /// <summary>
        /// Gets the program PixelSpace for a particular preview ID by performing
        /// a iterative lookup on our internal list of PixelSpaces.  Returns NULL in the 
        /// event of an invalid previewID.
        /// </summary>
        /// <param name="previewID">The PixelSpace Preview ID</param>
        /// <returns>The PixelSpace for the requested Program ID or NULL if not found.</returns>
        public PixelSpace GetProgramPixelSpace(int previewID)
        {
            // When several programs share one preview ID, only the lowest program ID is returned,
            // because IndexOfValue finds the first match in key order.
            if (ContainsValue(previewID))
            {
                int index = IndexOfValue(previewID);
                int progID = (int)GetKey(index);
                return innerPixelSpace[progID];
            }
            return null;
        }

        /// <summary>
        /// Gets the PixelSpace that is located at the ith index in the list.  If the index is 
        /// invalid the PixelSpace will return NULL.
        /// </summary>
        /// <param name="Index">The index to be queried</param>
        /// <returns>The PixelSpace at that index</returns>
        public PixelSpace GetByIndex(int Index)
        {
            // The stored values are preview IDs, resolved through the inner list; a PixelSpace
            // added through the base list is returned as is.
            if (Index < 0 || Index >= Count)
            {
                return null;
            }
            object value = base.GetByIndex(Index);
            return (value as PixelSpace) ?? innerPixelSpace[(int)value];
        }

        /// <summary>
        /// Gets an enumerator of our list of PixelSpaces.  By using the returned IEnumerator
        /// it is possible to iterate over the list of PixelSpaces.
        /// </summary>
        /// <returns>IEnumerator of our PixelSpaces</returns>
        public new IEnumerator GetEnumerator()
        {
            // Enumerates values only, not DictionaryEntry pairs as the base SortedList enumerator
            // would.
            return Values.GetEnumerator();
        }
    }
}
