/*
 * Manages one Cricket frame over its USB link. Startup opens USB, loads the VIC packets and starts
 * the front panel, then identifies modules and builds slots, XP config packets, input and output
 * counts and the model before starting the source monitor. SetCrosspoint turns an externally
 * numbered output into an XP card and connector, then rewrites that card's cached config packet
 * and updates the matching layer. The still-capture members read and write the cached VicRtd
 * packet to freeze or release layers. Startup must run before the other members, and Shutdown
 * nulls the USB link, packet caches and collections that they use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Management;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using FenvoRix;
using Vista.Diagnostics;
using Vista.HAL;
using Vista.HAL.Cricket;
using Vista.SystemManager.Cricket.LE.Packets;
using Vista.SystemManager.Cricket.LE.SourceMonitor;
using XPStatusPacket = Vista.SystemManager.Cricket.SharedPackets.XPStatusPacket;
using Vista.SystemManager.FrontPanel;

namespace Vista.SystemManager.Cricket.LE
{
    public class CricketFrame : IDataIOStillCaptureChannel, IFrontPanelHardwareProvider
    {
        public const int FrontPanelModules = 3;

        /// <summary>
        /// Sentinel input index; SetCrosspoint routes it to crosspoint input 32 with no input
        /// object attached.
        /// </summary>
        public readonly int StillServerInput = int.MaxValue;

        private HALCricket hal;
        private SystemMgr sys;
        private CricketUSB usb;
        private CricketFrontPanel frontPanel;
        private SourceMonitorManager sourceMon;
        /// <summary>
        /// Never replaced; the FrameConfig setter copies into this instance.
        /// </summary>
        private FrameConfig frameConfig = new FrameConfig();

        /// <summary>
        /// Keyed by slot ID. Each write sends the whole cached packet, so earlier crosspoint and
        /// input settings on that card are kept.
        /// </summary>
        private SortedList<int, XPConfigPacket> xpConfigPackets;

        /// <summary>
        /// Offsets of this frame within system-wide layer, input and output numbering, fixed at
        /// construction.
        /// </summary>
        public readonly int FirstLayerID;

        public readonly int FirstInputID;
        public readonly int FirstOutputID;

        /// <summary>
        /// Gets a reference to the client API connector to the front panel of a
        /// Spyder DVI device.
        /// </summary>
        public CricketFrontPanel FrontPanel
        {
            get { return frontPanel; }
        }

        /// <summary>
        /// Gets a reference to the Cricket firmware (C2) USB interface.
        /// </summary>
        public CricketUSB USB
        {
            get { return usb; }
        }

        /// <summary>
        /// Gets the number of input modules on this frame.
        /// </summary>
        public int InputCount { get; protected set; }

        /// <summary>
        /// Gets the number of output modules on this frame.
        /// </summary>
        public int OutputCount { get; protected set; }

        public bool Running { get; protected set; }

        public VICRTDPacket VicRtd { get; private set; }
        public VICConfigPacket VicConfig { get; private set; }

        /// <summary>
        /// Gets or sets the ID of this frame.
        /// </summary>
        public int FrameID { get; set; }

        /// <summary>
        /// Gets or sets the port ID of this frame.
        /// </summary>
        public int PortID { get; set; }

        /// <summary>
        /// Gets the list of known idents for modules in this frame.
        /// </summary>
        public List<CricketIdentPacket> ModuleIdents { get; private set; }

        /// <summary>
        /// Gets the list of known slots in this frame.
        /// </summary>
        public SortedList<int, CricketSlot> Slots { get; private set; }

        /// <summary>
        /// Gets the model of Spyder DVI for the current frame configuration.
        /// </summary>
        public SpyderModels Model { get; private set; }

        /// <summary>
        /// Gets or sets the frame config.
        /// </summary>
        /// <value>The frame config.</value>
        public FrameConfig FrameConfig
        {
            get { return frameConfig; }
            set
            {
                // A null value is ignored. After the copy, Model and FrameID are set back to this
                // frame's own values so the incoming config cannot change them.
                if (value == null) return;

                frameConfig.CopyFrom(value);
                frameConfig.Model = Model;
                frameConfig.FrameID = FrameID;
            }
        }


        /// <summary>
        /// Constructs a new CricketFrame.
        /// </summary>
        /// <param name="frameID">The Frame ID.</param>
        /// <param name="firstLayerIDOnFrame">The first layer ID on this frame.</param>
        /// <param name="firstInputIDOnFrame">The first input ID on this frame.</param>
        /// <param name="firstOutputIDOnFrame">The first output ID on this frame.</param>
        public CricketFrame(int frameID, int firstLayerIDOnFrame, int firstInputIDOnFrame, int firstOutputIDOnFrame)
        {
            FrameID = frameID;
            FirstLayerID = firstLayerIDOnFrame;
            FirstInputID = firstInputIDOnFrame;
            FirstOutputID = firstOutputIDOnFrame;
        }

        /// <summary>
        /// Startups this frame.  Attempts to communicate with the Cricket via USB and identify attached modules.
        /// </summary>
        /// <param name="hal">The HAL programming interface.</param>
        /// <param name="sys">The Spyder DVI system manager.</param>
        /// <returns>True if success, false if failure.</returns>
        public bool Startup(HALCricket hal, SystemMgr sys)
        {
            // Releases anything left from an earlier Startup, so Startup can be called again.
            Shutdown();

            Running = true;
            this.sys = sys;
            this.hal = hal;

            usb = new CricketUSB(FrameID);
            if (!usb.Startup())
            {
                // Shutdown also clears Running, which was set just above.
                Shutdown();
                return false;
            }

            // Queued incoming packets are discarded before the first packet read.
            usb.ClearInPackets();
            VicRtd = VICRTDHelper.GetRTDPacket(usb);
            // Slot 0, port 8 is the address used for every VIC packet read and write in this
            // class.
            VicConfig = new VICConfigPacket
            {
                FrameID = 0,
                PortID = 8
            };

            ModuleIdents = new List<CricketIdentPacket>();
            xpConfigPackets = new SortedList<int, XPConfigPacket>();
            Slots = new SortedList<int, CricketSlot>();
            Model = SpyderModels.Custom;

            // initialize the FPGA packets
            ReadAllPackets();

            frontPanel = new CricketFrontPanel(usb);
            frontPanel.FrontPanelButtonPressed += frontPanel_FrontPanelButtonPressed;
            frontPanel.Startup(sys.ConfigFile.UseFrontPanel);
            // Shows the HAL's last message on the newly started panel.
            frontPanel.UpdateFrontPanel(hal.LastFrontPanelMsg);

            InputCount = 0;
            OutputCount = 0;

            List<CricketIdentPacket> idents = usb.QueryModules();

            // If a module runs from backup flash, the system is reset with main boot enabled.
            // After a wait, the modules are queried again. A module still on backup flash only
            // produces a warning.
            if (sys != null
                && sys.ConfigFile.UpdateBinariesIfPresent
                && anyModulesAreRunningInBackupFlash(idents))
            {
                TraceQueue.Trace("Frame " + FrameID + " appears to have one or more modules running from the backup flash.  Attempting restart now.", TracingLevel.Warning, this);

                // Holding the USB lock keeps other lock users out during the reset and the wait
                // that follows.
                lock (usb.Lock)
                {
                    usb.DisableMainBoot = false;
                    usb.ResetSystem();
                    System.Threading.Thread.Sleep(DataIOProcessor.Settings.UpdaterDelayForJumpToMainProms);
                }

                // reget the modules
                idents = usb.QueryModules();
                if (anyModulesAreRunningInBackupFlash(idents))
                {
                    TraceQueue.Trace("One or more modules on frame " + FrameID + " are still running in backup flash.  A firmware update may be required.", TracingLevel.Warning, this);
                }
                else
                {
                    TraceQueue.Trace("All modules are now running from main flash on frame " + FrameID, TracingLevel.Success, this);
                }
            }

            // Each ident is stored in the frame list and in its slot, with the slot created the
            // first time its ID is seen. FRC modules count as inputs, output modules count as
            // outputs, and each XP slot gets one config packet addressed to port 14.
            foreach (CricketIdentPacket ident in idents)
            {
                usb.PrintIdent(ident.SlotID, ident.PortID, ident);

                ModuleIdents.Add(ident);

                if (!Slots.ContainsKey(ident.SlotID))
                {
                    Slots.Add(ident.SlotID, new CricketSlot(FrameID, ident.SlotID, usb));
                }

                Slots[ident.SlotID].ModuleIdents.Add(ident);

                if (ident.ModType == ModuleType.CricketFRC)
                {
                    InputCount++;
                }
                else if (ident.ModType == ModuleType.CricketOutput)
                {
                    OutputCount++;
                }
                else if (ident.ModType == ModuleType.CricketXP
                         && !xpConfigPackets.ContainsKey(ident.SlotID))
                {
                    xpConfigPackets.Add(ident.SlotID, new XPConfigPacket {FrameID = ident.SlotID, PortID = 14});
                }
            } // foreach

            // Looked up from the input and output counts just gathered.
            ModelInfo model = SpyderModel.GetModel(InputCount, OutputCount, 0);
            this.Model = model.Model;
            this.frameConfig.Model = model.Model;

            sourceMon = new SourceMonitorManager();
            sourceMon.GenerateOverlays = sys.ConfigFile.GenerateSourceMonOverlays;
            // Started last because it is handed this frame, which is fully populated by this
            // point.
            sourceMon.Startup(hal, this);

            return true;
        }

        /// <summary>
        /// Shuts down this frame.
        /// </summary>
        public void Shutdown()
        {
            // Each part is null-checked and then nulled, so a second call, or a call before
            // Startup, only clears fields.
            Running = false;

            if (sourceMon != null)
            {
                sourceMon.Shutdown();
                sourceMon = null;
            }

            if (frontPanel != null)
            {
                // The handler is detached before the panel shuts down, so no button event reaches
                // a frame that is shutting down.
                frontPanel.FrontPanelButtonPressed -= frontPanel_FrontPanelButtonPressed;

                frontPanel.Shutdown();
                frontPanel = null;
            }

            if (usb != null)
            {
                usb.Shutdown();
                usb = null;
            }

            xpConfigPackets = null;
            ModuleIdents = null;
            Slots = null;
            sys = null;
            hal = null;
        }

        protected bool anyModulesAreRunningInBackupFlash(List<CricketIdentPacket> idents)
        {
            // A null list reports no backup-flash modules.
            if (idents == null) return false;

            CPStatusPacket cpPacket;
            XPStatusPacket xpPacket;

            // Only CP and XP modules are checked. A status packet that cannot be read is skipped
            // rather than counted, and the first module not on main flash returns true.
            foreach (CricketIdentPacket pkt in idents)
            {
                if (pkt.ModType == ModuleType.CricketCP)
                {
                    cpPacket = new CPStatusPacket();
                    if (!usb.GetPacket(cpPacket, pkt.SlotID, (int)pkt.PortID, PacketType.Status, 0, 0, 0))
                    {
                        TraceQueue.Trace("Failed to get CP Status packet.", TracingLevel.Warning, this);
                        continue;
                    }

                    if (cpPacket.RunningFromMainFlash) continue;

                    return true;
                }
                else if (pkt.ModType == ModuleType.CricketXP)
                {
                    xpPacket = new XPStatusPacket();
                    if (!usb.GetPacket(xpPacket, pkt.SlotID, (int)pkt.PortID, PacketType.Status, 0, 0, 0))
                    {
                        TraceQueue.Trace("Failed to get XP Status packet.", TracingLevel.Warning, this);
                        continue;
                    }

                    if (!xpPacket.RunningFromMainFlash) return true;
                }
            } // foreach


            return false;
        }

        /// <summary>
        /// Sets the crosspoint of the specified output to the specified input.
        /// Warning: if you are working with DataIO, then use the other version that takes a keyIndex
        /// or else the DataIO image is going to get wiped!!
        /// </summary>
        /// <param name="inputIndex">The index of the input.</param>
        /// <param name="outputIndex">The index of the output.</param>
        public void SetCrosspoint(int outputIndex, int inputIndex)
        {
            int dummy;
            SetCrosspoint(outputIndex, inputIndex, out dummy);
        }

        /// <summary>
        /// Sets the crosspoint of the specified output to the specified input and reports the input index previously
        /// mapped to the specified output.
        /// </summary>
        /// <param name="inputIndex">The index of the input.</param>
        /// <param name="outputIndex">The index of the output.</param>
        /// <param name="previousInputIndex">The index of the last input mapped to the specified output.</param>
        public void SetCrosspoint(int outputIndex, int inputIndex, out int previousInputIndex)
        {
            previousInputIndex = -1;

            // Valid outputs are 0 to 4 * InputCount - 1. With no inputs every index is rejected,
            // which also keeps the modulo below from dividing by zero.
            if (outputIndex < 0 || outputIndex >= InputCount * 4) return;

            int totalLocalInputCount = InputCount;
            bool linearKeySet = false;

            // The upper half of the range addresses linear-key (cut) routing for the same outputs.
            // With InputCount 4, output 13 becomes output 5 with linearKeySet true.
            if (outputIndex >= InputCount * 2)
            {
                linearKeySet = true;
                outputIndex -= InputCount * 2;
            }

            int localLocalInputCount = InputCount;
            int outputsPerXP = 8;

            // After the key offset, indexes at or above InputCount address the back or preview
            // side. With InputCount 4, index 5 is a back output.
            bool backOutput = outputIndex >= localLocalInputCount;

            int inputOffset = 0;
            // Sums the InputCount of every frame listed before this one in hal.Frames, giving this
            // frame's first position in hal.Inputs and the layer list.
            foreach(CricketFrame frame in hal.Frames)
            {
                if (frame.FrameID == FrameID) break;

                inputOffset += frame.InputCount;
            }

            InputCricket input = null;
            // The sentinel maps to crosspoint input 32; any out-of-range index maps to 33; both
            // leave the layer with no input.
            if (inputIndex == StillServerInput)
            {
                input = null;
                inputIndex = 32;
            }
            else if (inputIndex < InputCount && inputIndex >= 0)
            {
                // A local index becomes system-wide; when that position is not in hal.Inputs, the
                // layer gets no input while the crosspoint still uses the local index.
                var x = inputOffset + inputIndex;
                if (x < hal.Inputs.Count)
                {
                    input = hal.Inputs[x];
                }
            }
            else
            {
                input = null;
                inputIndex = 33;
            }

            // map externally visible output to the correct programming layer on our current frame
            int layerIndex = inputOffset + (outputIndex % InputCount) + 2;
            var layer = hal.Layers[layerIndex] as LayerCricket;

            if (layer == null) return;

            if (backOutput)
            {
                // Back outputs drive the program layer's preview layer.
                layer = layer.PreviewLayer as LayerCricket;
                if (layer == null) return;
            }
            else if (layer.PixelSpace != null && layer.PixelSpace.Scale != 1.0)
            {
                // A scaled front layer is routed through the back connectors, but the program
                // layer is still the one updated.
                backOutput = true;
                outputIndex += totalLocalInputCount;
            }

            int xpCard;
            int connector;

            // Card numbers start at 8 and each card has 8 connectors per side, with back
            // connectors numbered 8 to 15. With InputCount 4 and back index 6: tmp is 2, so card
            // 8, connector 10.
            if (backOutput)
            {
                int tmp = outputIndex - totalLocalInputCount;
                xpCard = 8 + (tmp / outputsPerXP);
                connector = outputsPerXP + (tmp % outputsPerXP);
            }
            else
            {
                xpCard = 8 + (outputIndex / outputsPerXP);
                connector = outputIndex % outputsPerXP;
            }

            // route the output
            if (xpConfigPackets.ContainsKey(xpCard))
            {
                XPConfigPacket cfg = xpConfigPackets[xpCard];
                if (linearKeySet)
                {
                    previousInputIndex = cfg.GetVideoCutOutput(connector);
                    cfg.SetVideoCutOutput(connector, inputIndex);
                }
                else
                {
                    previousInputIndex = cfg.GetVideoFillOutput(connector);
                    cfg.SetVideoFillOutput(connector, inputIndex);
                }

                // The cached packet keeps the new value even if the write fails; the failure is
                // only traced.
                if (!usb.WritePacket(cfg, xpCard, 14, PacketType.Config, 0, 0, 0))
                {
                    TraceQueue.Trace("Failed to write XP crosspoint.", TracingLevel.Warning, this);
                }
            }

            // update the layer to know what input and size it is working with
            if (linearKeySet)
            {
                layer.SetLinearKeyInput(input);
            }
            else
            {
                layer.SetInput(input);
            }
        }

        public void ProcessInputConfigLoaded(InputCricket input)
        {
            if (input == null) return;

            if (xpConfigPackets.ContainsKey(input.SlotID))
            {
                XPConfigPacket cfg = xpConfigPackets[input.SlotID];
                if (cfg != null)
                {
                    // Each XP card carries 8 input streams; InputID 11 gives stream 3.
                    int stream = input.InputID % 8;
                    cfg.SetFromInput(stream, input.InputConfig);

                    if (!usb.WritePacket(cfg, input.SlotID, 14, PacketType.Config, 0, 0, 0))
                        TraceQueue.Trace("Failed to write XP config for input change.", TracingLevel.Warning, this);
                }
            }

            // Source-monitor outputs are refreshed only when the monitor reports that the input
            // changed.
            bool updated = sourceMon.UpdateSourceMonitorInput(input);
            if (updated)
            {
                sourceMon.UpdateSourceMonOutputsAsync();
            }
        }

        public void UpdateSourceMonitorInput(InputCricket input, Rectangle sourceMonDestRect)
        {
            // Inputs that belong to other frames are ignored.
            if (input == null || input.FrameID != FrameID) return;

            if (xpConfigPackets.ContainsKey(input.SlotID))
            {
                int stream = input.InputID % 8;
                XPConfigPacket cfg = xpConfigPackets[input.SlotID];
                cfg.SetSourceMonDestPosition(stream, sourceMonDestRect);

                if (!usb.WritePacket(cfg, input.SlotID, 14, PacketType.Config, 0, 0, 0))
                    TraceQueue.Trace("Failed to write XP config packet for source monitor positioning.", TracingLevel.Warning, this);
            }

            // The input records the new size even when no XP packet exists for its slot.
            input.SetSourceMonDestionationSize(sourceMonDestRect.Size);
        }

        public void UpdateTransparency(ushort win1, ushort win2, bool delayWrite)
        {
            if (VicRtd == null || usb == null) return;

            // Each value keeps only its low 8 bits when cast to byte, so 255 stays 255 and 256
            // becomes 0.
            VicRtd.Layer0Transparency = (byte)win1;
            VicRtd.Layer1Transparency = (byte)win2;
            usb.WritePacket(VicRtd, 0, 8, PacketType.RealTime, 0, 0, 0);
        }

        public virtual Size GetVISize()
        {
            if (VicConfig == null) return Size.Empty;

            // Width comes from ActualVI_HActive and height from VI_VActive.
            return new Size(VicConfig.ActualVI_HActive, VicConfig.VI_VActive);
        }

        // dummy implementations
        public int ReadDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            return -1;
        }

        public bool GetReadImageSize(out int width, out int height)
        {
            width = 0;
            height = 0;
            return false;
        }

        public void SetWriteImageSize(int width, int height)
        {
            VICRTDHelper.SetImageCaptureSize(usb, 2048, 1200);
        }

        public bool GetMaxImageSize(int page, out int width, out int height, out bool maintainAR)
        {
            // Pages 0 and 1 report the program AOR height and the VIC input width; every other
            // page reports a fixed 2048 by 1200.
            if (page == 0 || page == 1)
            {
                if (frameConfig == null)
                {
                    height = 0;
                    width = 0;
                    maintainAR = false;

                    return false;
                }

                Rectangle aor = frameConfig.ProgramAOR;

                height = aor.Height;
                width = VicConfig.ActualVI_HActive;
                maintainAR = false;
                return true;
            }


            maintainAR = false;
            width = 2048;
            height = 1200;

            return true;
        }

        public int WriteDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            return 0;
        }

        public bool SetFrameBuffer(int page, bool frozen, bool useAlpha)
        {
            // Builds a capture description for the whole page, with the stripe start at pixel 0.
            StillImageCaptureInfo info = new StillImageCaptureInfo
                                             {
                                                 CaptureAlpha = useAlpha,
                                                 DataIOPage = page,
                                                 StripePage = 0,
                                                 StripeStartPixelIndex = 0,
                                                 StripePageCount = 0,
                                                 Mode = StillImageCaptureMethod.StripingNoAlpha
                                             };

            setFreezeForImageCapture(info, !frozen);
            VICRTDHelper.SetCaptureMethod(usb, VICLoadMode.USB);
            return true;
        }

        public bool SupportsAlpha() { return false; }

        public bool Supports10Bit() { return false; }


        public void ImageComplete(string msg)
        {
            VICRTDHelper.SetupOpMonInputCapture(usb, true, true);
        }

        public void PromComplete(string msg)
        {
        }

        public int ReadJTagErrors() { return -1; }
        public void ClearJTagErrors()
        {
        }

        public void MonitorDisable(bool disable)
        {
        }

        /// <summary>
        /// Reads all VIC RTD and config packets.
        /// </summary>
        public void ReadAllPackets()
        {
            // Both reads fill the cached packets in place; a failure is traced and the previous
            // contents stay.
            if (!usb.GetPacket(VicConfig, 0, 8, PacketType.Config, 0, 0, 0))
            {
                TraceQueue.Trace("Failed to read VIC Config packet.", TracingLevel.Warning, this);
            }

            if (!usb.GetPacket(VicRtd, 0, 8, PacketType.RealTime, 0, 0, 0))
            {
                TraceQueue.Trace("Failed to read VIC RTD packet.", TracingLevel.Warning, this);
            }
        }

        public void AppInit()
        {
            // Layer 0 fully opaque and layer 1 fully transparent.
            UpdateTransparency(255, 0, false);
        }

        public int WriteImagePacket(DataIOPacket pkt)
        {
            // Returns 0 without writing when there is no HAL or a firmware operation is running.
            if (hal == null || hal.FirmwareOperationInProgress)
            {
                // don't process the image packet contents during firmware operations
                return 0;
            }

            return VICRTDHelper.WriteVICImagePacket(usb, pkt);
        }

        public bool ReadLastPixelCaptured(ref Color color)
        {
            return VICRTDHelper.GetLastPixelInFrameBuffer(usb, ref color);
        }

        public bool CaptureSourceIsPresent(out int maxWidth, out int maxHeight)
        {
            VICStatusPacket st = new VICStatusPacket();
            if (usb.GetPacket(st, 0, 8, PacketType.Status, 0, 0, 0))
            {
                maxWidth = st.DVI_InHActiveMeas;
                maxHeight = st.DVI_InVActiveMeas;
                // Present only when both measured dimensions are non-zero; the measured values are
                // still returned either way.
                return (maxWidth != 0 && maxHeight != 0);
            }

            TraceQueue.Trace("Failed to get VIC status.", TracingLevel.Warning, this);
            maxWidth = 0;
            maxHeight = 0;
            return false;
        }

        public bool SetImageCaptureSize(int width, int height)
        {
            return true;
        }

        public bool SetFrameBufferForFrameCapture(StillImageCaptureInfo info)
        {
            if (setFreezeForImageCapture(info, false))
            {
                VICRTDHelper.SetCaptureMethod(usb, VICLoadMode.OpMonInput);
                return true;
            }

            return false;
        }

        public void CaptureVideoFrame(StillImageCaptureInfo info)
        {
            setFreezeForImageCapture(info, true);
        }

        public void CaptureComplete()
        {
        }

        public StillImageCaptureMethod GetImageServerCaptureMethod(int page)
        {
            // Pages 0 and 1 are the two pages setFreezeForImageCapture drives through the program
            // layers, so they use striping.
            if (page == 0 || page == 1)
                return StillImageCaptureMethod.StripingNoAlpha;

            return StillImageCaptureMethod.NormalNoAlpha;
        }

        private bool setFreezeForImageCapture(StillImageCaptureInfo info, bool freeze)
        {
            // Refreshing first means the final write carries current device values in every field
            // not changed here; a failed refresh is traced and the cached values are used.
            if (!usb.GetPacket(VicRtd, 0, 8, PacketType.RealTime, 0, 0, 0))
            {
                TraceQueue.Trace("Failed to refresh VIC RTD Packet.", TracingLevel.Warning, this);
            }

            VicRtd.FreezeAll();
            if (info.DataIOPage == 0)
            {
                if (freeze)
                {
                    // The load position is the stripe start divided by 12, so a stripe starting at
                    // pixel 240 gives position 20.
                    VicRtd.Layer0ProgramLoadPosition = info.StripeStartPixelIndex / 12;
                    VicRtd.Layer0ProgramFrozen       = true;
                }
                else
                {
                    VicRtd.Layer0ProgramLoadPosition = info.StripeStartPixelIndex / 12;
                    // To release a freeze, the new load position is written while the layer is
                    // still frozen. The code waits 30 ms and only then clears the frozen flag.
                    usb.WritePacket(VicRtd, 0, 8, PacketType.RealTime, 0, 0, 0);
                    System.Threading.Thread.Sleep(30);
                    VicRtd.Layer0ProgramFrozen       = false;
                }
            }
            else if (info.DataIOPage == 1)
            {
                if (freeze)
                {
                    VicRtd.Layer1ProgramLoadPosition = info.StripeStartPixelIndex / 12;
                    VicRtd.Layer1ProgramFrozen       = true;
                }
                else
                {
                    VicRtd.Layer1ProgramLoadPosition = info.StripeStartPixelIndex / 12;
                    usb.WritePacket(VicRtd, 0, 8, PacketType.RealTime, 0, 0, 0);
                    System.Threading.Thread.Sleep(30);
                    VicRtd.Layer1ProgramFrozen       = false;
                }
            }
            else if (info.DataIOPage == 2)
            {
                // Pages 2 and 3 toggle the preview freeze flags; other pages get only the
                // FreezeAll call above.
                VicRtd.Layer0PreviewFrozen = freeze;
            }
            else if (info.DataIOPage == 3)
            {
                VicRtd.Layer1PreviewFrozen = freeze;
            }

            // The result of this final write is the method's result.
            return usb.WritePacket(VicRtd, 0, 8, PacketType.RealTime, 0, 0, 0);
        }

        internal void ForceSourceMonOverlayUpdate()
        {
            // Does nothing before Startup or after Shutdown.
            if (sourceMon != null)
            {
                sourceMon.UpdateSourceMonOutputsAsync();
            }
        }

        private void frontPanel_FrontPanelButtonPressed(int portID, int buttonIndex, bool pressed)
        {
            // Forwards front panel button events to this frame's own FrontPanelButtonPressed
            // subscribers.
            OnFrontPanelButtonPressed(portID, buttonIndex, pressed);
        }

        /// <summary>
        /// Updates the front panel display with the specified command.
        /// </summary>
        /// <param name="command">The front panel command to interpret.</param>
        public void UpdateFrontPanel(FrontPanelDisplayCommand command)
        {
            if (frontPanel != null)
            {
                frontPanel.UpdateFrontPanel(command);
            }
        }

        public void UpdateFrontPanel(FrontPanelPresentation presentation)
        {
            if (frontPanel != null)
            {
                // The last HAL message is re-sent after the presentation so the display shows it
                // again.
                frontPanel.UpdateFrontPanel(presentation);

                if (hal != null)
                {
                    frontPanel.UpdateFrontPanel(hal.LastFrontPanelMsg);
                }
            }
        }

        public event ButtonPressHandler FrontPanelButtonPressed;

        protected void OnFrontPanelButtonPressed(int portID, int buttonIndex, bool pressed)
        {
            // With no subscribers the press is dropped.
            if (FrontPanelButtonPressed != null)
            {
                FrontPanelButtonPressed(portID, buttonIndex, pressed);
            }
        }

        
    }
}
