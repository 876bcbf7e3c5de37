/*
 * Abstract base for function keys: subclasses pass a fixed function name, and optionally relative
 * support, to the constructor and override Execute, which receives the system and a
 * FunctionKeyArgs. Equality, hashing and CopyFrom work on the identity fields ID, KeyID, Page,
 * Name and AbsoluteLayers.
 */
using System;

using Vista.Runtime.Serialization;

namespace Vista.SystemManager
{
    /// <summary>
    /// Base class for a function key.
    /// </summary>
    [Serializable]
    public abstract class FunctionKey : ICloneable
    {
        public int ID;

        public int KeyID;

        public int Page;

        public string Name;

        [RegularXmlArray(typeof(int))]
        public int[] AbsoluteLayers;

        [RegularXmlSerializable(false)]
        public readonly bool SupportsRelative;

        [RegularXmlSerializable(false)]
        public readonly string FunctionName;

        public bool Absolute
        {
            get
            {
                // Keys built without relative support always report absolute whatever the stored
                // flag holds, so the setter has no visible effect for them.
                if (!SupportsRelative)
                    return true;

                return absolute;
            }
            set
            {
                absolute = value;
            }
        }

        [RegularXmlSerializable(false)]
        protected bool absolute = true;

        /// <summary>
        /// Leaves SupportsRelative false, so Absolute always reads true for such keys.
        /// </summary>
        protected FunctionKey(string functionName)
        {
            FunctionName = functionName;
        }

        protected FunctionKey(string functionName, bool supportsRelative)
            : this(functionName)
        {
            this.SupportsRelative = supportsRelative;
        }

        public virtual void Execute(SystemMgr sys, FunctionKeyArgs args)
        {
        }

        public virtual void CopyFrom(FunctionKey copyFrom)
        {
            // A null source leaves this key unchanged.
            if (copyFrom == null)
                return;

            this.ID = copyFrom.ID;
            this.KeyID = copyFrom.KeyID;
            this.Page = copyFrom.Page;
            this.Name = copyFrom.Name;
            this.absolute = copyFrom.absolute;
            // Copies the layer array rather than sharing it; SupportsRelative and FunctionName are
            // readonly and keep the values set by this key's own constructor.
            if (copyFrom.AbsoluteLayers != null)
                this.AbsoluteLayers = (int[])copyFrom.AbsoluteLayers.Clone();
            else
                this.AbsoluteLayers = null;
        }

        #region Standard overrides
        public override bool Equals(object obj)
        {
            FunctionKey fk = obj as FunctionKey;
            if (fk == null)
                return false;

            if (fk.ID != ID)
                return false;

            if (fk.KeyID != KeyID)
                return false;

            if (fk.Name != Name)
                return false;

            if (fk.Page != Page)
                return false;

            // Two null layer arrays count as equal, and the absolute flag is never compared.
            if ((fk.AbsoluteLayers == null && AbsoluteLayers != null) || (fk.AbsoluteLayers != null && AbsoluteLayers == null))
                return false;

            if (fk.AbsoluteLayers != null)
            {
                if (fk.AbsoluteLayers.Length != AbsoluteLayers.Length)
                    return false;

                for (int i = 0; i < fk.AbsoluteLayers.Length; i++)
                {
                    if (fk.AbsoluteLayers[i] != AbsoluteLayers[i])
                        return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines only fields that Equals also compares, so equal keys hash alike; e.g.
                // ID 1, KeyID 2, Page 3 and a null Name give 33, then 1026, then 31806.
                int hash = ID;
                hash = hash * 31 + KeyID;
                hash = hash * 31 + Page;
                hash = hash * 31 + (Name != null ? Name.GetHashCode() : 0);
                return hash;
            }
        }
        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        public FunctionKey Clone()
        {
            // Shallow copy: unlike CopyFrom, the clone shares the AbsoluteLayers array with this
            // key.
            return (FunctionKey)base.MemberwiseClone();
        }
        #endregion
    }
}
