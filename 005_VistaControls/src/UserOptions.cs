/*
 * Holds per-user preferences for the application and keeps them persisted in an XML file in the
 * user data folder. Most properties follow one pattern: the setter compares the new value with the
 * backing field and acts only when they differ. It then stores the value and calls
 * OnPropertyChanged, which starts a background Save unless IsLoading is set and raises
 * PropertyChanged. The constructor calls Load after the field initializers have run, so the
 * initializers are the values in place when Load starts. ApplyDefaults sets groups of options
 * through these same setters. GetRealTimeProtectionStatus combines the diagnostics mode with a
 * client's access type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Vista.Diagnostics;
using FenvoRix;
using Vista.SystemManager.Diagnostics;
using FenvoRix;
using Vista.Net;
using Vista.Controls.ValueConverters;
using Vista.SystemManager;
using Vista.SystemManager.Net;

namespace Vista.Controls
{
    /// <summary>
    /// The Browsable, Description and Category attributes on the properties control whether a
    /// PropertyGrid lists each one and under which heading. Browsable(false) members stay out of
    /// the grid but are still ordinary public properties.
    /// </summary>
    public class UserOptions : SettingsFile, INotifyPropertyChanged
    {
        /// <summary>
        /// Category headings shared by the property attributes below. Changing one of these strings
        /// regroups every property that uses it.
        /// </summary>
        private const string ApplicationSettings = "Application Settings";
        private const string UserDiagnostics = "User Diagnostics";
        private const string DisplaySimulator = "Display Simulator";
        private const string ConnectionSettings = "Connection Settings";
        private const string ConfigurationManager = "Configuration Manager";
        private const string Script = "Script";
        private const string CommandKeys = "Command Keys";
        private const string FunctionKeys = "Function Keys";

        /// <summary>
        /// Raised from OnPropertyChanged with the name of the property whose setter made the call,
        /// supplied by CallerMemberName.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        // This method is called by the Set accessor of each property
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // A Save is skipped while IsLoading is set, so values assigned during Load do not
            // write the file back as it is read. Outside loading, each accepted change starts its
            // own Save task. Three properties changed in a row start three saves, and they may
            // finish in any order relative to each other and to the event handlers.
            if (!IsLoading)
                System.Threading.Tasks.Task.Run(() => Save()); // Async should delay the writes enough to not matter.
            // The event is raised on the caller's thread right after the save task is queued,
            // whether or not a save was started.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string DefaultFileName
        {
            get
            {
                // The file name is fixed and only the folder comes from
                // GlobalSettings.UserDataFolder, so changing that folder moves where options are
                // read and written.
                return System.IO.Path.Combine(GlobalSettings.UserDataFolder, "UserOptions.xml");
            }
        }

        public UserOptions()
        {
            // Runs after all field initializers, so any property Load does not touch keeps the
            // default given at its declaration.
            Load();
        }

        /// <summary>
        /// Applies the routing and slave-layer defaults selected in the flags. Without enforce, a
        /// flag that is off leaves its current options unchanged. With enforce, both groups are
        /// written regardless, so an off flag resets its options to false, and pixel-space
        /// repositioning is forced back to FrameGroupsOnly. Routing defaults go with WithPreview and
        /// hidden slave layers with ParallelDiscreet. Example: WithPreview alone with enforce false sets
        /// DefaultMixers and DefaultRelative to true and leaves HideSlaveLayers as it was. The same
        /// call with enforce true also sets HideSlaveLayers to false.
        /// </summary>
        public void ApplyDefaults(UserOptionDefault defaults, bool enforce)
        {
            // Each group is tested separately, so a combined value such as WithPreview | ParallelDiscreet
            // turns on both groups in one call.
            bool slaveHide = (defaults & UserOptionDefault.ParallelDiscreet) > 0;
            // Because every assignment below goes through a property setter, only values that
            // actually change start a save and raise PropertyChanged. Example: enforce true with
            // no flags on a fresh instance finds RepositionPixelSpaces already FrameGroupsOnly and
            // DefaultMixers, DefaultRelative and HideSlaveLayers already false, so nothing is
            // saved or notified.
            bool routeDefaults = (defaults & UserOptionDefault.WithPreview) > 0;

            // The reposition mode is touched only when enforcing. No flag value selects any other
            // mode here.
            if (enforce)
                RepositionPixelSpaces = RepositionMode.FrameGroupsOnly;

            // Both routing options always receive the same value, so after this block
            // DefaultMixers and DefaultRelative are equal.
            if (routeDefaults || enforce)
            {
                DefaultMixers = routeDefaults;
                DefaultRelative = routeDefaults;
            }

            // HideSlaveLayers is the only option tied to the ParallelDiscreet flag.
            // HideLockedLayers and the other simulator options are left alone.
            if (slaveHide || enforce)
            {
                HideSlaveLayers = slaveHide;
            }
        }

        /// <summary>
        /// Kept out of the property grid. For a reference type like this, the setter's != test is a
        /// reference comparison unless the type defines its own operator. Changing members of the
        /// existing instance therefore goes through no setter here and starts no save.
        /// </summary>
        private RemoteSyncOptions hotSyncOptions = new RemoteSyncOptions();
        [Browsable(false)]
        [Description("Last used options for server Hotsync.")]
        [Category(ApplicationSettings)]
        public RemoteSyncOptions HotSyncOptions
        {
            get { return hotSyncOptions; }
            set
            {
                if (hotSyncOptions != value)
                {
                    hotSyncOptions = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to false, so the debug menu item stays hidden until it is turned on.
        /// </summary>
        private bool _showDebugMenuItem;
        [Browsable(true)]
        [Description("Opens a world of happiness")]
        [Category(UserDiagnostics)]
        public bool ShowDebugMenuItem
        {
            get { return _showDebugMenuItem; }

            set
            {
                // Uses an early return instead of wrapping the assignment, with the same effect as
                // the other setters: equal values do nothing.
                if (_showDebugMenuItem == value) return;
                _showDebugMenuItem = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as Enabled. Only the Disabled value changes the result of
        /// GetRealTimeProtectionStatus; every other mode falls through to the client check.
        /// </summary>
        private Vista.Controls.Diagnostics.UserDiagnostics.RealtimeProtectionMode userDiagnosticsMode = Vista.Controls.Diagnostics.UserDiagnostics.RealtimeProtectionMode.Enabled;
        [Browsable(true)]
        [Description("Determines the run-time mode for realtime protection.")]
        [Category(UserDiagnostics)]
        public Vista.Controls.Diagnostics.UserDiagnostics.RealtimeProtectionMode UserDiagnosticsMode
        {
            get { return userDiagnosticsMode; }
            set
            {
                if (userDiagnosticsMode != value)
                {
                    userDiagnosticsMode = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Adding to or removing from this collection changes no field of this class and calls no
        /// setter here. Only replacing the whole collection with a different instance starts a save
        /// and raises PropertyChanged.
        /// </summary>
        private ObservableCollection<DiagnosticType> userDiagnosticsExceptions = new ObservableCollection<Vista.SystemManager.Diagnostics.DiagnosticType>();
        [Browsable(false)]
        [Description("Stores a list of diagnostic test types which are exlcuded from realtime protection.")]
        [Category(UserDiagnostics)]
        public ObservableCollection<Vista.SystemManager.Diagnostics.DiagnosticType> UserDiagnosticsExceptions
        {
            get { return userDiagnosticsExceptions; }
            set
            {
                if (userDiagnosticsExceptions != value)
                {
                    userDiagnosticsExceptions = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Which systems realtime protection watches for this client: none while the mode is
        /// Disabled; otherwise the systems the client works with, by its access type (Local:
        /// LocalOnly, Remote or Still: RemoteOnly, Both: Enabled). Unknown without a client or
        /// before it works with any system.
        /// </summary>
        public RealTimeProtectionStatus GetRealTimeProtectionStatus(Vista.SystemManager.Net.SystemMgrClient smc)
        {
            // Checked before the client, so Disabled is returned even when smc is null.
            if (UserDiagnosticsMode == Vista.Controls.Diagnostics.UserDiagnostics.RealtimeProtectionMode.Disabled)
                return RealTimeProtectionStatus.Disabled;
            // A null client gives Unknown rather than an exception, as long as the mode is not
            // Disabled.
            if (smc == null)
                return RealTimeProtectionStatus.Unknown;
            switch (smc.CurrentAccessType)
            {
                case Vista.SystemManager.Net.AccessType.Local:
                    return RealTimeProtectionStatus.LocalOnly;
                case Vista.SystemManager.Net.AccessType.Remote:
                // Still is grouped with Remote, so both report RemoteOnly.
                case Vista.SystemManager.Net.AccessType.Still:
                    return RealTimeProtectionStatus.RemoteOnly;
                case Vista.SystemManager.Net.AccessType.Both:
                    return RealTimeProtectionStatus.Enabled;
                // Any access type not listed above, including values added to AccessType later,
                // maps to Unknown.
                default:
                    return RealTimeProtectionStatus.Unknown;
            }
        }

        /// <summary>
        /// Auto-property with no call to OnPropertyChanged. Setting it neither starts a save nor
        /// raises PropertyChanged, so a new value reaches the file only when some other change or
        /// caller saves.
        /// </summary>
        [Browsable(false)]
        public int CustomFlags
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to true. Users set it to false when they see rendering problems, per its
        /// description.
        /// </summary>
        private bool allowHardwareRendering = true;
        [Browsable(true)]
        [Description("If video graphics acceleration is available in hardware, this option will allow certain controls to take advantage of it.  Set to false when experiencing UI rendering issues.")]
        [Category(ApplicationSettings)]
        public bool AllowHardwareRendering
        {
            get { return allowHardwareRendering; }
            set
            {
                if (allowHardwareRendering != value)
                {
                    allowHardwareRendering = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool _alwaysSaveTestPatternToStillList;
        [Browsable(true)]
        [Description("Always saves generated TestPattern to Stills list")]
        [Category(ApplicationSettings)]
        public bool AlwaysSaveTestPatternToStillList
        {
            get { return _alwaysSaveTestPatternToStillList; }

            set
            {
                if (_alwaysSaveTestPatternToStillList != value)
                {
                    _alwaysSaveTestPatternToStillList = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to Warning. By the description, the alert tab flashes for events at this level
        /// or higher.
        /// </summary>
        private TracingLevel flashAlertsTabOnEventLevel = TracingLevel.Warning;
        [Browsable(true)]
        [Description("If not currently visible, causes alert viewer tab to flash when a warning at or above the specified value is received.")]
        [Category(ApplicationSettings)]
        public TracingLevel FlashAlertsTabOnEventLevel
        {
            get { return flashAlertsTabOnEventLevel; }
            set
            {
                if (flashAlertsTabOnEventLevel != value)
                {
                    flashAlertsTabOnEventLevel = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Has no initializer, so it starts as null until Load or a setter assigns it.
        /// </summary>
        private string lastSelectedStillDirectory;
        [Browsable(false)]
        [Description("Stores the last directory used to load stills within.")]
        [Category(ApplicationSettings)]
        public string LastSelectedStillDirectory
        {
            get
            {
                // Directory.Exists returns false for null, empty or missing paths, so a first read
                // before anything is stored takes this branch.
                if (!Directory.Exists(lastSelectedStillDirectory))
                {
                    // The fallback is the user's Pictures folder, despite the variable name.
                    string docs = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

                    // Assigns through the property, not the field, so a read can start a save and
                    // raise PropertyChanged. The comparison prevents repeats. If the Pictures
                    // folder itself does not exist, later reads find the same value already stored
                    // and make no further assignment.
                    if (docs != lastSelectedStillDirectory)
                        LastSelectedStillDirectory = docs;
                }

                return lastSelectedStillDirectory;
            }
            set
            {
                // Stores whatever path it is given without checking it. An invalid path is
                // replaced on the next read by the fallback in the getter.
                if (lastSelectedStillDirectory != value)
                {
                    lastSelectedStillDirectory = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to true, so local cache files are removed along with server stills unless
        /// turned off.
        /// </summary>
        private bool deleteLocalStills = true;
        [Browsable(true)]
        [Description("When deleting stills on the currently connected server, this controls whether local still cache files are deleted.")]
        [Category(ApplicationSettings)]
        public bool DeleteLocalStills
        {
            get { return deleteLocalStills; }
            set
            {
                if (deleteLocalStills != value)
                {
                    deleteLocalStills = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// A SortedList keyed by string, so keys are unique and kept in ordinal-or-culture order as
        /// SortedList compares them. As with the other collections, changing entries in place goes
        /// through no setter here.
        /// </summary>
        private SortedList<string, string> dialogResponses = new SortedList<string, string>();
        [Browsable(false)]
        [Description("Stores user-remembered dialog responses")]
        [Category(ApplicationSettings)]
        public SortedList<string, string> DialogResponses
        {
            get { return dialogResponses; }
            set
            {
                // Reference comparison: passing the same list back does nothing. A different list
                // with identical entries counts as a change.
                if (dialogResponses != value)
                {
                    dialogResponses = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string lastServer = string.Empty;
        [Browsable(true)]
        [Description("Last connected server address.  Set automatically when connecting to a new server.")]
        [Category(ConnectionSettings)]
        public string LastServer
        {
            get { return lastServer; }
            set
            {
                if (lastServer != value)
                {
                    lastServer = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Has no initializer, so it is null until set. Per its description, a change takes effect
        /// only after a restart.
        /// </summary>
        private string _preferredNIC;
        [Browsable(true)]
        [Description("Select the preferred Network Interface to bind. Must restart Spyder Studio to take effect.")]
        [Category(ConnectionSettings)]
        public string PreferredNIC
        {
            get { return _preferredNIC; }
            set
            {
                // The comparison uses the untrimmed value. If " eth0 " is set while "eth0" is
                // stored, the two differ, so the trimmed "eth0" is stored again and a save and
                // event still happen.
                if (_preferredNIC != value)
                {
                    // The null-conditional keeps null as null instead of throwing on Trim.
                    _preferredNIC = value?.Trim();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool invertPatchLayers = false;
        [Browsable(true)]
        [Description("Uses console colors for grids in system, such as sources, stills, command keys...")]
        [Category(ApplicationSettings)]
        public bool InvertPatchLayers
        {
            get { return invertPatchLayers; }
            set
            {
                if (invertPatchLayers != value)
                {
                    invertPatchLayers = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to false, leaving the blending panel tied to the output mode.
        /// </summary>
        private bool alwaysShowOutputBlends = false;
        [Browsable(true)]
        [Description("When enabled outputs will display the blending panel, regardless of the current output mode")]
        [Category(ApplicationSettings)]
        public bool AlwaysShowOutputBlends
        {
            get { return alwaysShowOutputBlends; }
            set
            {
                if (alwaysShowOutputBlends != value)
                {
                    alwaysShowOutputBlends = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to true, so backups include stills unless this is turned off.
        /// </summary>
        private bool includeStillsInBackup = true;
        [Browsable(true)]
        [Description("Determines whether or not to include stills in a backup project (*.sprojx) file")]
        [Category(ApplicationSettings)]
        public bool IncludeStillsInBackup
        {
            get { return includeStillsInBackup; }
            set
            {
                if (includeStillsInBackup != value)
                {
                    includeStillsInBackup = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        private bool autoLoadLayout = true;
        [Browsable(true)]
        [Description("Determines if application should automatically load the last window layout at startup")]
        [Category(ApplicationSettings)]
        public bool AutoLoadLayout
        {
            get { return autoLoadLayout; }
            set
            {
                if (autoLoadLayout != value)
                {
                    autoLoadLayout = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Each of the Max limits below defaults to 100 and accepts any int, including zero or
        /// negative values, because no range is checked.
        /// </summary>
        private int maxSources = 100;
        [Browsable(true)]
        [Description("Maximum number of Sources")]
        [Category(ApplicationSettings)]
        public int MaxSources
        {
            get { return maxSources; }
            set
            {
                if (maxSources != value)
                {
                    maxSources = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same pattern as MaxSources: default 100, no range check.
        /// </summary>
        private int maxTreatments = 100;
        [Browsable(true)]
        [Description("Maximum number of Treatments")]
        [Category(ApplicationSettings)]
        public int MaxTreatments
        {
            get { return maxTreatments; }
            set
            {
                if (maxTreatments != value)
                {
                    maxTreatments = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same pattern as MaxSources: default 100, no range check.
        /// </summary>
        private int maxEffects = 100;
        [Browsable(true)]
        [Description("Maximum number of Effects")]
        [Category(ApplicationSettings)]
        public int MaxEffects
        {
            get { return maxEffects; }
            set
            {
                if (maxEffects != value)
                {
                    maxEffects = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same pattern as MaxSources: default 100, no range check.
        /// </summary>
        private int maxBasicPresets = 100;
        [Browsable(true)]
        [Description("Maximum number of basic presets")]
        [Category(ApplicationSettings)]
        public int MaxBasicPresets
        {
            get { return maxBasicPresets; }
            set
            {
                if (maxBasicPresets != value)
                {
                    maxBasicPresets = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same pattern as MaxSources: default 100, no range check.
        /// </summary>
        private int maxSalvos = 100;
        [Browsable(true)]
        [Description("Maximum number of Salvos")]
        [Category(ApplicationSettings)]
        public int MaxSalvos
        {
            get { return maxSalvos; }
            set
            {
                if (maxSalvos != value)
                {
                    maxSalvos = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same pattern as MaxSources: default 100, no range check.
        /// </summary>
        private int maxStills = 100;
        [Browsable(true)]
        [Description("Maximum number of Stills")]
        [Category(ApplicationSettings)]
        public int MaxStills
        {
            get { return maxStills; }
            set
            {
                if (maxStills != value)
                {
                    maxStills = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same pattern as MaxSources: default 100, no range check.
        /// </summary>
        private int maxPlayItems = 100;
        [Browsable(true)]
        [Description("Maximum number of PlayItems")]
        [Category(ApplicationSettings)]
        public int MaxPlayItems
        {
            get { return maxPlayItems; }
            set
            {
                if (maxPlayItems != value)
                {
                    maxPlayItems = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to 1024 and accepts any int.
        /// </summary>
        private int keyFrameDefaultHSize = 1024;
        [Browsable(true)]
        [Description("Default KeyFrame Size")]
        [Category(DisplaySimulator)]
        public int KeyFrameDefaultHSize
        {
            get { return keyFrameDefaultHSize; }
            set
            {
                if (keyFrameDefaultHSize != value)
                {
                    keyFrameDefaultHSize = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to black.
        /// </summary>
        private Color genericBackColor = Color.Black;
        [Browsable(true)]
        [Description("Grid Back Color")]
        [Category(DisplaySimulator)]
        public Color GenericBackColor
        {
            get { return genericBackColor; }
            set
            {
                // System.Drawing.Color equality also compares how the color was created. A color
                // built from ARGB values equal to Color.Black is therefore still treated as a
                // change from the named Color.Black.
                if (genericBackColor != value)
                {
                    genericBackColor = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Measured in pixels per its description. With the default 10, the pointer must move
        /// beyond that range from the mouse-down point before the window position changes. No
        /// minimum is enforced, so 0 or a negative value is stored as given.
        /// </summary>
        private int mouseMoveWindow = 10;
        [Browsable(true)]
        [Description("Determines a range (in pixels) around the MouseDown position the mouse must move before affecting window position in the simualtor.")]
        [Category(DisplaySimulator)]
        public int MouseMoveWindow
        {
            get { return mouseMoveWindow; }
            set
            {
                if (mouseMoveWindow != value)
                {
                    mouseMoveWindow = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to resizing from the center.
        /// </summary>
        private WindowResizing resizeFrom = WindowResizing.FromCenter;
        [Browsable(true)]
        [Description("Selects whether a layer will resize from the center or a corner when sized from the simulator.")]
        [Category(DisplaySimulator)]
        public WindowResizing ResizeFrom
        {
            get { return resizeFrom; }
            set
            {
                if (resizeFrom != value)
                {
                    resizeFrom = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Hidden state value that remembers the user's last choice. It starts at TopLeft.
        /// </summary>
        private ResizeOrigin lastResizeOrigin = ResizeOrigin.TopLeft;
        [Browsable(false)]
        [Description("State property used to remember the last resize origin value used by the user.")]
        [Category(ApplicationSettings)]
        public ResizeOrigin LastResizeOrigin
        {
            get { return lastResizeOrigin; }
            set
            {
                if (lastResizeOrigin != value)
                {
                    lastResizeOrigin = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to false, so backup source switches use a transition unless this is set.
        /// </summary>
        private bool immediateSwitchBackupSource;
        [Browsable(true)]
        [Description("Switch backup source immediately (No transition).")]
        [Category(ApplicationSettings)]
        public bool ImmediateSwitchBackupSource
        {
            get { return immediateSwitchBackupSource; }
            set
            {
                if (immediateSwitchBackupSource != value)
                {
                    immediateSwitchBackupSource = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The default is one member of the VideoMode enum. The TypeConverter attribute makes a
        /// property grid show and parse the value through VideoModeTypeConverter instead of the raw
        /// enum name.
        /// </summary>
        private VideoMode defaultOutputFormat = VideoMode._480_701x540_7800Mhz_10_Fields_58_94Hz_Illuma;
        [Browsable(true)]
        [Description("Default output format.")]
        [Category(ConfigurationManager)]
        [TypeConverter(typeof(VideoModeTypeConverter))]
        public VideoMode DefaultOutputFormat
        {
            get { return defaultOutputFormat; }
            set
            {
                if (defaultOutputFormat != value)
                {
                    defaultOutputFormat = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to false, so layers keep the frame group check when added to a PixelSpace.
        /// </summary>
        private bool ignoreRenewalGroupForLayerAdd = false;
        [Browsable(true)]
        [Description("Allows layers to be added onto a PixelSpace if the layer's frame group is different than the PixelSpace.")]
        [Category(DisplaySimulator)]
        public bool IgnoreRenewalGroupForLayerAdd
        {
            get { return ignoreRenewalGroupForLayerAdd; }
            set
            {
                if (ignoreRenewalGroupForLayerAdd != value)
                {
                    ignoreRenewalGroupForLayerAdd = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to false. Per its description, the check walks crosspoint connections and can
        /// cost performance.
        /// </summary>
        private bool showInvalidRouterPatching;
        [Browsable(true)]
        [Description("Validates physical routing patch from source to layer by walking through crosspoint connections. For debugging purposes; may have a negative performance impace")]
        [Category(DisplaySimulator)]
        public bool ShowInvalidRouterPatching
        {
            get { return showInvalidRouterPatching; }
            set
            {
                if (showInvalidRouterPatching != value)
                {
                    showInvalidRouterPatching = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        private bool displayPanZoomInSimulator = true;
        [Browsable(true)]
        [Description("Determines whether or not to display pan / zoom on windows in the simulator.")]
        [Category(DisplaySimulator)]
        public bool DisplayPanZoomInSimulator
        {
            get { return displayPanZoomInSimulator; }
            set
            {
                if (displayPanZoomInSimulator != value)
                {
                    displayPanZoomInSimulator = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to false, so all pixelspaces are shown.
        /// </summary>
        private bool showOnlySelectedPixelSpace = false;
        [Browsable(true)]
        [Description("Determines whether or not to display only the currently selected pixelspace in the display simulator.")]
        [Category(DisplaySimulator)]
        public bool ShowOnlySelectedPixelSpace
        {
            get { return showOnlySelectedPixelSpace; }
            set
            {
                if (showOnlySelectedPixelSpace != value)
                {
                    showOnlySelectedPixelSpace = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool hideLockedLayers = false;
        [Browsable(true)]
        [Description("Determines whether or not hide locked layers in the display simulator.")]
        [Category(DisplaySimulator)]
        public bool HideLockedLayers
        {
            get { return hideLockedLayers; }
            set
            {
                if (hideLockedLayers != value)
                {
                    hideLockedLayers = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Also written by ApplyDefaults, which sets it from the ParallelDiscreet flag.
        /// </summary>
        private bool hideSlaveLayers = false;
        [Browsable(true)]
        [Description("Determines whether or not hide slave layers in the display simulator.")]
        [Category(DisplaySimulator)]
        public bool HideSlaveLayers
        {
            get { return hideSlaveLayers; }
            set
            {
                if (hideSlaveLayers != value)
                {
                    hideSlaveLayers = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool showPacketsProcessed = false;
        [Browsable(true)]
        [Description("Determines whether or not to display the frames per second (fps) shown in the display simulator.")]
        [Category(DisplaySimulator)]
        public bool ShowPacketsProcessed
        {
            get { return showPacketsProcessed; }
            set
            {
                if (showPacketsProcessed != value)
                {
                    showPacketsProcessed = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// FrameGroupsOnly is also the value ApplyDefaults forces when called with enforce, so enforcing
        /// defaults on a fresh instance changes nothing here.
        /// </summary>
        private RepositionMode repositionPixelSpaces = RepositionMode.FrameGroupsOnly;
        [Browsable(true)]
        [Description("Determines how to move PixelSpaces around in the simulator for parallel configured systems.")]
        [Category(DisplaySimulator)]
        public RepositionMode RepositionPixelSpaces
        {
            get { return repositionPixelSpaces; }
            set
            {
                if (repositionPixelSpaces != value)
                {
                    repositionPixelSpaces = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Hidden from the grid. Like HotSyncOptions, only replacing the whole object starts a
        /// save; editing its members does not.
        /// </summary>
        private LayerAlignmentOptions gridAlignOptions = new LayerAlignmentOptions();
        [Browsable(false)]
        [Description("Stores the default options for the 'Grid' layer alignment")]
        [Category(DisplaySimulator)]
        public LayerAlignmentOptions GridAlignOptions
        {
            get { return gridAlignOptions; }
            set
            {
                // Reference comparison, so assigning the same instance back does nothing.
                if (gridAlignOptions != value)
                {
                    gridAlignOptions = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        private bool toolbarAlignmentMorph = true;
        [Browsable(true)]
        [Description("Determines whether or not to morph keyframe movements when using the simulator toolbar on layers in program.")]
        [Category(DisplaySimulator)]
        public bool ToolbarAlignmentMorph
        {
            get { return toolbarAlignmentMorph; }
            set
            {
                if (toolbarAlignmentMorph != value)
                {
                    toolbarAlignmentMorph = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to false, so no automatic linking happens unless it is enabled.
        /// </summary>
        private bool autoLinkSlaveLayers = false;
        [Browsable(true)]
        [Description("Allows Spyder to attempt to auto-link slave layers when a layer crosses frame group boundaries.")]
        [Category(DisplaySimulator)]
        public bool AutoLinkSlaveLayers
        {
            get { return autoLinkSlaveLayers; }
            set
            {
                if (autoLinkSlaveLayers != value)
                {
                    autoLinkSlaveLayers = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to None, so no overlays are drawn until another value is chosen.
        /// </summary>
        private OutputOverlayDisplay showOutputOverlays = OutputOverlayDisplay.None;
        [Browsable(true)]
        [Description("Allows the outputs of the system to be displayed as wireframes over the top of layers and PixelSpaces.")]
        [Category(DisplaySimulator)]
        public OutputOverlayDisplay ShowOutputOverlays
        {
            get { return showOutputOverlays; }
            set
            {
                if (showOutputOverlays != value)
                {
                    showOutputOverlays = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to white. Per its description, a change takes effect only after a restart. The
        /// same Color equality rules as GenericBackColor apply.
        /// </summary>
        private Color outputOverlayColor = Color.White;
        [Browsable(true)]
        [Description("Allows the color of the output overlays to be user defined. Must restart Spyder Studio to take effect.")]
        [Category(DisplaySimulator)]
        public Color OutputOverlayColor
        {
            get { return outputOverlayColor; }
            set
            {
                if (outputOverlayColor != value)
                {
                    outputOverlayColor = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        private bool alwaysShowPreviewScriptingModeBar = true;
        [Browsable(true)]
        [Description("When enabled, preview script mode bar will always be shown in the script grid.")]
        [Category(Script)]
        public bool AlwaysShowPreviewScriptingModeBar
        {
            get { return alwaysShowPreviewScriptingModeBar; }
            set
            {
                if (alwaysShowPreviewScriptingModeBar != value)
                {
                    alwaysShowPreviewScriptingModeBar = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        private bool scriptViewFollows = true;
        [Browsable(true)]
        [Description("Script View Follows Execution")]
        [Category(Script)]
        public bool ScriptViewFollows
        {
            get { return scriptViewFollows; }
            set
            {
                if (scriptViewFollows != value)
                {
                    scriptViewFollows = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to 40 and accepts any int.
        /// </summary>
        private int scriptRowHeight = 40;
        [Browsable(true)]
        [Description("Number of Outputs to create in demo mode")]
        [Category(Script)]
        public int ScriptRowHeight
        {
            get { return scriptRowHeight; }
            set
            {
                if (scriptRowHeight != value)
                {
                    scriptRowHeight = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool _scriptAutoFitColumnsToClientWidth = false;
        [Browsable(true)]
        [Description("Select to auto fit columns to grid size.")]
        [Category(Script)]
        public bool ScriptAutoFitColumnsToClientWidth
        {
            get { return _scriptAutoFitColumnsToClientWidth; }
            set
            {
                if (_scriptAutoFitColumnsToClientWidth != value)
                {
                    _scriptAutoFitColumnsToClientWidth = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to 50. Per its description, 0 means no minimum width. Negative values are not
        /// rejected.
        /// </summary>
        private int _scriptMinColumnWidth = 50;
        [Browsable(true)]
        [Description("Minimum Width of Column; Enter '0' for no minimum width")]
        [Category(Script)]
        public int ScriptMinimumColumnWidth
        {
            get { return _scriptMinColumnWidth; }
            set
            {
                // Same early-return form as ShowDebugMenuItem: setting the current value does
                // nothing.
                if (_scriptMinColumnWidth == value)
                    return;
                _scriptMinColumnWidth = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Also written by ApplyDefaults together with DefaultRelative. Both are driven by the
        /// WithPreview flag.
        /// </summary>
        private bool defaultMixers = false;
        [Browsable(true)]
        [Description("Determines whether new command keys are learned as mixers by default.")]
        [Category(CommandKeys)]
        public bool DefaultMixers
        {
            get { return defaultMixers; }
            set
            {
                if (defaultMixers != value)
                {
                    defaultMixers = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Also written by ApplyDefaults, always with the same value it gives DefaultMixers.
        /// </summary>
        private bool defaultRelative = false;
        [Browsable(true)]
        [Description("Determines whether new command keys are relative by default.")]
        [Category(CommandKeys)]
        public bool DefaultRelative
        {
            get { return defaultRelative; }
            set
            {
                if (defaultRelative != value)
                {
                    defaultRelative = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// CmdKeyWidth and CmdKeyHeight both default to 5, giving a 5 by 5 arrangement. Neither is
        /// range-checked, so 0 or negative counts are stored as given.
        /// </summary>
        private int cmdKeyWidth = 5;
        [Browsable(true)]
        [Description("Number of Command Keys displayed Horizontally")]
        [Category(CommandKeys)]
        public int CmdKeyWidth
        {
            get { return cmdKeyWidth; }
            set
            {
                if (cmdKeyWidth != value)
                {
                    cmdKeyWidth = value;
                    OnPropertyChanged();
                }
            }
        }

        private int cmdKeyHeight = 5;
        [Browsable(true)]
        [Description("Number of Command Key displayed Vertically")]
        [Category(CommandKeys)]
        public int CmdKeyHeight
        {
            get { return cmdKeyHeight; }
            set
            {
                if (cmdKeyHeight != value)
                {
                    cmdKeyHeight = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// FunctionKeyWidth defaults to 5 and FunctionKeyHeight to 8, giving 5 keys per row and 8
        /// per column. Neither is range-checked.
        /// </summary>
        private int functionKeyWidth = 5;
        [Browsable(true)]
        [Description("Number of function keys to show horizontally on a single row")]
        [Category(FunctionKeys)]
        public int FunctionKeyWidth
        {
            get { return functionKeyWidth; }
            set
            {
                if (functionKeyWidth != value)
                {
                    functionKeyWidth = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same pattern as FunctionKeyWidth, with a default of 8.
        /// </summary>
        private int functionKeyHeight = 8;
        [Browsable(true)]
        [Description("Number of function keys to show vertically on a single column")]
        [Category(FunctionKeys)]
        public int FunctionKeyHeight
        {
            get { return functionKeyHeight; }
            set
            {
                if (functionKeyHeight != value)
                {
                    functionKeyHeight = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Backing field that stays null until the getter first runs.
        /// </summary>
        private BackupRestoreFileInformationModel _backupRestoreFileInformationModel;

        [Browsable(false)]
        public BackupRestoreFileInformationModel BackupRestoreFileInformationModel
        {
            // Lazily created, so reading the property never returns null. The first read stores a
            // new instance, and later reads return that same instance.
            get { return _backupRestoreFileInformationModel ?? (_backupRestoreFileInformationModel = new BackupRestoreFileInformationModel()); }
            // Plain assignment with no comparison, no save and no PropertyChanged. Setting null
            // makes the next read create a fresh instance.
            set { _backupRestoreFileInformationModel = value; }
        }

        /// <summary>
        /// Hidden from the grid and defaults to Multiple. It notifies and saves like the other
        /// properties.
        /// </summary>
        private PropertiesExpansionMode _propertiesExpansionMode = PropertiesExpansionMode.Multiple;
        [Browsable(false)]
        public PropertiesExpansionMode PropertiesExpansionMode
        {
            get { return _propertiesExpansionMode; }
            set
            {
                if (_propertiesExpansionMode != value)
                {
                    _propertiesExpansionMode = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to Release. Any other channel is used only after the user picks it.
        /// </summary>
        private ApplicationUpdateChannel applicationUpdateChannel = ApplicationUpdateChannel.Release;
        [Browsable(true)]
        [Description("Selects the application update channel to use when checking for updates.")]
        [Category(ApplicationSettings)]
        public ApplicationUpdateChannel ApplicationUpdateChannel
        {
            get { return applicationUpdateChannel; }
            set
            {
                if (applicationUpdateChannel != value)
                {
                    applicationUpdateChannel = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
