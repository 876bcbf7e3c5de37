/*
 * Drives Spyder hardware through one SpiderUSB link. Post tears down any previous state, opens the
 * link at the configured field rate, builds a SpiderFrame per answering control module, then two
 * background layers and a layer or output per module, and only then starts the interrupt monitor
 * and the vertical-interval thread. Each USB interrupt just signals that thread, which runs every
 * layer's handler and fires the progressive and interlaced frame events. Shutdown undoes this in
 * reverse. The class also picks firmware files by the version in their names and forwards every
 * IDataIOChannel call to the control module of the frame the link is on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Licensing;
using Vista.SystemManager;

namespace Vista.HAL.Spider
{
    /// <summary>
    /// The hardware layer of a Spyder system: one USB link to the control module of frame 0, the
    /// frames chained behind it (SpiderFrame), a layer per input module (LayerSpider) after the
    /// two background layers, and an output per output module (OutputSpider, OutputDX4Spider).
    /// The USB interrupt of each vertical interval drives the layers and the frame events.
    /// As a data I/O channel the HAL stands for the control module of the local frame.
    /// Module firmware lives in ConfigFile.BinPath, named ModType_Major_Minor_Release.bit where
    /// Major and Minor are the versions the module reports once it runs the file and Release is
    /// the kind of file, the hardware version and the PROM index (for example
    /// Input_12_40_F3P1.bit).
    /// </summary>
    public class HALSpider : HALBase, IDataIOChannel
    {
        /// <summary>
        /// May be null; Post then runs at NTSC and GetBinaryFileName finds no folder.
        /// </summary>
        protected SystemConfigFile config;
        /// <summary>
        /// Null until Post opens the link and again after Shutdown or a failed Post; FrameID,
        /// ResetFPGA and UpdateAvailable check for this.
        /// </summary>
        protected SpiderUSB usb;

        public HALSpider(SystemMgr sys, SystemConfigFile config)
            : base(sys, HardwareType.Spider0806)
        {
            this.config = config;
        }

        public SpiderUSB USB
        {
            get { return usb; }
        }

        public SystemConfigFile ConfigFile
        {
            get { return config; }
        }

        /// <summary>The frame the USB link is on.</summary>
        public int FrameID
        {
            // Without a link the frame is taken as 0.
            get { return usb == null ? 0 : usb.LocalFrameID; }
        }

        /// <summary>The control module answers on port 0.</summary>
        public int PortID
        {
            get { return 0; }
        }

        /// <summary>The VI heights the Spyder scalers support.</summary>
        public static int[] GetValidVISteps()
        {
            // A new array on every call, so callers may change it.
            return new int[] { 480, 600, 768, 1024, 1050, 1080, 1200 };
        }

        #region Phases

        public override int Post()
        {
            // Forwards with no argument.
            return Post(null);
        }

        /// <summary>
        /// Opens the USB link, finds the frames and their modules and makes the layers and
        /// outputs for them.
        /// </summary>
        public override int Post(object obj)
        {
            // Shutting down first makes Post repeatable: any previous handler, thread, frames and
            // link are released before a new link opens.
            Shutdown();
            WriteFrontPanelMessage(FrontPanelDisplayCommand.InitializingUSB);

            FieldRate rate = config == null ? FieldRate.NTSC : config.FieldRate;
            usb = new SpiderUSB();
            // On failure no frames, layers or outputs are built, -1 is returned, and the front
            // panel keeps the InitializingUSB message.
            if (!usb.Startup(0, rate))
            {
                TraceQueue.Trace("Unable to open the Spyder USB link", TracingLevel.Error, this);
                usb = null;
                return -1;
            }

            WriteFrontPanelMessage(FrontPanelDisplayCommand.InitializingChannels);
            // The modules are queried before the interrupt is hooked, so the vertical-interval
            // thread starts only once layers and outputs exist.
            querySystem(rate);

            usb.Interrupt += usb_Interrupt;
            usb.StartInterruptMonitor();
            StartupVerticalInterruptThread();

            WriteFrontPanelMessage(FrontPanelDisplayCommand.Status);
            return 0;
        }

        private void querySystem(FieldRate rate)
        {
            // All three lists are cleared so that layer and output indices, taken from the list
            // counts, start afresh.
            layers.Clear();
            outputs.Clear();
            frames.Clear();

            foreach (SpiderFrame frame in usb.QueryControlModules())
            {
                frame.Startup(sys);
                FrameConfig frameConfig;
                // A frame with no entry in sys.FrameConfigs keeps whatever FrameConfig it started
                // with.
                if (sys.FrameConfigs.TryGetValue(frame.FrameID, out frameConfig))
                {
                    frame.FrameConfig = frameConfig;
                }
                frames.Add(frame);
            }
            // With no frame the method returns before even the background layers are added, yet
            // Post still returns 0.
            if (frames.Count == 0)
            {
                TraceQueue.Trace("No Spyder frame answered", TracingLevel.Error, this);
                return;
            }

            // The two background layers take indices 0 and 1, so the first input layer gets index
            // 2.
            layers.Add(new LayerBase(sys, 0, 0) { IsBackground = true });
            layers.Add(new LayerBase(sys, 0, 1) { IsBackground = true });

            VideoFormatSortedList formats = sys.FactoryFormats;
            int viWidth = GetVIWidth();
            foreach (SpiderFrame frame in frames)
            {
                FrameConfig frameConfig;
                // TryGetValue leaves frameConfig null when the frame has no entry, and that null
                // is passed on to the frame's layers and outputs.
                sys.FrameConfigs.TryGetValue(frame.FrameID, out frameConfig);
                // Modules are visited frame by frame in port order, which fixes the layer and
                // output numbering; module types other than these three are passed over.
                foreach (SpyderIdentPacket ident in frame.ModuleIdents.OrderBy(i => i.PortID))
                {
                    switch (ident.ModType)
                    {
                        case ModuleType.Input:
                            LayerSpider layer = new LayerSpider(sys, layers.Count, frame.FrameID, ident.PortID, usb);
                            layer.FrameConfig = frameConfig;
                            layer.Startup(formats, rate, viHeight, viWidth);
                            layers.Add(layer);
                            break;
                        case ModuleType.Output:
                            // Both output kinds share one numbering taken from outputs.Count.
                            OutputSpider output = new OutputSpider(outputs.Count, frame.FrameID, ident.PortID, usb);
                            output.FrameConfig = frameConfig;
                            output.Startup(rate, viHeight, viWidth);
                            outputs.Add(output);
                            break;
                        case ModuleType.OutputDX4:
                            OutputDX4Spider dx4 = new OutputDX4Spider(outputs.Count, frame.FrameID, ident.PortID, usb);
                            dx4.FrameConfig = frameConfig;
                            dx4.Startup(rate, viHeight, viWidth);
                            outputs.Add(dx4);
                            break;
                    }
                }
            }
        }

        public override void AppInit()
        {
            foreach (SpiderFrame frame in frames)
            {
                // The frames initialise before the base class initialises the rest.
                frame.AppInit();
            }
            base.AppInit();
        }

        public override void Shutdown()
        {
            // Interrupts are cut off first, so the vertical-interval thread gets no new ticks
            // while layers and frames go down; the link closes only after everything built on it.
            if (usb != null)
            {
                usb.Interrupt -= usb_Interrupt;
                usb.ShutdownInterruptMonitor();
            }
            ShutdownVerticalInterruptThread();
            base.Shutdown();

            foreach (SpiderFrame frame in frames)
            {
                frame.Shutdown();
            }
            frames.Clear();

            if (usb != null)
            {
                usb.Shutdown();
                usb = null;
            }
        }

        private void usb_Interrupt(object sender, EventArgs e)
        {
            // Only signals the thread; the layer and frame work runs there, not in the USB
            // callback.
            verticalIntervalEvent.Set();
        }

        /// <summary>Runs the layers and the frame events once per USB interrupt.</summary>
        protected override void verticalIntervalInterruptEntry()
        {
            while (processingInterrupts)
            {
                verticalIntervalEvent.WaitOne();
                // Checked again after waking, so a wake-up once processingInterrupts is false ends
                // the loop without running another tick.
                if (!processingInterrupts)
                {
                    return;
                }
                // An exception here skips the remaining layers for this tick but, being caught
                // separately, does not stop the frame events below.
                try
                {
                    // The counter advances only while it is writable.
                    if (!interruptCounter.ReadOnly)
                    {
                        interruptCounter.Increment();
                    }
                    foreach (LayerBase layer in layers)
                    {
                        layer.VerticalIntervalHandler();
                    }
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception in Layer Pulse Loop: " + ex.Message, TracingLevel.Error, this);
                }
                try
                {
                    // Progressive subscribers fire on every tick, interlaced ones on every other
                    // tick, as odd toggles after each pass.
                    fireProgressive();
                    if (odd)
                    {
                        fireInterlaced();
                    }
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception in frame subscriber: " + ex.Message, TracingLevel.Error, this);
                }
                odd = !odd;
                // Counts every tick, including ones whose handlers threw.
                interruptsSinceBoot++;
            }
        }

        #endregion

        #region Frames and modules

        /// <summary>
        /// Linear search; null for a frame that did not answer.
        /// </summary>
        public SpiderFrame GetFrame(int frameID)
        {
            foreach (SpiderFrame frame in frames)
            {
                if (frame.FrameID == frameID)
                {
                    return frame;
                }
            }
            return null;
        }

        /// <summary>The idents of the modules found on the frame, null for an unknown frame.</summary>
        public IEnumerable<SpyderIdentPacket> GetIdentsFromFrame(int frameID)
        {
            SpiderFrame frame = GetFrame(frameID);
            return frame == null ? null : frame.ModuleIdents;
        }

        /// <summary>Port 0 is the control module of the frame; other ports its layers and outputs.</summary>
        public override IDataIOChannel GetDataIOWriter(int frameID, int portID)
        {
            // Port 0 is served by the SpiderFrame itself; otherwise the first matching layer that
            // implements IDataIOChannel wins over any output, and null means no match.
            if (portID == 0)
            {
                return GetFrame(frameID);
            }
            foreach (LayerBase layer in layers)
            {
                if (layer.FrameID == frameID && layer.PortID == portID && layer is IDataIOChannel)
                {
                    return (IDataIOChannel)layer;
                }
            }
            foreach (OutputBase output in outputs)
            {
                if (output.FrameID == frameID && output.PortID == portID && output is IDataIOChannel)
                {
                    return (IDataIOChannel)output;
                }
            }
            return null;
        }

        /// <summary>Restarts the FPGA of a module.</summary>
        public void ResetFPGA(int frameID, int portID)
        {
            if (usb != null)
            {
                // Does nothing while no link is open.
                DataIOProcessor.ResetFPGA(usb, frameID, portID);
            }
        }

        /// <summary>
        /// The newest firmware file in the binary folder for the module type, kind of file,
        /// hardware version and PROM index; null when there is none.
        /// </summary>
        public string GetBinaryFileName(ModuleType type, char kind, ushort hardwareVersion, ushort promIndex)
        {
            string folder = config == null ? null : config.BinPath;
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return null;
            }
            // For kind 'F', hardware version 3 and PROM 1 this is F3P1, so the search pattern
            // becomes Input_*_*_F3P1.bit for an input module.
            string release = string.Format("{0}{1}P{2}", kind, hardwareVersion, promIndex);
            string best = null;
            int bestMajor = -1, bestMinor = -1;
            foreach (string file in Directory.GetFiles(folder, type + "_*_*_" + release + ".bit"))
            {
                int major, minor;
                if (!parseVersion(file, out major, out minor))
                {
                    continue;
                }
                // Highest major wins, then highest minor; on a tie the file found first stays.
                if (major > bestMajor || (major == bestMajor && minor > bestMinor))
                {
                    best = file;
                    bestMajor = major;
                    bestMinor = minor;
                }
            }
            return best;
        }

        /// <summary>
        /// True when the firmware file for the module differs in version from what the module
        /// runs.
        /// </summary>
        public bool UpdateAvailable(int frameID, int portID)
        {
            if (usb == null)
            {
                return false;
            }
            SpyderIdentPacket ident = usb.GetSpyderIdent(frameID, portID);
            if (ident == null)
            {
                return false;
            }
            // Looks only at kind 'F' files for PROM 0; any difference in version, older or newer,
            // counts as an update.
            string file = GetBinaryFileName(ident.ModType, 'F', ident.HardwareVersion, 0);
            int major, minor;
            if (file == null || !parseVersion(file, out major, out minor))
            {
                return false;
            }
            return major != ident.VirtualHardwareVersion || minor != ident.FirmwareVersion;
        }

        private static bool parseVersion(string file, out int major, out int minor)
        {
            major = minor = 0;
            string[] parts = Path.GetFileNameWithoutExtension(file).Split('_');
            // Input_12_40_F3P1.bit gives major 12 and minor 40; a name with fewer than four parts
            // or a non-numeric version is rejected.
            return parts.Length >= 4 && int.TryParse(parts[1], out major) && int.TryParse(parts[2], out minor);
        }

        #endregion

        public override SpyderLicensedOptions GetLicensedOptions()
        {
            try
            {
                SpyderLicensedOptions spyderLicensedOptions = new SpyderLicensedOptions();
                // A license file that fails to process gives null, while an exception gives
                // AllDisabled, so callers see two different failure results.
                if (!spyderLicensedOptions.ProcessLicenseFile(false))
                {
                    TraceQueue.Trace("Failed to load license file on local frame.", TracingLevel.Warning, this);
                    return null;
                }

                return spyderLicensedOptions;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception generating license: " + ex.Message, TracingLevel.Error, this);
                return SpyderLicensedOptions.AllDisabled;
            }
        }

        #region IDataIOChannel of the control module

        private IDataIOChannel control
        {
            // The frame the link is on, frame 0 without a link; null whenever that frame is not in
            // frames, for example before Post or after Shutdown.
            get { return GetFrame(FrameID); }
        }

        public int ReadDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            IDataIOChannel c = control;
            // With no control module, calls returning an int give -1, boolean ones give false with
            // zeroed outputs, and the rest do nothing.
            return c == null ? -1 : c.ReadDataIOPacket(pkt, delayBeforePoll, delayBetweenPolls, pollCount);
        }

        public bool GetReadImageSize(out int width, out int height)
        {
            IDataIOChannel c = control;
            if (c == null)
            {
                width = height = 0;
                return false;
            }
            return c.GetReadImageSize(out width, out height);
        }

        public void SetWriteImageSize(int width, int height)
        {
            IDataIOChannel c = control;
            if (c != null)
            {
                c.SetWriteImageSize(width, height);
            }
        }

        public bool GetMaxImageSize(int page, out int width, out int height, out bool maintainAR)
        {
            IDataIOChannel c = control;
            if (c == null)
            {
                width = height = 0;
                // On failure the aspect ratio is reported as kept.
                maintainAR = true;
                return false;
            }
            return c.GetMaxImageSize(page, out width, out height, out maintainAR);
        }

        public int WriteDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            IDataIOChannel c = control;
            return c == null ? -1 : c.WriteDataIOPacket(pkt, delayBeforePoll, delayBetweenPolls, pollCount);
        }

        public bool SetFrameBuffer(int page, bool frozen, bool useAlpha)
        {
            IDataIOChannel c = control;
            return c != null && c.SetFrameBuffer(page, frozen, useAlpha);
        }

        public bool SupportsAlpha()
        {
            IDataIOChannel c = control;
            return c != null && c.SupportsAlpha();
        }

        public bool Supports10Bit()
        {
            IDataIOChannel c = control;
            return c != null && c.Supports10Bit();
        }

        public void ImageComplete(string msg)
        {
            IDataIOChannel c = control;
            if (c != null)
            {
                c.ImageComplete(msg);
            }
        }

        public void PromComplete(string msg)
        {
            IDataIOChannel c = control;
            if (c != null)
            {
                c.PromComplete(msg);
            }
        }

        public int ReadJTagErrors()
        {
            IDataIOChannel c = control;
            return c == null ? -1 : c.ReadJTagErrors();
        }

        public void ClearJTagErrors()
        {
            IDataIOChannel c = control;
            if (c != null)
            {
                c.ClearJTagErrors();
            }
        }

        public void MonitorDisable(bool disable)
        {
            IDataIOChannel c = control;
            if (c != null)
            {
                c.MonitorDisable(disable);
            }
        }

        public void ReadAllPackets()
        {
            IDataIOChannel c = control;
            if (c != null)
            {
                c.ReadAllPackets();
            }
        }

        /// <summary>
        /// The explicit interface form keeps this apart from the public AppInit override, so a call
        /// through IDataIOChannel initialises only the control module, not every frame.
        /// </summary>
        void IDataIOChannel.AppInit()
        {
            IDataIOChannel c = control;
            if (c != null)
            {
                c.AppInit();
            }
        }

        public int WriteImagePacket(DataIOPacket pkt)
        {
            IDataIOChannel c = control;
            return c == null ? -1 : c.WriteImagePacket(pkt);
        }

        #endregion
    }
}
