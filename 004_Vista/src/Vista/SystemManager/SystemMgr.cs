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
        /// Gets the local drive folder that backs up all system contents.
        /// </summary>
        public virtual String DataRoot { get { return @"C:\Spyder\"; } }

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
            if (!scriptMgr.Save()) {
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
                foreach (InputConfig cfg in InputConfigs) {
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
        #endregion
    }
}
