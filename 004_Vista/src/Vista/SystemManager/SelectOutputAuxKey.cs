using System;

namespace Vista.SystemManager
{
    /// <summary>
    /// Selects the aux source of an output: OutputId is the output config's ID (-1 for none) and
    /// Source the source's name. Added from the function key grid's "Add Select Output Aux".
    /// </summary>
    [Serializable]
    public class SelectOutputAuxKey : FunctionKey
    {
        public int OutputId = -1;

        public string Source;

        public SelectOutputAuxKey()
            : base("Select Output Aux", false)
        {
        }

        /// <summary>
        /// Key fields are copied only from another SelectOutputAuxKey; the base fields are always
        /// copied.
        /// </summary>
        public override void CopyFrom(FunctionKey copyFrom)
        {
            if (copyFrom is SelectOutputAuxKey k)
            {
                OutputId = k.OutputId;
                Source = k.Source;
            }
            base.CopyFrom(copyFrom);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SelectOutputAuxKey k) || k.OutputId != OutputId || k.Source != Source)
                return false;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
