using System.Collections.Generic;

namespace Vista.SystemManager
{
    public partial class SystemMgr
    {
        private readonly List<int> lockedLayers = new List<int>();

        /// <summary>
        /// Locks or unlocks a layer. A locked layer is shown with a lock in the clients' layer
        /// grids, which leave it as it is (no drops onto it). The lock is not saved with the
        /// configuration.
        /// </summary>
        public virtual void SetLayerLock(int layerID, bool locked)
        {
            lock (lockedLayers)
            {
                if (locked && !lockedLayers.Contains(layerID))
                    lockedLayers.Add(layerID);
                else if (!locked)
                    lockedLayers.Remove(layerID);
            }
        }

        public bool IsLayerLocked(int layerID)
        {
            lock (lockedLayers)
            {
                return lockedLayers.Contains(layerID);
            }
        }
    }
}
