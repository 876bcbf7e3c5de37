/*
 * A serializable function key that sends its configured source name to the Program bus on each
 * target layer when executed. The targets are the key's own absolute layers or the caller's
 * selected layers. Copying and equality both include Source on top of the base key's state.
 */
using System;
using FenvoRix;


namespace Vista.SystemManager
{
    [Serializable]
    public class AssignSourceKey : FunctionKey
    {
        public string Source;

        public AssignSourceKey()
            : base("Source", true)
        {
        }


        public override void Execute(SystemMgr sys, FunctionKeyArgs args)
        {
            if (sys == null || args == null)
                return;

            // Absolute keys ignore the caller's selection, and a null layer array makes execution
            // a no-op.
            int[] layers = Absolute ? AbsoluteLayers : args.SelectedLayers;
            if (layers != null)
            {
                for (int i = 0; i < layers.Length; i++)
                    sys.SelectSource(Source, MixerBus.Program, layers[i]);
            }
        }

        public override void CopyFrom(FunctionKey copyFrom)
        {
            base.CopyFrom(copyFrom);

            AssignSourceKey sourceKey = copyFrom as AssignSourceKey;
            if (sourceKey == null)
                return;

            Source = sourceKey.Source;
        }

        public override bool Equals(object obj)
        {
            AssignSourceKey Ask = obj as AssignSourceKey;

            if (Ask == null)
                return (false);

            if (Ask.Source != Source)
                return (false);

            return (base.Equals(obj));
        }

        /// <summary>
        /// Only the base hash is used, so keys that differ only in Source share a hash code, which
        /// is still consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
