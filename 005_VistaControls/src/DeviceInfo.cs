/*
 * An InfoBase entry for a device, known only by its number.
 */
using System;

namespace Vista.Controls
{
    [Serializable]
    public class DeviceInfo : InfoBase
    {
        public DeviceInfo(int deviceID) : base(String.Empty, deviceID)
        {
        }
    }
}
