/*
 * Drives one DX4 output over a SpiderUSB link, keeping cached ident, calibration, config and
 * status packets and pushing settings to the device as Config packet writes. Edge-blend and gamma
 * tables go through DataIOProcessor, and only when they differ from the copies last uploaded. The
 * single cfg packet is shared by ApplyOutputConfig, SetFrameBuffer and MonitorDisable, so freeze
 * flags, rotation and the monitor flag set by one call stay in cfg and are written again by the
 * next. ReadAllPackets reloads the cached packets from the device, and ApplyOutputConfig then
 * carries the freeze flags found in cfg across a config load. As an IDataIOChannel it passes
 * itself to DataIOProcessor for image and EDID transfers.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;

using FenvoRix;
using Vista.Diagnostics;
using Vista.SystemManager;

namespace Vista.HAL.Spider
{
    /// <summary>
    /// One DX4 output port on a frame, addressed by frameID and portID on every packet read or
    /// write.
    /// </summary>
    public class OutputDX4Spider : OutputBaseDX4, IDataIOChannel
    {
        /// <summary>
        /// Carries every packet read and write for this output; several methods return early, or
        /// return false or -1, when it is null.
        /// </summary>
        private SpiderUSB usb;

        /// <summary>
        /// When true, ApplyOutputConfig keeps the freeze flags that cfg.FromConfig produces instead
        /// of restoring the flags cfg held before the load.
        /// </summary>
        private bool clearStillWhenLoadingConfig = false;

        // Output DX4 specific settings
        private OutputConfigDX4 configDX4;
        public bool StayFrozenWhileLoadingConfig = false;

        /// <summary>
        /// Blend data last uploaded for channels 0 to 3; ApplyEdgeBlends compares against these to
        /// skip unchanged edges and overwrites them after each call.
        /// </summary>
        private BlendData lastA = null;
        private BlendData lastB = null;
        private BlendData lastC = null;
        private BlendData lastD = null;
        /// <summary>
        /// Holds the enum default until the first ApplyEdgeBlends call; any change in rotation
        /// forces every edge of every channel to be uploaded again.
        /// </summary>
        private RotationMode lastRotation;

        public OutputConfigDX4 ConfigDX4
        {
            get { return configDX4; }
            set { configDX4 = value; }
        }

        // packets
        private IdentPacket ident = new IdentPacket();
        private OutputDX4CalibrationPacket cal = new OutputDX4CalibrationPacket();
        /// <summary>
        /// Reused for every config write, so its fields persist between calls and double as the
        /// record of what was last sent or read.
        /// </summary>
        private OutputDX4ConfigPacket cfg = new OutputDX4ConfigPacket();
        private OutputDX4StatusPacket stat = new OutputDX4StatusPacket();
        public IdentPacket IdentPacket
        {
            get { return ident; }
        }
        public OutputDX4CalibrationPacket CalPacket
        {
            get { return cal; }
            set { cal = value; }
        }
        public bool ClearStillWhenLoadingConfig
        {
            get { return clearStillWhenLoadingConfig; }
            set { clearStillWhenLoadingConfig = value; }
        }

        public OutputDX4ConfigPacket CfgPacket
        {
            get { return cfg; }
        }
        public OutputDX4StatusPacket StatPacket
        {
            get { return stat; }
        }

        /// <summary>
        /// Creates a fresh DX4 config and seeds the last-uploaded blend copies from its blends, so
        /// the first ApplyEdgeBlends only uploads edges that differ from those defaults (or all
        /// edges if rotation differs from lastRotation's default).
        /// </summary>
        public OutputDX4Spider(int id, int frameID, int portID, SpiderUSB usb)
            : base(id, frameID, portID)
        {
            this.usb = usb;

            lastA = new BlendData();
            lastB = new BlendData();
            lastC = new BlendData();
            lastD = new BlendData();
            this.config = new OutputConfigDX4();
            lastA.CopyFrom(Config.BlendsA);
            lastB.CopyFrom(Config.BlendsB);
            lastC.CopyFrom(Config.BlendsC);
            lastD.CopyFrom(Config.BlendsD);
        }

        /// <summary>
        /// Base startup runs before the config is applied; the config packet built afterwards reads
        /// VIHeight and VIFieldRate.
        /// </summary>
        public override void Startup(FieldRate viRate, int viHeight, int viWidth)
        {
            base.Startup(viRate, viHeight, viWidth);

            if (Config != null)
            {
                ApplyOutputConfig(Config);
            }
        }

        /// <summary>
        /// A DX4 config is applied directly; any other config type is copied into the current
        /// Config, which is then applied through the DX4 overload.
        /// </summary>
        public override void ApplyOutputConfig(OutputConfigBase config)
        {
            if (config is OutputConfigDX4)
            {
                ApplyOutputConfig(config as OutputConfigDX4);
            }
            else
            {
                Config.CopyFrom(config);
                ApplyOutputConfig(Config);
            }
        }


        /// <summary>
        /// Loads a full DX4 config. The order is: validate the blends, save freeze flags, copy the
        /// config, rebuild and write cfg, then upload edge blends and gamma, then raise the applied
        /// event.
        /// </summary>
        public void ApplyOutputConfig(OutputConfigDX4 oc)
        {
            if (usb == null || oc == null || config == null)
            {
                return;
            }

            // Mutates the caller's blend objects before they are copied into the internal config.
            foreach (BlendData bd in oc.BlendData)
            {
                bd.ForceValid();
            }

            /// Remember which buffers are frozen so we can restore them after loading
            List<int> stillOnChannels = new List<int>();
            // Freeze state is read from cfg, which holds the last values written or read from the
            // device; channels 0 to 3 correspond to FBA to FBD.
            if (!clearStillWhenLoadingConfig)
            {
                if (cfg.FBAFreeze)
                {
                    stillOnChannels.Add(0);
                }
                if (cfg.FBBFreeze)
                {
                    stillOnChannels.Add(1);
                }
                if (cfg.FBCFreeze)
                {
                    stillOnChannels.Add(2);
                }
                if (cfg.FBDFreeze)
                {
                    stillOnChannels.Add(3);
                }
            }

            config.CopyFrom(oc);
            config.ID = oc.ID;

            // Rebuilds cfg from this output's settings; the freeze flags saved above are written
            // back afterwards so the rebuild does not change which buffers are frozen.
            cfg.FromConfig(this);
            cfg.VIHeight = (ushort)VIHeight;
            // The field rate is stored as a packet code; see getVIRatePacketValue.
            cfg.VIRate = getVIRatePacketValue(VIFieldRate);
            cfg.FrameLockEnabled = true;

            

            // restore the frozen state of the still channels
            if (!clearStillWhenLoadingConfig)
            {
                // Example: if only FBB was frozen, the list is [1], so FBBFreeze is set true and
                // the other three false.
                cfg.FBAFreeze = stillOnChannels.Contains(0);
                cfg.FBBFreeze = stillOnChannels.Contains(1);
                cfg.FBCFreeze = stillOnChannels.Contains(2);
                cfg.FBDFreeze = stillOnChannels.Contains(3);
            }

            // A failed write is only traced; edge blends, gamma and the applied event still run.
            bool succeeded = usb.WritePacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0);
            if (!succeeded)
            {
                TraceQueue.Trace("Error Writing Output Config Packet ", TracingLevel.Information, this);
            }

            // Blends go before gamma, and both run after the config packet has been written.
            ApplyEdgeBlends(Config);
            ApplyGamma(Config);
            fireConfigApplied();
        }

        /// <summary>
        /// Skips the upload when the gamma value matches the last one sent; AppInit sets lastGamma
        /// to -1 to force the next upload. The channel IDs 20 and 19 are passed through unchanged.
        /// </summary>
        public override void ApplyGamma(OutputConfigBase config)
        {
            if (lastGamma == config.Gamma)
            {
                return;
            }
         
            DataIOProcessor.Write10BitGammaLut(this, 
                config.Gamma,
                20, 
                19);
            lastGamma = config.Gamma;
        }

        /// <summary>
        /// Per channel 0 to 3, uploads the blend LUT and black-level LUT for each edge that
        /// changed. Every edge is uploaded when the black level or rotation changed. Returns true
        /// if any edge was written.
        /// </summary>
        public bool ApplyEdgeBlends(OutputConfigDX4 newConfig)
        {
            bool bUpdated = false;

            for (int i = 0; i < 4; i++)
            {
                BlendData bd = newConfig.GetBlendByChannelID(i);
                BlendData lastBd = getLastBlendData(i);

                // A channel whose blend data and rotation are both unchanged is skipped entirely.
                if (!bd.Equals(lastBd) || newConfig.RotationMode != lastRotation)
                {
                    bool updateBlackLevel = false;
                    if (bd.BlackLevel != lastBd.BlackLevel || lastRotation != newConfig.RotationMode)
                    {
                        updateBlackLevel = true;
                    }

                    // Edge data is moved to hardware positions once per channel, and every edge
                    // written for that channel uses it.
                    BlendData translatedBd = GetTranslatedBlendData(bd, newConfig.RotationMode);

                    foreach (OutputEdge edge_ in Enum.GetValues(typeof(OutputEdge)))
                    {
                        BlendEdge be = bd.GetEdge(edge_);
                        BlendEdge lastBe = lastBd.GetEdge(edge_);

                        // if the edge data has changed, upload it to the device
                        if (updateBlackLevel || !be.Equals(lastBe))
                        {
                            // Example: with Rotate90, logical Left maps to hardware Top, so the
                            // slope channel is 13 and the black-level channel is 25.
                            OutputEdge edge = getHardwareBlendEdge(edge_, newConfig.RotationMode);
                            // Channel 0 uses blend channel 16 and channel 3 uses 19.
                            int blendChannelID = 16 + i;
                            int numSlopesChannelID = edge == OutputEdge.Top || edge == OutputEdge.Bottom ? 13 : 12;
                            DataIOProcessor.WriteBlendLut(this, translatedBd, edge, blendChannelID, numSlopesChannelID);
                           
                            int blackLevelChannelID = edge == OutputEdge.Top || edge == OutputEdge.Bottom ? 25 : 22;
                            DataIOProcessor.WriteBlcLut(this, translatedBd, edge, blendChannelID, blackLevelChannelID);
                            bUpdated = true;
                        }
                    }
                }
            }

            // copy new data to old
            for (int i = 0; i < 4; i++)
            {
                // Every channel's copy is refreshed, including skipped ones, so the next call
                // compares against the config just applied.
                BlendData bd = newConfig.GetBlendByChannelID(i);
                BlendData lastBd = getLastBlendData(i);
                lastBd.CopyFrom(bd);
            }

            lastRotation = newConfig.RotationMode;
            return bUpdated;
        }

        /// <summary>
        /// Unfreezes the buffer for that channel through a Config packet write.
        /// </summary>
        public override void ClearStillOnChannel(int channelID)
        {
            SetFrameBuffer(channelID, false, false);
        }

        /// <summary>
        /// Queues a WriteImage message for DataIOProcessor instead of writing the image on this
        /// thread.
        /// </summary>
        public override void LoadStillOnChannel(int channelID, string fileName)
        {
            DataIOProcessor.AddMessage(new DataIOMessage(DataIOAction.WriteImage, this, fileName, channelID));
        }

        /// <summary>
        /// Returns a copy of the blend data in which each logical edge's values sit at the hardware
        /// edge for the rotation; the fields that are not edges come from the plain copy. Example:
        /// with Rotate180 the Left values land in the Right slot.
        /// </summary>
        public BlendData GetTranslatedBlendData(BlendData data, RotationMode rotation)
        {
            BlendData outData = new BlendData();
            outData.CopyFrom(data);

            foreach (OutputEdge edge_ in Enum.GetValues(typeof(OutputEdge)))
            {
                OutputEdge edge = getHardwareBlendEdge(edge_, rotation);
                BlendEdge be = outData.GetEdge(edge);
                BlendEdge be2 = data.GetEdge(edge_);
                be.CopyFrom(be2);
            }

            return outData;
        }

        private OutputEdge getHardwareBlendEdge(OutputEdge logicalEdge, RotationMode rotation)
        {
            // Edges are listed clockwise, and the rotation adds 0 to 3 steps with wraparound.
            // Example: Rotate270 on Top gives (1 + 3) % 4 = 0, which is Left. Any other rotation
            // mode maps each edge to itself.
            List<OutputEdge> cw = new List<OutputEdge> { OutputEdge.Left, OutputEdge.Top, OutputEdge.Right, OutputEdge.Bottom };

            int offset = 0;
            if (rotation == RotationMode.Rotate90) offset = 1;
            else if (rotation == RotationMode.Rotate180) offset = 2;
            else if (rotation == RotationMode.Rotate270) offset = 3;

            int hardwareIndex = (cw.IndexOf(logicalEdge) + offset);
            hardwareIndex = hardwareIndex % cw.Count;

            OutputEdge hardwareEdge = cw[hardwareIndex];
            return hardwareEdge;
        }

        /// <summary>
        /// Returns null for channels outside 0 to 3; the callers in this class only pass 0 to 3.
        /// </summary>
        private BlendData getLastBlendData(int channel)
        {
            switch (channel)
            {
                case 0:
                    return lastA;
                case 1:
                    return lastB;
                case 2:
                    return lastC;
                case 3:
                    return lastD;
                default:
                    return null;
            }
        }

        public override EdidData ReadEdidData(int channelID)
        {
            // Throws ArgumentException for channels outside 0 to 3 before any read is attempted.
            int edidLoc = getEdidLocation(channelID);
            // we have to flip the byte ordering
            EdidData edid = DataIOProcessor.ReadEdidNoThreading(new DataIOMessage(DataIOAction.ReadEdid, this, string.Empty, edidLoc){ FlipByteOrdering = true});
            return edid;
        }

        public override void WriteEdidData(int channeID, EdidData edid)
        {
            int edidLoc = getEdidLocation(channeID);
            // we have to flip the byte ordering
            DataIOProcessor.WriteEdidNoThreading(new DataIOMessage(DataIOAction.WriteEdid, this, string.Empty, edidLoc){ FlipByteOrdering = true}, edid);
        }

        /// <summary>
        /// Channels 0 to 3 map to locations 301 to 304 in order; any other channel throws.
        /// </summary>
        private int getEdidLocation(int channelID)
        {
            if (channelID == 0)
            {
                return 301;
            }
            else if (channelID == 1)
            {
                return 302;
            }
            else if (channelID == 2)
            {
                return 303;
            }
            else if (channelID == 3)
            {
                return 304;
            }
            else
            {
                throw new ArgumentException("Specified channel ID " + channelID + " is invalid.");
            }
        }

        /// <summary>
        /// Refreshes the status packet first; if that read fails, only a warning is traced and the
        /// FrameLocked value left from the previous status read is returned.
        /// </summary>
        public override bool IsFrameLocked()
        {
            if (!usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0))
            {
                TraceQueue.Trace("Failed to read output status packet", TracingLevel.Warning, this);
            }

            return stat.FrameLocked;
        }

        /// <summary>
        /// Converts the system field rate to packet codes 0 to 6; any rate not listed falls through
        /// to 0, the same code as NTSC.
        /// </summary>
        private ushort getVIRatePacketValue(FieldRate systemRate)
        {
            switch (systemRate)
            {
                case FieldRate.NTSC:
                    return 0;

                case FieldRate.PAL:
                    return 1;

                case FieldRate.FR_48:
                    return 2;

                case FieldRate.FR_29_97:
                    return 3;

                case FieldRate.FR_25:
                    return 4;

                case FieldRate.FR_24:
                    return 5;

                case FieldRate.FR_23_98:
                    return 6;

                default:
                    return 0;
            }
        }

        public int ReadDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            // Image data goes through the ImageIO packet type with the caller's poll timing.
            return DataIOProcessor.ReadDataIOPacket(usb, frameID, portID, PacketType.ImageIO, pkt, delayBeforePoll, delayBetweenPolls, pollCount);
        }

        /// <summary>
        /// Reports the configured active resolution; without a config it reports 0 x 0 and returns
        /// false.
        /// </summary>
        public bool GetReadImageSize(out int width, out int height)
        {
            if (config == null)
            {
                width = 0;
                height = 0;
                return false;
            }

            width = config.HActive;
            height = config.VActive;

            return true;
        }

        public void SetWriteImageSize(int width, int height)
        {
        }

        /// <summary>
        /// Fills 2048 x 2048 without keeping aspect ratio and returns false.
        /// </summary>
        public bool GetMaxImageSize(int page, out int width, out int height, out bool maintainAR)
        {
            width = 2048;
            height = 2048;
            maintainAR = false;
            return false;
        }

        public int WriteDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            return DataIOProcessor.WriteDataIOPacket(usb, frameID, portID, PacketType.ImageIO, pkt, delayBeforePoll, delayBetweenPolls, pollCount);
        }

        /// <summary>
        /// Pages 0 to 3 set the FBA to FBD freeze flags; any other page changes no flag, but cfg is
        /// still written. The whole cfg packet is sent, so any other pending changes in it reach
        /// the device too.
        /// </summary>
        public bool SetFrameBuffer(int page, bool frozen, bool useAlpha)
        {
            if (usb == null || cfg == null)
            {
                return false;
            }

            if (page == 0)
            {
                cfg.FBAFreeze = frozen;
            }
            else if (page == 1)
            {
                cfg.FBBFreeze = frozen;
            }
            else if (page == 2)
            {
                cfg.FBCFreeze = frozen;
            }
            else if (page == 3)
            {
                cfg.FBDFreeze = frozen;
            }

            bool bRet = usb.WritePacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0);
            if (!bRet)
            {
                TraceQueue.Trace("Error Freezing FrameBuffer", TracingLevel.Error, this);
            }

            return bRet;
        }

        public bool SupportsAlpha()
        {
            return false;
        }

        /// <summary>
        /// Traces the message and raises the image-complete event for listeners.
        /// </summary>
        public void ImageComplete(string msg)
        {
            TraceQueue.Trace("Image Complete " + msg, TracingLevel.Information, this);
            fireImageComplete();
        }

        public void PromComplete(string msg)
        {
            TraceQueue.Trace("Prom Complete " + msg, TracingLevel.Information, this);
            firePromComplete();
        }

        /// <summary>
        /// Returns the JTAG error count from a fresh status read, or -1 when there is no link or
        /// the read fails.
        /// </summary>
        public int ReadJTagErrors()
        {
            if (usb == null)
            {
                return -1;
            }

            bool bRet = usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
            if (bRet)
            {
                return stat.JTagErrors;
            }
            return -1;
        }

        /// <summary>
        /// Does a read-modify-write of the status packet, so all status fields except the JTAG
        /// count are written back as they were read.
        /// </summary>
        public void ClearJTagErrors()
        {
            if (usb == null)
            {
                return;
            }

            bool bRet = usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
            if (bRet)
            {
                stat.JTagErrors = 0;
                bool bSet = usb.WritePacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
                if (!bSet)
                {
                    TraceQueue.Trace("Error Clearing JTag Errors", TracingLevel.Error, this);
                    return;
                }
            }
            else
            {
                TraceQueue.Trace("Error Getting Status Packet to clear JTag Errors", TracingLevel.Error, this);
            }
        }

        /// <summary>
        /// Disabling forces cfg rotation Off, and enabling restores it from Config. Config itself
        /// is never changed, so a disable followed by an enable returns to the configured rotation.
        /// </summary>
        public void MonitorDisable(bool disable)
        {
            if (cfg != null && usb != null)
            {
                if (disable && cfg.RotationMode != RotationMode.Off)
                {
                    cfg.RotationMode = RotationMode.Off;
                }
                else if (!disable && Config.RotationMode != cfg.RotationMode)
                {
                    cfg.RotationMode = Config.RotationMode;
                }

                cfg.MonitorDisable = disable;
                bool bSet = usb.WritePacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0);
                if (!bSet)
                {
                    TraceQueue.Trace("Error Setting Monitor = " + disable, TracingLevel.Error, this);
                }
            }
        }

        /// <summary>
        /// Each of the four reads runs even if an earlier one fails; failures are only traced. The
        /// config read replaces cfg, including the freeze flags that ApplyOutputConfig later
        /// preserves.
        /// </summary>
        public void ReadAllPackets()
        {
            if (usb == null)
            {
                return;
            }

            bool readIdentPass = usb.GetPacket(ident, frameID, portID, PacketType.Ident, 0, 0, 0);
            if (!readIdentPass)
            {
                TraceQueue.Trace("Error Getting Ident Packet on Frame " + frameID + " port " + portID, TracingLevel.Error, this);
            }

            bool readCalPass = usb.GetPacket(cal, frameID, portID, PacketType.Calibration, 0, 0, 0);
            if (!readCalPass)
            {
                TraceQueue.Trace("Error Getting Calibration Packet on Frame " + frameID + " port " + portID, TracingLevel.Error, this);
            }

            bool readConfigPass = usb.GetPacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0);
            if (!readConfigPass)
            {
                TraceQueue.Trace("Error Getting Config Packet on Frame " + frameID + " port " + portID, TracingLevel.Error, this);
            }

            bool readStatusPass = usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
            if (!readStatusPass)
            {
                TraceQueue.Trace("Error Getting Status Packet on Frame " + frameID + " port " + portID, TracingLevel.Error, this);
            }
        }

        /// <summary>
        /// Resetting the cached gamma values to -1 forces the next gamma upload. The blend copies
        /// are not reset, so unchanged blends are still skipped.
        /// </summary>
        public void AppInit()
        {
            lastGamma = -1;
            lastGammaUp = -1;
            ApplyOutputConfig(Config);

        }

        public bool Supports10Bit()
        {
            return false;
        }

        /// <summary>
        /// Uses the packet's own type and the DX4-specific poll timings from DataIOProcessor
        /// settings; returns -1 without a link.
        /// </summary>
        public int WriteImagePacket(DataIOPacket pkt)
        {
            if (usb == null)
            {
                return -1;
            }

            return DataIOProcessor.WriteDataIOPacket(usb, frameID, portID, pkt.Type, pkt,
                    DataIOProcessor.Settings.WriteImageDelayBeforePollOutputDX4,
                    DataIOProcessor.Settings.WriteImageDelayBetweenPollsOutputDX4,
                    DataIOProcessor.Settings.WriteImagePollCountOutputDX4);
        }
    }
}
