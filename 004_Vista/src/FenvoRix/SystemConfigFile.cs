/*
 * Holds system settings as fields and auto-properties with defaults, on top of the inherited Load
 * and Save. Construction first points BinPath at the Binaries\fpga folder beside the running
 * executable, then loads the given file. When the file is missing or fails to load, it instead
 * picks a hardware type from that folder path and saves the defaults back. Most other members are
 * plain get/set wrappers with no range or format check, so a value set or loaded is kept exactly
 * as given.
 */
namespace FenvoRix
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.IO.Ports;
    using Vista.Diagnostics;
    using Vista.Runtime.Serialization;
    using Vista.SystemManager;

    /// <summary>
    /// Inherits Load, Save and the DefaultFileName contract from SettingsFile; every settings value
    /// here is an instance member, so each SystemConfigFile carries its own copy.
    /// </summary>
    public class SystemConfigFile : SettingsFile
    {
        /// <summary>
        /// Default port numbers and the event multicast switch; each is overridden by a loaded file
        /// or through its property, whose setter stores any integer as given.
        /// </summary>
        protected int marshallingPort = 11112;
        protected int udpEventPort = 11118;
        protected int udpControlPort = 11116;
        protected int tcpControlPort = 11119;
        protected bool allowEventMulticast = true;
        protected FieldRate fieldRate = FieldRate.NTSC;
        /// <summary>
        /// Startup switches, each true until a loaded file or a setter clears it.
        /// </summary>
        protected bool program = true;
        protected bool configFPGA = true;
        protected bool appInit = true;
        protected bool monitor = true;
        protected bool consoleEnabled = true;
        protected int height = 1024;
        protected bool autoSelectHeight = true;
        protected bool loadBackgroundsOnStartup = true;
        protected bool updateBinariesIfPresent = true;
        protected bool verifyPromsAfterProgram = true;
        /// <summary>
        /// Both start at -1, as does serialOdeticsCommandKeyPage below, whereas the
        /// CommandKeyCueIDOnStartup auto-property starts at 0, so the startup IDs do not share one
        /// default.
        /// </summary>
        protected int basicPresetOnStartup = -1;
        protected int commandKeyScriptIDOnStartup = -1;
        protected bool useRouterHAL = true;
        protected bool useMachineHAL = true;
        protected string ipAddress = string.Empty;
        protected bool useFrontPanel = true;
        protected bool stringCommandAlerts = true;
        protected bool shutdownAlertsAfterStartup = true;
        protected Color backColor = Color.Blue;

        /// <summary>
        /// Serial control starts as string commands at 9600 baud with one stop bit;
        /// serialControlPort and serialControlParity further down have no initializer and start at
        /// their enums' zero values, Parity.None for the parity.
        /// </summary>
        protected ExternalControlProtocol serialControlProtocol = ExternalControlProtocol.StringCommands;
        protected StopBits serialControlStopBits = StopBits.One;
        protected int serialControlBaudRate = 9600;
        protected int serialOdeticsCommandKeyPage = -1;
        protected bool compressNetworkData = true;

        /// <summary>
        /// Default 3000, a plain int the setter stores without a check; its unit is set by whatever
        /// code reads it.
        /// </summary>
        protected int inputTimingChangePollInterval = 3000;

        // Automatic source configuration data
        protected int rasterMeasureMaxVActive = 1560;
        /// <summary>
        /// Maximum active and holdoff values for the raster measure, stored by their setters
        /// without a check.
        /// </summary>
        protected int rasterMeasureMaxVHoldoff = 200;
        protected int rasterMeasureMaxHActive = 2100;
        protected int rasterMeasureMaxHHoldoff = 500;
        protected Color configModeRasterColor = Color.White;
        /// <summary>
        /// Default addresses for the master and slave units, replaced by any loaded value; the
        /// setters take any string without parsing it.
        /// </summary>
        protected string masterSourceMasterIP = "172.16.3.1";
        protected string slaveSourceMasterIP = "172.16.3.2";
        protected string masterSR208IP = "172.16.1.253";
        protected string slaveSR208IP = "172.16.1.254";

        // script settings
        protected CalcType scriptDefaultSpeedType = CalcType.Bezier;
        protected CalcType scriptDefaultMotionType = CalcType.Hermite;
        protected ExternalControlPort serialControlPort;
        protected bool generateSourceMonOverlays = true;
        protected bool switchRouterWhenCrosspointAlreadySet = true;
        protected HDCPMode hdcpMode = HDCPMode.Disabled;
        /// <summary>
        /// No initializer, so this is the enum's zero value unless a load succeeds or the
        /// missing-file or failed-load path below sets it.
        /// </summary>
        protected HardwareType hardwareType;
        protected Parity serialControlParity;

        /// <summary>
        /// DefaultFileName is virtual and read during construction, so a subclass override decides
        /// which file the parameterless constructor loads.
        /// </summary>
        public SystemConfigFile()
        {
            this.processConstructorLoad(DefaultFileName);
        }

        /// <param name="loadFrom">The file to attempt to load.</param>
        public SystemConfigFile(string loadFrom)
        {
            // A null or empty path counts as a missing file, so it leads to saved defaults rather
            // than an exception.
            this.processConstructorLoad(loadFrom);
        }

        private void processConstructorLoad(string loadFrom)
        {
            // MainModule.FileName is the running executable, so BinPath follows the program's own
            // folder, while DefaultFileName comes from VersionPathUtility instead.
            string exePath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            string fpgaSearchDir = Path.Combine(exePath, @"Binaries\fpga");

            // Set before loading and saving so both branches below can read the folder path when
            // choosing a hardware type.
            this.BinPath = fpgaSearchDir;

            // Determine whether the file exists.
            if (string.IsNullOrEmpty(loadFrom) || !File.Exists(loadFrom))
            {
                // There is no file present... write default with the hardware type for this build.
                string lowercase = this.BinPath.ToLower();
                // The first match wins: a path containing spyderserver in any case gives
                // Spider0806, else one containing cricketserver gives Cricket, else Virtual. For
                // example, a path ending CricketServer\Binaries\fpga lowercases to contain
                // cricketserver and gives Cricket; a path holding both names gives Spider0806.
                this.hardwareType = lowercase.Contains("spyderserver") ? HardwareType.Spider0806 : lowercase.Contains("cricketserver") ? HardwareType.Cricket : HardwareType.Virtual;
                // Writes the defaults, now carrying that hardware type, through the inherited
                // Save.
                this.Save();
            }
            else
            {
                // try to load the previous configuration.
                bool loaded = this.Load(loadFrom);
                // On success the path check is skipped, so the hardware type is not re-derived
                // from the folder and keeps whatever the load left; this failure branch repeats
                // the missing-file choice as an if-chain, and a new platform must be added to both
                // or they will disagree.
                if (!loaded)
                {
                    // Something failed, rewrite our settings file.
                    TraceQueue.Trace("Exception loading system settings file", TracingLevel.Warning, this);

                    // before saving it, determine what hardware type is supported by this build.
                    string lowercase = this.BinPath.ToLower();
                    if (lowercase.Contains("spyderserver"))
                    {
                        this.hardwareType = HardwareType.Spider0806;
                    }
                    else if (lowercase.Contains("cricketserver"))
                    {
                        this.hardwareType = HardwareType.Cricket;
                    }
                    else
                    {
                        this.hardwareType = HardwareType.Virtual;
                    }

                    // save the settings file with the default hardware type for this build.
                    this.Save();
                }
            }
        }

        /// <summary>
        /// Fixed file name in the application path from VersionPathUtility, independent of BinPath.
        /// </summary>
        public override string DefaultFileName
        {
            get
            {
                return Path.Combine(VersionPathUtility.GetApplicationPath(), "SystemSettings.xml");
            }
        }

        #region Custom Xml serializable properties

        /// <summary>
        /// Only this class sets BinPath, once per construction; it, Address and SyncSource are the
        /// three members marked RegularXmlSerializable(false).
        /// </summary>
        [RegularXmlSerializable(false)]
        public string BinPath { get; private set; }

        public HDCPMode HDCPMode { get { return this.hdcpMode; } set { this.hdcpMode = value; } }

        public bool SwitchRouterWhenCrosspointAlreadySet
        {
            get { return this.switchRouterWhenCrosspointAlreadySet; }
            set { this.switchRouterWhenCrosspointAlreadySet = value; }
        }

        public bool GenerateSourceMonOverlays
        {
            get { return this.generateSourceMonOverlays; }
            set { this.generateSourceMonOverlays = value; }
        }

        public string MasterSourceMasterIP { get { return this.masterSourceMasterIP; } set { this.masterSourceMasterIP = value; } }

        public string SlaveSourceMasterIP { get { return this.slaveSourceMasterIP; } set { this.slaveSourceMasterIP = value; } }

        public string MasterSR208IP { get { return this.masterSR208IP; } set { this.masterSR208IP = value; } }

        public string SlaveSR208IP { get { return this.slaveSR208IP; } set { this.slaveSR208IP = value; } }

        public Color ConfigModeRasterColor { get { return this.configModeRasterColor; } set { this.configModeRasterColor = value; } }

        public int RasterMeasureMaxVActive { get { return this.rasterMeasureMaxVActive; } set { this.rasterMeasureMaxVActive = value; } }

        public int RasterMeasureMaxVHoldoff { get { return this.rasterMeasureMaxVHoldoff; } set { this.rasterMeasureMaxVHoldoff = value; } }

        public int RasterMeasureMaxHActive { get { return this.rasterMeasureMaxHActive; } set { this.rasterMeasureMaxHActive = value; } }

        public int RasterMeasureMaxHHoldoff { get { return this.rasterMeasureMaxHHoldoff; } set { this.rasterMeasureMaxHHoldoff = value; } }

        public int InputTimingChangePollInterval
        {
            get { return this.inputTimingChangePollInterval; }
            set { this.inputTimingChangePollInterval = value; }
        }

        public bool CompressNetworkData { get { return this.compressNetworkData; } set { this.compressNetworkData = value; } }

        /// <summary>
        /// When set, script elements mix on and off at the global rates below unless an element
        /// overrides them (ElementBase.OverrideGlobalSettings).
        /// </summary>
        public bool EnableElementsGlobalSettings { get; set; }

        /// <summary>Fields a script element takes to mix on while the global settings apply.</summary>
        public int ElementsGlobalMixOnRate { get; set; } = 60;

        /// <summary>Fields a script element takes to mix off while the global settings apply.</summary>
        public int ElementsGlobalMixOffRate { get; set; } = 60;

        /// <summary>
        /// Serial settings: each wrapper hands the stored enum or integer back as set, with no
        /// cross-check between port, protocol, stop bits, parity and baud rate.
        /// </summary>
        public ExternalControlPort SerialControlPort { get { return this.serialControlPort; } set { this.serialControlPort = value; } }

        public ExternalControlProtocol SerialControlProtocol
        {
            get { return this.serialControlProtocol; }
            set { this.serialControlProtocol = value; }
        }

        public StopBits SerialControlStopBits
        {
            get { return this.serialControlStopBits; }
            set { this.serialControlStopBits = value; }
        }

        public Parity SerialControlParity { get { return this.serialControlParity; } set { this.serialControlParity = value; } }

        public int SerialControlBaudRate { get { return this.serialControlBaudRate; } set { this.serialControlBaudRate = value; } }

        public int SerialOdeticsCommandKeyPage
        {
            get { return this.serialOdeticsCommandKeyPage; }
            set { this.serialOdeticsCommandKeyPage = value; }
        }

        public int MarshallingPort { get { return this.marshallingPort; } set { this.marshallingPort = value; } }

        public int UdpEventPort { get { return this.udpEventPort; } set { this.udpEventPort = value; } }

        public bool AllowEventMulticast
        {
            get { return this.allowEventMulticast; }
            set { this.allowEventMulticast = value; }
        }

        public int UdpControlPort { get { return this.udpControlPort; } set { this.udpControlPort = value; } }

        public int TcpControlPort { get { return this.tcpControlPort; } set { this.tcpControlPort = value; } }

        #endregion Custom Xml serializable properties

        #region Regular Xml serializable properties

        public FieldRate FieldRate { get { return this.fieldRate; } set { this.fieldRate = value; } }

        public int Height { get { return this.height; } set { this.height = value; } }

        /// <summary>
        /// HalType is the public face of hardwareType, the only field the constructor's path check
        /// writes; a value set here replaces the path-based choice for this instance.
        /// </summary>
        public HardwareType HalType { get { return this.hardwareType; } set { this.hardwareType = value; } }

        public bool Program { get { return this.program; } set { this.program = value; } }

        public bool ConfigFPGA { get { return this.configFPGA; } set { this.configFPGA = value; } }

        public bool AppInit { get { return this.appInit; } set { this.appInit = value; } }

        public bool Monitor { get { return this.monitor; } set { this.monitor = value; } }

        public bool ConsoleInterfaceEnabled
        {
            get { return this.consoleEnabled; }
            set { this.consoleEnabled = value; }
        }

        public bool LoadBackgroundsOnStartup
        {
            get { return this.loadBackgroundsOnStartup; }
            set { this.loadBackgroundsOnStartup = value; }
        }

        public bool UpdateBinariesIfPresent
        {
            get { return this.updateBinariesIfPresent; }
            set { this.updateBinariesIfPresent = value; }
        }

        public bool VerifyPromsAfterProgram
        {
            get { return this.verifyPromsAfterProgram; }
            set { this.verifyPromsAfterProgram = value; }
        }

        public CalcType ScriptDefaultSpeedType
        {
            get { return this.scriptDefaultSpeedType; }
            set { this.scriptDefaultSpeedType = value; }
        }

        public CalcType ScriptDefaultMotionType
        {
            get { return this.scriptDefaultMotionType; }
            set { this.scriptDefaultMotionType = value; }
        }

        public int BasicPresetOnStartup
        {
            get { return this.basicPresetOnStartup; }
            set { this.basicPresetOnStartup = value; }
        }

        public int CommandKeyScriptIDOnStartup
        {
            get { return this.commandKeyScriptIDOnStartup; }
            set { this.commandKeyScriptIDOnStartup = value; }
        }

        public bool UseRouterHAL { get { return this.useRouterHAL; } set { this.useRouterHAL = value; } }

        public bool UseMachineHAL { get { return this.useMachineHAL; } set { this.useMachineHAL = value; } }

        public bool UseFrontPanel { get { return this.useFrontPanel; } set { this.useFrontPanel = value; } }

        public bool AutoSelectHeight { get { return this.autoSelectHeight; } set { this.autoSelectHeight = value; } }

        public bool StringCommandAlerts
        {
            get { return this.stringCommandAlerts; }
            set { this.stringCommandAlerts = value; }
        }

        public bool ShutdownAlertsAfterStartup
        {
            get { return this.shutdownAlertsAfterStartup; }
            set { this.shutdownAlertsAfterStartup = value; }
        }

        public Color BackColor { get { return this.backColor; } set { this.backColor = value; } }

        /// <summary>
        /// Reads and writes ipAddress, so it starts as an empty string rather than null.
        /// </summary>
        [RegularXmlSerializable(false)]
        public string Address { get { return this.ipAddress; } set { this.ipAddress = value; } }

        /// <summary>
        /// Apart from the computed SyncSource, the auto-properties from here on have no
        /// initializers, so they start false, zero, or null for PasswordHash until a load or a
        /// caller sets them.
        /// </summary>
        public bool CreateVirtualPreviewLayers { get; set; }

        public bool LockFrontPanelOnStartup { get; set; }

        /// <summary>True once a frame password has been chosen (or left off) by an operator.</summary>
        public bool IsSecurityConfigured { get; set; }

        /// <summary>When set, clients must give the frame password before connecting.</summary>
        public bool IsAuthenticationEnabled { get; set; }

        /// <summary>Base64 salt and salted SHA-256 hash of the frame password, "salt:hash"; empty when none.</summary>
        public string PasswordHash { get; set; }

        public bool UseUserConfigsForAutoSyncLookups { get; set; }

        public bool UserDiagnosticMonitoringEnabled { get; set; }

        public bool PerformRasterAdjustOnAutoSync { get; set; }

        public bool EnableAutoSyncHardwareAssist { get; set; }

        /// <summary>
        /// Starts false, so SyncSource reads Internal until genlock is turned on.
        /// </summary>
        public bool IsGenlockEnabled { get; set; }

        /// <summary>IsGenlockEnabled as a choice of sync source; saved through IsGenlockEnabled.</summary>
        [RegularXmlSerializable(false)]
        public SyncSource SyncSource
        {
            // Any value other than Genlock clears the flag, so SyncSource reads back only Genlock
            // or Internal whatever was set.
            get { return IsGenlockEnabled ? SyncSource.Genlock : SyncSource.Internal; }
            set { IsGenlockEnabled = value == SyncSource.Genlock; }
        }

        /// <summary>Whether status data read back from the hardware is applied to the system's data.</summary>
        public bool ApplyStatusDataFromHardware { get; set; }

        /// <summary>The scale module temperatures are shown in.</summary>
        public TemperatureFormat TemperatureDisplay { get; set; }

        public bool UpdateBinariesIfSame { get; set; }

        public bool LayersVisibleOnStartup { get; set; }

        public int CommandKeyCueIDOnStartup { get; set; }

        public int PixelSpaceHorizontalOffset { get; set; }

        public int PixelSpaceVerticalOffset { get; set; }

        public bool WriteAlertsToEventLog { get; set; }

        public bool UseLegacyApi { get; set; }

        public bool CheckMultipleConnections { get; set; }

        /// <summary>
        /// FrameID and DownStreamFrameCount start at 0 and are plain ints with no range check; a
        /// negative count is stored as given.
        /// </summary>
        public int FrameID { get; set; }

        public int DownStreamFrameCount { get; set; }

        public bool PatchSources1To1OnStartup { get; set; }

        #endregion Regular Xml serializable properties
    }
}
