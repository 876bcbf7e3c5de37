using System;
using System.Linq;

namespace Vista.Controls.Diagnostics.LLDiag
{
    /// <summary>
    /// One bit field inside a 16-bit word of a diagnostic packet, described by word offset, start
    /// bit and width.
    /// </summary>
    [Serializable()]
    public class DataElement
    {
        #region [Constants]

        #endregion

        #region [Events and Delegates]

        #endregion

        #region [Private Members]

        #endregion

        #region [Constructors]
        /// <summary>
        /// Default Constructor will create a dummy object!
        /// </summary>
        public DataElement()
        {
            // do nothing
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="src">The source to copy from</param>
        public DataElement(DataElement src)
        {
            CopyFrom(src);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the Packet</param>
        /// <param name="offset">Location in Packet data array</param>
        /// <param name="startBit">First bit of the value in the data, starting from LSB 0</param>
        /// <param name="size">how many bits</param>
        /// <param name="comments">Comments for the element</param>
        public DataElement(string name, int offset, int startBit, int size, string comments)
        {
            // initialize
            Name = name;
            Offset = offset;
            StartBit = startBit;
            Size = size;
            Comments = comments;
        }
        #endregion
        #region [Methods]

        /// <summary>
        /// Copy all the given information
        /// </summary>
        /// <param name="src">The source to copy</param>
        public void CopyFrom(DataElement src)
        {
            if (src == null)
            {
                return;
            }

            Name = src.Name;
            Offset = src.Offset;
            StartBit = src.StartBit;
            Size = src.Size;
            Comments = src.Comments;
            // LastValue is copied too, so the copy keeps the cached reading.
            LastValue = src.LastValue;
        }


        /// <summary>
        /// Read the value of this element from the packet
        /// </summary>
        public ushort UpdateValue(ref Vista.HAL.Packet pkt)
        {
            // Update the packet
            if (pkt == null)
            {
                return 0;
            }

            // Masks the field and then shifts it down. For example, StartBit 4, Size 3 and word
            // 0x0070 give 7.
            LastValue = (ushort)((pkt[Offset] & Mask) >> StartBit);
            return LastValue;
        }

        /// <summary>
        /// Write the last value of the Data Element into the packet
        /// </summary>
        public void UpdatePacket(ref Vista.HAL.Packet pkt)
        {
            if (pkt == null)
            {
                return;
            }

            SetValue(ref pkt, LastValue);
        }

        public void SetValue(ref Vista.HAL.Packet pkt, ushort Val)
        {
            if (pkt == null)
            {
                return;
            }

            // Oversized values are clamped to the field width. For example, a 3-bit field stores 9
            // as 7.
            if (Val > MaxValue)
            {
                LastValue = MaxValue;
            }
            else
            {
                LastValue = Val;
            }

            if (Size == 16)
            {
                // Same value as the full word
                pkt[Offset] = Val;
            }
            else
            {
                // Need to apply + bit shift the proper value
                pkt[Offset] &= ((ushort)(~Mask));
                // Clears the field first so that old bits do not get ORed into the new value.
                pkt[Offset] |= (ushort)(LastValue << StartBit);
            }
        }

        #endregion
        #region [Properties and Fields]

        /// <summary>
        /// Location of this element in the Packet data array
        /// </summary>
        public int Offset;

        /// <summary>
        /// Which bit is the first bit in the data
        /// Starting from LSB 0
        /// </summary>
        public int StartBit;

        /// <summary>
        /// The last cached value of the data
        /// </summary>
        public ushort LastValue;

        /// <summary>
        /// Name of a Data Element
        /// </summary>
        public string Name = string.Empty;

        /// <summary>
        /// How many bits the element is using in the data
        /// </summary>
        public int Size = 16;

        public string Comments = string.Empty;



        /// <summary>
        /// Creates a mask based on the properties given
        /// Assumes the LSB is 0
        /// </summary>
        public ushort Mask
        {
            get
            {
                if (Size == 16)
                {
                    return 0xFFFF;
                }
                else if (Size == 1)
                {
                    // The single-bit case gives the same result as the loop below.
                    return (ushort)(1 << StartBit);
                }
                else
                {
                    ushort mask = 0;
                    for (int i = 0; i < Size; i++)
                    {
                        // Sets Size bits from StartBit upward. For example, StartBit 4 and Size 3
                        // give 0x0070.
                        mask |= (ushort)(1 << (i + StartBit));
                    }
                    return mask;
                }
            }
        }

        /// <summary>
        /// Returns the max value based on size
        /// </summary>
        public ushort MaxValue
        {
            get
            {
                // The field width shifted down to bit 0. For example, 0x0070 >> 4 gives 7.
                return (ushort)(Mask >> StartBit);
            }
        }

        #endregion

        /// <summary>
        /// Convert the last value to a string
        /// </summary>
        /// <returns>the value as a string</returns>
        public string ValueString()
        {
            return ValueString(LastValue);
        }

        /// <summary>
        /// Convert a value to a string base on size
        /// </summary>
        /// <param name="val">Value to convert</param>
        /// <returns>the value as a string</returns>
        public string ValueString(ushort val)
        {
            string str = default(string);
            // One hex digit per 4 bits. For example, a 10-bit field prints 3 digits.
            if (Size > 12)
            {
                str = string.Format("0x{0:x4}", val);
            }
            else if (Size <= 4)
            {
                str = string.Format("0x{0:x1}", val);
            }
            else if (Size <= 8)
            {
                str = string.Format("0x{0:x2}", val);
            }
            else if (Size <= 12)
            {
                str = string.Format("0x{0:x3}", val);
            }
            return str;
        }


        /// <summary>
        /// Convert a value to a string base on size and if you want to see with hex or dec
        /// </summary>
        /// <param name="val">Value to convert</param>
        /// <param name="dec">Is true if you wanna see dec</param>
        /// <returns>the value as a string</returns>
        public string ValueString(ushort val, bool dec)
        {
            if (dec)
            {
                return val.ToString();
            }
            else
            {
                return ValueString(val);
            }
        }

        /// <summary>
        /// Convert the last value to a string base on size
        /// </summary>
        /// <param name="dec">Is true if you wanna see dec</param>
        /// <returns>the value as a string</returns>
        public string ValueString(bool dec)
        {
            if (dec)
            {
                return LastValue.ToString();
            }
            else
            {
                return ValueString(LastValue);
            }
        }

        /// <summary>
        /// Get the Offset as a string
        /// </summary>
        public string OffsetString()
        {
            return Offset.ToString();
        }

        /// <summary>
        /// Get the bit range as a string
        /// </summary>
        public string BitString()
        {
            if (Size == 0)
            {
                return string.Empty;
            }
            else if (Size == 1)
            {
                return String.Format("{0}", StartBit);
            }

            // Shown as high:low. For example, StartBit 4 and Size 3 give "6:4".
            return String.Format("{0}:{1}", StartBit + Size - 1, StartBit);
        }


    }
}
