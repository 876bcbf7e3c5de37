using System;
using Vista.SystemManager;
using Vista.IO.USB;
using Vista.HAL;
using Vista.Diagnostics;
using Vista.SystemManager.Spider;
using Vista.Controller.Packets;

namespace Vista.Controller
{
    /// <summary>
    /// This class is used to communicate with the local event controllers connected to
    /// the USB bus
    /// </summary>
    public class ControllerChannel : IDataIOChannel
    {
        /// <summary>
        /// May be null; ReadJTagErrors, ClearJTagErrors and WriteImagePacket check for that and
        /// back out, while the read and write packet calls pass it on as is.
        /// </summary>
        IUSBInterface usb;
        /// <summary>
        /// Never changed after construction, so every packet from this channel goes to frame 0,
        /// port 0.
        /// </summary>
        int frameID = 0;
        int portID = 0;
        /// <summary>
        /// One status packet reused by every status read and write, so concurrent calls on the same
        /// channel share its contents.
        /// </summary>
        ControllerStatus stat = new ControllerStatus();

        public ControllerChannel(IUSBInterface usb)
        {
            this.usb = usb;
        }

        /// <summary>
        /// The ReadDataIOPacket reads a packet of data from the destination frame / port
        /// that this DataIO is connected to
        /// 
        /// the delay before poll specifies the delay in ms after a request has been made
        /// and before we first poll for an answer
        /// 
        /// delay between polls specifies the delay in ms after each poll is answered with
        /// a busy packet
        /// 
        /// poll count specifies the number of times we will poll for an answer before
        /// we timeout
        /// </summary>
        /// <param name="pkt"></param>
        /// <param name="delayBeforePoll"></param>
        /// <param name="delayBetweenPolls"></param>
        /// <param name="pollCount"></param>
        /// <returns></returns>
        public int ReadDataIOPacket(Vista.HAL.DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            // Always uses the ImageIO packet type, whatever type the packet itself carries, unlike
            // WriteImagePacket.
            return DataIOProcessor.ReadDataIOPacket(this.usb, this.frameID, this.portID, PacketType.ImageIO, pkt,
                                        delayBeforePoll, delayBetweenPolls, pollCount);
        }

        /// <summary>
        /// GetReadImageSize
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public bool GetReadImageSize(out int width, out int height)
        {
            // This channel reports no read image size; callers must treat the false result as
            // "unknown" and ignore the zero sizes.
            width = 0;
            height = 0;
            return false;
        }

        public void SetWriteImageSize(int width, int height)
        {
        }

        /// <summary>
        /// GetMaxImageSize
        /// </summary>
        /// <param name="page"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="maintainAR"></param>
        /// <returns></returns>
        public bool GetMaxImageSize(int page, out int width, out int height, out bool maintainAR)
        {
            // No VI size is reported for any page; maintainAR is still set to true so the out
            // value is defined.
            width = 0;
            height = 0;
            maintainAR = true;
            return false;
        }

        /// <summary>
        /// Samely as ReadDataIOPacket but is write instead
        /// </summary>
        /// <param name="pkt"></param>
        /// <param name="delayBeforePoll"></param>
        /// <param name="delayBetweenPolls"></param>
        /// <param name="pollCount"></param>
        /// <returns></returns>
        public int WriteDataIOPacket(Vista.HAL.DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            // Same fixed ImageIO type and frame/port 0 as the read path.
            return DataIOProcessor.WriteDataIOPacket(this.usb, this.frameID, this.portID, PacketType.ImageIO, pkt, 
                                                     delayBeforePoll, delayBetweenPolls, pollCount);
        }

        public bool SetFrameBuffer(int page, bool frozen, bool useAlpha)
        {
            return false;
        }

        public bool SupportsAlpha()
        {
            return false;
        }

        public void ImageComplete(string msg) {}

        public void PromComplete(string msg) { }

        /// <summary>
        /// Get the jtag err
        /// </summary>
        /// <returns></returns>
        public int ReadJTagErrors()
        {
            // -1 is the failure value for both a missing USB interface and a failed status read,
            // so it cannot be told apart from a real count.
            if (usb == null)
                return -1;

            bool ok = usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
            if (ok)
            {
                return stat.JTagErrors;
            }
            return -1;
        }

        /// <summary>
        /// Clear the jtag err
        /// </summary>
        public void ClearJTagErrors()
        {
            if (usb == null)
                return;

            // Read-modify-write: the whole status packet is fetched first so that writing it back
            // changes only the JTag error count.
            bool ok = usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
            if (ok)
            {
                stat.JTagErrors = 0;
                ok = usb.WritePacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
                if (!ok)
                {
                    TraceQueue.Trace("Error Clearing JTag Errors", TracingLevel.Error, this);
                }
            }
            else
            {
                TraceQueue.Trace("Error Getting Status Packet to clear JTag Errors", TracingLevel.Error, this);
            }
        }

        public void MonitorDisable(bool disable) { }

        /// <summary>
        /// Get Frame ID
        /// </summary>
        public int FrameID
        {
            // Always 0, matching the frameID field, which is never changed.
            get { return 0; }
        }

        /// <summary>
        /// Get Port ID
        /// </summary>
        public int PortID
        {
            get { return 0; }
        }

        /// <summary>
        /// read all packets in the controller asynchronously and BLOCKING
        /// </summary>
        public void ReadAllPackets()
        { }

        /// <summary>
        /// Not used
        /// </summary>
        public void AppInit()
        { }

        public bool Supports10Bit()
        {
            return false;
        }

        /// <summary>
        /// Write Image Packet
        /// </summary>
        /// <param name="pkt"></param>
        /// <returns></returns>
        public int WriteImagePacket(Vista.HAL.DataIOPacket pkt)
        {
            if (usb == null)
                return -1;
            // Uses the packet's own type rather than ImageIO, with the write timing taken from the
            // shared DataIO settings.
            return DataIOProcessor.WriteDataIOPacket(this.usb, this.frameID, this.portID, pkt.Type, pkt,
                                        DataIOProcessor.Settings.WriteImageDelayBeforePollControlLocal,
                                        DataIOProcessor.Settings.WriteImageDelayBetweenPollsControlLocal,
                                        DataIOProcessor.Settings.WriteImagePollCountControlLocal);
        }
    }
}
