/*
 * Loads a still image file onto mixer layers on the Program bus when the key runs, with the file
 * name as its only state beyond the base function key. Execute takes the layers from
 * AbsoluteLayers when Absolute is set, else from the caller's selected layers; copying and
 * equality add the file name to the base key's handling.
 */
using System;
using FenvoRix;

using Vista.SystemManager;

namespace Vista.SystemManager
{
    [Serializable]
    public class StillLoaderKey : FunctionKey 
    {
        #region Constants
        #endregion

        #region Parameters
        // NOTE: We never applied a filter/thumbnail nor do we need to so don't have them in here
        public string FileName;
        #endregion

        #region Construction
        public StillLoaderKey() : base("Still", true) { }
        #endregion

        #region Interface
        /// <summary>
        /// Returns without action if sys, args or the chosen layer array is null; otherwise loads
        /// the same FileName onto each layer in array order.
        /// </summary>
        public override void Execute(SystemMgr sys, FunctionKeyArgs args)
        {
 	        // Sanity
            if (sys == null || args == null)
                return;

            // Determine layers
            int[] layers = Absolute ? AbsoluteLayers : args.SelectedLayers;

            // Perform action
            if (layers != null)
                for (int i = 0; i < layers.Length; i++)
                    sys.LoadStillOnLayer(MixerBus.Program, layers[i], this.FileName);
        }

        public override void CopyFrom(FunctionKey copyFrom)
        {
            // Base
            base.CopyFrom(copyFrom);

            // Get still loader specific
            StillLoaderKey copyFromStillLoaderKey = copyFrom as StillLoaderKey;
            // A source of another key type gets only the base copy; FileName keeps its current
            // value.
            if (copyFromStillLoaderKey == null)
                return;

            // Copy specifics            
            this.FileName = copyFromStillLoaderKey.FileName;
        }
        #endregion

        #region Object Equality

        public override bool Equals(object obj)
        {
            StillLoaderKey test = obj as StillLoaderKey;
            if (test == null) return false;
            // Keys that differ only in FileName are unequal, but GetHashCode stays the base one,
            // so such keys share a hash.
            if (test.FileName != this.FileName) return false;
            // Let base test else
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
