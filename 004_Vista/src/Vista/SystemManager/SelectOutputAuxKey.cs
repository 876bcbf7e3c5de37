using System;

namespace Vista.SystemManager
{
    /// <summary>
    /// Selects the aux source of an output. Added from the function key grid's "Add Select Output
    /// Aux".
    /// </summary>
    [Serializable]
    public class SelectOutputAuxKey : FunctionKey
    {
        public SelectOutputAuxKey()
            : base("Select Output Aux", false)
        {
        }
    }
}
