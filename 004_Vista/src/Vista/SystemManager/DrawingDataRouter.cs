using System;
using Vista.Peripherals.Routers;

namespace Vista.SystemManager
{
    /// <summary>
    /// A router as the drawing data carries it to the clients: its configuration, output patch
    /// and crosspoints, copied from the router of the RouterHAL.
    /// </summary>
    [Serializable]
    public class DrawingDataRouter : RouterData
    {
        public DrawingDataRouter()
        {
        }

        public DrawingDataRouter(RouterData copyFrom)
        {
            CopyFrom(copyFrom);
        }
    }
}
