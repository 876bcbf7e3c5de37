using System;
using FenvoRix;
using Vista.Peripherals.Routers;

namespace Vista.Controls
{
    /// <summary>
    /// A router of the system, by its ID.
    /// </summary>
    [Serializable]
    public class RouterInfo : InfoBase
    {
        public RouterInfo(RouterData router) : base(router.Name, router.ID)
        {
        }
    }
}
