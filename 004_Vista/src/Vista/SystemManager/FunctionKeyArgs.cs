/*
 * Carries the layers a function key acts on and a reverse flag into Execute.
 */
using System;

namespace Vista.SystemManager
{
    [Serializable]
    public class FunctionKeyArgs
    {
        public int[] SelectedLayers
        {
            get
            {
                return layers;
            }
            set
            {
                layers = value;
            }
        }

        public bool Reverse
        {
            get
            {
                return reverse;
            }
            set
            {
                reverse = value;
            }
        }

        protected int[] layers;

        protected bool reverse;

        public FunctionKeyArgs(params int[] selectedLayers)
            : this(false, selectedLayers)
        {
        }

        public FunctionKeyArgs(bool reverse, params int[] selectedLayers)
        {
            // Copies the array so later changes by the caller don't reach this object; the
            // SelectedLayers setter stores a reference without copying.
            this.layers = (int[])selectedLayers.Clone();
            this.reverse = reverse;
        }

        /// <summary>
        /// Shared instance with no layers and Reverse false.
        /// </summary>
        public static FunctionKeyArgs Empty = new FunctionKeyArgs(new int[0]);
    }
}
