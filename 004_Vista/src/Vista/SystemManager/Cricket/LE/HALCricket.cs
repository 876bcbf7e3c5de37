/*
 * Drives Cricket video hardware. It discovers frames and their input, layer and output modules
 * over USB, writes each frame's vertical-interval (VI) configuration, and runs a thread that
 * pulses every layer on each vertical interrupt. Post tears everything down and then rebuilds the
 * frames, layers, inputs and outputs lists in querySystem. It then hooks frame 0's USB interrupt,
 * which wakes the vertical-interval thread and can also signal HDCP processing.
 * ValidateFrameConfigs makes frames, layers and outputs share the stored FrameConfig objects, and
 * writeControlConfig depends on those configs being present. The remaining members route
 * crosspoints (saving and restoring them around image capture), program slot firmware and HDCP
 * keys, and read or write slot info through DataIO packets.
 */
namespace Vista.SystemManager.Cricket.LE
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using FenvoRix;
    using Vista.Diagnostics;
    using Vista.Extensions;
    using Vista.HAL;
    using Vista.HAL.Cricket;
    using Vista.Licensing;
    using Vista.Net;
    using Vista.Peripherals.Routers;
    using Vista.SystemManager.Cricket.LE.Packets;
    using Vista.SystemManager.FrontPanel;

    public class HALCricket : HALCricketBase, IHalCrosspoint, IFrontPanelHardwareProvider, ICricketUpdaterHalProvider
    {
        #region Delegates and Events

        /// <summary>
        /// Backing delegate for InputConfigApplied. Add and remove replace it with a
        /// compare-exchange loop, so subscribers that register at the same time do not overwrite
        /// each other.
        /// </summary>
        private InputConfigAppliedHandler inputConfigApplied;
        public event InputConfigAppliedHandler InputConfigApplied
        {
            // Reads the current delegate and builds the combined one. The swap only succeeds if
            // the field still holds the value that was read; otherwise the loop retries with the
            // newer value.
            add { InputConfigAppliedHandler handler, newHandler; do { handler = inputConfigApplied; newHandler = (InputConfigAppliedHandler)Delegate.Combine(handler, value); } while (System.Threading.Interlocked.CompareExchange<InputConfigAppliedHandler>(ref inputConfigApplied, newHandler, handler) != handler); }
            remove { InputConfigAppliedHandler handler, newHandler; do { handler = inputConfigApplied; newHandler = (InputConfigAppliedHandler)Delegate.Remove(handler, value); } while (System.Threading.Interlocked.CompareExchange<InputConfigAppliedHandler>(ref inputConfigApplied, newHandler, handler) != handler); }
        }
        
        /// <summary>
        /// Raised from input_InputConfigLoaded after the input's frame has processed the loaded
        /// config, so subscribers see the config already applied to the frame.
        /// </summary>
        protected void OnInputConfigApplied(InputCricket input, InputConfig config)
        {
            if (inputConfigApplied != null)
            {
                inputConfigApplied(input, config);
            }
        }

        #endregion

        #region Properties


        /// <summary>
        /// Returns the live list rather than a copy. querySystem and Shutdown clear and refill it,
        /// so a reference held across a Post will see its contents change.
        /// </summary>
        public List<InputCricket> Inputs
        {
            get { return inputs; }
        }

        #endregion

        /// <summary>
        /// This is used to zero out the routers that use internal crosspoints for image capture
        /// </summary>
        public readonly int StillServerInput = int.MaxValue;

        /// <summary>
        /// Holds one entry per FRC module found by querySystem, numbered with a counter that keeps
        /// running across frames.
        /// </summary>
        private List<InputCricket> inputs = new List<InputCricket>();
        /// <summary>
        /// Saved routes for image capture, with at most one entry per frame ID and output pair.
        /// layer_ImageCaptureReady adds entries and layer_ImageCaptureFinished consumes them to put
        /// the original input back.
        /// </summary>
        private List<RouterCrosspoint> imageCapturePreviousCrosspoints = new List<RouterCrosspoint>();

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public HALCricket(SystemMgr sys, SystemConfigFile config)
            : base(sys, config, HardwareType.Cricket)
        {
        }
        #endregion

        #region Operations

        #region AppInit

        /// <summary>
        /// Begins communication with hardware.
        /// </summary>
        public override void AppInit()
        {
            // Shows the initializing message, pushes the VI configuration to every known frame,
            // and then switches the panel to status.
            WriteFrontPanelMessage(FrontPanelDisplayCommand.Initializing);

            // A false result means a config packet or a layer or output VI apply failed on some
            // frame. The failure is only traced and initialization carries on.
            if (!writeControlConfig())
            {
                TraceQueue.Trace("Error AppIniting Cricket HAL", TracingLevel.Information, this);
            }
            
            foreach (LayerBase layer in layers)
            {
                LayerCricket crixLayer = (LayerCricket)layer;
                // Only background layers with ID 0 or 1 get the update handler. querySystem
                // creates exactly those two on frame 0. The cast assumes every entry in layers is
                // a LayerCricket.
                if (crixLayer.IsBackground && crixLayer.LayerID < 2)
                {
                    crixLayer.BackgroundLayerUpdated += new EventHandler(layer_BackgroundLayerUpdated);
                }
            }
            WriteFrontPanelMessage(FrontPanelDisplayCommand.Status);
        }
        #endregion

        #region Post

        /// <summary>
        /// Convenience overload that runs the full Post sequence with no argument.
        /// </summary>
        public override int Post() 
        {
            return Post(null); 
        }
        /// <summary>
        /// Brings system out of standby mode.
        /// </summary>
        public override int Post(object obj)
        {
            // Shutdown runs first so that a repeated Post detaches the old interrupt handler and
            // empties every list before querySystem rebuilds them. Without it, old frames and
            // layers would stay subscribed.
            Shutdown();

            base.Post(obj);

            WriteFrontPanelMessage(FrontPanelDisplayCommand.InitializingChannels);

            querySystem();
            CricketFrame masterFrame = GetFrame(0);
            // Only frame 0's USB drives interrupts. If frame 0 failed to start, no interrupt
            // monitor or vertical-interval thread is started, and layers are never pulsed.
            if ((masterFrame != null) && (masterFrame.USB != null))
            {
                masterFrame.USB.Interrupt += usb_Interrupt;
                masterFrame.USB.StartInterruptMonitor();
                StartupVerticalInterruptThread();
            }

            // Called only after querySystem has rebuilt the inputs, so the HDCP overrides at the
            // end of the class act on the new inputs.
            ApplyHdcpMode();

            WriteFrontPanelMessage(FrontPanelDisplayCommand.Status);
            return 0;
        }
        #endregion

        #region Shutdown
        /// <summary>
        /// Cleans up hardware resources.
        /// </summary>
        public override void Shutdown()
        {
            // The interrupt handler is detached and the vertical-interval thread stopped before
            // base.Shutdown, and before the inputs and frames are shut down and cleared.
            CricketFrame master = GetFrame(0);
            if ((master != null) && (master.USB != null))
            {
                master.USB.Interrupt -= usb_Interrupt;
                master.USB.ShutdownInterruptMonitor();

                ShutdownVerticalInterruptThread();
            }

            base.Shutdown();

            foreach (InputCricket input in inputs)
            {
                input.Shutdown();
            }
            inputs.Clear();

            // The button handler is removed only from frame 0, which matches the single
            // subscription made in querySystem.
            foreach (CricketFrame frame in frames)
            {
                if (frame.FrameID == 0)
                {
                    frame.FrontPanelButtonPressed -= frame_FrontPanelButtonPressed;
                }
                frame.Shutdown();
            }
            frames.Clear();
        }

        /// <summary>
        /// Treats deviceID as a frame ID. Returns null when no frame has that ID.
        /// </summary>
        public override CricketUSB GetBus(int deviceID)
        {
            CricketFrame frame = GetFrame(deviceID);
            if (frame == null)
                return null;
            return frame.USB;

        }

        /// <summary>
        /// The device count is the number of started frames, and zero when the list is missing.
        /// </summary>
        public override int GetBusDeviceCount()
        {
            if (frames == null)
            {
                return 0;
            }
            return frames.Count;
        }

        /// <summary>
        /// The VI width comes from frame 0. The base value is used when frame 0 does not exist.
        /// </summary>
        public override int GetVIWidth()
        {
            CricketFrame frame = GetFrame(0);
            if (frame == null)
            {
                return base.GetVIWidth();
            }

            return frame.GetVISize().Width;
        }

        /// <summary>
        /// There are three outcomes. Loaded options are returned, null is returned when the license
        /// file cannot be processed, and AllDisabled is returned when an exception is thrown.
        /// </summary>
        public override SpyderLicensedOptions GetLicensedOptions()
        {
            try
            {
                SpyderLicensedOptions spyderLicensedOptions = new SpyderLicensedOptions();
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

        /// <summary>
        /// Does nothing when no frame has the given ID.
        /// </summary>
        public void ForceSourceMonOverlayUpdate(int frameID)
        {
            CricketFrame frame = GetFrame(frameID);
            if (frame != null)
            {
                frame.ForceSourceMonOverlayUpdate();
            }
        }

        /// <summary>
        /// Sets the Crosspoint setting for a Cricket Frame
        /// </summary>
        /// <param name="outputIndex">The output to patch</param>
        /// <param name="inputIndex">The input to patch to</param>
        public void SetCrosspoint(int frameID, int outputIndex, int inputIndex)
        {
            // Sets the route and discards the input that was previously on the output.
            int prevInput;
            SetCrosspoint(frameID, outputIndex, inputIndex, out prevInput);
        }

        /// <summary>
        /// Sets the Crosspoint setting for a Cricket Frame
        /// </summary>
        /// <param name="outputIndex">The output to patch</param>
        /// <param name="inputIndex">The input to patch to</param>
        public void SetCrosspoint(int frameID, int outputIndex, int inputIndex, out int previousInputIndex)
        {
            // previousInputIndex stays -1 when the frame is not found. Otherwise the frame reports
            // the input it replaced.
            previousInputIndex = -1;
            CricketFrame frame = GetFrame(frameID);
            if (frame != null)
            {
                frame.SetCrosspoint(outputIndex, inputIndex, out previousInputIndex);
            }
        }

        /// <summary>
        /// Makes sure each frame has an internal-crosspoint router whose ControlLevel equals its
        /// FrameID. A missing router gets the smallest ID unused by both existing and newly made
        /// routers. For example, with existing IDs 0, 1 and 3, the first new router gets 2 and a
        /// second one gets 4.
        /// </summary>
        public override void ValidateInternalRoutersCrosspoints()
        {
            List<RouterData> routerList = sys.GetRouters();
            List<RouterData> modifiedRouterList = new List<RouterData>();
            foreach (CricketFrame frame in Frames)
            {

                RouterData routerData = routerList.FirstOrDefault(r => r.IsX20InternalCrosspoint() && r.ControlLevel == frame.FrameID);
                if (routerData == null)
                {
                    int newID = 0;
                    while (routerList.Any(r => r.ID == newID) || modifiedRouterList.Any(r => r.ID == newID))
                    {
                        newID++;
                    }

                    routerData = new RouterData()
                    {
                        ID = newID,
                        ControlLevel = frame.FrameID,
                        Name = String.Format("Internal Crosspoint (ID: {0})", frame.FrameID),
                        RouterType = typeof(Internal_Crosspoint).Name                        
                    };
                }

                // Router sizes follow the model's layer count: for example, 8 layers give 8 inputs
                // and 32 outputs. Existing routers are resized and re-patched the same way.
                int layers = frame.FrameConfig.ModelInfo.Layers;
                routerData.Inputs = layers;
                routerData.Outputs = layers * 4;
                RouterPatchHelper.BuildDefaultPatch(sys.GetDrawingData(), routerData, -1, RouterX20AnalogPatch.Both);
                modifiedRouterList.Add(routerData);
            }
            // Every router for every frame, new or existing, is handed back to the system
            // together.
            sys.AddRouters(modifiedRouterList);
        }
        

        /// <summary>
        /// Every interrupt wakes the vertical-interval thread. The length check guards the index,
        /// and when bit 0x04 of byte 4 is set the HDCP processing event is signalled as well.
        /// </summary>
        private void usb_Interrupt(object sender, InterruptEventArgs e)
        {
            verticalIntervalEvent.Set();

            if(e.Data.Length >= 5 && ((e.Data[4] & 0x04) > 0))
            {
                hdcpProcessingEvent.Set();
            }
        }

        /// <summary>
        /// Only frames whose config marks them as renew master get the stored transparencies for
        /// layers 0 and 1. Frames with no config or a non-master config get 0 and 0.
        /// </summary>
        protected override void writeBackgroundLayers()
        {
            foreach (CricketFrame frame in frames)
            {
                if (frame.FrameConfig != null && frame.FrameConfig.IsRenewMaster)
                {
                    frame.UpdateTransparency(layer0Transparency, layer1Transparency, true);
                }
                else if (frame.FrameConfig == null || (frame.FrameConfig != null && !frame.FrameConfig.IsRenewMaster))
                {
                    frame.UpdateTransparency(0, 0, true);
                }
            }
        }        
        /// <summary>
        /// Rebuilds the whole hardware model from scratch. The loop starts with max = 1, and only
        /// frame 0 can raise it to usb.DeviceCount. For example, with CheckMultipleConnections set
        /// and 3 devices, frames 0, 1 and 2 are created. If frame 0 fails to start, max stays 1 and
        /// no other frame is tried.
        /// </summary>
        private void querySystem()
        {
            TraceQueue.Trace("Querying System ", TracingLevel.Information, this);
            CricketVideoFormatSortedList formats = new CricketVideoFormatSortedList();
            outputs.Clear();
            inputs.Clear();
            layers.Clear();
            frames.Clear();            
            // Starts at 2 because IDs 0 and 1 are the two background layers created on frame 0.
            // The channel, input and output counters keep running across frames, so IDs are unique
            // across the whole system.
            int channelID = 2;
            int inputID = 0;
            int outputID = 0;            
            for(int frameID = 0, max = 1; frameID < max; frameID++)
            {
                CricketFrame frame = new CricketFrame(frameID, channelID, inputID, outputID);                
                if (!frame.Startup(this, sys))
                {
                    TraceQueue.Trace("Error initializing frame " + frameID, TracingLevel.Error, this);
                    continue;
                }
                frames.Add(frame);
                CricketUSB usb = frame.USB;
                if (frame.FrameID == 0)
                {
                    frame.FrontPanelButtonPressed += new ButtonPressHandler(frame_FrontPanelButtonPressed);
                    // Background layers use slot 0 and port 0, which GetDataIOWriter never reaches
                    // because port 0 returns the frame itself.
                    layers.Add(new LayerCricket(sys, 0, frameID, 0, 0, usb) { IsBackground = true });
                    layers.Add(new LayerCricket(sys, 1, frameID, 0, 0, usb) { IsBackground = true });
                    if (config.CheckMultipleConnections && usb.DeviceCount > 1)
                    {
                        max = usb.DeviceCount;
                    }
                }

                foreach (CricketIdentPacket ident in frame.ModuleIdents)
                {
                    if (ident.ModType == ModuleType.CricketFRC)
                    {
                        // Post-increment, so the first FRC input gets ID 0 and the next one gets
                        // 1, across all frames.
                        InputCricket input = new InputCricket(sys, inputID++, frameID, ident.SlotID, ident.PortID, usb);
                        input.Startup(formats);
                        input.InputConfigLoaded += new EventHandler(input_InputConfigLoaded);
                        inputs.Add(input);
                    }
                    else if (ident.ModType == ModuleType.CricketInput)
                    {
                        // Tracing the rule: an input module reporting port 12 adds 2 layers and
                        // any other port adds 3. Each layer takes the next channelID, so one
                        // module of each kind starting at 2 yields layers 2 to 6.
                        int count = ident.PortID == 12 ? 2 : 3;  // hack to handle BP-3G vs Coax
                        
                        for (int i = 0; i < count; i++)
                        {
                            LayerCricket i_layer = new LayerCricket(sys, channelID++, frameID, ident.SlotID, ident.PortID, usb);
                            i_layer.Startup(formats, config.FieldRate, viHeight, viWidth);
                            i_layer.StillLoaded += new EventHandler(layer_StillLoaded);
                            i_layer.ImageCaptureStart += new EventHandler(layer_ImageCaptureReady);
                            i_layer.ImageCaptureFinished += new EventHandler(layer_ImageCaptureFinished);
                            layers.Add(i_layer);
                        }
                        
                    }
                    else if (ident.ModType == ModuleType.CricketOutput)
                    {
                        OutputCricket output = new OutputCricket(sys, outputID++, frameID, ident.SlotID, ident.PortID, usb);
                        output.Startup(config.FieldRate, viHeight, viWidth);
                        output.ImageCompleted += new EventHandler(output_ImageCompleted);
                        outputs.Add(output);
                    }
                }
            }
        }

        /// <summary>
        /// When a layer starts an image capture, its video and alpha crosspoint outputs are routed
        /// to StillServerInput. The input each output had before is saved, and the RemoveWhere
        /// keeps a single saved entry per output when a capture restarts.
        /// </summary>
        private void layer_ImageCaptureReady(object sender, EventArgs e)
        {
            int frameIDOut;
            LayerCricket layer;
            CricketFrame frame;
            int videoCrosspointOutput;
            int alphaCrosspointOutput;
            if (!getImageCaptureLayerInfo(sender, out layer, out frame, out frameIDOut, out videoCrosspointOutput, out alphaCrosspointOutput))
            {
                return;
            }

            int prevInput;

            foreach (int output in new int[] { videoCrosspointOutput, alphaCrosspointOutput })
            {
                SetCrosspoint(frameIDOut, output, StillServerInput, out prevInput);

                imageCapturePreviousCrosspoints.RemoveWhere(r => r.RouterID == frameIDOut && r.Output == output);
                imageCapturePreviousCrosspoints.Add(new RouterCrosspoint() { RouterID = frameIDOut, Output = output, Input = prevInput });
            }
        }

        /// <summary>
        /// Restores the saved inputs only when the layer reports its bitmap border loaded.
        /// Otherwise the saved entries remain until a later finish or a new start replaces them.
        /// </summary>
        private void layer_ImageCaptureFinished(object sender, EventArgs e)
        {
            int frameIDOut;
            LayerCricket layer;
            CricketFrame frame;
            int videoCrosspointOutput;
            int alphaCrosspointOutput;
            if (!getImageCaptureLayerInfo(sender, out layer, out frame, out frameIDOut, out videoCrosspointOutput, out alphaCrosspointOutput))
            {
                return;
            }
            
            if (layer.BitmapBorderLoaded)
            {
                foreach (int output in new int[] { videoCrosspointOutput, alphaCrosspointOutput })
                {
                    RouterCrosspoint crosspoint = imageCapturePreviousCrosspoints.FirstOrDefault(r => r.RouterID == frameIDOut && r.Output == output);
                    if (crosspoint != null)
                    {
                        imageCapturePreviousCrosspoints.Remove(crosspoint);
                        SetCrosspoint(frameIDOut, output, crosspoint.Input);
                    }
                }
            }
        }

        /// <summary>
        /// Works out the crosspoint outputs for a capturing layer. The video output is the layer ID
        /// minus the frame's first layer ID, shifted up by InputCount on the preview bus, and the
        /// alpha output is that plus twice InputCount. Example: FirstLayerID 2, layer 5, InputCount
        /// 8 gives video 3 and alpha 19 on program, or 11 and 27 on preview. It returns false when
        /// the sender is not a layer or its frame is gone.
        /// </summary>
        private bool getImageCaptureLayerInfo(object sender, out LayerCricket layer, out CricketFrame frame, out int frameID, out int videoCrosspointOutput, out int alphaCrosspointOutput)
        {
            layer = null;
            frame = null;
            frameID = -1;
            videoCrosspointOutput = -1;
            alphaCrosspointOutput = -1;

            layer = sender as LayerCricket;
            if (layer == null)
            {
                return false;
            }
            
            frameID = layer.FrameID;
            frame = GetFrame(frameID);
            if(frame == null)
            {
                return false;
            }

            videoCrosspointOutput = layer.LayerID - frame.FirstLayerID;
            if(layer.ActiveBus == MixerBus.Preview)
            {
                videoCrosspointOutput += frame.InputCount;
            }

            alphaCrosspointOutput = (frame.InputCount * 2) + videoCrosspointOutput;
            return true;
        }

        public override IDataIOChannel GetDataIOWriter(int frameID, int portID)
        {
            // The frame is looked up by its frame ID. Port 0
            // returns the frame itself, and other ports are searched first in layers, then in
            // outputs.
            CricketFrame writerFrame = GetFrame(frameID);
            if (writerFrame == null)
            {
                return null;
            }

            if (portID == 0)
            {
                return writerFrame;
            }

            // Layers are matched before outputs, so if a layer and an output on one frame share a
            // port ID, the layer is returned. The cast assumes every layer is a LayerCricket.
            foreach (LayerBase layer in layers)
            {
                LayerCricket crixLayer = (LayerCricket)layer;
                if (crixLayer.FrameID == frameID && crixLayer.PortID == portID)
                {
                    return crixLayer;
                }
            }

            foreach (OutputBase output in outputs)
            {
                if (output.FrameID == frameID && output.PortID == portID)
                {
                    return (IDataIOChannel)output;
                }
            }
            return null;
        }

        /// <summary>
        /// Vertical-interval thread body. It blocks until usb_Interrupt sets the event, then
        /// re-checks processingInterrupts so it can exit once woken after processing stops.
        /// </summary>
        protected override void verticalIntervalInterruptEntry()
        {
            while (processingInterrupts)
            {                
                verticalIntervalEvent.WaitOne();

                if (!processingInterrupts)
                {
                    return;
                }

                // The counter, the layer pulses and each subscriber group sit in separate try
                // blocks, so an exception in one is traced and the rest still run on this
                // interval.
                try
                {
                    if (!interruptCounter.ReadOnly)
                    {
                        interruptCounter.Increment();
                    }
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception Interrupt Performance Counters: " + ex.Message, TracingLevel.Error, this);
                }

                try
                {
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
                    fireProgressive();
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception in ProgressiveFrame Subscriber: " + ex.Message, TracingLevel.Error, this);
                }

                try
                {
                    // odd toggles after every interrupt, so interlaced subscribers fire on every
                    // second interrupt while progressive ones fire on every interrupt. Over four
                    // interrupts, that is 4 progressive calls and 2 interlaced calls.
                    if (odd)
                    {
                        fireInterlaced();
                    }
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception in Interlaced Frame Subscriber: " + ex.Message, TracingLevel.Error, this);
                }

                odd = !odd;

                interruptsSinceBoot++;
            }
        }

        /// <summary>
        /// Same lookup as GetBus: the USB connection of the frame with this ID, or null.
        /// </summary>
        public CricketUSB GetUsb(int frameID)
        {
            CricketFrame frame = GetFrame(frameID);
            if (frame != null)
            {
                return frame.USB;
            }
            return null;
        }

        /// <summary>
        /// Linear search returning the first non-null frame with a matching ID, or null when there
        /// is none.
        /// </summary>
        public CricketFrame GetFrame(int frameID)
        {
            foreach (CricketFrame frame in frames)
            {
                if (frame != null && frame.FrameID == frameID)
                {
                    return frame;
                }
            }
            return null;

        }

        #endregion

        #region ISubscriber Members

        /// <summary>
        /// Subscribed to each output in querySystem but does nothing when an image completes.
        /// </summary>
        private void output_ImageCompleted(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// The frame processes the loaded config first. The event is raised even when the frame is
        /// not found, as long as the sender is an InputCricket.
        /// </summary>
        private void input_InputConfigLoaded(object sender, EventArgs e)
        {
            InputCricket input = sender as InputCricket;
            if (input != null)
            {
                CricketFrame frame = GetFrame(input.FrameID);
                if (frame != null)
                {
                    frame.ProcessInputConfigLoaded(input);
                }
                OnInputConfigApplied(input, input.InputConfig);
            }
        }
        
        #endregion

        /// <summary>
        /// Allocates a new array on every call, so callers can change their copy without affecting
        /// others.
        /// </summary>
        public static int[] GetValidVISteps()
        {
            // Please note that the VI Viewer must also be modified if you wish to add or remove steps
            int[] steps = new int[] { 480, 600, 768, 1024, 1050, 1080, 1200, 1280, 1400, 1440, 1536, 2048, 2160, 2304 };
            return steps;
        } 

        /// <summary>
        /// Returns the requested height unchanged; no rounding to the VI steps happens here.
        /// </summary>
        protected override int GetSteppedVIHeight(int viHeight)
        {
            return viHeight;
        }

        /// <summary>
        /// Resends the full control configuration for every frame, not only the height.
        /// </summary>
        protected override void PushVIHeightToHardware()
        {
            writeControlConfig();
        }

        /// <summary>
        /// For each frame, the VI height is the frame AOR height when auto-select is on, and the
        /// configured height otherwise. The width is program width plus preview width plus 50,
        /// capped by the maximum for that height and rate. For example, 1920 + 1920 + 50 = 3890,
        /// and with a maximum of 3000 the width would be 3000. Requires each frame's FrameConfig to
        /// be set, as ValidateFrameConfigs does.
        /// </summary>
        private bool writeControlConfig()
        {
            bool success = true;

            foreach (CricketFrame frame in frames)
            {
                int viHeight = (config.AutoSelectHeight) ? GetSteppedVIHeight(frame.FrameConfig.FrameAOR.Height) : config.Height;

                int frameVIWidth = frame.FrameConfig.ProgramAOR.Width + frame.FrameConfig.PreviewAOR.Width + 50;
                int maxVIWidth = VICalculations.GetVIWidth(HardwareType.Cricket, viHeight, config.FieldRate);
                int viWidth = Math.Min(maxVIWidth, frameVIWidth);

                VICConfigPacket configPacket = frame.VicConfig;
                configPacket.SetFrameRate(config.FieldRate);
                configPacket.SetVISize(viWidth, viHeight);
                configPacket.SrcMonBackground = config.BackColor;
                configPacket.Ref_FrameLockEna = config.IsGenlockEnabled;

                // After a failed packet write the method still applies the packet's VI values to
                // the layers and outputs, and moves on to the next frame. It returns false at the
                // end if anything failed.
                if (!frame.USB.WritePacket(configPacket, 0, 0x08, HAL.PacketType.Config, 0, 0, 0))
                {
                    TraceQueue.Trace("Failed to write config packet to frame " + frame.FrameID, TracingLevel.Warning, this);
                    success = false;
                }

                foreach (LayerBase layer in layers)
                {
                    // Background layers are skipped. Only this frame's own layers and outputs
                    // receive the frame's active and total VI timing.
                    if (!layer.IsBackground && layer.FrameID == frame.FrameID)
                    {
                        LayerCricket crixLayer = layer as LayerCricket;
                        if (crixLayer != null && !crixLayer.ApplyVIConfiguration(configPacket.ActualVI_HActive, configPacket.VI_HTotal, configPacket.VI_VActive, config.FieldRate))
                        {
                            success = false;
                        }
                    }
                }

                foreach (OutputBase output in outputs)
                {
                    OutputCricket crixOutput = output as OutputCricket;
                    if (crixOutput != null && output.FrameID == frame.FrameID && !crixOutput.ApplyVIConfiguration(configPacket.ActualVI_HActive, configPacket.VI_HTotal, configPacket.VI_VActive, config.FieldRate))
                    {
                        success = false;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Rebuilds each frame's config from the stored copy, or from a new one when none is
        /// stored. The module idents are counted (FRC into i2, outputs into i) to look up the
        /// model. Frame 0 gets the first local IP address, and an empty AOR is replaced with a
        /// default. The result is then stored back.
        /// </summary>
        public override void ValidateFrameConfigs()
        {
            List<int> frameIDs = new List<int>();
            foreach (CricketFrame frame in frames)
            {
                int frameID = frame.FrameID;
                frameIDs.Add(frameID);
                if (frameConfigs.ContainsKey(frameID))
                {
                    frame.FrameConfig = new FrameConfig(frameConfigs[frameID]);
                }
                else
                {
                    frame.FrameConfig = new FrameConfig();
                }

                int i = 0, i2 = 0;
                foreach (IdentPacket ident in frame.ModuleIdents)
                {
                    if (ident.ModType == ModuleType.CricketFRC)
                    {
                        i2++;
                    }
                    else if (ident.ModType == ModuleType.CricketOutput)
                    {
                        i++;
                    }
                }

                frame.FrameConfig.FrameID = frameID;
                frame.FrameConfig.Model = frame.Model;
                frame.FrameConfig.ModelInfo = SpyderModel.GetModel(i2, i, 0);

                if (frameID == 0)
                {
                    frame.FrameConfig.IPAddress = Utilities.GetFirstLocalIPAddress();
                }

                if (frame.FrameConfig.FrameAOR.IsEmpty)
                {
                    setDefaultAOR(frame.FrameConfig);
                }

                if (!frameConfigs.ContainsKey(frame.FrameID))
                {
                    frameConfigs.Add(frame.FrameID, new FrameConfig(frame.FrameConfig));
                }
                else
                {
                    frameConfigs[frame.FrameID].CopyFrom(frame.FrameConfig);
                }
            }

            // Removes stored configs for frames that no longer exist. i only advances when nothing
            // was removed. For example, with keys 0, 1, 2 and only frame 0 present: key 0 stays,
            // key 1 is removed, then key 2 shifts into position 1 and is removed too.
            for (int i = 0; i < frameConfigs.Count; )
            {
                int key = frameConfigs.Keys[i];
                if (!frameIDs.Contains(key))
                {
                    frameConfigs.Remove(key);
                    continue;
                }
                i++;
            }

            // From here on, frames, layers and outputs hold the same FrameConfig instances as the
            // stored collection, so a change made through any one of them is seen by all.
            foreach (CricketFrame frame in frames)
            {
                frame.FrameConfig = frameConfigs[frame.FrameID];
            }

            foreach (LayerBase layer in layers)
            {
                layer.FrameConfig = frameConfigs[layer.FrameID];
            }

            foreach (OutputBase output in outputs)
            {
                output.FrameConfig = frameConfigs[output.FrameID];
            }
        }


        #region Updating
        /// <summary>
        /// Does nothing when the frame or slot is unknown. forced is passed straight to the
        /// updater, as in the CPLD and power-chip methods below.
        /// </summary>
        public virtual void UpdateBackupFlash(int frameID, int slotID, bool forced = false)
        {
            CricketSlot slot = getSlot(frameID, slotID);
            if (slot != null)
            {
                updater.ProgramBackupFlash(new List<IDataIOChannel>() { slot }, forced);
            }
        }

        public virtual void UpdateCPLD(int frameID, int slotID, bool forced = false)
        {
            CricketSlot slot = getSlot(frameID, slotID);
            if (slot != null)
            {
                updater.ProgramCPLD(new List<IDataIOChannel>() { slot }, forced);
            }
        }

        public virtual void UpdatePowerChip(int frameID, int slotID, bool forced = false)
        {
            CricketSlot slot = getSlot(frameID, slotID);
            if (slot != null)
            {
                updater.ProgramPowerChip(new List<IDataIOChannel>() { slot }, forced);
            }
        }

        /// <summary>
        /// Returns null when either the frame or the slot ID is missing.
        /// </summary>
        protected CricketSlot getSlot(int frameID, int slotID)
        {
            CricketFrame frame = GetFrame(frameID);
            if (frame != null && frame.Slots.ContainsKey(slotID))
            {
                return frame.Slots[slotID];
            }
            return null;
        }

        /// <summary>
        /// Casts every channel to CricketSlot, which holds because GetAllChannels only collects
        /// frame slots.
        /// </summary>
        public override List<IDataIOChannel> GetChannelsWithUpdateAvailable()
        {
            List<IDataIOChannel> channels = new List<IDataIOChannel>();

            List<IDataIOChannel> slots = GetAllChannels();

            // Add slots with Updates available
            foreach (CricketSlot slot in slots)
            {
                if (UpdateAvailable(slot.FrameID, slot.SlotID))
                {
                    channels.Add(slot);
                }
            }

            return channels;
        }

        /// <summary>
        /// Collects the slots of every frame in frame order.
        /// </summary>
        public override List<IDataIOChannel> GetAllChannels()
        {
            List<IDataIOChannel> channels = new List<IDataIOChannel>();

            // Add slots of every frame
            foreach (CricketFrame frame in Frames)
            {
                foreach (IDataIOChannel i in frame.Slots.Values)
                {
                    channels.Add(i);
                }
            }

            return channels;
        }

        /// <summary>
        /// Returns null when the frame or slot is missing or the stored slot is null. Otherwise it
        /// asks the updater using the slot's USB connection and module idents.
        /// </summary>
        public override CricketFlashModuleListing GetUpdatesAvailable(int frameID, int slotID, bool includeMatchingVersions, CricketUpdateTarget updateTypes)
        {
            // The frame is looked up by its FrameID.
            CricketFrame frame = GetFrame(frameID);
            if (frame != null && frame.Slots.ContainsKey(slotID))
            {
                CricketSlot slot = frame.Slots[slotID];
                if (slot != null)
                {
                    return updater.GetUpdatesAvailable(slot.USB, slot.ModuleIdents, includeMatchingVersions, updateTypes);
                }
            }
            return null;
        }

        #endregion

        #endregion
        #region IFrontPanelController Members

        /// <summary>
        /// Updates the Touch Panel with the new system data.
        /// </summary>
        public override void UpdateFrontPanel(FrontPanelDisplayCommand command)
        {
            WriteFrontPanelMessage(command);
            return;
        }

        /// <summary>
        /// Presentations go to frame 0 only, unlike commands, which WriteFrontPanelMessage sends to
        /// every frame.
        /// </summary>
        public override void UpdateFrontPanel(FrontPanelPresentation presentation)
        {
            CricketFrame frame = GetFrame(0);
            if (frame != null)
            {
                frame.UpdateFrontPanel(presentation);
            }
        }

        #endregion

        #region HDCP Key Programming

        /// <summary>
        /// Input slots need exactly 4 keys and output slots exactly 8. Any other count aborts
        /// before anything is programmed. Unknown slot types and null arguments return false. A
        /// failing port does not stop the others, but it makes the result false.
        /// </summary>
        public bool ProgramHDCPKeys(int frameID, int slotID, List<byte[]> preEncryptedKeys)
        {
            CricketSlot slot = getSlot(frameID, slotID);
            if (slot == null || preEncryptedKeys == null)
            {
                return false;
            }

            bool success = true;
            if (slot.SlotType == CricketSlotType.Input)
            {
                if (preEncryptedKeys.Count != 4)
                {
                    TraceQueue.Trace(string.Format("Expected 4 HDCP keys to be provided for cricket input. {0} keys were supplied.  Programming aborted", preEncryptedKeys.Count), TracingLevel.Warning, this);
                    return false;
                }

                foreach (InputCricketBase input in inputs)
                {
                    if (input.FrameID == frameID && input.SlotID == slotID)
                    {
                        // Two ports share each key: for example, port 4 uses key 2 and port 6 uses
                        // key 3.
                        int keyID = input.PortID / 2; // 0, 2, 4, 6
                        if (!input.ProgramHDCPKey(preEncryptedKeys[keyID]))
                        {
                            success = false;
                        }
                    }
                }
            }
            else if (slot.SlotType == CricketSlotType.Output)
            {
                if (preEncryptedKeys.Count != 8)
                {
                    TraceQueue.Trace(string.Format("Expected 8 HDCP keys to be provided for cricket output. {0} keys were supplied.  Programming aborted", preEncryptedKeys.Count), TracingLevel.Warning, this);
                    return false;
                }

                foreach (OutputBase output in outputs)
                {
                    OutputCricket crixOut = (OutputCricket)output;
                    if (crixOut.FrameID == frameID && crixOut.SlotID == slotID)
                    {
                        // Output keys are indexed directly by port ID, so port 7 uses the eighth
                        // key.
                        if (!crixOut.ProgramHDCPKey(preEncryptedKeys[crixOut.PortID]))
                        {
                            success = false;
                        }
                    }
                }
            }
            else
            {
                return false;
            }

            return success;
        }

        #endregion

        #region Input Settings

        /// <summary>
        /// Reads the slot's info block through a DataIO packet whose FrameID field carries the slot
        /// ID. A negative count, or one at or above the configured read poll limit, is treated as
        /// failure and returns null.
        /// </summary>
        public CricketSlotInfo GetSlotInfo(int frameID, int slotID)
        {
            CricketSlot slot = getSlot(frameID, slotID);
            if (slot != null)
            {
                DataIOPacket packet = new DataIOPacket();
                packet.FrameID = (byte)slotID;
                packet.PortID = 0;
                packet.ReadFlag = DataIOReadFlag.ReadData;
                packet.Location = 901;
                packet.Type = PacketType.ImageIO;
                packet.NumOfWords = 0x14;
                packet.RowAddr = 0;
                packet.StartColAddr = 1;
                int pollCount = 10;
                int pollWait = 10;
                int retryCount = 10;

                int writeCount = slot.ReadDataIOPacket(packet, pollWait, retryCount, pollCount);

                if (writeCount < 0 || writeCount >= DataIOProcessor.Settings.PromReadPollCount)
                {
                    string errMsg = string.Format("Failed to get UserData packet from slot {0} port 0", slotID);
                    TraceQueue.Trace(errMsg, TracingLevel.Warning, this);
                    return null;
                }

                return new CricketSlotInfo(packet);
            }
            return null;
        }

        /// <summary>
        /// Marks the caller's info as valid and rewrites fields on its own packet, so the caller's
        /// object is changed even when the write fails. It uses a longer poll wait and more retries
        /// than the read.
        /// </summary>
        public bool SetSlotInfo(int frameID, int slotID, CricketSlotInfo info)
        {
            CricketSlot slot = getSlot(frameID, slotID);
            if (info == null || slot == null)
            {
                return false;
            }

            info.IsDataValid = true;
            DataIOPacket packet = info.Packet;
            packet.Type = PacketType.ImageIO;
            packet.Location = 901;
            packet.NumOfWords = 0x14;
            packet.FrameID = (byte)(slot.SlotID);
            packet.PortID = 0;
            packet.WriteFlag = DataIOWriteFlag.WriteData;
            packet.StartColAddr = 1;
            int pollCount = 10;
            int pollWait = 100;
            int retryCount = 25;

            /* PERFORM WRITE */
            int writeCount = slot.WriteDataIOPacket(packet, pollWait, retryCount, pollCount);

            // Success is judged against the write poll limit rather than the read one.
            if (writeCount < 0 || writeCount >= DataIOProcessor.Settings.PromWritePollCount)
            {
                string errMsg = string.Format("Failed to write Slot info to slot {0} port 0", slotID);
                TraceQueue.Trace(errMsg, TracingLevel.Warning, this);
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Frames only receive a command that differs from the last one shown, so repeating the
        /// same command is not resent to hardware. The base method is called every time.
        /// </summary>
        public override void WriteFrontPanelMessage(FrontPanelDisplayCommand cmd)
        {
            
            if (cmd != LastFrontPanelMsg)
            {
                foreach (CricketFrame frame in Frames)
                {
                    frame.UpdateFrontPanel(cmd);
                }
            }
            base.WriteFrontPanelMessage(cmd);
        }

        /// <summary>
        /// Forwards frame 0's button events through the base notification unchanged.
        /// </summary>
        private void frame_FrontPanelButtonPressed(int portID, int buttonIndex, bool pressed)
        {
            OnFrontPanelButtonPressed(portID, buttonIndex, pressed);
        }

        /// <summary>
        /// The base handling runs first, then each current input receives the mode. Inputs created
        /// later do not receive it from this call.
        /// </summary>
        protected override void setHdcpModeOnInputs(HDCPMode mode)
        {
            base.setHdcpModeOnInputs(mode);
            inputs.ForEach((input) => input.SetHdcpMode(mode));
        }

        /// <summary>
        /// Every input receives the same connected-device list object.
        /// </summary>
        protected override void distributeHdcpKeysToInputs(HdcpConnectedDeviceInfo connectedDevices)
        {
            inputs.ForEach((input) => input.SetHdcpConnectedDeviceList(connectedDevices));
        }
    }
}
