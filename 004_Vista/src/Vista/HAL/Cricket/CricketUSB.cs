/*
 * Drives a frame of slot boards over USB. It opens the link with fixed timeouts on the packet
 * endpoints, polls the interrupt endpoint on a background thread, and exchanges status, ident and
 * data packets with each slot. Slots numbered below 8 are addressed through port 10 and scanned
 * over ValidOutputPorts; higher slots use port 14 and ValidInputPorts. Ident reads are repeated
 * until consecutive answers agree. Module scans and the loopback test hold the base class's Lock
 * for their whole exchange. Shutdown stops the interrupt thread before calling the base shutdown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Vista.Diagnostics;
using Vista.SystemManager.Cricket;
using Vista.SystemManager.Cricket.LE.Packets;
using Vista.IO.USB;
using Vista.SystemManager.Cricket.LE;
using XPStatusPacket = Vista.SystemManager.Cricket.SharedPackets.XPStatusPacket;

namespace Vista.HAL.Cricket
{
    /// <summary>
    /// Signature of the Interrupt event, which is raised from the polling thread after each
    /// interrupt packet.
    /// </summary>
    public delegate void InterruptEventHandler(object sender, InterruptEventArgs e);

    public class CricketUSB : USBInterface, IUSBLoopback
    {
        // Max number of slots supported at a time.
        public const int MaxSlots = 16;

        // Max number of ports per slot supported at a time.
        public const int MaxPorts = 16;

        /// <summary>
        /// Packet endpoints of the frame's USB link (endpoint 1 carries the interrupts): 2 takes
        /// packets from the host to a slot board, 3 brings the slot board's reply to the host.
        /// </summary>
        public enum EPNames : byte
        {
            Host2Slotbrd = 2,
            Slotbrd2Host = 3
        }

        // Slots on the Cricket frame that should contain ouput modules.
        public static readonly int[] ValidSlots = new int[] { 0, 8, 9 };

        /// <summary>
        /// Number of ports to test when asked to locate all output ports
        /// </summary>
        public static readonly int[] ValidOutputPorts = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 10 };

        /// <summary>
        /// Number of input ports to test when asking to locate all input ports.
        /// </summary>
        public static readonly int[] ValidInputPorts = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 10, 12, 14 };

        #region --- Interrupt support ---
        // Thread that will monitor the INT pipe for interrupts.
        Thread interruptMonitor;

        /// <summary>
        /// Loop flag for the interrupt thread: StartInterruptMonitor sets it and
        /// ShutdownInterruptMonitor clears it, so intPoll exits after its current pass.
        /// </summary>
        public bool ProcessInterrupts { get; protected set; }
        
        /// <summary>
        /// Overwritten by each successful poll with bytes 0 and 1 of the packet read as a
        /// big-endian 16-bit value, so it never exceeds 65535. For example, bytes 0x01 and 0x02
        /// give 258.
        /// </summary>
        public ulong InterruptCount { get; protected set; }
        /// <summary>
        /// Taken the same way from bytes 2 and 3 of the interrupt packet.
        /// </summary>
        public ulong MissedInterruptCount { get; protected set; }
        public bool DisableMainBoot
        {
            // Reads bit 6 (value 64) of PortC.
            get { return (PortC & 64) > 0; }
            set 
            { 
                // 191 is every bit except 64, so clearing leaves the other PortC bits unchanged.
                if (value) 
                    PortC |= 64; 
                else 
                    PortC &= 191; 
            }

        }

        public event InterruptEventHandler Interrupt;

        /// <summary>
        /// Handlers run on the interrupt polling thread, and the same InterruptEventArgs instance
        /// is passed for every interrupt.
        /// </summary>
        protected void OnInterrupt(InterruptEventArgs e)
        {
            if (Interrupt != null)
                Interrupt(this, e);
        }
        #endregion

        #region Constuctors
        /// <summary>
        /// Uses device 0.
        /// </summary>
        public CricketUSB() : this(0) { }

        public CricketUSB(int deviceID)
            : base(deviceID)
        {
        }
        #endregion

        public void ResetSystem()
        {
            // 127 clears bit 7 and 128 sets it, so the three steps drive bit 7 low, high and low
            // again while the other bits are kept.
            PortC &= 127;
            PortC |= 128;
            PortC &= 127;
        }

        public CricketIdentPacket GetCricketIdent(int slotID, int portID)
        {
            // Since we can't always trust the PacketID (because of Snake), do this extra work to get
            // properly recognized Idents in the SystemManager/Ident code.
            CricketIdentPacket ipkt1 = new CricketIdentPacket();
            CricketIdentPacket ipkt2 = new CricketIdentPacket();
            do
            {
                // If either read fails, the attempt ends with null.
                if (!GetPacket(ipkt1, slotID, portID, PacketType.Ident, 0, 0, 0))
                    return null;
                // The two reads are 20 ms apart. The loop repeats without limit for as long as the
                // pair differs, and the first packet of a matching pair is returned.
                Thread.Sleep(20);
                if (!GetPacket(ipkt2, slotID, portID, PacketType.Ident, 0, 0, 0))
                    return null;
            } while (!ipkt1.Equals(ipkt2));
            return ipkt1;
        }

        public override bool GetPacket(Packet pkt, byte frameID, byte port, PacketType type, byte val1, byte val2, byte val3)
        {
            // Forwards to the eight-argument overload with an extra final argument of 0.
            return GetPacket(pkt, frameID, port, type, val1, val2, val3, (byte)0);
        }

        #region --- High-level functions ---

        /// <summary>
        /// Opens the USB Interface
        /// </summary>
        /// <returns></returns>
        public override bool Startup()
        {
            TraceQueue.Trace("Creating USB Interface to Cricket Hardware ", TracingLevel.Information, this);
            // If the base fails to open, the timeouts and the clearing are skipped.
            if (!base.Startup())
                return false;
            TraceQueue.Trace("USB Opened Successfully ", TracingLevel.Success, this);
            // Endpoints 2 and 3 are the packet endpoints listed in EPNames, and both get the same
            // timeout value.
            EndPointSetTimeOut(2, 196);
            EndPointSetTimeOut(3, 196);
            // Drops any input packets that were pending before first use.
            ClearInPackets();
            return true;
        }

        /// <summary>
        /// Closes the USB Interface
        /// </summary>
        public override void Shutdown()
        {
            // The poller is stopped first so that its loop ends before the base shutdown runs.
            ShutdownInterruptMonitor();
            base.Shutdown();
        }

        public void StartInterruptMonitor()
        {
            // Any earlier poller is stopped first, so the field tracks only one thread.
            if (interruptMonitor != null)
                ShutdownInterruptMonitor();
            TraceQueue.Trace("Starting Interrupt Monitoring", TracingLevel.Information, this);
            ProcessInterrupts = true;
            interruptMonitor = new Thread(intPoll);
            // A background thread does not keep the process alive on exit.
            interruptMonitor.IsBackground = true;
            interruptMonitor.Name = "USB Interrupt Processing Thread";
            interruptMonitor.Priority = ThreadPriority.Highest;
            interruptMonitor.Start();
        }

        public void ShutdownInterruptMonitor()
        {
            if (interruptMonitor != null)
            {
                ProcessInterrupts = false; // make the loop stop at next opportunity.
                TraceQueue.Trace("Shutting Down Interrupt Monitoring", TracingLevel.Information, this);
                try
                {
                    // Waits at most 10 seconds; the field is cleared even if the thread has not
                    // finished by then.
                    interruptMonitor.Join(10000);
                }
                catch (Exception e)
                {
                    TraceQueue.Trace("Exception joining interruptMonitor thread: " + e.Message, TracingLevel.Warning, this);
                }
                interruptMonitor = null;
            }
        }

        private void intPoll()
        {
            // Interrupt packets are 4 bytes, or 5 when FWVersion is above 111. The buffer and args
            // are created once and reused on every poll.
            int length = 4;
            if (FWVersion > 111)
                length = 5;
            byte[] data = new byte[length];
            ulong errors = 0;
            InterruptEventArgs args = new InterruptEventArgs() {Data = data };
            Thread.Sleep(1000); // Wait until everything else is setup before looking at the USB device
            while (ProcessInterrupts)
            {
                // While the device is closed, the thread idles in one-second steps instead of
                // exiting.
                if (!IsOpen)
                    Thread.Sleep(1000);
                else
                {
                    try
                    {
                        long xferSize = length;
                        if (EndPointXferData(1, ref data, ref xferSize))
                        {
                            InterruptCount = (ushort)((data[1]) | (data[0] << 8));
                            MissedInterruptCount = (ushort)((data[3]) | (data[2] << 8));
                            // Length carries the size reported by the transfer, not the buffer
                            // size.
                            args.Length = (int)xferSize;
                            OnInterrupt(args);
                        }
                        else
                        {
                            TraceQueue.Trace("Error Getting Interrupt Packet", TracingLevel.Information, this);
                            errors++;
                        }
                        // A 5 ms pause separates successive polls.
                        Thread.Sleep(5);
                    }
                    catch
                    {
                        // Exceptions are traced and the loop goes on with the next poll.
                        TraceQueue.Trace("Exception in Interrupt Polling Thread");
                    }
                }
            }
            TraceQueue.Trace("Exiting interrupt processing loop.", TracingLevel.Information, this);
        }
        /// <summary>
        /// Queries the revison of a specified ZM7308Revision.
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="revision">set to 0 if an error occured sending packet.</param>
        public bool QueryPowerChip(int slotID, out int revision, out int build)
        {
            if (queryPowerChip(slotID, out revision, out build))
            {
                // A read that succeeds but returns a zero revision or build is retried once after
                // 100 ms. That second result is returned as it is, so true can still come with
                // zeros.
                if (revision == 0 || build == 0)
                {
                    Thread.Sleep(100);
                    return queryPowerChip(slotID, out revision, out build);
                }
                return true;
            }
            else
                return false;
        }

        bool queryPowerChip(int slotID, out int revision, out int build)
        {
            // Slots below 8 answer with a CPStatusPacket on port 10 and other slots with an
            // XPStatusPacket on port 14; both carry the same version fields.
            if (slotID < 8)
            {
                CPStatusPacket pkt = new CPStatusPacket();
                if (base.GetPacket(pkt, slotID, 10, PacketType.Status, 0, 0, 0))
                {
                    revision = pkt.ZM7308Revision;
                    build = pkt.ZM7308Build;
                    return true;
                }
            }
            else
            {
                XPStatusPacket pkt = new XPStatusPacket();
                if (base.GetPacket(pkt, slotID, 14, PacketType.Status, 0, 0, 0))
                {
                    revision = pkt.ZM7308Revision;
                    build = pkt.ZM7308Build;
                    return true;
                }
            }
            // Error checking packet
            revision = 0;
            // Both outputs are zero whenever the status read fails.
            build = 0;
            return false;
        }


        public bool QueryCPLD(int slotID, out int revision, out int build)
        {
            // Same single-retry rule as QueryPowerChip, applied to the CPLD fields.
            if (queryCPLD(slotID, out revision, out build))
            {
                if( revision == 0 || build == 0)
                {
                    Thread.Sleep(100);
                    return queryCPLD(slotID, out revision, out build);
                }
                return true;
            }
            else
                return false;
        }

        bool queryCPLD(int slotID, out int revision, out int build)
        {
            if (slotID < 8)
            {
                CPStatusPacket pkt = new CPStatusPacket();
                if (base.GetPacket(pkt, slotID, 10, PacketType.Status, 0, 0, 0))
                {
                    revision = pkt.CPLDRevision;
                    build = pkt.CPLDBuild;
                    return true;
                }
            }
            else
            {
                XPStatusPacket pkt = new XPStatusPacket();
                if (base.GetPacket(pkt, slotID, 14, PacketType.Status, 0, 0, 0))
                {
                    revision = pkt.CPLDRevision;
                    build = pkt.CPLDBuild;
                    return true;
                }
            }
            // Error checking packet
            revision = 0;
            build = 0;
            return false;
        }

        /// <summary>
        /// return null if error otherwise return true/false.
        /// </summary>
        /// <param name="slotID"></param>
        /// <returns></returns>
        public bool? IsSlotInMainFlash(int slotID)
        {
            
            // Both branches yield null when the status read fails, so null means unknown rather
            // than false.
            if (slotID < 8)
            {
                CPStatusPacket pkt = new CPStatusPacket();
                if (base.GetPacket(pkt, slotID, 10, PacketType.Status, 0, 0, 0))
                {
                    return pkt.RunningFromMainFlash;
                }
            }
            else
            {
                XPStatusPacket pkt = new XPStatusPacket();
                if (base.GetPacket(pkt, slotID, 14, PacketType.Status, 0, 0, 0))
                    return pkt.RunningFromMainFlash;
                else
                    return null;
            }
            return null;
        }

        public List<CricketIdentPacket> QueryModules()
        {
            List<CricketIdentPacket> modules = new List<CricketIdentPacket>();
            // Results keep the order of ValidSlots, and a slot whose scan finds nothing adds
            // nothing.
            foreach (int slot in ValidSlots)
            {
                List<CricketIdentPacket> pkts = QueryModules(slot);
                if (pkts != null && pkts.Count > 0)
                    foreach (CricketIdentPacket p in pkts)
                        modules.Add(p);
            }
            return modules;
        }

        public List<CricketIdentPacket> QueryModules(int slotID)
        {
            int retries = 0;
            // The whole scan runs under Lock, so other Lock holders such as LoopbackTest wait
            // until the idents are stable.
            lock (Lock)
            {
                List<CricketIdentPacket> lastIdent = new List<CricketIdentPacket>();
                while (true)
                {
                    List<CricketIdentPacket> thisIdent = new List<CricketIdentPacket>();

                    // Slots below 8 are scanned on ValidOutputPorts and higher slots on
                    // ValidInputPorts.
                    int[] ports = (slotID < 8)? ValidOutputPorts : ValidInputPorts;
                    foreach (int port in ports)
                    {
                        CricketIdentPacket ident = GetCricketIdent(slotID, port);
                        PrintIdent(slotID, port, ident);
                        if (ident != null)
                        {
                            // FrameID and PortID are set from the scanned slot and port, not taken
                            // from the packet contents.
                            ident.FrameID = (byte)slotID;
                            ident.PortID = (byte)port;
                            thisIdent.Add(ident);
                        }
                    }

                    // do these idents match what we previously got?
                    if (thisIdent.Count == lastIdent.Count)
                    {
                        // Compares with the previous pass index by index, which works because
                        // ports are scanned in the same order each time. The first pass is
                        // compared with an empty list, so an empty scan returns at once, while a
                        // nonempty first scan always needs a second, matching pass.
                        bool equal = true;
                        for (int i = 0; i < thisIdent.Count; i++)
                        {
                            CricketIdentPacket i1 = thisIdent[i];
                            CricketIdentPacket i2 = lastIdent[i];
                            if (!i1.Equals(i2))
                            {
                                equal = false;
                                break;
                            }
                        }
                        if (equal)
                            break; // Idents match. Quit trying.
                    }

                    Thread.Sleep(100); // accessing too fast causes timeouts.
                    retries++;
                    // The current pass becomes the reference for the next comparison.
                    lastIdent.Clear();
                    foreach (CricketIdentPacket i in thisIdent)
                        lastIdent.Add(i);
                }
                // retries counts passes that did not match. A list that is stable on the second
                // pass gives 1, so only scans needing three or more passes are traced.
                if (retries > 1)
                    TraceQueue.Trace("Completed querying idents after " + retries + " retries.", TracingLevel.Information, this);
                return lastIdent;
            }
        }

        /// <summary>
        /// Queries the connected slots for any modules and displays them on the console
        /// if they can be found. Used for debugging.
        /// </summary>
        public void PrintIdentFromModules()
        {
            foreach (int slot in ValidSlots)
            {
                PrintIdentFromModules(slot);
            }
        }

        public void PrintIdentFromModules(int slot)
        {
            // Unlike QueryModules, this makes one pass per port with no Lock and no stability
            // check; each result is only traced.
            int[] ports = (slot < 8) ? ValidOutputPorts : ValidInputPorts;
            foreach (int port in ports)
            {
                CricketIdentPacket ipkt = GetCricketIdent(slot, port);
                PrintIdent(slot, port, ipkt);
            }
        }

        /// <summary>
        /// Displays an ident packet to TraceQueue  
        /// </summary>
        /// <param name="pkt"></param>
        /// <param name="slot"></param>
        /// <param name="port"></param>
        public void PrintIdent(int slot, int port, CricketIdentPacket pkt)
        {
            string msg;
            // A null packet is traced at Information level, and a found one at Success level with
            // its version and device fields.
            if (pkt == null)
            {
                msg = string.Format("Nothing found on slot {0} port {1}", slot, port);
                TraceQueue.Trace(msg, TracingLevel.Information, this);
            }
            else
            {
                string show = string.Format("Good Ident Type: {0} Slot: {1} Port: {2} FabricVer: {3} FabricBuild: {4} FirmwareVersion: {5} FirmwareBuild: {6} DeviceID: {7} FpgaPort: {8}",
                    pkt.ModType, slot, port, pkt.FabricRevision, pkt.FabricBuild, pkt.FirmwareVersion, pkt.FirmwareBuild, pkt.FPGADeviceID, pkt.PortNumber);
                TraceQueue.Trace(show, TracingLevel.Success, this);
            }
        }

        public override IdentPacket GetIdent(int slotID, int portID)
        {
            // Base-class ident requests also get the double-read check.
            return GetCricketIdent(slotID, portID);
        }

        public bool UnlockFlash(int slotID)
        {
            return setFlashLock(slotID, false);
        }

        public bool LockFlash(int slotID)
        {
            return setFlashLock(slotID, true);
        }

        public bool IsFlashLocked(int slotID, out bool isLocked)
        {
            // Returns true only when a status packet was read. False with isLocked false means the
            // state is unknown, not unlocked.
            if (slotID < 8)
            {
                CPStatusPacket pkt = new CPStatusPacket();
                if (base.GetPacket(pkt, slotID, 10, PacketType.Status, 0, 0, 0))
                {
                    isLocked = pkt.ProtectedFlashLocked;
                    return true;
                }
            }
            else
            {
                XPStatusPacket pkt = new XPStatusPacket();
                if (base.GetPacket(pkt, slotID, 14, PacketType.Status, 0, 0, 0))
                {
                    isLocked = pkt.ProtectedFlashLocked;
                    return true;
                }
            }
            isLocked = false;
            return false;
        }

        protected bool setFlashLock(int slotID, bool setLocked)
        {
            // Two starting words are tried in order. Each attempt is judged by reading the lock
            // state back, not by the result of the write.
            ushort[] tries = new ushort[] { 0xC0C0, 0xAAAA };

            foreach (ushort initMagicNumber in tries)
            {
                DataIOPacket pkt = new DataIOPacket();
                pkt.PortID = slotID < 8 ? (byte)10 : (byte)14;
                pkt.FrameID = (byte)slotID;
                // Addressed to port 10 for slots below 8 and port 14 otherwise, at location 101.
                pkt.Location = 101;

                if (!setLocked)
                {
                    // To unlock, data words 0 and 9 carry the current starting word and words 1 to
                    // 8 a fixed sequence; to lock, no data words are set.
                    pkt.SetData(0, initMagicNumber);
                    pkt.SetData(1, 0x466C);
                    pkt.SetData(2, 0x6173);
                    pkt.SetData(3, 0x6820);
                    pkt.SetData(4, 0x2055);
                    pkt.SetData(5, 0x6E70);
                    pkt.SetData(6, 0x726F);
                    pkt.SetData(7, 0x7465);
                    pkt.SetData(8, 0x6374);
                    pkt.SetData(9, initMagicNumber);
                }

                base.WritePacket(pkt, slotID, pkt.PortID, PacketType.ImageIO, 0, 0, 0);
                // Waits 500 ms before reading the state back.
                Thread.Sleep(500);
                bool isLocked;
                // Succeeds as soon as the read-back state equals the requested one; a failed read
                // or the wrong state moves on to the next starting word.
                if (IsFlashLocked(slotID, out isLocked))
                    if (isLocked == setLocked)
                        return true;
            }

            // Reached only when both attempts failed.
            string msg = string.Format("Failed to {0} flash on slot {1}.", setLocked ? "lock" : "unlock", slotID);
            TraceQueue.Trace(msg, TracingLevel.Warning, this);
            return false;
        }


        /// <summary>
        /// Sets Internal Loopback Wire Mode (Input->Output)
        /// </summary>
        public bool LoopBackFPGA
        {
            get
            {
                byte[] buf = new byte[1] { 0 };
                // Reads one byte with vendor request 173. The result is true only when the request
                // returns 0 and the byte is 1, so any failure reads as false.
                int result = RxVendorRequest(173, ref buf, 1, 0, 0);
                if (result == 0)
                {
                    if (buf[0] == 0x01)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            set
            {
                byte[] buf = new byte[1]{0};
                CricketUSBCommands command;
                if (value)
                {
                    command = CricketUSBCommands.FPGALoopbackON;
                }
                else
                {
                    command = CricketUSBCommands.FPGALoopbackOFF;
                }
                // The command is sent with no data bytes, and pending input packets are cleared
                // afterwards.
                TxVendorRequest((int)command, ref buf, 0, 0, 0);
                ClearInPackets();
            }
        }

        /// <summary>
        /// Used to test the USB pipe with 512 bytes 
        /// </summary>
        /// <returns>Returns 0 if success, &lt; 0 if there was an error on the pipe.  If error is -1
        /// then there was an error sending to the hardware.  If error is -2 there was an error receiving from the hardware. If &gt; 0 then
        /// data corruption occured on send/receive</returns>
        public int LoopbackTest(byte slotID, byte portID, byte key)
        {
            // Both buffers are 512 bytes, the full length compared later.
            byte[] toSend = new byte[512];
            byte[] toGet = new byte[512];
            long toSendLen = 512;
            bool sendSuccess = false;
            bool getSuccess = false;
            int corrupted = 0;

            // Fill the array
            for (int i = 0; i < 256; i += 2)
            {
                // Bytes below 256 are filled in pairs of key and even index; for example, bytes 10
                // and 11 become key and 10. Bytes 256 to 511 stay 0. Bytes 0 to 2 and 6 to 7 are
                // then overwritten with the address, the command and the signature.
                toSend[i] = key;
                toSend[i + 1] = (byte)i;
            }

            // Add the address and command
            toSend[0] = slotID;
            toSend[1] = portID;
            toSend[2] = 0xFF;

            // Add the signature
            toSend[6] = 0xBE;
            toSend[7] = 0xEF;

            // Get exclusive access to USB stuff
            lock (Lock)
            {
                // Send our payload
                sendSuccess = EndPointXferData(2, ref toSend, ref toSendLen);

                // Verify send is successful
                if (sendSuccess)
                {
                    // Receive the return

                    getSuccess = EndPointXferData(3, ref toGet, ref toSendLen);

                    // Verify receive is successful
                    if (getSuccess)
                    {
                        // Count corrupted bytes
                        for (int i = 0; i < 512; i++)
                        {
                            // Every differing byte of the full 512 is counted, so a positive
                            // result is a count of bytes, not the position of the first mismatch.
                            if (toSend[i] != toGet[i])
                            {
                                corrupted++;
                            }
                        }
                    }
                }
            }

            // Check results for reporting
            if (!sendSuccess)
            {
                return -1;
            }
            if (!getSuccess)
            {
                return -2;
            }
            if (corrupted > 0)
            {
                return corrupted;
            }

            // No corruption
            return 0;
        }
        #endregion
    }
}
