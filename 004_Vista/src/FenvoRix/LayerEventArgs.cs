/*
 * Event data that carries one integer layer identifier, which handlers can read and overwrite.
 */
using System;

namespace FenvoRix
{
    public class LayerEventArgs : EventArgs
    {
        protected int layerId;
        public LayerEventArgs(int layerId)
        {
            this.layerId = layerId;
        }

        public int LayerId
        {
            get { return layerId; }
            set { layerId = value; }
        }
    }
}
