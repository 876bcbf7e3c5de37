#region Using

using System;
using Vista.HAL;
using Vista.Diagnostics;

#endregion // Using

namespace FenvoRix
{
    [Serializable()]
    // Edid extensions use blocks 128 bytes in size.
    public class EdidExtendedData
    {
        // size of our extended data area including the checksum
        public static int ExtendedDataSize = 127;

        public bool IsValidEdidData
        {
            get { return isValidEdidXData(raw, startIndex); }
        }

        public int Version
        {
            get { return raw[startIndex + 1]; }
            // Only the low byte is stored. Changing the version leaves the stored checksum stale,
            // so UpdateChecksum must follow or IsValidEdidData turns false.
            set { raw[startIndex + 1] = (byte)value; }
        }

        private int startIndex; // where do we start in our buffer
        private byte[] raw; // our edid data

        public EdidExtendedData()
        {
        }

        public EdidExtendedData(ref byte[] buffer, int index)
        {
            FromByteArray(buffer, index);
        }

        public void FromByteArray(byte[] buffer, int startReadIndex)
        {
            // we don't copy our data, we just keep a reference to the buffer
            // and the index at which the extended data starts
            raw = buffer;
            startIndex = startReadIndex;
        }

        /// <summary>
        /// Writes into the shared buffer, at the byte just after the 127 summed bytes.
        /// </summary>
        public void UpdateChecksum()
        {
            raw[startIndex + ExtendedDataSize] = generateChecksum(raw, startIndex);
        }

        protected bool isValidEdidXData(byte[] buffer, int startIndex)
        {
            // To be valid, the checksum byte at startIndex + 127 must lie inside the buffer.
            if (buffer == null || startIndex + ExtendedDataSize >= buffer.Length)
            {
                return false;
            }
            if (buffer[startIndex] != 0x40) // required for eeProm confirmation
            {
                return false;
            }

            byte testDataChecksum = buffer[startIndex + ExtendedDataSize];
            byte realChecksum = generateChecksum(buffer, startIndex);
            if (testDataChecksum != realChecksum)
            {
                return false;
            }

            return true;
        }

        protected byte generateChecksum(byte[] buffer, int startIndex)
        {
            if (buffer == null || startIndex + ExtendedDataSize > buffer.Length)
            {
                throw new ArgumentException("Buffer either null to too small to generate a checksum");
            }

            int checksum = 0;
            int stop = ExtendedDataSize;
            for (int i = 0; i < stop; i++)
            {
                checksum += buffer[startIndex + i];
            }

            // The checksum makes the whole 128-byte block sum to 0 modulo 256. Example: bytes
            // summing to 500 give 256 - 500 = -244, which casts to 12, and 500 + 12 = 512, a
            // multiple of 256.
            checksum = 256 - checksum;

            return (byte)checksum;
        }
    }
}
