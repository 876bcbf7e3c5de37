using System;
using System.Linq;
using System.IO;
using System.Threading;
using System.Diagnostics;

using Vista.IO.USB;
using Vista.HAL;
using Vista.Diagnostics;

namespace Vista.Controller
{
    /* Handles the way the USBInterface is initialized to talk with the Controller Hardware */
    public class ControllerUSB : USBInterface
    {
        #region Control
        /// <summary>
        /// Startup the ControllerUSB instance, calls the parent startup
        /// and then clears the registry.
        /// ---ASSUMES 1 MODULE---
        /// </summary>
        /// <returns>True on success, False on failure</returns>
        public override bool Startup()
        {
            TraceQueue.Trace("Creating USB Interface to Controller Hardware ", TracingLevel.Information, this);

            if (!base.Startup())
            {
                TraceQueue.Trace("USB Failed to Open", TracingLevel.Error, this);
                // Shut down on a failed open so no half-open handle is left behind.
                Shutdown();
                return false;
            }

            TraceQueue.Trace("USB Opened Successfully ", TracingLevel.Success, this);

            /* ASSUMES 1 MODULE */
            this.ResetIFDCM();
            // Gives the module time to come out of the IFDCM reset before the Ident packet is
            // written.
            System.Threading.Thread.Sleep(100);
            // After the reset, the Ident packet is the first thing sent to the module. Startup's
            // result is whatever WritePacket returns, so a failed ident fails Startup even though
            // USB opened.
            return this.WritePacket(new IdentPacket(), 0, 0, PacketType.Ident, 0, 0, 0);
        }
        #endregion

        #region PROM Operations
        /// <summary>
        /// Queries the controller to see if it completed the last
        /// requested instruction, or if it is still executing
        /// </summary>
        public bool FPGADone
        {
            get
            {
                byte[] data = new byte[1];

                // Vendor request 198 reads one status byte. A return of 0 is taken as success
                // here, unlike RawReceive, which treats only negative counts as failure.
                int bytes = this.RxVendorRequest(198, ref data, 1, 0, 0);

                // Any nonzero return, including a count of bytes read, is traced as an error and
                // reads as not done.
                if (bytes == 0)
                {
                    /* 
                     * Bit 1 is high if the FPGA has completed flashing
                     */
                    if ((data[0] & 2) > 0)
                        return (true);
                }
                else
                {
                    TraceQueue.Trace("Error Getting FPGA Done", TracingLevel.Error, this);
                }

                return (false);
            }
        }

        /// <summary>
        /// Bit index 1, matching the mask 2 tested in FPGADone.
        /// </summary>
        public const int FPGA_DONE_BIT = 1;

        /// <summary>
        /// Retrieve or set the current User Code of the GOLD prom
        /// </summary>
        public int Prom0UserCode
        {
            get { return getUserCode(0); }
            set { setUserCode(0, value); }
        }
        /// <summary>
        /// Retrieve or set the current User Code of the LEXI prom
        /// </summary>
        public int Prom1UserCode
        {
            get { return getUserCode(1); }
            set { setUserCode(1, value); }
        }
        /// <summary>
        /// Retrieve the GOLD Prom's IDCODE
        /// </summary>
        public int Prom0ID
        {
            get { return (getPromIDCode(0)); }
        }
        /// <summary>
        /// Retrieve the LEXI Prom's IDCODE
        /// </summary>
        public int Prom1ID
        {
            get { return (getPromIDCode(1)); }
        }

        /// <summary>
        /// Opens the specified file, erases the specified Prom and writes
        /// file data to the specified Prom
        /// </summary>
        /// <param name="promID">The desired prom id. '0' for GOLD, '1' for LEXI</param>
        /// <param name="fileName">The name of the .FPG file to write</param>
        /// <returns>True on success, False on failure</returns>
        public bool WriteProm(int promID, string fileName)
        {
            if (File.Exists(fileName) == false)
            {
                TraceQueue.Trace("File not found: " + fileName,
                    TracingLevel.Error, this);
                return (false);
            }

            if (promID != 1 && promID != 0)
            {
                TraceQueue.Trace("Prom ID must be 0 or 1",
                    TracingLevel.Error, this);
                return (false);
            }

            FileStream fs = null;

            try
            {
                // The file stays open across the erase and every page write, and is closed in
                // finally whichever path returns.
                fs = File.OpenRead(fileName);

                /* Erase the prom first */
                TraceQueue.Trace("Erasing Prom ID " + promID,
                    TracingLevel.Information, this);
                // Erase must finish before any page is written, since pages are programmed
                // straight onto the erased PROM.
                if (EraseProm(promID) == false)
                {
                    TraceQueue.Trace("Prom erase operation failed",
                        TracingLevel.Error, this);
                    return (false);
                }

                /* Get number of 512 byte pages in prom */
                int pages = (int)fs.Length / 512;

                if (fs.Length % 512 != 0)
                    pages++;

                /* Now write the proms */
                TraceQueue.Trace("Loading RAM from file",
                    TracingLevel.Information, this);

                for (int page = 0; page < pages; page++)
                {
                    byte[] data = new byte[512];
                    // Only the last page can come back short. Its tail is filled with 0xFF, which
                    // matches the padding MemoryWrite also uses.
                    int count = fs.Read(data, 0, data.Length);

                    /* pad remainder of buffer with 0xFF */
                    for (int i = count; i < data.Length; i++)
                        data[i] = 0xFF;

                    // Each page is staged in controller RAM at offset 0, then copied to the PROM.
                    // This order is required because writeProm reads from that RAM.
                    if (MemoryWrite(0, data) == false)
                    {
                        TraceQueue.Trace("Failed to write RAM",
                            TracingLevel.Warning, this);
                        return (false);
                    }

                    if (writeProm(promID, page) == false)
                    {
                        TraceQueue.Trace("Failed to write PROM from RAM",
                            TracingLevel.Error, this);
                        return (false);
                    }
                }

                /* We have to swing the reset line to let the prom know it's done */
                if (ResetProm(promID) == false)
                {
                    TraceQueue.Trace("Failed to reset PROM",
                        TracingLevel.Error, this);
                    return (false);
                }

                return (true);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception encountered in WriteProm: " + ex.Message,
                    TracingLevel.Error, this);
                return (false);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
            }
        }

        /// <summary>
        /// Opens the specified file and verifies it against the specified Prom's contents
        /// </summary>
        /// <param name="promID">The desired prom id. '0' for GOLD, '1' for LEXI</param>
        /// <param name="fileName">The name of the .FPG file to compare against</param>
        /// <returns>True on success, False on failure</returns>
        public bool VerifyProm(int promID, string fileName)
        {
            if (File.Exists(fileName) == false)
            {
                TraceQueue.Trace("File not found: " + fileName,
                    TracingLevel.Error, this);
                return (false);
            }

            if (promID != 1 && promID != 0)
            {
                TraceQueue.Trace("Prom ID must be 0 or 1",
                    TracingLevel.Error, this);
                return (false);
            }

            FileStream fs = null;

            try
            {
                fs = File.OpenRead(fileName);

                // Same page rounding as WriteProm, so a file of any length is compared page by
                // page against the PROM.
                int pages = (int)fs.Length / 512;

                if (fs.Length % 512 != 0)
                    pages++;

                /* Now compare the proms */
                for (int page = 0; page < pages; page++)
                {
                    TraceQueue.Trace("Reading prom data into RAM",
                        TracingLevel.Information, this);

                    // Each page is pulled into controller RAM at offset 0 and then read back over
                    // USB. Page N overwrites page N-1 in RAM.
                    if (ReadPromIntoRam(promID, page) == false)
                    {
                        TraceQueue.Trace("Failed to read PROM data into RAM",
                            TracingLevel.Error, this);
                        return (false);
                    }

                    byte[] data = MemoryRead(0, 512);

                    if (data == null || data.Length == 0)
                    {
                        TraceQueue.Trace("Failed to read data from RAM",
                            TracingLevel.Error, this);
                        return (false);
                    }

                    for (int i = 0; i < 512; i++)
                    {
                        // On the last partial page ReadByte returns -1 at end of file, which casts
                        // to 0xFF. This matches the padding WriteProm wrote.
                        byte byFile = (byte)fs.ReadByte();
                        byte byEEPROM = data[i];
                        // Stops at the first mismatch. The byte index reported is relative to the
                        // current page, not to the file.
                        if (byFile != byEEPROM)
                        {
                            TraceQueue.Trace(String.Format("Compare failed at byte {0}. Expected {1}, received {2}",
                                i, byFile, byEEPROM), TracingLevel.Error, this);
                            return (false);
                        }
                    }
                }

                // Its result is ignored, so verification still reports success if this reset
                // fails.
                ResetProm(promID);

                return (true);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception occurred verifying PROM: " + ex.Message,
                    TracingLevel.Error, this);
                return (false);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
            }
        }

        /// <summary>
        /// Erases the specified prom. Note: PROM 1 is Reserved by Xilinx, and should not be
        /// erased.
        /// </summary>
        /// <param name="promID">The desired prom id. '0' for GOLD, '1' for LEXI</param>
        /// <returns>True on success, False on failure</returns>
        public bool EraseProm(int promID)
        {
            if (promID != 0 && promID != 1)
            {
                TraceQueue.Trace("promID must be 0 or 1", TracingLevel.Error, this);
                return (false);
            }

            byte[] data = new byte[1];
            // Command 182 starts the erase, and the same command is then polled for status.
            bool bSuccess = RawTransmit(182, data, 0, 0, (byte)promID, 0);

            if (bSuccess == false)
            {
                TraceQueue.Trace("Transmit failed VR_PROM_ERASE", TracingLevel.Error, this);
                return (false);
            }

            // Erasing takes time, so the first status poll waits a full second.
            System.Threading.Thread.Sleep(1000);

            // No timeout. This loop only exits on a status byte of 0 or a receive failure, so a
            // device that stays busy blocks the caller forever.
            while (true)
            {
                bSuccess = RawReceive(182, ref data, 0, 0, (byte)promID, 0);

                if (bSuccess == false)
                {
                    TraceQueue.Trace(String.Format("Receive failed VR_PROM_ERASE ({0})", bSuccess), TracingLevel.Error, this);
                    return (false);
                }

                if (data[0] == 0)
                    return (true);

                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Perform a normal reset on the specified prom
        /// </summary>
        /// <param name="promID">The desired prom id. '0' for GOLD, '1' for LEXI</param>
        /// <returns>True on success, False on failure</returns>
        public bool ResetProm(int promID)
        {
            if (promID != 0 && promID != 1)
            {
                TraceQueue.Trace("promID must be 0 or 1", TracingLevel.Error, this);
                return (false);
            }

            byte[] data = new byte[0];
            bool bSuccess = RawTransmit(183, data, 0, 0, (byte)promID, 0);

            if (bSuccess == false)
            {
                TraceQueue.Trace("Transmit failed VR_PROM_NORMRST", TracingLevel.Error, this);
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Force the FPGAs to reconfigure from their respective proms
        /// </summary>
        /// <returns>True on success, False on failure</returns>
        public bool ForceFPGAReconfigFromProms()
        {
            byte[] data = new byte[0];
            bool bSuccess = RawTransmit(184, data, 0, 0, 0, 0);

            if (bSuccess == false)
            {
                TraceQueue.Trace("Transmit failed VR_PROM_CONFIG", TracingLevel.Error, this);
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Read the specified prom page into ram
        /// </summary>
        /// <param name="promID">The desired prom id. '0' for GOLD, '1' for LEXI</param>
        /// <param name="page">The desired 512 byte prom page to read from</param>
        /// <returns>True on success, False on failure</returns>
        public bool ReadPromIntoRam(int promID, int page)
        {
            if (promID != 0 && promID != 1)
            {
                TraceQueue.Trace("promID must be 0 or 1", TracingLevel.Error, this);
                return (false);
            }

            byte[] data = new byte[2];
            // The page number is sent little-endian in two bytes, so pages above 65535 wrap.
            data[0] = (byte)page;
            data[1] = (byte)(page >> 8);

            bool bSuccess = RawTransmit(178, data, 0, 0, (byte)promID, 0);

            if (bSuccess == false)
            {
                TraceQueue.Trace(String.Format("Transmit failed VR_PROM_READ ({0})", bSuccess),
                    TracingLevel.Error, this);
                return (false);
            }

            return (true);
        }
        #endregion

        #region Memory Handling
        /// <summary>
        /// Write data to the specified offset in the controller module memory
        /// </summary>
        /// <param name="offset">The 64 byte offset in controller memory to write data</param>
        /// <param name="data">the data to write to controller memory</param>
        /// <returns>True on success, False on failure</returns>
        public bool MemoryWrite(int offset, byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                TraceQueue.Trace("No data was supplied, exiting.", TracingLevel.Error, this);
                return (false);
            }

            // One vendor request carries at most 64 bytes, so data is split into 64 byte packets.
            // The last packet is padded with 0xFF. For example, 512 bytes gives 8 packets.
            int packets = data.Length / 64;

            if (data.Length % 64 != 0)
                packets++;

            for (int packet = 0; packet < packets; packet++)
            {
                byte[] Buffer = new byte[64];

                for (int j = 0; j < 64; j++)
                {
                    int k = packet * 64 + j;
                    Buffer[j] = (k < data.Length ? data[k] : ((byte)0xFF));
                }

                // The offset counts 64 byte blocks, not bytes. It is sent as value low/high and
                // advances by one per packet, so consecutive packets land in consecutive blocks.
                bool bSuccess = RawTransmit(176, Buffer, 0, 0, (byte)offset, (byte)(offset >> 8));

                if (bSuccess == false)
                {
                    TraceQueue.Trace("Transmit failed VR_MEM_LOAD", TracingLevel.Error, this);
                    return (false);
                }

                offset++;
            }

            return (true);
        }

        /// <summary>
        /// Read a specified number of bytes from a specified offset in controller module memory
        /// </summary>
        /// <param name="offset">The 64 byte offset in controller module memory to read from</param>
        /// <param name="count">The number of bytes to retreive</param>
        /// <returns>Returns the requested data on success, null on failure</returns>
        public byte[] MemoryRead(int offset, int count)
        {
            // Unlike MemoryWrite, this offset is in bytes. frame is the 64 byte block that holds
            // the first byte.
            int frame = offset / 64;                // get 64 byte Frame to read
            int frame_count = count / 64;           // get count of 64 byte frames, to read

            // One extra frame covers a start or length that is off a boundary. For example, offset
            // 10 with count 64 reads frames 0 and 1.
            if (offset % 64 != 0 || count % 64 != 0)
                frame_count++;      /* Add a frame if we don't read on a boundary */

            byte[] data = new byte[count];          // where we'll store it

            for (int x = 0; x < frame_count; x++)
            {
                int n = frame + x;                      // the current Frame we're reading
                byte[] buffer = new byte[64];
                // The frame number is split low/high into the request's value field, so frames
                // wrap past 65535.
                bool bSuccess = RawReceive(176, ref buffer, 0, 0, (byte)n, (byte)(n >> 8));

                if (bSuccess == false)
                {
                    TraceQueue.Trace(String.Format("Receive failed VR_MEM_LOAD ({0})", bSuccess),
                        TracingLevel.Error, this);
                    return (null);
                }

                /* request also satisfies previous frame(s), worth looking at.. ignores 
                 * anything we've read already
                 */
                for (int i = 0; i < buffer.Length; i++)
                {
                    // Maps each received byte to its position in the result by dropping the
                    // lead-in before offset. Bytes outside 0..count-1 are discarded.
                    int o = ((64 * x) + i - (offset - (64 * frame)));
                    if (o >= 0 && o < data.Length)
                        data[o] = buffer[i];
                }
            }

            return data;
        }

        /// <summary>
        /// Write data to the Prom behind an abstraction layer. Calls the
        /// PROM layer's write command
        /// </summary>
        /// <param name="promID">The desired prom id. '0' for GOLD, '1' for LEXI</param>
        /// <param name="page">The 512 byte page in Prom memory to write to</param>
        /// <returns>True on success, False on failure</returns>
        protected bool writeProm(int promID, int page)
        {
            if (promID != 0 && promID != 1)
            {
                TraceQueue.Trace("PROM ID must be 0 or 1", TracingLevel.Error, this);
                return (false);
            }

            byte[] data = new byte[2];
            data[0] = (byte)page;
            data[1] = (byte)(page >> 8);

            bool bSuccess = RawTransmit(177, data, 0, 0, (byte)promID, 0);

            if (bSuccess == false)
            {
                TraceQueue.Trace(String.Format("Transmit failed VR_PROM_WRITE ({0})", bSuccess),
                    TracingLevel.Error, this);
                return (false);
            }

            /* Sleep for 1/30th of a second before we try to read the write
             * status, gives the hardware a chance to detect it had been
             * in a write state, and enter that state.. */
            System.Threading.Thread.Sleep(33);

            // Polls until the status byte is 0, with no timeout.
            while (true)
            {
                data = new byte[1];
                bSuccess = RawReceive(177, ref data, 0, 0, (byte)promID, 0);

                if (bSuccess == false)
                {
                    TraceQueue.Trace("Receive failed VR_PROM_WRITE", TracingLevel.Error, this);
                    return (false);
                }

                if (data[0] == 0)
                    return (true);

                Thread.Sleep(33);
            }
        }

        /// <summary>
        /// Retrieve the ID Code from the desired Prom
        /// </summary>
        /// <param name="promID">The desired prom id. '0' for GOLD, '1' for LEXI</param>
        /// <returns>Returns the value on success, '-1' on failure</returns>
        protected int getPromIDCode(int promID)
        {
            if (promID != 0 && promID != 1)
            {
                TraceQueue.Trace("promID must be 0 or 1", TracingLevel.Error, this);
                return (-1);
            }

            byte[] data = new byte[4];
            bool bSuccess = RawReceive(179, ref data, 0, 0, (byte)promID, 0);

            if (bSuccess == false)
            {
                TraceQueue.Trace(String.Format("Receive failed VR_PROM_IDCODE {0}", bSuccess), TracingLevel.Error, this);
                return (-1);
            }

            int result = 0;
            // Assembles the 4 received bytes little-endian. A real ID of 0xFFFFFFFF is
            // indistinguishable from the -1 failure value.
            for (int i = 0; i < 4; i++)
                result |= (data[i] << (i * 8));

            return (result);
        }

        /// <summary>
        /// Set the 4 byte User Code for the desired Prom. This is
        /// retrieved via the getUserCode() call
        /// </summary>
        /// <param name="promID">The desired prom id. '0' for GOLD, '1' for LEXI</param>
        /// <param name="userCode">The 4 byte prom User Code</param>
        /// <returns>True on success, False on failure</returns>
        protected bool setUserCode(int promID, int userCode)
        {
            if (promID != 0 && promID != 1)
            {
                TraceQueue.Trace("promID must be 0 or 1", TracingLevel.Error, this);
                return (false);
            }

            byte[] data = new byte[4];
            // Sends the code little-endian, the same byte order that getUserCode reassembles.
            for (int i = 0; i < 4; i++)
                data[i] = (byte)(userCode >> (i * 8));

            bool bSuccess = RawTransmit(180, data, 0, 0, (byte)promID, 0);

            if (bSuccess == false)
            {
                TraceQueue.Trace("Transmit failed VR_PROM_SET_USERCODE", TracingLevel.Error, this);
                return (false);
            }

            while (true)
            {
                data = new byte[2];
                bSuccess = RawReceive(180, ref data, 0, 0, (byte)promID, 0);

                if (bSuccess == false)
                {
                    TraceQueue.Trace("Receive failed VR_PROM_SET_USERCODE", TracingLevel.Error, this);
                    return (false);
                }

                // Completion is signalled by the second status byte, not the first as in the erase
                // and write polls.
                if (data[1] == 0)
                    return (true);

                Thread.Sleep(33);
            }
        }

        /// <summary>
        /// Retrieve the 4 byte User Code for the desired Prom. This is
        /// set using the setUserCode() call
        /// </summary>
        /// <param name="promID">The desired prom id. '0' for GOLD, '1' for LEXI</param>
        /// <returns>Returns the value on success, '-1' on failure</returns>
        protected int getUserCode(int promID)
        {
            if (promID != 0 && promID != 1)
            {
                TraceQueue.Trace("promID must be 0 or 1", TracingLevel.Error, this);
                return (-1);
            }

            byte[] data = new byte[4];
            bool bSuccess = RawReceive(181, ref data, 0, 0, (byte)promID, 0);

            if (bSuccess == false)
            {
                TraceQueue.Trace("Receive failed VR_PROM_GET_USERCODE", TracingLevel.Error, this);
                return (-1);
            }

            int result = 0;
            // Little-endian, like setUserCode, so a value written there reads back unchanged.
            for (int i = 0; i < 4; i++)
                result |= (data[i] << (i * 8));

            return (result);
        }
        #endregion

        #region Raw
        /// <summary>
        /// Perform a raw transmit operation
        /// </summary>
        /// <param name="command">The desired command</param>
        /// <param name="data">The data to be sent</param>
        /// <param name="vendor0">Vendor data 0</param>
        /// <param name="vendor1">Vendor data 1</param>
        /// <param name="vendor2">Vendor data 2</param>
        /// <param name="vendor3">Vendor data 3</param>
        /// <returns>True on success, False on failure</returns>
        public bool RawTransmit(int command, byte[] data, byte vendor0,
            byte vendor1, byte vendor2, byte vendor3)
        {
            // Vendor bytes 0/1 become the request value and 2/3 the index. Callers pass the PROM
            // id as vendor2, so it travels in the index field.
            ushort vendor_value = (ushort)(vendor0 | (vendor1 << 8));
            ushort vendor_index = (ushort)(vendor2 | (vendor3 << 8));

            // The length is cast to a byte, so data longer than 255 bytes is truncated in the
            // length passed down.
            int bytes = this.TxVendorRequest(command, ref data, (byte)data.Length, vendor_index, vendor_value);

            // Only a negative count is a failure. A short or zero-length transfer still returns
            // true.
            if (bytes < 0)
            {
                TraceQueue.Trace(String.Format("Failed to transmit raw packet: {0}", bytes), TracingLevel.Error, this);
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Perform a raw receive operation
        /// </summary>
        /// <param name="command">The desired command</param>
        /// <param name="data">The byte array to be received</param>
        /// <param name="vendor0">Vendor data 0</param>
        /// <param name="vendor1">Vendor data 1</param>
        /// <param name="vendor2">Vendor data 2</param>
        /// <param name="vendor3">Vendor data 3</param>
        /// <returns>True on success, False on failure</returns>
        public bool RawReceive(int command, ref byte[] data, byte vendor0,
            byte vendor1, byte vendor2, byte vendor3)
        {
            ushort vendor_value = (ushort)(vendor0 | (vendor1 << 8));
            ushort vendor_index = (ushort)(vendor2 | (vendor3 << 8));

            // Receives into the caller's buffer, asking for as many bytes as it holds. A short
            // read is not detected, and the unread tail keeps its prior contents.
            int bytes = this.RxVendorRequest(command, ref data, (byte)data.Length, vendor_index, vendor_value);

            if (bytes < 0)
            {
                TraceQueue.Trace(String.Format("Failed to receive raw packet: {0}", bytes), TracingLevel.Error, this);
                return (false);
            }

            return (true);
        }
        #endregion
    }
}
