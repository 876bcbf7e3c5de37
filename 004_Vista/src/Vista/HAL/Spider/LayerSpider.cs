/*
 * Drives one video input layer on a device reached through a SpiderUSB link. It keeps local ident,
 * calibration, config, real-time and status packets and exchanges them with the hardware by frame
 * and port ID. Status reads supply connection state, timing-change flags and raster or sync
 * measurements to the base class's auto-sync. Config and real-time writes push layer settings,
 * freeze state and key frames out. Stills are not sent here but queued as DataIOProcessor
 * messages, which call back through the IDataIOChannel members. A layer set as a left stereo eye
 * mirrors its config, key frame, pixel space and transparency onto the layer whose ID is one
 * higher.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Windows;

using Vista;
using FenvoRix;
using Vista.Diagnostics;
using Vista.SystemManager;

namespace Vista.HAL.Spider
{
    public class LayerSpider : LayerBase, IDataIOChannel
    {       
        /// <summary>
        /// When anything subscribes, ClearStills raises this instead of unfreezing this layer's own
        /// frame buffers.
        /// </summary>
        public event EventHandler ClearBackgroundStills;

        /// <summary>
        /// Stays null for layers built with the one-argument constructor; several hardware paths
        /// below check for that and return early or fall back to fixed values.
        /// </summary>
        private SpiderUSB usb;
        /// <summary>
        /// Gamma last sent as a lookup table; starting at -1 makes the first writeInputConfig send
        /// the table unless the configured gamma is itself -1.
        /// </summary>
        private float lastGamma = -1f;

        /// <summary>
        /// These packet objects are reused for every exchange: they are passed to GetPacket and
        /// their fields read afterwards, so each new read of a type replaces what earlier code saw
        /// in it.
        /// </summary>
        IdentPacket ident = new IdentPacket();
        InputCalibrationPacket cal = new InputCalibrationPacket();
        InputConfigPacket cfg = new InputConfigPacket();
        InputRTDPacket rtd = new InputRTDPacket();
        InputStatusPacket stat = new InputStatusPacket();

        public IdentPacket IdentPacket { get { return ident; } }
        public InputCalibrationPacket CalPacket { get { return cal; } set { cal = value; } }
        public InputStatusPacket StatPacket { get { return stat; } }

        /// <summary>
        /// Reads a fresh status packet on every get and judges the signal by the active connector.
        /// HD15 counts as connected on a non-zero horizontal frequency, DVI on any status other
        /// than NoSignal, and every other connector on a non-zero SDI status; no input config or a
        /// failed read gives Unknown.
        /// </summary>
        public ConnectionStatus ConnectionStatus
        {
            get
            {
                if (ic == null) return ConnectionStatus.Unknown;
                if (!usb.GetPacket(stat, this.frameID, this.portID, PacketType.Status, 0, 0, 0))
                    return ConnectionStatus.Unknown;
                if (this.ic.Connector == InputConnector.HD15)
                {
                    if (stat.HD15HFreq != 0) return ConnectionStatus.Connected;
                    else return ConnectionStatus.Disconnected;
                }
                else if (this.ic.Connector == InputConnector.DVI)
                {
                    if (stat.DVIStatus != DVIStatus.NoSignal)
                        return ConnectionStatus.Connected;
                    else
                        return ConnectionStatus.Disconnected;
                }
                else
                {
                    if (stat.SDIStatus != 0) return ConnectionStatus.Connected;
                    else return ConnectionStatus.Disconnected;
                }
            }
        }

        /// <summary>Judged by the status of the active connector (see ConnectionStatus).</summary>
        public override bool InputConnectionDetected
        {
            get { return ConnectionStatus == ConnectionStatus.Connected; }
        }

        //Constructors
        public LayerSpider(int id)
            : base(id)
        {
        }
        /// <summary>
        /// Only this constructor sets the USB link and port; the base receives the system, frame ID
        /// and layer ID.
        /// </summary>
        public LayerSpider(SystemMgr sys, int id, int frameID, int portID, SpiderUSB usb)
            : base(sys, frameID, id)
        {
            this.portID = portID;
            this.usb = usb;
        }
        ~LayerSpider()
        {
            Shutdown();
        }

        public void AppInit()
        {
            ApplyInputConfig(InputConfig); //handles ISOLATED/BACKGROUND mode writing, etc.
        }

        public override void LoadStill(string fileName)
        {
            // A null or empty name, or the still folder itself, clears loadedStill and queues
            // nothing.
            if (fileName == null || fileName == "" || fileName == StillFolder)
            {
                loadedStill = "";
                return;
            }

            // The name is tried first as a full path and then relative to StillFolder; fn stays
            // empty if neither exists.
            string fn = string.Empty;
            if (File.Exists(fileName))
                fn = fileName;
            else if (File.Exists(StillFolder + fileName))
                fn = getFileName(StillFolder, fileName);
            // This trace runs before the existence check, so a missing file logs an empty name.
            TraceQueue.Trace("Loading Still " + fn, TracingLevel.Information, this);
            if (fn != String.Empty)
            {
                // The still is recorded as loaded and as the last thumbnail before the write is
                // queued, so both are set even though DataIOProcessor sends the image later.
                loadedStill = fn;
                lastThumbnail = fn;
                DataIOProcessor.AddMessage(new DataIOMessage(DataIOAction.WriteImage, this, fn ));
            }
            else
            {
                TraceQueue.Trace("Still doesn't exist " + fn, TracingLevel.Information, this);
            }
        }

        public override void LoadStillToScaler(string fileName)
        {
            // Unlike LoadStill, the name is passed unchecked with an extra trailing argument of 1,
            // and loadedStill is left as it was.
            DataIOProcessor.AddMessage(new DataIOMessage(DataIOAction.WriteImage, this, fileName, 1));
        }

        public override void CaptureStill(string fileName)
        {
            // Makes ImageComplete call ClearStills once the queued read finishes, so the buffers
            // are unfrozen after the capture.
            clearFreezeOnImageComplete = true;
            DataIOProcessor.AddMessage(new DataIOMessage(DataIOAction.ReadImage, this, fileName));                
        }

        public override void CaptureThumbnail(string fileName)
        {
            DataIOProcessor.CaptureThumbnail(this, fileName);
        }

        public override void ClearStills()
        {
            // With a subscriber present, clearing is handed over entirely and this layer's config
            // is left untouched.
            if (ClearBackgroundStills != null)
            {
                //clear bg spider
                ClearBackgroundStills(this, EventArgs.Empty);
                return;
            }
            // Background layers, and layers without a link or config, write nothing here.
            if (this.usb == null || this.cfg == null || IsBackground) return;
            cfg.ScalerFBFreeze = false;
            cfg.InProcFBFreeze = false;
            frozen = false;
            // Only the two freeze flags change in the cached config, but the whole packet is
            // written, so every other field goes out as it last stood.
            bool success = usb.WritePacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0);
            if (!success)
                TraceQueue.Trace("Error Clearing Layer FrameBuffers", TracingLevel.Error, this);
        }
        /// <summary>
        /// Set by CaptureStill and reset by ImageComplete right after it runs ClearStills.
        /// </summary>
        bool clearFreezeOnImageComplete = false;

        public override void Startup(VideoFormatSortedList formatList, FieldRate fieldRate, int viHeight, int viWidth)
        {
            base.Startup(formatList, fieldRate, viHeight, viWidth);
            // Background layers and layers without a link skip the initial read, leaving the
            // packets as constructed.
            if (this.usb == null || IsBackground) return;
            ReadAllPackets();
        }
        /// <summary>
        /// Reads ident, calibration, status and config in that order; each failure is only traced,
        /// so the later reads still run.
        /// </summary>
        public void ReadAllPackets()
        {
            bool success = usb.GetPacket(ident, frameID, portID, PacketType.Ident, 0, 0, 0);
            if (!success) TraceQueue.Trace("Error getting Ident on Layer " + this.LayerID, TracingLevel.Error, this);
            success = usb.GetPacket(cal, frameID, portID, PacketType.Calibration, 0, 0, 0);
            if (!success) TraceQueue.Trace("Error getting Calibration on Layer " + this.LayerID, TracingLevel.Error, this);
            success = usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
            if (!success) TraceQueue.Trace("Error getting Status on Layer " + this.LayerID, TracingLevel.Error, this);
            success = usb.GetPacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0);
            if (!success) TraceQueue.Trace("Error getting Config on Layer " + this.LayerID, TracingLevel.Error, this);
        }

        protected override InputMeasurementResults getConfigFromMeasurements()
        {
            // The best match gets hold-off values worked out as total minus active minus delay,
            // with the delay truncated to int. For example, VTotal 1066, VActive 1024 and VDelay 3
            // give a VHoldOff of 39.
            InputMeasurementResults measurements = base.getConfigFromMeasurements();
            InputConfig match = measurements == null ? null : measurements.BestMatch;
            if (match != null)
            {
                match.VHoldOff = match.VTotal - match.VActive - (int)match.VDelay;
                match.HHoldOff = match.HTotal - match.HActive - (int)match.HDelay;
            }
            return measurements;
        }

        protected override void forceInputTimingChanged()
        {
            if (usb == null || cfg == null) { TraceQueue.Trace("NO USB connection or config packet, unable to force timing change.", TracingLevel.Warning, this); return; }

            // The flag is set only for this one write and cleared right after, whether or not the
            // write succeeded, so later config writes don't raise the event again.
            cfg.ForceTimingChangeEvent = true;
            bool success = usb.WritePacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0);
            cfg.ForceTimingChangeEvent = false;
            if (!success)
                TraceQueue.Trace("Failed to force timing change event.", TracingLevel.Warning, this);
        }

        protected override bool checkForInputTimingChanged()
        {
            if (usb == null || stat == null) { TraceQueue.Trace("No USB connection or status packet, unable to check for timing change.", TracingLevel.Information, this); return false; }

            // The result is the hardware's InputTimingChanged flag from a fresh read; a missing
            // link or a failed read counts as no change.
            bool success = usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
            if (success) return stat.InputTimingChanged;
            TraceQueue.Trace("No status packet received, unable to check for timing change.", TracingLevel.Information, this);
            return false;
        }

        public override void PerformHD15RasterAdjustment()
        {            
            // Runs only on an HD15 input. It requests a vertical measurement and polls briefly,
            // switches to horizontal measurement and polls with longer delays, and copies measured
            // values within limits into the input config before applying it. A failure in the
            // vertical phase is tolerated; a failed write or timeout in the horizontal phase ends
            // the adjustment with the config unchanged.
            if (ic == null || ic.Connector != InputConnector.HD15) return;

            //Turn on Vertical Raster
            cfg.ForceVRasterMeasurement = true;
            bool success = usb.WritePacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0);
            if(!success) TraceQueue.Trace("Failed to force vertical measurements.  Continuing with raster adjustment...", TracingLevel.Warning, this);

            //wait for it.
            success = waitForRasterAdjustments(10);
            if (!success) TraceQueue.Trace("Timed out waiting for vertical measurements.  Continuing with raster adjustment...", TracingLevel.Information, this);

            //Turn on horizontal raster and wait for vertical timing to stabalize
            cfg.ForceHRasterMeasurement = true;
            cfg.ForceVRasterMeasurement = false;
            success = usb.WritePacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0);
            if (!success)
            {
                TraceQueue.Trace("Failed to send config packet for raster measurement.  Auto raster failed...", TracingLevel.Warning, this);
                return;
            }

            // Default limits, replaced by the config file's values when both a system and its
            // config file are present.
            int maxHActive = 2100;
            int maxHHoldoff = 500;
            int maxVActive = 1600;
            int maxVHoldoff = 200;
           
            if (sys != null && sys.ConfigFile != null)
            {
                maxHActive = sys.ConfigFile.RasterMeasureMaxHActive;
                maxHHoldoff = sys.ConfigFile.RasterMeasureMaxHHoldoff;
                maxVActive = sys.ConfigFile.RasterMeasureMaxVActive;
                maxVHoldoff = sys.ConfigFile.RasterMeasureMaxVHoldoff;
            }

            success = waitForRasterAdjustments(250);            
            if (!success)
            {
                TraceQueue.Trace("Failed to get horizontal raster measurements.", TracingLevel.Information, this);
                return;
            }
            
            //Apply changes if rastering is not in bad range
            int measuredHActive = stat.HD15MeasuredHActive;
            int measuredHHoldoff = stat.HD15MeasuredHHoldoff;
            int measuredVActive = stat.HD15MeasuredVActive;
            int measuredVHoldoff = stat.HD15MeasuredVHoldoff;
            bool hApply = true;
            bool vApply = true;
            // Each axis is judged on its own: a value at or below zero, or at or above its limit,
            // rejects only that axis. With the default limits, HActive 1280 and HHoldoff 320 are
            // used, but HHoldoff 500 rejects the horizontal pair.
            if (measuredHActive <= 0 || measuredHActive >= maxHActive || measuredHHoldoff <= 0 || measuredHHoldoff >= maxHHoldoff)
                hApply = false;
            if (measuredVActive <= 0 || measuredVActive >= maxVActive || measuredVHoldoff <= 0 || measuredVHoldoff >= maxVHoldoff)
                vApply = false;
            if (hApply)
            {
                ic.HActive = measuredHActive;
                ic.HHoldOff = measuredHHoldoff;
            }           
            if (vApply)
            {
                ic.VActive = measuredVActive;
                ic.VHoldOff = measuredVHoldoff + 3; //vertical holdoff also needs an extra 3 lines, for timing margin
            }

            string trace = string.Format("Measurement complete HActive: {0} HHoldoff: {1} VActive: {2} VHoldoff: {3}", measuredHActive, measuredHHoldoff, measuredVActive, measuredVHoldoff);
            trace += (hApply ? " (H-Used, " : " (H-Not Used, ");
            trace += (vApply ? "V-Used)" : "V-Not Used)");
            TraceQueue.Trace(trace, TracingLevel.Information, this);
            
            // The config is applied even when neither axis was used, so the trace above is the
            // only record that nothing changed.
            ApplyInputConfig(ic);
        }

        /// <summary>
        /// Polls status up to 20 times, sleeping pollDelay milliseconds before each read, so the
        /// longest wait is 20 × pollDelay, e.g. 200 ms at 10 and 5 s at 250. Failed reads are
        /// traced and polling carries on.
        /// </summary>
        private bool waitForRasterAdjustments(int pollDelay)
        {
            try
            {
                for (int i = 0; i < 20; i++) //wait until ready or we timeout
                {
                    System.Threading.Thread.Sleep(pollDelay);
                    if (!usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0))
                        TraceQueue.Trace("Failed to query status for raster measurement.", TracingLevel.Warning, this);
                    else if (stat.HD15MeasurementsReady)
                        break;
                }
                // The return value is taken before the finally block runs. A set ready flag is
                // then cleared and written back, so the next measurement starts from not-ready.
                return stat.HD15MeasurementsReady;
            }
            finally
            {
                if (stat.HD15MeasurementsReady)
                {
                    stat.HD15MeasurementsReady = false;
                    if (!usb.WritePacket(stat, frameID, portID, PacketType.Status, 0, 0, 0))
                       TraceQueue.Trace("Failed to disable raster measurement ready flag", TracingLevel.Warning, this);
                }
            }
        }

        protected override bool getMeasurementsAnalog(out int hfreq, out int vactive, out int vtotal, out bool interlaced)
        {
            // Without a link or status packet, fixed default timing is returned with false.
            if (this.usb == null || stat == null) { TraceQueue.Trace("No USB connection or status packet, AutoSync is always SXGA", TracingLevel.Information, this); hfreq = 61440; vtotal = 1080; vactive = 1024; interlaced = false; return false; }

            // Requests a vertical measurement first; the short wait runs only if that write
            // succeeded, and its result is not used.
            cfg.ForceVRasterMeasurement = true;
            if (usb.WritePacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0))
                waitForRasterAdjustments(10);
            
            // A separate read follows the wait, and the returned values come from this read.
            bool success = usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
            if (success)
            {
                // No sync counts as a successful reading of zeros and returns true, so callers can
                // tell it from a failed read, which returns false with default timing.
                if (stat.HD15SyncStatus == HD15SyncStatus.NoSync)
                {
                    hfreq = 0;
                    vtotal = 0;
                    vactive = 0;
                    interlaced = false;
                    return true;
                }
                // The hardware's horizontal frequency field is multiplied by four before it is
                // returned.
                hfreq = stat.HD15HFreq * 4;
                vtotal = stat.HD15VTotal;
                vactive = stat.HD15MeasuredVActive;
                interlaced = stat.HD15Interlaced;
                TraceQueue.Trace("Connector:" + ic.Connector.ToString() + " VTotal:" + vtotal + " HFreq:" + hfreq, TracingLevel.Information, this);
                return true;
            }
            else
            {
                TraceQueue.Trace("No status packet received, using SXGA", TracingLevel.Information, this);

                hfreq = 63960;
                vtotal = 1066;
                vactive = 1024;
                interlaced = false;
                return false;
            }
        }

        protected override bool getMeasurementsDVI(out int hActive, out int vActive)
        {
            // Follows the analog path without a measurement request: no signal returns zeros with
            // true, and a failed read returns a fixed default size with false.
            if (this.usb == null || stat == null) { TraceQueue.Trace("No USB connection or status packet, AutoSync is always SXGA", TracingLevel.Information, this); hActive = 1280; vActive = 1024; return false; }
            bool success = usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
            if (success)
            {
                if (stat.DVIStatus == DVIStatus.NoSignal)
                {
                    hActive = 0;
                    vActive = 0;
                    return true;
                }
                hActive = stat.DigitalHActive;
                vActive = stat.DigitalVActive;
                TraceQueue.Trace("Connector:" + ic.Connector.ToString() + " HActive:" + hActive + " VActive:" + vActive, TracingLevel.Information, this);
                return true;
            }
            else
            {
                TraceQueue.Trace("No status packet received, using SXGA", TracingLevel.Information, this);
                hActive = 1280;
                vActive = 1024;
                return false;
            }
        }

        protected override bool getMeasurementsSDI(out int code)
        {
            // Without a link or status packet, the base class supplies the code and true is
            // returned. No signal gives -1 with true, a failed read gives -1 with false, and
            // otherwise the hardware's SDI standard value is returned.
            if (this.usb == null || stat == null) { TraceQueue.Trace("No USB connection or status packet, AutoSync is always 1080i", TracingLevel.Information, this); base.getMeasurementsSDI(out code); return true; }
            bool success = usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
            if (success)
            {
                if (stat.SDIStatus == SDIStatus.NoSignal)
                {
                    code = -1;
                    TraceQueue.Trace("No Status Packet... Connector:" + ic.Connector.ToString() + " Standard: " + code, TracingLevel.Information, this);
                    return true;
                }
                code = stat.SDIStandard;
                TraceQueue.Trace("Connector:" + ic.Connector.ToString() + " Standard: " + code, TracingLevel.Information, this);
                return true;
            }
            else
            {
                code = -1;
                TraceQueue.Trace("No Status Packet... Connector:" + ic.Connector.ToString() + " Standard: " + code, TracingLevel.Information, this);
                return false;
            }
        }

        protected override void clearFrameBuffers()
        {
            // Sends a single image IO packet at location 0 flagged WriteBlack and marks the layer
            // unfrozen.
            DataIOPacket onePacket = new DataIOPacket();
            onePacket.Location = 0;
            onePacket.WriteFlag = DataIOWriteFlag.WriteBlack;
            frozen = false;           
            usb.WritePacket(onePacket, frameID, portID, PacketType.ImageIO, 0, 0, 0);
        }

        protected override void writeDetailNR()
        {
            // Handled by a full config write.
            writeInputConfig();
        }

        protected override void writeInputConfig()
        {
            // Background layers write nothing.
            if (IsBackground) return;

            // The 10-bit lookup table is built from the reciprocal of gamma, e.g. 2.2 sends about
            // 0.4545, and only when gamma differs from the last value sent.
            if (InputConfig.Gamma != lastGamma)
            {
                DataIOProcessor.Write10BitGammaLut(this, 1f / (float)InputConfig.Gamma, 2, 0);
                lastGamma = InputConfig.Gamma;
            }

            //write new packet
            this.cfg.SetFromLayer(this);
            // lastFrozen records the freeze state that this packet carries.
            this.lastFrozen = this.frozen;
            bool success = this.usb.WritePacket(this.cfg, this.frameID, this.portID, PacketType.Config, 0, 0, 0);
            if (!success)
                TraceQueue.Trace("Error Writing Input Config", TracingLevel.Error, this);

            if (sys != null)
            {
                // The layer with the next ID is treated as the partner eye. When this layer is a
                // left eye, the partner gets a clone of this config with the matching right mode
                // and has any loaded still cleared. It also takes this layer's key frame, pixel
                // space and transparency wherever they differ.
                LayerBase reverseLayer = sys.GetLayer(LayerID + 1);
                if (reverseLayer != null)
                {
                    InputStereoMode leftStereoMode = InputConfig.StereoMode;
                    InputStereoMode rightStereoMode = (reverseLayer.InputConfig == null) ? InputStereoMode.Off : reverseLayer.InputConfig.StereoMode;
                    if (leftStereoMode == InputStereoMode.ActiveLeft || leftStereoMode == InputStereoMode.PassiveLeft)
                    {
                        //clone input config for next layer.
                        InputConfig nextLayerConfig = this.InputConfig.Clone();

                        //roll eyes
                        if (leftStereoMode == InputStereoMode.ActiveLeft) nextLayerConfig.StereoMode = InputStereoMode.ActiveRight;
                        else if (leftStereoMode == InputStereoMode.PassiveLeft) nextLayerConfig.StereoMode = InputStereoMode.PassiveRight;

                        //apply all that stuff to the right eye now
                        reverseLayer.ApplyInputConfig(nextLayerConfig);
                        if (!string.IsNullOrEmpty(reverseLayer.LoadedStill)) sys.ClearStillOnLayer(reverseLayer.LayerID);
                        if (!reverseLayer.KeyFrame.Equals(this.kf)) reverseLayer.ApplyKeyFrame(this.kf);
                        if (reverseLayer.PixelSpace == null || !ReferenceEquals(reverseLayer.PixelSpace, ps)) reverseLayer.ApplyPixelSpace(ps);
                        if (reverseLayer.Transparency != this.Transparency) reverseLayer.ApplyTransparency(Transparency);
                    }
                    else if (leftStereoMode == InputStereoMode.Off || leftStereoMode == InputStereoMode.Interleaved)
                    {
                        // With stereo off or interleaved while the partner is still set as a right
                        // eye, the partner's transparency is set to 255.
                        if (rightStereoMode == InputStereoMode.ActiveRight || rightStereoMode == InputStereoMode.PassiveRight)
                        {
                            reverseLayer.ApplyTransparency(255);
                        }
                    }
                }
            }
            // The base call runs last, after the hardware and the partner layer have been updated.
            base.writeInputConfig();
        }

        protected override void writeKeyFrame()
        {
            // With the keyer on, the shadow offsets, border thickness and outside softness are
            // zeroed and shadow transparency set to 255 in kf itself, so the change persists
            // beyond this packet.
            if (cfg != null && cfg.KeyerMode != KeyerMode.Off)
            {
                //Don't apply, end of spectrum
                kf.ShadowHOffset = 0;
                kf.ShadowVOffset = 0;
                kf.ShadowTransparency = 255;
                kf.BorderThickness = 0;
                kf.BorderOutsideSoftness = 0;
            }

            // The real-time packet is built from the layer after those kf changes.
            rtd.FromLayer(this);
            bool success = usb.WritePacket(rtd, frameID, portID, PacketType.RealTime, 0, 0, 0);
            if (!success)
                TraceQueue.Trace("Error Writing RealTime Packet", TracingLevel.Error, this);

            InputStereoMode mode = InputConfig.StereoMode;
            if (sys != null)
            {
                // For a left eye, the partner gets pixel space and key frame where they differ.
                // Transparency is copied only when no still is loaded; otherwise a visible partner
                // is set to 255.
                if (mode == InputStereoMode.ActiveLeft || mode == InputStereoMode.PassiveLeft)
                {
                    //apply keyframe to right eye as well
                    LayerBase rightLayer = sys.GetLayer(LayerID + 1);
                    if (rightLayer != null)
                    {
                        //apply pixelspace to right eye for this layer as well
                        if (rightLayer.PixelSpace == null || !ReferenceEquals(rightLayer.PixelSpace, ps)) rightLayer.ApplyPixelSpace(ps);
                        if (!rightLayer.KeyFrame.Equals(this.kf)) rightLayer.ApplyKeyFrame(this.kf);
                        
                        //Only apply transparency to right eye if there isn't a SOLO image to preserve it
                        if (string.IsNullOrEmpty(loadedStill))
                        {
                            if (rightLayer.Transparency != this.Transparency) rightLayer.ApplyTransparency(Transparency);
                        }
                        else if(rightLayer.IsVisible)
                            rightLayer.ApplyTransparency(255);
                    }
                }
            }
            
            base.writeKeyFrame();
        }

        protected override void writeLevels()
        {
            // Handled by a full config write.
            writeInputConfig();
        }

        protected override void writeTransparency()
        {
            // Handled by writeKeyFrame, which rewrites the real-time packet and updates a
            // right-eye partner.
            writeKeyFrame();
        }

        protected override bool canPollForAutoSyncTimingChange()
        {
            // Polling needs an input config whose ID isn't -1, no freeze, no effect or mix in
            // progress, and a layer ID of at least 2, so layers 0 and 1 never poll.
            if (ic != null && ic.ID != -1 && !frozen && !effectRunning && !mixingNow && LayerID >= 2) return true;
            return false;
        }

        #region IDataIOChannel
        public bool GetMaxImageSize(int page, out int width, out int height, out bool maintainAR)
        {
            // Every page gets the same fixed 2048 × 1200 size with maintainAR set, and the method
            // returns false.
            maintainAR = true;
            width = 2048;
            height = 1200;
            return false;
            
        }

        public int WriteDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            // Both DataIO packet methods go through DataIOProcessor with the ImageIO packet type
            // and the caller's poll timing.
            return DataIOProcessor.WriteDataIOPacket(usb, frameID, portID, PacketType.ImageIO, pkt,delayBeforePoll,delayBetweenPolls,pollCount);
        }
        
        public int ReadDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            return DataIOProcessor.ReadDataIOPacket(usb, frameID, portID, PacketType.ImageIO, pkt, delayBeforePoll,delayBetweenPolls,pollCount);
        }
        public bool GetReadImageSize(out int width, out int height)
        {
            // Reads are sized to the current input's active area.
            width = InputConfig.HActive;
            height = InputConfig.VActive;
            return true;
        }

        public bool SetFrameBuffer(int page, bool frozen, bool useAlpha)
        {
            // Defaults bypassDI to true.
            return SetFrameBuffer(page, frozen, useAlpha, true);
        }
        public bool SetFrameBuffer(int page, bool frozen, bool useAlpha, bool bypassDI)
        {
            if (this.usb == null || this.cfg == null) return false;
            this.frozen = frozen;

            // Page 0 freezes the input-side buffer, and any other page freezes the scaler buffer.
            // The other buffer is always set unfrozen, so at most one is frozen.
            if (page == 0)
            {
                cfg.ScalerFBFreeze = false;
                cfg.InProcFBFreeze = frozen;
            }
            else
            {
                cfg.InProcFBFreeze = false;
                cfg.ScalerFBFreeze = frozen;
            }
            cfg.AlphaMode = useAlpha;

            if (frozen)
            {
                // Setting the keyer off here means the writeKeyFrame call below skips its shadow
                // and border zeroing.
                cfg.KeyerMode = KeyerMode.Off;
                // With SSOMode1, freezing also enables the chroma mask width field, rewrites the
                // key frame, and for a left eye sets a visible partner's transparency to 255.
                if (ps != null && ps.SSOMode1 == true)
                {
                    cfg[(int)InputConfigPacketFields.SSOChromaMaskWidthEnable] = 1;
                    writeKeyFrame();

                    //Apply alpha to other eye in active mode stereo if we are working with horizontal widths less than half-wide resolution
                    if (ic.StereoMode == InputStereoMode.ActiveLeft || ic.StereoMode == InputStereoMode.PassiveLeft)
                    {
                        LayerBase layer = sys.GetLayer(LayerID + 1);
                        if (layer != null && layer.IsVisible) layer.ApplyTransparency(255);
                    }
                }
                // With bypassDI, ImageInputApply is set to 1; unfreezing instead sets it to the
                // connector's numeric value.
                if (bypassDI)
                {
                    cfg[(int)InputConfigPacketFields.ImageInputApply] = 1;
                }
            }
            else
            {
                cfg[(int)InputConfigPacketFields.ImageInputApply] = (ushort)this.InputConfig.Connector;
            }
            //write new packet
            bool success = this.usb.WritePacket(this.cfg, this.frameID, this.portID, PacketType.Config, 0, 0, 0);
            if (!success)
                TraceQueue.Trace("Error Freezing Layer FrameBuffer", TracingLevel.Error, this);
            return success;
        }

        public bool SupportsAlpha()
        {
            // Background layers report no alpha support; every other layer reports it.
            if (isBackground) return false;

            else return true;
        }

        public void ImageComplete(string msg)
        {
            // After a CaptureStill, the pending flag makes this run ClearStills once before the
            // still-complete notification fires.
            if (clearFreezeOnImageComplete)
            {
                ClearStills();
                clearFreezeOnImageComplete = false;
            }
            fireStillComplete(msg);
        }

        public void PromComplete(string msg)
        {
            firePromComplete(msg);
        }

        public int ReadJTagErrors()
        {
            // Returns -1 without a link or when the status read fails; otherwise returns the error
            // count from the status packet.
            if (usb == null) return -1;
            bool success = usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
            
            if (success) return stat.JTagErrors;
            else return -1;

        }

        public ArrayList GetLineFromFrameBuffer(int page, int row, int start, int width)
        {
            ArrayList oneLine = DataIOProcessor.GetLineAsPixelArray(this.usb, this.frameID, this.portID, page, row, start, width);
            return oneLine;
        }
        
        public bool ReadCalibrationPacket(bool fromProm)
        {
            // The shared cal packet is read or written through DataIOProcessor, with fromProm or
            // toProm passed straight on.
            return DataIOProcessor.ReadCalibrationPacket(usb, frameID, portID, cal, fromProm);
        }

        public bool WriteCalibrationPacket(bool toProm)
        {
            return DataIOProcessor.WriteCalibrationPacket(usb, frameID, portID, cal, toProm);
        }

        public void SetWriteImageSize(int width, int height)
        {
            // Sets the active size and the aspect ratio, e.g. 1920 × 1080 gives about 1.778, and
            // marks the frame for update. A height of 0 gives an infinite or NaN ratio from the
            // float division rather than throwing.
            ic.HActive = width;
            ic.VActive = height;
            aspectRatio = width / (float)height;
            frameNeedsUpdate = true;
        }

        public void ClearJTagErrors()
        {
            if (this.usb == null) return;
            // Status is read first so the write-back carries current values with only the error
            // count zeroed.
            bool success = this.usb.GetPacket(stat, this.frameID, this.portID, PacketType.Status, 0, 0, 0);
            if (success)
            {
                stat.JTagErrors = 0;
                success = this.usb.WritePacket(this.stat, this.frameID, this.portID, PacketType.Status, 0, 0, 0);
                if (!success)
                    TraceQueue.Trace("Error Clearing JTag Errors", TracingLevel.Error, this);
            }
            else
            {
                TraceQueue.Trace("Error Getting Status Packet to clear JTag Errors", TracingLevel.Error, this);
            }
            return;
        }

        public void MonitorDisable(bool disable)
        {
            if (usb == null)
                return;
            // Only this flag changes in the cached config, but the whole packet is written.
            cfg.MonitorDisable = disable;
            this.usb.WritePacket(this.cfg, this.frameID, this.portID, PacketType.Config, 0,0,0);
            
        }
        #endregion

        public bool Supports10Bit()
        {
            return true;
        }

        public int WriteImagePacket(DataIOPacket pkt)
        {
            // Returns -1 without a link. Unlike WriteDataIOPacket, it keeps the packet's own type
            // and uses the layer poll timing from DataIOProcessor settings.
            if (usb == null) return -1;

            return DataIOProcessor.WriteDataIOPacket(usb, frameID, portID, pkt.Type, pkt,
                DataIOProcessor.Settings.WriteImageDelayBeforePollLayer,
                DataIOProcessor.Settings.WriteImageDelayBetweenPollsLayer,
                DataIOProcessor.Settings.WriteImagePollCountLayer);
        }
    }
}
