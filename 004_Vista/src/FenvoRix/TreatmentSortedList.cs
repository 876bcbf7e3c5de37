using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using Vista.Runtime.Serialization;

namespace FenvoRix
{
    /// <summary>
    /// For general use and the Vista SDK, this class has been added to expedite use and integration of the
    /// various sonics applications with the sonics database.
    /// 
    /// .Net developers can typically use this sorted list exactly as they would use the SortedList class since
    /// this class inherits from SortedList.
    /// </summary>
    [Serializable]
    public class TreatmentSortedList : SortedList
    {
        #region Constructor
        public TreatmentSortedList() : base() { }
        #endregion

        #region Overrides
        public void Add(int id, Treatment treatment)
        {
            if (treatment == null)
                return;

            // Get the newly assigned id or validate that the new id doesn't already exist.
            int _id = id;
            // A negative ID appends after the largest key; for example, keys {0, 4} give 5.
            if (_id < 0)
                _id = (this.Count == 0) ? 0 : (int)this.GetKey(this.Count - 1) + 1;

            // The ID is written into the caller's treatment before cloning, so the caller's object
            // is changed as well.
            treatment.ID = _id;

            // If the key already exists, remove the old one.
            if (this.ContainsKey(_id))
                base.Remove(_id);

            // A clone is stored, so later changes to the caller's treatment do not reach the list.
            base.Add(_id, treatment.Clone());
        }

        public override void Clear()
        {
            this.DefaultTreatmentID = -1;
            base.Clear();
        }

        public void Remove(int id)
        {
            // Removing the default treatment resets the default to -1 (none), so DefaultTreatment
            // cannot point at a missing entry.
            if(id == this.defaultTreatmentID)
                this.DefaultTreatmentID = -1;

            if (this.ContainsKey(id))
                base.Remove(id);
        }
        #endregion

        #region public properties
        /// <summary>
        /// Provides access to the Treatment stored by its Treatment ID value.
        /// Treatment ID should never change.
        /// </summary>
        public Treatment this[int id]
        {
            get
            {
                if (!this.ContainsKey(id))
                    return null;
                return (Treatment)base[id];
            }
        }

        /// <summary>
        /// Provides access to the treatments by index
        /// </summary>
        public Treatment GetByIndex(int index)
        {
            if (index < 0 || index >= this.Count)
                return null;

            return (Treatment)base.GetByIndex(index);
        }

        public new System.Collections.IEnumerator GetEnumerator()
        {
            // Enumeration yields the treatments themselves rather than key/value entries, but only
            // where the static type is TreatmentSortedList.
            return this.Values.GetEnumerator();
        }
        #endregion

        #region Default treatment

        [RegularXmlSerializable(false)]
        public int DefaultTreatmentID
        {
            get { return this.defaultTreatmentID; }
            set { this.defaultTreatmentID = value; }
        }

        [RegularXmlSerializable(false)]
        public Treatment DefaultTreatment
        {
            get 
            { 
                if(!this.ContainsKey(this.defaultTreatmentID))
                    return null;
                return (Treatment)base[this.defaultTreatmentID];
            }
        }
        #endregion

        private int defaultTreatmentID = -1;
    }
}
