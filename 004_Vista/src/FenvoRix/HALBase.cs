using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using Vista.Diagnostics;
using Vista.Drawing;
using Vista.Licensing;
using Vista.SystemManager;
using System.Diagnostics;

namespace FenvoRix
{
	/// <summary>
	/// Base class the HAL object;
    /// <para>
    /// The HAL is the software encapsulation for the overall Spyder hardware subsystem.  The
    /// HAL aggregates the Layers and Outputs.</para>
    /// <para>The HAL may be initialized with a particular hardware type, which determines what
    /// the hardware manages.  The hardware types include:</para>
    /// <para>HardwareType.MockSpyder:   All software, including hardware simulation.</para>
    /// <para>HardwareType.Spyder:       Hardware provisions for two optimized layers, and two optimized background layers.</para>
    /// <para>HardwareType.SDLspyder:    Future hardware provisions.  Not yet implemented.</para>
    /// <para>HardwareType.Cricket:      Future hardware provisions.  Implemented to varying capacities.</para>
    /// <para>See also LayerBase, OutputBase, Layer, OutputSpider and OutputSDL.</para>
	/// </summary>
	public class HALBase : MarshalByRefObject
    {
        #region Baseclass attributes

        protected Vista.SystemManager.SystemMgr sys;
        protected LayerCollection layers		= new LayerCollection();
		protected OutputCollection outputs		= new OutputCollection();
		protected PixelSpaceSortedList pixelSpaces = new PixelSpaceSortedList();
        protected SortedList<int, FrameConfig> frameConfigs = new SortedList<int, FrameConfig>();
        private Dictionary<int, Dictionary<int, Rectangle>> opMonOutputs = new Dictionary<int, Dictionary<int, Rectangle>>();

		protected Thread verticalIntervalInterrupt;
		protected AutoResetEvent verticalIntervalEvent = new AutoResetEvent(false);
		protected HardwareType type;
		protected string dataRoot				= String.Empty;

		protected int viHeight					= 1024;
        protected int viWidth;

        protected ushort layer0Transparency		= 255;
		protected ushort layer1Transparency		= 255;
		public  ArrayList Frames        {get {return frames;}}
		protected ArrayList frames				= new ArrayList();

        protected int lastFrames				= 0;
		protected int interruptsSinceBoot		= 0;

        protected int imageWidth;
		protected int imageHeight;

        protected VideoTimer simTimer;
		protected bool isGenlockEnabled			= false;
		protected bool isGenlocked				= false;

		protected bool odd						= false;

	    protected Thread hdcpProcessingThread;
        protected AutoResetEvent hdcpProcessingEvent = new AutoResetEvent(false);
        protected bool hdcpProcessingRunning;

        protected PerformanceCounter interruptCounter = new PerformanceCounter();
        protected PerformanceCounter missedInterruptCounter = new PerformanceCounter();
        protected PerformanceCounter phantomInterruptCounter = new PerformanceCounter();
        protected PerformanceCounter simulatorPulseCounter = new PerformanceCounter();

        protected CounterCreationDataCollection counterDatas = new CounterCreationDataCollection();
        protected CounterCreationData interrupt = new CounterCreationData();
        protected CounterCreationData missedInterrupt = new CounterCreationData();
        protected CounterCreationData phantomInterrupt = new CounterCreationData();
        protected CounterCreationData simulatorPulse = new CounterCreationData();

        private FrontPanelDisplayCommand lastFrontPanelMsg;
        public FrontPanelDisplayCommand LastFrontPanelMsg
        {
            get { return lastFrontPanelMsg; }
        }
   
        #endregion

        #region Events

        public event EventHandler InterlacedFrame;
		public event EventHandler ProgressiveFrame;
		public event EventHandler PromCompleted;
		public event EventHandler ImageCompleted;
        public event EventHandler ShutdownApp;

		#endregion

        #region Construct / Dispose
        public HALBase(Vista.SystemManager.SystemMgr sys, HardwareType type) : this (type)
        {
            this.sys = sys;
        }

		/// <summary>
        /// HALBAse is a base class constructed by specialized classes;
		/// Does not create any Layers or Outputs;
		/// </summary>
		public HALBase(HardwareType type)
		{
            // Counter installation can fail, for example without permission to create the
            // category. The exception is only logged, so the HAL still constructs.
            try
            {

                this.type = type;
                TraceQueue.Trace("Constructing", TracingLevel.Information, this);
                interrupt.CounterName = "Interrupt Counter";
                interrupt.CounterHelp = "Interrupts (real or simulated)";
                interrupt.CounterType = PerformanceCounterType.RateOfCountsPerSecond32;
                missedInterrupt.CounterName = "Missed Interrupt Counter";
                missedInterrupt.CounterHelp = "Missed Interrupts (real or simulated)";
                missedInterrupt.CounterType = PerformanceCounterType.NumberOfItems32;
                phantomInterrupt.CounterName = "Phantom Interrupt Counter";
                phantomInterrupt.CounterHelp = "Phantom Interrupts (real or simulated)";
                phantomInterrupt.CounterType = PerformanceCounterType.NumberOfItems32;
                simulatorPulse.CounterName = "Simulator Pulse Counter";
                simulatorPulse.CounterHelp = "Actual Simulator Pulse Speed";
                simulatorPulse.CounterType = PerformanceCounterType.RateOfCountsPerSecond32;

                counterDatas.Add(interrupt);
                counterDatas.Add(missedInterrupt);
                counterDatas.Add(phantomInterrupt);
                counterDatas.Add(simulatorPulse);
                // The category is only created when it is missing. An existing category is reused
                // as it stands, even if its counter set differs from counterDatas.
                if (!PerformanceCounterCategory.Exists("Spyder Interrupt Performance"))
                {
                    PerformanceCounterCategory.Create("Spyder Interrupt Performance", "Spyder Interrupt Performance Counters",
                        PerformanceCounterCategoryType.SingleInstance, counterDatas);
                }

                // Counters are opened writable (readOnly false) so they can be incremented. If
                // anything above throws, the fields keep the default instances created by the
                // parameterless constructor, which stay read-only, so every increment site skips
                // them.
                interruptCounter = new PerformanceCounter("Spyder Interrupt Performance", "Interrupt Counter", false);
                missedInterruptCounter = new PerformanceCounter("Spyder Interrupt Performance", "Missed Interrupt Counter", false);
                phantomInterruptCounter = new PerformanceCounter("Spyder Interrupt Performance", "Phantom Interrupt Counter", false);
                simulatorPulseCounter = new PerformanceCounter("Spyder Interrupt Performance", "Simulator Pulse Counter", false);
            }
            catch(Exception ex)
            {
                TraceQueue.Trace("Exception installing performance counters: " + ex.Message, TracingLevel.Warning, this);
            }
		}



        #endregion

        #region Properties
        #region PostLib API Properties
        /// <summary>
		/// The set of background and overlay decks controlled by the HAL;
		/// </summary>
		public virtual LayerCollection Layers 
		{
			get{return layers;}
			set{layers = value;}
		}

		/// <summary>
		/// The set of output channels and the key layer settings used to transmit the signals that tell the downstream
		/// encoding hardware how to utilize the set of frame data;
		/// </summary>
		public virtual OutputCollection Outputs 
		{
			get{return outputs;}
			set{outputs = value;}
		}

		/// <summary>
		/// The frame configurations known to the HAL;
		/// </summary>
		public virtual SortedList<int, FrameConfig> FrameConfigs
		{
			get{return frameConfigs;}
			set{frameConfigs = value;}
		}

		/// <summary>
		/// The root location of where the files are being stored;
		/// </summary>
		public string DataRoot
		{
			get{return dataRoot;}
			set{dataRoot = value;}
		}

		/// <summary>
		/// The number of interrupts that have occurred since the system booted;
		/// </summary>
				
		public int InterruptsSinceBoot
		{
			get {return interruptsSinceBoot;}
		}

		/// <summary>
		/// indicates whether the HAL is actively firing vertical interrupts as a means to simulate actual hardware;
		/// </summary>
		public virtual bool SimulatingInterrupt
		{
			get 
			{
				return (simTimer != null);
			}
			set
			{
				// Turning simulation off stops the timer and drops it. The interrupt thread then
				// keeps waiting, because it skips frames while simTimer is null.
				if(!value && simTimer != null)
				{
					simTimer.Stop();
					simTimer = null;
				}

				// Setting the property to true twice does not create a second timer or a second
				// Elapsed subscription.
				if(value && simTimer == null)
				{
					simTimer = new VideoTimer(5);
					simTimer.Elapsed += new EventHandler(timer_Elapsed);				
				}
				TraceQueue.Trace("Interrupt Simulating: " + value, TracingLevel.Information, this);
			}
		}


		/// <summary>
		/// indicates whether the Genlock feature can be enabled on the hardware;
		/// </summary>
		public virtual bool IsGenlockEnabled
		{
			get{return isGenlockEnabled;}
			set{isGenlockEnabled = value;}
		}



		/// <summary>
		/// indicates whether the Genlock feature is enabled on the hardware;
		/// </summary>
		public virtual  bool IsGenlocked
		{
			get{return isGenlocked;}
		}

        #endregion
        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the licensed options from the system license file;
        /// </summary>
        public virtual SpyderLicensedOptions GetLicensedOptions()
        {
            SpyderLicensedOptions options = new SpyderLicensedOptions();
            options.ProcessLicenseFile(true);
            return options;
        }

        #region PostLib

        /// <summary>
		/// Control the POST Phase;
		/// </summary>
		public virtual int Post()
		{
			TraceQueue.Trace("Posting Phase", TracingLevel.Information, this);
            // Only the all-software hardware (HardwareType.Virtual) builds its
            // demo layers and outputs and starts the simulated timer before the interrupt thread
            // starts.
            if (type == HardwareType.Virtual)
            {
                DemoPopulateFromFrameConfigs();
                SimulatingInterrupt = true;
            }
            StartupVerticalInterruptThread();
			WriteFrontPanelMessage(FrontPanelDisplayCommand.Status);
			return 0;
		}

		/// <summary>
		/// Control the POST Phase;
		/// </summary>
		public virtual int Post(object obj)
		{
			//using the CommonAPI class defined POST steps to a 'do nothing' function;
			//normal hardware POST usually overrides this function;
			WriteFrontPanelMessage(FrontPanelDisplayCommand.Status);
			return 0;
		}


		/// <summary>
        /// Start a high-priority thread for the HAL to simulated interrupts;
		/// </summary>
		public virtual void StartupVerticalInterruptThread()
		{
			//it is possible that a previous configuration was loaded, so unregister
			//any previously active tasks first
			if(verticalIntervalInterrupt != null)
			{
				ShutdownVerticalInterruptThread();
			}

            // The flag has to be set before the thread starts. Otherwise the new thread could read
            // false and exit at once.
            processingInterrupts = true;
			verticalIntervalInterrupt = new Thread(new ThreadStart(verticalIntervalInterruptEntry));
            verticalIntervalInterrupt.Name = "HAL Base Interrupt Processing Thread";
            verticalIntervalInterrupt.IsBackground = true;
			verticalIntervalInterrupt.Priority = ThreadPriority.Highest;			
			verticalIntervalInterrupt.Start();
		}

		
		/// <summary>
		/// Stop the high-prority thread that simulates interrupts;
		/// </summary>
		public virtual void ShutdownVerticalInterruptThread()
		{
            // The flag is cleared before the event is set, so the woken thread sees it and exits.
            // The thread gets 10 seconds to finish before it is aborted.
            processingInterrupts = false;

            if (verticalIntervalInterrupt != null)
			{
                if (verticalIntervalEvent != null) 
                {
                    verticalIntervalEvent.Set();
                }

                if (!verticalIntervalInterrupt.Join(10000))
                {
				    //need to ensure our polling thread is stopped in a Join fails
				    verticalIntervalInterrupt.Abort();
                }

				verticalIntervalInterrupt = null;
            }
        }
        #endregion

       

        #region HDCP Management

        public void ApplyHdcpMode()
        {
            //apply the mode from the config file, but only if HDCP is enabled on the software license
            HDCPMode mode = HDCPMode.Disabled;
            // Without sys or its config file, the mode stays Disabled.
            if (sys != null && sys.ConfigFile != null) 
            {
                mode = sys.ConfigFile.HDCPMode;
            }

            SpyderLicensedOptions options = GetLicensedOptions();
            // A mode from the config file only applies when the license reports HDCP. Otherwise it
            // falls back to Disabled and the full disable path runs.
            if (mode != HDCPMode.Disabled) {
                if (options == null || !options.HDCP) {
                    TraceQueue.Trace("HDCP is enabled in the config file, but is not enabled in the system license.  Disabling HDCP support.", TracingLevel.Warning, this);
                    mode = HDCPMode.Disabled;
                }
            }

            // When disabling, the monitor thread is stopped before the outputs and inputs are
            // switched off. When enabling, the thread is started only after both sides are
            // enabled.
            if (mode == HDCPMode.Disabled) {
                shutdownHdcpMonitorThread();
                setHdcpModeOnOutputs(HDCPMode.Disabled);
                setHdcpModeOnInputs(HDCPMode.Disabled);
            } else if (mode == HDCPMode.Enabled) {
                setHdcpModeOnOutputs(HDCPMode.Enabled);
                setHdcpModeOnInputs(HDCPMode.Enabled);
                startupHdcpMonitorThread();
            } else if (mode == HDCPMode.EngineeringTestMode) {
                setHdcpModeOnOutputs(HDCPMode.Disabled);
                setHdcpModeOnInputs(HDCPMode.Enabled);
                shutdownHdcpMonitorThread();
            }
        }

        protected virtual void startupHdcpMonitorThread()
        {
            // Any running worker is stopped first, so only one worker ever waits on
            // hdcpProcessingEvent.
            shutdownHdcpMonitorThread();

            hdcpProcessingRunning = true;
            hdcpProcessingThread = new Thread(new ThreadStart(hdcpProcessingWorker));
            hdcpProcessingThread.Name = "HDCP Process Monitor";
            hdcpProcessingThread.IsBackground = true;
            hdcpProcessingThread.Start();
            // The event is set after the thread starts, so the first key refresh runs right away
            // instead of waiting for an external trigger.
            hdcpProcessingEvent.Set();
        }

        public virtual void shutdownHdcpMonitorThread()
        {
            // The flag is cleared before the event is set, so the woken worker exits on its
            // running check instead of refreshing keys once more.
            hdcpProcessingRunning = false;
            if (hdcpProcessingThread != null) {
                hdcpProcessingEvent.Set();
                if (!hdcpProcessingThread.Join(10000)) {
                    hdcpProcessingThread.Abort();
                }
                hdcpProcessingThread = null;
            }
        }

        protected virtual void hdcpProcessingWorker()
        {
            while (hdcpProcessingRunning) {
                hdcpProcessingEvent.WaitOne();

                if (hdcpProcessingRunning == false) {
                    break;
                }

                //poll the outputs to determine if any of them are being managed hdcp.  Any that are should produce keys
                //aggregate all keys into one complete list then push it back to all of the inputs;
                TraceQueue.Trace("Beginning HDCP Key list refresh", TracingLevel.Information, this);

                HdcpConnectedDeviceInfo connectedDevices = new HdcpConnectedDeviceInfo();
                foreach (OutputBase output in outputs) {
                    // Change detection is cleared before the keys are collected, so a change that
                    // happens during collection can trigger the next refresh.
                    output.ClearHdcpChangeDetection();
                    connectedDevices.Add(output.CollectHdcpKeys(), true);
                }

                //increment depth by one to account for the fact that we have to go through another layer to get to the sources;
                //this is the top of the stack for a tree (so this heirarchy incremental depth) 
                connectedDevices.RepeaterDepth = connectedDevices.RepeaterDepth + 1; 

                distributeHdcpKeysToInputs(connectedDevices);
            }
        }

        protected virtual void setHdcpModeOnInputs(HDCPMode mode)
        {
            foreach (LayerBase layer in layers) {
                layer.SetHdcpMode(mode);
            }
        }

        protected virtual void setHdcpModeOnOutputs(HDCPMode mode)
        {
            foreach (OutputBase output in outputs) {
                output.SetHdcpMode(mode);
            }
        }

        protected virtual void distributeHdcpKeysToInputs(HdcpConnectedDeviceInfo connectedDevices)
        {
            foreach (LayerBase layer in layers) {
                layer.SetHdcpConnectedDeviceList(connectedDevices);
            }
        }

        #region Helper Method

        /// <summary>
        /// Gets a list of all PGM and PVW byte fill layers. This is useful where the extra properties of a layer 
        /// are not needed and the memory savings of not calling the whole LayerCollection property is desired. 
        /// </summary>
        /// <returns></returns>
        public virtual List<LayerBase> GetPgmAndPvwLayers()
        {
            List<LayerBase> bdLayers = new List<LayerBase>();

            // Each program layer is followed directly by its preview layer, if it has one. A layer
            // without a preview contributes one entry.
            foreach (LayerBase layer in this.layers)
            {
                bdLayers.Add(layer);

                if (layer.PreviewLayer != null)
                    bdLayers.Add(layer.PreviewLayer);
            }

            return bdLayers;
        }
        #endregion

        #endregion

        #region ConfigLib

        /// <summary>
		/// Control the Config Phase;  Called to apply configuration of the setup file;
		/// </summary>
		public virtual int Config()
		{
			TraceQueue.Trace("Configure Phase", TracingLevel.Information, this);
			return 0;
		}


		/// <summary>
		/// Control the Config Phase; Called to apply user decisions to the hardware so that it is ready for checkin;
		/// </summary>
		public virtual int Program()
		{
			TraceQueue.Trace("Program Phase", TracingLevel.Information, this);
			return 0;
		}

		/// <summary>
		/// Control the AppInit Phase;  Called to apply doubly buffered setup parameters to the visible hardware buffers;
		/// </summary>

        public virtual void AppInit()
        {
            TraceQueue.Trace("App Init Phase", TracingLevel.Information, this);

            writeBackgroundLayers();

            foreach (LayerBase layer in layers)
            {
                //Add event handlers to background layer^MS
                if (layer.IsBackground)
                {
                    // Only background layers with ID 0 or 1 get these handlers, which matches the
                    // two transparency fields.
                    if (layer.LayerID == 0 || layer.LayerID == 1) // only the first two layer are background layers^MS
                    {
                        // The handler is removed before it is added, so calling AppInit more than
                        // once never subscribes the same handler twice.
                        layer.BackgroundLayerUpdated -= new EventHandler(layer_BackgroundLayerUpdated);
                        layer.BackgroundLayerUpdated += new EventHandler(layer_BackgroundLayerUpdated);

                        layer.StillLoaded -= new EventHandler(layer_StillLoaded);
                        layer.StillLoaded += new EventHandler(layer_StillLoaded);
                        
                    }
                }
            }

            WriteFrontPanelMessage(FrontPanelDisplayCommand.Status);
        }
        
        protected void layer_StillLoaded(object sender, EventArgs e)
        {
            LayerBase layer = sender as LayerBase;
            string layerData = string.Empty;

            if (layer != null)
            {
                layerData = layer.ToString();
            }

            TraceQueue.Trace("Still Loaded on background Layer " + layerData, TracingLevel.Information, this);

            fireImageComplete();
        }
        #endregion

        #region Shutdown

        /// <summary>
		/// Control the Shutdown Phase; Called to clean-up internal data and data structures; properly release hardware resources;
		/// </summary>
		public virtual void Shutdown()
		{
			// The interrupt thread stops before the layers shut down, so no
			// VerticalIntervalHandler runs on a layer that is being shut down.
			ShutdownVerticalInterruptThread();
			foreach(LayerBase layer in layers)
			{
				layer.Shutdown();
			}
			layers.Clear();

			foreach(OutputBase output in outputs)
			{
				output.Shutdown();
			}

			outputs.Clear();
		}
        #endregion
		
		//Lots of garbage collection here for events
		/// <summary>
		/// Clears all event handlers to enable garbage collection;
		/// </summary>
		public void ClearVerticalIntervalEventHandlers()
		{
			// Setting the events to null drops every subscriber, so the HAL no longer keeps those
			// objects reachable.
			if(ProgressiveFrame != null)
			{
				ProgressiveFrame = null;
			}

			if(InterlacedFrame != null)
			{
				InterlacedFrame = null;
			}
		}

		//caution.  this HAL base instance does include an event handler for VTB driven progressive-scan notification
		//derived class instances may provide wholesale replacements for this handler if hardware support is to be overridden;
		//may also register additional code to the existing registered code extensions during an OnProgressiveFrame event if needed;
		//by convention, the registered OnProgressiveFrame event handler is set to THIS_TICK TO NEXT_TICK timing for hardware force-sync reasons;

		/// <summary>
		/// Returns the total progressive frames from the device since boot;
		/// </summary>
		public ulong ProgressiveFramesElapsedSinceBoot
		{
			get
			{
				return (ulong)interruptsSinceBoot;
			}
		}

		/// <summary>
		/// Returns the total microseconds from the device since boot, -OR- 0 if hardware is real time rather than simulated; 
		/// </summary>
		public ulong MicrosecondsElapsedSinceBoot
		{
			get
			{
				// This reports 0 whenever simulation is off.
				if(simTimer != null)
				{
					return (ulong)simTimer.Microseconds;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Return the total interlaced frames since boot;
		/// </summary>
		public virtual ulong InterlacedFramesElapsedSinceBoot
		{
			get
			{
				// Interlaced frames are half the progressive count, with integer division. For
				// example, 7 progressive frames give 3.
				return ProgressiveFramesElapsedSinceBoot/2;
			}
		}


        protected bool processingInterrupts;
        
        
        //main entry function for simulation high-priority task
		//caution.  overriding this base class function discards core vavlue of this object;
        protected virtual void verticalIntervalInterruptEntry()
		{
			// The first read sets the starting frame count. Each later wake-up compares the
			// timer's fresh count against lastFrames, not against this local value.
			int frames = (simTimer != null) ? (int)simTimer.ElapsedFrames60hz : lastFrames;

			//We have to process all the delta frames (if any);
			//the sync of the queue to the physical output is as good as the race condition allows;
            while (processingInterrupts)
            {
                // The timer only sets an AutoResetEvent. Several pulses that arrive before this
                // thread wakes merge into one wake-up, so the inner loop below has to drain every
                // frame that elapsed since lastFrames.
                verticalIntervalEvent.WaitOne();

                //just in case.. so we don't keep doing stuff
                if (!processingInterrupts)
                {
                    break;
                }

                try
                {
                    //1. calculate elapsed motion since last signal
                    try
                    {
                        // The timer is set to null when interrupt simulation is switched off. The
                        // continue keeps the thread waiting instead of reading from a timer that
                        // no longer exists.
                        if (simTimer == null) { continue; }
                        frames = (int)simTimer.ElapsedFrames60hz;
                    }
                    catch
                    {
                        TraceQueue.Trace("Exception in Getting Frames or Smoothing", TracingLevel.Error, this);
                    }

                    try
                    {
                        /*if we are more than 10 frames off, lets just catch up the process
                         * that way if we get hung doing an I/O or otherwise delaying, we will not 
                         * be thrashed by the commands */
                        if (Math.Abs(lastFrames - frames) > 10)
                        {
                            TraceQueue.Trace("Time Correction " + (lastFrames - frames), TracingLevel.Information, this);
                            lastFrames = frames;
                            continue;
                        }
                    }
                    catch
                    {
                        TraceQueue.Trace("Exception sanity checking", TracingLevel.Information, this);
                    }

                    //write out phantom counts if this is to be a duplicate of the last pulse
                    if (lastFrames == frames)
                    {
                        if (!phantomInterruptCounter.ReadOnly)
                        {
                            phantomInterruptCounter.Increment();
                        }
                        continue;
                    }


                    // One pass runs per elapsed frame. For example, lastFrames 100 and frames 103
                    // runs three passes, and lastFrames ends at 103.
                    while (lastFrames < frames)
                    {
                        try
                        {

                            // Counters left read-only, for example when counter setup failed in
                            // the constructor, are skipped instead of throwing on every frame.
                            if (!interruptCounter.ReadOnly)
                            {
                                interruptCounter.Increment();
                            }
                            //write out missed interrupt counts if more than one interrupt has elapsed since last than frames
                            //has been updated
                            if (frames > lastFrames + 2)
                            {
                                if (!missedInterruptCounter.ReadOnly)
                                {
                                    missedInterruptCounter.Increment();
                                }
                            }
                        }
                        catch
                        {
                            TraceQueue.Trace("Exception Interrupt Performance Counters", TracingLevel.Error, this);
                        }

                        //2. update HAL model of hardware
                        try
                        {
                            // Layers are pulsed before ProgressiveFrame fires, so subscribers see
                            // the state after this frame's update.
                            foreach (LayerBase layer in layers)
                            {
                                layer.VerticalIntervalHandler();
                            }
                        }
                        catch
                        {
                            TraceQueue.Trace("Exception in Layer Pulse Loop", TracingLevel.Error, this);
                        }

                        //3. fire progressive event
                        try
                        {
                            if (ProgressiveFrame != null)
                            {
                                ProgressiveFrame(null, null);
                            }
                        }
                        catch
                        {
                            TraceQueue.Trace("Exception in ProgressiveFrame Subscriber", TracingLevel.Error, this);
                        }
                        try
                        {
                            //3. if every 2nd frame, fire interlaced event
                            if (odd)
                            {
                                if (InterlacedFrame != null)
                                {
                                    InterlacedFrame(null, null);
                                }

                                // Operator-monitor overlays are only recomputed on the interlaced
                                // branch, not on every progressive frame.
                                updateOverlays();
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceQueue.Trace(ex.GetType().Name + " in Interlaced Frame Subscriber: " + ex.Message, TracingLevel.Error, this);
                        }

                        lastFrames++;
                    }

                    // Both of these advance once per wake-up that had new frames, not once per
                    // frame. ProgressiveFramesElapsedSinceBoot therefore counts wake-ups.
                    odd = !odd;
                    interruptsSinceBoot++;
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace(ex.GetType().Name + " in Vertical Interval Interrupt Subscriber: " + ex.Message, TracingLevel.Error, this);
                }
            
            }
		}

		//fill-in the basic layers and configuration details so that demo mode works;
		//caution.  overriding this base class function discards core value of the object;
		public virtual void DemoPopulateFromFrameConfigs()
		{
            // The system configuration is loaded only when no frame configs exist yet. A
            // Spyder_365 frame 0 is added only if loading still finds none.
            if (sys.FrameConfigs.Count == 0)
            {
                sys.Load();
            }

            if (sys.FrameConfigs.Count == 0)
            {
                FrameConfig fc = new FrameConfig();
                fc.Model = SpyderModels.Spyder_365;
                sys.AddFrameConfig(0, fc);
            }
            
            foreach (LayerBase layer in layers)
            {
                layer.Shutdown();
            }
            // All existing layers are shut down and cleared before rebuilding, so demo population
            // can run repeatedly.
            layers.Clear();

            // The two background layers are added first so they take layer IDs 0 and 1. Every demo
            // layer added after them gets layers.Count as its ID.
            LayerBase bkg1 = new LayerBase(sys, 0, 0);
            bkg1.IsBackground = true;
            layers.Add(bkg1);
            LayerBase bkg2 = new LayerBase(sys, 0, 1);
            bkg2.IsBackground = true;
            layers.Add(bkg2);


			
			foreach (OutputBase output in outputs)
			{
				output.Shutdown();
			}

			outputs.Clear();

            ModelInfo modelInfo;
            foreach (FrameConfig fc in FrameConfigs.Values)
            {
                modelInfo = fc.ModelInfo;
                if (modelInfo == null)
                {
                    // The model lookup falls back in order: the frame's own ModelInfo, then its
                    // Model enum, then Spyder_344.
                    modelInfo = SpyderModel.GetByEnum(fc.Model);
                }
                if (modelInfo == null)
                {
                    modelInfo = SpyderModel.Spyder_344;
                }
                if (modelInfo.HardwareType == HardwareType.Cricket)
                {
                    addDemoChannels(fc, typeof(Vista.SystemManager.Cricket.LE.LayerCricketBase), modelInfo.Layers);
                    addDemoChannels(fc, typeof(OutputBaseCricketLE), modelInfo.UniOutputs);
                }
                else
                {
                    addDemoChannels(fc, typeof(LayerBase), modelInfo.Layers);
                    addDemoChannels(fc, typeof(OutputBaseSpider), modelInfo.UniOutputs);
                    addDemoChannels(fc, typeof(OutputBaseDX4), modelInfo.DX4Boards);
                }
            }
		}

        private void addDemoChannels(FrameConfig config, Type type, int count)
        {
            // Layer IDs and output IDs come from the running collection counts, so they stay
            // unique and sequential across all frames. A Cricket output also receives i, its index
            // within this frame.
            for (int i = 0; i < count; i++)
            {
                if (type == typeof(Vista.SystemManager.Cricket.LE.LayerCricketBase))
                {
                    Vista.SystemManager.Cricket.LE.LayerCricketBase cricket = new Vista.SystemManager.Cricket.LE.LayerCricketBase(sys, config.FrameID, layers.Count, false);
                    cricket.FrameConfig = config;
                    layers.Add(cricket);
                }
                else if (type == typeof(LayerBase))
                {
                    LayerBase layer = new LayerBase(sys, config.FrameID, layers.Count);
                    layer.FrameConfig = config;
                    layers.Add(layer);
                }
                else if (type == typeof(OutputBaseCricketLE))
                {
                    OutputBaseCricketLE output = new OutputBaseCricketLE(outputs.Count, config.FrameID, i);
                    output.FrameConfig = config;
                    outputs.Add(output);
                }
                else if (type == typeof(OutputBaseSpider))
                {
                    OutputBaseSpider output = new OutputBaseSpider(outputs.Count);
                    output.FrameConfig = config;
                    outputs.Add(output);
                }
                else if (type == typeof(OutputBaseDX4))
                {
                    OutputBaseDX4 output = new OutputBaseDX4(outputs.Count);
                    output.FrameConfig = config;
                    outputs.Add(output);
                }
            }
        }
		#region Timer Routine
        private void timer_Elapsed(object sender, EventArgs e)
		{
			verticalIntervalEvent.Set();
            if (!simulatorPulseCounter.ReadOnly)
            {
                simulatorPulseCounter.Increment();
            }

		}

		#endregion
        /// <summary>
        /// When the height is not forced, forcedVIHeight is still the starting minimum. The height
        /// becomes the larger of it and the FrameAOR height of every renew-master frame.
        /// </summary>
        public virtual void SetVIHeight(bool forceSpecificHeight, int forcedVIHeight, bool useCompatibleHeightStep, bool forceUpdate)
        {
            int height = forcedVIHeight;
            if (!forceSpecificHeight) {
                foreach (FrameConfig config in frameConfigs.Values) {
                    if (config.IsRenewMaster && config.FrameAOR.Height > height) {
                        height = config.FrameAOR.Height;
                    }
                }

                // This falls back to the pixel-space output boundary only when neither the forced
                // value nor any renew-master frame gave a height.
                if (height == 0) {
                    Rectangle output = sys.PixelSpaces.GetOutBoundryRect();
                    height = output.Height;
                }

                if (useCompatibleHeightStep) {
                    height = GetSteppedVIHeight(height);
                }
            }

            // The width is recomputed from the new height before the push, so the hardware always
            // receives a matching pair. Without forceUpdate, an unchanged height sends nothing.
            if (viHeight != height || forceUpdate) {
                viHeight = height;
                viWidth = GetVIWidth();
                PushVIHeightToHardware();
            }
        }

		// Caution:  overriding this base class function discards core value of the object;
        protected virtual void PushVIHeightToHardware() { }

        protected virtual int GetSteppedVIHeight(int viHeight)
        {
            return viHeight;
        }

		/// <summary>
		/// returns the VI Width of this device, added to support more generic LayerBase initialization;
		/// </summary>
		public virtual int GetVIWidth()
		{
			// viHeight must be nonzero, or this divides by zero. For example, the default height
			// of 1024 gives a width of 6445, with integer division dropping the remainder.
			return 6600000 / viHeight;
		}


		/// <summary>
		/// Returns the config of the output at the id if it is a Spider or DX4 output, or null
		/// </summary>
		public virtual OutputConfigBase GetOutputConfig(int id)
		{
			OutputBase output = GetOutput(id);
            if (output is OutputBaseSpider) {
                return (output as OutputBaseSpider).Config;
            } else if (output is OutputBaseDX4) {
                return (output as OutputBaseDX4).Config;
            } else {
                return null;
            }
		}

		/// <summary>
		/// Returns the Number of Layers in the System;  Does not count Pandaloop-specific virtual layers;
		/// </summary>
		public virtual int GetLayerCount()
		{
			return layers.Count;
		}

		/// <summary>
		/// Returns the layer at the index, if it exists.
		/// </summary>
        public virtual LayerBase GetLayer(int index)
        {
            try
            {
                if (index <= layers.Count)
                    return layers[index];
                else
                    return null;
            }
            catch
            {
                return null;
            }
        }

		/// <summary>
		/// Returns the Output at the Index if it exists; 
		/// </summary>
		public virtual OutputBase GetOutput(int id)
		{
			if(id < outputs.Count)
			{
				return outputs[id];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the number of outputs allocated if possible, or zero
		/// </summary>
		/// <returns></returns>
		public virtual int GetOutputCount()
		{
			if(outputs != null)
			{
				return outputs.Count;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
        /// Clears the IP Address of every frame config and fills in any empty frame, program and preview AOR;
		/// </summary>
        public virtual void ValidateFrameConfigs()
        {

            //sanity control.  Clears every frame's IP Address, and Defines an FAOR
            foreach (FrameConfig cfg in FrameConfigs.Values)
            {
                // Every frame's IP address is cleared on each validation.
                cfg.IPAddress = string.Empty;
                // FrameAOR is filled in first so that empty program and preview AORs copy the
                // default rather than an empty rectangle.
                if (cfg.FrameAOR.IsEmpty)
                {
                    setDefaultAOR(cfg);
                }

                if (cfg.ProgramAOR.IsEmpty)
                {
                    cfg.ProgramAOR = cfg.FrameAOR;
                }

                if (cfg.PreviewAOR.IsEmpty)
                {
                    cfg.PreviewAOR = cfg.FrameAOR;
                }
            }
        }



        #region Events

        protected void fireProgressive()
        {
            if (ProgressiveFrame != null)
            {
                ProgressiveFrame(null, null);
            }
        }

        protected void fireInterlaced()
        {
            if (InterlacedFrame != null)
            {
                InterlacedFrame(null, null);
            }
        }

        #endregion

        #region Background Layer Illustration

        public virtual void LoadImageToBackgroundLayer(int frameID, int layerID, string fileName)
        {
        }
        public virtual void ClearBackgroundStills()
        {
        }

        #region Background Layer Event Handler

        protected void layer_BackgroundLayerUpdated(object sender, EventArgs e)
        {
            LayerBase layer = sender as LayerBase;

            if (layer != null)
            {
                // Only layers 0 and 1 feed the two stored background transparency values. Other
                // layers that raise this event are ignored.
                if (layer.LayerID < 2)
                {
                    if (layer.LayerID == 0)
                    {
                        // The layer's transparency is inverted into the low byte before it is
                        // written. For example, a transparency of 64 (0x40) is stored as 191
                        // (0xBF), and 255 is stored as 0.
                        layer0Transparency = (ushort)(~layer.Transparency & 0x00ff);
                    }
                    else
                    {
                        layer1Transparency = (ushort)(~layer.Transparency & 0x00ff);
                    }
                    writeBackgroundLayers();
                }
            }
        }

        protected void fireImageComplete()
        {
            if (ImageCompleted != null)
            {
                ImageCompleted(this, new EventArgs());
            }
        }

        protected void firePromComplete()
        {
            if (PromCompleted != null)
            {
                PromCompleted(this, new EventArgs());
            }
        }
        protected virtual void writeBackgroundLayers()
        {
        }

        #endregion
        #endregion

        #region Performance Evaluation

        public virtual string WindowWriteSpeed(int count)
        {
            string message = string.Empty;

            // This uses the layer at index 2, the first layer after the two backgrounds. A
            // collection with fewer than three layers throws here.
            LayerBase layer = layers[2];
            if (layer != null)
            {
                DateTime startTime;
                DateTime endTime = DateTime.Now;

                // Each pass applies an empty KeyFrame and pulses the layer once, so the elapsed
                // time covers both steps.
                for (int i = 0; i < count; i++)
                {
                    layer.ApplyKeyFrame(new KeyFrame());
                    layer.VerticalIntervalHandler();
                }

                startTime = DateTime.Now;
                TimeSpan totalTime = startTime - endTime;
                message = "Window Write Speed " + count + " writes in " + totalTime.TotalMilliseconds + " ms";

                TraceQueue.Trace(message, TracingLevel.Information, this);
            }
            return message;
        }

        public virtual string PixelsWriteSpeed(int count)
        {
            string message;
            message = "Pixel writing is HAL specific and must be overriden";
            return message;
        }

        public virtual void SetBackgroundImageSize(int width, int height)
        {
        }

        public virtual void SetBackgroundImageSize(int frameID, int width, int height)
        {

        }

        #endregion

        public virtual void AutoUpdateBinaries()
        {

        }

        public virtual void AutoUpdateBinaries(bool doAll)
        {

        }

        public virtual void EraseAllProms()
        {
        }

        public void PerformShutdownApp()
        {
            if(ShutdownApp != null)
            {
                ShutdownApp(this, EventArgs.Empty);
            }
        }

        public virtual void WriteFrontPanelMessage(FrontPanelDisplayCommand cmd)
        {
            lastFrontPanelMsg = cmd;
        }

        public virtual bool FirmwareOperationInProgress
        {
            get
            {
                // Only the begin commands count as in progress. Any later front-panel message ends
                // the state.
                switch(LastFrontPanelMsg)
                {
                    case FrontPanelDisplayCommand.FirmwareUpdateBegin:
                    case FrontPanelDisplayCommand.ErasePromsBegin:
                        return true;
                    default:
                        return false;
                }
            }
        }

        protected ArrayList getOverlayDefinitions(OutputBase output)
        {
            ArrayList overlays = new ArrayList();
            overlays.Clear();

            if (output is OutputBaseSpider)
            {
                Rectangle rect;
                // This walks the layers through sys.HAL rather than this instance's own
                // collection. It also does not filter by renew-master frame, unlike
                // getOverLayDefinitions.
                foreach (LayerBase layer in sys.HAL.Layers)
                {
                    try
                    {
                        if (layer.IsBackground || !layer.IsVisible)
                        {
                            continue;
                        }

                        rect = overlayRect(layer, output as OutputBaseSpider);

                        // Rectangle.Empty means the layer failed overlayRect's filter and is not
                        // drawn. Overlay indices are LayerID - 2 because IDs 0 and 1 are the
                        // background layers.
                        if (rect != Rectangle.Empty)
                        {
                            overlays.Add(new OutputOverlay(rect, layer.LayerID - 2));
                        }
                    }
                    catch
                    {
                        TraceQueue.Trace("Exception getting overlay definitions", TracingLevel.Error, this);
                    }
                }
            }
            return overlays;
        }

        protected Rectangle overlayRect(LayerBase layer, OutputBaseSpider output)
        {
            Rectangle r = Rectangle.Empty;

            if (layer != null && !layer.IsBackground && layer.IsVisible && layer.PixelSpace != null && !layer.IsMixingOff)
            {
                // A pixel-space scale of exactly 1.0 selects the program (PGM) monitor region. Any
                // other scale selects the preview (PVW) region.
                if (layer.PixelSpace.Scale == 1.0f)     // PGM ////////////////////////////////////////////////
                {
                    // The scale factor is the width ratio of destination to source, and it is
                    // applied to both axes. For example, a 640-wide destination and a 1920-wide
                    // source give 1/3, so a layer at X 300 maps to X 100 plus the destination X.
                    float ratio = (float)output.Config.OpMonProgramDest.Width / output.Config.OpMonProgramSource.Width;

                    r = layer.GetAbsoluteRectangle();
                    r.X = (int)Math.Round(r.X * ratio) + output.Config.OpMonProgramDest.X;
                    r.Y = (int)Math.Round(r.Y * ratio) + output.Config.OpMonProgramDest.Y;
                    r.Width = (int)Math.Round(r.Width * ratio);
                    r.Height = (int)Math.Round(r.Height * ratio);

                    // The clamps run in this order: trim the bottom, push X to at least 4 and Y to
                    // at least 1 (shrinking the size by the amount moved), keep the origin at
                    // least 6 pixels above the bottom and 20 pixels left of the right edge, trim
                    // the right side, then enforce a minimum size of 6x6. Because the minimum size
                    // is applied last, the result can extend past the destination edge.
                    int h = output.Config.OpMonProgramDest.Y + output.Config.OpMonProgramDest.Height;
                    if (r.Y + r.Height > h)
                    {
                        r.Height = h - r.Y;
                    }

                    if (r.X < 4)
                    {
                        // X is negative or small here, so adding it shrinks the width by the
                        // amount the left edge is pulled in.
                        r.Width = r.Width + r.X;
                        r.X = 4;
                    }

                    if (r.Y < 1)
                    {
                        r.Height = r.Height + r.Y;
                        r.Y = 1;
                    }

                    if (r.Y > output.Config.OpMonProgramDest.Y + output.Config.OpMonProgramDest.Height - 6)
                    {
                        r.Y = output.Config.OpMonProgramDest.Y + output.Config.OpMonProgramDest.Height - 6;
                    }

                    if (r.X > output.Config.OpMonProgramDest.X + output.Config.OpMonProgramDest.Width - 20)
                    {
                        r.X = output.Config.OpMonProgramDest.X + output.Config.OpMonProgramDest.Width - 20;
                    }

                    int w = output.Config.OpMonProgramDest.X + output.Config.OpMonProgramDest.Width;
                    if (r.X + r.Width > w)
                    {
                        r.Width = w - r.X;
                    }

                    if (r.Height < 6)
                    {
                        r.Height = 6;
                    }

                    if (r.Width < 6)
                    {
                        r.Width = 6;
                    }
                }
                else        // PVW ////////////////////////////////////////////////////////////////////////////////////
                {
                    float ratio = (float)output.Config.OpMonPreviewDest.Width / output.Config.OpMonPreviewSource.Width;

                    r = layer.GetAbsoluteRectangle();
                    // Unlike the program path, the preview path subtracts the source origin before
                    // scaling, because the preview source can start at a nonzero position.
                    r.X = (int)Math.Round((r.X-output.Config.OpMonPreviewSource.X)*ratio) + output.Config.OpMonPreviewDest.X;
                    r.Y = (int)Math.Round((r.Y-output.Config.OpMonPreviewSource.Y) * ratio) + output.Config.OpMonPreviewDest.Y;
                    r.Width = (int)Math.Round(r.Width * ratio);
                    r.Height = (int)Math.Round(r.Height * ratio);

                    int h = output.Config.OpMonPreviewDest.Y + output.Config.OpMonPreviewDest.Height;
                    if (r.Y + r.Height > h)
                    {
                        r.Height = h - r.Y;
                    }

                    if (r.X < 4)
                    {
                        r.Width = r.Width + r.X;
                        r.X = 4;
                    }

                    int opY = output.Config.OpMonPreviewDest.Y;
                    // A rectangle starting within 6 pixels of the top of the preview region is
                    // snapped to one pixel below that top, and its height changes by the distance
                    // to the top.
                    if (r.Y < opY + 6)
                    {
                        r.Height = r.Height + (r.Y - opY);
                        r.Y = opY + 1;
                    }

                    if (r.Y > output.Config.OpMonPreviewDest.Y + output.Config.OpMonPreviewDest.Height - 6)
                    {
                        r.Y = output.Config.OpMonPreviewDest.Y + output.Config.OpMonPreviewDest.Height - 6;
                    }

                    if (r.X > output.Config.OpMonPreviewDest.X + output.Config.OpMonPreviewDest.Width - 20)
                    {
                        r.X = output.Config.OpMonPreviewDest.X + output.Config.OpMonPreviewDest.Width - 20;
                    }

                    int w = output.Config.OpMonPreviewDest.X + output.Config.OpMonPreviewDest.Width;
                    if (r.X + r.Width > w)
                    {
                        r.Width = w - r.X;
                    }

                    if (r.Height < 6)
                    {
                        r.Height = 6;
                    }

                    if (r.Width < 6)
                    {
                        r.Width = 6;
                    }

                    // These final lower bounds keep the origin positive even when the preview
                    // destination sits at the top-left corner.
                    if (r.X < 1)
                    {
                        r.X = 1;
                    }

                    if (r.Y < 1)
                    {
                        r.Y = 1;
                    }
                }
            }
            return r;
        }

        protected ArrayList getOverLayDefinitions(OutputBaseSpider output)
        {
            ArrayList overLays = new ArrayList();
            
            Rectangle rect;
            foreach(LayerBase layer in layers)
            {
                // A layer only gets an overlay on outputs in the same renew-master frame. Layers
                // or outputs without a FrameConfig are skipped.
                if (layer.FrameConfig != null && output.FrameConfig != null && layer.FrameConfig.RenewMasterFrameID == output.FrameConfig.RenewMasterFrameID)
                {
                    try
                    {
                        if (!layer.IsBackground && layer.IsVisible)
                        {
                            rect = overlayRect(layer, output);

                            if(rect != Rectangle.Empty)
                            {
                                overLays.Add(new OutputOverlay(rect, layer.LayerID - 2));
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return overLays;
        }

        /// <summary>
        /// One of the reasons for having the concept of Renewmasters within a HALfw was to
        /// allow for a single entity to keep track of all of this tomfoolery.  
        /// 
        /// The Overlays should need their own appropriate RMfw ID for mixing into enough
        /// detail to send back to their layers.  
        /// 
        /// This needs more unification.
        /// </summary>
        protected void updateOverlays()
        {
			// The output dictionaries are rebuilt on every call. An OpMon output with no matching
			// layers still gets an empty dictionary applied below, which clears any stale
			// overlays.
			opMonOutputs.Clear();
			//for all outputs, 
			//create a new opmonOverlays dictionary
            foreach (OutputBase output in outputs)
            {
                if (output is OutputBaseSpider)
                {
                    OutputBaseSpider outputBase = output as OutputBaseSpider;
                    if (outputBase.Config != null && outputBase.Config.Mode == OutputMode.OpMon && outputBase.FrameConfig != null)
                    {
                        // The output ID becomes the key, and it is later used as an index into
                        // outputs. This relies on each output's ID matching its position in the
                        // collection.
                        opMonOutputs.Add(outputBase.ID, new Dictionary<int, Rectangle>());
                    }
                }
            }

            // With no OpMon output configured, nothing is applied at all.
            if (opMonOutputs.Count == 0)
                return;

			//make sure overlay is on globally
			if(sys!=null && sys.OpMonOverlay)
			{
				//for all layers,
				//make sure they are visible, have a pixel space and have a proper overlay scale
				foreach(LayerBase layer in layers)
				{
                    if (layer == null || layer.IsBackground == true || layer.IsVisible == false || layer.PixelSpace == null || layer.IsMixingOff == true || layer.FrameConfig == null)
                    {
                        continue;
                    }
                    foreach(int output in opMonOutputs.Keys)
                    {
                        OutputBaseSpider outputBase = outputs[output] as OutputBaseSpider;
                        if (outputBase.FrameConfig.RenewMasterFrameID == layer.FrameConfig.RenewMasterFrameID)
                        {
                            Rectangle rect;
                            if (layer.PixelSpace.Scale == 1.0f)
                            {
                                rect = OutputOverlay.GetOutputOverlay(
                                    layer.GetAbsoluteRectangle(),		//Box containing window and its relative X,Y in Frame
                                    outputBase.Config.OpMonProgramDest,
                                    layer.PixelSpace.Rect,			    //the rectangle space the overlay came from for mapint (for FF Means WxH)
                                    outputBase.Config.OpMonProgramSource, true);
                            }
                            else
                            {
                                rect = OutputOverlay.GetOutputOverlay(
                                   layer.GetAbsoluteRectangle(),
                                   outputBase.Config.OpMonPreviewDest,
                                   layer.PixelSpace.Rect,
                                   outputBase.Config.OpMonPreviewSource,false);
                            }
                            // Dictionary.Add throws on a duplicate key, so two visible layers
                            // sharing a LayerID in the same frame would abort this update. The
                            // caller's catch logs that failure.
                            opMonOutputs[output].Add(layer.LayerID - 2, rect);
                        }
                    }
				}
			}

			foreach(int output in opMonOutputs.Keys)
			{
				// ApplyOverlay is called for every OpMon output, including the ones with an empty
				// dictionary.
				outputs[output].ApplyOverlay(opMonOutputs[output]);
			}
		}


        protected virtual void setDefaultAOR(FrameConfig config)
        {
            if(config == null || sys == null)
            {
                return;
            }
            
            // Pixel spaces are matched by renew-master frame ID, so all frames sharing a master
            // get the same outer rectangle.
            int fid = config.RenewMasterFrameID;
            ArrayList rects = new ArrayList();           

            foreach (PixelSpace pixelSpace in sys.PixelSpaces)
            {
                if (pixelSpace.RenewMasterFrameID == fid)
                {
                    rects.Add(pixelSpace.Rect);
                }
            }

            // Without a pixel space in this renew-master frame, FrameAOR is left unchanged and may
            // stay empty.
            if (rects.Count > 0)
            {
                config.FrameAOR = RectUtils.GetOutsideRect(rects);
            }
        }

        public virtual Vista.SystemManager.IDataIOChannel GetDataIOWriter(int frameID, int portID) 
        {
            return null;
        }
        #endregion
    }
}
