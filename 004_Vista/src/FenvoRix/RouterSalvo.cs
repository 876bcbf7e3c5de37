using System;
using System.Collections.Generic;
using System.Linq;
using Vista.Runtime.Serialization;
using System.Collections;
using Vista.Diagnostics;
using System.Windows;

namespace FenvoRix
{
    /// <summary>
    /// Router Salvo will contain a discrete list of instructions to complete a Salvo.
    /// </summary>
    [Serializable]
    public class RouterSalvo
    {
        #region Variables

        /// <summary>
        /// The Name of this salvo.
        /// </summary>
        public string Name;

        /// <summary>
        /// The associated Router ID
        /// </summary>
        public int RouterID;

        /// <summary>
        /// The list of salvos to execute
        /// Key is output id, value is input id.
        /// </summary>
        [RegularXmlArray(typeof(int), typeof(int))]
        public SortedList Salvos = new SortedList();

        /// <summary>
        /// The ID of this entry in the database.
        /// </summary>
        public int ID = -1;

        #endregion

        #region Methods

        public RouterSalvo()
        {

        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">The object to copy values from</param>
        public RouterSalvo(RouterSalvo copyFrom)
        {
            CopyFrom(copyFrom);
        }

        #endregion

        #region Management

        /// <summary>
        /// Copies every field, including ID, so the copy compares equal under Equals. A null source
        /// leaves this instance unchanged.
        /// </summary>
        public void CopyFrom(RouterSalvo copyFrom)
        {
            if (copyFrom == null) return;
            Name = copyFrom.Name;
            RouterID = copyFrom.RouterID;
            // Clone is shallow, but keys and values are boxed ints, so the copy shares no mutable
            // state with the source.
            Salvos = copyFrom.Salvos.Clone() as SortedList;
            ID = copyFrom.ID;
        }

        /// <summary>
        /// SortedList keeps keys ordered, so comparing entries index by index matches regardless of
        /// insertion order. The casts assume every key and value is an int.
        /// </summary>
        public override bool Equals(object obj)
        {
            RouterSalvo salvo = obj as RouterSalvo;
            if (salvo == null) return false;
            if (Name != salvo.Name) return false;
            if (RouterID != salvo.RouterID) return false;
            if (ID != salvo.ID) return false;
            if (Salvos.Count != salvo.Salvos.Count) return false;
            for (int i = 0; i < Salvos.Count; i++) {
                if ((int)Salvos.GetKey(i) != (int)salvo.Salvos.GetKey(i))
                    return false;
                if ((int)Salvos.GetByIndex(i) != (int)salvo.Salvos.GetByIndex(i))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Hash falls back to reference identity, so two equal salvos can hash differently; do not
        /// rely on them as dictionary keys.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Public method for adding a salvo.
        /// </summary>
        /// <param name="output">The output ID to set</param>
        /// <param name="input">The input to salvo.</param>
        public void AddSalvo(int output, int input)
        {
            // Removing first makes this an upsert; Add alone would throw on a duplicate output.
            if (Salvos.ContainsKey(output)) 
                Salvos.Remove(output);
            Salvos.Add(output, input);
        }

        /// <summary>
        /// Returns -1 when the output has no entry in this salvo.
        /// </summary>
        public int GetInput(int output) {
            if (Salvos.ContainsKey(output))
                return (int)Salvos[output];
            return -1;
        }

        #endregion
    }
}
