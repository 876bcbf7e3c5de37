/*
 * Reads and writes VIC configuration and status packets over a CricketUSB device at frame 0, port
 * 8. Each device's real-time config packet is read once and cached in a lock-guarded sorted list
 * keyed by device ID. Each setter changes fields on that cached packet and writes the whole packet
 * back, so every write also resends fields set by earlier calls. Status packets are read fresh on
 * each call and come back as null on failure, which the capture-source and last-pixel queries turn
 * into a false result. Image writes rescale the column address and remap the write flag before
 * handing the packet to DataIOProcessor.
 */
using System.Collections.Generic;
using Vista.HAL.Cricket;
using Vista.HAL;
using Vista.Diagnostics;
using System.Threading;
using Vista.SystemManager.Cricket.LE.Packets;

namespace Vista.SystemManager.Cricket
{
    public static class VICRTDHelper
    {
        #region Private Members

        /// <summary>
        /// Keyed by device ID. Entries are never removed or refreshed, so each one keeps whatever
        /// the first read returned, as changed by later setters.
        /// </summary>
        private static SortedList<int, VICRTDPacket> rtdPackets = new SortedList<int, VICRTDPacket>();
        private static object listLock = new object();
        #endregion

        #region Public API
        public static VICRTDPacket GetRTDPacket(CricketUSB usb)
        {
            int key = usb.DeviceID;
            lock (listLock)
            {
                if (!rtdPackets.ContainsKey(key))
                {
                    VICRTDPacket toGet = new VICRTDPacket() { FrameID = 0, PortID = 8 };
                    // A failed read is only traced, and the packet is still cached, so later calls
                    // reuse its unfilled fields without reading again.
                    if (!usb.GetPacket(toGet, 0, 8, Vista.HAL.PacketType.RealTime))
                        TraceQueue.Trace("Failed to get VIC RTD Packet.", TracingLevel.Warning);
                    rtdPackets.Add(key, toGet);
                }

                return rtdPackets[key];
            }
        }

        public static VICStatusPacket GetStatusPacket(CricketUSB usb)
        {
            int key = usb.DeviceID;
            VICStatusPacket toGet = new VICStatusPacket() { FrameID = 0, PortID = 8 };
            if(!usb.GetPacket(toGet, 0, 8, PacketType.Status))
            {
                TraceQueue.Trace("Failed to get VIC Status Packet.", TracingLevel.Warning);
                return null;
            }

            return toGet;
        }

        public static bool IsCaptureSourcePresent(CricketUSB usb, out int width, out int height)
        {
            var packet = GetStatusPacket(usb);
            if (packet == null)
            {
                width = 0;
                height = 0;
                return false;
            }
            width = packet.DVI_InHActiveMeas;
            height = packet.DVI_InVActiveMeas;
            // A source counts as present only when both measured dimensions are non-zero.
            return (width != 0 && height != 0);
        }

        public static bool GetLastPixelInFrameBuffer(CricketUSB usb, ref System.Drawing.Color color)
        {
            VICStatusPacket temp = GetStatusPacket(usb);
            if (temp == null) return false;
            color = System.Drawing.Color.FromArgb(temp.LastPixelR, temp.LastPixelG, temp.LastPixelB);
            return true;
        }

        public static void SetupOpMonInputCapture(CricketUSB usb, bool freezeCut, bool freezeFill)
        {
            SetupOpMonInputCapture(usb, null, freezeCut, freezeFill);
        }

        public static void SetCaptureMethod(CricketUSB usb, VICLoadMode mode)
        {
            VICRTDPacket packet = GetRTDPacket(usb);
            if (packet != null)
            {
                packet.LoadMode = mode;
                if (!usb.WritePacket(packet, 0, 8, PacketType.RealTime))
                    TraceQueue.Trace("Failed to write VIC config packet", TracingLevel.Warning);
            }
        }

        public static void SetBlendLineBufferCapture(CricketUSB usb, bool enabled)
        {
            VICRTDPacket packet = GetRTDPacket(usb);
            if (packet != null)
            {
                packet.TxLineBufferMode = enabled;
                if (!usb.WritePacket(packet, 0, 8, PacketType.RealTime))
                    TraceQueue.Trace("Failed to write VIC config packet", TracingLevel.Warning);
            }
        }

        public static void SetImageCaptureSize(CricketUSB usb, int width, int height)
        {
            SetImageCaptureSize(usb, width, height, 0, 0);
        }

        public static void SetImageCaptureSize(CricketUSB usb, int width, int height, int stripeLineWidth, int stripeImageStartLine)
        {
            VICRTDPacket packet = GetRTDPacket(usb);
            // The ushort casts keep only the low 16 bits of each value. The two-argument overload
            // passes zero for both stripe fields.
            packet.StillServerImageHeight = (ushort)height;
            packet.StillServerImageWidth = (ushort)width;
            packet.StripedHActive = (ushort)stripeLineWidth;
            packet.CutFillResetLine = (ushort)stripeImageStartLine;
            
            if (!usb.WritePacket(packet, 0, 8, PacketType.RealTime))
                TraceQueue.Trace("Failed to write VIC Config packet", TracingLevel.Warning);

        }

        public static void SetupOpMonInputCapture(CricketUSB usb, VICLoadMode? mode, bool freezeCut, bool freezeFill)
        {
            VICRTDPacket packet = GetRTDPacket(usb);
            Thread.Sleep(5);
            // The cut and fill flags are assigned after FreezeAll, so they take precedence over
            // whatever it set for those two fields.
            packet.FreezeAll();
            packet.CutFrozen = freezeCut;
            packet.FillFrozen = freezeFill;
            packet.HardwareMixerEnabled = false;
            // A null mode leaves the cached load mode unchanged, and the three-argument overload
            // always passes null.
            if (mode != null) packet.LoadMode = mode.Value;
            if (!usb.WritePacket(packet, 0, 8, PacketType.RealTime))
                TraceQueue.Trace("Failed to write VIC Config packet", TracingLevel.Warning);
            Thread.Sleep(5);
        }

        #endregion

        #region Image Packet Support
        // This call implements the "preprocessing" assigned to VIC's WriteData opcode.This preprocessing is done so that 
        // the end-user calling on this functionality is unaware of cricket-specific behavior necessary for writing to the
        // image RAM before the Camera Control.
        public static int WriteVICImagePacket(CricketUSB usb, DataIOPacket pkt)
        {
            // Divides the column address by 48 with integer division: 480 becomes 10, and 47
            // becomes 0.
            pkt.StartColAddr = (ushort)(pkt.StartColAddr / 4 / 12);

            // Only the plain WriteData flag is remapped to its Cricket variant; every other flag
            // passes through unchanged.
            if (pkt.WriteFlag == DataIOWriteFlag.WriteData)
                pkt.WriteFlag = DataIOWriteFlag.WriteDataCricket;

            // Returns DataIOProcessor's result for the frame 0, port 8 image channel, using its
            // image-write delay, poll-interval and poll-count settings.
            return DataIOProcessor.WriteDataIOPacket(
                usb,
                0,
                8,
                PacketType.ImageIO,
                pkt,
                DataIOProcessor.Settings.WriteImageDelayBeforePollControlLocal,
                DataIOProcessor.Settings.WriteImageDelayBetweenPollsControlLocal,
                DataIOProcessor.Settings.WriteImagePollCountControlLocal);
        }
        #endregion
    }
}
