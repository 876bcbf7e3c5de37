/*
 * Function key under the function name "Replace", with no relative support; Execute only calls the
 * base, which does nothing.
 */
using System;

using Vista.Runtime.Serialization;

namespace Vista.SystemManager
{
    [Serializable]
    public class LayerReplaceKey : FunctionKey
    {
        public LayerReplaceKey()
            : base("Replace")
        {
        }

        public override void Execute(SystemMgr sys, FunctionKeyArgs args)
        {
            base.Execute(sys, args);
        }
    }
}
