/*
 * Represents one hardware video input addressed by frame, slot and port, and drives it through a
 * USB link. InputCricketBase keeps the address, the connector cycling order and the rule that a
 * config is written only when it changes. InputCricket reads a status packet into the shared
 * frcStatus buffer, turns those measurements into a matching format config, and sends config,
 * gamma, EDID and HDCP data back. All of these go out through the one FRCConfigPacket held in cfg.
 * Each input must be constructed and then given its format list through Startup before the base
 * startup runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Extensions;
using Vista.HAL;
using Vista.HAL.Cricket;
using Vista.SystemManager.Cricket.LE;
using Vista.SystemManager.Cricket.LE.Packets;

namespace Vista.SystemManager.Cricket.LE
{
    /// <summary>
    /// Holds the frame, slot and port that address one input, and the logic that does not depend on
    /// the USB device.
    /// </summary>
    public class InputCricketBase : InputBase
    {
        /// <summary>
        /// Gets the input ID
        /// </summary>
        public int InputID { get { return id; } }

        /// <summary>
        /// Gets the frame ID
        /// </summary>
        public int FrameID { get; protected set; }

        /// <summary>
        /// Gets the slot ID
        /// </summary>
        public int SlotID { get; protected set; }

        /// <summary>
        /// Gets the port ID
        /// </summary>
        public int PortID { get; protected set; }

        /// <summary>
        /// Gets the input index on the frame
        /// </summary>
        public int InputIndexOnFrame
        {
            // Slots are counted from 8, with eight ports per slot; for example slot 9 port 3 gives
            // 8 * 1 + 3 = 11, and slot 8 port 0 gives 0.
            get { return 8 * (SlotID - 8) + PortID; }
        }

        /// <summary>
        /// Creates an instance of the InputCricketBase class
        /// </summary>
        /// <param name="sys">A reference to the system manager</param>
        /// <param name="id">The ID of this input</param>
        /// <param name="frameID">The ID of the frame this belongs to</param>
        /// <param name="portID">The appropriate frame port</param>
        public InputCricketBase(SystemMgr sys, int id, int frameID, int slotID, int portID)
            :
            base(sys, id, null) // pass null format list since this will get set on startup below
        {
            FrameID = frameID;
            SlotID = slotID;
            PortID = portID;
        }

        /// <summary>
        /// Method that must be called after the constructor in order to get the system manager startup
        /// to call any intial config operations for the input
        /// </summary>
        /// <param name="formatList"></param>
        public void Startup(CricketVideoFormatSortedList formatList)
        {
            // The constructor passed a null format list to the base, so the list must be stored
            // here before base.Startup runs.
            this.formatList = formatList;

            base.Startup();
        }

        public override void ApplyInputConfig(InputConfig config)
        {
            // A null config is ignored, and a config equal to the current one causes no device
            // write.
            if (config != null && !config.Equals(this.InputConfig))
            {
                // The existing InputConfig object is updated in place rather than replaced. The ID
                // is then assigned explicitly, so the stored config carries the caller's ID
                // whatever CopyFrom transfers.
                this.InputConfig.CopyFrom(config);
                this.InputConfig.ID = config.ID;

                writeInputConfig();
            }
        }

        protected override bool canPollForAutoSyncTimingChange()
        {
            // Polling for timing changes is off without a config or when the input is only synced
            // by hand.
            if (ic == null || ic.AutoSync == AutoSyncMode.Manual)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cycles through the connectors this input can use. Even input IDs go HD15, SDI,
        /// Composite, SVid and back to HD15; odd ones go HD15, DVI, HD15. A connector that is not
        /// in the list starts the cycle at HD15. For example, an odd input on DVI has index 1, so
        /// next is 2, which equals the count, and wraps to 0 (HD15).
        /// </summary>
        protected override InputConnector getNextInputConnector(InputConnector currentConnector)
        {
            List<InputConnector> connectorOrder = new List<InputConnector>();

            if (InputID % 2 == 0)
            {
                connectorOrder.Add(InputConnector.HD15);
                connectorOrder.Add(InputConnector.SDI);
                connectorOrder.Add(InputConnector.Composite);
                connectorOrder.Add(InputConnector.SVid);
            }
            else
            {
                connectorOrder.Add(InputConnector.HD15);
                connectorOrder.Add(InputConnector.DVI);
            }

            int next = 0;

            if (connectorOrder.Contains(currentConnector))
            {
                next = connectorOrder.IndexOf(currentConnector) + 1;
            }

            if (next >= connectorOrder.Count)
            {
                next = 0;
            }

            return connectorOrder[next];
        }
    }


    /// <summary>
    /// Class used to process input related info.
    /// </summary>
    public class InputCricket : InputCricketBase, IDataIOChannel
    {
        /// <summary>
        /// USB link used for every packet read and write; UpdateStatusPacket returns false when it
        /// is null.
        /// </summary>
        private CricketUSB usb;

        #region Constructor / Destructor

        /// <summary>
        /// Creates an instance of the InputCricket class
        /// </summary>
        /// <param name="sys">A reference to the system manager</param>
        /// <param name="id">The ID of this input</param>
        /// <param name="frameID">The ID of the frame this belongs to</param>
        /// <param name="portID">The appropriate frame port</param>
        public InputCricket(SystemMgr sys, int id, int frameID, int slotID, int portID, CricketUSB usb)
            :
            base(sys, id, frameID, slotID, portID)
        {
            this.usb = usb;
        }

        #endregion

        #region Base override methods

        /// <summary>
        /// Performs the hd15 raster adjustement
        /// </summary>
        public override void PerformHD15RasterAdjustment()
        {
            if (this.InputConfig != null)
            {
                // The adjustment works on a copy, so the live config stays unchanged when no
                // measurement can be taken. ApplyInputConfig then writes to the device only if the
                // adjusted copy differs.
                InputConfig updateConfig = new InputConfig(InputConfig);

                if (this.applyRasterAdjustmentToConfig(updateConfig))
                {
                    updateConfig.ID = InputConfig.ID;
                    ApplyInputConfig(updateConfig);
                }
            }
        }

        /// <summary>
        /// Updates the Status packet from the device
        /// </summary>
        /// <returns></returns>
        public virtual bool UpdateStatusPacket()
        {
            if (usb == null)
            {
                return false;
            }

            // Fills the shared frcStatus buffer, which the Status property exposes.
            return usb.GetPacket(frcStatus, SlotID, PortID, PacketType.Status, 0, 0, 0);
        }

        #endregion

        /// <summary>
        /// Applys the raster adjustment for this input to the given input config, note the given
        /// input config can be modified in this function
        /// </summary>
        /// <param name="ic"></param>
        /// <returns></returns>
        private bool applyRasterAdjustmentToConfig(InputConfig ic)
        {
            // Only odd input IDs are adjusted; even ones return false without reading the device.
            if (ic == null || InputID % 2 == 0)
            {
                return false;
            }

            if (!usb.GetPacket(frcStatus, SlotID, PortID, PacketType.Status, 0, 0, 0))
            {
                TraceQueue.Trace("Failed to get packet for measurements.", TracingLevel.Warning, this);
                return false;
            }

            // pull the data from the frc status packet
            int hFirstActiveTimeInPixels = (int)Math.Round(frcStatus.Analog_HFirstActTime / frcStatus.Analog_HTotalTime * ic.HTotal, 0);
            int hActiveInPixels = (int)Math.Round((frcStatus.Analog_HLastActTime - frcStatus.Analog_HFirstActTime) / frcStatus.Analog_HTotalTime * ic.HTotal, 0);

            // Relative deviation of each measurement from the configured value; a configured value
            // of 0 counts as no deviation, so any measurement is accepted. For example, HHoldOff
            // 200 against a measured 230 gives 0.15 and is accepted, while 250 gives 0.25 and is
            // rejected.
            float firstPixelPercentPassed = ic.HHoldOff == 0 ? 0 : Math.Abs(hFirstActiveTimeInPixels - ic.HHoldOff) / (float)ic.HHoldOff;
            float hActivePercentPassed = ic.HActive == 0 ? 0 : Math.Abs(hActiveInPixels - ic.HActive) / (float)ic.HActive;

            // make sure its within 20% to reduce the change its pick something really wrong
            if (firstPixelPercentPassed < 0.2f && hActivePercentPassed < 0.2f)
            {
                ic.HHoldOff = hFirstActiveTimeInPixels;
                ic.HActive = hActiveInPixels;
            }

            int firstActiveLine = frcStatus.Analog_VFirstActLine;
            int lastActiveLine = frcStatus.Analog_VLastActLine;

            int activeLines = lastActiveLine - firstActiveLine + 1;

            float vfirstActive = ic.VHoldOff == 0 ? 0 : Math.Abs(firstActiveLine - ic.VHoldOff) / (float)ic.VHoldOff;
            float vactivePass = ic.VActive == 0 ? 0 : Math.Abs(activeLines - ic.VActive) / (float)ic.VActive;

            // The vertical values are judged on their own, so they can be applied even when the
            // horizontal ones were rejected. The method returns true whenever the status read
            // succeeded, even if nothing changed.
            if (vfirstActive < 0.20f && vactivePass < 0.20f)
            {
                ic.VHoldOff = firstActiveLine;
                ic.VActive = activeLines;
            }

            return true;
        }

        /// <summary>
        /// Reused buffers. frcStatus is overwritten by each status read. cfg is sent whole on every
        /// config write, so a field set by one method (HDCP, source monitor size) stays in the
        /// packet for later writes until something sets it again.
        /// </summary>
        private FRCStatusPacket frcStatus = new FRCStatusPacket();
        private FRCConfigPacket cfg = new FRCConfigPacket();

        /// <summary>
        /// Yields null when formatList is not a CricketVideoFormatSortedList.
        /// </summary>
        private CricketVideoFormatSortedList cricketFormatList { get { return formatList as CricketVideoFormatSortedList; } }


        /// <summary>
        /// Reads the status packet and picks a format for the active connector. It returns null
        /// when the read fails or the connector is not handled. It returns a result with
        /// ConnectionDetected false when a branch finds no signal or an exception is thrown.
        /// Otherwise BestMatch holds the chosen config.
        /// </summary>
        protected override InputMeasurementResults getConfigFromMeasurements()
        {
            InputMeasurementResults results = new InputMeasurementResults();
            // Starts as detected; each connector branch clears it when its own signal checks fail.
            results.ConnectionDetected = true;

            try
            {
                if (!usb.GetPacket(frcStatus, SlotID, PortID, PacketType.Status, 0, 0, 0))
                {
                    TraceQueue.Trace("Failed to get packet for measurements.", TracingLevel.Warning, this);

                    return null;
                }

                InputConnector connector = InputConfig.Connector;

                if (connector == InputConnector.DVI)
                {
                    // A zero active width or height means no DVI signal.
                    if (frcStatus.DVI_HActivePixels == 0 || frcStatus.DVI_VActiveLines == 0)
                    {
                        results.ConnectionDetected = false;
                    }
                    else
                    {
                        InputConfig bestMatch = formatList.GetBestMatchDVI(frcStatus.DVI_HActivePixels, frcStatus.DVI_VActiveLines);

                        results.BestMatch = bestMatch;

                        bestMatch.VerticalFreq = frcStatus.DVI_DetectedFrequency;
                        bestMatch.Name =string.Format("{0}x{1}@{2:0.##}Hz", bestMatch.HActive, bestMatch.VActive, bestMatch.VerticalFreq);

                        // For a dual-link source whose matched format fits single-link bandwidth,
                        // the totals are rebuilt from VESA timings. If the format still fits
                        // single link, HTotal is forced up so the pixel clock reaches about 166
                        // MHz. For example, at 60 Hz with VTotal 1125, 1.66E8 / 60 / 1125 =
                        // 2459.26, which rounds up to 2460.
                        if (frcStatus.DVI_DualLink && bestMatch.IsSingleLinkBandwidth())  //hack to fix pll problem for now
                        {
                            // recalculate the htotal, to have a faster clock speed so the FRC PLL works correct
                            VesaFormat vesa = VesaFormats.GenerateVesaFormat(bestMatch.HActive,bestMatch.VActive, false, bestMatch.VerticalFreq, false);

                            bestMatch.VTotal = vesa.VTotal;    

                            bestMatch.HTotal = vesa.HTotal;

                            if (bestMatch.IsSingleLinkBandwidth())
                            {
                                bestMatch.HTotal = (int)Math.Ceiling(1.66E8f / bestMatch.VerticalFreq / bestMatch.VTotal);
                            }                                               
                        }
                    }
                }
                else if (connector == InputConnector.HD15)
                {
                    // On HD15, even ports carry component video and odd ports carry analog RGB.
                    bool isComponent = PortID % 2 == 0;

                    if (isComponent)
                    {
                        // are they valid measurements?
                        if (frcStatus.Component_MeasurementsValid)
                        {
                            results.BestMatch = cricketFormatList.GetBestMatchComponent(frcStatus.Component_VFreq, frcStatus.Component_VTotal, frcStatus.Component_Interlaced);
                        }
                        else
                        {
                            results.ConnectionDetected = false;
                        }
                    }
                    else
                    {
                        // An analog connection needs a nonzero line total and either horizontal
                        // sync or sync-on-green activity.
                        results.ConnectionDetected = frcStatus.Analog_VTotal > 0 && (frcStatus.Analog_HSyncActivity || frcStatus.Analog_SOGActivity);

                        if (results.ConnectionDetected)
                        {
                            // The first value passed to the analog matcher is the rounded product
                            // of the measured Analog_VFreq and Analog_VTotal, for example 60 x
                            // 1125 = 67500.
                            int calcHTotal = (int)Math.Round(frcStatus.Analog_VFreq * frcStatus.Analog_VTotal);

                            results.BestMatch = cricketFormatList.GetBestMatchAnalog(calcHTotal, frcStatus.Analog_VTotal, frcStatus.Analog_VActive, false);

                            InputConfig bestMatch = results.BestMatch;

                            // The VESA back porch sets both the config's back porch and the DC
                            // restore pulse. The pulse starts 4 pixels in and ends 8 pixels before
                            // the porch ends; a back porch of 148 gives a width of 148 - 4 - 8 =
                            // 136.
                            VesaFormat vesa = VesaFormats.GenerateVesaFormat(bestMatch.HActive, bestMatch.VActive, bestMatch.Interlaced, bestMatch.VerticalFreq);

                            bestMatch.DCResMode = DCRestoreMode.Automatic;
                            bestMatch.DCResPulseDelay = 4;
                            bestMatch.DCResPulseWidth = vesa.HBackPorch - bestMatch.DCResPulseDelay - 8;

                            bestMatch.HBackPorch = vesa.HBackPorch;

                            // Optional hardware assist reads location 1000 with up to 10 polls. A
                            // return from 0 to 9 counts as success, and UpdateRasterData may then
                            // overwrite raster values in BestMatch. A negative return or 10 is
                            // only traced, and the software match is kept.
                            if (sys.ConfigFile.EnableAutoSyncHardwareAssist)
                            {
                                DataIOPacket pkt = new DataIOPacket();
                                pkt.Type = PacketType.ImageIO;
                                pkt.ReadFlag = DataIOReadFlag.ReadData;
                                pkt.Location = 1000;

                                int retry = ReadDataIOPacket(pkt, 5, 5, 10);

                                if (retry >= 0 && retry < 10)
                                {
                                    if (cfg.UpdateRasterData(pkt, results.BestMatch))
                                    {
                                        TraceQueue.Trace("Hardware assisted AutoSync values have been applied", TracingLevel.Information, this);
                                    }
                                    else
                                    {
                                        TraceQueue.Trace("Hardware assisted AutoSync values were not used", TracingLevel.Information, this);
                                    }
                                }
                                else
                                {
                                    TraceQueue.Trace("Failed to read format data from input", TracingLevel.Warning, this);
                                }
                            }
                        }
                    }
                }
                else if (connector == InputConnector.Composite)
                {
                    // Composite needs a composite signal type that is neither free-running nor
                    // unlocked from its subcarrier; a 60 Hz rate selects NTSC, and any other rate
                    // selects PAL.
                    if (frcStatus.SVid_Signal == InputSVidSignal.Composite && !frcStatus.SVid_FreeRunMode && frcStatus.SVid_FscLocked)
                    {
                        if (frcStatus.SVid_Rate == InputSVidRate.Freq60)
                        {
                            results.BestMatch = formatList.InputConfigFromFormat(formatList[VideoFormatType.VF_NTSC601_30]);
                        }
                        else
                        {
                            results.BestMatch = formatList.InputConfigFromFormat(formatList[VideoFormatType.VF_PAL601_50]);
                        }
                    }
                    else
                    {
                        results.ConnectionDetected = false;
                    }
                }
                else if (connector == InputConnector.SVid)
                {
                    // The same checks as composite, but for an S-Video signal type.
                    if (frcStatus.SVid_Signal == InputSVidSignal.SVideo && !frcStatus.SVid_FreeRunMode && frcStatus.SVid_FscLocked)
                    {
                        if (frcStatus.SVid_Rate == InputSVidRate.Freq60)
                        {
                            results.BestMatch = formatList.InputConfigFromFormat(formatList[VideoFormatType.VF_NTSC601_30]);
                        }
                        else
                        {
                            results.BestMatch = formatList.InputConfigFromFormat(formatList[VideoFormatType.VF_PAL601_50]);
                        }
                    }
                    else
                    {
                        results.ConnectionDetected = false;
                    }
                }
                else if (connector == InputConnector.SDI)
                {
                    if (frcStatus.SDI_Locked)
                    {
                        results.BestMatch = cricketFormatList.GetBestMatchSDI(frcStatus.SDI_Format, frcStatus.SDI_Freq);
                    }
                    else
                    {
                        results.ConnectionDetected = false;
                    }
                }
                else
                {
                    // A connector with no branch here gives null, the same as a failed status
                    // read.
                    return null;
                }

                return results;
            }
            catch (Exception err)
            {
                // An exception gives a non-null result reporting no connection, unlike the null
                // returned for a failed read.
                TraceQueue.Trace("Exception getting config from measurements: " + err.Message, TracingLevel.Warning, this);

                return new InputMeasurementResults() { ConnectionDetected = false };
            }
        }

        /// <summary>
        /// Gamma last sent to the gamma LUT. It starts at 0, so a gamma of 0 causes no LUT write
        /// until the value changes.
        /// </summary>
        float lastGamma;

        /// <summary>
        /// Writes the latest input configuration to the device
        /// </summary>
        protected override void writeInputConfig()
        {
            // cfg is refreshed from this input's current properties before the whole packet is
            // sent.
            cfg.SetFromInput(this);

            if (ic.Gamma != lastGamma)
            {
                // The LUT is rewritten only when gamma has changed, and lastGamma is recorded
                // after the call whatever it returns.
                DataIOProcessor.WriteGammaLut(this, ic.Gamma, 600, 0, 256, 255);
                lastGamma = ic.Gamma;
            }

            // write it out to the device
            if (!usb.WritePacket(cfg, SlotID, PortID, PacketType.Config, 0, 0, 0))
            {
                // A failed config write is only traced; the config-loaded event below still fires.
                string msg = string.Format("Error writing input config packet for Slot {0} Port {1}", SlotID, PortID);
                TraceQueue.Trace(msg, TracingLevel.Error, this);
            }

            // fire the event that the new input config was loaded
            OnInputConfigLoaded(EventArgs.Empty);
        }

        #region IDataIOChannel Members

        public int ReadDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            // Passes the packet to DataIOProcessor with this input's slot and port and returns its
            // result. getConfigFromMeasurements treats a return from 0 to pollCount - 1 as
            // success.
            return DataIOProcessor.ReadDataIOPacket(usb, SlotID, PortID, pkt.Type, pkt, delayBeforePoll, delayBetweenPolls, pollCount);
        }

        /// <summary>
        /// Image size queries are not supported here: they report zero sizes and return false.
        /// </summary>
        public bool GetReadImageSize(out int width, out int height)
        {
            width = 0;
            height = 0;

            return false;
        }

        public void SetWriteImageSize(int width, int height)
        {
        }

        public bool GetMaxImageSize(int page, out int width, out int height, out bool maintainAR)
        {
            width = 0;
            height = 0;
            maintainAR = false;

            return false;
        }

        public int WriteDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            // Only the generic WriteData flag is remapped, and the caller's packet is changed in
            // place; other flags pass through unchanged.
            if (pkt.WriteFlag == DataIOWriteFlag.WriteData)
            {
                pkt.WriteFlag = DataIOWriteFlag.WriteDataCricket;
            }

            return DataIOProcessor.WriteDataIOPacket(usb, SlotID, PortID, pkt.Type, pkt, delayBeforePoll, delayBetweenPolls, pollCount);
        }

        public bool SetFrameBuffer(int page, bool frozen, bool useAlpha)
        {
            return false;
        }

        public bool SupportsAlpha()
        {
            return true;
        }

        public bool Supports10Bit()
        {
            return true;
        }

        /// <summary>
        /// Completion, JTAG and monitor hooks do nothing here; ReadJTagErrors reports -1.
        /// </summary>
        public void ImageComplete(string msg)
        {
        }

        public void PromComplete(string msg)
        {
        }

        public int ReadJTagErrors()
        {
            return -1;
        }

        public void ClearJTagErrors()
        {
        }

        public void MonitorDisable(bool disable)
        {
        }

        public void ReadAllPackets()
        {
        }

        public void AppInit()
        {
        }

        public int WriteImagePacket(DataIOPacket pkt)
        {
            // Image packets always go out as ImageIO, using the layer write timing settings.
            return DataIOProcessor.WriteDataIOPacket(usb, SlotID, PortID, PacketType.ImageIO, pkt, DataIOProcessor.Settings.WriteImageDelayBeforePollLayer, DataIOProcessor.Settings.WriteImageDelayBetweenPollsLayer, DataIOProcessor.Settings.WriteImagePollCountLayer);
        }

        #endregion

        public EdidData ReadEdidData()
        {
            DataIOMessage msg = new DataIOMessage(DataIOAction.ReadEdid, this, String.Empty, 300);

            return DataIOProcessor.ReadEdidNoThreading(msg);
        }

        public void WriteEdidData(EdidData edid)
        {
            DataIOMessage msg = new DataIOMessage(DataIOAction.WriteEdid, this, String.Empty, 300);

            DataIOProcessor.WriteEdidNoThreading(msg, edid);
        }

        /// <summary>
        /// Each call first resets the downstream device counts to 0. Disabled turns HDCP off.
        /// Enabled turns on repeater mode. Engineering test mode turns repeater mode off and sets
        /// both counts to 0xFFFF. Any other enabled mode turns HDCP on and leaves the repeater flag
        /// as it was.
        /// </summary>
        public override void SetHdcpMode(HDCPMode mode)
        {
            // for now, this input will only act as a simple repeater down stream device without a
            // device downstream
            cfg.HdcpDownStreamDevicesAuthenticated = 0;
            cfg.HdcpDownStreamDevicesConnected = 0;

            if (mode == HDCPMode.Disabled)
            {
                cfg.HdcpEnable = false;
            }
            else
            {
                cfg.HdcpEnable = true;

                if (mode == HDCPMode.Enabled)
                {
                    cfg.HdcpRepeaterMode = true;
                }
                else if (mode == HDCPMode.EngineeringTestMode)
                {
                    cfg.HdcpRepeaterMode = false; // force this to enable the hotplug output hack to be in their long mode
                    cfg.HdcpDownStreamDevicesAuthenticated = 0xFFFF;
                    cfg.HdcpDownStreamDevicesConnected = 0xFFFF;
                }
            }

            // write the packet out
            if (!usb.WritePacket(cfg, SlotID, PortID, PacketType.Config, 0, 0, 0))
            {
                // A failed write is only traced, and cfg keeps the new HDCP values for the next
                // config write.
                TraceQueue.Trace("Failed to write HDCP config packet", TracingLevel.Warning, this);
            }
        }

        /// <summary>
        /// Gets the input status
        /// </summary>
        public FRCStatusPacket Status
        {
            // The same object is overwritten by every status read, so readers see the latest
            // packet.
            get { return frcStatus; }
        }

        /// <summary>
        /// Gets the source mon destination size
        /// </summary>
        public System.Drawing.Size SourceMonDestinationSize
        {
            get
            {
                return cfg.SourceMonDestinationSize;
            }
        }

        /// <summary>
        /// Sets the input source mon destination size
        /// </summary>
        /// <param name="size"></param>
        public void SetSourceMonDestionationSize(System.Drawing.Size size)
        {
            // The new size stays in cfg even if this write fails, and goes out with the next
            // config write.
            cfg.SourceMonDestinationSize = size;

            if (!usb.WritePacket(cfg, SlotID, PortID, PacketType.Config, 0, 0, 0))
            {
                TraceQueue.Trace("Failed to write packet updating source monitor destination size.", TracingLevel.Warning, this);
            }
        }

        #region HDCP

        /// <summary>
        /// Builds a byte block made of a receiver count byte, a depth byte and then 5 bytes per
        /// receiver key, and writes it in chunks of up to 492 bytes. The count byte holds the count
        /// in its low 7 bits and sets bit 7 when the count was exceeded. The depth byte holds the
        /// depth in its low 3 bits and sets bit 3 when the depth was exceeded. Three keys give 2 +
        /// 15 = 17 bytes.
        /// </summary>
        public override void SetHdcpConnectedDeviceList(HdcpConnectedDeviceInfo connectedDevices)
        {
            byte depth = (byte)(connectedDevices.RepeaterDepth & 0x07);

            if (connectedDevices.RepeaterDepthExceeded)
            {
                depth |= 0x08;
            }

            byte devCount = (byte)(connectedDevices.ReceiverCount & 0x7F);

            if (connectedDevices.ReceiverCountExceeded)
            {
                devCount |= 0x80;
            }

            // Each key contributes exactly 5 bytes, so every ReceiverKeys entry must hold at least
            // 5 bytes or Array.Copy throws.
            int keyLen = 5;
            int numOfKeys = connectedDevices.ReceiverKeys.Count;

            byte[] data = new byte[numOfKeys * keyLen + 2];

            data[0] = devCount;
            data[1] = depth;

            for (int i = 0; i < numOfKeys; i++)
            {
                Array.Copy(connectedDevices.ReceiverKeys[i], 0, data, keyLen * i + 2, keyLen);
            }

            // now write the data to the input
            int chunkSize = 492;
            // Ceiling division: 100 keys give 502 bytes, which is 2 chunks of 492 and 10 bytes.
            int chunkCount = data.Length / chunkSize;

            if (data.Length % chunkSize != 0)
            {
                chunkCount++;
            }

            for (int chunk = 0; chunk < chunkCount; chunk++)
            {
                bool isLast = (chunk == (chunkCount - 1));

                // Only a partial last chunk is shorter; 492 bytes exactly give one full chunk.
                int bytesInBlock = (isLast && data.Length % chunkSize != 0) ? data.Length % chunkSize : chunkSize;

                // now new up and write the packet
                DataIOPacket keyLocationPkt = new DataIOPacket();
                keyLocationPkt.Location = 800;
                // The chunk index is sent as the column address, so chunks are placed in order.
                keyLocationPkt.StartColAddr = (ushort)chunk;
                // Words are 2 bytes, so an odd byte count rounds up; 17 bytes give 9 words.
                keyLocationPkt.NumOfWords = (ushort)Math.Ceiling(bytesInBlock / 2f);
                keyLocationPkt.WriteFlag = DataIOWriteFlag.WriteData;
                keyLocationPkt.SetDataBytes(data, chunkSize * chunk, bytesInBlock);

                int retry = DataIOProcessor.WriteDataIOPacket(usb, SlotID, PortID, PacketType.ImageIO, keyLocationPkt,
                    DataIOProcessor.Settings.HdcpInputWriteDelayBeforePoll,
                    DataIOProcessor.Settings.HdcpInputWriteDelayBetweenPolls,
                    DataIOProcessor.Settings.HdcpInputWritePollCount);

                // A negative result aborts the rest of the chunks and the config update below.
                if (retry < 0)
                {
                    TraceQueue.Trace("Failed to set HDCP key list at input " + InputID, TracingLevel.Warning, this);
                    return;
                }
            }

            cfg.HdcpDownStreamDevicesAuthenticated = connectedDevices.OutputAuthentications;
            cfg.HdcpDownStreamDevicesConnected = connectedDevices.OutputAuthentications;

            // write the packet out
            if (!usb.WritePacket(cfg, SlotID, PortID, PacketType.Config, 0, 0, 0))
            {
                TraceQueue.Trace("Failed to write HDCP config packet", TracingLevel.Warning, this);
            }
        }

        /// <summary>
        /// Performs two writes from one key buffer. The first 8 bytes (4 words) go to the KSV row,
        /// then Length - 28 bytes starting at offset 8 go to the key row. Both writes are attempted
        /// even if the first fails, and false is returned if either fails. For a 308-byte key,
        /// bytes 8 to 287 are written as 140 words.
        /// </summary>
        public override bool ProgramHDCPKey(byte[] preEncryptedKey)
        {
            bool success = true;

            //could have two frcs in a slot, each uses 4 ports. our ports of course on what side will be either 0-3 or 4-7.  so using %4 should give us both indexes.

            ushort ksvLocation;
            ushort keyLocation;
            // The rows depend on which half of its FRC the port sits in; see
            // getHdcpKeyProgramLocations.
            getHdcpKeyProgramLocations(out ksvLocation, out keyLocation);

            // perform 2 programming blocks, write the KSV's to the correct place
            DataIOPacket writeKsvPkt = new DataIOPacket();
            writeKsvPkt.Location = 900;
            writeKsvPkt.FrameID = (byte)SlotID;
            writeKsvPkt.NumOfWords = 4;
            writeKsvPkt.RowAddr = ksvLocation;
            writeKsvPkt.StartColAddr = 0;
            writeKsvPkt.WriteFlag = DataIOWriteFlag.WriteData;

            writeKsvPkt.SetDataBytes(preEncryptedKey, 0, 8);

            int retry = DataIOProcessor.WriteDataIOPacket(usb, SlotID, PortID, PacketType.ImageIO, writeKsvPkt,
                DataIOProcessor.Settings.HdcpFactoryKeyWriteDelayBeforePoll,
                DataIOProcessor.Settings.HdcpFactoryKeyWriteDelayBetweenPolls,
                DataIOProcessor.Settings.HdcpFactoryKeyWritePollCount);

            // Success is judged against the factory key poll count used for the write itself.
            if (retry < 0 || retry >= DataIOProcessor.Settings.HdcpFactoryKeyWritePollCount)
            {
                success = false;
                string msg = string.Format("Failed to write KSV data to slot {0} port {1}", SlotID, PortID);
                TraceQueue.Trace(msg, TracingLevel.Warning, this);
            }

            // An odd key length adds one word so the last byte is covered; 309 bytes give 281
            // bytes and 140 + 1 = 141 words.
            int writeSize = (preEncryptedKey.Length - 28) / 2;

            if (preEncryptedKey.Length % 2 == 1)
            {
                // odd number of bytes remaining .. we need to make it even for the following operation
                writeSize++;
            }

            // write the actual hdcp key
             DataIOPacket writeKeysPkt = new DataIOPacket();
            writeKeysPkt.Location = 900;
            writeKeysPkt.FrameID = (byte)SlotID;
            writeKeysPkt.NumOfWords = (ushort)writeSize;
            writeKeysPkt.RowAddr = keyLocation;
            writeKeysPkt.StartColAddr = 0;
            writeKeysPkt.WriteFlag = DataIOWriteFlag.WriteData;

            writeKeysPkt.SetDataBytes(preEncryptedKey, 8, preEncryptedKey.Length -28);

            retry = DataIOProcessor.WriteDataIOPacket(usb, SlotID, PortID, PacketType.ImageIO, writeKeysPkt,
                DataIOProcessor.Settings.HdcpFactoryKeyWriteDelayBeforePoll,
                DataIOProcessor.Settings.HdcpFactoryKeyWriteDelayBetweenPolls,
                DataIOProcessor.Settings.HdcpFactoryKeyWritePollCount);

            if (retry < 0 || retry >= DataIOProcessor.Settings.HdcpFactoryKeyWritePollCount)
            {
                success = false;
                string msg = string.Format("Failed to write KEY data to slot {0} port {1}", SlotID, PortID);
                TraceQueue.Trace(msg, TracingLevel.Warning, this);
            }



            return success;
        }

        private void getHdcpKeyProgramLocations(out ushort baseKsvLocation, out ushort keyDataLocation)
        {
                // Ports 0 and 1 of each group of four use rows 0x80 and 0x90, and ports 2 and 3
                // use 0x1D0 and 0x140; port 6 gives index 2. A negative PortID gives a negative
                // remainder and throws.
                int index = PortID % 4;  

                switch (index)
                {
                    case 0:
                    case 1:
                        baseKsvLocation = 0x80;
                        keyDataLocation = 0x90;
                        break;
                    case 2:
                    case 3:
                        baseKsvLocation = 0x01D0;
                        keyDataLocation = 0x0140;
                        break;
                    default:
                        throw new InvalidOperationException("Invalid FRC Port Index.  Should not get here");
                }
        }


        #endregion
    }
}
