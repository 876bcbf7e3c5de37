using System;
using System.IO;
using System.Net;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels;
using System.Threading;
using System.Diagnostics;
using System.Windows;
using FenvoRix;
using Vista.Controller;
using Vista.Controller.Net;
using Vista.HAL.Spider;
using Vista.Peripherals.Transports;
using Vista.SystemManager.FrontPanel.Cricket.LE;
using Vista.SystemManager.Cricket;
using Vista.SystemManager.Cricket.LE;
using Vista.Diagnostics;
using Vista.SystemManager.FrontPanel;
using System.Collections.Generic;
using Vista.SystemManager.Diagnostics;
using Vista.Peripherals.Routers;
using Vista.Peripherals.MachineControl;
using Vista.QFT;
using Common = FenvoRix;

namespace Vista.SystemManager
{
    /// <summary>
    /// Main system manager class provides all functional capabilities for controller applications.
    /// </summary>
    public partial class SystemMgr : MarshalByRefObject
	{

        #region protected members
        protected AutoResetEvent timeChangedEvent = new AutoResetEvent(false);
        protected TimeCode systemTime = new TimeCode();
        protected int configOutput = -1;
        protected PixelSpaceSortedList pixelSpaces = new PixelSpaceSortedList();
        protected SortedList operatorsMonitors = new SortedList();
        protected PlayItemSortedList playItems = new PlayItemSortedList();
        protected SourceSortedList sources = new SourceSortedList();
        protected InputConfigSortedList inputConfigs = new InputConfigSortedList();
        protected OutputConfigSortedList outputConfigs = new OutputConfigSortedList();
        protected EffectSortedList effects = new EffectSortedList();
        protected VideoFormatSortedList factoryFormats = new VideoFormatSortedList();
        protected OutputConfigFactorySortedList factoryOutputFormats = new OutputConfigFactorySortedList();
        protected string systemDataFileName = string.Empty;
        protected BasicPresetSortedList basicPresets = new BasicPresetSortedList();
        protected string masterIPAddress = string.Empty;
        protected TreatmentSortedList treatments = new TreatmentSortedList();
        protected FunctionKeySortedList functionKeys = new FunctionKeySortedList();
        public bool OpMonOverlay = true;
        protected RegisterDataMap regDataMap = new RegisterDataMap();
        protected SortedList functionKeyPages = new SortedList();
        protected SerialCommandProcessor serialCommandProcessor = new SerialCommandProcessor();
        protected List<int> alwaysRelativeLayers = new List<int>();
        protected ServerDiagnosticsManager diagnosticMonitor = new ServerDiagnosticsManager();
        protected bool liveUpdatesEnabled = true;
        public SortedList<int, int> LastInputConfigurationLoadedToCricketInputs = new SortedList<int, int>();
        protected object routerCascadeSwitchLock = new object();
        protected int lastConfigLayer = -1;
        protected string lastConfigSource = string.Empty;
        #endregion

        #region constructor
        public SystemMgr(string fileName)
		{
			string appPath = VersionPathUtility.GetApplicationPath();
			if(File.Exists(fileName))
				ConfigFile = new SystemConfigFile(fileName);
			else
				ConfigFile = new SystemConfigFile(appPath + "SystemSettings.xml");
			// always load DataIO Settings File
			DataIOProcessor.LoadSettingsFile(appPath + "DataIOSettings.xml");
			systemDataFileName = Path.Combine(DataRoot, "SystemConfiguration.xml");

			previewPixelSpaces = new PreviewPixelSpaceSortedList(PixelSpaces);
			EnsureDirectories();
			hal = createHal(configFile);
            // Registering for special Cricket input update event
            if (hal is HALCricket)
            {
                ((HALCricket)hal).InputConfigApplied += new InputConfigAppliedHandler(halCricket_InputConfigApplied);
            }
            #region FRONT PANEL REWORK
            if (hal is IFrontPanelHardwareProvider)
            {
                ((IFrontPanelHardwareProvider)hal).FrontPanelButtonPressed += new ButtonPressHandler(SystemMgr_FrontPanelButtonPressed);
            }
            frontPanelInterface = createFrontPanel(configFile);
            if (frontPanelInterface != null)
                frontPanelInterface.Refresh += new FrontPanelRefreshHandler(frontPanelInterface_Refresh);
            #endregion
			hal.InterlacedFrame+=new EventHandler(timeChangedHandler);
			hal.ShutdownApp+=new EventHandler(hal_ShutdownApp);
			scriptMgr = new ScriptManager(this);
			qftServer = new QFTServer();
			if(configFile.UseRouterHAL)
				routerHAL = new RouterHAL();
			if(configFile.UseMachineHAL)
			{
				machineHAL = new MachineHAL();
			}
			if(configFile.ConsoleInterfaceEnabled)
				conServer = createConsoleServer(configFile);
		}
        #endregion
        #region Front Panel Events
        /// <summary>
        /// Button presses from the hardware reach the front panel manager, and its Refresh events
        /// go back to the hardware and to FrontPanelUpdated.
        /// </summary>
        void SystemMgr_FrontPanelButtonPressed(int portID, int buttonIndex, bool pressed)
        {
            if (frontPanelInterface != null)
                frontPanelInterface.ButtonAction(portID,  buttonIndex, pressed);
        }
        void frontPanelInterface_Refresh(object sender, FrontPanelPresentation display)
        {
            IFrontPanelHardwareProvider hardware = hal as IFrontPanelHardwareProvider;
            if (hardware != null)
                hardware.UpdateFrontPanel(display);
            if (FrontPanelChanged != null)
                FrontPanelChanged(this, display);
        }
        #endregion
        void halCricket_InputConfigApplied(InputCricket input, InputConfig config)
        {
            // An ID of -1 is not recorded. Only real config IDs are remembered, so AppInit can
            // look them up again later.
            if (input != null && config != null && config.ID != -1)
            {
                int inpID = input.InputID;
                if (LastInputConfigurationLoadedToCricketInputs.ContainsKey(inpID))
                {
                    LastInputConfigurationLoadedToCricketInputs[inpID] = config.ID;
                }
                else
                    LastInputConfigurationLoadedToCricketInputs.Add(inpID, config.ID);
            }
        }
        protected virtual ConsoleServer createConsoleServer(SystemConfigFile config)
        {
            return new ConsoleServer();
        }
        protected virtual HALBase createHal(SystemConfigFile config)
        {
            // Any hardware type other than Spider0806 or Cricket falls back to a virtual HALBase.
            if(config.HalType == HardwareType.Spider0806)
                return new HALSpider(this, config);
            if (config.HalType == HardwareType.Cricket)
                return new HALCricket(this, config);
            return new HALBase(this, HardwareType.Virtual);
        }

        #region FRONT PANEL REWORK
        protected virtual InteractiveFrontPanel createFrontPanel(SystemConfigFile config)
        {
            return new LEFrontPanelManager(this);
        }
        #endregion

        #region public method
        /// <summary>
        /// The finalizer calls the full Shutdown, including remoting, so an explicit Shutdown
        /// followed by finalization runs the shutdown sequence twice.
        /// </summary>
        ~SystemMgr()
		{
			Shutdown();
		}

		public virtual void ClearAll()
		{
			Sources.Clear();
			PlayItems.Clear();
			Effects.Clear();
			InputConfigs.Clear();
			OutputConfigs.Clear();
			OperatorsMonitors.Clear();
			Sources.Clear();
			PixelSpaces.Clear();
			PreviewPixelSpaces.Clear();
			BasicPresets.Clear();
			Treatments.Clear();
			FunctionKeys.Clear();
			FrameConfigs.Clear();
			lock(regDataMap.SyncRoot)
			{
				regDataMap.ClearAll();
			}
			if(routerHAL != null)
				routerHAL.ClearRouters();
			if(machineHAL != null)
				machineHAL.ClearMachines();
			scriptMgr.ClearAll();
			PerformDataObjectChanged(DataTypes.All);
		}

		public void ClearData(DataTypes clearTypes)
		{
			if(regDataMap == null)
				return;
			try
			{
				// Change notifications are held back while the registers are cleared under the
				// lock. The finally block always raises one DataTypes.All change, even when
				// clearTypes is empty or a clear throws.
				suppressDataObjectChanged = true;
				lock(regDataMap.SyncRoot)
				{
					if((clearTypes & DataTypes.Effects) > 0)
					{
						Effects.Clear();
						regDataMap.ClearRegisterList(RegTypes.Effect);
					}
					if((clearTypes & DataTypes.PlayItems) > 0)
					{
						PlayItems.Clear();
						regDataMap.ClearRegisterList(RegTypes.DDR);
					}
					if((clearTypes & DataTypes.InputConfigs) > 0)
						InputConfigs.Clear();
					if((clearTypes & DataTypes.Sources) > 0)
					{
						Sources.Clear();
						regDataMap.ClearRegisterList(RegTypes.Source);
					}
					if((clearTypes & DataTypes.Stills) > 0)
					{
						ClearImages();
						regDataMap.ClearRegisterList(RegTypes.Still);
					}
					if((clearTypes & DataTypes.Treatments) > 0)
					{
						Treatments.Clear();
						regDataMap.ClearRegisterList(RegTypes.Treat);
					}
					if((clearTypes & DataTypes.CommandKeys) > 0)
					{
						scriptMgr.ClearAll();
						regDataMap.ClearRegisterList(RegTypes.CmdKey);
					}
					if((clearTypes & DataTypes.FrameConfigs) > 0)
						FrameConfigs.Clear();
					if((clearTypes & DataTypes.FunctionKeys) > 0)
					{
						functionKeys.Clear();
						functionKeyPages.Clear();
						regDataMap.ClearRegisterList(RegTypes.FuncKey);
					}
					// LayerSettings and FrameConfigs have no register list, so only their
					// collections are cleared.
					if((clearTypes & DataTypes.BasicPresets) > 0 && basicPresets != null)
					{
						basicPresets.Clear();
					}
				}
			} 
			finally
			{
				suppressDataObjectChanged = false;
				PerformDataObjectChanged(DataTypes.All);
			}
		}

		/// <summary>
		/// The read-only flag is removed first because File.Delete fails on read-only files. A
		/// failure on one file is traced and the loop moves on to the rest.
		/// </summary>
		public void ClearImages()
		{
			if(!Directory.Exists(ImageFolder))
				return;
			foreach(string file in Directory.GetFiles(ImageFolder))
			{
				try{
					FileAttributes attr = File.GetAttributes(file);
                    attr &= ~FileAttributes.ReadOnly;
					File.SetAttributes(file, attr);
					if(File.Exists(file))
						File.Delete(file);
				}catch
				{
					TraceQueue.Trace("Failed to delete " + file, TracingLevel.Warning, this);
				}
			}
		}

		public virtual int Post()
		{
			return Post(false);
		}

		public virtual int Post(bool loadData)
		{
			return Post(loadData, null);
		}
		public virtual int Post(bool loadData, object halObject)
		{
			if(loadData)
				Load();
			// if passed in hal object, use it, otherwise let hal check for one to use
			if(halObject == null)
				hal.Post();
			else
				hal.Post(halObject);
			// The configured address is overwritten on every Post with the first local IP, so any
			// address stored in the settings file does not survive a Post.
			configFile.Address = Vista.Net.Utilities.GetFirstLocalIPAddress();
			return 0;
		}

		public virtual int AppInit(bool loadData)
		{
			if(loadData)
				Load();
			SetSystemTime(new TimeCode(configFile.FieldRate, 0));
			if(pixelSpaces.Count == 0)
				pixelSpaces.Add(0, new PixelSpace(0, "Main", new Rectangle(0, 0, 1280, 1024)));
			checkVIHeight(true);
			TraceQueue.WriteToEventLog = configFile.WriteAlertsToEventLog;
            #region FRONT PANEL REWORK
			if(frontPanelInterface != null)
			{
				frontPanelInterface.Startup();
				if(configFile.LockFrontPanelOnStartup)
					frontPanelInterface.LockFrontPanel();
			}
            #endregion
            if (machineHAL != null)
			{
				if(configFile.HalType != HardwareType.Virtual)
				{
					try
					{
						SourceMaster masterSwitcher = SourceMaster.Create();
						masterSwitcher.MasterIP = IPAddress.Parse(configFile.MasterSourceMasterIP);
						masterSwitcher.SlaveIP = IPAddress.Parse(configFile.SlaveSourceMasterIP);
					}
					catch(Exception e)
					{
						TraceQueue.Trace("Exception setting SourceMaster IP addresses: " + e.Message, TracingLevel.Error, this);
					}
				}
				machineHAL.Startup(configFile.HalType == HardwareType.Virtual);
				machineHAL.ClockSourceUpdate+=new ClockSourceEventHandler(machineHAL_ClockSourceUpdate);
			}
			if(routerHAL != null)
			{
				bool useVirtual = (configFile == null || configFile.HalType == HardwareType.Virtual);
				if(!useVirtual)
				{
					try
					{
						SR208 switcher = SR208.Create();
						switcher.MasterIP = IPAddress.Parse(configFile.MasterSR208IP);
						switcher.SlaveIP = IPAddress.Parse(configFile.SlaveSR208IP);
					}
					catch(Exception e)
					{
						TraceQueue.Trace("Exception setting SR208 IP addresses: " + e.Message, TracingLevel.Error, this);
					}
				}
				routerHAL.Startup(useVirtual);
				routerHAL.SwitchRouterWhenCrosspointAlreadySet = configFile.SwitchRouterWhenCrosspointAlreadySet;
				routerHAL.PhysicalCrosspointSwitched+=new CrosspointChangedHandler(routerHAL_PhysicalCrosspointSwitched);
				if(hal is HALCricketBase)
					((HALCricketBase)hal).ValidateInternalRoutersCrosspoints();
			}
			int viWidth = hal.GetVIWidth();
			foreach(LayerBase layer in hal.GetPgmAndPvwLayers())
			{
				if(!layer.IsPreviewLayer)
					layer.Startup(factoryFormats, configFile.FieldRate, configFile.Height, viWidth);
				layer.DataRoot = DataRoot;
				if(FrameConfigs != null && FrameConfigs.ContainsKey(layer.FrameID))
					layer.FrameConfig = FrameConfigs[layer.FrameID];
				// pixelSpaces[0] is never null here because AppInit adds a default "Main" space of
				// 1280x1024 when the list is empty.
				if(layer.PixelSpace == null && pixelSpaces[0] != null)
				{
					if(layer.IsPreviewLayer)
						layer.ApplyPixelSpace(GetPreviewPixelSpace(0));
					else
						layer.ApplyPixelSpace(pixelSpaces[0]);
				}
				if(!layer.IsBackground)
				{
					// Jump gamma during startup process to force processor update
					layer.InputConfig.Gamma += .1f;
					layer.ApplyInputConfig(layer.InputConfig);
					// If we are configured to patch sources 1:1, then do it now
					if(configFile.PatchSources1To1OnStartup)
					{
						// Layers 0 and 1 carry no source in the 1:1 patch: layer N maps to source
						// index N-2, so layer 2 takes source index 0 and is named "Source 1".
						Source src = Sources.GetByIndex(layer.LayerID - 2);
						if(src == null)
						{
							// if source was not created as part of loading instructions in the data file, add it now with just the backplane preset
							src = new Source("Source " + (layer.LayerID - 1), layer.LayerID - 2, -1, layer.LayerID - 2);
							AddSource(src);
						}
						SelectSource(src.Name, layer);
					}
					else
						layer.AutoSync();
					layer.LastElement = new ElementSource(layer);
					// Every non-background layer starts with a key frame horizontal size of 1024,
					// whatever was loaded, before the key frame is applied below.
					layer.KeyFrame.HSize = 1024;
					layer.IsVisible = configFile.LayersVisibleOnStartup;
					layer.EffectCompleted+=new EventHandler(effectCompleted);
                    layer.InputConfigLoaded+=new EventHandler(onInputConfigLoaded);
                    layer.AutoSyncComplete+=new EventHandler(autoSyncComplete);
                    layer.StillLoaded+=new EventHandler(layer_StillLoaded);
					layer.ApplyKeyFrame(layer.KeyFrame);
				}
			}

			foreach(OutputBase output in hal.Outputs)
			{
				output.Startup(configFile.FieldRate, configFile.Height, viWidth);
				output.OutputConfigApplied+=new EventHandler(outputConfigApplied);
				if(OutputConfigs.ContainsKey(output.ID))
				{
					OutputConfigBase config = OutputConfigs[output.ID];
					// A present key with a null value gets a 720p59 config, which is also stored
					// back into outputConfigs. An output with no key at all gets SXGA59 and
					// nothing is stored.
					if(config == null)
					{
						config = new OutputConfigBase(factoryOutputFormats[FactoryOutputFormat.p720_59]);
						outputConfigs.Add(output.ID, config);
					}
					output.ApplyOutputConfig(config);
				}
				else
					output.ApplyOutputConfig(factoryOutputFormats[FactoryOutputFormat.SXGA_59]);
				if(FrameConfigs != null && FrameConfigs.ContainsKey(output.FrameID))
					output.FrameConfig = FrameConfigs[output.FrameID];
			}

            // Reapply the last input configuration loaded to each Cricket input
            HALCricket cricket = hal as HALCricket;
            if (cricket != null)
            {
                foreach (InputCricket input in cricket.Inputs)
                {
                    if (LastInputConfigurationLoadedToCricketInputs.ContainsKey(input.InputID))
                    {
                        InputConfig config = GetInputConfig(LastInputConfigurationLoadedToCricketInputs[input.InputID]);
                        if (config != null)
                        {
                            input.ApplyInputConfig(config);
                        }
                        else
                            input.AutoSync();
                    }
                    else
                        input.AutoSync();
                }
            }

			hal.AppInit();
			// AppInit can run more than once. A previous updater is shut down first so two
			// updaters never run against the same manager.
			if(displayUpdater != null)
			{
				displayUpdater.Shutdown();
				displayUpdater = null;
			}
            displayUpdater = new ServerDisplayUpdater();
			displayUpdater.DrawingUpdate += new DrawingDataUpdateHandler(displayUpdater_DrawingUpdate);
			displayUpdater.Startup(this);
			if(configFile.UpdateBinariesIfPresent)
			{
				AutoUpdateBinaries();
			}

			if(backgroundImageMixer == null)
				backgroundImageMixer = new BackgroundImageMixer(this);
			backgroundImageMixer.AppInit();

			qftServer.Startup();
			qftServer.FileChanged += new FileChangedHandler(qftServer_FileChanged);

			if(layerAlignment == null)
				layerAlignment = new LayerAlignment(this);

			if(scriptMgr != null)
			{
				scriptMgr.Load();
				scriptMgr.Startup();
			}

			if(conServer != null && configFile.ConsoleInterfaceEnabled)
			{
				conServer.Startup(this);
				conServer.DataChanged+=new DataObjectChangeHandler(conServer_DataChanged);
			}

			// The flag is set before the thread check. If AppInit runs again the existing thread
			// is reused, and it keeps running because the flag stays true.
			timeChangeThreadRunning = true;
			if(timeChangedThread == null)
			{
				timeChangedThread = new Thread(new ThreadStart(timeChangedEntry));
				timeChangedThread.IsBackground = true;
				timeChangedThread.Name = "Time Changed Thread";
				timeChangedThread.Priority = ThreadPriority.BelowNormal;
				timeChangedThread.Start();
			}

			if(serialCommandProcessor != null)
				serialCommandProcessor.Startup(this);

			if(configFile.BasicPresetOnStartup >= 0)
				ApplyBasicPreset(configFile.BasicPresetOnStartup, 0);

			// A startup script runs only when both the script ID and the cue ID are zero or above;
			// a negative value in either one turns it off.
			if(configFile.CommandKeyScriptIDOnStartup >= 0 && configFile.CommandKeyCueIDOnStartup >= 0)
				RunScript(configFile.CommandKeyScriptIDOnStartup, configFile.CommandKeyCueIDOnStartup);

			// Jump gamma back to normal now
			InputConfig ic;
			foreach(LayerBase layer in hal.Layers)
			{
				if(!layer.IsBackground)
				{
					ic = new InputConfig(layer.InputConfig);
					ic.Gamma += .01f;
					layer.ApplyInputConfig(ic);
				}
			}
			foreach(OutputBase output in hal.Outputs)
			{
				OutputSpider outSpider = output as OutputSpider;
				// Only Spider outputs outside Generic mode are reapplied, because Generic mode
				// outputs 0.
				if(outSpider != null && outSpider.Config != null && outSpider.Config.Mode != OutputConfigMode.Generic)	// Generic mode outputs 0, so no need to reapply
					outSpider.ApplyOutputConfig(outSpider.Config);
			}

			diagnosticMonitor.Startup(this);
			diagnosticMonitor.FullUpdateCompleted +=new EventHandler(diagnosticMonitor_FullUpdateCompleted);
			PerformDataObjectChanged(DataTypes.All);
			return 0;
		}
		void routerHAL_PhysicalCrosspointSwitched(object sender, int routerID, int output, int input)
		{
			RouterData rd = routerHAL.GetRouterData(routerID);
			IHalCrosspoint ihal = hal as IHalCrosspoint;
			// Only routers of type Internal_Crosspoint whose control level is a known frame config
			// are mirrored into the HAL crosspoint.
			if(ihal != null && rd != null && rd.RouterType == typeof(Internal_Crosspoint).Name && FrameConfigs.ContainsKey(rd.ControlLevel))
			{
				ihal.SetCrosspoint(rd.ControlLevel, output, input);
			}
		}
		void conServer_DataChanged(object sender, DataObjectChangedEventArgs e)
		{
			PerformDataObjectChanged(e);
		}

		public virtual int AppInit()
		{
			// A virtual HAL starts without loading the data file; any hardware HAL loads it.
			bool load = !(configFile.HalType == Common.HardwareType.Virtual);
			return AppInit(load);
		}

		public virtual int Config()
		{
			TraceQueue.Trace("Configuration Phase", TracingLevel.Information, this);
			TraceQueue.Trace("Configuration Report Here... ", TracingLevel.Information, this);
			return 0;
		}

		public virtual void Shutdown()
		{
			Shutdown(true);
		}
		/// <summary>
		/// The display updater is stopped first so no redraw reads layers while the HAL shuts down.
		/// The time thread is woken through timeChangedEvent so it can see the cleared flag, and it
		/// is aborted if it has not exited within 10 s.
		/// </summary>
		public virtual void Shutdown(bool shutdownRemoting)
		{
			if(displayUpdater!=null)
				displayUpdater.Shutdown();
			DataIOProcessor.Shutdown();
            #region FRONT PANEL REWORK
			if(frontPanelInterface != null)
				frontPanelInterface.Shutdown();
            #endregion
			if(hal != null)
				hal.Shutdown();

			if(diagnosticMonitor != null)
			{
				diagnosticMonitor.FullUpdateCompleted -= new EventHandler(diagnosticMonitor_FullUpdateCompleted);
				diagnosticMonitor.Shutdown();
			}

			if(serialCommandProcessor != null)
				serialCommandProcessor.Shutdown();

			timeChangeThreadRunning = false;
			if(timeChangedThread != null)
			{
				if(timeChangedEvent != null)
					timeChangedEvent.Set();

				if(!timeChangedThread.Join(10000))
					timeChangedThread.Abort();
				timeChangedThread = null;
			}
			if(remotingInterface != null)
			{
				if(shutdownRemoting)
				{
					// Subscribers are dropped before remoting shuts down, so a later
					// PerformShutdownApplication raises nothing through remoting.
					ShutdownApp = null;
					remotingInterface.Shutdown();
				}
			}
			if(conServer != null)
			{
				conServer.DataChanged -= new DataObjectChangeHandler(conServer_DataChanged);
				conServer.Shutdown();
			}
			if(qftServer != null)
			{
				qftServer.FileChanged -= new FileChangedHandler(qftServer_FileChanged);
				qftServer.Shutdown();
			}
			if(routerHAL != null)
			{
				routerHAL.PhysicalCrosspointSwitched -= new CrosspointChangedHandler(routerHAL_PhysicalCrosspointSwitched);
				routerHAL.Shutdown();
			}
			if(machineHAL != null)
			{
				machineHAL.ClockSourceUpdate -= new ClockSourceEventHandler(machineHAL_ClockSourceUpdate);
				machineHAL.Shutdown();
			}
			if(scriptMgr != null)
				scriptMgr.Shutdown();

			if(backgroundImageMixer != null)
				backgroundImageMixer.Shutdown();
		}

		public virtual int Program()
		{
			hal.Program();
			return 0;
		}
		public virtual void PerformShutdownApplication()
		{
            if (ShutdownApp != null)
            {
                try
                {
                    ShutdownApp(this, new EventArgs());
                }
                catch
                {
                    TraceQueue.Trace("Exception in ShutdownApp subscriber", TracingLevel.Warning, this);
                }
            }
		}

		/// <summary>
		/// The data file is deleted before ClearAll and the settings file is left in memory. Both
		/// paths end by asking subscribers to shut the application down, even when neither flag is
		/// set.
		/// </summary>
		public virtual void FactoryReset(bool systemSettings, bool dataFile)
		{
			if(dataFile)
			{
				try{
					if(File.Exists(systemDataFileName)) File.Delete(systemDataFileName);
				}catch
				{
					TraceQueue.Trace("Exception Deleting Configuration File", TracingLevel.Error, this);
				}
				ClearAll();
			}
			if(systemSettings)
			{
				try{
					if(File.Exists(ConfigFile.FileName)) File.Delete(ConfigFile.FileName);
				}catch
				{
					TraceQueue.Trace("Exception Deleting System Settings File", TracingLevel.Error, this);
				}
			}
			PerformShutdownApplication();
		}

		/// <summary>
		/// This returns one more than the highest key, so gaps left by removed keys are never
		/// reused. It returns 0 for a null or empty list and assumes the keys are ints.
		/// </summary>
		protected int getNextKey(SortedList sl)
		{
			if(sl == null || sl.Count == 0)
				return 0;
			int last = (int)sl.GetKey(sl.Count-1);
			return last+1;
		}
        #endregion
        #region hal_ClockSourceUpdate
        private void machineHAL_ClockSourceUpdate(object sender, ClockSourceEventArgs args)
		{
			try
			{
				if(args != null)
					ClockUpdate(args.ClockSourcePort, args.TimeCode);
			}
			catch
			{
				TraceQueue.Trace("Exception in machine HAL Clock Source Update", TracingLevel.Error);
			}
		}

		#endregion

		#region script methods

		public virtual TimeCode SystemTime
		{
			get{return systemTime;}
		}

		public virtual void CancelTrigger()
		{
			TraceQueue.Trace("Cancelling pending time triggers", TracingLevel.Information, this);
			if(scriptMgr != null)
			{
				scriptMgr.StopAllRunning();
			}
		}

		public virtual TimeCode GetTimeToTrigger()
		{
			return  new TimeCode(FieldRate.NTSC, 0);
		}

		public virtual ulong GetFramesToTrigger()
		{
			return 0;
		}

		public virtual void ClockUpdate(int clockSourceID, TimeCode time)
		{
			if(scriptMgr != null)
			{
				try
				{
					scriptMgr.ClockUpdate(clockSourceID, time);
				}
				catch(Exception e)
				{
					TraceQueue.Trace("Exception in SystemManager ClockUpdate " + e.Message, TracingLevel.Error);
				}
			}
		}


		/// <summary>
		/// Cue 0 is Preview, 1 is Program and 2 is spare. The screens are learned into cue 1 only.
		/// </summary>
		public ScriptFile ScriptFromScreens(int id, string name, bool learnPreview, bool learnProgram, bool relative, bool learnAsMixers)
		{
			ScriptFile sf = new ScriptFile();
			sf.Name = name;
			sf.ID = id;
			sf.AddCueData(0, new CueData(0, "", "Preview"));
			sf.AddCueData(1, new CueData(1, "", "Program"));
			sf.AddCueData(2, new CueData(2, "", "")); // spare
			sf.Absolute = !relative;
			scriptMgr.ScriptFromScreens(sf, 1, learnPreview, learnProgram, learnAsMixers); // program
			return sf;
		}

		public virtual int SetScript(int id, ScriptFile script)
		{
			return scriptMgr.SetScript(id, script);
		}
		public virtual void RunScript(int scriptID, int cue)
		{
			RunScript(scriptID, cue, true);  // default to enabling triggers.
		}

		/// <summary>
		/// Source config mode is left before the script runs, so the script does not start on top
		/// of a half-configured source.
		/// </summary>
		public virtual void RunScript(int scriptID, int cue, bool enableTriggers)
		{
			if(ConfigHelperIsSourceConfigMode())
				ConfigHelperExitConfigSource();  // auto exit because it could really tangle everything up
			scriptMgr.RunScript(scriptID, cue, enableTriggers);
		}

		public virtual int GetNextScriptID()
		{
			return scriptMgr.GetNextScriptID();
		}

		/// <summary>
		/// The script is copied and the copy replaces the stored one, even when BuildSlaveLayers
		/// returns false.
		/// </summary>
		public virtual bool BuildSlaveLayers(int scriptID, List<string> errorMessages)
		{
			ScriptFile sf = GetScriptFile(scriptID);
			if(sf == null)
				return false;
			ScriptFile newSf = new ScriptFile(sf);
			bool result = newSf.BuildSlaveLayers(this, errorMessages);
			SetScript(scriptID, newSf);
			return result;
		}


		// command key methods
		public virtual int GetNextCommandKeyID()
		{
			return scriptMgr.GetNextCommandKeyID();
		}

		public virtual CommandKeyScript LearnCommandKey(string name, int page, int keyID, bool learnPreview, bool learnProgram, bool relative, bool learnAsMixers)
		{
			int scrID = GetNextScriptID();
			ScriptFile sf = ScriptFromScreens(scrID, name, learnPreview, learnProgram, relative, learnAsMixers);
			scriptMgr.SetScript(scrID, sf);
			CommandKeyScript ck = new CommandKeyScript(-1, keyID, name, sf.ID);
			ck.Page = page;
			scriptMgr.SetCommandKey(-1, ck);
			// The register key packs page and key together: page 3, key 12 gives 3012. Key IDs of
			// 1000 or more would collide with the next page.
			int combId = (page*1000) + keyID;
			Register reg = new Register(RegTypes.CmdKey, ck.ID, ck.DisplayText);
			lock(regDataMap.SyncRoot)
			{
				regDataMap.AddRegister(RegTypes.CmdKey, combId, reg);
			}
			PerformDataObjectChanged(DataTypes.CommandKeys);
			return ck;
		}
		
		public virtual void SetCommandKey(int id, CommandKey key)
		{
			scriptMgr.SetCommandKey(id, key);
		}
		public virtual void RemoveCommandKey(int id)
		{
			scriptMgr.RemoveCommandKey(id);
		}

		public virtual CommandKeySortedList GetCommandKeys()
		{
			return scriptMgr.GetCommandKeys();
		}
		public virtual CommandKey GetCommandKey(int id)
		{
			return scriptMgr.GetCommandKey(id);
		}
		public virtual void SetCommandKeys(CommandKeySortedList commandKeys)
		{
			scriptMgr.CommandKeys = commandKeys;
		}
		public virtual SortedList GetCommandKeyPages()
		{
			return scriptMgr.GetCommandKeyPages();
		}
		public void SetCommandKeyPage(int id, string name)
		{
			scriptMgr.SetCommandKeyPage(id, name);
		}
		public void RemoveCommandKeyPage(int id)
		{
			scriptMgr.RemoveCommandKeyPage(id);
		}
		public void ScreensToScratchPad(bool learnAsMixers)
		{
			scriptMgr.ScreensToScratchPad(learnAsMixers);
		}
		public void ClearScratchPad()
		{
			scriptMgr.ClearScratchPad();
		}
		public void DisconnectLayersFromScripts()
		{
			scriptMgr.DisconnectLayersFromScripts();
		}

		/// <summary>
		/// Gets or sets the script manager.  This should be used as an implementation detail only, since setting this object
		/// will lose registrations on script-related events.
		/// </summary>
		public ScriptManager ScriptManager
		{
			get{return scriptMgr;}
			set{scriptMgr = value;}
		}
		#endregion

		#region Function Key Methods get/set
		public SortedList GetFunctionKeyPages()
		{return functionKeyPages;}
		public void SetFunctionKeyPage(int id, string name)
		{
			// Setting a page that already exists overwrites its name. Function key Add throws on a
			// duplicate ID, and the getter throws on a missing one.
			if(functionKeyPages.ContainsKey(id))
				functionKeyPages[id] = name;
			else
				functionKeyPages.Add(id, name);
			PerformDataObjectChanged(DataTypes.FunctionKeys);
		}
		public void RemoveFunctionKeyPage(int id)
		{
			if(functionKeyPages.ContainsKey(id))
			{
				functionKeyPages.Remove(id);
				PerformDataObjectChanged(DataTypes.FunctionKeys);
			}
		}
		public void AddFunctionKey(int id, FunctionKey key)
		{
			FunctionKeys.Add(id, key);
			PerformDataObjectChanged(DataTypes.FunctionKeys);
		}
		public FunctionKey GetFunctionKey(int id)
		{
			return FunctionKeys[id];
		}
		public void RemoveFunctionKey(int id)
		{
			FunctionKeys.Remove(id);
			PerformDataObjectChanged(DataTypes.FunctionKeys);
		}
		public void ClearFunctionKeys()
		{
			FunctionKeys.Clear();
			PerformDataObjectChanged(DataTypes.FunctionKeys);
		}
		#endregion
	}
}
