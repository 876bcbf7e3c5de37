using System;

namespace Vista.SystemManager
{
    /// <summary>
    /// Freezes the layers it is given. Added from the function key grid's "Add Layer Freeze Key".
    /// </summary>
    [Serializable]
    public class FreezeLayerKey : FunctionKey
    {
        public FreezeLayerKey()
            : base("Freeze Layer(s)", true)
        {
        }
    }
}
