using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using FenvoRix;
using Vista.Controller.Net;
using Vista.Diagnostics;
using Vista.Licensing;
using Vista.Peripherals.MachineControl;
using Vista.Peripherals.Routers;
using Vista.QFT;
using Vista.Runtime.Serialization;
using Vista.SystemManager.Diagnostics;
using Vista.SystemManager.FrontPanel;
using System.Net;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels;
using System.Windows;
using Vista.Controller;
using Vista.HAL.Spider;
using Vista.Peripherals.Transports;
using Vista.SystemManager.FrontPanel.Cricket.LE;
using Vista.SystemManager.Cricket;
using Vista.SystemManager.Cricket.LE;
using Common = FenvoRix;
using System.Linq;
using System.Data.Linq;
using Vista.Peripherals;
using System.Xml.Serialization;
using Vista.SystemManager;
using Vista.Extensions;
using System.Windows.Media.Media3D;
using Path = System.IO.Path;
using System.Security.Policy;
using Vista.HAL;
using Vista.IO.USB;
using Vista.Drawing;

namespace Vista.SystemManager
{
    /// <summary>
    /// The ZallaVexManager class provides the interface to control the External Rendering device and to retrieve the External Rendering device's
    /// configuration.  This class derives from MarshalByRefObject so that it can be accessed remotely.
    /// </summary>
    public partial class SystemMgr : MarshalByRefObject
    {
        /// <summary>
        /// Build of this file.  Used to verify the System Config file is the appropriate version.
        /// </summary>
        public const Int32 Build = 527;

        /// <summary>
        /// Whether the thread that monitors time changes is running.
        /// </summary>
        protected Boolean timeChangeThreadRunning;

        /// <summary>
        /// Thread for determining Spyder data has changed.
        /// </summary>
        protected Thread timeChangedThread;

        /// <summary>
        /// The interface to the Spyder hardware device.
        /// </summary>
        protected HALBase hal;

        /// <summary>
        /// Whether the Spyder is being shutdown or not.
        /// </summary>
        protected Boolean shuttingDown;

        /// <summary>
        /// The Hardware Abstraction Layer of the video router.
        /// </summary>
        protected RouterHAL routerHAL = null;

        /// <summary>
        /// The Hardware Abstraction Layer of the machine control.
        /// </summary>
        protected MachineHAL machineHAL = null;

        /// <summary>
        /// The Script Manager, which controls all aspects of running Scripts.
        /// </summary>
        protected ScriptManager scriptMgr = null;

        /// <summary>
        /// The Configuration File, which is inside the install directory and spefies key global configuration data.
        /// </summary>
        protected SystemConfigFile configFile;

        /// <summary>
        /// The PreviewPixelSpaces are representations of the top left coordinate of any transmissions.  These spaces represent only relative
        /// positioning and exist solely for emulating the hardware device.
        /// </summary>
        protected PreviewPixelSpaceSortedList previewPixelSpaces;

        /// <summary>
        /// The interface to the .Net Remoting system(When running on a non-windows platform, this value is always null).
        /// </summary>
        protected ServerRemotingInterface remotingInterface;

        /// <summary>
        /// A counter of the number of times an object has been changed.
        /// </summary>
        protected Int32 dataObjectVersion;

        /// <summary>
        /// The type of the data object that last changed.
        /// </summary>
        protected DataTypes dataObjectLastChangeType = DataTypes.None;

        /// <summary>
        /// Display Updater
        /// </summary>
        protected ServerDisplayUpdater displayUpdater;

        /// <summary>
        /// Class for mixing background images.
        /// </summary>
        protected BackgroundImageMixer backgroundImageMixer;

        /// <summary>
        /// Class for layer alignment
        /// </summary>
        protected LayerAlignment layerAlignment;
        
        /// <summary>
        /// The Quad Fusion Transport server.
        /// </summary>
        protected QFTServer qftServer;

        /// <summary>
        /// When set to true, DataObjectChanged events are not raised.
        /// </summary>
        protected Boolean suppressDataObjectChanged;

        /// <summary>
        /// The console server.
        /// </summary>
        protected ConsoleServer conServer;

        /// <summary>
        /// The core option set that this Spyder is currently operating in.
        /// </summary>
        protected SpyderLicensedOptions license;

        /// <summary>
        /// Manages and interfaces with the front panel of Spyder
        /// </summary>
        protected InteractiveFrontPanel frontPanelInterface;

        #region Events

        #region VerticalInterval

        ///<summary>Event raised on every vertical interval and display refresh.</summary>
        public event EventHandler VerticalInterval;
        #endregion
        /// <summary>
        /// Event raised when the time is changed from Spyder
        /// </summary>
        public event EventHandler TimeChanged;

        /// <summary>
        /// Event raised whenever an effect reports its blend percentage
        /// </summary>
        public event EventHandler Progress;

        /// <summary>
        /// Event raised whenever an Effect completes
        /// </summary>
        public event EventHandler EffectComplete;
        
        /// <summary>
        /// Event raised whenever the inputs are changed
        /// </summary>
        public event EventHandler InputConfigLoaded;

        /// <summary>
        /// Event raised when an auto sync completes
        /// </summary>
        public event EventHandler AutoSyncComplete;
        
        /// <summary>
        /// Event raised whenever the outputs are changed
        /// </summary>
        public event EventHandler OutputConfigLoaded;

        /// <summary>
        /// Event raised whenever PixelSpaces are changed
        /// </summary>
        public event EventHandler PixelSpacesChanged;

        /// <summary>
        /// Event fired whenever a data object changes.
        /// </summary>
        public event DataObjectChangeHandler DataObjectChanged;

        /// <summary>
        /// Event fired whenever the drawing data changes.
        /// </summary>
        public event DrawingDataUpdateHandler DrawingDataChanged;

        /// <summary>
        /// Event fired whenever the front panel changes.
        /// </summary>
        public event FrontPanelRefreshHandler FrontPanelChanged;

        /// <summary>
        /// Event fired whenever a still is loaded
        /// </summary>
        public event EventHandler StillLoaded;

        /// <summary>
        /// Event fired when a source is selected.  Hides/Shows preview drawing area in VistaClient.
        /// </summary>
        public event EventHandler SourceSelected;

        /// <summary>
        /// Event fired when Spyder shutdown has been initiated.
        /// </summary>
        public event EventHandler ShutdownApp;

        /// <summary>
        /// Event fired when a script is run.
        /// </summary>
        public event ScriptExecutionHandler ScriptRun;

        /// <summary>
        /// Event fired whenever a script is added, removed, or changed.
        /// </summary>
        public event ScriptModifiedHandler ScriptModified;

        ///<summary>Event fired when a file is changed outside the system manager.</summary>
        public event FileChangedHandler FileChanged;

        /// <summary>
        /// Event fired when the user performance data is done refreshing.
        /// </summary>
        public event EventHandler UserDiagnosticDataRefreshed;

        #endregion

        /// <summary>
        /// The underlying drawing data for the server.
        /// </summary>
        private DrawingData drawingDataCache;

        #region State Properties inside of ZallaVexConfig

        /// <summary>
        /// Configuration output must be a SourceConfig or OutputConfig.  If it's an output config, then the SourceConfigOutput member
        /// is used to place the display back to.
        /// </summary>
        protected OutputConfigBase configSourceReturn = null;
        #endregion

        #region Properties
        #region Read-Only Properties
        /// <summary>
        /// Gets a boolean that indicates if the scripting engine will operate with user commands sent to the preview instead of the live display.
        /// </summary>
        public virtual Boolean PreviewOnlyScriptingEnabled
        {
            // Reads false and ignores writes until a ScriptManager exists.
            get { return (scriptMgr != null ? scriptMgr.PreviewOnlyScriptingEnabled : false); }
            set { if (scriptMgr != null) { scriptMgr.PreviewOnlyScriptingEnabled = value; } }
        }
        
        /// <summary>
        /// Gets the class that is in control of the front panel
        /// </summary>
        public virtual InteractiveFrontPanel FrontPanelInterface
        {
            get { return frontPanelInterface; }
        }

        /// <summary>
        /// This provides the default values for the core environment variables.
        /// </summary>
        public virtual EnvironmentVariables Environment { get { return EnvironmentVariables.Spyder; } }

        /// <summary>
        /// Null when the licence could not be generated or has expired.
        /// </summary>
        public SpyderLicensedOptions License {
            get { return license; }
        }

        /// <summary>
        /// Gets/Sets a value indicating if the client receives automatic notifications from the server.
        /// </summary>
        public Boolean LiveUpdatesEnabled
        {
            get { return liveUpdatesEnabled; }
            set { liveUpdatesEnabled = value; }
        }

        /// <summary>
        /// Get the type of hardware present
        /// </summary>
        public HardwareType HardwareType { get { return configFile.HalType; } }
        public Int32 InputTimingChangePollInterval { get { return configFile.InputTimingChangePollInterval; } set { configFile.InputTimingChangePollInterval = value; } }
        public Boolean PerformRasterAdjustOnAutoSync { get { return configFile.PerformRasterAdjustOnAutoSync; } set { configFile.PerformRasterAdjustOnAutoSync = value; } }

        public SerialCommandProcessor SerialCommandProcessor {
            get { return serialCommandProcessor; }
            set { serialCommandProcessor = value; }
        }

        public List<Int32> AlwaysRelativeLayers {
            get { return alwaysRelativeLayers; }
            set { alwaysRelativeLayers = value; }
        }

        public BackgroundImageMixer BackgroundImageMixer { get { return backgroundImageMixer; } }

        public SortedList FunctionKeyPages {
            get { return functionKeyPages; }
            set { functionKeyPages = value; }
        }
        #endregion

        /// <summary>
        /// The Hardware Abstraction Layer that represents the underlying hardware of Spyder.
        /// </summary>
        public HALBase HAL {
            get {
                return hal;
            }
            set {
                hal = value;
            }
        }

        /// <summary>
        /// The Hardware Abstraction Layer of the video router.
        /// </summary>
        public RouterHAL RouterHAL {
            get { return routerHAL; }
            set { routerHAL = value; }
        }

        /// <summary>
        /// The Hardware Abstraction Layer of the machine control.
        /// </summary>
        public MachineHAL MachineHAL
        {
            get { return machineHAL; }
            set { machineHAL = value; }
        }

        public virtual FunctionKeySortedList FunctionKeys { get { return functionKeys; } }

        /// <summary>
        /// The Treatments that collect and manage the user's additions.
        /// </summary>
        public virtual TreatmentSortedList Treatments {
            get { return treatments; }
            set { treatments = value; }
        }

        /// <summary>
        /// The current timing configuration of the device.
        /// </summary>
        public virtual SortedList<Int32, FrameConfig> FrameConfigs {
            get {
                // Without a HAL a new empty list is returned on each call, so changes made to it
                // are not kept.
                return (hal != null ? hal.FrameConfigs : new SortedList<Int32, FrameConfig>());
            }
            set {
                // Without a HAL the assigned value is dropped; with one, the frame configs are
                // validated right after they are replaced.
                if (hal != null) {
                    hal.FrameConfigs = value;
                    hal.ValidateFrameConfigs();
                }
            }
        }

        /// <summary>
        /// The Play Items that are configured in the external rendering device
        /// </summary>
        public virtual PlayItemSortedList PlayItems {
            get { return playItems; }
        }

        /// <summary>
        /// The Effects that are available to the device
        /// </summary>
        public virtual EffectSortedList Effects { get { return effects; } }

        /// <summary>
        /// The dictionary of available output configurations.
        /// </summary>
        public virtual OutputConfigSortedList OutputConfigs {
            get { return outputConfigs; }
        }

        /// <summary>
        /// The dictionary of available input configurations.
        /// </summary>
        public virtual InputConfigSortedList InputConfigs {
            get { return inputConfigs; }
        }

        /// <summary>
        /// All Monitor Operators available to the external rendering device
        /// </summary>
        public virtual SortedList OperatorsMonitors {
            get { return operatorsMonitors; }
        }

        /// <summary>
        /// The Sources that the external rendering device has available
        /// </summary>
        public virtual SourceSortedList Sources {
            get { return sources; }
        }

        /// <summary>
        /// The PixelSpaces represent the location on the inputConfig that was clicked on or dragged over.
        /// </summary>
        public virtual PixelSpaceSortedList PixelSpaces {
            get { return pixelSpaces; }
        }

        /// <summary>
        /// The PreviewPixelSpaces represent the positioning information for PixelSpaces if they were drawn at the preview capture accuracy.
        /// This is used to drive the Preview software interface exclusively.
        /// </summary>
        public virtual PreviewPixelSpaceSortedList PreviewPixelSpaces {
            get { return previewPixelSpaces; }
        }

        /// <summary>
        /// The factory defined format profiles.
        /// </summary>
        public virtual VideoFormatSortedList FactoryFormats {
            get { return factoryFormats; }
        }

        /// <summary>
        /// The factory defined output formats.
        /// </summary>
        public virtual OutputConfigFactorySortedList FactoryOutputFormats { get { return factoryOutputFormats; } }

        /// <summary>
        /// The presets that have been conigured so far.
        /// </summary>
        public virtual BasicPresetSortedList BasicPresets { get { return basicPresets; } }

        /// <summary>
        /// This External Rendering device's physical configuration file.
        /// </summary>
        public virtual SystemConfigFile ConfigFile {
            get { return configFile; }
            set { configFile = value; }
        }

        /// <summary>
        /// Configuration output must be a OutputConfig.  If it's an output config, then the SourceConfigOutput member
        /// is used to place the display back to.
        /// </summary>
        public virtual Int32 ConfigOutput {
            get { return configOutput; }
            // Setting the same value again leaves source config mode untouched; only a different
            // output forces an active source config mode to exit before the new value is stored.
            set {
                    // If one of Spyder's outputs is already in config mode and we are trying to move the Spyder
                    // source into config mode, force the other output out of config mode first.
                    if (configOutput != value) {
                        if (ConfigHelperIsSourceConfigMode())
                        {
                            ConfigHelperExitConfigSource();
                        }
                    }
                    configOutput = value;
                }
        }

        /// <summary>
        /// Data version of the data object.
        /// </summary>
        public virtual Int32 DataObjectVersion {
            get { return dataObjectVersion; }
            set { dataObjectVersion = value; }
        }

        /// <summary>
        /// The data type that last changed in the data object.  This is not a powered value, it is a single value.
        /// </summary>
        public virtual DataTypes DataObjectLastChangeType {
            get { return dataObjectLastChangeType; }
            set { dataObjectLastChangeType = value; }
        }

        /// <summary>
        /// The name the operator gives this frame. It is kept in FrameName.txt beside the
        /// settings file, apart from the settings so that writing them does not change it.
        /// </summary>
        public virtual string FrameName {
            get {
                string file = frameNameFile();
                return file != null && File.Exists(file) ? File.ReadAllText(file).Trim() : string.Empty;
            }
            set {
                string file = frameNameFile();
                if (file != null)
                    File.WriteAllText(file, value ?? string.Empty);
            }
        }

        private string frameNameFile() {
            string settings = ConfigFile?.FileName;
            return string.IsNullOrEmpty(settings) ? null : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(settings)), "FrameName.txt");
        }

        ///<summary>IP Address of the master Spyder.</summary>
        public virtual string MasterIPAddress {
            get{return masterIPAddress;}
            set{masterIPAddress = value;}
        }

        /// <summary>
        /// Data Map for the hardware.
        /// </summary>
        public virtual RegisterDataMap RegDataMap {
            get { return regDataMap; }
            set { regDataMap = value; }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Passes the monitor's full update notice on to GUI subscribers, sending this manager as
        /// the sender.
        /// </summary>
        protected virtual void diagnosticMonitor_FullUpdateCompleted(Object sender, EventArgs e) {
            
            // Update the GUI
            if (UserDiagnosticDataRefreshed != null)
                UserDiagnosticDataRefreshed(this, EventArgs.Empty);
        }

        #endregion


        /// <summary>
        /// This function resets the error counters for the user diagnostic frames (Those used for SDI).
        /// </summary>
        /// <returns>True if successful; false otherwise.</returns>
        public virtual Boolean ResetUserDiagnosticErrorCounters() {
            // Each diagnostic call below returns false, or null, when no diagnostic monitor
            // exists, rather than throwing.
            if (diagnosticMonitor == null) {
                return false;
            }

            return diagnosticMonitor.ResetErrorCounters();
        }

        /// <summary>
        /// This function runs the User Diagnostic tests on each module that supports it, and reports the data in a returned object.
        /// </summary>
        /// <returns>False if the tests were not successful; otherwise, true.</returns>
        public virtual Boolean RunUserDiagnosticsNow() {
            if (diagnosticMonitor == null) {
                return false;
            }

            return diagnosticMonitor.UpdateAllModules();
        }

        public virtual ServerDiagnosticsData GetUserDiagnosticData() {
            if (diagnosticMonitor == null) {
                return null;
            }
            // The frames are wrapped in a new ServerDiagnosticsData object on every call.
            return new ServerDiagnosticsData(diagnosticMonitor.Frames);
        }

        #region Path to Local Disk
        /// <summary>
        /// Gets the local drive folder that backs up all system contents. Where there are no drive
        /// letters (Mono on Linux) it is the Spyder folder at the file system root.
        /// </summary>
        public virtual String DataRoot { get { return Path.DirectorySeparatorChar == '\\' ? @"C:\Spyder\" : "/Spyder/"; } }

        /// <summary>
        /// The local folder on the hard drive that contains all still management content.
        /// </summary>
        public virtual String ImageFolder { get { return System.IO.Path.Combine(DataRoot, "Images\\"); } }

        /// <summary>
        /// Gets the directory where script files are to be stored.
        /// </summary>
        public virtual String ScriptFolder { get { return System.IO.Path.Combine(DataRoot, "Scripts\\"); } }

        /// <summary>
        /// The path to the system settings file.
        /// </summary>
        public virtual String SystemDataFileName {
            get { return systemDataFileName; }
            set { systemDataFileName = value; }
        }
        #endregion

        #region Serialization / Deserialization
        /// <summary>
        /// Persists this object to the system data file.
        /// </summary>
        /// <returns>True if successful.</returns>
        public virtual Boolean Save() {
            return Save(systemDataFileName);
        }

        /// <summary>
        /// Persists this object as the named file.
        /// </summary>
        /// <param name="FileName">Name of the file.</param>
        /// <returns>True if successful.</returns>
        public virtual Boolean Save(String FileName) {
            TraceQueue.Trace("Saving System..." + FileName);

            // The system config is written first; if that throws, the method returns false and the
            // ScriptManager data is not saved.
            try {
                ZallaVexConfig config = new ZallaVexConfig(this);
                RegularXmlSerializer.Serialize(FileName, typeof(ZallaVexConfig), config, true);
                TraceQueue.Trace("Saving Complete...", TracingLevel.Success, this);
            } catch (Exception ex) {
                TraceQueue.Trace("Exception Saving System: " + ex.Message, TracingLevel.Error, this);
                return false;
            }

            // Save the scriptmanager settings
            TraceQueue.Trace("Saving ScriptManager...");
            // The system file may already be written when this fails, so a false result can mean
            // the system file and the script data no longer match.
            if (scriptMgr != null && !scriptMgr.Save()) {
                TraceQueue.Trace("Failed to save ScriptManager data", TracingLevel.Error, this);
                return false;
            }
            TraceQueue.Trace("Saving ScriptManager Complete", TracingLevel.Success, this);

            return true;
        }

        /// <summary>
        /// This will return true if the config was saved.
        /// </summary>
        /// <param name="config">The configuration that is to be saved for persistence.</param>
        /// <returns>True if the save was successful.</returns>
        public virtual Boolean Save(ZallaVexConfig config) {
            if (config == null) {
                return false;
            }

            try {
                // Writes the given config as it is to the current system data file and saves no
                // ScriptManager data, unlike Save(String).
                RegularXmlSerializer.Serialize(systemDataFileName, typeof(ZallaVexConfig), config, true);
                return true;
            } catch (Exception ex) {
                TraceQueue.Trace("Exception Saving System: " + ex.Message, TracingLevel.Error, this);
                return false;
            }
        }

        public virtual Boolean Save(ZallaVexConfigData config) {
            if (config == null) {
                return false;
            }

            try {
                // Same as the overload above, but serialized with the ZallaVexConfigData type.
                RegularXmlSerializer.Serialize(systemDataFileName, typeof(ZallaVexConfigData), config, true);
                return true;
            } catch (Exception ex) {
                TraceQueue.Trace("Exception Saving System: " + ex.Message, TracingLevel.Error, this);
                return false;
            }
        }

        /// <summary>
        /// Loads the data from the default configFile.  If none is found, then an empty object is created.
        /// </summary>
        public virtual void Load() {
            Load(systemDataFileName);
        }

        public virtual void Load(string fileName) {
            // A pending default restore file is applied before the settings file is read, so the
            // restored content is what the deserialization below picks up.
            if (File.Exists(BackupRestore.GetDefaultRestoreFileName(this))) {
                BackupRestore.ProcessDefaultRestoreFileIfPresent(this);
            }
            // A null or empty name keeps the current systemDataFileName; a non-empty name replaces
            // it, so later parameterless Save and Load calls use that file too.
            if (!String.IsNullOrEmpty(fileName)) {
                systemDataFileName = fileName;
            }

            try {
                ZallaVexConfig config = new ZallaVexConfig(this);
                // Clear the newly built config before deserializing so that values not present in
                // the file start out empty instead of keeping the live state copied in by the
                // constructor.
                config.Clear();
                RegularXmlSerializer.Deserialize(SystemDataFileName, typeof(ZallaVexConfig), config, false);

                // Runs right after deserialization, before any other step reads
                // AlwaysRelativeLayers.
                EnsureAlwaysRelativeLayersOnlyDefinedOnce();

                // Temporary fix for TFS id 12616, "Spyder1.5 sets wrong stereo mode in input when load persitance setting xml"
                foreach (InputConfig cfg in InputConfigs.Values) {
                    // Loaded right-eye stereo modes are mapped to their left-eye counterparts,
                    // active to active and passive to passive; left modes pass through unchanged.
                    if (cfg.StereoMode == InputStereoMode.ActiveRight) {
                        cfg.StereoMode = InputStereoMode.ActiveLeft;
                    } else if (cfg.StereoMode == InputStereoMode.PassiveRight) {
                        cfg.StereoMode = InputStereoMode.PassiveLeft;
                    }

                    // Setup default porches because these values are not configurable yet.
                    if (cfg.HBackPorch == 0) {
                        // A zero back porch counts as unset and is derived from the sync pulse
                        // width plus 12; for example, a pulse width of 44 gives a back porch of
                        // 56. A non-zero stored value is kept.
                        cfg.HBackPorch = (cfg.DCResPulseWidth + 12);
                    }
                }
            } catch (Exception ex) {
                // A failed read is only traced; loading continues with whatever was deserialized
                // so far, so the licence check, frame config validation and client notification
                // still run.
                TraceQueue.Trace("Exception Loading System: " + ex.Message, TracingLevel.Error, this);
            }

            // Get System licensing options
            license = hal.GetLicensedOptions();

            // A null licence and an expired licence both end with license set to null, so anything
            // reading License must handle null.
            if (license == null) {
                TraceQueue.Trace("System license generated was null", TracingLevel.Warning, this);
            } else if (license.LicenseIsExpired) {
                TraceQueue.Trace("System license has expired.", TracingLevel.Warning, this);
                license = null;
            } else {
                TraceQueue.Trace("System license was loaded successfully", TracingLevel.Information, this);
            }

            // Set up the Frame Configs from Management
            if (hal != null) {
                // Frame configs are validated only when a HAL is present.
                hal.ValidateFrameConfigs();
            }

            // releases the client to perform a GetObject
            PerformDataObjectChanged(DataTypes.All);
        }
        #endregion

        #region ConfigFile Management
        /// <summary>
        /// Persists the Environment Configuration File.  This file must be located in the local configuration folder.
        /// </summary>
        public virtual void SaveConfigFile() {
            ConfigFile.Save();
        }

        /// <summary>
        /// Persists the Environment Configuration File.  This file must be located in the local configuration folder.
        /// </summary>
        /// <param name="fileName">Full path file path and file name where the configuration will be persisted.</param>
        public virtual void SaveConfigFile(String fileName) {
            ConfigFile.Save(fileName);
        }
        #endregion

        /// <summary>
        /// Gets the application path.
        /// </summary>
        /// <returns>Default application path.</returns>
        public virtual String GetApplicationPath() {
            // The folder of the executing assembly, which can differ from the current working
            // directory.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        #region Folder Management
        /// <summary>
        /// The order matters: DataRoot is checked before the Images and Scripts folders that sit
        /// beneath it.
        /// </summary>
        public void EnsureDirectories() {
            TraceQueue.Trace("Performing directory check.", TracingLevel.Information, this);
            ensureDirectory(DataRoot);
            ensureDirectory(ImageFolder);
            ensureDirectory(ScriptFolder);
            TraceQueue.Trace("Directory check completed.", TracingLevel.Information, this);
        }

        protected void ensureDirectory(String directoryName) {
            // CreateDirectory throws on access errors, so the second Exists check below only
            // covers cases where it returns without the folder existing.
            if (!Directory.Exists(directoryName)) {
                Directory.CreateDirectory(directoryName);
            }

            // The drive is read only or the Spyder software does not have write authority.
            if (!Directory.Exists(directoryName)) {
                // Trace out an error, but don't silently fail.
                TraceQueue.Trace("Data directory could not be created. " + directoryName, TracingLevel.Error);
                // A failure is traced but not thrown, so the caller carries on even when the
                // folder is missing.
                return;
            }
        }
        #endregion

        #region Management Initializations
        /// <summary>
        /// Initializes a new instance of the SystemMgr class.
        /// </summary>
        public SystemMgr() : this(@"c:\SystemSettings.xml") { }

        /// <summary>No lease: once published for remoting the manager stays reachable until it is disconnected.</summary>
        public override object InitializeLifetimeService() { return null; }
        #endregion

    // <summary>
    // Main system manager class provides all functional capabilities for controller applications.
    // </summary>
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
			foreach(LayerBase layer in hal.GetPgmAndPvwLayers())
			{
				if(!layer.IsBackground)
				{
					ic = new InputConfig(layer.InputConfig);
					ic.Gamma -= .1f;
					layer.ApplyInputConfig(ic);
				}
			}
			foreach(OutputBase output in hal.Outputs)
			{
				OutputSpider outSpider = output as OutputSpider;
				// Every configured Spider output is reapplied so the gamma change reaches it.
				if(outSpider != null && outSpider.Config != null)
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
			ck.Absolute = sf.Absolute;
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
		
		/// <summary>
		/// A new key of several scripts (IsMultiple) at page and keyID, with an empty script of its
		/// own that the grid opens: ABSOLUTE makes it absolute, MIXER_RELATIVE relative to the
		/// mixers' layers, REVERSE_RELATIVE relative to the plain layers. Registered like
		/// LearnCommandKey's keys.
		/// </summary>
		public virtual CommandKey AddMultiCommandKey(string name, int page, int keyID, Vista.Controller.ScriptType scriptType)
		{
			bool relative = scriptType != Vista.Controller.ScriptType.ABSOLUTE;
			int scrID = GetNextScriptID();
			ScriptFile sf = ScriptFromScreens(scrID, name, false, false, relative, scriptType == Vista.Controller.ScriptType.MIXER_RELATIVE);
			scriptMgr.SetScript(scrID, sf);
			CommandKey ck = new CommandKeyScript(-1, keyID, name, sf.ID);
			ck.Page = page;
			ck.IsMultiple = true;
			ck.Absolute = !relative;
			scriptMgr.SetCommandKey(-1, ck);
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
			PerformDataObjectChanged(DataTypes.FunctionKeys | DataTypes.FunctionKeyPageNames);
		}
		public void RemoveFunctionKeyPage(int id)
		{
			if(functionKeyPages.ContainsKey(id))
			{
				functionKeyPages.Remove(id);
				PerformDataObjectChanged(DataTypes.FunctionKeys | DataTypes.FunctionKeyPageNames);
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

    // <summary>
    // The SystemMgr class offers a homogeneous interface to the internals of a
    // Zallavex through the HAL.  It is not necessary to understand
    // the intricacies of HALs, Layers, Outputs, Inputs, etc. when using
    // and configuring the Zallavex; all those details are managed by
    // the SystemMgr class.  The goal is to hide as much of the system internals
    // from the external API to the system, however, it is still generically
    // dependent on a HAL implementation.
    // </summary>
        #region Publically available methods
        /// <summary>
        /// Set the function key list in the system.  The function key
        /// list can be used in different ways by the operating system.  For example,
        /// the list could be a set of F-keys on the keyboard, a set of buttons
        /// on a LAN remote, or a set of buttons on a control surface.
        /// </summary>
        /// <param name="keys">The list of function keys in use on the system</param>
        public void SetFunctionKeyList(FunctionKeySortedList keys)
        {
            // A null list is ignored, so the current keys stay and no change notice is raised.
            if (keys != null)
            {
                functionKeys = keys;
                // Notify event listeners that the function keys have changed
                PerformDataObjectChanged(DataTypes.FunctionKeys);
            }
        }

        /// <summary>
        /// Execute the function key with the given unique identifier.
        /// </summary>
        /// <param name="id">The unique identifier associated with a function key</param>
        public void ExecuteFunctionKey(int id, FunctionKeyArgs args)
        {
            try
            {
                // A missing key, or any exception from Execute, is traced and not passed on to the
                // caller.
                FunctionKey f = FunctionKeys[id];
                if (f != null)
                {
                    f.Execute(this, args);
                }
            }
            catch
            {
                TraceQueue.Trace("Exception in ExecuteFunctionKey.", TracingLevel.Error, this);
            }
        }
        #endregion

        #region Internal event handlers

        /// <summary>
        /// This internal event handler routine is attached to the HAL
        /// vertical interrupt event.
        /// </summary>
        protected void fireVerticalInterval(object sender, EventArgs e)
        {
            if (VerticalInterval != null)
                VerticalInterval(sender, new EventArgs());
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Set the system time.  Note that the time code frame portion is ignored.
        /// </summary>
        /// <param name="t">TimeCode t</param>
        public virtual void SetSystemTime(TimeCode t)
        {
            SystemTime.Set(t);
        }

        /// <summary>
        /// Remove all registered delegates for the VerticalInterruptEvent
        /// </summary>
        public virtual void ClearVerticalInterruptEvents()
        {
            VerticalInterval = null;
        }

        /// <summary>
        /// Simulating systems can generate software-based vertical/half interrupts
        /// to artificially drive software-only systems.
        /// </summary>
        public virtual bool IsSimulatingInterrupt
        {
            get
            {
                return hal.SimulatingInterrupt;
            }
            set
            {
                hal.SimulatingInterrupt = value;
            }
        }

        /// <summary>
        /// Retrieves the time in microseconds relative to the suite of systems
        /// since the system has booted.  For Cricket / XIO based systems, exception for
        /// on use on the Diva32 these will be all be synchronized to the same time reference.
        /// </summary>
        public virtual ulong MicroSecondsSinceBoot
        {
            get
            {
                return hal.MicrosecondsElapsedSinceBoot;
            }
        }
        #endregion

        #region Broadcast event handling
        private void timeChangedEntry()
        {
            while (timeChangeThreadRunning)
            {
                try
                {
                    // Wait for a handle on the event
                    timeChangedEvent.WaitOne();

                    // Shutdown clears timeChangeThreadRunning and then signals the event; this
                    // check stops the loop from doing one more round of work after that wake-up.
                    if (!timeChangeThreadRunning)
                        break;

                    // Store diagnostics data
                    if (configFile != null && configFile.UserDiagnosticMonitoringEnabled && systemTime.Frames == 0 && diagnosticMonitor != null)
                        diagnosticMonitor.UpdateNextModuleAsync();

                    // Notify event listeners that the time has changed
                    if (TimeChanged != null)
                        TimeChanged(null, null);
                }
                catch (ThreadAbortException)
                {
                    // An abort ends the loop. Any other exception is only traced, so one bad
                    // listener never stops the time thread.
                    break;
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception in timechangedevent handler thread: " + ex.Message, TracingLevel.Warning, this);
                }
            }
        }

        /// <summary>
        /// This internal event handler routine is called just before the
        /// vertical interval routine, and it updates the frame count in the current 
        /// system time code, and notifies all listeners to the frame counter.  
        /// Note that the time is only propagated when the frame count is 
        /// zero; this event is fired at a once-per-minute rate.
        /// </summary>
        protected void timeChangedHandler(object sender, EventArgs e)
        {
            try
            {
                // Increment the frame count in the broadcast standard time code
                ++systemTime.Frames;
                // Signalling the wait handle passes the work to timeChangedEntry, so diagnostics
                // and listener callbacks never run on the interrupt-driven thread that calls this
                // handler.
                timeChangedEvent.Set();
            }
            catch (Exception ex)
            {
                // Trap catch-all exception events to make sure the system doesn't crash
                TraceQueue.Trace("Exception in timeChangedHandler. " + ex.Message, TracingLevel.Error, this);
            }
        }
        #endregion

        #region Public test methods

        /// <summary>
        /// This call is used for testing the windowing performance of the system.
        /// </summary>
        public virtual string TEST_WindowWritePerformance(int count)
        {
            return hal.WindowWriteSpeed(count);
        }

        /// <summary>
        /// This call is used for testing the performance of the system.
        /// </summary>
        public virtual string TEST_PixelsWritePerformance(int count)
        {
            return hal.PixelsWriteSpeed(count);
        }

        /// <summary>
        /// This call is used for testing the performance of the system.
        /// </summary>
        public virtual void TEST_ZoomTest(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer == null)
                return;

            KeyFrame k0 = new KeyFrame();
            // Loops linearly between widths 400 and 1024, each key frame lasting 30 (the unit is
            // the one KeyFrame.Duration uses).
            k0.HSize = 400;
            k0.Duration = 30;

            KeyFrame k1 = new KeyFrame();
            k1.HSize = 1024;
            k1.Duration = 30;

            Effect effect = new Effect();
            effect.KeyFrames.Add(k0);
            effect.KeyFrames.Add(k1);
            effect.MotionType = CalcType.Linear;
            effect.SpeedType = CalcType.Linear;
            effect.ParamType = CalcType.Linear;
            effect.IsLoop = true;
            layer.RunEffect(effect);
        }

        /// <summary>
        /// This call is used for testing the performance of the system.
        /// </summary>
        public virtual void TEST_BorderTest(int layerID, int thickness, Color color)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer == null)
                return;

            // Set the border settings
            layer.KeyFrame.BorderRed = color.R;
            layer.KeyFrame.BorderGreen = color.G;
            layer.KeyFrame.BorderBlue = color.B;
            layer.KeyFrame.BorderThickness = thickness;
            layer.ApplyKeyFrame(layer.KeyFrame);
        }
        #endregion

        #region General Layer Methods
        /// <summary>
        /// This call returns the total number of layers on the system.  Note that the
        /// number of layers on a monitor output bus may not match the number of layers
        /// on the program output bus.
        /// </summary>
        /// <returns>The number of layers on the system</returns>
        public virtual int GetLayerCount()
        {
            if (hal == null)
                return 0;
            return hal.Layers.Count;
        }

        /// <summary>
        /// This call is used to return a specific layer based on the index.  Its
        /// usefulness is limited to enumerating all of the layers in the system.
        /// </summary>
        /// <param name="index">The zero-relative index into the layers collection</param>
        /// <returns>A reference to the Vista layer class</returns>
        public virtual LayerBase GetLayer(int index)
        {
            if (hal == null)
                return null;
            return hal.Layers[index];
        }

        /// <summary>
        /// This call is used to return a specific layer based on the index.  Its
        /// usefulness is limited to enumerating all of the layers in the system.
        /// </summary>
        /// <param name="bus">The mixer output bus of the layer</param>
        /// <param name="index">The zero-relative index into the layers collection</param>
        /// <returns>A reference to the Vista layer class</returns>
        public virtual LayerBase GetLayer(MixerBus bus, int index)
        {
            if (hal == null)
                return null;
            LayerBase layer = hal.Layers[index];
            if (layer == null)
                return null;

            // If it's not a preview layer, or its visible, or it's not a mix layer,
            // just return it.
            if (bus == MixerBus.Program ||
                    (!layer.IsVisible && !layer.IsMixingOn) ||
                    (layer.PixelSpace == null || layer.PixelSpace.Scale != 1))
            {
                // No need to get preview layer
                return layer;
            }

            return layer.PreviewLayer;
        }

        /// <summary>
        /// This call allows all of the input configurations to be named from 
        /// their associated source names.
        /// </summary>
        public virtual void SetInputConfigNamesFromSourceNames()
        {
            try
            {
                // Change notices are held back while every config is renamed and reapplied. The
                // finally block sends one InputConfigs notice even if a step throws part way
                // through.
                suppressDataObjectChanged = true;

                // Build a list of input config id keys referenced by sources and
                // add them to a dictionary along with their source names.
                SortedList<int, string> inputSources = new SortedList<int, string>();
                int inputID;
                string name;
                foreach (Source source in sources.Values)
                {
                    inputID = source.InputConfigID;
                    name = source.Name;
                    // The first source that names a given input config wins; later sources with
                    // the same InputConfigID are ignored. An ID of -1 means no input config, and
                    // an empty name is never used.
                    if (inputID != -1 && !string.IsNullOrEmpty(name) && !inputSources.ContainsKey(inputID))
                        inputSources.Add(inputID, name);
                }

                // Use the InputSources dictionary to name all the input configs
                foreach (InputConfig ic in inputConfigs.Values)
                {
                    if (inputSources.ContainsKey(ic.ID))
                    {
                        ic.Name = inputSources[ic.ID];
                        SetInputConfig(ic);
                    }
                }

                // Reapply input configurations on layers so IDs will be set correctly
                int layerCount = GetLayerCount();
                // Layer indices 0 and 1 are skipped, so only layers from index 2 upward are
                // renamed and reapplied on both buses.
                for (int i = 2; i < layerCount; i++)
                {
                    // GetInputConfigFromLayer returns a clone, so the rename reaches the layer
                    // only through ApplyInputConfig below.
                    InputConfig ic = GetInputConfigFromLayer(MixerBus.Program, i);
                    if (ic != null && inputSources.ContainsKey(ic.ID))
                    {
                        ic.Name = inputSources[ic.ID];
                        ApplyInputConfig(MixerBus.Program, i, ic);
                    }

                    ic = GetInputConfigFromLayer(MixerBus.Preview, i);
                    if (ic != null && inputSources.ContainsKey(ic.ID))
                    {
                        ic.Name = inputSources[ic.ID];
                        ApplyInputConfig(MixerBus.Preview, i, ic);
                    }
                }
            }
            finally
            {
                suppressDataObjectChanged = false;
                PerformDataObjectChanged(DataTypes.InputConfigs);
            }
        }

        /// <summary>
        /// This routine applies the specified input configuration to the specified layer.  
        /// If the DriveLoop feature of the HAL is enabled, the input loop rate in the Input 
        /// Config structure will be applied to the whole drive loop.  If a feature is not
        /// supported by the system, it may not be applied.  For example, Border settings are
        /// are not applied in the standard input configuration.
        /// </summary>
        public virtual void ApplyInputConfig(MixerBus bus, int layerID, InputConfig ic)
        {
            LayerBase layer = GetLayer(bus, layerID);

            ApplyInputConfig(layer, ic);
        }

        /// <summary>
        /// This routine applies the specified input configuration to the specified layer.  
        /// If the DriveLoop feature of the HAL is enabled, the input loop rate in the Input 
        /// Config structure will be applied to the whole drive loop.  If a feature is not
        /// supported by the system, it may not be applied.  For example, Border settings are
        /// are not applied in the standard input configuration.
        /// </summary>
        public virtual void ApplyInputConfig(LayerBase layer, InputConfig ic, bool updateAlternateEyeIfApplicable = true)
        {
            if (layer == null || ic == null)
                return;

            // Enforce license
            enforceLicense(ic);

            // Applying any input config unfreezes the layer first, so freeze state never survives
            // a config change made through this method.
            layer.IsFrozen = false;
            layer.ApplyInputConfig(ic, updateAlternateEyeIfApplicable);
        }

        /// <summary>
        /// This routine retrieves the current key frame for the specified layer, which contains
        /// the layer settings for this layer.
        /// </summary>
        /// <param name="layerID">The zero-relative identifier of the layer to retrieve</param>
        /// <returns>An instance of a key frame containing the current layer settings</returns>
        public virtual KeyFrame GetKeyFrameFromLayer(MixerBus bus, int layerID)
        {
            if (hal == null)
                return null;

            // Get keyframe from layer
            LayerBase layer = GetLayer(bus, layerID);
            if (layer == null)
                return null;
            // A clone is returned, so changes reach the layer only through ApplyKeyFrame.
            return (KeyFrame)layer.KeyFrame.Clone();
        }

        /// <summary>
        /// Returns source currently on layer, regardless of loaded still or fake input config.
        /// </summary>
        public virtual Source GetSourceOnLayer(MixerBus bus, int layerID)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer == null || string.IsNullOrEmpty(layer.CurSource))
                return null;

            return GetSource(layer.CurSource);
        }

        /// <summary>
        /// This routine can be used to clear the 'LastThumbnail' property of all layers,
        /// which will force them to recapture a thumbnail next time they are attempted to be loaded.
        /// </summary>
        public virtual void ClearThumbNailsFromLayers()
        {
            foreach (LayerBase l in HAL.Layers)
                l.LastThumbnail = "";
        }

        /// <summary>
        /// This routine performs an auto-raster alignment process on the 
        /// target layer.  This command works only with HD15 sources.
        /// </summary>
        /// <param name="layerID">The zero-relative targeted layer ID</param>
        public virtual void AutoRaster(MixerBus bus, int layerID)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer != null)
                layer.PerformHD15RasterAdjustment();
        }

        /// <summary>
        /// This routine performs an auto-sync process on the 
        /// target layer.
        /// </summary>
        /// <param name="layerID">The zero-relative targeted layer ID</param>
        public virtual void AutoSync(MixerBus bus, int layerID)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer != null)
                layer.AutoSync();
        }

        /// <summary>
        /// This routine applies border settings from the layers keyframe to its bitmap.
        /// </summary>
        /// <param name="layerID">The zero-relative targeted layer ID</param>
        public virtual void ApplyBitmapBorder(MixerBus bus, int layerID)
        {
            SystemManager.Cricket.LE.LayerCricket layer = GetLayer(bus, layerID) as SystemManager.Cricket.LE.LayerCricket;
            if (layer != null)
                layer.ApplyBorderSettings();
        }

        /// <summary>
        /// This routine applies the active key frame to a layer, using the update
        /// element argument to select between update and apply.
        /// </summary>
        /// <param name="layerID">The zero-relative identifier of the target layer</param>
        public virtual void ApplyKeyFrame(MixerBus bus, int layerID, KeyFrame kf, bool updateElement)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer == null)
                return;

            ApplyKeyFrame(layer, kf, updateElement);
        }

        /// <summary>
        /// This routine applies the active key frame to a layer, using the update
        /// element argument to select between update and apply.
        /// </summary>
        public virtual void ApplyKeyFrame(LayerBase layer, KeyFrame kf, bool updateElement)
        {
            if (layer == null)
                return;

            // Layer applies key frame
            if (kf != null)
                layer.ApplyKeyFrame(kf, updateElement);

            // Apply script modified event
            if (updateElement)
                PerformScriptModified(layer.LastScript, true);
        }

        /// <summary>
        /// This routine applies the active key frame to a layer, and then
        /// updates the script based on the keyframe.
        /// </summary>
        public virtual void ApplyKeyFrame(MixerBus bus, int layerID, KeyFrame kf)
        {
            // This overload never sets updateElement, so no script-modified notice is raised.
            ApplyKeyFrame(bus, layerID, kf, false);
        }

        /// <summary>
        /// Setup edge relative positioning based on layer.
        /// </summary>
        public void BumpWindows(List<int> layerIDs, LayerRepositionOptions options)
        {
            // Initialize all layers and groups
            if (layerAlignment != null)
                layerAlignment.BumpWindows(layerIDs, options);

            // Apply key frames to update script
            if (options.UpdateElements)
                PerformScriptsModified(layerIDs, true);
        }

        /// <summary>
        /// Setup edge relative positioning based on layer.
        /// </summary>
        public virtual void BumpWindows(List<int> layerIDs, LayerResizeOptions resizeOptions)
        {
            if (layerIDs == null || layerIDs.Count == 0 || resizeOptions == null)
                return;

            // Initialize all layers and groups
            if (layerAlignment != null)
                layerAlignment.BumpWindows(layerIDs, resizeOptions);

            // Apply key frames to update script
            if (resizeOptions.UpdateElements)
                PerformScriptsModified(layerIDs, true);
        }

        /// <summary>
        /// This routine applies the layer alignment function to the system
        /// </summary>
        public virtual void ApplyLayerAlignment(LayerAlignmentOptions options)
        {
            if (options == null || options.LayerIDs == null || layerAlignment == null)
                return;

            // Initialize all layers and groups
            layerAlignment.ApplyLayerAlignment(options);

            // Apply key frames to update script
            if (options.UpdateElements)
                PerformScriptsModified(options.LayerIDs, true);
        }

        /// <summary>
        /// This routine applies overall layer transparency to the layer with
        /// the given id.  A transparency of 255 is completely opaque, whereas 
        /// a transparency of 0 is completely clear.
        /// </summary>
        /// <param name="layerID">The targeted layer ID</param>
        /// <param name="transparency">A transparency setting betwen 0 and 255</param>
        public virtual void ApplyTransparency(int layerID, byte transparency)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer != null)
                layer.ApplyTransparency(transparency);
        }

        /// <summary>
        /// This routine retrieves overall layer transparency from the
        /// targeted layer.
        /// </summary>
        /// <param name="layerID">The targeted layer ID</param>
        /// <returns>The current transparency level of the layer</returns>
        public virtual byte GetTransparency(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer == null)
                return 0;
            return layer.Transparency;
        }

        /// <summary>
        /// This routine returns the visible state of the targeted layer.  If
        /// the layer is visible, this routine returns true, otherwise it returns
        /// false.
        /// </summary>
        /// <param name="layerID">The targeted layer ID</param>
        /// <returns>The visible state of the layer</returns>
        public virtual bool IsLayerVisible(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];
            return layer.IsVisible;
        }

        /// <summary>
        /// This routine returns the isBackground state of the targetted layer.
        /// </summary>
        /// <param name="layerID">The targeted layer ID</param>
        /// <returns>The layers isBackground status</returns>
        public virtual bool IsLayerBackground(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];
            return layer.IsBackground;
        }

        /// <summary>
        /// This routine assigns the specified layer to the specified pixel space.  
        /// The pixel space must be compatible with the output frame type of which 
        /// the layer is a part.
        /// </summary>
        /// <param name="layerID">The zero-relative identifier of the layer to reassign</param>
        /// <param name="pixelSpaceID">The zero-relative identifier of the pixel space to assign</param>
        public virtual void AssignLayerToPixelSpace(int layerID, int pixelSpaceID)
        {
            // Get new pixel space
            PixelSpace pixelSpace = GetPixelSpace(pixelSpaceID);
            if (pixelSpace == null)
                return;
            // A pixel space at scale 1 belongs to the program bus and any other scale to the
            // preview bus. The bus passed to GetLayer comes from this rule and not from the
            // caller.
            MixerBus bus = pixelSpace.Scale == 1 ? MixerBus.Program : MixerBus.Preview;

            // Get preview layer
            LayerBase layer = GetLayer(bus, layerID);
            if (layer != null)
                layer.ApplyPixelSpace(pixelSpace);
        }

        /// <summary>
        /// This routine moves a list of layers to the specified pixel space,
        /// adjusting the keyframe positon to match.
        /// </summary>
        public virtual void MoveLayersToPixelSpace(MixerBus bus, List<int> layerIDs, int pixelSpaceID)
        {
            if (layerIDs == null)
                return;

            // Move layers
            foreach (int layerID in layerIDs)
                MoveLayertoPixelSpace(bus, layerID, pixelSpaceID);
        }

        /// <summary>
        /// This routine moves a single to the specified pixel space, attempting
        /// to maintain its onscreen position.
        /// </summary>
        public virtual void MoveLayertoPixelSpace(MixerBus bus, int layerID, int pixelSpaceID)
        {
            // Get layer and pixel space
            LayerBase layer = GetLayer(bus, layerID);
            PixelSpace pixelSpace = GetPixelSpace(pixelSpaceID);
            if (layer == null || layer.IsBackground || pixelSpace == null)
                return;

            // If layer isn't visible, just reassign the pixel space.  Otherwise,
            // we have to calculate the precise position the layer should go to in
            // order to move it.
            if (!layer.IsVisible || layer.PixelSpace == null) {
                AssignLayerToPixelSpace(layerID, pixelSpaceID);
                return;
            }

            // Get keyframe for current layer
            Rectangle windowRect = layer.GetAbsoluteRectangle();
            // The layer's on-screen centre is the anchor, so the layer keeps its visual position
            // after moving to the new pixel space. Width / 2.0f keeps the half pixel: a width of
            // 101 gives 50.5, not 50.
            PointF layerPoint = new PointF();
            layerPoint.X = windowRect.Left + windowRect.Width / 2.0f;
            layerPoint.Y = windowRect.Top + windowRect.Height / 2.0f;
            Rectangle destPixelSpace = pixelSpace.Rect;

            // The key frame is taken before AssignLayerToPixelSpace runs, so HPos and VPos are
            // edited on a clone of the old settings and applied only after the layer has its new
            // parent.
            KeyFrame keyFrame = GetKeyFrameFromLayer(bus, layerID);
            // Maps the layer centre into the destination pixel space as -1..1, where -1 is the
            // left or top edge and 1 the right or bottom. Example: centre X 960 in a space at X 0
            // with width 1920 gives 2 * (960 / 1920) - 1 = 0, the middle.
            keyFrame.HPos = 2.0f * ((layerPoint.X - destPixelSpace.X) / destPixelSpace.Width) - 1.0f;
            keyFrame.VPos = 2.0f * ((layerPoint.Y - destPixelSpace.Y) / destPixelSpace.Height) - 1.0f;

            // Assign parent to new layer
            AssignLayerToPixelSpace(layerID, pixelSpaceID);
            // Apply updated key frame
            ApplyKeyFrame(bus, layerID, keyFrame);
        }

        /// <summary>
        /// Sets an absolute raster size/pos parameter on the target layer
        /// </summary>
        public virtual void SetRasterSizePos(int layerID, OutputEdge edge, int delta)
        {
            if (hal == null)
                return;
            LayerBase layer = hal.Layers[layerID];
            if (layer == null)
                return;
            layer.SetRasterSizePos(edge, delta);
        }

        /// <summary>
        /// This routine is used to load a TGA still on the specified layer.
        /// Once the still has been loaded, it can be displayed on the layer
        /// by selecting the still source name or the "RESERVE_STILL_STORE",
        /// which will fire a video layer to display the still file name.
        /// This routine only supports one still per layer at this time.
        /// Internally, the system caches the stills to allow load test pattern
        /// to work, however, a simple update with an input config will clear the
        /// still file name from the key frame and cause the still to no longer
        /// be displayed.
        /// </summary>
        /// <param name="layerID">The identifier of the targeted layer</param>
        /// <param name="fileName">The path and file name of the targeted still</param>
        public virtual void LoadStillOnLayer(MixerBus bus, int layerID, string fileName)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer == null || layer.IsBackground)
                return;
            layer.LoadStill(fileName);
        }

        /// <summary>
        /// This function disables all stills currently loaded on a specified layer.
        /// </summary>
        public virtual void ClearStillOnLayer(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer == null || layer.IsBackground)
                return;
            layer.ClearStills();
        }

        /// <summary>
        /// This function clears all stills and restores a given layer to its previous state.
        /// If a safara is loaded, it restores the safari; otherwise it fires the layer loaded with the source it was originally.
        /// </summary>
        public virtual void ClearStill(List<int> layerIDs)
        {
            if (layerIDs != null && layerIDs.Count > 0) {
                LayerBase layer;
                foreach (int layerID in layerIDs) {
                    layer = hal.Layers[layerID];
                    if (layer != null) {
                        layer.ClearStills();
                        // After the stills are cleared, the layer reloads its current source
                        // through SelectSource.
                        SelectSource(layer.CurSource, layer);
                    }
                }
            }
        }

        /// <summary>
        /// This routine returns all layers to all transparent on a given output bus.
        /// This is intended for the Program and Preview buses, and will throw off the
        /// implementation in an Availability/Monitoring bus.  The output mixer bus must
        /// be specified to instruct the SystemMgr of which buses we are targeting, and the transition
        /// time (a value of zero is a cut) with which to instruct the operation look.
        /// </summary>
        public virtual void ClearAllLayers(MixerBus bus, int duration)
        {
            // Exit manual mode
            if (ConfigHelperIsSourceConfigMode())
                ConfigHelperExitConfigSource();

            // Make a list of all full-screen preview layers in specified bus and background layer
            int n = GetLayerCount();
            List<int> layerIDs = new List<int>();
            for (int i = 0; i < n; i++)
            {
                LayerBase layer = GetLayer(bus, i);

                // Ignore background layer
                if (layer == null || layer.IsBackground)
                    continue;

                PixelSpace pixelSpace = layer.PixelSpace;
                if (pixelSpace != null)
                {
                    // On the program bus, layers at scale 1 are cleared; on the preview bus,
                    // layers at any other scale are. Background layers and layers with no pixel
                    // space are never cleared.
                    if (pixelSpace.Scale == 1.0f && bus == MixerBus.Program ||
                        pixelSpace.Scale != 1.0f && bus == MixerBus.Preview)
                        layerIDs.Add(i);
                }
            }
            // liveOff on all preview layers, which have now become the active layer
            LiveOff(bus, duration, layerIDs);
        }

        /// <summary>
        /// This routine changes the layer priority to a lower level, which is effectively
        /// the same as sending the layer to the back of the stack relative to all other
        /// video layers on the system.
        /// </summary>
        public virtual void LayerSendBack(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];

            if (layer != null)
            {
                // Priority stops at 0. The key frame is reapplied even when the priority did not
                // change.
                if (layer.Priority > 0)
                    --layer.Priority;
                layer.ApplyKeyFrame(layer.KeyFrame);
            }
        }

        /// <summary>
        /// Toggle freeze for layers.
        /// </summary>
        public virtual void LayerFreezeToggle(MixerBus bus, List<int> layerIDs)
        {
            // Determine if all layers are already frozen
            bool allFrozen = true;
            foreach (int layerID in layerIDs)
            {
                LayerBase layer = GetLayer(bus, layerID);
                if (layer != null)
                {
                    if (!layer.IsFrozen)
                    {
                        allFrozen = false;
                        break;

                    }
                }
            }

            // Perform a toggle for all layers
            bool freeze = allFrozen ? false : true;
            foreach (int layerID in layerIDs)
                LayerFreeze(bus, layerID, freeze);
        }

        /// <summary>
        /// This routine freezes or unfreezes the specified layer.
        /// </summary>
        public virtual void LayerFreeze(MixerBus bus, int layerID, bool freeze)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer != null)
            {
                // If layer has stills loaded on it, we don't want to fool with its input config
                if (layer.LoadedStill == null || layer.LoadedStill == string.Empty)
                {
                    layer.IsFrozen = freeze;
                    layer.ApplyInputConfig(layer.InputConfig);
                }
                else
                {
                    // We need to recapture the still to do this...
                    if (layer.CurSource != null && layer.CurSource != string.Empty && !freeze)
                        SelectSource(layer.CurSource, layer);
                }
            }
        }

        /// <summary>
        /// Sets the given layer as either always absolute or always relative.
        /// </summary>
        public virtual void LayerAlwaysRelative(int layerID, bool alwaysRelative)
        {
            // Create the list
            if (alwaysRelativeLayers == null)
                alwaysRelativeLayers = new List<int>();

            if (alwaysRelative)
            {
                // The layer is added only once, so the list holds each layer ID at most one time.
                if (!alwaysRelativeLayers.Contains(layerID))
                    alwaysRelativeLayers.Add(layerID);
            }
            else
            {
                // Remove all matching layers
                while (alwaysRelativeLayers.Contains(layerID))
                    alwaysRelativeLayers.Remove(layerID);
            }
        }

        /// <summary>
        /// This routine captures the current layer contents to an image file.
        /// </summary>
        /// <param name="layerID">The targetd layer ID</param>
        public virtual void CaptureLayerToImage(int layerID, string fileName)
        {
            LayerBase layer = hal.Layers[layerID];

            if (layer != null)
            {
                // Assign file name (if applicable)
                layer.CaptureStill(fileName);
            }
        }


        /// <summary>
        /// This routine saves a thumbnail image of the current layer.
        /// </summary>
        public virtual void CaptureLayerToThumbnail(int layerID, string fileName)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer != null)
            {
                layer.CaptureThumbnail(fileName);
                // LastThumbnail is set only after the capture call returns, so a capture that
                // throws leaves the old value in place.
                layer.LastThumbnail = fileName;
            }
        }
        #endregion

        #region Internal event handlers
        /// <summary>
        /// This internal event handler is activated when an input config is loaded
        /// onto a layer, possibly overriding the key frame in some layer subclasses.
        /// </summary>
        protected void onInputConfigLoaded(object sender, EventArgs e)
        {
            if (InputConfigLoaded != null)
            {
                try
                {
                    InputConfigLoaded(sender, e);
                }
                catch
                {
                    TraceQueue.Trace("Exception in InputConfigLoaded Handler", TracingLevel.Error, this);
                }
            }
        }

        /// <summary>
        /// This internal event handler is activated when a still is loaded onto
        /// the layer.
        /// </summary>
        private void layer_StillLoaded(object sender, EventArgs e)
        {
            if (StillLoaded != null)
            {
                try
                {
                    StillLoaded(sender, e);
                }
                catch
                {
                    TraceQueue.Trace("Exception in StillLoaded Handler", TracingLevel.Error, this);
                }
            }
        }

        /// <summary>
        /// This internal event handler is activated when an auto-sync is completed
        /// on a layer.
        /// </summary>
        private void autoSyncComplete(object sender, EventArgs e)
        {
            if (AutoSyncComplete != null)
            {
                try
                {
                    AutoSyncComplete(sender, e);

                    // Call ConfigSourceMode if auto sync was last action on last config layer
                    if (ConfigHelperIsSourceConfigMode())
                    {
                        LayerBase layer = sender as LayerBase;
                        // Source config mode is resumed only when the auto-sync came from
                        // lastConfigLayer. The position and name it returns are not used here.
                        if (layer != null && layer.LayerID == lastConfigLayer)
                        {
                            int x, y;
                            string name;
                            ConfigHelperConfigSourceMode(layer.CurSource, out x, out y, out name);
                        }
                    }
                }
                catch
                {
                    TraceQueue.Trace("Exception in AutoSyncComplete Handler", TracingLevel.Error, this);
                }
            }
        }

        /// <summary>
        /// This internal event handler is activated when an effect is completed on
        /// a layer.
        /// </summary>
        private void effectCompleted(object sender, EventArgs e)
        {
            if (EffectComplete != null)
            {
                // The direct cast throws if the sender is not a LayerBase, and this handler has no
                // catch.
                LayerBase layer = (LayerBase)sender;
                EffectComplete(layer, EventArgs.Empty);
            }
        }
        #endregion        

        #region Additional Output Methods
        /// <summary>
        /// This routine saves an image of the current video output.
        /// </summary>
        public virtual void CaptureOutputToImage(int outputID, string fileName)
        {
            OutputBase output = hal.Outputs[outputID];

            if (output != null)
            {
                // Assign file name
                output.CaptureStill(fileName);
            }
        }
        #endregion

        #region Input Configuration Methods
        /// <summary>
        /// This routine allows a new input config to be added to the system.
        /// </summary>
        public virtual void AddInputConfig(int id, InputConfig ic)
        {
            if (ic == null)
                return;
            ic.ID = id;
            // Add is given the explicit id, which overwrites ic.ID before the config is stored.
            InputConfigs.Add(id, ic);
            PerformDataObjectChanged(DataTypes.InputConfigs);
        }

        /// <summary>
        /// This routine allows a new input config to be added to the system
        /// using the ID from the input config.
        /// </summary>
        public virtual void AddInputConfig(InputConfig ic)
        {
            if (ic == null)
                return;
            InputConfigs.Add(ic.ID, ic);
            PerformDataObjectChanged(DataTypes.InputConfigs);
        }

        /// <summary>
        /// This routine allows an input config to be removed from the system.
        /// </summary>
        public virtual void RemoveInputConfig(int id)
        {
            InputConfigs.Remove(id);
            PerformDataObjectChanged(DataTypes.InputConfigs);
        }

        /// <summary>
        /// This routine returns an input config based on its identifier.
        /// </summary>
        public virtual InputConfig GetInputConfig(int id)
        {
            return InputConfigs[id];
        }

        /// <summary>
        /// This routine returns an input config based on its associated
        /// source name.
        /// </summary>
        public virtual InputConfig GetInputConfig(string sourceName)
        {
            Source source = GetSource(sourceName);
            if (source == null || source.InputConfigID == -1)
                return null;

            return GetInputConfig(source.InputConfigID);
        }

        /// <summary>
        /// This routine allows an input config to be updated in the system.
        /// </summary>
        public virtual void SetInputConfig(InputConfig config)
        {
            if (config == null)
                return;
            // An ID of -1 marks a config not yet stored; it is given the next free key from
            // InputConfigs.
            if (config.ID == -1)
                config.ID = getNextKey(InputConfigs);

            InputConfig ic = InputConfigs[config.ID];
            // The collection is written, and listeners told, only when the config is new or
            // different from the stored one, which avoids needless change notices. This relies on
            // InputConfigs.Add replacing an existing key.
            if (ic == null || !ic.Equals(config))
            {
                InputConfigs.Add(config.ID, config);
                PerformDataObjectChanged(DataTypes.InputConfigs);
            }
        }

        /// <summary>
        /// This routine is used to save an input config to a specific slot
        /// (dictated by the ID) in the input config collection.  The input configuration
        /// is not assigned to a layer at all using this routine; it simply saves the settings
        /// in the collection.
        /// </summary>
        /// <param name="layerID">The zero-relative identifier to the targeted layer</param>
        /// <param name="configID">The identifier of the input configuration to store into</param>
        public virtual void SaveInputAsConfig(int layerID, int configID)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer != null)
            {
                // Add the input config to the sorted array
                int key;
                Source source = GetSource(layer.CurSource);
                if (source == null)
                {
                    key = getNextKey(InputConfigs);
                    // The layer's InputConfig object itself is stored, not a clone, so later
                    // changes to the layer show up in the collection.
                    InputConfigs.Add(key, layer.InputConfig);
                }
                else if (source.InputConfigID < 0)
                {
                    // Source has no Input Config ID, so just add the input config and update the source
                    key = getNextKey(InputConfigs);
                    InputConfigs.Add(key, layer.InputConfig);
                    source.InputConfigID = key;
                }
                else
                {
                    // Source has Input Config ID, so just match the key that is already associated
                    // with input config
                    key = source.InputConfigID;
                    InputConfigs.Add(key, layer.InputConfig);
                    // Be sure to update input config id as well
                    layer.InputConfig.ID = key;
                }
            }
            // Listeners are told of a change even when the layer does not exist and nothing was
            // stored.
            PerformDataObjectChanged(DataTypes.InputConfigs);
        }

        /// <summary>
        /// Save the input configuration on a layer as the next available input config
        /// </summary>
        public virtual void SaveInputAsNextConfig(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer != null)
            {
                int key = getNextKey(InputConfigs);
                InputConfigs.Add(key, layer.InputConfig);
            }
            PerformDataObjectChanged(DataTypes.InputConfigs);
        }

        /// <summary>
        /// This routine returns the current input configuration settings from
        /// a given layer.
        /// </summary>
        /// <param name="layerID">The zero-relative id of the targeted layer</param>
        public virtual InputConfig GetInputConfigFromLayer(MixerBus bus, int layerID)
        {
            if (hal == null)
                return null;
            return GetInputConfigFromLayer(GetLayer(bus, layerID));
        }

        public virtual InputConfig GetInputConfigFromLayer(LayerBase layer)
        {
            if (layer == null || layer.InputConfig == null)
                return null;
            // A clone is returned, so callers must apply their changes back to the layer.
            return layer.InputConfig.Clone();
        }

        /// <summary>
        /// This routine clears all input configs from the system.
        /// </summary>
        public virtual void ClearInputConfigs()
        {
            InputConfigs.Clear();
            PerformDataObjectChanged(DataTypes.InputConfigs);
        }

        /// <summary>
        /// This routine retrieves the total number of input configurations
        /// in the system.
        /// </summary>
        public virtual int GetInputConfigCount()
        {
            return InputConfigs.Count;
        }

        /// <summary>
        /// This routine allows the user to load a factory input config on a
        /// layer based on the VideoFormatType.
        /// </summary>
        public virtual void LoadFactoryInputConfig(MixerBus bus, int layerID, VideoFormatType type)
        {
            // Find format
            VideoFormat format = FactoryFormats[type];
            if (format == null)
                return;

            // Find format type in database
            InputConfig ic = FactoryFormats.InputConfigFromFormat(format);

            // Find layer
            LayerBase layer = GetLayer(bus, layerID);
            if (ic == null || layer == null)
                return;

            // Ignore certain input config settings
            ic.Connector = layer.InputConfig.Connector;
            ic.SOGPickOff = layer.InputConfig.SOGPickOff;
            ic.SyncType = layer.InputConfig.SyncType;

            // Apply input config
            ApplyInputConfig(bus, layerID, ic);
        }
        #endregion

        #region Hardware Output Methods
        /// <summary>
        /// This routine returns the native hardware output associated with a 
        /// given output ID.
        /// </summary>
        public virtual OutputBase GetHardwareOutput(int outputID)
        {
            return hal.Outputs[outputID];
        }
        #endregion

        #region Output Configuration Methods
        /// <summary>
        /// This returns the total number of outputs in the system.
        /// </summary>
        public virtual int GetOutputCount()
        {
            if (hal == null)
                return 0;
            return hal.GetOutputCount();
        }

        public virtual void SaveOutputAsConfig(int outputID, int configID)
        {
            OutputBase output = hal.Outputs[outputID];

            if (output != null)
            {
                // Replace this configuration if it already exists
                if (OutputConfigs.ContainsKey(configID))
                    OutputConfigs.Remove(configID);
                OutputConfigs.Add(configID, output.Config);
            }
            PerformDataObjectChanged(DataTypes.OutputConfigs);
        }

        /// <summary>
        /// Saves the active output configuration as the next available index.
        /// This is most useful for saving SourceMon configurations.
        /// </summary>
        public virtual void SaveOutputAsNextConfig(int outputID)
        {
            OutputBase output = hal.Outputs[outputID];

            if (output != null)
            {
                int key = getNextKey(OutputConfigs);
                // The output's Config object itself is stored under the next free key.
                OutputConfigs.Add(key, output.Config);
            }
            PerformDataObjectChanged(DataTypes.OutputConfigs);
        }

        /// <summary>
        /// This routine applies the specified configuration to the specified
        /// frame buffer, which will cause a resync to occur along with a VIDEO
        /// mute period.
        /// 
        /// This routine is very similar to the ApplyVideoFormat_*, but it allows 
        /// application of a loaded configuration, which is much more flexible.
        /// </summary>
        public virtual void ApplyOutputConfig(int outputID, OutputConfigBase oc)
        {
            if (hal != null && oc != null)
            {
                OutputBase output = hal.Outputs[outputID];

                if (output != null)
                {
                    // Track if SourceMon parameters has changed
                    bool sourceMonParmsHaveChanged = false;
                    // The SourceMon overlay needs a refresh only when SourceMon is or was the mode
                    // and the active size or the mode changes. The old config is read here, before
                    // ApplyOutputConfig replaces it.
                    if (oc is OutputConfig && output.Config is OutputConfig)
                    {
                        OutputConfig newOc = (OutputConfig)oc;
                        OutputConfig oldOc = (OutputConfig)output.Config;
                        if (newOc.Mode == OutputMode.SourceMon || oldOc.Mode == OutputMode.SourceMon)
                            if (newOc.HActive != oldOc.HActive || newOc.VActive != oldOc.VActive || oldOc.Mode != newOc.Mode)
                                sourceMonParmsHaveChanged = true;
                    }

                    // Enforce license
                    enforceLicense(oc);

                    output.ApplyOutputConfig(oc);

                    if (sourceMonParmsHaveChanged)
                    {
                        // Notify HAL that the parameters have changed
                        SystemManager.Cricket.LE.HALCricket hal = this.hal as SystemManager.Cricket.LE.HALCricket;
                        if (hal != null)
                            hal.ForceSourceMonOverlayUpdate(output.FrameID);
                    }
                }
            }
        }

        /// <summary>
        /// This routine returns true if the output is locked to frame/genlock.
        /// </summary>
        public virtual bool OutputIsFrameLocked(int outputID)
        {
            // Any outputID at or above the output count returns false before indexing. A negative
            // ID is not caught by this check.
            if (hal == null || hal.Outputs.Count <= outputID)
                return false;
            OutputBase output = hal.Outputs[outputID];
            if (output == null)
                return false;
            return output.IsFrameLocked();
        }

        /// <summary>
        /// This routine retrieves the current output configuration.
        /// </summary>
        /// <param name="outputID">The identifier of the frame</param>
        public virtual OutputConfigBase GetOutputConfigFromOutput(int outputID)
        {
            if (hal == null)
                return null;

            OutputBase output = hal.Outputs[outputID];

            if (output != null && output.Config != null)
                return (output.Config.Clone() as OutputConfigBase);
            return null;
        }

        /// <summary>
        /// This event handler is activated when an output configuration has been
        /// successfully loaded.
        /// </summary>
        private void outputConfigApplied(object sender, EventArgs e)
        {
            if (OutputConfigLoaded != null)
            {
                try
                {
                    OutputConfigLoaded(sender, e);
                }
                catch
                {
                    TraceQueue.Trace("Exception in OutputConfigLoaded Handler", TracingLevel.Error, this);
                }
            }
        }

        /// <summary>
        /// This routine retrieves the specified output configuration from the collection.
        /// </summary>
        /// <param name="id">The identifier of the output configuration</param>
        public virtual OutputConfigBase GetOutputConfig(int id)
        {
            return OutputConfigs[id];
        }

        /// <summary>
        /// This routine adds a new output configuration to the collection.
        /// </summary>
        public virtual void AddOutputConfig(OutputConfigBase oc)
        {
            if (oc == null)
                return;
            OutputConfigs.Add(oc.ID, oc);
            PerformDataObjectChanged(DataTypes.OutputConfigs);
        }

        /// <summary>
        /// This routine adds a new output configuration to the collection.
        /// </summary>
        public virtual void AddOutputConfig(int id, OutputConfigBase oc)
        {
            if (oc == null)
                return;
            oc.ID = id;
            OutputConfigs.Add(id, oc);
            PerformDataObjectChanged(DataTypes.OutputConfigs);
        }

        /// <summary>
        /// This routine clears all configurations from the collection.
        /// </summary>
        public virtual void ClearOutputConfigs()
        {
            OutputConfigs.Clear();
            PerformDataObjectChanged(DataTypes.OutputConfigs);
        }

        /// <summary>
        /// This routine removes a configuration from the collection.
        /// </summary>
        public virtual void RemoveOutputConfig(int id)
        {
            OutputConfigs.Remove(id);
            PerformDataObjectChanged(DataTypes.OutputConfigs);
        }

        /// <summary>
        /// This routine retrieves the total number of output configurations on
        /// the system.
        /// </summary>
        public virtual int GetOutputConfigCount()
        {
            return OutputConfigs.Count;
        }

        /// <summary>
        /// This routine allows the user to load a factory output config on a
        /// HAL output based on the FactoryOutputFormat.
        /// </summary>
        public virtual void LoadFactoryOutputConfig(int outputID, FactoryOutputFormat type)
        {
            // Find format
            OutputConfigBase config = FactoryOutputFormats[type];

            OutputBase output = GetHardwareOutput(outputID);
            if (config == null || output == null)
                return;

            // Apply output config
            output.ApplyOutputConfig(config);
        }
        #endregion

        #region Frame Methods

        /// <summary>
        /// This method freezes a frame buffer on the Spider v2 systems, and it unfreezes
        /// it on all other systems (which is a legacy thing)
        /// </summary>
        /// <param name="outputID">The zero-relative output ID targeted by the operation</param>
        /// <param name="freeze">True to enable hard freeze, false to disable</param>
        public virtual void OutputFreeze(int outputID, bool freeze)
        {
            Vista.HAL.Spider.OutputSpider hs = GetHardwareOutput(outputID) as Vista.HAL.Spider.OutputSpider;
            if (hs != null)
                hs.SetFrameBuffer(0, freeze, false);
        }

        /// <summary>
        /// This routine is used to load a TGA still on the specified frame bufferframe.
        /// Once the still has been loaded, it can be displayed on the frame
        /// by selecting the still source name.
        /// </summary>
        /// <param name="outputID">The identifier of the targeted output</param>
        /// <param name="fileName">The path and file name of the targeted still</param>
        public virtual void LoadStillOnOutput(int outputID, string fileName)
        {
            OutputBase output = GetHardwareOutput(outputID);
            if (output == null)
                return;

            // Load still onto frame also
            output.LoadStill(fileName);
        }

        /// <summary>
        /// This function disables all stills currently loaded on a specified frame.
        /// </summary>
        public virtual void ClearStillOnOutput(int outputID)
        {
            OutputBase output = GetHardwareOutput(outputID);
            if (output == null)
                return;
            output.ClearStill();
        }

        /// <summary>
        /// This routine is used to load a TGA still on the specified frame bufferframe.
        /// Once the still has been loaded, it can be displayed on the frame
        /// by selecting the still source name.
        /// </summary>
        /// <param name="outputID">The identifier of the targeted output</param>
        /// <param name="fileName">The path and file name of the targeted still</param>
        public virtual void LoadStillOnDX4Output(int outputID, int channelID, string fileName)
        {
            OutputBaseDX4 output = GetHardwareOutput(outputID) as OutputBaseDX4;
            if (output != null)
                output.LoadStillOnChannel(channelID, fileName);
        }

        /// <summary>
        /// This function disables all stills currently loaded on a specified frame.
        /// </summary>
        public virtual void ClearStillOnDX4Output(int outputID, int channelID)
        {
            OutputBaseDX4 output = GetHardwareOutput(outputID) as OutputBaseDX4;
            if (output != null)
                output.ClearStillOnChannel(channelID);
        }
        #endregion

        #region EDID Methods
        /// <summary>
        /// This routine reads EDID data on the specified output.
        /// </summary>
        public virtual EdidData ReadEdidOnOutput(int outputID)
        {
            OutputBase output = GetHardwareOutput(outputID);
            if (output == null)
                return null;
            return output.ReadEdidData();
        }

        /// <summary>
        /// This routine writes EDID data to the output.
        /// </summary>
        public virtual void WriteEdidOnOutput(int outputID, EdidData edid)
        {
            if (edid == null)
                return;
            OutputBase output = GetHardwareOutput(outputID);
            if (output != null)
                output.WriteEdidData(edid);
        }

        /// <summary>
        /// This routine reads EDID data on the specified output.
        /// </summary>
        public virtual EdidData ReadEdidOnDX4Output(int outputID, int channelID)
        {
            OutputBaseDX4 output = GetHardwareOutput(outputID) as OutputBaseDX4;
            if (output == null)
                return null;
            return output.ReadEdidData(channelID);
        }

        /// <summary>
        /// This routine writes EDID data to the output.
        /// </summary>
        public virtual void WriteEdidOnDX4Output(int outputID, int channelID, EdidData edid)
        {
            if (edid == null)
                return;
            OutputBaseDX4 output = GetHardwareOutput(outputID) as OutputBaseDX4;
            if (output != null)
                output.WriteEdidData(channelID, edid);
        }

        /// <summary>
        /// This routine reads extended EDID data on the specified input.
        /// 
        /// NOTE: Cricket Boards have EDID memory stored on all inputs
        /// </summary>
        public virtual EdidData ReadEdidOnCricketInput(int inputID)
        {
            SystemManager.Cricket.LE.HALCricket cricket = hal as SystemManager.Cricket.LE.HALCricket;
            if (cricket != null)
            {
                // Input IDs outside 0 to Count - 1 are ignored, and null is returned for them, as
                // it is on a HAL that is not a Cricket.
                if (inputID >= 0 && inputID < cricket.Inputs.Count)
                    return cricket.Inputs[inputID].ReadEdidData();
            }
            return null;
        }

        /// <summary>
        /// This routine writes EDID data to the extended EDID on the specified input.
        /// 
        /// NOTE: Cricket Boards have EDID memory stored on all inputs
        /// </summary>
        public virtual void WriteEdidOnCricketInput(int inputID, EdidData edid)
        {
            SystemManager.Cricket.LE.HALCricket cricket = hal as SystemManager.Cricket.LE.HALCricket;
            if (cricket != null)
            {
                if (inputID >= 0 && inputID < cricket.Inputs.Count)
                    cricket.Inputs[inputID].WriteEdidData(edid);
            }
        }
        #endregion

        #region Source Methods

        /// <summary>
        /// This routine searches the collection of sources in the system
        /// for the specified source name.  This is the preferred method of
        /// setting a current source on a layer or input.
        /// </summary>
        /// <param name="name">The zero-relative name of the source</param>
        public virtual Source GetSource(string name)
        {
            return Sources[name];
        }

        /// <summary>
        /// This routine returns the total number of sources in the system.
        /// </summary>
        public virtual int GetSourceCount()
        {
            return Sources.Count;
        }

        /// <summary>
        /// This routine retrieves a source by index.
        /// </summary>
        /// <param name="index">The numeric index of the source</param>
        public virtual Source GetSourceByIndex(int index)
        {
            return Sources[index];
        }

        /// <summary>
        /// This routine removes a specified source from the source list.
        /// </summary>
        /// <param name="index">The index of the source to remove</param>
        public virtual void RemoveSource(int index)
        {
            Sources.RemoveAt(index);
            PerformDataObjectChanged(DataTypes.Sources);
        }
        #endregion

        #region Methods

        #region Source functions

        /// <summary>
        /// Removes the source by name.
        /// </summary>
        /// <param name="name">Source name.</param>
        public virtual void RemoveSource(string name) {
            // Do nothing with configurations
            // They will most likely be used by other sources
            Sources.Remove(name);

            // The register map can be absent; the source is then removed from Sources only.
            if (regDataMap != null)
            {
                lock (regDataMap.SyncRoot)
                {
                    // Registers are matched by name, and only the first match is removed; a source
                    // with no register leaves the map unchanged.
                    SortedList list = regDataMap.GetRegisterList(RegTypes.Source);
                    int found = -1;
                    for (int i = 0; i < list.Count; i++)
                    {
                        Register r = (Register)list.GetByIndex(i);
                        if (r.Name == name)
                        {
                            found = (int)list.GetKey(i);
                            break;
                        }
                    }
                    if (found >= 0)
                    {
                        regDataMap.RemoveRegister(RegTypes.Source, found);
                    }
                }
            }

            PerformDataObjectChanged(DataTypes.Sources);
        }

        /// <summary>
        /// Adds the source.
        /// </summary>
        /// <param name="source">Source info.</param>
        public virtual void AddSource(Source source) {
            AddSource(source, true);
        }

        /// <summary>
        /// Add a source
        /// </summary>
        /// <param name="source">Source info</param>
        /// <param name="autoCreateRegisterIfMissing">Whether to create a register at the next free register location if needed</param>
        public virtual void AddSource(Source source, bool autoCreateRegisterIfMissing) {
            if (source == null) {
                return;
            }

            // A duplicate name is not an error: the incoming source replaces the stored one
            // through EditSource, and no register is allocated.
            if (Sources.ContainsKey(source.Name)) {
                // Do not add - there is already a source by that name.
                // Ignore incoming source if it already exists.
                // Instead, edit the existant source
                EditSource(source.Name, source);
            }
            else {
                Sources.Add(source.Name, source);

                // As soon as a source is added, if there is no register for it,
                // the next register location will be "allocated" for it
                if (autoCreateRegisterIfMissing && regDataMap != null) {
                    lock (regDataMap.SyncRoot) {
                        SortedList sources = regDataMap.GetRegisterList(RegTypes.Source);
                        bool exists = false;
                        // An existing register with the same name wins, and its slot becomes the
                        // source's Index.
                        foreach (Register r in sources.Values) {
                            if (r.Name == source.Name) {
                                source.Index = (int)sources.GetKey(sources.IndexOfValue(r));
                                exists = true;
                                break;
                            }
                        }
                        if (!exists) {
                            // A non-negative Index on the source overrides the next free slot; a
                            // negative Index takes the free slot.
                            int newIndex = regDataMap.GetFreeID(sources);
                            if (source.Index >= 0) {
                                newIndex = source.Index;
                            }
                            regDataMap.AddRegister(RegTypes.Source, newIndex, new Register(RegTypes.Source, newIndex, source.Name));
                        }
                    }
                }
            }

            PerformDataObjectChanged(DataTypes.Sources);
        }

        /// <summary>
        /// Select the specified source, and updates
        /// the layer to reflect the new source.
        /// Checks the source CurrentInputConfigID is non-negative: if so,
        /// assigns the appropriate input configuration to the source first.
        /// </summary>
        /// <param name="name">Source name</param>
        /// <param name="layer">Layer</param>
        /// <param name="updateElement">Whether the element should be refreshed (forced)</param>
        /// <param name="clearConfigMode">Whether the source/config mode should be exited before selecting the source. Specifying false leaves stereo sync on. Specifying true turns config mode off.</param>
        /// <returns>SourceSelectionResult</returns>
        public virtual SourceSelectionResult SelectSource(string name, LayerBase layer, bool updateElement, bool clearConfigMode) {
            // A null layer returns before config mode is touched.
            if (layer == null) {
                return SourceSelectionResult.LayerWasNull;
            }

            if (clearConfigMode) {
                if (ConfigHelperIsSourceConfigMode()) {
                    ConfigHelperExitConfigSource();
                }
            }

            #region Determine the source we want to select

            // Confirm that we have a valid source
            // If not, set the active layer to default
            // and follow our standard procedures for cleanup
            Source src = null;
            if (name != null) {
                // An unknown or null name clears the layer's source and returns InvalidSource
                // without routing anything.
                src = Sources[name];
            }
            if (src == null) {
                layer.ApplySource(string.Empty, updateElement);
                return SourceSelectionResult.InvalidSource;
            }

            #endregion

            // Routing and all layer changes happen under the cascade switch lock, so concurrent
            // selections cannot interleave router patches.
            lock (routerCascadeSwitchLock) {

                #region Route the source to the layer

                // Check overuse
                if (!SwitchToLayer(src, layer)) {
                    string msg = string.Format("Unable to select source {0} to layer {1} because no routing path was available.", src.Name, layer.LayerID);
                    TraceQueue.Trace(msg, TracingLevel.Warning, this);
                    return SourceSelectionResult.RouterPatchFailed;
                }

                #endregion

                #region Apply to focused layer

                // LayerID is shown as one less than stored, so trace output is zero-based.
                TraceQueue.Trace("Selecting Source " + name + " on layer " + (layer.LayerID - 1), TracingLevel.Information, this);

                // Last Thumbnail
                layer.LastThumbnail = string.IsNullOrEmpty(src.Thumbnail) ? string.Empty : src.Thumbnail;
                layer.ApplySource(src.Name);
                layer.LoadedStill = string.Empty;
                layer.IsFrozen = false;

                #endregion

                #region Infer stereo from the source's input configuration.

                // The config fetched here is the one applied to the layer and, below, to the
                // paired layer for dual link and stereo.
                InputConfig inputConfigCopy = InputConfigs[src.InputConfigID];
                if (inputConfigCopy != null) {
                    // Right not valid for source (because it's really configured mode only)
                    // Switch to left
                    if (inputConfigCopy.StereoMode == InputStereoMode.ActiveRight) {
                        TraceQueue.Trace("Encountered a right-eye active stereo configuration when applying source.  Updating to be ActiveLeft.", TracingLevel.Information, this);
                        inputConfigCopy.StereoMode = InputStereoMode.ActiveLeft;
                        SetInputConfig(inputConfigCopy);
                    }

                    // apply input configuration
                    ApplyInputConfig(layer, inputConfigCopy, false);
                }
                else {
                    layer.AutoSync();
                }

                if (SourceSelected != null) {
                    SourceSelected(layer, EventArgs.Empty);
                }

                #endregion

                #region Refresh element

                if (updateElement) {
                    PerformScriptModified(layer.LastScript, true);
                }

                #endregion

                FrameConfig frameConfig = GetFrameConfig(layer.FrameID);
                // With no frame config or model info, the frame is treated as Spider0806, so the
                // Cricket-only branches below are skipped.
                HardwareType framePlatformHardwareType = frameConfig == null || frameConfig.ModelInfo == null ? HardwareType.Spider0806 : frameConfig.ModelInfo.HardwareType;

                #region Linear Key

                if (framePlatformHardwareType == HardwareType.Cricket) {
                    LayerCricketBase cLayer = layer as LayerCricketBase;
                    if (cLayer != null) {
                        Source linearKeySource = GetSource(src.LinearKeySource);
                        if (linearKeySource == null) {
                            // External linear key is not selected
                            cLayer.ApplyLinearKeySource(null);
                        }
                        else {
                            // Source is the linear key
                            cLayer.ApplyLinearKeySource(linearKeySource.Name);

                            InputConfig linearKeyInputConfigCopy = GetInputConfig(linearKeySource.InputConfigID);
                            if (linearKeyInputConfigCopy != null) {
                                cLayer.ApplyLinearKeyInputConfig(linearKeyInputConfigCopy);
                            }
                        }
                    }
                }

                #endregion

                #region Handle stereo

                // First make a copy of the input configuration
                // from the source to preserve it.
                // Confirm if the source relies on active/passive stereo.
                if (inputConfigCopy != null) {
                    #region Cricket
                    if (framePlatformHardwareType == HardwareType.Cricket) {
                        // The paired layer is always the next layer ID on the same bus; the
                        // Cricket stereo and dual-link handling is skipped when it does not exist.
                        LayerBase pairedLayer = GetLayer(layer.ActiveBus, layer.LayerID + 1);
                        if (pairedLayer != null) {
                            // Dual link needs both a dual-link resolution and a layer ID that can
                            // act as primary; otherwise stereo handling follows.
                            if ((inputConfigCopy.IsDualLinkResolution() && LayerCricketBase.IsValidDualLinkPrimaryLayer(layer.LayerID))) {
                                // Dual Link
                                // New feature - apply to both primary and secondary
                                if (!string.IsNullOrEmpty(pairedLayer.LoadedStill)) {
                                    pairedLayer.ClearStills();
                                }

                                // Apply source on paired layer (secondary)
                                pairedLayer.ApplySource(src.Name);

                                pairedLayer.ApplyInputConfig(inputConfigCopy);

                                // Sync with focused layer (primary)
                                pairedLayer.LastScript = layer.LastScript;
                                pairedLayer.ApplyPixelSpace(layer.PixelSpace);

                                // Reapply input config to primary because application to
                                // secondary will have changed the border adjustments.
                                layer.ApplyInputConfig(inputConfigCopy);

                                // Reapply the key frame to the focused layer (primary)
                                // This refreshes it from all the settings
                                layer.ApplyKeyFrame(layer.KeyFrame);
                            }
                            else if (inputConfigCopy.StereoMode == InputStereoMode.ActiveLeft) {
                                #region Setup Active Stereo
                                // Setup left eye (active stereo)
                                if (!string.IsNullOrEmpty(pairedLayer.LoadedStill)) {
                                    pairedLayer.ClearStills();
                                }

                                // Preserve Active with a complementary Active (using same key)
                                // Or preserve active, tell layer 2 that it uses right eye GAIN instead of left eye
                                string altName = src.Name + " - Alt";
                                // The right-eye companion gets its own config and an " - Alt"
                                // source with no register, so repeated selection edits that source
                                // instead of adding another.
                                InputConfig ic2 = inputConfigCopy.GenerateStereoAlternateEyeForX20();
                                // add new input configuration
                                SetInputConfig(ic2);
                                AddSource(new Source(src) { Name = altName, InputConfigID = ic2.ID }, false);

                                pairedLayer.ApplySource(altName);
                                pairedLayer.ApplyInputConfig(ic2);
                                pairedLayer.ApplyPixelSpace(layer.PixelSpace);

                                // Reapply the key frame to the focused layer (primary)
                                // This refreshes it from all the settings
                                layer.ApplyKeyFrame(layer.KeyFrame);

                                #endregion
                            }
                            else if (inputConfigCopy.StereoMode == InputStereoMode.PassiveLeft) {
                                #region Passive Stereo

                                // Setup left eye (passive stereo)
                                if (!string.IsNullOrEmpty(pairedLayer.LoadedStill)) {
                                    pairedLayer.ClearStills();
                                }

                                // Preserve passive with a complementary opposite (passive)
                                InputConfig altIC = inputConfigCopy.GenerateStereoAlternateEyeForX20();
                                // add new input configuration
                                AddInputConfig(altIC);
                                // input config #2 is actually a right-eye version with alt outputformat/inputformat

                                Source altSI = new Source(src) { Name = src.Name + " - Alt", InputConfigID = altIC.ID, RouterInput = src.StereoAlternateRouterInput };
                                AddSource(altSI, false);

                                // comes from a different
                                // input than its sister layer
                                SwitchToLayer(altSI, pairedLayer);
                                pairedLayer.ApplyPixelSpace(layer.PixelSpace);

                                pairedLayer.ApplySource(altSI.Name);

                                ApplyInputConfig(pairedLayer, altIC, true);

                                // Reapply the key frame to the focused layer (primary)
                                // This refreshes it from all the settings
                                layer.ApplyKeyFrame(layer.KeyFrame);

                                #endregion
                            }
                            else if (inputConfigCopy.StereoMode == InputStereoMode.Interleaved) {
                                TraceQueue.Trace("Mode not supported in X20 hardware.  Select active mode instead.", TracingLevel.Warning, this);
                            }
                            else if (inputConfigCopy.StereoMode == InputStereoMode.Off) {
                                #region Clear Stereo Mode
                                // With stereo off, a paired layer still showing a right-eye config
                                // is hidden so a stale eye does not stay on screen.
                                InputConfig ic = pairedLayer.InputConfig;
                                if (ic != null) {
                                    if (pairedLayer.IsVisible) {
                                        if (ic.StereoMode == InputStereoMode.ActiveRight || ic.StereoMode == InputStereoMode.PassiveRight) {
                                            pairedLayer.IsVisible = false;
                                        }
                                    }
                                }
                                #endregion
                            }
                        }
                    }
                    #endregion

                    #region Discovery
                    else {
                        if (inputConfigCopy.StereoMode == InputStereoMode.ActiveLeft) {
                            #region Active Stereo

                            // The last layer of a bus has no paired layer (null): nothing is
                            // applied to it, and SwitchToLayer refuses a null layer.
                            LayerBase pairedLayer = GetLayer(layer.Bus, layer.LayerID + 1);
                            pairedLayer?.ApplySource(src.Name);

                            SwitchToLayer(src.RouterID, src.RouterInput, src.InputConfigID, pairedLayer);

                            // -1 in either stereo sync field means no external sync, and no sync
                            // route is made.
                            if (src.StereoSyncRouterID != -1 && src.StereoSyncRouterInput != -1) {
                                // input config has external sync - set up to go to the middle
                                SwitchToLayer(src.StereoSyncRouterID, src.StereoSyncRouterInput, src.InputConfigID, layer);
                                // move to the paired Layer as well
                                SwitchToLayer(src.StereoSyncRouterID, src.StereoSyncRouterInput, src.InputConfigID, pairedLayer);
                            }

                            #endregion
                        }
                        else if (inputConfigCopy.StereoMode == InputStereoMode.PassiveLeft) {
                            #region Passive Stereo

                            LayerBase pairedLayer = GetLayer(layer.Bus, layer.LayerID + 1);

                            if (pairedLayer != null) {
                                pairedLayer.ApplySource(src.Name);

                                // Note that I am not handling External Sync when using passive stereo
                                // NOTE: This should be okay for ViSION+, since ViSION+ frame controls all switching and sync
                                // generation
                                if (src.StereoAlternateRouterInput != -1)
                                    SwitchToLayer(src.RouterID, src.StereoAlternateRouterInput, src.InputConfigID, pairedLayer);
                            }

                            #endregion
                        }
                        else if (inputConfigCopy.StereoMode == InputStereoMode.Interleaved) {
                            #region Interleaved Stereo

                            if (src.StereoSyncRouterID != -1 && src.StereoSyncRouterInput != -1) {
                                RouterData swData = routerHAL.GetRouterData(src.StereoSyncRouterID);
                                if (swData != null) {
                                    // The sync output is found from LayerID minus 2; -1 means no
                                    // connected output and nothing is switched.
                                    int outNum = swData.FindConnectedOutput(-1, layer.LayerID - 2);
                                    if (outNum != -1) {
                                        routerHAL.SetOutputStatus(src.StereoSyncRouterID, outNum, src.StereoSyncRouterInput);
                                    }
                                }
                            }

                            #endregion Interleaved
                        }
                    }
                    #endregion
                }

                #endregion
            }

            return SourceSelectionResult.Success;
        }

        /// <summary>
        /// Select the specified source.
        /// 
        /// Does not exit configuration mode.
        /// 
        /// Does not update the element.        
        /// </summary>
        /// <param name="name"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        public virtual SourceSelectionResult SelectSource(string name, LayerBase layer) {
            return SelectSource(name, layer, false, false);
        }

        /// <summary>
        /// Select the specified source to the specified bus and layer
        /// </summary>
        /// <param name="name"></param>
        /// <param name="bus"></param>
        /// <param name="layerID"></param>
        /// <param name="updateElement">Whether the element will forcibly be refreshed (thereby rerendering).</param>
        /// <param name="clearConfigMode">Causes config source mode to exit (so stereo sync, for example, is stopped).</param>
        /// <returns></returns>
        public virtual SourceSelectionResult SelectSource(string name, MixerBus bus, int layerID, bool updateElement, bool clearConfigMode) {
            LayerBase layer = this.GetLayer(bus, layerID);
            if (layer != null) {
                return SelectSource(name, layer, updateElement, clearConfigMode);
            }

            TraceQueue.Trace("Invalid layerID in Select Source (" + layerID + ")", TracingLevel.Error, this);
            return SourceSelectionResult.LayerWasNull;
        }

        /// <summary>
        /// Used to select a source to multiple layers for instances where switching by bus and layer ID are required. NOTE - Does not
        /// allow any element refreshing.
        /// </summary>
        /// <param name="name">Name of the source</param>
        /// <param name="bus">MixerBus the source will be selected for</param>
        /// <param name="layerIDs">The layerID integers that will be selected for their respective mixer bus</param>
        /// <param name="clearConfigMode">Causes the selection to exit config source mode (e.g. breaking stereo sync).</param>
        public virtual void SelectSource(string name, MixerBus bus, List<int> layerIDs, bool clearConfigMode) {
            // Each layer is selected separately with no element refresh; a missing layer ID is
            // traced and skipped.
            foreach (int i in layerIDs) {
                SelectSource(name, bus, i, false, clearConfigMode);
            }
        }

        /// <summary>
        /// Select the specified source to the specified bus and layer
        /// but with no element refresh.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="bus"></param>
        /// <param name="layerID"></param>
        /// <returns></returns>
        public virtual SourceSelectionResult SelectSource(string name, MixerBus bus, int layerID) {
            return SelectSource(name, bus, layerID, false, false);
        }

        /// <summary>
        /// Clears all the sources from the system.
        /// </summary>
        public virtual void ClearSources() {
            Sources.Clear();
            // Register slots are cleared with the sources so later adds allocate from an empty
            // map; an absent register map is skipped.
            if (RegDataMap != null)
                RegDataMap.SourceRegs.Clear();
            PerformDataObjectChanged(DataTypes.Sources);
        }

        /// <summary>
        /// Edits the source.
        /// </summary>
        /// <param name="origName">Source name.</param>
        /// <param name="editedSource">Edited source.</param>
        public virtual void EditSource(string origName, Source editedSource) {

            // Check if the source exists
            if (Sources.ContainsKey(origName)) {
                // Check if the source has changed
                Source s = Sources[origName];
                // An equal source is a no-op: no script update, reselection or change event.
                if (s != null && s.Equals(editedSource)) {
                    return;
                }

                // Delete the old name key
                Sources.Remove(origName);
            }

            // Add source to list with new name
            Sources.Add(editedSource.Name, editedSource);

            // Update any references that the scripts might have
            scriptMgr.EditSource(origName, editedSource);

            // Update only live layers
            // Go through all layers and check if they
            // are using this source
            foreach (LayerBase layer in hal.Layers) {
                // Only visible-side layers that are not background or frozen are reselected;
                // frozen layers keep the old name until unfrozen.
                if (!layer.IsBackground && layer.CurSource == origName && !layer.IsFrozen) {
                    // Apply new source configurations
                    SelectSource(editedSource.Name, layer);
                }
                LayerBase ly = layer.PreviewLayer;
                if (ly != null && !ly.IsBackground && ly.CurSource == origName && !ly.IsFrozen) {
                    SelectSource(editedSource.Name, ly);
                }
            }

            // The register is renamed under the map's lock; an absent register map is skipped, as
            // in RemoveSource.
            if (regDataMap != null) {
                lock (regDataMap.SyncRoot) {
                    string newName = editedSource.Name;
                    regDataMap.EditSource(origName, newName);
                }
            }

            // An edited source (its name or settings) is told apart from sources added or removed.
            PerformDataObjectChanged(DataTypes.Sources | DataTypes.SourcePropertyModified);
        }

        #endregion

        #region Layer Functions

        /// <summary>
        /// Program functions
        /// </summary>
        /// <param name="bus">MixerBus to use.</param>
        /// <param name="layerID">Layer to show.</param>
        /// <param name="pixelSpaceID">Pixel space to apply.</param>
        /// <param name="kf">KeyFrame to apply.</param>
        public virtual void LiveShowLayer(MixerBus bus, int layerID, int pixelSpaceID, KeyFrame kf) {
            LiveShowLayer(bus, layerID, pixelSpaceID, kf, true, true);
        }

        /// <summary>
        /// Show the specified layer, pixel space, and key frame.
        /// If the specified layer is already showing, this command
        /// will apply the new pixel space and key frame, making it
        /// "take" immediately.
        /// If the layer is not showing, the specified configuration will
        /// not take effect until it is shown (i.e. using MixOn or LiveOn).
        /// </summary>
        /// <remarks>NOTE: This will not update/refresh the daughter elements - hence, there is no argument for updating and msging to the RenderCore</remarks>
        /// <param name="bus">MixerBus to use.</param>
        /// <param name="layerID">Layer to show.</param>
        /// <param name="pixelSpaceID">Pixel space to apply.</param>
        /// <param name="kf">KeyFrame to apply.</param>
        /// <param name="applyDefaultTreatment">Whether default treatment should be applied or not</param>
        /// <param name="autoShowPreviewLayer">If True, shows PVW layer as well as PGM layer. If the preview layer has a valid preview pixel space,
        /// applies the preview pixelspace and the proper source; saves an LE option to do so, with a default to TRUE.</param>
        public virtual void LiveShowLayer(MixerBus bus, int layerID, int pixelSpaceID, KeyFrame kf, bool applyDefaultTreatment = true, bool autoShowPreviewLayer = true) {
            // Check if Pixel Space exists
            PixelSpace ps = GetPixelSpace(pixelSpaceID);
            if (ps == null) {
                return;
            }
            // A program space (scale 1.0) is always shown on the program bus, whatever bus was
            // asked for.
            if (ps.Scale == 1.0F) {
                bus = MixerBus.Program;
            }

            // Check layer and source exist
            LayerBase layerCopy = GetLayer(bus, layerID);
            if (layerCopy == null) {
                return;
            }

            // Records, before any change, whether the program layer was visible inside a preview
            // space; only then is the preview layer refilled from that earlier state below.
            bool storedProgramIsLive = layerCopy.IsVisible && layerCopy.PixelSpace != null && layerCopy.PixelSpace.Scale != 1.0F;

            // The old key frame, pixel space, still and source are captured now because
            // ApplyPixelSpace and ApplyKeyFrame below overwrite them.
            KeyFrame lastKeyFrame = layerCopy.GetKeyFrame();
            int lastPixelSpaceID = layerCopy.PixelSpace == null ? -1 : layerCopy.PixelSpace.ID;
            var lastStill = layerCopy.LoadedStill;
            string lastSource = layerCopy.CurSource;

            //Notice that for Preview layers, this method, by design, is designed to no affect the layer... you must call ApplyKeyFrame(keyframe)
            //upon switching the sources off because when called, the system applies the kf to the primary layer - overriding the preview's kf
            layerCopy.IsVisible = false;
            layerCopy.ApplyPixelSpace(ps);

            if (applyDefaultTreatment) {
                #region Apply pixel space default treatment

                // The default treatment is applied to kf first and the source's preferred
                // treatment after it, so the preferred one wins where both set a value.
                Treatment t = Treatments.DefaultTreatment;
                if (t != null) {
                    t.ApplyTreatment(kf);
                }

                #endregion

                #region Apply source's preferred treatment

                // Apply any source preferred treatments
                if (layerCopy.CurSource != null && layerCopy.CurSource.Length > 0) {
                    Source curSrc = this.Sources[layerCopy.CurSource];
                    if (curSrc != null) {
                        if (curSrc.PreferredTreatment != -1) {
                            t = Treatments[curSrc.PreferredTreatment];
                            if (t != null) {
                                t.ApplyTreatment(kf);
                            }
                        }
                    }
                }

                #endregion
            }

            layerCopy.ApplyKeyFrame(kf);

            ElementBase lastElem = layerCopy.CreateElementFromLayer(this);
            if (lastElem != null) {
                // The stored element covers two cues on one layer starting at cue 0; LastCueOffset
                // below picks which cue the layer uses.
                lastElem.StartCue = 0;
                lastElem.NumCues = 2;
                lastElem.NumLayers = 1;
                // A preview pixel space on the element is swapped for its program space, so the
                // stored element always refers to the program space when a mapping exists.
                PixelSpace progPs = PreviewPixelSpaces.GetProgramPixelSpace(lastElem.PixelSpaceID);
                if (progPs != null) {
                    lastElem.PixelSpaceID = progPs.ID;
                }
            }
            layerCopy.LastElement = lastElem;

            // Start/end both have full treatment, so it doesn't matter what offset we use.
            if (layerCopy.PixelSpace.Scale == 1.0f) {
                // Going to a program space - show the frame
                layerCopy.LastCueOffset = 1;
            }
            else {
                // Going to a preview space - go through transparency
                layerCopy.LastCueOffset = 0;
            }

            layerCopy.IsVisible = true;
            if (bus == MixerBus.Program) {
                if (storedProgramIsLive && autoShowPreviewLayer) {
                    // Let's add the ability to show the preview as well.                    
                    LayerBase previewLayer = GetLayer(MixerBus.Preview, layerID);
                    if (previewLayer != null) {
                        // Restore the preview layer to the state the program layer had before;
                        // a still is reloaded if one was loaded, otherwise the source is reselected.
                        previewLayer.LastElement = null;
                        // The preview layer is rebuilt from the values captured before the change:
                        // a still is reloaded if one was loaded, otherwise the source is
                        // reselected.
                        previewLayer.ApplyPixelSpace(GetPixelSpace(lastPixelSpaceID));
                        previewLayer.ApplyKeyFrame(lastKeyFrame);
                        previewLayer.IsVisible = true;

                        if (!string.IsNullOrEmpty(lastStill))
                        {
                            this.LoadStillOnLayer(MixerBus.Preview, layerID, lastStill);
                        }
                        else
                        {
                            this.SelectSource(lastSource, previewLayer);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Take live the specified layers.
        /// Layers will be restored to their last
        /// positions.
        /// </summary>
        /// <param name="duration">Duration.</param>
        /// <param name="layerIDs">Layers to put on.</param>
        public virtual void LiveOn(MixerBus bus, int duration, params int[] layerIDs) {
            if (layerIDs != null && layerIDs.Length > 0) {
                LiveOn(bus, duration, new List<int>(layerIDs));
            }
        }

        /// <summary>
        /// Take live the specified layers.
        /// Layers will be restored to their last
        /// positions.
        /// </summary>
        /// <param name="duration">Duration.</param>
        /// <param name="layerIDs">Layers to put on.</param>
        public virtual void LiveOn(MixerBus bus, int duration, List<int> layerIDs) {
            if (layerIDs == null || layerIDs.Count == 0) {
                return;
            }
            // Go through all layers and live them on
            foreach (int layerID in layerIDs) {
                LayerBase lyr = GetLayer(bus, layerID);
                if (lyr != null && lyr.PixelSpace != null) {
                    // Check for full screen override
                    // NOTE: Should use Preview flag to mark a pixelspace as meant for preview
                    // or not.  That way it can be layered, like PiP can be layered on top of 
                    // full screen layers.
                    if (PreviewPixelSpaces.ContainsValue(lyr.PixelSpace.ID)) {
                        // Force onto Program
                        PixelSpace pgmPS = PreviewPixelSpaces.GetProgramPixelSpace(lyr.PixelSpace.ID);
                        lyr.IsVisible = false;
                        lyr.ApplyPixelSpace(pgmPS);
                        lyr.MixOn(duration, 0);
                    }
                    else {
                        lyr.MixOn(duration, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Live off the specified layers.
        /// </summary>
        /// <param name="duration">Duration.</param>
        /// <param name="layerIDs">Layers to take off.</param>
        public virtual void LiveOff(MixerBus bus, int duration, params int[] layerIDs) {
            if (layerIDs != null && layerIDs.Length > 0) {
                LiveOff(bus, duration, new List<int>(layerIDs));
            }
        }

        /// <summary>
        /// Live off the specified layers.
        /// </summary>
        /// <param name="duration">Duration.</param>
        /// <param name="layerIDs">Layers to take off.</param>
        public virtual void LiveOff(MixerBus bus, int duration, List<int> layerIDs) {
            if (layerIDs == null || layerIDs.Count == 0) {
                return;
            }

            // Go through all layers and live them off
            foreach (int layerID in layerIDs) {
                LayerBase lyr = GetLayer(bus, layerID);
                // Background layers and layers with no pixel space are never taken off here.
                if (lyr != null && !lyr.IsBackground && lyr.PixelSpace != null) {
                    if (lyr.IsVisible) {
                        if (lyr.PixelSpace.Scale == 1.0F) {
                            // Need to handle preview sync-back (apply preview layer settings to layer
                            // after offding)
                            lyr.MadeInVisible += liveOff_transitionComplete;

                            lyr.MixOff(duration);
                        }
                        else {
                            // A layer in a preview space is hidden at once, with no mix, and its
                            // preview layer with it.
                            lyr.IsVisible = false;

                            // Force the preview layer down too
                            if (lyr.PreviewLayer != null) {
                                lyr.PreviewLayer.IsVisible = false;
                            }
                        }
                    }
                }
            }
        }

        // NOTE: Only called from LiveOff command
        void liveOff_transitionComplete(object sender, EventArgs e) {
            LayerBase lyrBase = (LayerBase)sender;

            // Remove self from the event
            lyrBase.MadeInVisible -= liveOff_transitionComplete;

            if (lyrBase.PreviewLayer != null && lyrBase.PreviewLayer.IsVisible) {
                LayerBase prev = lyrBase.PreviewLayer;

                lyrBase.IsVisible = false;
                prev.IsVisible = false;
                #region Apply preview layer configuration to live layer and refresh

                lyrBase.ApplyPixelSpace(prev.PixelSpace);
                SelectSource(prev.CurSource, lyrBase);
                lyrBase.ApplyKeyFrame(prev.KeyFrame);
                lyrBase.ApplyBorderSettings();
                lyrBase.IsVisible = true;

                #endregion
            }
        }

        /// <summary>
        /// Transition a given set of layer IDs to a new program.
        /// </summary>
        /// <param name="type">MIX or CUT.</param>
        /// <param name="bus">Program or Preview.</param>
        /// <param name="duration">Duration in frames (30 fpg).</param>
        /// <param name="layerIDs">Layers to change.</param>
        public virtual void LiveTrans(MixerTransType type, MixerBus bus, int duration, List<int> layerIDs) {
            LiveTrans(type, bus, duration, layerIDs, true);
        }

        /// <summary>
        /// Transition a given set of layer IDs to a new program.
        /// </summary>
        /// <param name="type">MIX or CUT.</param>
        /// <param name="bus">Program or Preview.</param>
        /// <param name="duration">Duration in frames (30 fpg).</param>
        /// <param name="layerIDs">Layers to change.</param>
        public virtual void LiveTrans(MixerTransType type, MixerBus bus, int duration, List<int> layerIDs, bool showPreview) {
            foreach (int layerID in layerIDs) {
                LayerBase pgmLayer = GetLayer(MixerBus.Program, layerID);

                if (pgmLayer != null && pgmLayer.PixelSpace != null) {
                    LayerBase pvwLayer = pgmLayer.PreviewLayer;
                    PixelSpace currPixelSpace = pgmLayer.PixelSpace;

                    // This branch runs when there is no preview layer or the caller asked not to
                    // show it; the preview layer is forced down either way.
                    if (pvwLayer == null || !showPreview) {
                        // Transition end.
                        if (pvwLayer != null) {
                            if (pvwLayer.IsVisible) {
                                pvwLayer.IsVisible = false;
                            }
                        }

                        // If we have a preview version, then we will transition to going off.
                        if (currPixelSpace.Scale == 1.0F) {
                            // Get program to preview pixel space ID
                            PixelSpace progPixelSpace = GetPreviewPixelSpace(pgmLayer.PixelSpace.ID);
                            if (progPixelSpace != null) {
                                // Code will apply preview layer configuration to live layer and refresh
                                // Since we didn't hide the preview layer, the preview layer will remain active (if it was before)
                                pgmLayer.MadeInVisible += layerTransOffComplete;
                            }

                            pgmLayer.MixOff(duration);
                        }
                        // Transition with pixel space.
                        else {
                            // In a preview space the layer is hidden, moved to the matching
                            // program space and mixed on; without a mapping it simply stays
                            // hidden.
                            pgmLayer.IsVisible = false;

                            // Get preview to program pixel space ID
                            PixelSpace previewPixelSpace = PreviewPixelSpaces.GetProgramPixelSpace(currPixelSpace.ID);
                            if (previewPixelSpace != null) {
                                pgmLayer.ApplyPixelSpace(previewPixelSpace);
                                pgmLayer.ApplyBorderSettings(true);
                                pgmLayer.MixOn(duration);
                            }
                        }
                    }
                    else {
                        // A non-1.0 scale means the program layer is currently sitting in a
                        // preview pixel space, so the transition grows it to full program instead
                        // of mixing it off.
                        if (pgmLayer.PixelSpace.Scale != 1.0F) {
                            // If we are changing the pixel space, we can avoid popping if we perform the switch on other threads, so I've
                            // tested this out and it works well:
                            System.Threading.WaitCallback switchVIPixelSpace = null;
                            // Both layers are hidden before the switch so neither shows while the
                            // program layer's pixel space changes.
                            pvwLayer.IsVisible = false;
                            pgmLayer.IsVisible = false;

                            // As soon as the "off" is completed, we must popup the preview - the preview layer settings should be the same
                            // (except for the scale)
                            // We need to change the Program's properties and the preview layer's properties (too)
                            var origPs = pgmLayer.PixelSpace;
                            var newPs = PreviewPixelSpaces.GetProgramPixelSpace(pgmLayer.PixelSpace.ID);
                            if (newPs != null)
                            {
                                if (switchVIPixelSpace == null)
                                {
                                    // Runs on a thread-pool thread so the wait below does not
                                    // block the caller. The program layer is mixed up into the
                                    // program pixel space first, and only after the mix ends is
                                    // the preview layer given the old preview space and brought
                                    // back, so the preview never shows on top mid-mix.
                                    switchVIPixelSpace = (state) =>
                                    {
                                        pgmLayer.ApplyPixelSpace(newPs);
                                        pgmLayer.ApplyBorderSettings(true);
                                        // The Program Layer must now stay on, mixing it's way out to full program.
                                        pgmLayer.MixOn(duration);
                                        // Polls every 60 ms until the mix finishes; if IsMixing
                                        // never clears, this worker thread never ends.
                                        while (pgmLayer.IsMixing)
                                        {
                                            System.Threading.Thread.Sleep(60);
                                        }

                                        // The preview layer takes the pixel space the program
                                        // layer had before the switch, with the program's still or
                                        // source and key frame, so both layers end in matching
                                        // state.
                                        pvwLayer.ApplyPixelSpace(origPs);
                                        if (!string.IsNullOrEmpty(pgmLayer.LoadedStill))
                                        {
                                            pvwLayer.LoadStill(pgmLayer.LoadedStill);
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(pgmLayer.CurSource))
                                            {
                                                this.SelectSource(pgmLayer.CurSource, pvwLayer);
                                            }
                                        }

                                        pvwLayer.ApplyKeyFrame(pgmLayer.KeyFrame);
                                        pvwLayer.ApplyBorderSettings(true);

                                        // This makes the process seamless (so you don't see the preview live VI popup)
                                        pvwLayer.IsVisible = true;
                                        return;

                                    };
                                }

                                System.Threading.ThreadPool.QueueUserWorkItem(switchVIPixelSpace);
                            }
                        }
                        else {
                            // Previously, sequenced the following: take pgm off, on transition completion, code will take preview off, then
                            // move the pgm layer back up and apply the preview layer config to the live layer.

                            // Now, since we are transitioning out, we should expect that the preview layer's pixel space will be the
                            // same as last on from the /LiveOn/ PGM command.  In other words, the LayerLive must have been
                            // executed from inside the preview IF we are seeing it from the preview layer...
                            // Test whether a preview pixel space for this layer's program pixel space exists or not (meaning
                            // the source has to provide enough to know that it is indeed being shown in the preview layer).
                            PixelSpace previewPixelSpace = GetPreviewPixelSpace(currPixelSpace.ID);

                            if (previewPixelSpace != null) {
                                // The handler is attached before MixOff so it is registered when
                                // MadeInVisible fires at the end of the mix.
                                pgmLayer.MadeInVisible += layerTransOffComplete;
                            }

                            pgmLayer.MixOff(duration);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the end of a mix-off started by LiveTrans. It detaches itself first so it runs
        /// only once per MixOff. If the preview layer is up, the program layer takes over the
        /// preview's content and mixes back on, and the preview gets the program's old still or
        /// source and key frame back in the preview space.
        /// </summary>
        void layerTransOffComplete(object sender, EventArgs e) {
            LayerBase lyrBase = (LayerBase)sender;

            // Remove self from the event
            lyrBase.MadeInVisible -= layerTransOffComplete;

            // Get preview to program pixel space
            PixelSpace pgmPS = GetPreviewPixelSpace(lyrBase.PixelSpace.ID);
            // With no preview space mapped for the layer's current space there is nothing to swap,
            // so the layer is left off.
            if (pgmPS == null) {
                return;
            }

            LayerBase prevLayer = lyrBase.PreviewLayer;
            if (prevLayer != null && prevLayer.IsVisible) {
                string oldStill = lyrBase.LoadedStill;
                string oldSrc = lyrBase.CurSource;
                // The key frame is copied before the program layer is changed, because the preview
                // layer is restored from it afterwards.
                KeyFrame kf = new KeyFrame(lyrBase.KeyFrame);

                // Move the live layer off the screen
                lyrBase.IsVisible = false;

                // Apply the preview layer to the live layer
                // Need to load still here, at least, if that's what the PVW was for - simply selecting sources
                // wouldn't replicate the rendering... 
                if (!string.IsNullOrEmpty(prevLayer.LoadedStill))
                {
                    lyrBase.LoadStill(prevLayer.LoadedStill);
                    // Image rendering requires at least one frame to draw, no matter the size.
                    while (!DataIOProcessor.IsIdle)
                    {
                        System.Threading.Thread.Sleep(16);
                    }
                }
                else if (!string.IsNullOrEmpty(prevLayer.CurSource) && lyrBase.CurSource != prevLayer.CurSource)
                {
                    this.SelectSource(prevLayer.CurSource, lyrBase);
                }

                lyrBase.ApplyKeyFrame(prevLayer.KeyFrame);
                lyrBase.ApplyBorderSettings(true);

                // Fade back up to the on position
                lyrBase.MixOn(60);

                // Apply the preview layer specs back to the preview layer - for if we are SYNCED (meaning it's preview type),
                prevLayer.IsVisible = false;
                // Better to double check in case of error
                if (!object.ReferenceEquals(prevLayer.PixelSpace, pgmPS)) {
                    prevLayer.ApplyPixelSpace(pgmPS);
                }

                if (!string.IsNullOrEmpty(oldStill))
                {
                    prevLayer.LoadStill(oldStill);
                }
                else
                {
                    SelectSource(oldSrc, prevLayer);
                }
                prevLayer.ApplyKeyFrame(kf);
                prevLayer.ApplyBorderSettings(true);
                prevLayer.IsVisible = true;
                return;
            }

            // NOTE: Since when we do a transition off, the preview layer is up (hiding us), we need to make sure we make the preview
            // layer invis, move the live layer up (applying PGM pixel space), then apply the preview pixel space to the preview layer
            // Test this case here... since we cannot assume that everything works this way...
            PixelSpace progPs = GetPreviewPixelSpace(lyrBase.PixelSpace.ID);
            if (progPs != null) {
                lyrBase.IsVisible = false;
                lyrBase.ApplyPixelSpace(progPs);
                lyrBase.ApplyBorderSettings(true);
                lyrBase.IsVisible = true;
            }
        }

        /// <summary>
        /// Run the specified effect on the specified layer.
        /// </summary>
        /// <param name="effectID"></param>
        /// <param name="layerID"></param>
        public virtual void RunEffect(int effectID, int layerID) {
            // Layers are looked up by indexer on the hardware list; an unknown ID must yield null
            // for the guard to apply.
            LayerBase layer = this.hal.Layers[layerID];
            if (layer == null) {
                return;
            }
            Effect e = Effects[effectID];
            layer.Effect = e;
            layer.RunEffectOn(e);
        }

        /// <summary>
        /// Cancels any effect that was being run on the
        /// specified layer.
        /// </summary>
        /// <param name="layerID"></param>
        public virtual void CancelEffect(int layerID) {
            LayerBase layer = this.hal.Layers[layerID];
            if (layer == null) {
                return;
            }
            layer.Effect = null;
        }

        /// <summary>
        /// Effect functions
        /// </summary>
        /// <param name="effectID"></param>
        /// <returns></returns>
        public virtual Effect GetEffect(int effectID) {
            return Effects[effectID];
        }

        public virtual Effect GetEffectByIndex(int index) {
            return (Effect)Effects.GetByIndex(index);
        }

        public virtual void RemoveEffect(int effectID) {
            Effects.Remove(effectID);
            PerformDataObjectChanged(DataTypes.Effects);
        }

        public virtual int GetEffectCount() {
            return Effects.Count;
        }

        public virtual void SetEffect(Effect effect) {
            Effects.Add(effect.ID, effect);
            PerformDataObjectChanged(DataTypes.Effects);
        }

        public virtual void AddEffect(Effect effect) {
            Effects.Add(effect.ID, effect);
            PerformDataObjectChanged(DataTypes.Effects);
        }

        public virtual void AddEffect(int id, Effect effect) {
            if (effect == null) {
                return;
            }
            // A negative id keeps the effect's own ID instead of overwriting it.
            if (id < 0) {
                // Invalid id - add with the effect's own ID instead
                AddEffect(effect);
                return;
            }
            effect.ID = id;
            Effects.Add(id, effect);
            PerformDataObjectChanged(DataTypes.Effects);
        }

        public virtual void ClearEffects() {
            Effects.Clear();
            PerformDataObjectChanged(DataTypes.Effects);
        }

        #endregion

        /// <summary>
        /// Gets a list of input format names (of all configuration formats).
        /// </summary>
        /// <returns></returns>
        public ArrayList GetFactoryInputFormatNames() {
            ArrayList strs = new ArrayList();
            foreach (VideoFormat f in this.FactoryFormats) {
                strs.Add(f.Name);
            }
            return strs;
        }

        /// <summary>
        /// Gets a list of output format names (of all output configuration configurations).
        /// </summary>
        /// <returns></returns>
        public ArrayList GetFactoryOutputFormatNames() {
            ArrayList strs = new ArrayList();
            foreach (OutputConfig f in this.FactoryOutputFormats) {
                strs.Add(f.Name);
            }
            return strs;
        }

        public virtual bool IsGenlocked { get { return hal.IsGenlocked; } }
        public virtual bool IsGenlockEnabled { get { return hal.IsGenlockEnabled; } set { hal.IsGenlockEnabled = value; } }

        public virtual FieldRate VIFieldRate { get { return ConfigFile.FieldRate; } set { ConfigFile.FieldRate = value; } }
        public virtual int GetHeight() { return ConfigFile.Height; }
        public virtual int GetWidth() { return hal.GetVIWidth(); }

        #region PixelSpace functions

        /// <summary>
        /// Copies a PixelSpace to the specified ID.
        /// </summary>
        /// <param name="pixelSpaceID"></param>
        /// <param name="ps"></param>
        public virtual void ApplyPixelSpace(int pixelSpaceID, PixelSpace ps) {
            ps.ID = pixelSpaceID;
            SetPixelSpace(ps);
        }

        /// <summary>
        /// Gets a count of the number of pixel spaces.
        /// </summary>
        /// <returns></returns>
        public virtual int GetPixelSpaceCount() {
            return PixelSpaces.Count;
        }

        /// <summary>
        /// Gets the pixel space by ID.
        /// </summary>
        /// <param name="id">Pixel space ID.</param>
        /// <returns></returns>
        public virtual PixelSpace GetPixelSpace(int id) {
            return PixelSpaces[id];
        }

        /// <summary>
        /// Gets the pixel space by index into the backing sorted list.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public virtual PixelSpace GetPixelSpaceByIndex(int index) {
            return PixelSpaces.GetByIndex(index);
        }

        /// <summary>
        /// Adds the pixel space.
        /// NOTE - Uses the PixelSpace.ID property when adding
        /// </summary>
        /// <param name="ps">Pixel Space.</param>
        public virtual void AddPixelSpace(PixelSpace ps) {
            SetPixelSpace(ps);
        }

        /// <summary>
        /// Adds the pixel space with the specified id.
        /// NOTE - This overrides the 'ID' property of the PixelSpace
        /// </summary>
        /// <param name="id">Pixel space id.</param>
        /// <param name="ps">Pixel space.</param>
        public virtual void AddPixelSpace(int id, PixelSpace ps) {
            ps.ID = id;
            SetPixelSpace(ps);
        }

        /// <summary>
        /// Sets the pixel space with the specified id.
        /// </summary>
        /// <param name="ps">Pixel space.</param>
        public virtual void SetPixelSpace(PixelSpace ps) {
            if (ps == null) {
                return;
            }
            ArrayList sparesLayers = new ArrayList();
            // Layers are collected only when an existing pixel space is being replaced, so only
            // those layers get their key frames reapplied below.
            if (PixelSpaces[ps.ID] != null) {
                foreach (LayerBase lyr in hal.Layers) {
                    if (lyr.PixelSpace != null) {
                        if (lyr.PixelSpace.ID == ps.ID) {
                            sparesLayers.Add(lyr);
                        }
                    }
                }
            }

            PixelSpaces.Add(ps.ID, ps);

            // reapply any layers that used pixel spaces that got changed just now
            // NOTE: As of X20, spider keyframe is dependent on CHD settings, so to force an update for
            // all impacted pixel spaces,reapply theirkeyframes.
            foreach (LayerBase lyr in sparesLayers)
            {
                // Key frames are reapplied after the new space is stored, since the key frame
                // depends on the pixel space settings.
                lyr.ApplyKeyFrame(lyr.KeyFrame);
            }

            // Check the VI height
            this.checkVIHeight();

            this.OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Removes the pixel space with the specified id.
        /// </summary>
        /// <param name="id">Pixel space ID.</param>
        public virtual void RemovePixelSpace(int id) {
            PixelSpaces.Remove(id);
            // Removing a pixel space drops its mapping both as a program key and as a preview
            // value; only the first matching value is removed.
            if (previewPixelSpaces.ContainsKey(id)) {
                previewPixelSpaces.Remove(id);
            }
            if (previewPixelSpaces.ContainsValue(id)) {
                int i = previewPixelSpaces.IndexOfValue(id);
                previewPixelSpaces.RemoveAt(i);
            }

            OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Assigns the preview pixel space.
        /// </summary>
        /// <param name="programID">Finished program/pixel space id.</param>
        /// <param name="previewID">Preview pixel space id.</param>
        public virtual void AssignPreviewPixelSpace(int programID, int previewID) {
            PreviewPixelSpaces.Add(programID, previewID);

            OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Removes a preview pixel space assignment.
        /// </summary>
        /// <param name="programID">Program pixel space id.</param>
        public virtual void RemovePreviewPixelSpaceAssignment(int programID) {
            PreviewPixelSpaces.Remove(programID);

            OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Removes the preview pixel space assignments.
        /// </summary>
        public virtual void RemoveAllPreviewPixelSpaceAssignments() {
            PreviewPixelSpaces.Clear();

            OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Removes all preveiw pixel spaces from the list of pixel spaces.
        /// </summary>
        public virtual void RemovePreviewPixelSpaces() {
            ArrayList psRemove = new ArrayList();
            foreach (PixelSpace ps in PixelSpaces) {
                // Every space with scale other than 1.0 counts as a preview space; their
                // program-to-preview mappings are left in place.
                if (ps.Scale != 1.0F) {
                    psRemove.Add(ps);
                }
            }
            foreach (PixelSpace ps in psRemove) {
                PixelSpaces.Remove(ps.ID);
            }

            OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Adds the preview pixel space.
        /// </summary>
        /// <param name="previewID">Preview pixel space ID.</param>
        /// <param name="programID">Program pixel space ID.</param>
        /// <param name="ps">Pixel space information.</param>
        public virtual void AddPreviewPixelSpace(int previewID, int programID, PixelSpace ps) {
            if (ps == null) {
                return;
            }
            PixelSpace programPixelSpace = GetPixelSpace(programID);
            if (programPixelSpace == null) {
                return;
            }
            // Calculate the proper scale
            ps.Scale = ps.Rect.Width / (float)programPixelSpace.Rect.Width;

            // Swap the background still names - anti-key
            ps.LastBackgroundStill = programPixelSpace.NextBackgroundStill;
            ps.NextBackgroundStill = programPixelSpace.LastBackgroundStill;

            if (ps.Scale == 1.0F) {
                // Sanity check - if scale is exactly 1, we need to draw a transparent
                // border around the pixel space so it is not confused as meaning fullframe.
                // Set our scale down so that we can draw a border.
                ps.Scale = 0.99F;
            }

            // Adjust the pixel space height/width proportionally (to make a transparent border)
            ps.Rect.Height = (int)Math.Round(programPixelSpace.Rect.Height * ps.Scale);
            // Any earlier preview assigned to this program is dropped first so the Add below does
            // not meet an existing key; the old preview pixel space itself stays in PixelSpaces.
            if (previewPixelSpaces.ContainsKey(programID)) {
                previewPixelSpaces.Remove(programID);
            }

            ps.ID = previewID;
            PixelSpaces.Add(previewID, ps);

            // The map is keyed by program ID with the preview ID as value; GetProgramPixelSpace
            // and ContainsValue look up in the reverse direction.
            PreviewPixelSpaces.Add(programID, previewID);

            OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        #endregion
        #endregion

        public virtual void ClearPixelSpaces()
        {
            PreviewPixelSpaces.Clear();
            PixelSpaces.Clear();
            OnPixelSpacesChanged();
            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Reverse lookup: finds the program pixel space whose mapped preview ID equals previewID.
        /// Returns null when no program space maps to it. If several program spaces share that
        /// preview ID, the first one by index wins.
        /// </summary>
        public virtual PixelSpace GetProgramPixelSpace(int previewID)
        {
            //see if this preview pixel space is associated with any program pixel spaces

            if (PreviewPixelSpaces.ContainsValue(previewID))
            {
                int index = PreviewPixelSpaces.IndexOfValue(previewID);

                int programID = (int)(PreviewPixelSpaces.GetKey(index));

                return GetPixelSpace(programID);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Forward lookup from a program ID to its preview ID, then fetches that space from
        /// PixelSpaces. There is no existence check here, so the lookup's own behavior decides what
        /// happens with an unmapped program ID.
        /// </summary>
        public virtual PixelSpace GetPreviewPixelSpace(int programID)
        {
            int previewID = PreviewPixelSpaces[programID];

            return PixelSpaces[previewID];
        }

        private void checkVIHeight()
        {
            checkVIHeight(false);
        }

        /// <summary>
        /// The auto-select flag and userMode are relayed to the HAL together every time. userMode
        /// is always the inverse of AutoSelectHeight.
        /// </summary>
        private void checkVIHeight(bool enforce)
        {
            if (hal != null)
            {
                bool userMode = !configFile.AutoSelectHeight;

                //always relay the auto-select status to the HAL, every
                //time the configuration is loaded

                hal.SetVIHeight(userMode, configFile.Height, configFile.AutoSelectHeight, enforce);
            }
        }

        public virtual void OnPixelSpacesChanged()
        {
            if (PixelSpacesChanged != null)
            {
                PixelSpacesChanged(null, EventArgs.Empty);
            }
        }

        public virtual bool FrameGroupContainsStereoPixelSpaces(Int32 renewalMasterFrameID)
        {
            foreach (PixelSpace ps in PixelSpaces)
            {
                if (ps.RenewMasterFrameID == renewalMasterFrameID && ps.SSOMode1)
                {
                    return true;
                }
            }

            return false;
        }

        public virtual void LoadBackgroundImage(MixerBus bus, int pixelSpaceID, string fileName)
        {
            if (backgroundImageMixer == null)
            {
                return;
            }
            backgroundImageMixer.LoadImage(bus, pixelSpaceID, fileName);
        }

        public virtual void TransitionToBackgroundImage(int pixelSpaceID)
        {
            TransitionBackground(30);
        }

        public virtual void TransitionBackground(int duration)
        {
            if (backgroundImageMixer == null)
            {
                return;
            }

            backgroundImageMixer.AutoTrans(duration);
        }

        /// <summary>
        /// Only acts on the Virtual HAL type. If the frame list is still empty after Load, a single
        /// Spyder_344 frame is added at ID 0, so the virtual HAL always has at least one frame to
        /// populate from.
        /// </summary>
        public virtual void CreateDemoHALFromConfiguration()
        {
            if (configFile.HalType != HardwareType.Virtual)
            {
                return;
            }

            if (FrameConfigs.Count == 0)
            {
                Load();
                if (FrameConfigs.Count == 0)
                {
                    //if the configuration file is default, build a single spyder
                    FrameConfig config = new FrameConfig();
                    config.Model = SpyderModels.Spyder_344;
                    AddFrameConfig(0, config);
                }
            }

            //populate a virtual hal
            hal.DemoPopulateFromFrameConfigs();

            AppInit();
        }

        /// <summary>
        /// Always replaces all routers with one virtual router at ID 0. The count argument is not
        /// used.
        /// </summary>
        public virtual void CreateDemoRouters(int count)
        {
            if (routerHAL != null)
            {
                routerHAL.ClearRouters();
                routerHAL.AddRouter(0, "virtual");
            }
        }

        public virtual void CreateDemoSourceMachines()
        {
            if (machineHAL != null)
            {
                machineHAL.ClearMachines();

                machineHAL.AddMachine(0, "virtual");
                machineHAL.AddMachine(1, "virtual");
                machineHAL.AddMachine(2, "virtual");
            }
        }

        public virtual bool SwitchToLayer(Int32 upstreamRouterID, Int32 routerInput, Int32 inputConfigID, LayerBase layer)
        {
            Source source = new Source(String.Empty, inputConfigID, upstreamRouterID, routerInput);
            return SwitchToLayer(source, layer);
        }

        /// <summary>
        /// Returns false when the layer, the router HAL or the source is missing, or when no
        /// crosspoint path exists. Returns true without switching anything for a source with
        /// RouterID -1 and for preview layers on a Spyder frame, which counts those cases as
        /// handled rather than failed.
        /// </summary>
        public virtual bool SwitchToLayer(Source source, LayerBase layer)
        {
            if (layer == null || routerHAL == null || source == null)
            {
                return false;
            }

            //check any factors that cause SwitchToLayer to simply return

            if (source.RouterID == -1)
            {
                return true;
            }

            FrameConfig fc = layer.FrameConfig;

            if (fc != null && fc.Model.IsSpyderFrame() && layer.IsPreviewLayer)
            {
                return true;
            }

            //lock the method to ensure that cross point auto-path calculation and switchig remains intact
            lock (routerCascadeSwitchLock)
            {
                IList<RouterCrosspoint> patch = RouterPatchHelper.FindAvailableCrosspointPath(this, source, layer.ActiveBus, layer.LayerID);

                if (patch == null || patch.Count == 0)
                {
                    //patch not available
                    String message = String.Format("No routing path available to patch layer {0} to input {1} on router ID {2}", layer.LayerID - 1, source.RouterInput + 1, source.RouterID);
                    TraceQueue.Trace(message, TracingLevel.Warning, this);
                    return false;
                }

                // Crosspoints are set in the order the path helper returns them. A throw partway
                // through leaves the earlier crosspoints already switched.
                foreach (RouterCrosspoint crosspoint in patch)
                {
                    routerHAL.SetOutputStatus(crosspoint.RouterID, crosspoint.Output, crosspoint.Input);
                }

                return true;

            } //end of lock statement
        }

        public virtual void Switch(int routerID, int output, int input)
        {
            if (RouterHAL != null)
            {
                try
                {
                    RouterHAL.SetOutputStatus(routerID, output, input);
                }
                catch
                {
                    TraceQueue.Trace("Exception accessing Router HAL", TracingLevel.Error, this);
                }
            }
        }

        public virtual void Switch(RouterSalvo salvo)
        {
            if (RouterHAL != null && salvo != null)
            {
                try
                {
                    routerHAL.SetSalvoStatus(salvo);
                }
                catch
                {
                    TraceQueue.Trace("Exception accessing Router HAL", TracingLevel.Error, this);
                }
            }
        }

        public virtual ArrayList GetRouterTypes()
        {
            ArrayList ar = new ArrayList();

            if (routerHAL != null)
            {
                foreach (string s in routerHAL.GetRouterTypes())
                {
                    ar.Add(s);
                }
            }

            return ar;
        }

        public virtual int GetRouterOutput(int id, int output)
        {
            if (routerHAL != null)
            {
                if (routerHAL.QueryOutput(id, output))
                {
                    return routerHAL.GetOutputStatus(id, output);
                }
            }

            return -1;
        }

        public virtual int[] GetRouterOutputs(int id)
        {
            if (routerHAL != null)
            {
                return routerHAL.GetOutputs(id);
            }

            return null;
        }

        public virtual bool QueryRouterOutputs(int id)
        {
            return (routerHAL != null && routerHAL.QueryOutputs(id));
        }

        public virtual bool AddRouters(List<RouterData> RouterDataArray)
        {
            if (routerHAL != null && RouterDataArray != null)
            {
                if (routerHAL.AddRouters(RouterDataArray.ToArray()))
                {
                    PerformDataObjectChanged(DataTypes.Routers);
                    return true;
                }
            }
            return false;
        }

        public virtual List<RouterData> GetRouters()
        {
            if (routerHAL == null)
            {
                return null;
            }
            return new List<RouterData>(routerHAL.GetRouters());
        }

        public virtual void RemoveRouter(int id)
        {
            if (routerHAL != null)
            {
                routerHAL.RemoveRouter(id);
                PerformDataObjectChanged(DataTypes.Routers);
            }
        }

        public virtual ArrayList GetPlayItemNames()
        {
            ArrayList ar = new ArrayList();

            foreach (PlayItem playItem in PlayItems)
            {
                ar.Add(playItem.Name);
            }

            return ar;
        }

        public virtual PlayItem GetPlayItem(int id)
        {
            return PlayItems[id];
        }

        public virtual int GetPlayItemCount()
        {
            return PlayItems.Count;
        }

        /// <summary>
        /// The item and its DDR registers are removed under the register map lock, so a reader
        /// holding that lock never sees a register that points at a missing play item.
        /// </summary>
        public virtual void RemovePlayItem(int id)
        {
            lock (regDataMap.SyncRoot)
            {
                PlayItems.Remove(id);
                regDataMap.RemoveRegistersByLookupID(RegTypes.DDR, id);
            }
            PerformDataObjectChanged(DataTypes.PlayItems);
        }

        /// <summary>
        /// Adding an ID that already exists goes to the collection's Add, which decides whether
        /// that throws or overwrites. The DDR register for this ID is renamed to match the item's
        /// name.
        /// </summary>
        public virtual void AddPlayItem(PlayItem playItem)
        {
            if (playItem != null)
            {
                lock (regDataMap.SyncRoot)
                {
                    playItems.Add(playItem.ID, playItem);

                    regDataMap.RenameRegister(RegTypes.DDR, playItem.ID, playItem.Name);
                }
                PerformDataObjectChanged(DataTypes.PlayItems);
            }
        }

        public virtual void AddMachine(String type, Int32 Port)
        {
            if (machineHAL != null)
            {
                machineHAL.AddMachine(Port, type);

                PerformDataObjectChanged(DataTypes.DDRs);
            }
        }

        public virtual void DeleteMachine(Int32 Port)
        {
            if (machineHAL != null)
            {
                machineHAL.RemoveMachine(Port);

                PerformDataObjectChanged(DataTypes.DDRs);
            }
        }

        public virtual void Play(PlayItem pi)
        {
            if (machineHAL != null && pi != null)
            {
                machineHAL.Play(new PlayItem[] { pi });
            }
        }

        public virtual void Play(ArrayList playItems)
        {
            if (machineHAL != null && playItems != null)
            {
                machineHAL.Play((PlayItem[])playItems.ToArray(typeof(PlayItem)));
            }
        }

        public virtual void Cue(PlayItem pi)
        {
            if (machineHAL != null && pi != null)
            {
                machineHAL.Cue(new PlayItem[] { pi });
            }
        }

        public virtual void Cue(ArrayList playItems)
        {
            if (machineHAL != null && playItems != null)
            {
                machineHAL.Cue((PlayItem[])playItems.ToArray(typeof(PlayItem)));
            }
        }

        public virtual void Stop(PlayItem pi)
        {
            if (machineHAL != null && pi != null)
            {
                machineHAL.Stop(new PlayItem[] { pi });
            }
        }

        public virtual void Stop(ArrayList playItems)
        {
            if (machineHAL != null && playItems != null)
            {
                machineHAL.Stop((PlayItem[])playItems.ToArray(typeof(PlayItem)));
            }
        }

        public virtual void CueLoop(PlayItem pi)
        {
            if (machineHAL != null && pi != null)
            {
                machineHAL.CueLoop(new PlayItem[] { pi });
            }
        }

        public virtual void CueLoop(ArrayList playItems)
        {
            if (machineHAL != null && playItems != null)
            {
                machineHAL.CueLoop((PlayItem[])playItems.ToArray(typeof(PlayItem)));
            }
        }

        public virtual void PlayLoop(PlayItem pi)
        {
            if (machineHAL != null && pi != null)
            {
                machineHAL.PlayLoop(new PlayItem[] { pi });
            }
        }

        public virtual void PlayLoop(ArrayList playItems)
        {
            if (machineHAL != null && playItems != null)
            {
                machineHAL.PlayLoop((PlayItem[])playItems.ToArray(typeof(PlayItem)));
            }
        }

        /// <summary>
        /// Items are cleared before the lock is taken. Automap then rebuilds the DDR registers from
        /// the now-empty collection.
        /// </summary>
        public virtual void ClearPlayItems()
        {
            PlayItems.Clear();
            lock (regDataMap.SyncRoot)
            {
                this.regDataMap.Automap(this, RegTypes.DDR);
            }
            PerformDataObjectChanged(DataTypes.PlayItems);
        }

        public MachineHAL GetMachineHAL()
        {
            return machineHAL;
        }

        /// <summary>
        /// Creates the preset at presetID if it does not exist, then captures the current state
        /// into it and notifies clients. Returns null only when there is no preset collection.
        /// </summary>
        public virtual BasicPreset LearnBasicPreset(int presetID)
        {
            if (BasicPresets == null)
            {
                return null;
            }

            BasicPreset preset = BasicPresets[presetID];
            if (preset == null)
            {
                AddBasicPreset(presetID, new BasicPreset(this));
                preset = BasicPresets[presetID];
            }

            preset.LearnPreset(this);

            PerformDataObjectChanged(DataTypes.BasicPresets);

            return preset;
        }

        /// <summary>
        /// Adds a new preset under key -1 without calling LearnPreset, so it holds whatever the
        /// BasicPreset constructor captured.
        /// </summary>
        public virtual BasicPreset LearnBasicPreset()
        {
            if (BasicPresets == null)
            {
                return null;
            }

            BasicPreset preset = new BasicPreset(this);
            basicPresets.Add(-1, preset);

            PerformDataObjectChanged(DataTypes.BasicPresets);

            return preset;
        }

        public virtual void ApplyBasicPreset(int presetID, int dur)
        {
            if (BasicPresets == null)
            {
                return;
            }

            BasicPreset preset = BasicPresets[presetID];
            if (preset == null)
            {
                return;
            }
            preset.ApplyPreset(this, dur);
        }

        public virtual void ApplyBasicPreset(int presetID, int dur, UInt64 mask)
        {
            if (BasicPresets == null)
            {
                return;
            }

            BasicPreset preset = BasicPresets[presetID];
            if (preset == null)
            {
                return;
            }

            preset.ApplyPreset(this, dur, mask);
        }


        /// <summary>
        /// Clears the current presets before copying, so the result holds only the presets passed
        /// in.
        /// </summary>
        public virtual void ApplyBasicPresets(BasicPresetSortedList presets)
        {
            if (presets == null || BasicPresets == null)
            {
                return;
            }

            BasicPresets.Clear();
            BasicPresets.CopyFrom(presets);

            PerformDataObjectChanged(DataTypes.BasicPresets);
        }

        public virtual void RemoveBasicPreset(int presetID)
        {
            if (BasicPresets == null)
            {
                return;
            }

            BasicPresets.Remove(presetID);
            PerformDataObjectChanged(DataTypes.BasicPresets);
        }

        public virtual BasicPreset GetBasicPreset(int presetID)
        {
            return BasicPresets[presetID];
        }

        public virtual void AddBasicPreset(int id, BasicPreset bp)
        {
            BasicPresets.Add(id, bp);
            PerformDataObjectChanged(DataTypes.BasicPresets);
        }

        public virtual void ClearBasicPresets()
        {
            BasicPresets.Clear();
            PerformDataObjectChanged(DataTypes.BasicPresets);
        }

        public virtual Int32 GetBasicPresetCount()
        {
            return BasicPresets.Count;
        }

        #region Treatment Senders

        public virtual int GetTreatmentCount()
        {
            return Treatments.Count;
        }

        public virtual Treatment GetTreatment(int id)
        {
            return Treatments[id];
        }

        public virtual void RemoveTreatment(int id)
        {
            lock (regDataMap.SyncRoot)
            {
                Treatments.Remove(id);
                regDataMap.RemoveRegistersByLookupID(RegTypes.Treat, id);
            }
            PerformDataObjectChanged(DataTypes.Treatments);
        }

        public virtual void ClearTreatments()
        {
            Treatments.Clear();
            lock (regDataMap.SyncRoot)
            {
                regDataMap.Automap(this, RegTypes.Treat);
            }
            PerformDataObjectChanged(DataTypes.Treatments);
        }

        public virtual Treatment GetTreatmentByIndex(int index)
        {
            return Treatments.GetByIndex(index);
        }

        /// <summary>
        /// Background layers are never changed. A visible layer whose pixel space scale is exactly
        /// 1.0 morphs over the treatment's keyframe duration. Every other layer gets the new
        /// keyframe applied directly. The keyframe is copied first, so the layer's current keyframe
        /// is not changed by the treatment itself.
        /// </summary>
        public virtual void ApplyTreatment(MixerBus bus, int layerID, int treatmentID, bool updateElement)
        {
            LayerBase layer = GetLayer(bus, layerID);
            Treatment treatment = GetTreatment(treatmentID);

            if (layer == null || treatment == null || layer.IsBackground)
            {
                return;
            }

			if (layer.IsVisible && layer.PixelSpace != null && layer.PixelSpace.Scale == 1.0f)
            {
                KeyFrame kfTarget = new KeyFrame(layer.KeyFrame);

                treatment.ApplyTreatment(kfTarget);
                layer.MorphToKeyFrame(kfTarget, kfTarget.Duration, updateElement);

                if (updateElement)
                {
                    PerformScriptModified(layer.LastScript, true);
                }
            }
            else
            {
                //just apply treatment
                KeyFrame kfTarget = new KeyFrame(layer.KeyFrame);
                treatment.ApplyTreatment(kfTarget);

                ApplyKeyFrame(layer, kfTarget, updateElement);
            }
        }

        public virtual void ApplyTreatment(MixerBus bus, List<int> layerIDs, int treatmentID, bool updateElements)
        {
            foreach (Int32 id in layerIDs)
            {
                ApplyTreatment(bus, id, treatmentID, updateElements);
            }
        }

        /// <summary>
        /// A treatment built from an empty keyframe, with position and size mixing turned off, is
        /// applied in place to each layer's own keyframe. Layer IDs that do not resolve are
        /// skipped.
        /// </summary>
        public virtual void ClearTreatment(MixerBus bus, List<int> layerIDs, bool updateElement)
        {
            Treatment t = new Treatment(new KeyFrame());

            //turn off all attribute mixing to clear the treatment
            t.PositionActive = false;
            t.SizeActive = false;

            foreach (Int32 id in layerIDs)
            {
                LayerBase layer = GetLayer(bus, id);
                if (layer != null)
                {
                    t.ApplyTreatment(layer.KeyFrame);
                    ApplyKeyFrame(layer, layer.KeyFrame, updateElement);
                }
            }
        }

        /// <summary>
        /// The treatment's ID is overwritten with treatmentID before it is stored. An existing
        /// register with the same lookup ID is renamed in place. Otherwise a new register is added
        /// at a free slot, or at treatment.Index when that is zero or more.
        /// </summary>
        public virtual void AddTreatment(int treatmentID, Treatment treatment)
        {
            treatment.ID = treatmentID;
            Treatments.Add(treatmentID, treatment);

            if (regDataMap != null)
            {
                lock (regDataMap.SyncRoot)
                {
                    SortedList l = regDataMap.GetRegisterList(RegTypes.Treat);

                    bool foundit = false;
                    foreach (Register r in l.Values)
                    {
                        if (r.LookupID == treatment.ID)
                        {
                            if (r.Name != treatment.Name)
                            {
                                r.Name = treatment.Name;
                            }
                            foundit = true;
                        }
                    }

                    if (!foundit)
                    {
                        // Find a free id by default, unless it's been specified.
                        int regID = regDataMap.GetFreeID(l);
                        if (treatment.Index >= 0)
                        {
                            regID = treatment.Index;
                        }
                        // Since treatment.ID was just set to treatmentID, both branches yield the
                        // same value.
                        int lookupID = treatmentID >= 0 ? treatmentID : treatment.ID;
                        regDataMap.AddRegister(RegTypes.Treat, regID, new Register(RegTypes.Treat, lookupID, treatment.Name));
                    }
                }
            }
            PerformDataObjectChanged(DataTypes.Treatments);
        }

        public virtual Treatment GetTreatmentFromLayer(MixerBus bus, int layerID)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer != null && !layer.IsBackground)
            {
                Treatment t = new Treatment(layer.KeyFrame);
                return t;
            }

            return null;
        }

        #endregion

        public virtual void SetTreatmentDefault(int treatmentID)
        {
            Treatments.DefaultTreatmentID = treatmentID;
            PerformDataObjectChanged(DataTypes.Treatments);
        }

        /// <summary>
        /// Any running interface is shut down before a new one starts. If startup throws, it
        /// returns false and remotingInterface still refers to the object that failed to start.
        /// </summary>
        public virtual bool StartupRemotingInterface()
        {
            ShutdownRemotingInterface();

            try
            {
                remotingInterface = new ServerRemotingInterface(this);
                remotingInterface.Startup();
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Error Starting up Remoting Interface: " + e.Message, TracingLevel.Error, this);
                return false;
            }

            return true;
        }

        /// <summary>
        /// remotingInterface is cleared only after a successful shutdown. If shutdown throws, the
        /// reference is kept.
        /// </summary>
        public virtual void ShutdownRemotingInterface()
        {
            if (remotingInterface == null)
                return;
            try
            {
                remotingInterface.Shutdown();
                remotingInterface = null;
            }
            catch
            {
                TraceQueue.Trace("Error Shutting down remoting interface", TracingLevel.Error, this);
            }
        }

        ///returns an object suitable for remoting with all the necessary data items in it
        public virtual ZallaVexConfigData GetDataObjectData()
        {
            return new ZallaVexConfigData(this);
        }

        /// <summary>
        /// Returns -1 for a null config, otherwise the data object version after the change
        /// notification. Each member is replaced only when the incoming value is non-null, so a
        /// partial config keeps the current values for anything it leaves out. If one step throws,
        /// the steps before it stay applied, the ones after it are skipped, and msg names the
        /// failing step in the trace. Clients are notified with DataTypes.All in every non-null
        /// case, even after an exception.
        /// </summary>
        public virtual int SetDataObject(ZallaVexConfigData config)
        {
            TraceQueue.Trace("Entering SetDataObject", TracingLevel.Information,this);
            if (config == null)
            {
                TraceQueue.Trace("Object is null, SetDataObject Aborting", TracingLevel.Error,this);
                return -1;
            }

            String msg = String.Empty;

            try
            {
                msg = "Setting Config Output";
                ConfigOutput = config.ConfigOutput;
                msg = "Setting OpMon Overlay Enabled State";
                OpMonOverlay = config.OpMonOverlay;
                msg = "Setting Basic Presets";
                if (config.BasicPresets != null) this.basicPresets = config.BasicPresets;
                msg = "Setting Effects";
                if (config.Effects != null) this.effects = config.Effects;
                msg = "Setting Input Configs";
                if (config.InputConfigs != null) this.inputConfigs = config.InputConfigs;
                msg = "Setting Output Configs";
                if (config.OutputConfigs != null) this.outputConfigs = config.OutputConfigs;
                msg = "Setting PixelSpaces";
                if (config.PixelSpaces != null) this.pixelSpaces = config.PixelSpaces;
                msg = "Setting PlayItems";
                if (config.PlayItems != null) this.playItems = config.PlayItems;
                msg = "Setting Presets";
                msg = "Setting Preview Pixel Spaces";
                if (config.PreviewPixelSpaces != null) this.previewPixelSpaces = config.PreviewPixelSpaces;
                msg = "Setting Sources";
                if (config.Sources != null) this.sources = config.Sources;
                msg = "Setting Machines";
                if (config.Machines != null && MachineHAL != null) MachineHAL.Machines = config.Machines;
                msg = "Setting Routers";
                if (config.Routers != null && RouterHAL != null) RouterHAL.SetRouters(config.Routers.Values);
                msg = "Setting Treatments";
                if (config.Treatments != null)
                {
                    treatments = config.Treatments;
                    treatments.DefaultTreatmentID = config.DefaultTreatmentID;
                }

                msg = "Setting RegMap";
                // The register map object itself is replaced here, so code that locks
                // regDataMap.SyncRoot afterwards locks the new map's root, not the old one.
                if (config.RegDataMap != null) this.regDataMap = config.RegDataMap;

                msg = "Setting Function Keys";
                if (config.FunctionKeys != null) this.functionKeys = config.FunctionKeys;

                msg = "Setting Function Key Pages";
                if(config.FunctionKeyPages != null) this.functionKeyPages = config.FunctionKeyPages;

                msg = "Setting Frame Configs";
                if (config.FrameConfigs != null) FrameConfigs = config.FrameConfigs;

                msg = "Setting Always Relative Layers";
                if (config.AlwaysRelativeLayers != null) AlwaysRelativeLayers = config.AlwaysRelativeLayers;
            }
            catch (Exception except)
            {
                TraceQueue.Trace("Exception " + msg + ": " + except.Message, TracingLevel.Error,this);
            }

            //let clients know about an update
            PerformDataObjectChanged(DataTypes.All);

            return dataObjectVersion;
        }

        public virtual ScriptManagerData GetScriptManagerData()
        {
            return new ScriptManagerData(scriptMgr);
        }

        public virtual void SetScriptManagerData(ScriptManagerData data)
        {
            scriptMgr.Load(data);
        }

        /// <summary>
        /// Returns a clone, so changes the caller makes do not touch the managed script. The
        /// clone's event handlers are cleared and it is validated against this system before it is
        /// returned.
        /// </summary>
        public virtual ScriptFile GetScriptFile(int id)
        {
            ScriptFile sf = scriptMgr.GetScript(id);
            if (sf == null)
            {
                return null;
            }

            ScriptFile clone = (ScriptFile)sf.Clone();

            //clear all event handlers just as a safeguard
            clone.ClearAllEventHandlers();

            clone.TestValid(this);

            return clone;
        }

        public virtual ScriptSortedList GetScripts()
        {
            return scriptMgr.Scripts;
        }

        public virtual void RemoveScript(int scriptID)
        {
            if (scriptMgr.Scripts.ContainsKey(scriptID))
            {
                scriptMgr.Scripts.Remove(scriptID);
            }
        }

        /// <summary>
        /// Passing -1 reports a change for the whole script set rather than for a single script.
        /// </summary>
        public virtual void SetScripts(ScriptSortedList scripts)
        {
            scriptMgr.Scripts = scripts;
            PerformScriptModified(-1, true);
        }

        public virtual int SetPlayItemList(PlayItemSortedList playItems)
        {
            try
            {
                if (playItems != null)
                    this.playItems = playItems;
            }
            catch
            {
                TraceQueue.Trace("Exception Setting Play Items", TracingLevel.Error, this);
            }

            PerformDataObjectChanged(DataTypes.PlayItems);

            return this.dataObjectVersion;
        }

        public virtual void SetDataObject(ZallaVexConfigData config, int version)
        {
            // Sets the version one below the requested value because SetDataObject ends with
            // PerformDataObjectChanged, which increments it. Example: version 42 is stored as 41,
            // and the change event brings it back to 42. If change events are suppressed, the
            // stored value stays at 41.
            this.dataObjectVersion = version - 1;
            SetDataObject(config);
        }

        public virtual void PerformDataObjectChanged(DataTypes changeTypes)
        {
            PerformDataObjectChanged(new DataObjectChangedEventArgs(changeTypes));
        }

        /// <summary>
        /// Every accepted change bumps dataObjectVersion once and stamps that number on the event
        /// args before raising, so clients can compare versions to spot missed updates. While
        /// suppressDataObjectChanged is set, nothing is raised and the version stays put, so
        /// changes made in that window reach clients only through a later notification.
        /// </summary>
        public virtual void PerformDataObjectChanged(DataObjectChangedEventArgs e)
        {
            if (suppressDataObjectChanged == true)
            {
                return;
            }

            this.dataObjectVersion++;
            DataObjectLastChangeType = e.ChangeTypes;
            e.Version = this.dataObjectVersion;

            TraceQueue.Trace("Raising Data Object Changed Event " + this.dataObjectVersion, TracingLevel.Information,this);

            if (DataObjectChanged != null)
            {
                DataObjectChanged(this, e);
            }
        }

        /// <summary>
        /// The drawing snapshot is built only when a subscriber exists, and it is reused by
        /// updating it in place. Subscribers therefore receive the same object on every call.
        /// </summary>
        public virtual void PerformDrawingDataChanged()
        {
            if (DrawingDataChanged != null)
            {
                if (drawingDataCache == null)
                {
                    drawingDataCache = new DrawingData(this);
                }
                else
                {
                    drawingDataCache.Update(this);
                }
                DrawingDataChanged(this, drawingDataCache);
            }
        }

        public virtual void PerformScriptRun(int scriptID, int cue, bool complete)
        {
            if (ScriptRun != null)
            {
                ScriptRun(this, scriptID, cue, complete);
            }
        }

        public virtual void PerformScriptModified(int scriptID, bool incrementRevision)
        {
            if (incrementRevision)
            {
                scriptMgr.IncrementVersion(scriptID);
            }

            if (ScriptModified != null)
            {
                ScriptModified(this, scriptID);
            }
        }

        //Send updates for scripts attached to layers, as specified by ids
        public virtual void PerformScriptsModified(System.Collections.IEnumerable layerIDs, bool incrementRevision)
        {
            ArrayList scriptIDs = new ArrayList();
            foreach (int layerID in layerIDs)
            {
                LayerBase layer = GetLayer(layerID);
                if (layer != null && layer.LastScript > -1 && !scriptIDs.Contains(layer.LastScript))
                {
                    scriptIDs.Add(layer.LastScript);
                }
            }

            foreach (int sID in scriptIDs)
            {
                PerformScriptModified(sID, incrementRevision);
            }
        }

        public virtual DrawingData GetDrawingData()
        {
            return new DrawingData(this);
        }
        #region Test Senders

        public virtual void TEST_PerformUDPEventTest(ServerEventTypes type)
        {
            if (remotingInterface != null)
            {
                remotingInterface.UDPInterface.PerformUDPEventTest(type);
            }
        }

        public virtual void TEST_PerformUDPEventTest()
        {
            if (remotingInterface != null)
            {
                remotingInterface.UDPInterface.PerformUDPEventTest();
            }
        }
        #endregion

        #region Event Senders
        /// <summary>
        /// Casts the event args to ProgressEventArgs. Any exception, including a failed cast or a
        /// throwing handler, is swallowed, so progress reporting never reaches the caller.
        /// </summary>
        protected void system_Progress(object sender, EventArgs e)
        {
            try
            {
                if (Progress != null)
                {
                    ProgressEventArgs pe = (ProgressEventArgs)e;
                    Progress(this, pe);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Drawing updates are dropped while data change events are suppressed.
        /// </summary>
        private void displayUpdater_DrawingUpdate(object sender, DrawingData e)
        {
            if (suppressDataObjectChanged == true)
            {
                return;
            }

            if (DrawingDataChanged != null)
            {
                DrawingDataChanged(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// The trace queue filter and the UDP alert filter are set together, and only while a
        /// remoting interface exists. Otherwise neither changes.
        /// </summary>
        public void SetUDPTracingLevel(TracingLevel Level)
        {
            if (remotingInterface != null)
            {
                TraceQueue.CurrentQueue.TraceFilter = Level;
                remotingInterface.UDPInterface.AlertFilter = Level;
            }
        }

        /// <summary>
        /// Reports Warning when there is no remoting interface.
        /// </summary>
        public TracingLevel GetUDPTracingLevel()
        {
            if (remotingInterface != null)
            {
                return remotingInterface.UDPInterface.AlertFilter;
            }
            else
            {
                return TracingLevel.Warning;
            }
        }

        public void AutoUpdateBinaries()
        {
            if (hal != null)
                hal.AutoUpdateBinaries();
        }

        public void AutoUpdateBinaries(bool doAll)
        {
            if (hal != null)
                hal.AutoUpdateBinaries(doAll);
        }

        public void EraseAllProms()
        {
            if (hal != null)
                hal.EraseAllProms();
        }

        private void hal_ShutdownApp(object sender, EventArgs e)
        {
            PerformShutdownApplication();
        }

    // <summary>
    // This class is the main interface between the GUI and the rest of the back-end.  Essentially it provides wrapper functions around the
    // back end and translate the data that the GUI passes in (mostly strings and ints) into the format that the back end expects.
    // </summary>
        public virtual bool ConfigHelperParallelConfiguration(ParallelConfiguration configuration, out string result)
        {
            // While data is being rebuilt, change notifications are suppressed. A single
            // notification for all data types is raised in the finally block, on success and on
            // failure alike.
            suppressDataObjectChanged = true;
            result = string.Empty;
            try
            {
                // Frame configs are always cleared, whatever the caller asked for, because they
                // are rebuilt from the configuration right after.
                configuration.DataTypesToClear = configuration.DataTypesToClear | DataTypes.FrameConfigs;
                ClearData(configuration.DataTypesToClear);
                alwaysRelativeLayers.Clear();
                ClearFrameConfigs();
                for (int i = 0; i < configuration.FrameConfigs.Count; i++)
                {
                    int key = configuration.FrameConfigs.Keys[i];
                    FrameConfig curFC = configuration.FrameConfigs[key];
                    AddFrameConfig(curFC.FrameID, new FrameConfig(curFC));
                }
                ClearPixelSpaces();
                ArrayList assignedPixelSpaces = new ArrayList();
                // Pixel spaces with no preview link are added first. Those linked as previews are
                // held back, so the pixel space they point to is already added when the second
                // pass runs.
                foreach (PixelSpace iter in configuration.PixelSpaces)
                {
                    bool assigned = configuration.PreviewPixelSpaceLinks.ContainsKey(iter.ID);
                    if (!assigned)
                    {
                        AddPixelSpace(iter);
                    }
                    else
                    {
                        assignedPixelSpaces.Add(iter);
                    }
                }
                foreach (PixelSpace iter in assignedPixelSpaces)
                {
                    if (configuration.PreviewPixelSpaceLinks.ContainsKey(iter.ID))
                    {
                        int originalID = configuration.PreviewPixelSpaceLinks[iter.ID];
                        // The key in PreviewPixelSpaceLinks is the preview pixel space ID and the
                        // value is the ID of the pixel space it previews.
                        AddPreviewPixelSpace(iter.ID, originalID, iter);
                    }
                }
                if (routerHAL != null)
                {
                    if ((configuration.DataTypesToClear & DataTypes.Routers) > 0)
                    {
                        routerHAL.ClearRouters();
                    }
                    if (configuration.Routers != null && configuration.Routers.Count > 0)
                    {
                        routerHAL.AddRouters(configuration.Routers.ToArray());
                    }
                }
                if (ConfigFile != null)
                {
                    ConfigFile.FieldRate = configuration.VIFieldRate;
                    // A height of -1 means the height is auto-selected, and the stored Height is
                    // left as it was.
                    if (configuration.VIHeight == -1)
                    {
                        ConfigFile.AutoSelectHeight = true;
                    }
                    else
                    {
                        ConfigFile.AutoSelectHeight = false;
                        ConfigFile.Height = configuration.VIHeight;
                    }
                    SaveConfigFile();
                }
                Save();
                // The new configuration only reaches the hardware through a full restart: the data
                // is saved first, then the system is shut down, posted and re-initialized before
                // outputs are applied.
                Shutdown(false);
                Post();
                AppInit();
                // The configuration output is reset and then set to the first output in key order
                // whose mode is OpMon. If none qualifies it stays -1, and config source mode will
                // refuse to start.
                configOutput = -1;
                int outputCount = GetOutputCount();
                // Heights above 1400 lines switch every applied output to the alternate output
                // synchronization, so the flag is computed once here and pushed onto each output
                // config below.
                bool useAltOutputSync = configuration.GetActualVIHeight(HardwareType) > 1400;
                for (int i = 0; i < configuration.OutputConfigurations.Count; i++)
                {
                    int curOut = configuration.OutputConfigurations.Keys[i];
                    OutputConfigBase curOutConfig = configuration.OutputConfigurations[curOut];
                    // Output configurations for outputs this hardware does not have are skipped
                    // without error.
                    if (curOut < outputCount)
                    {
                        curOutConfig.UseAlternateOutputSyncronization = useAltOutputSync;
                        ApplyOutputConfig(curOut, curOutConfig);
                        SaveOutputAsConfig(curOut, curOut);
                        if (curOutConfig is OutputConfig && ((OutputConfig)curOutConfig).Mode == OutputMode.OpMon && configOutput == -1)
                        {
                            configOutput = curOut;
                        }
                    }
                }
                Save();
                result = "Success";
                return true;
            }
            catch (Exception e)
            {
                result = e.Message;
                return false;
            }
            finally
            {
                suppressDataObjectChanged = false;
                PerformDataObjectChanged(DataTypes.All);
            }
        }
        public OutputConfigBase ConfigSourceReturn
        {
            get { return configSourceReturn; }
            set { configSourceReturn = value; }
        }
        public int LastConfigLayer
        {
            get { return lastConfigLayer; }
            set { lastConfigLayer = value; }
        }
        public string LastConfigSource
        {
            get { return lastConfigSource; }
            set { lastConfigSource = value; }
        }
        public bool ConfigHelperCreateNewSource(Source sourceToBeCreated, InputConnector connectorType, bool leaveInConfigMode, out string result)
        {
            result = "Not Implemented";
            return false;
        }
        public bool ConfigHelperIsSourceConfigMode()
        {
            // Config source mode is considered active exactly while a source name is stored.
            // Exiting the mode clears it to an empty string.
            return (!string.IsNullOrEmpty(lastConfigSource));
        }
        public virtual bool ConfigHelperConfigSourceMode(string sourceName, out int layerID, out int outputID, out string result)
        {
            layerID = -1;
            outputID = configOutput;
            try
            {
                // make sure program out is specified
                if (configOutput == -1)
                {
                    result = "No output is designated as the configuration output.";
                    return false;
                }
                Source configSource = Sources[sourceName];
                if (configSource == null)
                {
                    result = "Specified source (" + sourceName + ") does not exist.";
                    return false;
                }
                if (configSource.InputConfigID == -1)
                {
                    result = "Input configuration for specified source is set to AutoSync.  It is not possible to adjust a source without an associated input configuration.";
                    return false;
                }
                InputConfig sourceInputConfig = GetInputConfig(configSource.InputConfigID);
                if (sourceInputConfig == null)
                {
                    result = "Input configuration ID assigned to source is invalid.  It is not possible to adjust a source without a valid input configuration.";
                    return false;
                }
                // On re-entry for another source, the previously used layer has its transparency
                // and priority restored before a new layer is picked.
                if (ConfigHelperIsSourceConfigMode())
                {
                    LayerBase lastLayerConfigured = GetLayer(lastConfigLayer);
                    if (lastLayerConfigured != null)
                    {
                        lastLayerConfigured.ApplyTransparency(255);
                        if (lastLayerConfigured.PreviewLayer != null)
                        {
                            lastLayerConfigured.PreviewLayer.ApplyTransparency(255);

                        }
                        lastLayerConfigured.Priority = 0;
                    }
                }
                // Every candidate layer must share this master frame ID with the configuration
                // output. It stays -1 when the output or its frame config is unavailable.
                int masterFrameID = -1;
                if (hal != null)
                {
                    OutputBase curOut = hal.GetOutput(configOutput);
                    if (curOut != null && curOut.FrameConfig != null)
                    {
                        masterFrameID = curOut.FrameConfig.RenewMasterFrameID;
                    }
                }
                if (configSource.RouterID < 0)
                {
                    // A source with no router is hard patched: its layer ID is its router input
                    // plus 2. The message below reports layerID-1 as the layer number the user
                    // sees.
                    layerID = configSource.RouterInput + 2;
                    LayerBase targetLayer = GetLayer(layerID);
                    if (targetLayer == null)
                    {
                        result = "Layer specified as being hard patched to the system is unavailable for configuration mode";
                        return false;
                    }
                    // A pixel space scale of exactly 1.0 marks program; any other scale is treated
                    // as preview throughout this class.
                    if (targetLayer.PixelSpace != null && targetLayer.IsVisible && targetLayer.PixelSpace.Scale == 1.0f)
                    {
                        result = string.Format("{0} is hard patched to layer {1}, which is currently on screen.  Remove layer {1} from screen and try again.", configSource.Name, layerID-1);
                        return false;
                    }
                    if (targetLayer.FrameConfig == null || targetLayer.FrameConfig.RenewMasterFrameID != masterFrameID)
                    {
                        int targetMasterFrameID = targetLayer.FrameConfig == null ? -1 : targetLayer.FrameConfig.RenewMasterFrameID;
                        result = string.Format("{0} on logical partition {1} is hardpatched to partition {2} than your output configuration monitor.  Entering configuration mode for this source is not possible.", configSource.Name, targetMasterFrameID, masterFrameID);
                        return false;
                    }
                }
                else
                {
                    RouterData curRouter = routerHAL.GetRouterData(configSource.RouterID);
                    if (curRouter == null)
                    {
                        result = "Router specified for source (ID:" + configSource.RouterID + ") could not be found.";
                        return false;
                    }
                    // layerID is always -1 at this point, so a layer is always searched for on the
                    // router path.
                    if (layerID < 0)
                    {
                        // Candidates are non-background layers on the same master frame that the
                        // router can reach. For dual-link inputs, Cricket layers must also be
                        // valid dual-link primaries.
                        Stack layerStack = new Stack();
                        int layerCount = hal.Layers.Count;
                        for (int i = 0; i < layerCount; i++)
                        {
                            LayerBase curLayer = hal.Layers[i];
                            if (curLayer.FrameConfig != null)
                            {
                                int curMasterFrameID = curLayer.FrameConfig.RenewMasterFrameID;
                                if (!curLayer.IsBackground && curMasterFrameID == masterFrameID)
                                {
                                    if (!sourceInputConfig.IsDualLinkResolution() || !(curLayer is LayerCricket) || LayerCricketBase.IsValidDualLinkPrimaryLayer(curLayer.LayerID))
                                    {
                                        bool layerAccessAvailable = RouterPatchHelper.CrosspointPathIsAvailable(this, configSource, curLayer.Bus, curLayer.LayerID);
                                        if (layerAccessAvailable)
                                        {
                                            layerStack.Push(curLayer);
                                        }
                                    }
                                }
                            }
                        }
                        //this gives preference to the last layer the source in question was mapped to
                        for (int i = 0; i < layerCount; i++)
                        {
                            LayerBase checkLayer = hal.Layers[i];
                            if (!checkLayer.IsBackground && checkLayer.FrameConfig != null && layerStack.Contains(checkLayer))
                            {
                                int curCheckMasterID = checkLayer.FrameConfig.RenewMasterFrameID;
                                if (checkLayer.PixelSpace != null && checkLayer.PixelSpace.Scale != 1.0f &&
                                    checkLayer.CurSource == sourceName && curCheckMasterID == masterFrameID)
                                {
                                    layerID = checkLayer.LayerID;
                                    break;
                                }
                            }
                        }

                        if (layerID < 0)
                        {
                            // Otherwise the stack is popped, so the highest-index candidate that
                            // is not visible wins.
                            while (layerStack.Count > 0)
                            {
                                LayerBase curLayer = (LayerBase)layerStack.Pop();
                                if (!curLayer.IsVisible)
                                {
                                    layerID = curLayer.LayerID;
                                    break;
                                }
                            }
                        }
                        if (layerID < 0)
                        {
                            result = "No layers patched to the specified router for the source are available for display.";
                            return false;
                        }
                    }
                }
                if (layerID < 0)
                {
                    result = "No layers are available for configuration mode, because all layers are on screen.  Remove a layer from the screen, and then try again.";
                    return false;
                }
                lastConfigLayer = layerID;
                lastConfigSource = sourceName;
                // The output config saved here is restored on exit. It is captured only on the
                // first entry, so switching sources while in the mode keeps the original output
                // settings.
                if (configSourceReturn == null)
                {
                    configSourceReturn = GetOutputConfigFromOutput(outputID).Clone() as OutputConfig;
                }
                OutputConfig newOutConfig = (OutputConfig)configSourceReturn.Clone();
                Rectangle outputRect = new Rectangle(newOutConfig.HStart, newOutConfig.VStart, newOutConfig.HActive, newOutConfig.VActive);
                bool onProgram = true;
                FrameConfig curFC = GetFrameConfig(masterFrameID);
                if (curFC != null)
                {
                    int vidInputWidth = hal.GetVIWidth();
                    // The width of the video input that lies outside the program area. On Cricket
                    // hardware, if that width fits the whole output, the config window goes at the
                    // right edge of the input and uses the preview bus.
                    int progTotalWidth = vidInputWidth - (curFC.ProgramAOR.Width);
                    if (progTotalWidth >= newOutConfig.HActive && curFC.ModelInfo != null && curFC.ModelInfo.HardwareType == HardwareType.Cricket)
                    {
                        onProgram = false;
                        // For example, with an input width of 3840 and HActive of 1920, HStart
                        // becomes 1920.
                        outputRect.X = newOutConfig.HStart = vidInputWidth - newOutConfig.HActive;
                    }
                    else
                    {
                        Rectangle prevAOR = curFC.PreviewAOR;
                        // The window is moved to the preview area's origin only when the preview
                        // area is set and does not already hold the whole window.
                        if (!prevAOR.IsEmpty && !prevAOR.Contains(outputRect))
                        {
                            newOutConfig.HStart = outputRect.X = prevAOR.X;
                            newOutConfig.VStart = outputRect.Y = prevAOR.Y;
                        }
                    }
                }
                // get the layer on the program or preview bus
                MixerBus curBus = onProgram ? MixerBus.Program : MixerBus.Preview;
                LayerBase configLayer = GetLayer(curBus, layerID);
                if (configLayer != null)
                {

                    // lastConfigLayer was set to layerID above, so this comparison never differs
                    // here.
                    if (lastConfigLayer != layerID)
                    {
                        LayerBase lastLayer = hal.Layers[lastConfigLayer]; //get the previous layer
                        if (lastLayer != null)
                        {
                            Rectangle prevLayerRect = lastLayer.GetAbsoluteRectangle();
                            if (RectUtils.RectanglesTouch(outputRect, prevLayerRect)) //see if it overlaps the current layer
                            {
                                configLayer.Priority = 0;
                                lastLayer.ApplyTransparency(255); //if so make it invisible
                            }
                        }
                    }
                    //resave the layer number and reset the layer transparency just for added measure
                    lastConfigLayer = layerID;
                    configOutput = outputID;
                    configLayer.ApplyTransparency(255);
                    //select the source we are going to adjust on this configuration layer
                    SelectSource(sourceName, configLayer);
                    //setup a pixel space that will be the same size as the rectangle that will be selected, and set it as the output
                    //configuration pixel space
                    PixelSpace configPS = new PixelSpace(-1, "Temp", outputRect);
                    // A scale of 0.9999 keeps the pixel space off 1.0, so it is not classed as
                    // program, while it is still shown at full size.
                    configPS.Scale = onProgram ? .9999f : 1.0f;
                    configLayer.ApplyPixelSpace(configPS);
                    KeyFrame kf = new KeyFrame();
                    //here we figure out the maximum rectangle you can fit within your output while preserving the aspect ratio
                    //the mutiplication with the .9 at the end gives us a small border space just for added viewability
                    int hSize = (int)Math.Round((double)(newOutConfig.HActive * .9f));
                    int vSize = (int)Math.Round((double)(newOutConfig.HActive * .9f / configLayer.AspectRatio));
                    if (vSize > newOutConfig.VActive)
                    {
                        vSize = (int)Math.Round((double)(newOutConfig.VActive * .9f));
                        hSize = (int)Math.Round((double)(vSize * configLayer.AspectRatio));
                    }
                    kf.HSize = hSize;
                    kf.HPos = 0;
                    kf.VPos = 0;
                    //setup most of a keyframe for the adjustment layer.
                    Color cfgRasterColor = configFile == null ? Color.White : configFile.ConfigModeRasterColor;
                    kf.BorderBlue = cfgRasterColor.B;
                    kf.BorderGreen = cfgRasterColor.G;
                    kf.BorderRed = cfgRasterColor.R;
                    kf.BorderThickness = 10;
                    configLayer.Priority = 1;
                    configLayer.ApplyKeyFrame(kf);
                    // Transparency 0 shows the layer, and 255 is used elsewhere to hide it.
                    configLayer.ApplyTransparency(0);
                    if (onProgram)
                    {
                        // Layers on preview pixel spaces that touch the config window are hidden,
                        // so they do not cover the source being adjusted.
                        setHideLayersOnPVWPixelSpaces(true, outputRect);
                    }
                    newOutConfig.SetAsConfigOutput(configPS, onProgram);
                    //apply a clip rect for the output as a further restriction so none of the currently on screen sources will go above the 
                    //border we have setup
                    Rectangle clipRect = configLayer.GetAbsoluteRectangle();
                    newOutConfig.ApplyClip(clipRect);
                    //finally apply the new outputconfig
                    ApplyOutputConfig(outputID, newOutConfig);
                    result = "Success";
                    return true;
                }
            }
            catch (Exception e)
            {
                // Every failure path undoes the preview hiding, so a failed entry leaves no pixel
                // space with its layers hidden.
                setHideLayersOnPVWPixelSpaces(false, Rectangle.Empty);
                result = "Exception ocurred while entering config mode: " + e.Message;
                return false;
            }
            setHideLayersOnPVWPixelSpaces(false, Rectangle.Empty);
            result = "Unspecified Error Occurred";
            return false;
        }
        /// <summary>
        /// Restores the saved output config, hides the config layer, clears the mode state and
        /// resets every non-background layer's priority to 0.
        /// </summary>
        public virtual void ConfigHelperExitConfigSource()
        {
            if (configSourceReturn != null)
            {
                //return our temp layer to the hardware
                ApplyOutputConfig(configOutput, configSourceReturn);
            }
            //wipe out our configuration layer
            LayerBase configLayer = hal.Layers[lastConfigLayer];
            if (configLayer != null)
            {
                configLayer.IsVisible = false; //return our layer to that it isn't visible
            }
            //reset our links
            lastConfigLayer = -1;
            lastConfigSource = string.Empty;
            configSourceReturn = null;
            //restore the priority of the other layers in the system
            foreach (LayerBase curLayer in hal.Layers)
            {
                if (!curLayer.IsBackground)
                {
                    curLayer.Priority = 0;
                }
            }
            setHideLayersOnPVWPixelSpaces(false, Rectangle.Empty);
        }
        /// <summary>
        /// Only non-program pixel spaces are affected. With hide false, every one of them is
        /// unhidden whatever rectangle is passed.
        /// </summary>
        protected void setHideLayersOnPVWPixelSpaces(bool hide, Rectangle intersectingRect)
        {
            for (int i = 0; i < pixelSpaces.Count; i++)
            {
                PixelSpace curPS = pixelSpaces.GetByIndex(i);
                if (curPS.Scale != 1.0f)
                {
                    if (hide && RectUtils.RectanglesTouch(curPS.Rect, intersectingRect))
                    {
                        curPS.HideLayers = true;
                    }
                    else
                    {
                        curPS.HideLayers = false;
                    }
                }
            }
            foreach (LayerBase iter in hal.Layers)
            {
                if (iter.PixelSpace != null && iter.PixelSpace.Scale != 1.0f)
                {
                    // Reapplying each preview layer's current keyframe lets the hardware pick up
                    // the new HideLayers state. The following 100 ms sleep gives the changes time
                    // to settle.
                    iter.ApplyKeyFrame(iter.KeyFrame);
                }
            }
            System.Threading.Thread.Sleep(100);
        }
        public IUSBInterface GetBus()
        {
            return GetBus(0);
        }
        public IUSBInterface GetBus(int deviceID)
        {
            // Spider hardware exposes a single USB bus and ignores deviceID. Cricket hardware
            // selects the bus by device ID, and any other HAL gives null.
            if (hal is HALSpider)
            {
                HALSpider sphal = hal as HALSpider;
                if (sphal != null)
                {
                    return sphal.USB;
                }
            }
            else if (hal is HALCricketBase)
            {
                return ((HALCricketBase)hal).GetBus(deviceID);
            }
            return null;
        }
        public int GetBusDeviceCount()
        {
            if (hal is HALSpider)
            {
                HALSpider sphal = (HALSpider)hal;
                if (sphal.USB != null)
                {
                    return 1;
                }
                return 0;
            }
            if (hal is HALCricketBase)
            {
                return ((HALCricketBase)hal).GetBusDeviceCount();
            }
            return 0;
        }
        public IEnumerable<IdentPacket> GetIdentsFromFrame(int frameID)
        {
            HALSpider sphal = hal as HALSpider;
            if (sphal != null)
            {
                IEnumerable<SpyderIdentPacket> identPackets = sphal.GetIdentsFromFrame(frameID);
                if (identPackets != null)
                {
                    return identPackets.Cast<IdentPacket>();
                }
            }
            HALCricket csphal = hal as HALCricket;
            if (csphal != null)
            {
                CricketFrame cframe = csphal.GetFrame(frameID);
                if (cframe != null)
                {
                    return cframe.ModuleIdents.Cast<IdentPacket>();
                }
            }
            // When the HAL is neither type, or the frame is not found, an empty list is returned
            // instead of null.
            return new List<IdentPacket>();
        }
        public bool ApplyRegister(RegTypes regType, int registerID)
        {
            return ApplyRegister(regType, registerID, MixerBus.Program, null, false);
        }
        public bool ApplyRegister(RegTypes regType, int registerID, MixerBus bus, List<int> layerIDs)
        {
            return ApplyRegister(regType, registerID, bus, layerIDs, false);
        }
        public bool ApplyRegister(RegTypes regType, int registerID, MixerBus bus, List<int> layerIDs, bool updateElements)
        {
            if (regDataMap == null)
            {
                return false;
            }
            Register reg = regDataMap.GetRegister(regType, registerID);
            if (reg == null)
            {
                return false;
            }
            // Treat, Still, Source and Effect registers need layer IDs. Without them they fall
            // through and return false. FuncKey and DDR registers run even when no layers are
            // given.
            if (regType == RegTypes.Treat)
            {
                if (layerIDs != null)
                {
                    ApplyTreatment(bus, layerIDs, reg.LookupID, updateElements);
                    return true;
                }
            }
            if (regType == RegTypes.Still)
            {
                if (layerIDs != null)
                {
                    foreach (int layerID in layerIDs)
                    {
                        LoadStillOnLayer(bus, layerID, reg.Name);
                    }
                    return true;
                }
            }
            if (regType == RegTypes.Source)
            {
                if (layerIDs != null)
                {
                    SelectSource(reg.Name, bus, layerIDs, false);
                    return true;
                }
            }
            if (regType == RegTypes.FuncKey)
            {
                int elemCount = layerIDs == null ? 0 : layerIDs.Count;
                // The layer list is copied into an array, so a null list becomes an empty array.
                int[] newLayerIDs = new int[elemCount];
                for (int i = 0; i < elemCount; i++)
                {
                    newLayerIDs[i] = layerIDs[i];
                }
                FunctionKeyArgs args = new FunctionKeyArgs(newLayerIDs);
                ExecuteFunctionKey(reg.LookupID, args);
                return true;
            }
            if (regType == RegTypes.Effect)
            {
                if (layerIDs != null)
                {
                    foreach (int layerID in layerIDs)
                    {
                        RunEffect(reg.LookupID, layerID);
                    }
                    return true;
                }
            }
            if (regType == RegTypes.DDR)
            {
                PlayItem item = GetPlayItem(reg.LookupID);
                Play(item);
                return true;
            }
            return false;
        }
        public void RemoveRegisterSlot(RegTypes type, int regID)
        {
            try
            {
                if (regDataMap != null)
                {
                    lock (regDataMap.SyncRoot)
                    {
                        regDataMap.RemoveRegisterSlot(type, regID);
                    }
                    PerformDataObjectChanged(type.GetDataType());
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in Remove Register Slot: " + e.Message);
            }
        }
        public void InsertRegister(RegTypes type, int atIndex)
        {
            if (regDataMap != null)
            {
                // This locks the map object itself, while the other register methods lock
                // SyncRoot.
                lock (regDataMap)
                {
                    regDataMap.InsertRegister(type, atIndex);
                    PerformDataObjectChanged(type.GetDataType());
                }
            }
        }
        public void ConsoleAutoMap(RegTypes type)
        {
            if (regDataMap != null)
            {
                lock (regDataMap.SyncRoot)
                {
                    regDataMap.Automap(this, type);
                }
                PerformDataObjectChanged(type.GetDataType());
            }
        }
        public SortedList GetDevices()
        {
            try
            {
                if (regDataMap != null)
                {
                    return regDataMap.Devices;
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in GetDevices: " + e.Message);
            }
            return null;
        }
        public void SetDevice(int deviceID, ControlDevice device)
        {
            try
            {
                lock (regDataMap.SyncRoot)
                {
                    // Any existing device with this ID is replaced.
                    if (regDataMap.Devices.ContainsKey(deviceID))
                    {
                        regDataMap.Devices.Remove(deviceID);
                    }
                    regDataMap.Devices.Add(deviceID, device);
                }
                PerformDataObjectChanged(DataTypes.Devices);
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in SetDevice: " + e.Message);
            }
        }
        public ControlDevice GetDevice(int deviceID)
        {
            try
            {
                if (regDataMap != null)
                {
                    ControlDevice device = null;
                    lock (regDataMap.SyncRoot)
                    {
                        device = regDataMap.GetDevice(deviceID);
                        if (device != null)
                        {
                            // The device is normalized under the map lock before it is handed to
                            // the caller.
                            device.NormalizeDevice(this);
                        }
                    }
                    return device;
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in GetDevice: " + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Layers are addressed on the program bus. Moving to preview from program is a mix
        /// transition, and an off layer is shown directly on its preview pixel space. Moving to
        /// program from preview is a mix transition, and an off layer is taken live. A layer with
        /// no pixel space is ignored.
        /// </summary>
        public void SetLayerBus(int layerID, LayerBus bus, int dur)
        {
            try
            {
                LayerBase layer = GetLayer(MixerBus.Program, layerID);
                if (layer == null || layer.PixelSpace == null)
                {
                    return;
                }
                List<int> ids = new List<int>();
                ids.Add(layer.LayerID);
                if (bus == LayerBus.OFF)
                {
                    LiveOff(MixerBus.Program, dur, ids);
                }
                else if (bus == LayerBus.PVW)
                {
                    if (layer.IsVisible && layer.PixelSpace.Scale == 1.0f)
                    {
                        LiveTrans(MixerTransType.Mix, MixerBus.Program, dur, ids, false);
                    }
                    else if (!layer.IsVisible)
                    {
                        int psID = layer.PixelSpace.ID;
                        if (layer.PixelSpace.Scale == 1.0f)
                        {
                            // A layer that is off but parked on a program pixel space is
                            // redirected to the preview pixel space linked to it.
                            psID = PreviewPixelSpaces[psID];
                        }
                        LiveShowLayer(MixerBus.Program, layer.LayerID, psID, layer.KeyFrame, false, false);
                    }
                }
                else if (bus == LayerBus.PGM)
                {
                    if (layer.IsVisible && layer.PixelSpace.Scale != 1.0f)
                    {
                        LiveTrans(MixerTransType.Mix, MixerBus.Program, dur, ids, false);
                    }
                    else if (!layer.IsVisible)
                    {
                        LiveOn(MixerBus.Program, dur, ids);
                    }
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in SetLayerBus: " + e.Message);
            }
        }
        public void SetLayerBus(List<int> layerIDs, LayerBus bus, int dur)
        {
            for (int i = 0; i < layerIDs.Count; i++)
            {
                try
                {
                    SetLayerBus(layerIDs[i], bus, dur);
                }
                catch (Exception e)
                {
                    TraceQueue.Trace("Exception in SetLayerBus: " + e.Message);
                }
            }
        }
        /// <summary>
        /// A layer that is missing, has no pixel space or is hidden reads as off. A scale of
        /// exactly 1.0 reads as program, and any other scale as preview.
        /// </summary>
        public LayerBus GetLayerBus(int layerID)
        {
            try
            {
                LayerBase layer = GetLayer(layerID);
                if (layer == null || layer.PixelSpace == null)
                {
                    return LayerBus.OFF;
                }
                if (!layer.IsVisible)
                {
                    return LayerBus.OFF;
                }
                if (layer.PixelSpace.Scale == 1.0f)
                {
                    return LayerBus.PGM;
                }
                return LayerBus.PVW;
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in GetLayerBus: " + e.Message);
            }
            return LayerBus.OFF;
        }
        public void SetDeviceBus(ControlDevice device, LayerBus bus, int dur)
        {
            if (device == null)
            {
                return;
            }
            try
            {
                if (device.Type == DeviceTypes.MIXR)
                {
                    SetMixerBus(device, bus, dur);
                }
                else if (device.Type == DeviceTypes.LYR)
                {
                    SetLayerBus(device.TopLayer, bus, dur);
                }
                else if (device.Type == DeviceTypes.DLYR)
                {
                    SetLayerBus(device.TopLayer, bus, dur);
                    SetLayerBus(device.BotLayer, bus, dur);
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in SetDeviceBus: " + e.Message);
            }
        }
        /// <summary>
        /// A mixer device treats the top layer as program and the bottom layer as preview. The
        /// requested bus is reached by moving both layers based on the top layer's current bus.
        /// </summary>
        public void SetMixerBus(ControlDevice device, LayerBus bus, int dur)
        {
            try
            {
                LayerBus topBus = GetLayerBus(device.TopLayer);
                LayerBus botBus = GetLayerBus(device.BotLayer);
                if (bus == LayerBus.OFF)
                {
                    SetLayerBus(device.TopLayer, bus, dur);
                    SetLayerBus(device.BotLayer, bus, dur);
                }
                else if (bus == LayerBus.PVW)
                {
                    if (topBus == LayerBus.PGM)
                    {
                        SetLayerBus(device.TopLayer, LayerBus.PVW, dur);
                        SetLayerBus(device.BotLayer, LayerBus.OFF, dur);
                    }
                    else if (topBus == LayerBus.PVW)
                    {
                        // When the top layer is already on preview and the bottom layer is off,
                        // nothing changes.
                        if (botBus != LayerBus.OFF)
                        {
                            SetLayerBus(device.TopLayer, LayerBus.PVW, dur);
                            SetLayerBus(device.BotLayer, LayerBus.OFF, dur);
                        }
                    }
                    else if (topBus == LayerBus.OFF)
                    {
                        SetLayerBus(device.TopLayer, LayerBus.PVW, dur);
                        SetLayerBus(device.BotLayer, LayerBus.OFF, dur);
                    }
                }
                else if (bus == LayerBus.PGM)
                {
                    if (topBus == LayerBus.OFF)
                    {
                        SetLayerBus(device.TopLayer, LayerBus.PGM, dur);
                        SetLayerBus(device.BotLayer, LayerBus.PVW, dur);
                    }
                    else if (topBus == LayerBus.PVW)
                    {
                        SetLayerBus(device.TopLayer, LayerBus.PGM, dur);
                        SetLayerBus(device.BotLayer, LayerBus.PVW, dur);
                        // After the swap, the bottom layer now on preview is moved to the top
                        // layer's position.
                        Colocate(device.BotLayer, device.TopLayer, false);
                    }
                    else if (topBus == LayerBus.PGM)
                    {
                        SetLayerBus(device.BotLayer, LayerBus.PVW, dur);
                    }
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in SetMixerBus: " + e.Message);
            }
        }
        public void SetMixerBus(SortedList devices, LayerBus bus, int dur)
        {
            foreach (ControlDevice device in devices.Values)
            {
                try
                {
                    if (device.Type == DeviceTypes.MIXR)
                    {
                        SetMixerBus(device, bus, dur);
                    }
                }
                catch (Exception e)
                {
                    TraceQueue.Trace("Exception in SetMixerBus: " + e.Message);
                }
            }
        }
        public void SetDeviceBus(SortedList devices, LayerBus bus, int dur)
        {
            foreach (ControlDevice device in devices.Values)
            {
                SetDeviceBus(device, bus, dur);
            }
        }
        public void GetMixerBus(ControlDevice device, out LayerBus pvwBus, out LayerBus pgmBus)
        {
            try
            {
                if (device != null && device.Type == DeviceTypes.MIXR)
                {
                    pvwBus = GetLayerBus(device.BotLayer);
                    pgmBus = GetLayerBus(device.TopLayer);
                    return;
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in GetMixerBus: " + e.Message);
            }
            pvwBus = LayerBus.OFF;
            pgmBus = LayerBus.OFF;
        }
        public void AutoTrans(SortedList devices, int dur)
        {
            foreach (ControlDevice device in devices.Values)
            {
                try
                {
                    AutoTrans(device, dur);
                }
                catch (Exception e)
                {
                    TraceQueue.Trace("Exception in AutoTrans: " + e.Message);
                }
            }
        }
        public void AutoTrans(ControlDevice device, int dur)
        {
            if (device == null)
            {
                return;
            }
            if (device.Type != DeviceTypes.MIXR)
            {
                return;
            }
            try
            {
                device.NormalizeDevice(this);
                LayerBase topLayer = GetLayer(device.TopLayer);
                LayerBase bottomLayer = GetLayer(device.BotLayer);
                if (topLayer == null || bottomLayer == null)
                {
                    return;
                }
                // A duration of 0 performs a cut. Any other value runs a timed transition using
                // the device's morph and thru-black settings.
                if (dur == 0)
                {
                    Mixer.Cut(this, topLayer, bottomLayer);
                }
                else
                {
                    Mixer.AutoTrans(this, topLayer, bottomLayer, dur, device.MorphEnabled, device.ThruBlack);
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in AutoTrans: " + e.Message);
            }
        }
        public void Colocate(MixerBus bus, bool updateElements, List<int> layerIDs)
        {
            if (layerIDs == null || layerIDs.Count == 0)
            {
                return;
            }
            layerIDs.ForEach(layerID => Colocate(bus, layerID, updateElements));
        }

		/// <summary>
		/// Copies the key frame of a visible layer onto its paired layer, starting from either side
		/// of the pair. If either layer is missing or hidden, nothing happens.
		/// </summary>
		public void Colocate(MixerBus bus, int layerID, bool updateElement)
		{
			try
			{
				LayerBase layer = null;
				LayerBase previewLayer = null;
				// From Program, the target is the layer's preview. From any other bus, the given
				// layer is the target and its PreviewLayer is the source.
				if (bus == MixerBus.Program)
				{
					layer = this.hal.Layers[layerID];
					if (layer != null)
					{
						previewLayer = layer.PreviewLayer;
					}
				}
				else
				{
					previewLayer = this.hal.Layers[layerID];
					if (previewLayer != null)
					{
						layer = previewLayer.PreviewLayer;
					}
				}
				if (layer != null && previewLayer != null && layer.IsVisible && previewLayer.IsVisible)
				{
					// A target that sits on Program morphs over 60 so the change is not a jump on
					// the live output. Any other target takes the frame at once.
					if (previewLayer.Bus == MixerBus.Program)
					{
						// Exceptions are traced as warnings and not rethrown, so the caller gets
						// no sign of failure.
						previewLayer.MorphToKeyFrame(layer.KeyFrame, 60, updateElement);
					}
					else
					{
						previewLayer.ApplyKeyFrame(layer.KeyFrame, updateElement);
					}
				}
			}
			catch (System.Exception e)
			{
				TraceQueue.Trace("Exception in Colocate: " + e.Message, TracingLevel.Warning, this);
			}
		}

		/// <summary>
		/// Moves Program layer layerID onto the position of toLayerID. The key frame is cloned so
		/// the two layers do not share one instance.
		/// </summary>
		public void Colocate(int layerID, int toLayerID, bool updateElements)
		{
			try
			{
				LayerBase layer = this.GetLayer(MixerBus.Program, layerID);
				LayerBase layerBase = this.GetLayer(MixerBus.Program, toLayerID);
				if (layer != null && layerBase != null)
				{
					KeyFrame keyFrame = (KeyFrame)layerBase.KeyFrame.Clone();
					// A layer only morphs when its PixelSpace scale is exactly 1. With a null
					// PixelSpace or any other scale, the frame is applied at once.
					if (layer.PixelSpace != null && layer.PixelSpace.Scale == 1f)
					{
						layer.MorphToKeyFrame(keyFrame, 60, updateElements);
					}
					else
					{
						layer.ApplyKeyFrame(keyFrame, updateElements);
					}
				}
			}
			catch (System.Exception e)
			{
				TraceQueue.Trace("Exception in Colocate: " + e.Message);
			}
		}

		/// <summary>
		/// Compares the two layers as Treatments built from their key frames. Returns false if
		/// either layer is missing or an exception occurs.
		/// </summary>
		public bool IsColocated(int layerID, int withLayerID)
		{
			try
			{
				LayerBase layer = this.GetLayer(MixerBus.Program, layerID);
				LayerBase layerBase = this.GetLayer(MixerBus.Program, withLayerID);
				if (layer != null && layerBase != null)
				{
					Treatment treatment = new Treatment(layer.KeyFrame);
					Treatment treatment2 = new Treatment(layerBase.KeyFrame);
					return treatment.Matches(treatment2);
				}
			}
			catch (System.Exception e)
			{
				TraceQueue.Trace("Exception in IsColocated: " + e.Message);
			}
			return false;
		}

		public virtual void ClearFrameConfigs()
		{
			if (this.FrameConfigs != null)
			{
				this.FrameConfigs.Clear();
				this.PerformDataObjectChanged(DataTypes.FrameConfigs);
			}
		}

		/// <summary>
		/// Replaces any config already stored under frameID. A null config just removes that entry,
		/// and listeners are still notified.
		/// </summary>
		public virtual void AddFrameConfig(int frameID, FrameConfig config)
		{
			if (this.FrameConfigs != null)
			{
				if (this.FrameConfigs.ContainsKey(frameID))
				{
					this.FrameConfigs.Remove(frameID);
				}
				if (config != null)
				{
					this.FrameConfigs.Add(frameID, config);
				}
				this.PerformDataObjectChanged(DataTypes.FrameConfigs);
			}
		}

		public virtual void RemoveFrameConfig(int frameID)
		{
			if (this.FrameConfigs != null && this.FrameConfigs.ContainsKey(frameID))
			{
				this.FrameConfigs.Remove(frameID);
				this.PerformDataObjectChanged(DataTypes.FrameConfigs);
			}
		}

		public virtual FrameConfig GetFrameConfig(int frameID)
		{
			if (this.FrameConfigs != null && this.FrameConfigs.ContainsKey(frameID))
			{
				return this.FrameConfigs[frameID];
			}
			return null;
		}

		public virtual SortedList<int, FrameConfig> GetFrameConfigs()
		{
			return this.FrameConfigs;
		}

		public LicenseHardwareInformation GenerateHardwareSignature()
		{
			return LicensedOptions.GenerateHardwareSignature();
		}

		/// <summary>
		/// Without a stereoscopic license, input stereo is forced off. A null license skips the
		/// check and leaves the config unchanged.
		/// </summary>
		protected virtual void enforceLicense(InputConfig config)
		{
			if (config == null || this.license == null)
			{
				return;
			}
			if (!this.license.StereoScopic && config.StereoMode != InputStereoMode.Off)
			{
				config.StereoMode = InputStereoMode.Off;
			}
		}

		/// <summary>
		/// Here a null license counts as unlicensed. Output stereo settings are therefore stripped
		/// when there is no license.
		/// </summary>
		protected virtual void enforceLicense(OutputConfigBase oc)
		{
			bool stereoScopic = this.license != null && this.license.StereoScopic;
			OutputConfig outputConfig = oc as OutputConfig;
			if (outputConfig != null && !stereoScopic)
			{
				if (outputConfig.Stereoscopic)
				{
					outputConfig.Mode = OutputMode.Normal;
				}
				if (outputConfig.SyncType == OutputSyncType.Stereo)
				{
					// Stereo sync falls back to negHposV when stereo is not licensed.
					outputConfig.SyncType = OutputSyncType.negHposV;
				}
			}
			OutputConfigDX4 outputConfigDX = oc as OutputConfigDX4;
			if (outputConfigDX != null && !stereoScopic)
			{
				if (outputConfigDX.PairModeAB == DX4OutputPairMode.ActiveStereo || outputConfigDX.PairModeAB == DX4OutputPairMode.PassiveStereo)
				{
					outputConfigDX.PairModeAB = DX4OutputPairMode.Separate;
				}
				if (outputConfigDX.PairModeCD == DX4OutputPairMode.ActiveStereo || outputConfigDX.PairModeCD == DX4OutputPairMode.PassiveStereo)
				{
					outputConfigDX.PairModeCD = DX4OutputPairMode.Separate;
				}
			}
		}

		/// <summary>
		/// If the slot is taken, Insert shifts the existing registers to make room. Any other
		/// option drops the existing register. Either way the new register then goes into
		/// registerID.
		/// </summary>
		public void SetRegister(RegTypes type, int registerID, Register register, RegisterSetOptions option)
		{
			Register register2;
			lock (this.regDataMap.SyncRoot)
			{
				register2 = this.regDataMap.GetRegister(type, registerID);
				if (register2 != null)
				{
					if (option == RegisterSetOptions.Insert)
					{
						this.regDataMap.InsertRegister(type, registerID);
					}
					else
					{
						this.regDataMap.RemoveRegister(type, registerID);
					}
				}
				this.regDataMap.AddRegister(type, registerID, register);
			}
			// Listeners are notified outside the lock, so handlers never run while regDataMap is
			// locked.
			this.PerformDataObjectChanged(new DataObjectChangedEventArgs(type.GetDataType()));
		}

		public void RemoveRegister(RegTypes type, int registerID)
		{
			lock (this.regDataMap.SyncRoot)
			{
				this.regDataMap.RemoveRegister(type, registerID);
			}
			this.PerformDataObjectChanged(new DataObjectChangedEventArgs(type.GetDataType()));
		}

		public SortedList GetRegisterList(RegTypes type)
		{
			return this.regDataMap.GetRegisterList(type);
		}

		public SortedList GetRegisterList(RegTypes type, int page)
		{
			return this.regDataMap.GetRegisterList(type, page);
		}

		/// <summary>
		/// The register ID encodes page*1000+key, so 2015 means page 2, key 15. Command and
		/// function keys are updated to match the new ID before the register is moved.
		/// </summary>
		public void RelocateRegister(RegTypes type, int registerID, int newRegisterID, RegisterSetOptions option)
		{
			Register register = this.regDataMap.GetRegister(type, registerID);
			if (register == null)
			{
				return;
			}
			if (type == RegTypes.CmdKey)
			{
				CommandKey commandKey = this.GetCommandKey(register.LookupID);
				if (commandKey != null)
				{
					commandKey.Page = newRegisterID / 1000;
					commandKey.KeyID = newRegisterID % 1000;
				}
			}
			else if (type == RegTypes.FuncKey)
			{
				FunctionKey functionKey = this.GetFunctionKey(register.LookupID);
				if (functionKey != null)
				{
					functionKey.Page = newRegisterID / 1000;
					functionKey.KeyID = newRegisterID % 1000;
				}
			}
			lock (this.regDataMap.SyncRoot)
			{
				Register register2 = this.regDataMap.GetRegister(type, newRegisterID);
				if (register2 != null && option == RegisterSetOptions.Insert)
				{
					this.regDataMap.InsertRegister(type, newRegisterID);
					// Inserting at or before the source slot shifts the source up by one. For
					// example, moving 5 to 3 with Insert means the source is now found at 6.
					if (registerID >= newRegisterID)
					{
						registerID++;
					}
				}
				this.regDataMap.ReLocateRegister(type, registerID, newRegisterID);
				// SwapDataBlocks puts the register that stood at the destination into the vacated slot
				// (a command or function key behind it moves to that slot's page and key).
				if (register2 != null && option == RegisterSetOptions.SwapDataBlocks)
				{
					this.regDataMap.AddRegister(type, registerID, register2);
					CommandKey swappedCommandKey = type == RegTypes.CmdKey ? this.GetCommandKey(register2.LookupID) : null;
					if (swappedCommandKey != null)
					{
						swappedCommandKey.Page = registerID / 1000;
						swappedCommandKey.KeyID = registerID % 1000;
					}
					FunctionKey swappedFunctionKey = type == RegTypes.FuncKey ? this.GetFunctionKey(register2.LookupID) : null;
					if (swappedFunctionKey != null)
					{
						swappedFunctionKey.Page = registerID / 1000;
						swappedFunctionKey.KeyID = registerID % 1000;
					}
				}
			}
			this.PerformDataObjectChanged(new DataObjectChangedEventArgs(type.GetDataType()));
		}

		private void qftServer_FileChanged(object sender, FileChangedArgs e)
		{
			if (this.FileChanged != null)
			{
				this.FileChanged(this, e);
			}
		}

		/// <summary>
		/// Only the file-name part of name is used, so any directory in it is ignored. Registers
		/// are removed even when the file delete fails.
		/// </summary>
		private void RemoveStill(string name)
		{
			string fileName = Path.GetFileName(name);
			string path = Path.Combine(this.ImageFolder, fileName);
			if (File.Exists(path))
			{
				try
				{
					File.Delete(path);
				}
				catch (System.Exception e)
				{
					TraceQueue.Trace("Failed to delete still: " + e.Message, TracingLevel.Error, this);
				}
			}
			lock (this.regDataMap.SyncRoot)
			{
				this.regDataMap.RemoveRegistersByLookupName(RegTypes.Still, fileName);
			}
		}

		/// <summary>
		/// Removes each register together with its backing data, sending a single change
		/// notification at the end. An ID with no register just has its empty slot removed.
		/// </summary>
		public bool RemoveRegisterIDAndData(RegTypes regType, params int[] registerIDs)
		{
			bool result;
			try
			{
				this.suppressDataObjectChanged = true;
				lock (this.regDataMap.SyncRoot)
				{
					int[] array = registerIDs;
					for (int i = 0; i < array.Length; i++)
					{
						int num = array[i];
						Register register = this.regDataMap.GetRegister(regType, num);
						if (register == null)
						{
							this.regDataMap.RemoveRegisterSlot(regType, num);
						}
						else
						{
							int lookupID = register.LookupID;
							if (regType == RegTypes.Source)
							{
								this.RemoveSource(register.Name);
							}
							else
							{
								if (regType == RegTypes.Still)
								{
									this.RemoveStill(register.Name);
								}
								else
								{
									if (regType == RegTypes.CmdKey)
									{
										this.RemoveCommandKey(lookupID);
									}
									else
									{
										if (regType == RegTypes.DDR)
										{
											this.RemovePlayItem(lookupID);
										}
										else
										{
											if (regType == RegTypes.Effect)
											{
												this.RemoveEffect(lookupID);
											}
											else
											{
												if (regType == RegTypes.FuncKey)
												{
													this.RemoveFunctionKey(lookupID);
												}
												else if (regType == RegTypes.BackgroundContent)
												{
													this.RemoveBackgroundContent(lookupID);
												}
												else
												{
													// An unsupported type aborts with false partway
													// through the list, and no notification is sent. IDs
													// already handled stay removed.
													if (regType != RegTypes.Treat)
													{
														TraceQueue.Trace("No data type was found for " + regType + ".  Unable to delete.", TracingLevel.Warning, this);
														result = false;
														return result;
													}
													this.RemoveTreatment(lookupID);
												}
											}
										}
									}
									// Drops every register that points at the same data, not only
									// this ID.
									this.regDataMap.RemoveRegistersByLookupID(regType, lookupID);
								}
							}
						}
					}
				}
				// Cleared before notifying, because PerformDataObjectChanged is suppressed while
				// the flag is set. The finally block resets it on an early return or an exception.
				this.suppressDataObjectChanged = false;
				this.PerformDataObjectChanged(regType.GetDataType());
				result = true;
			}
			finally
			{
				this.suppressDataObjectChanged = false;
			}
			return result;
		}

		/// <summary>
		/// Removes duplicates and keeps the first-seen order. The list is replaced only when a
		/// duplicate was found.
		/// </summary>
		public void EnsureAlwaysRelativeLayersOnlyDefinedOnce()
		{
			List<int> list = new List<int>();
			foreach (int current in this.alwaysRelativeLayers)
			{
				if (!list.Contains(current))
				{
					list.Add(current);
				}
			}
			if (list.Count != this.alwaysRelativeLayers.Count)
			{
				this.alwaysRelativeLayers = list;
			}
		}

		/// <summary>
		/// Spider0806 returns one entry per LCD row, using empty for rows with no text. Cricket
		/// returns four lines from frame 0. Any other hardware, or a Cricket with no frame, gives
		/// an empty list.
		/// </summary>
		public List<string> GetLCDDisplayText()
		{
			List<string> list = new List<string>();
			if (this.HardwareType == HardwareType.Spider0806)
			{
				int num = LCDController.Rows;
				SortedList<int, string> currentText = LCDController.CurrentText;
				for (int i = 0; i < num; i++)
				{
					list.Add(currentText.ContainsKey(i) ? currentText[i] : string.Empty);
				}
			}
			else
			{
				if (this.HardwareType == HardwareType.Cricket)
				{
					HALCricket hALCricket = this.hal as HALCricket;
					if (hALCricket != null)
					{
						CricketFrame frame = hALCricket.GetFrame(0);
						if (frame != null && frame.FrontPanel != null)
						{
							list.Add(frame.FrontPanel.Current4x4TextLine1);
							list.Add(frame.FrontPanel.Current4x4TextLine2);
							list.Add(frame.FrontPanel.Current4x4TextLine3);
							list.Add(frame.FrontPanel.Current4x4TextLine4);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the backup path on success. On failure or an exception, any partial file is
		/// deleted and an empty string is returned.
		/// </summary>
		public string Backup(bool saveStills)
		{
			string result = string.Empty;
			try
			{
				if (BackupRestore.Backup(this, saveStills, out result))
				{
					return result;
				}
			}
			catch (System.Exception e)
			{
				TraceQueue.Trace("Exception backing up system: " + e.Message, TracingLevel.Error, this);
			}
			if (File.Exists(result))
			{
				File.Delete(result);
			}
			return string.Empty;
		}

		public void FrontPanelButtonAction(int portID, int buttonIndex, bool pressed)
		{
			if (this.frontPanelInterface != null)
			{
				this.frontPanelInterface.ButtonAction(portID, buttonIndex, pressed);
			}
		}

		public void SetLiveUpdateMode(bool enableLiveUpdates)
		{
			this.liveUpdatesEnabled = enableLiveUpdates;
			// Redraws at once so the new mode takes effect without waiting for a change.
			this.PerformDrawingDataChanged();
		}
    }
}
