/*
 * Exposes a control configuration packet as typed properties, each reading or writing one or more
 * numbered slots of the base Packet indexer. Flags are stored as 1 or 0, the frame rate as a small
 * code, and the background colour as red, green and blue across three slots. The properties are
 * independent, except that each frame-buffer freeze setter also writes a companion slot, so
 * callers may set them in any order.
 */
using System;
using FenvoRix;
using System.Drawing;

namespace Vista.HAL.Spider
{
    [Serializable]
    public class ControlConfigPacket : Packet
    {
        /// <summary>
        /// Used only as the slot index that FB1Freeze reads and writes, not as the packet length.
        /// The constructor sets Size to 16 separately.
        /// </summary>
        private const int SIZE = 10;

        public bool MasterMode
        {
            get
            {
                // Only exactly 1 reads as true, so any other non-zero value in slot 0 reads as
                // false. The other flag getters follow the same rule.
                if (this[0] == 0x1)
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (value)
                    this[0] = 1;
                else
                    this[0] = 0;
            }
        }

        /// <summary>
        /// Raw pass-through to slot 1 with no range check. Height, GenlockFieldPolariy and
        /// EnableDebugPackets work the same way on their own slots.
        /// </summary>
        public ushort FrameIDW
        {
            get
            {
                return this[1];
            }
            set
            {
                this[1] = value;
            }
        }

        public ushort Height
        {
            get
            {
                return this[2];
            }
            set
            {
                this[2] = value;
            }
        }

        public bool GenlockEnabled
        {
            get
            {
                if (this[3] == 0x1)
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (value)
                    this[3] = 1;
                else
                    this[3] = 0;
            }
        }

        public ushort GenlockFieldPolariy
        {
            get
            {
                return this[4];
            }
            set
            {
                this[4] = value;
            }
        }

        public FieldRate FrameRate
        {
            get
            {
                // Codes 0 to 4 and 6 map to named rates. Any other code is cast straight to
                // FieldRate, so an unknown value such as 9 comes back as a raw number.
                switch (this[5])
                {
                    case 0:
                        return FieldRate.NTSC;
                    case 1:
                        return FieldRate.PAL;
                    case 2:
                        return FieldRate.FR_48;
                    case 3:
                        return FieldRate.FR_29_97;
                    case 4:
                        return FieldRate.FR_25;
                    case 6:
                        return FieldRate.FR_23_98;
                    default:
                        return (FieldRate)this[5];
                }
            }
            set
            {
                // A FieldRate outside these six leaves slot 5 holding its previous code.
                if (value == FieldRate.NTSC)
                    this[5] = 0;
                else if (value == FieldRate.PAL)
                    this[5] = 1;
                else if (value == FieldRate.FR_48)
                    this[5] = 2;
                else if (value == FieldRate.FR_29_97)
                    this[5] = 3;
                else if (value == FieldRate.FR_25)
                    this[5] = 4;
                else if (value == FieldRate.FR_23_98)
                    this[5] = 6;
            }
        }

        public bool GenlockUpstream
        {
            get
            {
                return (this[6] == 0x1);
            }
            set
            {
                if (value == true)
                    this[6] = 0x1;
                else
                    this[6] = 0x0;
            }
        }

        public Color BackColor
        {
            get
            {
                // Alpha is always 255 here. Color.FromArgb throws ArgumentException if any of the
                // three slots holds more than 255, for example 300 in slot 7.
                return Color.FromArgb(this[7], this[8], this[9]);
            }
            set
            {
                // The alpha of the incoming colour is dropped.
                this[7] = value.R;
                this[8] = value.G;
                this[9] = value.B;
            }
        }


        public bool FB1Freeze
        {
            get
            {
                return (this[SIZE] == 0x1);
            }
            set
            {

                // Slot 11 has no property of its own. Freezing writes 1 then 0, and unfreezing
                // writes 0 then 4. The getter reads only slot 10, so slot 11 never affects the
                // result.
                if (value == true)
                {
                    this[SIZE] = 0x1;
                    this[11] = 0x0;
                }
                else
                {
                    this[SIZE] = 0x0;
                    this[11] = 0x4;
                }
            }
        }

        public bool FB2Freeze
        {
            get
            {
                return (this[12] == 0x1);
            }
            set
            {

                // Same pairing as FB1Freeze, on slots 12 and 13.
                if (value == true)
                {
                    this[12] = 0x1;
                    this[13] = 0x0;
                }
                else
                {
                    this[12] = 0x0;
                    this[13] = 0x4;
                }
            }
        }

        public bool MonitorDisable
        {
            get
            {
                return (this[14] == 0x1);
            }
            set
            {

                if (value == true)
                    this[14] = 0x1;
                else
                    this[14] = 0x0;
            }
        }


        /// <summary>
        /// Stored as a raw ushort rather than normalised to 0 or 1 like the flags.
        /// </summary>
        public ushort EnableDebugPackets
        {
            get
            {
                return this[16];
            }
            set
            {
                this[16] = value;
            }
        }

        /// <summary>
        /// Only Size is set here, so every slot keeps whatever value the base Packet gives it until
        /// a property is assigned.
        /// </summary>
        public ControlConfigPacket()
        {
            Size = 16;
        }
    }
}
