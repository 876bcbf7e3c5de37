using System;
using Vista.Runtime.Serialization;

namespace Vista.HAL
{
    /// <summary>
    /// a packet that raises a signal when the packet changes
    /// </summary>
    [Serializable]
    public class ChangeMonitoringPacket : Packet
    {
        /// <summary>
        /// flag whether the data has changed
        /// </summary>
        protected bool dataChanged = false;

        /// <summary>
        /// accessor for packet data
        /// </summary>
        [RegularXmlSerializable(false)]
        public override ushort this[int index]
        {
            get
            {
                // Each 16-bit value is stored little-endian after an 8-byte header, so index 0
                // reads Raw[8] and Raw[9].
                int rawIdx = index * 2 + 8;
                return (ushort)(this.Raw[rawIdx] | (this.Raw[rawIdx + 1] << 8));
            }
            set
            {
                // Once a change is flagged, later writes skip the comparison. The flag is cleared
                // only elsewhere.
                if (this.dataChanged)
                {
                    base.Raw[index * 2 + 8] = (byte)value;
                    base.Raw[index * 2 + 8 + 1] = (byte)(value >> 8);
                }
                else
                {
                    // The flag is set only when a byte actually differs, so writing the same value
                    // again does not mark the packet changed.
                    if (base.Raw[index * 2 + 8] != (byte)value ||
                    base.Raw[index * 2 + 8 + 1] != (byte)(value >> 8))
                    {
                        base.Raw[index * 2 + 8] = (byte)value;
                        base.Raw[index * 2 + 8 + 1] = (byte)(value >> 8);
                        dataChanged = true;
                    }
                }

            }
        }

        /// <summary>
        /// instantiates a new instance of the class
        /// </summary>
        public ChangeMonitoringPacket()
            : base()
        {
        }
    }
}
