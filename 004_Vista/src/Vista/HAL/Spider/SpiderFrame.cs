/*
 * Represents one frame reached over a SpiderUSB link and keeps local copies of its ident,
 * calibration, status, config and real-time packets, which it reads from the device and writes
 * back after local edits. The expected order is Startup (store the system manager, read every
 * packet, derive the model from the attached modules), then setting FrameConfig, then AppInit,
 * which sends the background-window size and transparency to the device. The FrameConfig setter
 * only changes the cached real-time packet, and AppInit later writes it. Every device call returns
 * early or reports failure when no USB link was supplied. The IDataIOChannel members pass packet
 * reads and writes to DataIOProcessor, addressed by this frame's ID and port.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using FenvoRix;
using Vista.Diagnostics;
using Vista.SystemManager;

namespace Vista.HAL.Spider
{
    public class SpiderFrame : IDataIOChannel
    {
        private SystemMgr sys;
        private SpiderUSB usb;
        private int frameID;
        /// <summary>
        /// Set to 0 in the constructor and not changed anywhere else, so every port-addressed write
        /// goes to port 0.
        /// </summary>
        private int portID;
        private FrameConfig frameConfig;

        public int FrameID
        {
            get { return frameID; }
        }

        public int PortID
        {
            get { return portID; }
        }

        /// <summary>
        /// Filled by Startup from the module query, one entry per module it reports.
        /// </summary>
        private List<SpyderIdentPacket> idents = new List<SpyderIdentPacket>();

        public List<SpyderIdentPacket> ModuleIdents
        {
            get { return idents; }
        }
        
        /// <summary>
        /// Stays Custom until Startup queries the modules over USB.
        /// </summary>
        private SpyderModels model = SpyderModels.Custom;

        public SpyderModels Model
        {
            get { return model; }
        }

        /// <summary>
        /// These packet objects are created once and reused: reads fill them in place and writes
        /// send their current contents.
        /// </summary>
        private SpyderIdentPacket ident = new SpyderIdentPacket();
        private ControlCalibrationPacket cal = new ControlCalibrationPacket();
        private ControlStatusPacket stat = new ControlStatusPacket();
        private ControlConfigPacket cfg = new ControlConfigPacket();
        private ControlRTDPacket rtd = new ControlRTDPacket();

        public SpyderIdentPacket IdentPacket
        {
            get { return ident; }
        }

        public ControlStatusPacket StatPacket
        {
            get { return stat; }
        }

        public ControlConfigPacket CfgPacket
        {
            get { return cfg; }
        }

        public ControlCalibrationPacket CalPacket
        {
            get { return cal; }
            set { cal = value; }
        }

        public ControlRTDPacket RTDPacket
        {
            get { return rtd; }
        }

        public event EventHandler PromCompleted;
        public event EventHandler ImageCompleted;

        /// <summary>
        /// Used as the default background window size for frame 0, port 0 when no FrameConfig has
        /// been set.
        /// </summary>
        protected Size MAX_BACKGROUND_SIZE = new Size(4096, 2048);

        public FrameConfig FrameConfig
        {
            get { return frameConfig; }
            // A null value is ignored. Otherwise the values are copied into this frame's own
            // instance, and Model and FrameID are overwritten with this frame's values, so Startup
            // should run first or Model stays Custom. Layer 0 transparency becomes 0xFF only for a
            // renewal master, and layer 1 becomes 0. The write is delayed, so the device sees the
            // change only when AppInit or UpdateBackgroundLayers later writes the real-time
            // packet.
            set
            {
                if (value == null)
                    return;

                if (frameConfig == null)
                    frameConfig = new FrameConfig();

                this.frameConfig.CopyFrom(value);

                frameConfig.Model = model;
                frameConfig.FrameID = this.frameID;

                layer0Transparency = (ushort)(frameConfig.IsRenewMaster ? 0xFF : 0);
                layer1Transparency = 0;

                UpdateTransparency(layer0Transparency, layer1Transparency, true);
            }
        }

        protected ushort layer0Transparency = 0xFF;
        protected ushort layer1Transparency = 0xFF;

        public SpiderFrame(int frameID, SpiderUSB usb)
        {
            this.frameID = frameID;

            this.portID = 0;

            this.usb = usb;
        }

        /// <summary>
        /// Packets are read before the module query. Idents are appended without clearing the list,
        /// so a second call adds duplicates. Modules that are not Input, Output or OutputDX4 are
        /// not counted toward the model.
        /// </summary>
        public void Startup(SystemMgr sys)
        {
            this.sys = sys;

            ReadAllPackets();

            if (usb != null)
            {
                // get ident packets 
                int OutputModules = 0;
                int DX4OutputModules = 0;
                int InputModules = 0;

                ArrayList packets = usb.QueryModules(frameID);

                foreach (SpyderIdentPacket p in packets)
                {
                    this.idents.Add(p);

                    if (p.ModType == ModuleType.Input)
                        InputModules++;
                    else if (p.ModType == ModuleType.Output)
                        OutputModules++;
                    else if (p.ModType == ModuleType.OutputDX4)
                        DX4OutputModules++;
                }

                ModelInfo info = SpyderModel.GetModel(InputModules, OutputModules, DX4OutputModules);
                
                this.model = info.Model;
            }
        }

        /// <summary>
        /// The background write sends the real-time packet with the window size. The transparency
        /// call then writes the same packet again, this time with the transparency values.
        /// </summary>
        public void AppInit()
        {
            UpdateBackgroundLayers();
            UpdateTransparency(layer0Transparency, layer1Transparency, false);
        }

        /// <summary>
        /// Each packet is read on its own, and a failed read is only traced. The remaining reads
        /// still run, and the failed packet keeps its earlier contents.
        /// </summary>
        public void ReadAllPackets()
        {
            if (usb == null)
                return;

            bool success = usb.GetPacket(ident, frameID, 0, PacketType.Ident, 0, 0, 0);

            if (!success)
                TraceQueue.Trace("Error getting Ident on Frame " + frameID, TracingLevel.Error, this);

            success = usb.GetPacket(cal, frameID, 0, PacketType.Calibration, 0, 0, 0);

            if (!success)
                TraceQueue.Trace("Error getting Calibration on Frame " + frameID, TracingLevel.Error, this);

            success = usb.GetPacket(stat, frameID, 0, PacketType.Status, 0, 0, 0);

            if (!success)
                TraceQueue.Trace("Error getting Status on Frame " + frameID, TracingLevel.Error, this);

            success = usb.GetPacket(cfg, frameID, 0, PacketType.Config, 0, 0, 0);

            if (!success)
                TraceQueue.Trace("Error getting Config on Frame " + frameID, TracingLevel.Error, this);

            success = usb.GetPacket(rtd, frameID, 0, PacketType.RealTime, 0, 0, 0);

            if (!success)
                TraceQueue.Trace("Error getting RTD on Frame " + frameID, TracingLevel.Error, this);
        }

        public void Shutdown()
        {
        }

        /// <summary>
        /// The window width is the frame AOR width plus the spare texture width (4096 minus the
        /// maximum unscaled width). A stereo frame group adds half the VI width. Example: AOR
        /// 1920x1080 with a maximum unscaled width of 2048 gives 1920 + 2048 = 3968, so the window
        /// is 3968x1080.
        /// </summary>
        public void UpdateBackgroundLayers()
        {
            if (frameConfig != null)
            {
                int width = frameConfig.FrameAOR.Width;
                int height = frameConfig.FrameAOR.Height;

                // get max width
                int max_unscaled_width;
                int max_unscaled_height;
                bool max_unscaled_maintain_ar;

                GetMaxImageSize(0, out max_unscaled_width, out max_unscaled_height, out max_unscaled_maintain_ar);

                int effectiveWidth = 4096 - max_unscaled_width;

                if (sys != null && sys.FrameGroupContainsStereoPixelSpaces(frameID))
                    width += sys.HAL.GetVIWidth() / 2;

                rtd.SetWindowsSize(new Size(width + effectiveWidth, height));
            }
            else
            {
                // When there is no FrameConfig, only frame 0 on port 0 gets the full background
                // size. Every other frame has its windows hidden.
                if (this.FrameID == 0 && this.PortID == 0)
                {
                    // assign background layers a 4096x2048 "background" size for default configuration
                    rtd.SetWindowsSize(MAX_BACKGROUND_SIZE);
                }
                else
                {
                    rtd.HideWindows();
                }
            }

            TraceQueue.Trace("Writing Background Layers ", TracingLevel.Information, this);

            if (usb != null && rtd != null)
                usb.WritePacket(rtd, FrameID, PortID, PacketType.RealTime, 0, 0, 0);
        }

        /// <summary>
        /// A renewal master, or frame 0 even when it is not a master, takes the given values. Every
        /// other frame gets 0,0. With delayWrite true only the cached packet changes. This write
        /// always uses port 0.
        /// </summary>
        public void UpdateTransparency(ushort win1, ushort win2, bool delayWrite)
        {
            if (rtd == null || usb == null)
                return;

            if (frameConfig != null && frameConfig.IsRenewMaster)
                // this is a renewal master
                rtd.SetWindowTransparency(win1, win2);
            else if (FrameID == 0) 
                // background layer always goes on renewal master, if a background layer is defined
                rtd.SetWindowTransparency(win1, win2);
            else
                // this is a renewal slave/simple frame - disable
                rtd.SetWindowTransparency(0, 0);

            if (!delayWrite)
                usb.WritePacket(rtd, frameID, 0, PacketType.RealTime, 0, 0, 0);
        }

        public int ReadDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            if (usb == null)
                return -1;

            return DataIOProcessor.ReadDataIOPacket
                (usb,
                FrameID, 
                PortID, 
                pkt.Type, 
                pkt, 
                delayBeforePoll, 
                delayBetweenPolls, 
                pollCount);
        }
        
        /// <summary>
        /// Always reports a 0x0 size and returns true.
        /// </summary>
        public bool GetReadImageSize(out int width, out int height)
        {
            width = 0;
            height = 0;

            return true;
        }

        /// <summary>
        /// The requested size is ignored. The window size is recomputed from FrameConfig and
        /// written.
        /// </summary>
        public void SetWriteImageSize(int width, int height)
        {
            UpdateBackgroundLayers();
        }
 
        /// <summary>
        /// Page is ignored. The width depends on the config packet's Height and FrameRate as last
        /// read from the device, the height is fixed at 2048, and the method always returns false.
        /// </summary>
        public bool GetMaxImageSize(int page, out int width, out int height, out bool maintainAR)
        {
            maintainAR = false;

            width = VICalculations.GetMaxUnscaledBackgroundWidth(HardwareType.Spider0806, cfg.Height, cfg.FrameRate);
            height = 2048; // texture height
            return false;
        }


        /// <summary>
        /// Unlike ReadDataIOPacket, this adds 1 to the delay between polls and 3 to the poll count.
        /// For example, arguments (10, 5, 2) reach DataIOProcessor as (10, 6, 5).
        /// </summary>
        public int WriteDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            if (usb == null)
                return -1;

            return DataIOProcessor.WriteDataIOPacket(usb, frameID, portID, pkt.Type,
                                                     pkt, delayBeforePoll, delayBetweenPolls + 1, pollCount + 3);
        }
        
        /// <summary>
        /// Page 0 sets FB1Freeze and any other page sets FB2Freeze. useAlpha is not used. The whole
        /// cached config packet is written, so it also carries the last MonitorDisable setting.
        /// </summary>
        public bool SetFrameBuffer(int page, bool frozen, bool useAlpha)
        {
            if (usb == null)
                return false;

            if (page == 0)
                CfgPacket.FB1Freeze = frozen;
            else
                CfgPacket.FB2Freeze = frozen;

            bool success = usb.WritePacket(CfgPacket, FrameID, PortID, PacketType.Config, 0, 0, 0);

            if (!success)
                TraceQueue.Trace("Error Setting FrameBuffer for background", TracingLevel.Error, this);

            return success;
        }

        public bool SupportsAlpha()
        {
            return false;
        }

        public void ImageComplete(string msg)
        {
            TraceQueue.Trace("Image Complete " + msg, TracingLevel.Information, this);

            if (ImageCompleted != null)
                ImageCompleted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Unlike ImageComplete, the message is not traced.
        /// </summary>
        public void PromComplete(string msg)
        {
            if (PromCompleted != null)
                PromCompleted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Re-reads the status packet into StatPacket. A missing link and a failed read both return
        /// -1.
        /// </summary>
        public int ReadJTagErrors()
        {
            if (usb == null)
                return -1;

            bool success = usb.GetPacket(StatPacket, FrameID, PortID, PacketType.Status, 0, 0, 0);

            if (success)
                return StatPacket.JTagErrors;
            else
                return -1;
        }

        /// <summary>
        /// This is a read-modify-write: the other status fields are written back as they were just
        /// read, with only the JTag error count set to 0.
        /// </summary>
        public void ClearJTagErrors()
        {
            if (usb == null)
                return;

            bool success = usb.GetPacket(StatPacket, FrameID, PortID, PacketType.Status, 0, 0, 0);

            if (success)
            {
                StatPacket.JTagErrors = 0;

                success = usb.WritePacket(StatPacket, FrameID, PortID, PacketType.Status, 0, 0, 0);

                if (!success)
                    TraceQueue.Trace("Error Clearing JTag Errors", TracingLevel.Error, this);
            }
            else
            {
                TraceQueue.Trace("Error Getting Status Packet to clear JTag Errors", TracingLevel.Error, this);
            }
        }

        /// <summary>
        /// Changes the shared cached config packet, so later SetFrameBuffer writes also send this
        /// flag.
        /// </summary>
        public void MonitorDisable(bool disable)
        {
            if (usb == null)
                return;

            CfgPacket.MonitorDisable = disable;

            // Like the other writers this one returns quietly without a USB link, but it
            // ignores the write result.
            usb.WritePacket(CfgPacket, FrameID, PortID, PacketType.Config, 0, 0, 0);
        }

        public bool Supports10Bit()
        {
            return true;
        }

#region IDataIoChannel 

        /// <summary>
        /// Returns 0 without sending anything while a firmware operation is in progress. Polling
        /// values come from the DataIOProcessor settings, not from the caller.
        /// </summary>
        public int WriteImagePacket(DataIOPacket pkt)
        {
            if (usb == null)
                return -1;

            if (sys != null && sys.HAL != null && sys.HAL.FirmwareOperationInProgress)
                return 0;

            return DataIOProcessor.WriteDataIOPacket(usb, frameID, portID,
                                                   pkt.Type, pkt,
                                                   DataIOProcessor.Settings.WriteImageDelayBeforePollControlLocal,
                                                   DataIOProcessor.Settings.WriteImageDelayBetweenPollsControlLocal,
                                                   DataIOProcessor.Settings.WriteImagePollCountControlLocal);
        }

#endregion
    }
}
