using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using System.IO;
using FenvoRix;
using Vista.Controls;
using Vista.Controls.Configuration;
using Vista.Controls.Configuration.Panels;
using Vista.Controls.Configuration.Panels.NestedDVCLeaders;
using Vista.Controls.Configuration.Panels.Routing;
using Vista.Controls.Configuration.Panels.EscapeRouting;
using Vista.Controls.Configuration.Panels.AutoMap;
using Vista.Controls.Configuration.Panels.EDIDManager;
using Vista.Controls.Configuration.Panels.LicenseManager;
using Vista.Controls.Controller;
using Vista.Controls.Diagnostics;
using Vista.Controls.Diagnostics.UserDiagnostics;
using Vista.Controls.DialogManager;
using Vista.Controls.Dockers;
using Vista.Controls.DynamicHelp;
using Vista.Controls.Grids;
using Vista.Controls.Grids2;
using Vista.Controls.Grids3;
using Vista.Controls.Grids3.RouterPatch;
using Vista.Controls.Grids3.RouterXY;
using Vista.Controls.Rebars;
using Vista.ConfigManager.XMLClasses;
using Vista.Controls.UserOptions;
using Vista.Controls.DisplaySimulator;
using Vista.Diagnostics;
using Vista.Lib;
using Vista.SystemConfig;
using Vista.SystemManager;
using Vista.SystemManager.Diagnostics;
using Vista.SystemManager.Net;
using Vista.Utilities;
using WpfControls;
using WpfControls.Diagnostics;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using Advanced.Forms;
using Advanced.Layouts;

namespace Advanced
{
	public partial class MainForm : Form, IControlDrawingDataUpdateConsumer, IControlPropertyInfoProvider, IControlUserOptionsChangedConsumer, IControlFileChangedConsumer, IControl
	{
		#region Designer fields

		private Janus.Windows.UI.Dock.UIPanelManager panelMgr;
		private Janus.Windows.UI.Dock.UIPanel uipStills;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipStillsContainer;
		private Janus.Windows.UI.Dock.UIPanel uipSources;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipSourcesContainer;
		private Janus.Windows.UI.Dock.UIPanel uipPatch;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipPatchContainer;
		private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
		private Janus.Windows.UI.Dock.UIPanel uipCmdKeys;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipCmdKeysContainer;
		private Janus.Windows.UI.Dock.UIPanel uipProperties;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipPropertiesContainer;
		private Vista.Controls.PropertyPanels.PropertyPanelDisplay propertyPanelDisplay1;
		private Janus.Windows.UI.CommandBars.UICommandManager commandMgr;
		private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar1;
		private System.Windows.Forms.ImageList smallIcons;
		private Janus.Windows.UI.CommandBars.UICommand Separator1;
		private Janus.Windows.UI.CommandBars.UICommand fileExit1;
		private Janus.Windows.UI.CommandBars.UICommand @file;
		private Janus.Windows.UI.CommandBars.UICommand view;
		private Janus.Windows.UI.CommandBars.UICommand tools;
		private Janus.Windows.UI.CommandBars.UICommand helpAbout1;
		private Janus.Windows.UI.CommandBars.UICommand help;
		private Janus.Windows.UI.CommandBars.UICommand edit;
		private Janus.Windows.UI.CommandBars.UICommand helpAbout;
		private Janus.Windows.UI.CommandBars.UICommand fileExit;
		private Janus.Windows.UI.CommandBars.UICommand placeholderPanel;
		private Janus.Windows.UI.CommandBars.UICommand loadDefaultLayout1;
		private Janus.Windows.UI.CommandBars.UICommand Separator2;
		private Janus.Windows.UI.CommandBars.UICommand layout;
		private Janus.Windows.UI.CommandBars.UICommand loadDefaultLayout;
		private Janus.Windows.UI.CommandBars.UICommand file1;
		private Janus.Windows.UI.CommandBars.UICommand view1;
		private Janus.Windows.UI.CommandBars.UICommand layout1;
		private Janus.Windows.UI.CommandBars.UICommand tools1;
		private Janus.Windows.UI.CommandBars.UICommand help1;
		private Janus.Windows.UI.CommandBars.UICommand vistaDefaultLayout;
		private Janus.Windows.UI.CommandBars.UICommand vistaDefaultLayout1;
		private Janus.Windows.UI.CommandBars.UICommand vistaLayout1;
		private Janus.Windows.UI.CommandBars.UICommand vistaLayout11;
		private Janus.Windows.UI.CommandBars.UICommand customLayout1;
		private Janus.Windows.UI.CommandBars.UICommand customLayout;
		private Janus.Windows.UI.CommandBars.UICommand saveLayoutDefaul1;
		private Janus.Windows.UI.CommandBars.UICommand saveLayoutDefault;
		private Janus.Windows.UI.Dock.UIPanel uipAlerts;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipAlertsContainer;
		private Janus.Windows.UI.CommandBars.UICommand savedCustomLayouts;
		private Janus.Windows.UI.CommandBars.UICommand savedCustomLayouts1;
		private Janus.Windows.UI.CommandBars.UICommand cmRename;
		private Janus.Windows.UI.CommandBars.UICommand cmRename1;
		private Janus.Windows.UI.CommandBars.UICommand cmDelete1;
		private Janus.Windows.UI.CommandBars.UICommand newCustomLayout1;
		private Janus.Windows.UI.CommandBars.UICommand newCustomLayout;
		private Janus.Windows.UI.CommandBars.UICommand cmRename2;
		private Janus.Windows.UI.CommandBars.UICommand placeholderPanel2;
		private Janus.Windows.UI.CommandBars.UICommand cmDelete;
		private Janus.Windows.UI.CommandBars.UICommand cmLoad;
		private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
		private Janus.Windows.UI.CommandBars.UICommand server;
		private Janus.Windows.UI.CommandBars.UICommand server1;
		private Janus.Windows.UI.CommandBars.UICommand serverConnect;
		private Janus.Windows.UI.CommandBars.UICommand serverConnect1;
		private Janus.Windows.UI.StatusBar.UIStatusBar statusBar;
		private Janus.Windows.UI.CommandBars.UICommand toolsConfigureExpansion;
		private Janus.Windows.UI.CommandBars.UIRebar uiRebar1;
		private Janus.Windows.UI.Dock.UIPanel uipScript;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipScriptContainer;
		private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroup6;
		private Janus.Windows.UI.CommandBars.UICommand debugReInitData;
		private Janus.Windows.UI.CommandBars.UICommand debug;
		private Janus.Windows.UI.CommandBars.UICommand debugReInitData1;
		private Janus.Windows.UI.CommandBars.UICommand debug1;
		private Janus.Windows.UI.CommandBars.UICommand serverSave;
		private Janus.Windows.UI.CommandBars.UICommand toolsOptions;
		private Janus.Windows.UI.CommandBars.UICommand toolsOptions1;
		private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroup7;
		private Janus.Windows.UI.Dock.UIPanel uipTreatments;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipTreatmentsContainer;
		private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroup3;
		private Janus.Windows.UI.CommandBars.UICommand helpResetDialogs;
		private Janus.Windows.UI.CommandBars.UICommand helpResetDialogs1;
		private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroup4;
		private Janus.Windows.UI.CommandBars.UICommand fileNew;
		private Janus.Windows.UI.CommandBars.UICommand debugStartLocalRemotingServer;
		private Janus.Windows.UI.CommandBars.UICommand debugStartLocalRemotingServer1;
		private Janus.Windows.UI.Dock.UIPanel uipDynamicHelp;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipDynamicHelpContainer;
		private Janus.Windows.UI.CommandBars.UICommand serverSave1;
		private Janus.Windows.UI.CommandBars.UICommand helpFeedback;
		private Janus.Windows.UI.CommandBars.UICommand helpFeedback1;
		private Janus.Windows.UI.CommandBars.UICommand Separator3;
		private Janus.Windows.UI.CommandBars.UICommand fileBackup;
		private Janus.Windows.UI.CommandBars.UICommand fileRestore;
		private Janus.Windows.UI.CommandBars.UICommand fileBackup1;
		private Janus.Windows.UI.CommandBars.UICommand fileRestore1;
		private Janus.Windows.UI.CommandBars.UICommand Separator4;
		private Janus.Windows.UI.CommandBars.UICommand debugLLDiag;
		private Janus.Windows.UI.CommandBars.UICommand debugLLDiag1;
		private Janus.Windows.UI.CommandBars.UICommand debugProductionTester;
		private Janus.Windows.UI.CommandBars.UICommand debugProductionTester1;
		private Vista.Controls.Grids.CommandKeyGrid.PagedCommandKeyGrid pagedCommandKeyGrid1;
		private Janus.Windows.UI.CommandBars.UICommand serverFrameSettings;
		private Janus.Windows.UI.CommandBars.UICommand serverFrameSettings1;
		private Janus.Windows.UI.CommandBars.UICommand serverRestart;
		private Janus.Windows.UI.CommandBars.UICommand serverRestart1;
		private Janus.Windows.UI.CommandBars.UICommand serverSyncToRemote;
		private Janus.Windows.UI.CommandBars.UICommand serverSyncToLocal;
		private Janus.Windows.UI.CommandBars.UICommand serverSyncToRemote1;
		private Janus.Windows.UI.CommandBars.UICommand serverSyncToLocal1;
		private Janus.Windows.UI.CommandBars.UICommand Separator5;
		private Janus.Windows.UI.CommandBars.UICommand consoleSimulator;
		private Janus.Windows.UI.Dock.UIPanel uipFunctionKeys;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipFunctionKeysContainer;
		private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroup2;
		private Janus.Windows.UI.Dock.UIPanel uipDevices;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipDevicesContainer;
		private Janus.Windows.UI.CommandBars.UICommand consoleSimulatorUDP;
		private Janus.Windows.UI.CommandBars.UICommand consoleSimulator1;
		private Janus.Windows.UI.Dock.UIPanel uipBasicPresets;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipBasicPresetsContainer;
		private Vista.Controls.Grids.CommandKeyGrid.PagedFunctionKeyGrid pagedFunctionKeyGrid1;
		private Janus.Windows.UI.CommandBars.UICommand toolsUdpTester;
		private Janus.Windows.UI.CommandBars.UICommand toolsUdpTester1;
		private Janus.Windows.UI.CommandBars.UICommand Separator6;
		private Janus.Windows.UI.Dock.UIPanel uipPlayItems;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipPlayItemsContainer;
		private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroup1;
		private Vista.Controls.Grids.ComponentList.BasicPresetListFiltered basicPresetList1;
		private System.Windows.Forms.PictureBox pictureSaving;
		private Janus.Windows.UI.CommandBars.UICommand fileNewParallelConfig1;
		private Janus.Windows.UI.CommandBars.UICommand fileNewParallelConfig;
		private Janus.Windows.UI.CommandBars.UICommand cmdDebugGeneric1;
		private Janus.Windows.UI.CommandBars.UICommand cmdDebugGeneric;
		private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroup5;
		private Vista.Controls.Grids2.StillContent stillContent;
		private Vista.Controls.Grids2.SourceContent sourceContent;
		private Vista.Controls.Grids2.ScriptGrid scriptGrid;
		private Vista.Controls.Grids2.TreatmentContent treatmentContent;
		private Vista.Controls.Grids2.ContentGrids.PlayItemContent playItemContent;
		private Vista.Controls.Grids2.SystemLayoutGrid systemLayoutGrid;
		private Janus.Windows.UI.Dock.UIPanel uipSystemPatch;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipSystemPatchContainer;
		private Vista.Controls.Grids.SystemPatch systemPatch;
		private Janus.Windows.UI.CommandBars.UICommand toolsExpansionLink;
		private Janus.Windows.UI.CommandBars.UICommand file2;
		private Janus.Windows.UI.CommandBars.UICommand fileNewParallelConfig2;
		private Janus.Windows.UI.CommandBars.UICommand serverSave2;
		private Janus.Windows.UI.CommandBars.UICommand Separator7;
		private Janus.Windows.UI.CommandBars.UICommand fileBackup2;
		private Janus.Windows.UI.CommandBars.UICommand fileRestore2;
		private Janus.Windows.UI.CommandBars.UICommand Separator8;
		private Janus.Windows.UI.CommandBars.UICommand fileExit2;
		private Janus.Windows.UI.CommandBars.UICommand view2;
		private Janus.Windows.UI.CommandBars.UICommand tools2;
		private Janus.Windows.UI.CommandBars.UICommand toolsUdpTester2;
		private Janus.Windows.UI.CommandBars.UICommand Separator9;
		private Janus.Windows.UI.CommandBars.UICommand toolsOptions2;
		private Janus.Windows.UI.CommandBars.UICommand server2;
		private Janus.Windows.UI.CommandBars.UICommand serverConnect2;
		private Janus.Windows.UI.CommandBars.UICommand serverFrameSettings2;
		private Janus.Windows.UI.CommandBars.UICommand serverRestart2;
		private Janus.Windows.UI.CommandBars.UICommand Separator10;
		private Janus.Windows.UI.CommandBars.UICommand serverSyncToRemote2;
		private Janus.Windows.UI.CommandBars.UICommand serverSyncToLocal2;
		private Janus.Windows.UI.CommandBars.UICommand help2;
		private Janus.Windows.UI.CommandBars.UICommand helpResetDialogs2;
		private Janus.Windows.UI.CommandBars.UICommand helpAbout2;
		private Janus.Windows.UI.CommandBars.UICommand helpFeedback2;
		private Janus.Windows.UI.CommandBars.UICommand edit2;
		private Janus.Windows.UI.CommandBars.UICommand helpAbout3;
		private Janus.Windows.UI.CommandBars.UICommand debug2;
		private Janus.Windows.UI.CommandBars.UICommand debugReInitData2;
		private Janus.Windows.UI.CommandBars.UICommand debugStartLocalRemotingServer2;
		private Janus.Windows.UI.CommandBars.UICommand debugLLDiag2;
		private Janus.Windows.UI.CommandBars.UICommand debugProductionTester2;
		private Janus.Windows.UI.CommandBars.UICommand consoleSimulator2;
		private Janus.Windows.UI.CommandBars.UICommand cmdDebugGeneric2;
		private Janus.Windows.UI.CommandBars.UICommand fileExit3;
		private Janus.Windows.UI.CommandBars.UICommand placeholderPanel3;
		private Janus.Windows.UI.CommandBars.UICommand layout2;
		private Janus.Windows.UI.CommandBars.UICommand saveLayoutDefault1;
		private Janus.Windows.UI.CommandBars.UICommand loadDefaultLayout2;
		private Janus.Windows.UI.CommandBars.UICommand Separator11;
		private Janus.Windows.UI.CommandBars.UICommand customLayout2;
		private Janus.Windows.UI.CommandBars.UICommand vistaDefaultLayout2;
		private Janus.Windows.UI.CommandBars.UICommand saveLayoutDefault2;
		private Janus.Windows.UI.CommandBars.UICommand loadDefaultLayout3;
		private Janus.Windows.UI.CommandBars.UICommand customLayout3;
		private Janus.Windows.UI.CommandBars.UICommand newCustomLayout2;
		private Janus.Windows.UI.CommandBars.UICommand newCustomLayout3;
		private Janus.Windows.UI.CommandBars.UICommand vistaDefaultLayout3;
		private Janus.Windows.UI.CommandBars.UICommand vistaLayout12;
		private Janus.Windows.UI.CommandBars.UICommand vistaLayout13;
		private Janus.Windows.UI.CommandBars.UICommand cmRename3;
		private Janus.Windows.UI.CommandBars.UICommand cmDelete2;
		private Janus.Windows.UI.CommandBars.UICommand cmLoad2;
		private Janus.Windows.UI.CommandBars.UICommand serverConnect3;
		private Janus.Windows.UI.CommandBars.UICommand toolsConfigureExpansion2;
		private Janus.Windows.UI.CommandBars.UICommand debugReInitData3;
		private Janus.Windows.UI.CommandBars.UICommand debugStartLocalRemotingServer3;
		private Janus.Windows.UI.CommandBars.UICommand serverSave3;
		private Janus.Windows.UI.CommandBars.UICommand toolsOptions3;
		private Janus.Windows.UI.CommandBars.UICommand helpResetDialogs3;
		private Janus.Windows.UI.CommandBars.UICommand fileNew2;
		private Janus.Windows.UI.CommandBars.UICommand helpFeedback3;
		private Janus.Windows.UI.CommandBars.UICommand fileBackup3;
		private Janus.Windows.UI.CommandBars.UICommand fileRestore3;
		private Janus.Windows.UI.CommandBars.UICommand debugLLDiag3;
		private Janus.Windows.UI.CommandBars.UICommand debugProductionTester3;
		private Janus.Windows.UI.CommandBars.UICommand serverFrameSettings3;
		private Janus.Windows.UI.CommandBars.UICommand serverRestart3;
		private Janus.Windows.UI.CommandBars.UICommand serverSyncToRemote3;
		private Janus.Windows.UI.CommandBars.UICommand serverSyncToLocal3;
		private Janus.Windows.UI.CommandBars.UICommand consoleSimulator3;
		private Janus.Windows.UI.CommandBars.UICommand consoleSimulatorUDP2;
		private Janus.Windows.UI.CommandBars.UICommand toolsUdpTester3;
		private Janus.Windows.UI.CommandBars.UICommand fileNewParallelConfig3;
		private Janus.Windows.UI.CommandBars.UICommand cmdDebugGeneric3;
		private Janus.Windows.UI.CommandBars.UICommand file3;
		private Janus.Windows.UI.CommandBars.UICommand view3;
		private Janus.Windows.UI.CommandBars.UICommand layout3;
		private Janus.Windows.UI.CommandBars.UICommand server3;
		private Janus.Windows.UI.CommandBars.UICommand tools3;
		private Janus.Windows.UI.CommandBars.UICommand help3;
		private Janus.Windows.UI.CommandBars.UICommand debug3;
		private Janus.Windows.UI.CommandBars.UICommand toolsExpansionLink2;
		private Janus.Windows.UI.CommandBars.UICommand frameConfigs1;
		private Janus.Windows.UI.CommandBars.UICommand frameConfigs;
		private Janus.Windows.UI.CommandBars.UICommand frameConfigs2;
		private Janus.Windows.UI.CommandBars.UICommand routers1;
		private Janus.Windows.UI.CommandBars.UICommand Separator12;
		private Janus.Windows.UI.CommandBars.UICommand placeHolder1;
		private Janus.Windows.UI.CommandBars.UICommand routers;
		private Janus.Windows.UI.CommandBars.UICommand placeHolder2;
		private Janus.Windows.UI.CommandBars.UICommand placeHolder;
		private Janus.Windows.UI.CommandBars.UICommand autoMap1;
		private Janus.Windows.UI.CommandBars.UICommand autoMap;
		private Janus.Windows.UI.CommandBars.UICommand placeHolder3;
		private Janus.Windows.UI.CommandBars.UICommand toolsEdidManager;
		private Janus.Windows.UI.CommandBars.UICommand licenseManager1;
		private Janus.Windows.UI.CommandBars.UICommand licenseManager;
		private Janus.Windows.UI.CommandBars.UICommand Separator13;
		private Janus.Windows.UI.CommandBars.UICommand customLayoutLoad;
		private Janus.Windows.UI.CommandBars.UICommand customLayoutRename;
		private Janus.Windows.UI.CommandBars.UICommand customLayoutDelete;
		private Janus.Windows.UI.CommandBars.UICommand debugHardwareExplorer1;
		private Janus.Windows.UI.CommandBars.UICommand debugHardwareExplorer;
		private Janus.Windows.UI.CommandBars.UICommand toolsMobileInstall;
		private Janus.Windows.UI.CommandBars.UICommand toolsUserDiagnostics1;
		private Janus.Windows.UI.CommandBars.UICommand toolsUserDiagnostics;
		private Janus.Windows.UI.CommandBars.UICommand toolsRealTimeProtection1;
		private Janus.Windows.UI.CommandBars.UICommand Separator14;
		private Janus.Windows.UI.CommandBars.UICommand toolsRealTimeProtection;
		private Vista.Controls.Diagnostics.UserDiagnostics.RealTimeMonitor realTimeMonitor;
		private System.Windows.Forms.Timer timerUIFlash;
		private Janus.Windows.UI.CommandBars.UICommand serverHotSync1;
		private Janus.Windows.UI.CommandBars.UICommand serverHotSync;
		private Janus.Windows.UI.CommandBars.UICommand toolRemoveInputConfigs1;
		private Janus.Windows.UI.CommandBars.UICommand toolRemoveInputConfigs;
		private Janus.Windows.UI.CommandBars.UICommand toolSourceMaster1;
		private Janus.Windows.UI.CommandBars.UICommand toolSourceMaster;
		private Vista.Controls.Grids2.ScriptGrids.ProgramDisconnectMessageBar programDisconnectMessageBar1;
		private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroup8;
		private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroup9;
		private Janus.Windows.UI.Dock.UIPanel uipRouterPatch;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipRouterPatchContainer;
		private Janus.Windows.UI.CommandBars.UICommand resetLayouts1;
		private Janus.Windows.UI.CommandBars.UICommand resetLayouts;
		private Janus.Windows.UI.CommandBars.UICommand serverStillServerSettings1;
		private Janus.Windows.UI.CommandBars.UICommand serverStillServerSettings;
		private System.Windows.Forms.Integration.ElementHost routerPatchElementHost;
		private Janus.Windows.UI.CommandBars.UICommand removeUnusedScripts1;
		private Janus.Windows.UI.CommandBars.UICommand removeUnusedScripts;
		private Janus.Windows.UI.Dock.UIPanel uipDisplaySimulator;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipDisplaySimulatorContainer;
		private Janus.Windows.UI.Dock.UIPanel uipSim;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipSimContainer;
		private Janus.Windows.UI.Dock.UIPanel uipFrontPanel;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipFrontPanelContainer;
		private System.Windows.Forms.Integration.ElementHost frontPanelElementHost;
		private System.Windows.Forms.Integration.ElementHost deviceControllerElementHost;
		private Janus.Windows.UI.Dock.UIPanel uipXYPanel;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipXYPanelContainer;
		private Janus.Windows.UI.Dock.UIPanel uipStereoSync;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipStereoSyncContainer;
		private Janus.Windows.UI.CommandBars.UICommand toolsEdidManager1;
		private Janus.Windows.UI.CommandBars.UICommand toolsExpansionLink1;
		private Janus.Windows.UI.Dock.UIPanel uipStereoSyncMonitor;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipStereoSyncMonitorContainer;
		private System.Windows.Forms.Integration.ElementHost stereoSyncElementHost;
		private Janus.Windows.UI.Dock.UIPanel uipXYPanelDisplay;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipXYPanelDisplayContainer;
		private System.Windows.Forms.Integration.ElementHost alertViewerElementHost;
		private System.Windows.Forms.Integration.ElementHost dynamicHelpElementHost;
		private System.Windows.Forms.Integration.ElementHost routerXYElementHost;
		private Janus.Windows.UI.CommandBars.UICommand consoleSimulatorUDP1;
		/// <summary>
		/// Designer container; Dispose frees it, and the message router is also given it.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructor

		/// <summary>
		/// Scans the process command line for a restore file. An argument counts only if it names
		/// an existing file whose extension is .vap, compared without regard to case. When several
		/// arguments qualify, the last one wins, since each match overwrites restoreFileOnStart.
		/// </summary>
		public void ProcessCommandLineArgs()
		{
			// The first element of GetCommandLineArgs is the executable path; it is checked like
			// the rest and passes over only because its extension is not .vap.
			string[] argsList = Environment.GetCommandLineArgs();

			if (argsList == null || argsList.Length == 0)
			{
				return;
			}

			foreach (string arg in argsList)
			{
				// Path.GetExtension throws on paths with invalid characters; catching per argument
				// lets one bad argument be traced and skipped while the others are still checked.
				try
				{
					if (File.Exists(arg) && String.Compare(Path.GetExtension(arg), ".vap", true) == 0)
					{
						// Stores only the path; the restore itself is deferred to Application_Idle
						// so it runs after the window appears.
						restoreFileOnStart = arg;
					}
				}
				catch (Exception e)
				{
					string msg = String.Format("Exception parsing argument {0}: {1}", arg, e.Message);
					TraceQueue.Trace(msg, TracingLevel.DebugInfoHigh, this);
				}
			}
		}

		/// <summary>
		/// A single object used as a lock, so that save work on different threads is serialized.
		/// </summary>
		private object saveLock = new object();
		
		private MessageRouter messageRouter;
		private string restoreFileOnStart;
		/// <summary>
		/// Starts false and is never set in this part of the class.
		/// </summary>
		bool viewPanelLatch = false;
		private SystemMgrClient smc;

		/// <summary>
		/// Start-up order matters here: the client is started before anything asks it for a license
		/// or alerts, the license is set before layouts and panels load, and the message router is
		/// created after the layout so it sees the final panel manager state.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();

			smc = new CachingSystemMgrClient();
			// The client must be started before the alert provider and GetLicense below use it.
			smc.Startup();

			// The preview simulator host is built here in code rather than in the designer, so it
			// fills the container once added.
			ElementHost ePreviewDisplay = new ElementHost();
			ePreviewDisplay.Dock = DockStyle.Fill;
			ePreviewDisplay.Child = new PreviewProgramSimulator();
			uipSimContainer.Controls.Add(ePreviewDisplay);

			routerPatchElementHost.Child = new RouterPatchDataGrid();
			frontPanelElementHost.Child = new X20FrontPanelDisplay();
			deviceControllerElementHost.Child = new DeviceController();
			stereoSyncElementHost.Child = new SteroSyncMonitorControl();
			dynamicHelpElementHost.Child = new DynamicHelpDisplay();
			routerXYElementHost.Child = new RouterXYPanel();

			AlertViewer alertViewer = new AlertViewer();
			// The alert viewer gets its alerts from the system manager through this provider, so
			// it depends on smc already being started.
			alertViewer.AlertProviders.Add(new RemoteSystemMgrAlertProvider(smc));
			alertViewerElementHost.Child = alertViewer;

			// The license depends on the client's current access type; it is read once here at
			// start-up.
			GlobalSettings.License = smc.GetLicense(smc.CurrentAccessType);

			ApplicationState.Global.Environment = WpfControls.EnvironmentType.Advanced;

			// The layout directories must exist before any layout is loaded below or saved later
			// from the layout menu.
			LayoutManager.EnsureDirectories(LayoutType.Vista, getJanusManagerControls());
			// Must run before Application.Idle is hooked, because the idle handler reads
			// restoreFileOnStart; args parsed later would be missed.
			ProcessCommandLineArgs();
			// When the user option is off, the designer layout stays as built and no saved default
			// is applied.
			if (GlobalSettings.User.AutoLoadLayout)
			{
				// An empty name with LayoutType.Default loads the default layout rather than a
				// named custom one.
				LayoutManager.LoadLayout(this, String.Empty, LayoutType.Default, getJanusManagerControls());
			}

			// The router is given the form, the panel manager and the components container, so it
			// must be created after InitializeComponent and after the layout load.
			messageRouter = new MessageRouter(smc, this, panelMgr, components);
			messageRouter.Startup();
			// Events are hooked only after the router has started, so handlers do not run against
			// a partly built form.
			smc.ConnectionLost += smc_ConnectionLost;
			TraceQueue.TracePosted += TraceQueue_TracePosted;
			smc.RemoteTracePosted += smc_RemoteTracePosted;
			// The View menu is built after the layout load, so it lists the panels as they stand
			// after that load.
			generateViewMenu();
			// Shows server connection details in the property panel as the first selected item.
			OnPropertyInfoClicked(new ServerConnectionInfo());

			// Each step of this chain is checked for null, because the local manager or its config
			// file may be missing; the debug menu stays hidden unless the hardware is VistaCore.
			if (smc.localSystemMgr != null 
				&& smc.localSystemMgr.ConfigFile != null
				&& smc.localSystemMgr.ConfigFile.HalType == HardwareType.VistaCore)
			{
				// The lookup uses the command key "debug", which must match the key given to that
				// command in the command manager.
				commandMgr.Commands["debug"].IsVisible = true;
			}

			// Sets the connection status display once at start-up, after all connection events are
			// hooked.
			updateServerConnectionStatus();

			// hook this in to trigger the file restore after the app is displayed
			Application.Idle += Application_Idle;
		}		

		void Application_Idle(object sender, EventArgs e)
		{
			// Unsubscribes on the first idle tick so the restore runs once only; without this
			// every later idle would start the restore again.
			Application.Idle -= Application_Idle;
			// Null or empty means no .vap file was found among the command line arguments, so
			// start-up finishes with no restore.
			if (!String.IsNullOrEmpty(restoreFileOnStart))
			{
				// This runs after the constructor has returned and the message loop is idle, so
				// the main window is already shown when the restore begins.
				runGUIRestore(restoreFileOnStart);
			}
		}

		/// <summary>
		///		Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Any exception thrown while disposing, including from base.Dispose, is swallowed, so
			// closing the form never fails on teardown.
			try
			{
				// components is disposed only when disposing is true, that is on an explicit
				// Dispose, and not when a finalizer calls this.
				if (disposing && (components != null))
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}
			catch
			{ }
		}
		#endregion

		#region implementation of IControl...

		/// <summary>
		/// The SystemMgrClient object owned by this form
		/// </summary>
		public SystemMgrClient SystemMgrClient
		{
			get
			{
				return smc;
			}
		}

		#endregion

		#region implementation of IControlDrawingDataUpdateConsumer...
		/// <summary>
		/// Starts false; while it is false, grids should not pull data straight from the client.
		/// </summary>
		bool systemMgrClientInitialized = false;
		/// <summary>
		/// A flag indicating whether or not datagrids may synchronize with this form - and obtain
		/// data directly from the SystemMgrClient object.  If for some reason the system mgr client
		/// becomes out of sync with this form, it's nice to set this ss false so the dialogs don't
		/// just wipe out data silently.
		/// </summary>
		public bool SystemMgrClientInitialized
		{
			get
			{
				return systemMgrClientInitialized;
			}
		}

		/// <summary>
		/// Null means no custom layout is currently loaded.
		/// </summary>
		private string currentCustomLayoutName = null;

		#endregion
		/// <summary>
		/// Holds the current on or off phase of the UI flash driven by timerUIFlash.
		/// </summary>
		private bool uiFlashOn = false;
		/// <summary>
		/// Tells whether the alert viewer tab is among the items that flash.
		/// </summary>
		private bool flashingAlertViewerTab = false;

		#region cycle sys mgr connection
		/// <summary>
		/// Null means the still server connection state has not been seen yet, so the first report
		/// always counts as a change.
		/// </summary>
		private Nullable<Boolean> lastStillServerConnected = null;
		/// <summary>
		/// Starts false; protected so subclasses can read it.
		/// </summary>
		protected bool allowDataAutoMap = false;

		#endregion cycle sys mgr connection

		#region Property Info Handling
		/// <summary>
		/// Null until a handler is created.
		/// </summary>
		PropertyInfoHandler infoHandler = null;
		#endregion property info handling
	}
}
