/*
 * Drives one output port of a card over a shared USB link by keeping cached status, config and
 * real-time packets and rewriting them to the card whenever a setting changes. Config changes flow
 * through ApplyOutputConfig, which sends the config and real-time packets and then updates gamma
 * and edge blends. Edge blends are rendered to a PNG and queued to the data I/O processor; for no
 * rotation or 180-degree rotation the caller waits until ImageComplete reports that the load
 * finished. The same cfg packet object is reused by freeze, HDCP and flag-clearing calls, so
 * one-shot bits are set, written and reset in place. The class also serves as the data I/O channel
 * for still capture and image writes, and it reads and programs HDCP key data through paged data
 * I/O packets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Drawing;
using Vista.Extensions;
using Vista.HAL;
using Vista.SystemManager.Cricket.LE.Packets;

namespace Vista.SystemManager.Cricket.LE
{
    public class OutputCricket : OutputBaseCricketLE, IDataIOStillCaptureChannel, IDataIOChannel
    {
        /// <summary>
        /// Layer indices used both as data I/O pages and as freeze targets. Blend images and
        /// source-monitor overlays both go to page 3, and test-pattern stills go to page 2.
        /// </summary>
        const int blendLayer = 3;
        const int testPatternLayer = 2;
        const int sourcceMonOverlayLayer = 3;

        /// <summary>
        /// Prefix of generated blend image files. ImageComplete looks for it to recognise a
        /// finished blend load and then deletes the file.
        /// </summary>
        private const string blendFilePrefix = "Blend Output";        

        SystemMgr sys;
        Vista.HAL.Cricket.CricketUSB usb;

        /// <summary>
        /// True only when a config exists and rotation is Off or Rotate180. In that case the blend
        /// image is generated one line high and kept off the still server, and ApplyEdgeBlends
        /// waits for ImageComplete before returning.
        /// </summary>
        protected bool canUseOneLineBlendCaptureMethod
        { get
            {
                if (Config == null)
                    return false;

                if (Config.Rotation == RotationMode.Off || Config.Rotation == RotationMode.Rotate180)
                    return true;

                return false;
            }

        }
        /// <summary>
        /// Packet buffers reused for every exchange with the card. cfg keeps its last-written
        /// state, so a field set by one method is carried into every later config write made by any
        /// other method.
        /// </summary>
        private OutputStatusPacket stat = new OutputStatusPacket();
        private OutputConfigPacket cfg = new OutputConfigPacket();
        private OutputRTDPacket rtd = new OutputRTDPacket();
        /// <summary>
        /// Values last pushed by ApplyEdgeBlends. A call with identical blend, rotation, mode and
        /// active size does nothing.
        /// </summary>
        BlendData lastBlend = new BlendData();
        RotationMode lastRotation;
        System.Drawing.Size lastResolution = System.Drawing.Size.Empty;

        OutputMode lastMode;

        public OutputCricket(SystemMgr sys, int id, int frameID, int slotID, int portID, Vista.HAL.Cricket.CricketUSB usb)
            : base(id, frameID, portID)
        {
            this.SlotID = slotID;
            this.usb = usb;
            this.sys = sys;
        }

        public override void ApplyOutputConfig(OutputConfigBase newConfig)
        {
            if (newConfig == null)
                return;

            OutputConfigCricketLE ocNew = newConfig as OutputConfigCricketLE;
            // This reads this.Config before CopyFrom overwrites it, so leaving source-monitor mode
            // is detected from the old mode and the overlay layer is unfrozen.
            if (ocNew != null && ocNew.Mode != OutputMode.SourceMon && this.Config.Mode == OutputMode.SourceMon)
            {
                ClearSourceMonOverlay();
            }

            OutputConfigCricketLE oc = (OutputConfigCricketLE)this.config;
            oc.CopyFrom(newConfig);
            cfg.FromOutput(sys, this, OutputUpdateFlags.All);
            if (!usb.WritePacket(cfg, SlotID, this.portID, PacketType.Config))
                TraceQueue.Trace("Failed to set output config(2)", TracingLevel.Error, this);
            // Cleared after the full write so that later reuses of cfg (freeze, HDCP, flag clears)
            // do not resend timing or control updates.
            cfg.UpdateControlFlag = false;
            cfg.UpdateTimingFlag = false;

            rtd.FromOutput(sys, this);
            usb.WritePacket(rtd, SlotID, this.portID, PacketType.RealTime);

            // Base settings, gamma and edge blends all follow the merged config, not the newConfig
            // argument.
            base.ApplyOutputConfig(config);
            ApplyGamma(config);
            ApplyEdgeBlends(config as OutputConfig);
        }
        /// <summary>
        /// Rotation counts only in perspective modes (Normal, passive left/right, active stereo) on
        /// an OutputConfigCricketLE; otherwise it is treated as Off. Nothing is sent unless blend,
        /// rotation, mode or active size differ from the cached values.
        /// </summary>
        public void ApplyEdgeBlends(OutputConfig oc)
        {
            BlendData blend = oc.Blends;
            OutputMode mode = oc.Mode;

            RotationMode rotation = RotationMode.Off;
            System.Drawing.Size size = new System.Drawing.Size(oc.HActive, oc.VActive);

            bool perspectiveMode = mode == OutputMode.Normal || mode == OutputMode.PassiveLeft || mode == OutputMode.PassiveRight || mode == OutputMode.ActiveStereo;
            if (oc is OutputConfigCricketLE)
            {
                if (perspectiveMode)
                    rotation = ((OutputConfigCricketLE)oc).Rotation;
            }

            if (!blend.Equals(lastBlend) || rotation != lastRotation || mode != lastMode || size != lastResolution )
            {
                // The cache is updated before ClearStill runs because ClearStill calls
                // ApplyOutputConfig, which re-enters this method. With the cache already current,
                // that nested call finds no change and returns without regenerating the image.
                bool rotationChanged = rotation != lastRotation;
                lastBlend.CopyFrom(blend);
                lastRotation = rotation;
                lastResolution = size;
                lastMode = mode;

                // A blend needs a perspective mode plus at least one enabled edge or a black level
                // above zero. Otherwise only the config packet is rewritten, with edge blending
                // off.
                bool blendInEffect = perspectiveMode && (blend.Top.BlendEnabled || blend.Bottom.BlendEnabled || blend.Left.BlendEnabled || blend.Right.BlendEnabled || blend.BlackLevel > 0);

                if (rotationChanged && StillLoaded)
                    this.ClearStill();

                if (blendInEffect)
                {  // generate blend enable mask image
                    try
                    {
                        BlendImageGenerator g = new BlendImageGenerator();
                        g.Blend = blend;
                        g.Rotation = rotation;
                        // Width and height come from the stored config, not from the oc argument.
                        // With the one-line method the height becomes 1, so a 1920x1080 output
                        // yields a 1920x1 image.
                        int h = config.VActive;
                        if (canUseOneLineBlendCaptureMethod)
                            h = 1;
                        using (Bitmap bmp = g.Generate(config.HActive, h, BlendImageOptions.GenerateBlend | BlendImageOptions.GenerateBlackLevel))
                        {
                            int ix = 0;
                            string filePath;

                            // Picks the first unused name so a file still waiting to load is not
                            // overwritten. For example, output ID 0 tries "Blend Output 1-0.png",
                            // then "Blend Output 1-1.png" if the first exists.
                            do
                            {
                                filePath = Path.Combine(sys.ImageFolder, string.Format("{0} {1}-{2}.png", blendFilePrefix, this.ID + 1, ix++));
                            } while (File.Exists(filePath));

                            bmp.Save(filePath, ImageFormat.Png);
                            DataIOMessage ioMessage = new DataIOMessage(DataIOAction.WriteImage, this, filePath, blendLayer);
                            if (canUseOneLineBlendCaptureMethod)
                                ioMessage.AllowStillServerUse = false;
                            // Reset before queuing so the wait below sees only the completion of
                            // this image, which ImageComplete signals.
                            blendImageLoadComplete = false;
                            DataIOProcessor.AddMessage(ioMessage);

                            if (canUseOneLineBlendCaptureMethod)
                            {
                                // We have to wait for at least one callback before we can reset the server
                                DateTime startTime = DateTime.Now.AddSeconds(5);
                                // Polls every 16 ms and gives up after 5 s. On timeout execution
                                // continues without error, and the config packet is still written.
                                while (!blendImageLoadComplete && DateTime.Now < startTime)
                                    Thread.Sleep(16);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Generation or save failures are traced only as warnings;
                        // cfg.EdgeBlendEnabled is still set and sent below.
                        TraceQueue.Trace("Exception generating / writing blend image: " + ex.Message, TracingLevel.Warning, this);
                    }
                }
                cfg.EdgeBlendEnabled = blendInEffect;

                if (!usb.WritePacket(cfg, SlotID, this.portID, PacketType.Config))
                    TraceQueue.Trace("Failed to set blend mode in config packet", TracingLevel.Warning, this);
            }
        }

        /// <summary>
        /// Set by ImageComplete after a one-line blend capture and read by the wait loop in
        /// ApplyEdgeBlends.
        /// </summary>
        private bool blendImageLoadComplete = false;

        /// <summary>
        /// Skips the write when the gamma value matches the last one sent. lastGamma is updated
        /// only after WriteGammaLut returns.
        /// </summary>
        public override void ApplyGamma(OutputConfigBase oc)
        {
            if (lastGamma == oc.Gamma)
                return;

            const int gammaCoreClockFrequency = 600;
            DataIOProcessor.WriteGammaLut(this, oc.Gamma, gammaCoreClockFrequency, 0, 256, 1023);
            lastGamma = oc.Gamma;
        }

        /// <summary>
        /// Both clear bits go out in one config write and are then reset in the cached packet, so
        /// only this write carries them. The reset itself reaches the card with the next config
        /// write.
        /// </summary>
        public virtual void ClearOutputLockAndReferenceFlags()
        {
            cfg.LostLockClear = true;
            cfg.LostReferenceClear = true;

            if (!usb.WritePacket(cfg, SlotID, portID, PacketType.Config))
                TraceQueue.Trace("Error writing config packet to clear status flags", TracingLevel.Warning, this);

            cfg.LostLockClear = false;
            cfg.LostReferenceClear = false;
        }

        /// <summary>
        /// Changes the freeze state of one layer in the cached config and sends the whole packet.
        /// </summary>
        public void SetFreeze(int layerIndex, bool frozen)
        {           
            cfg.SetOutputFreeze(layerIndex, frozen);
            if (!usb.WritePacket(cfg, SlotID, PortID, PacketType.Config))
                TraceQueue.Trace("Error writing config packet for freeze.", TracingLevel.Warning, this);
        }

        public bool StillLoaded { get; protected set; }
        public void LoadSourceMonOverlay(string fileName)
        {
            loadStill(fileName, sourcceMonOverlayLayer, false);            
        }
        public override void LoadStill(string fileName)
        {
            loadStill(fileName, testPatternLayer, true);
        }
        /// <summary>
        /// Queues the image for the given page. Only the test-pattern path marks the still as
        /// loaded and reapplies the config; the overlay path does neither.
        /// </summary>
        protected void loadStill(string fileName, int page, bool setStillLoaded)
        {
            DataIOProcessor.AddMessage(new DataIOMessage(DataIOAction.WriteImage, this, fileName, page));
            if (setStillLoaded)
            {
                StillLoaded = true;
                ApplyOutputConfig(config);
            }
        }
        public void ClearSourceMonOverlay()
        {
            SetFreeze(sourcceMonOverlayLayer, false);
        }
        /// <summary>
        /// The flag goes false first, then the test-pattern layer is unfrozen, then the config is
        /// reapplied.
        /// </summary>
        public override void ClearStill()
        {
            StillLoaded = false;
            SetFreeze(testPatternLayer, false);
            ApplyOutputConfig(config);
        }

        /// <summary>
        /// Both EDID calls run synchronously through DataIOProcessor instead of being queued with
        /// AddMessage.
        /// </summary>
        public override EdidData ReadEdidData()
        {
            DataIOMessage msg = new DataIOMessage(DataIOAction.ReadEdid, this, string.Empty, 300);
            return DataIOProcessor.ReadEdidNoThreading(msg);
        }

        public override void WriteEdidData(EdidData edid)
        {
            DataIOMessage msg = new DataIOMessage(DataIOAction.WriteEdid, this, string.Empty, 300);
            DataIOProcessor.WriteEdidNoThreading(msg, edid);
        }

        public int SlotID { get; set; }

        /// <summary>
        /// Returns false only when cfg is null. The VI size and rate are stored in fields, but only
        /// the horizontal total goes into the config packet. A failed write is traced and the
        /// method still returns true.
        /// </summary>
        public virtual bool ApplyVIConfiguration(int viHActive, int viHTotal, int viVActive, FieldRate viFieldRate)
        {
            if (cfg == null)
                return false;

            viWidth = viHActive;
            viHeight = viVActive;
            viRate = viFieldRate;

            cfg.VI_HTotal = (ushort)viHTotal;
            if (!usb.WritePacket(cfg, SlotID, portID, PacketType.Config))
                TraceQueue.Trace("Failed to set blend mode in config packet", TracingLevel.Warning, this);
            return true;
        }

        /// <summary>
        /// When the read fails, the failure is traced and the result comes from the previously
        /// cached status packet.
        /// </summary>
        public override bool IsFrameLocked()
        {
            if (!usb.GetPacket(stat, SlotID, PortID, PacketType.Status))
                TraceQueue.Trace("Failed to read output status packet", TracingLevel.Warning, this);
            return stat.FrameLocked;
        }
        public override void SetHdcpMode(HDCPMode mode)
        {
            cfg.HdcpEnable = (mode == HDCPMode.Enabled ? true : false );
            // After the enable bit is set, FromOutput refreshes only the control section of cfg
            // before the write.
            cfg.FromOutput(sys, this, OutputUpdateFlags.Control);

            if (!usb.WritePacket(cfg, SlotID, portID, PacketType.Config))
                TraceQueue.Trace("Failed to set HDCP mode in config packet", TracingLevel.Warning, this);
        }
        /// <summary>
        /// Works only from cached packets and reads nothing from the card, so the result reflects
        /// the last status read. Checks run in order: HDCP disabled, no connection, authenticated.
        /// Anything else, including a null stat, is reported as NotAuthenticated.
        /// </summary>
        public override HdcpLinkStatus GetHdcpLinkStatus()
        {
            if (cfg != null && !cfg.HdcpEnable)
                return HdcpLinkStatus.HdcpModeNotEnabled;
            if (stat != null)
            {
                if (stat.HdcpConnection == HdcpOutputConnectionStatus.NotConnected)
                    return HdcpLinkStatus.NoConnectionDetected;
                if (stat.HdcpAuthenticated)
                    return HdcpLinkStatus.Authenticated;                
            }
            return HdcpLinkStatus.NotAuthenticated;
        }

        /// <summary>
        /// Pulses the interrupt clear bit with two writes, set then cleared, so the bit does not
        /// stay asserted in later config writes.
        /// </summary>
        public override void ClearHdcpChangeDetection()
        {
            cfg.HdcpInterruptClear = true;
            if (!usb.WritePacket(cfg, SlotID, portID, PacketType.Config))
                TraceQueue.Trace("Error setting HDCP interrupt clear bit on output " + this.ID, TracingLevel.Warning, this);
            cfg.HdcpInterruptClear = false;
            if (!usb.WritePacket(cfg, SlotID, portID, PacketType.Config))
                TraceQueue.Trace("Error clearing HDCP interrupt clear bit on output " + this.ID, TracingLevel.Warning, this);
        }
        /// <summary>
        /// Returns null when HDCP is off, when nothing is connected, or when any read fails.
        /// Exceptions are traced and also yield null.
        /// </summary>
        public override HdcpConnectedDeviceInfo CollectHdcpKeys()
        {
            try
            {
                if (!cfg.HdcpEnable)
                    return null;     // device not enabled

                for (int i = 0; i < 2; i++)
                {
                    // get status packet twice, check hdcp connection (required to update hdcp device count)
                    Thread.Sleep(10);
                    if (!usb.GetPacket(stat, SlotID, portID, PacketType.Status))
                    {
                        TraceQueue.Trace("Failed to read output status packet", TracingLevel.Warning, this);
                        return null;
                    }
                }

                // Evaluated against the status packet just read above.
                HdcpLinkStatus linkStatus = this.GetHdcpLinkStatus();
                if (linkStatus == HdcpLinkStatus.HdcpModeNotEnabled || linkStatus == HdcpLinkStatus.NoConnectionDetected)
                    return null;

                if (linkStatus == HdcpLinkStatus.NotAuthenticated)
                {   // output connected to unauthenticated device                    
                    // An unauthenticated sink is reported by its connection bit alone, with no
                    // keys.
                    return new HdcpConnectedDeviceInfo()
                    {
                        OutputConnections = (ushort)(1 << this.ID)
                    };
                }
                
                {
                    // read base KSV.    
                    List<byte[]> keys = readHdcpKeys(802, 1);
                    if (keys == null || keys.Count == 0)
                    {
                        TraceQueue.Trace("Failed to read base KSV for HDCP enabled output", TracingLevel.Warning, this);
                        return null;
                    }

                    // Chain keys are read only from a repeater that reports at least one
                    // downstream device. A null result aborts the whole collection.
                    List<byte[]> deviceChainKeys = null;
                    if (stat.HdcpConnection == HdcpOutputConnectionStatus.ConnectedToRepeater && stat.HdcpDeviceCount > 0)
                    {
                        // read device chain keys
                        deviceChainKeys = readHdcpKeys(800, stat.HdcpDeviceCount);
                        if (deviceChainKeys == null)
                        {
                            TraceQueue.Trace("Failed to read key list for HDCP enabled output", TracingLevel.Warning, this);
                            return null;
                        }
                    }

                    HdcpConnectedDeviceInfo info = new HdcpConnectedDeviceInfo()
                    {
                        RepeaterDepth = stat.HdcpRepeaterDepth
                    };
                    info.AddKeys(keys, true);
                    if (deviceChainKeys != null)
                        info.AddKeys(deviceChainKeys, true);

                    // One bit per output ID, so ID 3 gives 0x0008; the ushort holds bits for IDs 0
                    // to 15. OutputAuthentications gets the same bit when the link is
                    // authenticated.
                    ushort outputBit = (ushort)(1 << this.ID);
                    info.OutputConnections = outputBit;
                    if (linkStatus == HdcpLinkStatus.Authenticated)
                        info.OutputAuthentications = outputBit;

                    return info;
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception polling for HDCP device list: " + ex.Message, TracingLevel.Warning, this);
                return null;
            }
        }

        /// <summary>
        /// Reads keyCount keys of 5 bytes each, fetched in packets of at most 492 bytes with the
        /// packet index as column address. For 100 keys that is 500 bytes in 2 packets: the first
        /// carries 492 bytes (246 words) and the last carries 8 bytes (4 words). The bytes are then
        /// cut into 5-byte arrays. Returns null if any packet read fails.
        /// </summary>
        private List<byte[]> readHdcpKeys(int dataIOLocation, int keyCount)
        {
            int keyDataMaxPerPacket = 492;
            int bytesPerKey = 5;
            int totalBytes = keyCount * bytesPerKey;
            int packetCount = (int)Math.Ceiling(totalBytes / (float)keyDataMaxPerPacket);

            byte[] allKeyData = new byte[keyDataMaxPerPacket * packetCount];
            int startByteOffset = 0;

            for (int i = 0; i < packetCount; i++)
            {
                int byteCount = keyDataMaxPerPacket;
                if (i == packetCount - 1)
                    byteCount = totalBytes % keyDataMaxPerPacket;

                DataIOPacket pkt = new DataIOPacket()
                {
                    Type = PacketType.ImageIO,
                    Location = (ushort)dataIOLocation,
                    StartColAddr = (ushort)i,
                    NumOfWords = (ushort)Math.Ceiling(byteCount / 2f),
                    ReadFlag = DataIOReadFlag.ReadData
                };
                int ret = DataIOProcessor.ReadDataIOPacket(usb, SlotID, portID, PacketType.ImageIO, pkt,
                    DataIOProcessor.Settings.HdcpOutputReadDelayBeforePoll,
                    DataIOProcessor.Settings.HdcpOutputReadDelayBetweenPolls,
                    DataIOProcessor.Settings.HdcpOutputReadPollCount);
                // A negative return, or a poll count above the configured limit, counts as
                // failure.
                if (ret < 0 || ret > DataIOProcessor.Settings.HdcpOutputReadPollCount)
                {
                    TraceQueue.Trace(string.Concat("Failed to receive HDCP device keys from output ", this.ID), TracingLevel.Warning, this);
                    return null;
                }

                byte[] keyData = pkt.GetDataBytes();
                // Copies only the bytes meant for this packet, so allKeyData fills contiguously
                // even though each packet reserves 492 bytes.
                Array.Copy(keyData, 0, allKeyData, startByteOffset, byteCount);
                startByteOffset += byteCount;                
            }

            List<byte[]> result = new List<byte[]>(bytesPerKey);
            for (int i = 0; i < keyCount; i++)
            {
                int startByteIndex = i * bytesPerKey;
                byte[] key = new byte[bytesPerKey];
                Array.Copy(allKeyData, startByteIndex, key, 0, bytesPerKey);
                result.Add(key);
            }
            return result;
        }

        /// <summary>
        /// Writes a pre-encrypted key blob in two data I/O packets, both sent to location 900 with
        /// the slot as frame ID. Row addresses depend on whether PortID is even (8 and 11) or odd
        /// (29 and 20). Both writes are attempted even if the first fails, and the result is false
        /// if either fails.
        /// </summary>
        public override bool ProgramHDCPKey(byte[] preEncryptedKey)
        {
            bool ret = true;

            // factory KSV WR
            bool evenPort = ((this.PortID % 2) == 0);
            DataIOPacket pkt = new DataIOPacket()
            {
                Location = 900,
                FrameID = (byte)this.SlotID,
                NumOfWords = 4,
                RowAddr = (ushort)(evenPort ? 8 : 29),
                StartColAddr = 1,
                WriteFlag = DataIOWriteFlag.WriteData,
            };

            // The first packet carries bytes 0 to 7 as four words.
            pkt.SetDataBytes(preEncryptedKey, 0, 8);
            
            int ioRet = DataIOProcessor.WriteDataIOPacket(usb, this.SlotID, this.portID, PacketType.ImageIO, pkt,
                DataIOProcessor.Settings.HdcpFactoryKeyWriteDelayBeforePoll,
                DataIOProcessor.Settings.HdcpFactoryKeyWriteDelayBetweenPolls,
                DataIOProcessor.Settings.HdcpFactoryKeyWritePollCount);

            // Treated as failure when the write returns a negative value or reaches the configured
            // poll count.
            if (ioRet < 0 || ioRet >= DataIOProcessor.Settings.HdcpFactoryKeyWritePollCount)
            {
                ret = false;
                string msg = string.Format("Failed to write KSV data to slot {0} port {1}", this.SlotID, this.PortID);
                TraceQueue.Trace(msg, TracingLevel.Warning, this);
            }

            // factory KEY WR
            int wordCount = (preEncryptedKey.Length - 28) / 2;
            if (preEncryptedKey.Length % 2 == 1)
                wordCount++;
          
            pkt = new DataIOPacket()
            {
                Location = 900,
                FrameID = (byte)this.SlotID,
                NumOfWords = (ushort)wordCount,
                RowAddr = (ushort)(evenPort ? 11 : 20),
                StartColAddr = 9,
                WriteFlag = DataIOWriteFlag.WriteData
            };

            pkt.SetDataBytes(preEncryptedKey, 8, preEncryptedKey.Length - 28);

            ioRet = DataIOProcessor.WriteDataIOPacket(usb, this.SlotID, this.portID, PacketType.ImageIO, pkt,
                DataIOProcessor.Settings.HdcpFactoryKeyWriteDelayBeforePoll,
                DataIOProcessor.Settings.HdcpFactoryKeyWriteDelayBetweenPolls,
                DataIOProcessor.Settings.HdcpFactoryKeyWritePollCount);

            if (ioRet < 0 || ioRet >= DataIOProcessor.Settings.HdcpFactoryKeyWritePollCount)
            {
                ret = false;
                string msg = string.Format("Failed to write KEY data to slot {0} port {1}", this.SlotID, this.PortID);
                TraceQueue.Trace(msg, TracingLevel.Warning, this);
            }

            return ret;
        }


        public bool ReadLastPixelCaptured(ref System.Drawing.Color color)
        {
            return VICRTDHelper.GetLastPixelInFrameBuffer(usb, ref color);
        }

        /// <summary>
        /// Dual-link resolutions use the striped capture method and all others use the normal one;
        /// both capture alpha.
        /// </summary>
        public StillImageCaptureMethod GetImageServerCaptureMethod(int page)
        {
            if (this.config.IsDualLinkResolution())
                return StillImageCaptureMethod.StripingWithAlpha;
            return StillImageCaptureMethod.NormalWithAlpha;          
        }

        public bool CaptureSourceIsPresent(out int maxWidth, out int maxHeight)
        {
            return VICRTDHelper.IsCaptureSourcePresent(this.usb, out maxWidth, out maxHeight);
        }       

        public bool SetImageCaptureSize(int width, int height)
        {
            VICRTDHelper.SetImageCaptureSize(this.usb, width, height);
            return true;
        }

        private int captureLayerIndex = 3;
        public bool SetFrameBufferForFrameCapture(StillImageCaptureInfo info)
        {
            captureLayerIndex = info.DataIOPage;
            if (info.Mode == StillImageCaptureMethod.StripingWithAlpha)
            {
                int scanLinesPerLine = 2457600 / config.HActive;
                int startLine = info.StripePage * scanLinesPerLine;
                VICRTDHelper.SetImageCaptureSize(this.usb, config.HActive, config.VActive, config.HActive, startLine);
            }
            if (info.CaptureAlpha)
            {
                VICRTDHelper.SetupOpMonInputCapture(this.usb, VICLoadMode.OpMonInput,  false, true);
            }
            else
            {
                VICRTDHelper.SetupOpMonInputCapture(this.usb, VICLoadMode.OpMonInput,  false, false);
            }
            return true;
        }

        public void CaptureVideoFrame(StillImageCaptureInfo info)
        {
            if (info.CaptureAlpha)
            {
                VICRTDHelper.SetupOpMonInputCapture(this.usb, true, true);
            }
            else
            {
                VICRTDHelper.SetupOpMonInputCapture(this.usb, false, true);
            }
        }

        /// <summary>
        /// Capture is set up, the layer is unfrozen, the config is reapplied, and then the capture
        /// layer is frozen again. There are 20 ms and 60 ms pauses between the steps.
        /// </summary>
        public void CaptureComplete()
        {
            VICRTDHelper.SetupOpMonInputCapture(this.usb, true, true);
            Thread.Sleep(20);
            SetFreeze(captureLayerIndex, false);
            Thread.Sleep(60);
            ApplyOutputConfig(config);
            SetFreeze(captureLayerIndex, true);
        }
    
        public int ReadDataIOPacket(Vista.HAL.DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            return DataIOProcessor.ReadDataIOPacket(usb, this.SlotID, this.portID, pkt.Type, pkt, delayBeforePoll, delayBetweenPolls, pollCount);
        }

        /// <summary>
        /// Always reports no readable image size, with zero width and height.
        /// </summary>
        public bool GetReadImageSize(out int width, out int height)
        {
            width = 0;
            height = 0;
            return false;
        }

        public void SetWriteImageSize(int width, int height)
        {
            this.SetImageCaptureSize(width, height);
        }

        /// <summary>
        /// For any page, the maximum size is the active resolution of the current config, with no
        /// aspect-ratio constraint.
        /// </summary>
        public bool GetMaxImageSize(int page, out int width, out int height, out bool maintainAR)
        {
            width = config.HActive;
            height = config.VActive;
            maintainAR = false;
            return true;
        }

        /// <summary>
        /// The generic WriteData flag is replaced on the packet object itself with the Cricket
        /// variant before sending; other flags pass through unchanged.
        /// </summary>
        public int WriteDataIOPacket(Vista.HAL.DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            if (pkt.WriteFlag == DataIOWriteFlag.WriteData)
                pkt.WriteFlag = DataIOWriteFlag.WriteDataCricket;
             
            return DataIOProcessor.WriteDataIOPacket(this.usb, this.SlotID, this.portID, pkt.Type, pkt, delayBeforePoll, delayBetweenPolls, pollCount);
        }

        /// <summary>
        /// A frozen buffer passes false for both capture arguments and an unfrozen one passes true.
        /// The page is stored for CaptureComplete.
        /// </summary>
        public bool SetFrameBuffer(int page, bool frozen, bool useAlpha)
        {            
            VICRTDHelper.SetupOpMonInputCapture(this.usb, VICLoadMode.USB, !frozen, !frozen);
            captureLayerIndex = page;
            return true;
        }
        public bool SupportsAlpha()
        {
            return true;
        }

        public bool Supports10Bit()
        {
            return true;
        }

        public void ImageComplete(string msg)
        {
            // A message counts as a finished blend load when it names an existing file whose path
            // contains the blend prefix.
            bool blendImageComplete = msg != null && msg.Contains(blendFilePrefix) && File.Exists(msg);

            try
            {
                // For the one-line method, blend line-buffer capture is enabled around
                // CaptureComplete. The finally block disables it and releases the wait in
                // ApplyEdgeBlends even if CaptureComplete throws.
                if (blendImageComplete && canUseOneLineBlendCaptureMethod)
                    VICRTDHelper.SetBlendLineBufferCapture(this.usb, true);
                this.CaptureComplete();
            }
            finally
            {   
                if (blendImageComplete && canUseOneLineBlendCaptureMethod)
                {
                    VICRTDHelper.SetBlendLineBufferCapture(this.usb, false);
                    blendImageLoadComplete = true;
                }
            }
            
            try
            {
                if (blendImageComplete)
                {
                    // The generated blend file is deleted once loaded. A delete failure is traced
                    // and not rethrown.
                    File.Delete(msg);
                }            
            }
            catch (Exception)
            {
                
                TraceQueue.Trace("Failed to delete blend image file: " + msg, TracingLevel.Warning, this);
            }

        }

        /// <summary>
        /// Calls firePromComplete; msg is not used.
        /// </summary>
        public void PromComplete(string msg)
        {
            this.firePromComplete();
        }

        public int ReadJTagErrors()
        {
          // Returns a fixed -1. This member and the JTag, monitor, read-all and init members below
          // perform no device access.
          return -1;   
        }

        public void ClearJTagErrors()
        {
            return;
        }

        public void MonitorDisable(bool disable)
        {
            return;
        }   
     
        public void ReadAllPackets()
        {
            return;
        }

        public void AppInit()
        {
            return;
        }

        public int WriteImagePacket(Vista.HAL.DataIOPacket pkt)
        {
            // Written directly through VICRTDHelper, and the helper's return value is passed back
            // unchanged.
            int ret = VICRTDHelper.WriteVICImagePacket(this.usb, pkt);
            if (pkt.Location == 700)
                Thread.Sleep(10);       // for rtd, need to delay to allow packet to execute
            return ret;
        }
    
    }
}
