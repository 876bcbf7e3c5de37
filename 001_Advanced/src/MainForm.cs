/*
 * Builds and runs the application's main window: a WinForms form with Janus docking panels, menus
 * and a status bar, plus several hosted WPF controls. The constructor creates and starts a caching
 * SystemMgrClient, which the form owns for its whole life. It then fills the element hosts, loads
 * the saved layout and hands itself, the panel manager and the component container to a
 * MessageRouter. Menu clicks go through one switch on the command key, and several submenus are
 * rebuilt from live data each time they pop up. Closing saves the default layout, then saves the
 * system data and shuts down the router and the client from a busy dialog. Trace events from the
 * local queue and the remote client drive a flashing alert tab, and drawing-data updates refresh
 * the clock and still-server panels.
 */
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
using Vista.Controls.Controller;
using Vista.Controls.Diagnostics;
using Vista.Controls.Diagnostics.UserDiagnostics;
using Vista.Controls.DynamicHelp;
using Vista.Controls.Grids;
using Vista.Controls.Grids2;
using Vista.Controls.Grids3;
using Vista.Controls.Grids3.RouterPatch;
using Vista.Controls.Grids3.RouterXY;
using Vista.Controls.DisplaySimulator;
using Vista.Diagnostics;
using Vista.SystemManager;
using Vista.SystemManager.Diagnostics;
using Vista.SystemManager.Net;
using WpfControls;
using WpfControls.Diagnostics;
using AlertViewer = WpfControls.Diagnostics.AlertViewer;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using Advanced.Forms;
using Advanced.Layouts;
using System.Collections.Generic;
using System.Linq;
using Vista;
using Vista.Controls.Forms;
using Vista.Controls.LicenseManager;
using Vista.Controls.Diagnostics.LLDiag;
using Vista.Controls.Generic;
using Vista.Peripherals.Routers;
using System.Collections;
using System.Drawing;
using System.Text;
using Janus.Windows.UI.StatusBar;
using Vista.QFT;

namespace Advanced
{
	public partial class MainForm : Form, IControlDrawingDataUpdateConsumer, IControlPropertyInfoProvider, IControlUserOptionsChangedConsumer, IControlFileChangedConsumer, IControl
	{
		#region Designer fields

		/// <summary>
		/// Docking manager that owns every UIPanel; getPanels walks it to build the View menu, and
		/// it goes to LayoutManager and the MessageRouter.
		/// </summary>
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
		/// <summary>
		/// Command manager that raises CommandClick and CommandPopup for every menu entry; both
		/// handlers below dispatch on UICommand.Key, so a key renamed in the designer silently
		/// drops its case.
		/// </summary>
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
		/// <summary>
		/// Status bar whose panels are looked up by key ("currentServer", "time",
		/// "stillServerConnection", "realTimeProtection"); a renamed panel key breaks the lookups
		/// in the status methods.
		/// </summary>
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
		/// <summary>
		/// Saving indicator; setSaveIconVisible toggles it around every save, marshalling to the UI
		/// thread when needed.
		/// </summary>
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
		/// <summary>
		/// Real-time monitor whose two request events loop back into commandMgr_CommandClick; the
		/// tools cases check it for null before use.
		/// </summary>
		private Vista.Controls.Diagnostics.UserDiagnostics.RealTimeMonitor realTimeMonitor;
		/// <summary>
		/// Timer whose Tick toggles uiFlashOn, so the alert tab flashes at half the timer's rate
		/// when flashingAlertViewerTab is set.
		/// </summary>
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
		/// <summary>
		/// Empty in the designer; the constructor assigns the WPF RouterPatchDataGrid as its child.
		/// </summary>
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
		/// <summary>
		/// Receives an AlertViewer in the constructor, fed by a provider that reads alerts from the
		/// SystemMgrClient.
		/// </summary>
		private System.Windows.Forms.Integration.ElementHost alertViewerElementHost;
		private System.Windows.Forms.Integration.ElementHost dynamicHelpElementHost;
		private System.Windows.Forms.Integration.ElementHost routerXYElementHost;
		private Janus.Windows.UI.CommandBars.UICommand consoleSimulatorUDP1;
		/// <summary>
		/// Designer component container; it is handed to the MessageRouter and disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructor

		/// <summary>
		/// Looks for a backup file to restore at startup. It keeps the last argument that names an
		/// existing file whose extension matches ".vap" with case ignored, so "Show.VAP" matches.
		/// Element 0 of GetCommandLineArgs is the program path, which only matches if it also ends
		/// in ".vap".
		/// </summary>
		public void ProcessCommandLineArgs()
		{
			string[] argsList = Environment.GetCommandLineArgs();

			if (argsList == null || argsList.Length == 0)
			{
				return;
			}

			// Each argument has its own try, so a path that makes File.Exists or Path.GetExtension
			// throw is traced and the other arguments are still checked.
			foreach (string arg in argsList)
			{
				try
				{
					if (File.Exists(arg) && String.Compare(Path.GetExtension(arg), ".vap", true) == 0)
					{
						// Only recorded here; Application_Idle runs the restore once the window is
						// up, after the constructor has finished.
						restoreFileOnStart = arg;
					}
				}
				catch (Exception e)
				{
					string msg = String.Format("Exception parsing argument {0}: {1}", arg, e.Message);
					TraceQueue.Trace(msg, TracingLevel.Success, this);
				}
			}
		}

		/// <summary>
		/// Created in the constructor after the layout load; KeyDown and ScriptEdited walk its
		/// Controls, and shutdown calls its Shutdown.
		/// </summary>
		private MessageRouter messageRouter;
		/// <summary>
		/// Null unless ProcessCommandLineArgs found a matching file; Application_Idle tests it with
		/// IsNullOrEmpty.
		/// </summary>
		private string restoreFileOnStart;
		/// <summary>
		/// Set by view_Popup and cleared by the first viewPanel_Click that follows, so a View menu
		/// item toggles its panel only once per opening of the menu; clicks with no popup before
		/// them are ignored.
		/// </summary>
		bool viewPanelLatch = false;
		/// <summary>
		/// The form's single SystemMgrClient, started in the constructor and set to null by
		/// shutdown; most handlers read CurrentAccessType from it for each call.
		/// </summary>
		private SystemMgrClient smc;

		/// <summary>
		/// The order matters here. InitializeComponent creates the designer fields, and the client
		/// must be started before the alert provider, GetLicense and the MessageRouter use it. The
		/// layout is loaded before generateViewMenu so the View menu reflects the restored panels.
		/// The connection status is written last, after the events are hooked.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();

			// CachingSystemMgrClient is stored through the SystemMgrClient base type; Startup must
			// run before any other client call below.
			smc = new CachingSystemMgrClient();
			smc.Startup();

			// The preview simulator host is created in code rather than by the designer, and
			// Dock.Fill makes it fill the sim panel's container.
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
			alertViewer.AlertProviders.Add(new RemoteSystemMgrAlertProvider(smc));
			alertViewerElementHost.Child = alertViewer;

			// Fetches the license for the access type the client starts with and stores it in
			// GlobalSettings.License.
			GlobalSettings.License = smc.GetLicense(smc.CurrentAccessType);

			ApplicationState.Global.Environment = WpfControls.EnvironmentType.Advanced;

			// Makes sure the layout directories exist before the optional default layout load that
			// follows.
			LayoutManager.EnsureDirectories(LayoutType.Vista, getJanusManagerControls());
			ProcessCommandLineArgs();
			// The user option controls whether the saved default layout is applied at startup;
			// otherwise the designer arrangement stays.
			if (GlobalSettings.User.AutoLoadLayout)
			{
				LayoutManager.LoadLayout(this, String.Empty, LayoutType.Default, getJanusManagerControls());
			}

			// The router gets the client, this form, the panel manager and the component
			// container; Startup runs before the event hooks below.
			messageRouter = new MessageRouter(smc, this, panelMgr, components);
			messageRouter.Startup();
			smc.ConnectionLost += smc_ConnectionLost;
			TraceQueue.TracePosted += TraceQueue_TracePosted;
			smc.RemoteTracePosted += smc_RemoteTracePosted;
			// Builds the View menu from the panels as they stand after the layout load;
			// commandMgr_LayoutLoad rebuilds it after later loads.
			generateViewMenu();
			// Raises PropertyInfoClicked with a ServerConnectionInfo, so subscribers open the
			// connection page first.
			OnPropertyInfoClicked(new ServerConnectionInfo());

			// Each step of this chain is checked for null, because the local manager or its config
			// file may be missing; the debug menu stays hidden unless the hardware is Virtual (the all-software system).
			if (smc.localSystemMgr != null 
				&& smc.localSystemMgr.ConfigFile != null
				&& smc.localSystemMgr.ConfigFile.HalType == HardwareType.Virtual)
			{
				commandMgr.Commands["debug"].IsVisible = true;
			}

			updateServerConnectionStatus();

			// hook this in to trigger the file restore after the app is displayed
			Application.Idle += Application_Idle;
		}		

		/// <summary>
		/// Unsubscribes before doing anything, so the restore runs on the first idle pass only,
		/// even though Idle fires repeatedly.
		/// </summary>
		void Application_Idle(object sender, EventArgs e)
		{
			Application.Idle -= Application_Idle;
			if (!String.IsNullOrEmpty(restoreFileOnStart))
			{
				runGUIRestore(restoreFileOnStart);
			}
		}

		/// <summary>
		///		Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Any exception from disposing the components or the base form is swallowed, so
			// disposal never throws to the caller.
			try
			{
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
		/// Backing field for SystemMgrClientInitialized; it starts false.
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
		/// Name of the custom layout whose submenu opened last, set by customFile_PopupEvent; it
		/// stays null until such a submenu has opened, and the rename, delete and load cases use
		/// it.
		/// </summary>
		private string currentCustomLayoutName = null;

		#endregion
		/// <summary>
		/// Phase of the flash; timerUIFlash_Tick flips it on every tick.
		/// </summary>
		private bool uiFlashOn = false;
		/// <summary>
		/// Set when a trace arrives while the alert panel is docked but not selected, and cleared
		/// when that panel is selected or activated.
		/// </summary>
		private bool flashingAlertViewerTab = false;

		#region cycle sys mgr connection
		/// <summary>
		/// Null until the first drawing update, so that first update always writes the still-server
		/// panel; after that the panel changes only when the flag changes.
		/// </summary>
		private Nullable<Boolean> lastStillServerConnected = null;
		/// <summary>
		/// Set by autoMapMenuItem_Popup and cleared at the start of autoMapMenuItem_Click, so each
		/// opening of the menu allows one auto-map run.
		/// </summary>
		protected bool allowDataAutoMap = false;

		#endregion cycle sys mgr connection

		#region Property Info Handling
		PropertyInfoHandler infoHandler = null;
		#endregion property info handling

        #region MainForm Click Handling
        /// <summary>
        /// Central dispatch for menu and toolbar commands, keyed on e.Command.Key. The outer try
        /// traces any exception as "&lt;TypeName&gt; processing command '&lt;key&gt;':
        /// &lt;message&gt;" at Error level, so a failing command never throws out of the event.
        /// Early returns inside cases leave the whole method, which is harmless because nothing
        /// follows the switch.
        /// </summary>
        private void commandMgr_CommandClick(object sender, CommandEventArgs e)
        {
            try
            {
                switch (e.Command.Key)
                {
                    #region Tools
                    case "toolsSourceMaster":
                        Vista.Controls.Diagnostics.SourceMasterInfoForm f = new Vista.Controls.Diagnostics.SourceMasterInfoForm();
                        f.ShowDialog(this);
                        break;
                    case "toolsRealTimeProtection":
                        if (realTimeMonitor != null)
                        {
                            realTimeMonitor.ShowRealTimeConfigurationForm();
                        }
                        break;
                    // Does nothing; toolsMenuItem_Popup also disables this item whenever the tools
                    // menu opens.
                    case "toolsMobileInstall":
                        break;
                    case "toolRemoveInputConfigs":
                        DialogResult inputConfigResult = MessageBox.Show(this, "This will remove all input configurations not currently assigned to a source.\r\n\r\nAre you sure you want to continue?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (inputConfigResult == DialogResult.Yes)
                        {
                            // Returns -1 on failure, which the branch below reports as an error
                            // instead of a count.
                            int removeCount = removeUnusedInputConfigs();

                            if (removeCount == -1)
                            {
                                MessageBox.Show(this, "Error removing input configurations.  Check alert viewer for details.", "Error(s) Encountered", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                MessageBox.Show(this, string.Format("{0} input configuration(s) were removed.", removeCount), "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        break;
                    case "removeUnusedScripts":
                        DialogResult removeScriptsResult = MessageBox.Show(this, "This will remove all scripts which are no longer accessible from any command key.\r\n\r\nAre you sure you want to continue?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (removeScriptsResult == DialogResult.Yes)
                        {
                            int removeCount = removeUnusedScriptFiles();

                            if (removeCount == -1)
                            {
                                MessageBox.Show(this, "Error removing scripts.  Check alert viewer for details.", "Error(s) Encountered", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                MessageBox.Show(this, string.Format("{0} script(s) were removed.", removeCount), "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        break;
                    case "toolsUserDiagnostics":
                        if (realTimeMonitor != null)
                        {
                            realTimeMonitor.ShowUserDiagnosticsForm();
                        }
                        break;
                    case "licenseManager":
                        var licenseRequestManager = new LicenseRequestManager(smc);
                        licenseRequestManager.ShowDialog(this);
                        break;
                    case "debugHardwareExplorer":
                        // Has its own try so an explorer failure is shown to the user in a dialog
                        // instead of only being traced by the outer handler.
                        try
                        {
                            // The explorers are given smc.localSystemMgr directly, so they only
                            // run when the client is in Local access mode.
                            if (smc.CurrentAccessType != Vista.SystemManager.Net.AccessType.Local)
                            {
                                MessageBox.Show(this, "Hardware explorer is available locally only when directly connected to Spyder hardware.", "Unable to Start", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }

                            // Only the Spider0806 and Cricket hardware types open an explorer; any
                            // other type falls through and nothing is shown.
                            switch (smc.localSystemMgr.HardwareType)
                            {
                                case FenvoRix.HardwareType.Spider0806:
                                    SpiderHardwareExplorer frm = new Vista.Controls.Diagnostics.SpiderHardwareExplorer();
                                    frm.Startup(this.smc.localSystemMgr);
                                    frm.Show(this);
                                    break;
                                case FenvoRix.HardwareType.Cricket:
                                    CricketHardwareExplorer cricketForm = new CricketHardwareExplorer(smc.localSystemMgr);
                                    cricketForm.Show(this);
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            string messageStr = "Unhandled error occurred in the hardware explorer.\r\n\r\nDetails:\r\n" + ex.Message;
                            MessageBox.Show(this, messageStr, "Error Encountered", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;
                    case "toolsEdidManager":
                        // Cricket hardware gets a WPF wizard shown modally, with this form's
                        // handle set as its owner through WindowInteropHelper; every other type
                        // gets the modeless WinForms editor.
                        if (smc.GetHardwareType(smc.CurrentAccessType) == HardwareType.Cricket)
                        {
                            var frm2 = new Vista.Controls.EdidManager.X20.EdidWizardWindow(smc);
                            var helper = new System.Windows.Interop.WindowInteropHelper(frm2);
                            helper.Owner = this.Handle;
                            frm2.ShowDialog();
                        }
                        else
                        {
                            Vista.Controls.EdidManager.Spyder.EdidManagerForm frm = new Vista.Controls.EdidManager.Spyder.EdidManagerForm(this.smc);
                            frm.Show(this);
                        }
                        break;
                    case "toolsUdpTester":
                        OnPropertyInfoClicked(new UdpProtocolInfo());
                        break;
                    case "toolsExpansionLink":
                        OnPropertyInfoClicked(new ExpansionLinkInfo());
                        break;
                    case "toolsOptions":
                        OnPropertyInfoClicked(new UserOptionsInfo());
                        break;
                    case "consoleSimulatorUDP":
                        // Modeless WPF window opened from a WinForms form: the interop helper sets
                        // the owner so it stays above this form, and EnableModelessKeyboardInterop
                        // lets it receive keyboard input through the WinForms message loop.
                        Vista.Controls.Controller.ConsoleSimulatorWindow consoleSim = new Vista.Controls.Controller.ConsoleSimulatorWindow(smc.CurrentServer);
                        var helper1 = new System.Windows.Interop.WindowInteropHelper(consoleSim);
                        helper1.Owner = this.Handle;
                        System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(consoleSim);
                        consoleSim.Show();
                        break;
                    #endregion
                    #region Help
                    case "helpFeedback":
                        // Opens the feedback address with the shell's default handler; a failure
                        // to start it is traced by the outer catch.
                        System.Diagnostics.Process.Start(@"http://www.product-feedback.example/feedback.aspx");
                        break;
                    case "helpResetDialogs":
                        // ResetUserResponses returns false when the stored answers could not all
                        // be cleared; the message then suggests a permissions problem.
                        if (SmartMessageBox.ResetUserResponses())
                        {
                            MessageBox.Show(this, "All remembered dialog settings have been successfully cleared.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            MessageBox.Show(this, "Unable to clear all remembered dialog settings.  You may not have enough permission to perform this function.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        break;
                    case "helpAbout":
                        SplashScreen.ShowSplashScreen(true);
                        break;
                    #endregion
                    #region File
                    // fileNew and fileNewParallelConfig open the same parallel configuration
                    // dialog.
                    case "fileNew":
                        runNewParallelConfig();
                        break;
                    case "fileNewParallelConfig":
                        runNewParallelConfig();
                        break;
                    case "fileRestore":
                        runGUIRestore(string.Empty);
                        break;
                    case "fileBackup":
                        var backupHelper = new Vista.Controls.Generic.BackupRestoreHelper(smc);
                        backupHelper.PerformGUIBackup(this);
                        break;
                    case "fileExit":
                        this.Close();
                        break;
                    #endregion
                    #region View
                    case "saveLayoutDefault":
                        LayoutManager.SaveLayout(string.Empty, LayoutType.Default, getJanusManagerControls());
                        break;
                    case "loadDefaultLayout":
                        LayoutManager.LoadLayout(this, string.Empty, LayoutType.Default, getJanusManagerControls());
                        break;
                    case "vistaLayout1":
                        LayoutManager.LoadLayout(this, string.Empty, LayoutType.Vista, getJanusManagerControls());
                        break;
                    case "newCustomLayout":
                        // The input dialog starts with "New Layout"; saving happens only on OK,
                        // under whatever name the user typed.
                        var dialog = new Vista.Controls.Generic.DialogInput();
                        dialog.ShowKarats = false;
                        dialog.UserInput = "New Layout";
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                        {
                            LayoutManager.SaveLayout(dialog.UserInput, LayoutType.Custom, getJanusManagerControls());
                        }
                        break;
                    case "customLayoutDelete":
                        // Uses the layout captured when its submenu popped up; the question shows
                        // that name before DeleteLayout runs.
                        string confQuestion = string.Format("Are you sure you want to delete '{0}'?", currentCustomLayoutName);
                        DialogResult confDeleteResult = MessageBox.Show(this, confQuestion, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (confDeleteResult == DialogResult.Yes)
                        {
                            LayoutManager.DeleteLayout(currentCustomLayoutName);
                        }

                        break;
                    case "customLayoutRename":
                        var dialog2 = new Vista.Controls.Generic.DialogInput();
                        dialog2.ShowKarats = false;
                        dialog2.UserInput = "New Layout";
                        if (dialog2.ShowDialog(this) == DialogResult.OK)
                        {
                            LayoutManager.RenameLayout(currentCustomLayoutName, dialog2.UserInput);
                        }
                        break;
                    case "customLayoutLoad":
                        LayoutManager.LoadLayout(this, currentCustomLayoutName, LayoutType.Custom, getJanusManagerControls());
                        break;
                    #endregion
                    #region Server
                    case "serverConnect":
                        OnPropertyInfoClicked(new ServerConnectionInfo());
                        break;
                    case "serverSave":
                        // Runs asyncSave through the busy dialog with a null state object;
                        // asyncSave retries for as long as the user picks Retry.
                        Vista.Controls.Forms.BusyDialog.Show(this, new System.Threading.WaitCallback(asyncSave), "Saving System Data", 5, null);
                        break;
                    case "serverFrameSettings":
                        OnPropertyInfoClicked(new FrameSettingsInfo());
                        break;
                    case "serverStillServerSettings":
                        OnPropertyInfoClicked(new StillServerSettingsInfo());
                        break;
                    case "serverRestart":
                        // Restart is sent only while connected; the client then disconnects on its
                        // own side and does not wait for the frame to come back.
                        if (this.smc != null && this.smc.IsConnected)
                        {
                            DialogResult resultRestart = MessageBox.Show(this, "Are you sure you want to restart the current remote frame?", "Question",
                                                                         MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (resultRestart == DialogResult.Yes)
                            {
                                this.smc.ServerRestart();
                                this.smc.DisconnectFromServer();
                            }                            
                        }
                        break;
                    case "serverSyncToLocal":
                        {
                            string question = "Syncronizing from the remote server to your local computer will overwrite all configuration and user data on your " +
                                "local machine.\r\n\r\nAre you sure you want to continue?";            

                            // Button2 (No) is the default, so pressing Enter cancels an overwrite
                            // of local data.
                            DialogResult result = MessageBox.Show(this, question, "Confirmation", MessageBoxButtons.YesNo, 
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                            if (result != DialogResult.Yes)
                                return;

                            if (smc.SyncRemoteToLocal())
                            {
                                // The success notice is tied to the "SyncToLocalSucceeded" key, so
                                // a user who chose not to see it again gets no confirmation.
                                SmartMessageBox.Show(this, "Syncronization succeeded.", "Information", 
                                        RememberQuestion.DontShowAgain, MessageBoxIcon.Information, MessageBoxButtons.OK, "SyncToLocalSucceeded");
                            }
                            else
                            {
                                MessageBox.Show(this, "Syncronization failed.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }

                            break;
                        }
                    case "serverSyncToRemote":
                        {
                            string question = "Syncronizing from the local computer to the remote frame will overwrite all " +
                                "configuration and user data on the remote frame.\r\n\r\nAre you sure you want to continue?";

                            DialogResult result = MessageBox.Show(this, question, "Confirmation", MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                            if (result != DialogResult.Yes)
                                return;

                            if (smc.SyncLocalToRemote())
                            {
                                // Asked only after a successful sync; RememberMyResponse under
                                // "SyncToRemoteApplyOutputs" can replay an earlier answer without
                                // showing the dialog.
                                result = SmartMessageBox.Show(this, "Apply output configurations?\r\n\r\nThis may cause outputs to flicker momentarily as configuration is loaded.", "Question", RememberQuestion.RememberMyResponse,
                                    MessageBoxIcon.Question, MessageBoxButtons.YesNo, "SyncToRemoteApplyOutputs");
                                if (result == DialogResult.Yes)
                                {
                                    // Pushes each stored output configuration back to the hardware
                                    // by index; with a count of 4 this applies indices 0 to 3,
                                    // skipping any index whose config is null.
                                    int outputCount = smc.GetOutputCount(smc.CurrentAccessType);
                                    for (int i = 0; i < outputCount; i++)
                                    {
                                        OutputConfigBase outputConfig = this.smc.GetOutputConfig(smc.CurrentAccessType, i);
                                        if (outputConfig != null)
                                        {
                                            this.smc.ApplyOutputConfig(smc.CurrentAccessType, i, outputConfig);
                                        }
                                    }
                                }

                                SmartMessageBox.Show(this, "Syncronization succeeded.", "Information",
                                        RememberQuestion.DontShowAgain, MessageBoxIcon.Information, MessageBoxButtons.OK, "SyncToRemoteSucceeded");
                            }
                            else
                            {
                                MessageBox.Show(this, "Syncronization failed.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }

                            break;
                        }
                    case "debugReInitData":
                        if (this.smc != null)
                        {
                            // Rebuilds the demo hardware layer from the configuration for the
                            // current access type.
                            this.smc.CreateDemoHALFromConfiguration(smc.CurrentAccessType);
                        }
                        break;
                    case "debugStartLocalRemotingServer":
                        if (this.smc != null)
                        {
                            this.smc.TEST_StartupLocalSystemAsRemote();
                        }
                        break;
                    case "cmdDebugGeneric":
                        debugGeneric();
                        break;
                    case "debugLLDiag":
                        if (this.smc != null)
                        {
                            // Both diagnostics windows open only if the client returns a bus or
                            // manager; a null result does nothing.
                            var bus = this.smc.DIAG_GetBus();
                            if (bus != null)
                            {
                                var frm = new Vista.Controls.Diagnostics.LLDiag.MainForm();
                                frm.Startup(bus);
                                frm.Show();
                            }
                        }
                        break;
                    case "debugProductionTester":
                        if (this.smc != null)
                        {
                            var mgr = this.smc.DIAG_GetSystemMgr();
                            if (mgr != null)
                            {
                                var frm = new Vista.Controls.Diagnostics.SpiderDiagnosticsForm();
                                frm.Startup(mgr, null);
                                frm.Show();
                            }
                        }
                        break;
                    case "serverHotSync":
                        HotSyncDialog hotSyncDialog = new HotSyncDialog(smc);
                        hotSyncDialog.ShowDialog(this);
                        break;
                    #endregion
                    #region "Views"
                    case "resetLayouts":
                        {
                            string message = "Are you sure you want to permanently remove all UI layouts?";
                            var response = MessageBox.Show(this, message, "Confirmation Required",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (response == DialogResult.Yes)
                            {
                                // Returns false if any layout could not be removed; the success
                                // text says a restart is needed to finish.
                                var result = LayoutManager.ResetAllLayouts();
                                if (result)
                                {
                                    MessageBox.Show(this, "Successfully removed all layouts.  An application restart is required to complete the process.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                {
                                    MessageBox.Show(this, "Failed to remove one or more layouts.  Check alert viewer for additional information.", "Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            break;
                        }
                    #endregion
                    #region Routers
                    // Reached from the "Add New Router" item that routerMenuItem_Popup creates,
                    // which has no Click handler of its own. The new router is added as a one-item
                    // list and then opened in the property panel.
                    case "addNewRouter":
                        try
                        {
                            var frm = new NewRouterForm(smc);
                            if (frm.ShowDialog(this) == DialogResult.OK)
                            {
                                var routerData = frm.GetRouterData();

                                smc.AddRouters(smc.CurrentAccessType, new List<RouterData> { routerData });

                                OnPropertyInfoClicked(new RouterInfo(routerData));
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceQueue.Trace("Exception adding router: " + ex.Message, TracingLevel.Warning, this);
                        }
                        break;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                string traceMsg = string.Format("{0} processing command '{1}': {2}", ex.GetType().Name, e.Command.Key, ex.Message);
                TraceQueue.Trace(traceMsg, TracingLevel.Error, this);
            }
        }

        /// <summary>
        /// Shows the parallel configuration dialog modally, centred on this form, after Startup
        /// hands it the client.
        /// </summary>
        protected void runNewParallelConfig()
        {
            var dlg = new Vista.Controls.ParallelConfiguration.ParallelConfigurationDialog();
            dlg.StartPosition = FormStartPosition.CenterParent;
            dlg.Startup(this.smc);

            dlg.ShowDialog(this);
        }

        //save
        private void asyncSave(object state)
        {
            if (smc != null)
            {
                DialogResult saveResult = DialogResult.Retry;
                while (saveResult == DialogResult.Retry)
                {
                    bool saveOk = save();
                    if (!saveOk)
                    {
                        saveResult = MessageBox.Show("Failed to save system data.  Check alert viewer for more details.", "Failed to Save Data", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                    }
                    else
                    {
                        saveResult = DialogResult.OK;
                    }
                }
            }
        }

        /// <summary>
        /// Static, so it is shared by every MainForm instance; TryEnter means a second save never
        /// waits for one already running.
        /// </summary>
        private static object saveLock = new object();
        /// <summary>
        /// Returns smc.Save's result, or false when the client is null or Save throws. The finally
        /// releases the lock and then hides the icon even after an exception. A call that finds the
        /// lock taken reports success without saving.
        /// </summary>
        private bool save()
        {
            if (smc == null)
            {
                TraceQueue.Trace("Unable to save because SystemMgrClient instance is null.", Vista.Diagnostics.TracingLevel.Error, this);
                return false;
            }

            if (System.Threading.Monitor.TryEnter(saveLock))
            {
                try
                {
                    setSaveIconVisible(true);
                    return smc.Save(smc.CurrentAccessType);
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception saving system: " + ex.Message, Vista.Diagnostics.TracingLevel.Warning, this);
                    return false;
                }
                finally
                {
                    System.Threading.Monitor.Exit(saveLock);
                    setSaveIconVisible(false);
                }
            }
            else
            {
                //the lock was already locked, which means a save is still in progress.
                return true; //claim success, newer data will be saved during the initial save
            }
        }

        /// <summary>
        /// An empty file name lets the helper ask the user for a file; the startup path passes the
        /// name found on the command line instead.
        /// </summary>
        private void runGUIRestore(string restoreFileName)
        {
            var bkupResHelper = new Vista.Controls.Generic.BackupRestoreHelper(smc);
            bkupResHelper.PerformGUIRestore(this, restoreFileName);
        }

        private delegate void saveIconHandler(bool visible);
        /// <summary>
        /// Re-invokes itself on the UI thread when called from another thread, such as the save
        /// worker, then sets the indicator's Visible on the UI thread.
        /// </summary>
        private void setSaveIconVisible(bool visible)
        {
            if (this.InvokeRequired)
            {
                Object[] args = new Object[1];
                args[0] = visible;
                this.Invoke(new saveIconHandler(setSaveIconVisible), args);
            }
            else
            {
                this.pictureSaving.Visible = visible;
            }
        }
        #endregion

        #region Menu Events
        /// <summary>
        /// Routes popups by key to the handlers that rebuild or enable submenu items just before
        /// they are shown; keys not listed open their designer items unchanged.
        /// </summary>
        private void commandMgr_CommandPopup(object sender, CommandEventArgs e)
        {
            Vista.Diagnostics.TraceQueue.Trace("Running popup: " + e.Command.Key, Vista.Diagnostics.TracingLevel.Success, this);

            switch (e.Command.Key)
            {
                case "server":
                    this.server_Popup(sender, e);
                    break;
                case "view":
                    this.view_Popup(sender, e);
                    break;
                case "customLayout":
                    this.customLayout_Popup(sender, e);
                    break;
                case "frameConfigs":
                    this.frameConfigMenuItem_Popup(sender, e);
                    break;
                case "routers":
                    this.routerMenuItem_Popup(sender, e);
                    break;
                case "autoMap":
                    this.autoMapMenuItem_Popup(sender, e);
                    break;
                case "tools":
                    this.toolsMenuItem_Popup(sender, e);
                    break;
            }

            return;
        }

        /// <summary>
        /// Adjusts the tools menu on each opening: the mobile install item is always disabled, and
        /// each item is touched only if the menu actually contains it.
        /// </summary>
        protected void toolsMenuItem_Popup(object sender, CommandEventArgs e)
        {
            var uiCommand = e.Command;

            if (uiCommand.Commands.Contains(toolsMobileInstall.Key))
            {
                uiCommand.Commands[toolsMobileInstall.Key].IsEnabled = false;
            }

            // Diagnostics and real-time protection stay disabled while the hardware type is
            // Virtual, the all-software system with no hardware to diagnose.
            HardwareType hType = smc.GetHardwareType(smc.CurrentAccessType);
            if(uiCommand.Commands.Contains(toolsUserDiagnostics.Key))
            {
                bool isEnabled = (hType == HardwareType.Virtual) ? false : true;
                uiCommand.Commands[toolsUserDiagnostics.Key].IsEnabled = isEnabled;
            }

            if(uiCommand.Commands.Contains(toolsRealTimeProtection.Key))
            {
                bool isEnabled = (hType == HardwareType.Virtual) ? false : true;
                uiCommand.Commands[toolsRealTimeProtection.Key].IsEnabled = isEnabled;
            }

            // An empty frame-config submenu gets a placeholder item added, so it still shows as a
            // cascading menu with something in it; the placeholder is added to the designer's
            // frameConfigs command.
            if (uiCommand.Commands.Contains(frameConfigs.Key))
            {
                var commandMenu = uiCommand.Commands[frameConfigs.Key];
                if (commandMenu.Commands.Count == 0)
                {
                    frameConfigs.Commands.Add(new UICommand("toolsFrameConfigPlaceHolder", "PlaceHolder"));
                }
            }
        }

        /// <summary>
        /// Rebuilds the auto-map submenu on every opening: it removes old items and unhooks their
        /// Click handlers so handlers do not pile up. It then adds an "All Data Types" item with no
        /// Tag, a separator, and one item per RegTypes value tagged with that value, and finally
        /// re-arms allowDataAutoMap.
        /// </summary>
        protected void autoMapMenuItem_Popup(object sender, CommandEventArgs e)
        {
            var uiCommand = e.Command;
            if (uiCommand != null)
            {
                while (uiCommand.Commands.Count > 0)
                {
                    var command = uiCommand.Commands[0];
                    command.Click -= new CommandEventHandler(autoMapMenuItem_Click);
                    uiCommand.Commands.Remove(command);
                }

                UICommand cmd = new UICommand("autoMapAll", "All Data Types");
                cmd.Click += new CommandEventHandler(autoMapMenuItem_Click);
                uiCommand.Commands.Add(cmd);

                uiCommand.Commands.Add(new UICommand("-", "-", CommandType.Separator));

                Array values = Enum.GetValues(typeof(RegTypes));
                // Array.Sort on enum values orders them by their underlying numeric value, so the
                // items follow enum order, not display-name order.
                Array.Sort(values);
                foreach (RegTypes rType in values)
                {
                    UICommand command = new UICommand("autoMap" + rType.ToString(), RegisterDataMap.GetRegTypeName(rType));
                    command.Tag = rType;
                    command.Click += new CommandEventHandler(autoMapMenuItem_Click);
                    uiCommand.Commands.Add(command);
                }

                allowDataAutoMap = true;
            }
        }
        #endregion	

        #region Removal of Unused Scripts/Input Configs
        /// <summary>
        /// Removes any scripts not recursively linked back to command keys.
        /// </summary>
        /// <returns></returns>
        protected int removeUnusedScriptFiles()
        {
            try
            {
                var commandKeys = this.smc.GetCommandKeys(this.smc.CurrentAccessType);
                var scriptFiles = this.smc.GetScripts(this.smc.CurrentAccessType);

                var inUseScripts = new List<int>();
                foreach (CommandKeyScript scr in commandKeys.Values)
                {
                    inUseScripts.Add(scr.ScriptID);
                }

                // IDs are collected first and removed afterwards, so the scripts collection is
                // never changed while it is being enumerated.
                var removeScripts = new List<int>();
                foreach (ScriptFile scriptFile in scriptFiles.Values)
                {
                    if (!inUseScripts.Contains(scriptFile.ID))
                    {
                        removeScripts.Add(scriptFile.ID);
                    }
                }

                foreach (int scrToRemove in removeScripts)
                {
                    this.smc.RemoveScript(smc.CurrentAccessType, scrToRemove);
                }

                TraceQueue.Trace(string.Format("Removed {0} scripts", removeScripts.Count), 
                    Vista.Diagnostics.TracingLevel.Success, this);
                    
                return removeScripts.Count;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception removing unused scripts: " + ex.Message, Vista.Diagnostics.TracingLevel.Error, this);
                return -1;
            }   
        }

        /// <summary>
        /// Removes any input configuration which is not assigned to a source.
        /// </summary>
        /// <returns></returns>
        protected int removeUnusedInputConfigs()
        {
            try
            {
                var sources = this.smc.GetSources(this.smc.CurrentAccessType);
                var inputConfigs = this.smc.GetInputConfigs(this.smc.CurrentAccessType);

                var inUseConfigs = new List<int>();
                foreach (Source source in sources)
                {
                    if (!inUseConfigs.Contains(source.InputConfigID))
                    {
                        inUseConfigs.Add(source.InputConfigID);
                    }
                }

                var removeConfigs = new List<int>();
                foreach (InputConfig inputConfig in inputConfigs)
                {
                    if (!inUseConfigs.Contains(inputConfig.ID))
                    {
                        removeConfigs.Add(inputConfig.ID);
                    }
                }

                foreach (int inputConfigToRemove in removeConfigs)
                {
                    this.smc.RemoveInputConfig(smc.CurrentAccessType, inputConfigToRemove);
                }

                TraceQueue.Trace(string.Format("Removed {0} input configs", removeConfigs.Count), 
                    Vista.Diagnostics.TracingLevel.Success, this);

                return removeConfigs.Count;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception removing unused input configs: " + ex.Message, 
                    Vista.Diagnostics.TracingLevel.Error, this);
                return -1;
            }
        }
        #endregion


        /// <summary>
        /// Runs only after a popup has re-armed allowDataAutoMap, and disarms it at once. A Tag
        /// holding a RegTypes resets that one list; any other Tag resets all types. The
        /// confirmation uses the "autoMapRegisterType" remember key for both cases, so a remembered
        /// answer applies to either.
        /// </summary>
        protected void autoMapMenuItem_Click(object sender, CommandEventArgs e)
        {
            UICommand cmd = e.Command;
            if (cmd == null || smc == null || !allowDataAutoMap) return;

            // Prevent this function from being called while its still in progress.
            allowDataAutoMap = false; 

            List<RegTypes> regTypes = new List<RegTypes>();
			string msg;
			if (cmd.Tag is RegTypes)
			{
				RegTypes r = (RegTypes)cmd.Tag;
				msg = string.Format("Are you sure you want to reset the list of {0}?", RegisterDataMap.GetRegTypeName(r));
				regTypes.Add(r);
			}
			else
			{
				msg = "Are you sure you want to reset all data register lists?";
				foreach (RegTypes r in Enum.GetValues(typeof(RegTypes)))
					regTypes.Add(r);
			}
			DialogResult res = SmartMessageBox.Show(this, msg, "Confirmation", RememberQuestion.RememberMyResponse, MessageBoxIcon.Question, MessageBoxButtons.YesNo, "autoMapRegisterType"); 
	        // Declining returns with allowDataAutoMap still false, so the menu must be reopened
	        // before another try.
	        if (res != DialogResult.Yes)
                return;

            bool anyErrors = false;
            StringBuilder sb = new StringBuilder();
            // Each type is attempted even if an earlier one failed. Each line is the name padded
            // with dots to 30 characters plus the result, e.g. "Sources" becomes "Sources"
            // followed by 23 dots and " Success".
            foreach (RegTypes r in regTypes)
            {
                sb.Append(RegisterDataMap.GetRegTypeName(r).PadRight(30, '.'));
                try
                {
                    smc.RegisterDataAutoMap(smc.CurrentAccessType, r);
                    sb.Append(" Success\r\n");
                }
                catch (Exception exc)
                {
                    anyErrors = true;
                    sb.Append(" Failed\r\n");
					TraceQueue.Trace("Exception autoMapping register type: " + exc.Message, TracingLevel.Error, this);
                }
            }
			// The header is inserted at position 0 after the loop, once the overall outcome is
			// known.
			if (anyErrors)
			{
				sb.Insert(0, "One or more errors occurred resetting the data register list(s)\r\n\r\n");
				MessageBox.Show(this, sb.ToString(), "Completed with Error(s)", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
                sb.Insert(0, "Successfully reset data register list(s)\r\n\r\n");
				MessageBox.Show(this, sb.ToString(), "Completed Successfully", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
        }

		/// <summary>
		/// Rebuilds the router submenu on each opening. A null router list leaves it empty.
		/// Otherwise it adds "Add New Router", a separator and one item per router keyed by the
		/// router's ID, whose click opens that router's RouterInfo.
		/// </summary>
		protected void routerMenuItem_Popup(object sender, CommandEventArgs e)
		{
			UICommand cmd = e.Command;
			if (cmd == null || smc == null)
				return;

			// Cleared before the fetch, so a null list from the client leaves an empty menu
			// instead of stale entries.
			cmd.Commands.Clear();
			List<Vista.Peripherals.Routers.RouterData> rl = smc.GetRouters(smc.CurrentAccessType);
			if (rl == null)
				return;

			UICommand newButton = new UICommand("addNewRouter", "Add New Router");
			newButton.Tag = rl;
			cmd.Commands.Add(newButton);
			cmd.Commands.Add(new UICommand("-", "-", CommandType.Separator));
			foreach (Vista.Peripherals.Routers.RouterData r in rl)
			{
				UICommand rCmd = new UICommand(r.ID.ToString(), r.Name);
				rCmd.Tag = new RouterInfo(r);
				rCmd.Click += new CommandEventHandler(infoMenuItem_Click);
				cmd.Commands.Add(rCmd);
			}
		}

		/// <summary>
		/// Lists frame configs in sorted-list order. The Tag records the item's position and the
		/// frame ID: frame IDs 2 and 5 give "Frame 2" tagged (0, 2) and "Frame 5" tagged (1, 5).
		/// </summary>
		protected void frameConfigMenuItem_Popup(object sender, CommandEventArgs e)
		{
			UICommand cmd = e.Command;
			if (cmd == null || smc == null)
				return;

			cmd.Commands.Clear();
			SortedList<int, FrameConfig> list = smc.GetFrameConfigs(smc.CurrentAccessType);
			if (list == null)
				return;
			int index = 0;
			foreach (FrameConfig cfg in list.Values)
			{	
				string name = "Frame " + cfg.FrameID;
				UICommand fCmd = new UICommand(name, name);
				fCmd.Tag = new FrameConfigInfo(index++, cfg.FrameID);
				fCmd.Click += new CommandEventHandler(infoMenuItem_Click);
				cmd.Commands.Add(fCmd);
			}
		}

        private void infoMenuItem_Click(object sender, CommandEventArgs e)
        {
            // Shared by router and frame items; a Tag that is not an InfoBase reaches subscribers
            // as null.
            OnPropertyInfoClicked(e.Command.Tag as InfoBase); 
        }
        
        /// <summary>
        /// View items are keyed by panel name, so FindPanel locates the panel. A closed panel is
        /// reopened along with its parent if that is closed too, then activated; an open panel is
        /// closed.
        /// </summary>
        private void viewPanel_Click(object sender, CommandEventArgs e)
        {
			if (!viewPanelLatch)
				return;
			viewPanelLatch = false;

            UIPanelBase panel = panelMgr.FindPanel(e.Command.Key);
            if (panel != null)
            {
                if (panel.Closed)
                {
                    panel.Closed = false;
                    UIPanelBase grandParent = panel.Parent as UIPanelBase;
                    if (grandParent != null && grandParent.Closed)
                        grandParent.Closed = false;
                    panel.Activate();
                }
                else
                    panel.Closed = true;
            }
        }

		private void server_Popup(object sender, CommandEventArgs e)
		{
            // "Connected" means a live connection that is not Local; the items below that need a
            // remote frame use it, while frame settings stay enabled in every mode.
            bool connected = (smc != null && smc.IsConnected && smc.CurrentAccessType != AccessType.Local);

            try
            {
                // Reads the server menu from the "mainMenu" bar instead of e.Command; a missing
                // bar or command throws and is traced at Information level.
                UICommand server = commandMgr.CommandBars["mainMenu"].Commands["server"];
                if (server.Commands.Contains(serverRestart.Key))
                    server.Commands[serverRestart.Key].IsEnabled = connected;
                if (server.Commands.Contains(serverFrameSettings.Key))
                    server.Commands[serverFrameSettings.Key].IsEnabled = true;
                if (server.Commands.Contains(serverStillServerSettings.Key))
                    server.Commands[serverStillServerSettings.Key].IsEnabled = connected;
                if (server.Commands.Contains(serverSyncToLocal.Key))
                    server.Commands[serverSyncToLocal.Key].IsEnabled = connected;
                if (server.Commands.Contains(serverSyncToRemote.Key))
                    server.Commands[serverSyncToRemote.Key].IsEnabled = connected;
                if (server.Commands.Contains(toolsEdidManager.Key))
                    server.Commands[toolsEdidManager.Key].IsEnabled = connected;
                if (server.Commands.Contains(serverHotSync.Key))
                    server.Commands[serverHotSync.Key].IsEnabled = connected;
            }
            catch (Exception exc)
            {
                TraceQueue.Trace("Exception in server menu popup: " + exc.Message, TracingLevel.Information);
            }
		}

        /// <summary>
        /// Arms viewPanelLatch and syncs each item's check mark with its panel's Visible value.
        /// Panels whose close button is set to False have no item and are skipped. A failure on one
        /// panel is traced and the others continue.
        /// </summary>
        private void view_Popup(object sender, CommandEventArgs e)
        {
            try
			{
				viewPanelLatch = true;
                ArrayList panelList = new ArrayList();
                getPanels(panelMgr, ref panelList);

                foreach (UIPanelBase panel in panelList)
                {
                    try
                    {
                        if (panel.CloseButtonVisible != Janus.Windows.UI.InheritableBoolean.False &&
                            e.Command.Commands.Contains(panel.Name))
                        {
                            UICommand cmd = e.Command.Commands[panel.Name];
                            if (cmd != null)
                                cmd.IsChecked = panel.Visible;
                        }
                    }
                    catch (Exception exc)
                    {
                        string name = (panel == null) ? "Unknown" : panel.Name;
						TraceQueue.Trace(string.Format("Exception populating view menu item {0}: {1}", name, exc.Message), TracingLevel.Error, this);
                    }
                }
            }
            catch (Exception exc)
            {
				TraceQueue.Trace("Exception populating view menu: " + exc.Message, TracingLevel.Error, this);
            }
        }

        /// <summary>
        /// Returns null when either the "mainMenu" bar or its "view" command is missing;
        /// generateViewMenu then traces an error and leaves the menu alone.
        /// </summary>
        private UICommand  getViewMenu()
        {
            if (commandMgr.CommandBars.Contains("mainMenu") && commandMgr.CommandBars["mainMenu"].Commands.Contains("view"))
                return commandMgr.CommandBars["mainMenu"].Commands["view"];
            else
                return null;
        }

        /// <summary>
        /// Clears the View menu, unhooking the old Click handlers, then adds one item per panel
        /// that is not disposed and whose close button is not set to False. Each item takes the
        /// panel's name as key and its text and icons, is checked when the panel is not closed, and
        /// is inserted in text order.
        /// </summary>
        private void generateViewMenu()
        {
            UICommand viewMenu = getViewMenu();
            if (viewMenu == null)
            {
				TraceQueue.Trace("Failed to generate ViewMenu.", TracingLevel.Error, this);
                return;
            }

			TraceQueue.Trace("Generating view menu", TracingLevel.Success, this);

            //remove existing view menu items
            UICommand cmd;
            while (viewMenu.Commands.Count > 0)
            {
                cmd = viewMenu.Commands[0];
                cmd.Click -= new CommandEventHandler(viewPanel_Click);
                viewMenu.Commands.Remove(cmd);
            }

            //generate new view menu items
            ArrayList panelList = new ArrayList();
            getPanels(panelMgr, ref panelList);

            foreach (UIPanelBase panel in panelList)
            {
                try
                {
                    if (panel.IsDisposed)
                        continue;

                    if (panel.CloseButtonVisible != Janus.Windows.UI.InheritableBoolean.False)
                    {
                        UICommand viewMenuItem = new UICommand(panel.Name, panel.Text, CommandType.Command);
                        viewMenuItem.Checked = (panel.Closed == true) ? Janus.Windows.UI.InheritableBoolean.False : Janus.Windows.UI.InheritableBoolean.True;
                        viewMenuItem.ImageIndex = panel.ImageIndex;
                        viewMenuItem.LargeImageIndex = panel.LargeImageIndex;
                        viewMenuItem.Click += new CommandEventHandler(viewPanel_Click);

                        //sort order (range operation)
                        bool added = false;
                        // Insertion by ordinal char comparison, so uppercase sorts before
                        // lowercase. Inserting "Sources" into ["Scripts", "Stills"]: "Scripts"
                        // matches 1 char and 'o' > 'c', so no insert; "Stills" matches 1 char and
                        // 'o' < 't', so it goes in at index 1. A text that is a prefix of an
                        // existing one goes before it.
                        for (int i = 0; i < viewMenu.Commands.Count; i++)
                        {
                            int stringIndex = 0;
                            UICommand compCmd = viewMenu.Commands[i];
                            while (stringIndex < viewMenuItem.Text.Length &&
                                stringIndex < compCmd.Text.Length &&
                                viewMenuItem.Text[stringIndex] == compCmd.Text[stringIndex])
                            {
                                stringIndex++;
                            }

                            if (viewMenuItem.Text != string.Empty &&
                                (stringIndex == viewMenuItem.Text.Length ||
                                 (stringIndex < compCmd.Text.Length && viewMenuItem.Text[stringIndex] < compCmd.Text[stringIndex])))
                            {
                                viewMenu.Commands.Insert(i, viewMenuItem);
                                added = true;
                                break;
                            }
                        }
                        // Items with empty text never satisfy the test above, so they are always
                        // appended at the end.
                        if (!added)
                            viewMenu.Commands.Insert(viewMenu.Commands.Count, viewMenuItem);                                            
                    }
                }
                catch (Exception exc)
                {
					TraceQueue.Trace("Exception generating view menu: " + exc.Message, TracingLevel.Error, this);
                }
            }
        }

        //This function adds any objects of type UIPanel to panelList, including panels
        //within a UIPanelGroup, within a UIPanelGroup.  So, given a panel manager, this function
        //will return all UIPanels simply by specifying the panel list and the panel manager 
        //as the first 2 arguments
        private void getPanels(object root, ref ArrayList panelList)
        {
            if (root is UIPanelManager)
            {
                foreach (UIPanelBase panel in ((UIPanelManager)root).Panels)
                {
                    getPanels(panel, ref panelList);
                }
            }
            else if (root is UIPanelGroup)
            {
                foreach (UIPanelBase panel in ((UIPanelGroup)root).Panels)
                {
                    getPanels(panel, ref panelList);
                }
            }
            else if (root is UIPanel)
            {
                if (!panelList.Contains(root))
                panelList.Add(root);
            }
        }

        /// <summary>
        /// Always two entries, command manager first and panel manager second; every LayoutManager
        /// call receives them in this order.
        /// </summary>
        private Component[] getJanusManagerControls()
        {
            Component[] components = new Component[2];
            components[0] = commandMgr;
            components[1] = panelMgr;
            return components;
        }

        /// <summary>
        /// With a live remote connection the CloseDialog may cancel the close. Otherwise the
        /// default layout is saved, and then shutdown runs under a busy dialog while the form
        /// hides. When the client is already null the form closes with none of this.
        /// </summary>
        private void onClose(object sender, CancelEventArgs e)
        {
            if (smc != null)
            {
                if (smc.IsConnected && smc.CurrentAccessType != AccessType.Local)
                {
                    CloseDialog dlg = new CloseDialog();
                    dlg.SystemMgrClient = smc;
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    if (dlg.ShowDialog(this) == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                Layouts.LayoutManager.SaveLayout(string.Empty, Layouts.LayoutType.Default, getJanusManagerControls());

                BusyDialog.Show(this, new WaitCallback(shutdown), "Saving and Shutting Down", 5, null);
                this.Hide();
            }
        }

        /// <summary>
        /// Depth-first: removes index 0 until empty, recursing into any item with children before
        /// removing and disposing it, so every descendant is disposed.
        /// </summary>
        private void clearSubCommands(UICommand rootObject)
        {
            if (rootObject == null)
                return;

            while (rootObject.Commands.Count > 0)
            {
                UICommand cmd = rootObject.Commands[0];
                if (cmd.Commands != null && cmd.Commands.Count > 0)
                    clearSubCommands(cmd);
                rootObject.Commands.Remove(cmd);
                cmd.Dispose();
            }
        }

        /*Dynically find and create custom layout menu items*/
        private void customLayout_Popup(object sender, CommandEventArgs e)
        {
            UICommand cmd = e.Command;

            //remove any existing custom menu items
            int index = 0;
            while (index < cmd.Commands.Count)
            {
                UICommand subCmd = cmd.Commands[index];
                if (subCmd.CommandType == CommandType.Separator ||
                     string.Compare(subCmd.Key, newCustomLayout.Key, false) == 0)
                {
                    index++;
                    continue;
                }
                // Clear rather than clearSubCommands, so the shared rename, delete and load
                // commands are detached but not disposed; they are added again below.
                subCmd.Commands.Clear();
                cmd.Commands.Remove(subCmd);
            }

            // Each saved custom layout gets a submenu holding the same three shared commands. Its
            // popup records the layout name, so those commands know which layout they act on.
            foreach (string name in Layouts.LayoutManager.GetCustomLayouts())
            {
                UICommand subcmd = new UICommand(name, name);
                subcmd.Popup += new CommandEventHandler(customFile_PopupEvent);
                cmd.Commands.Add(subcmd);

                clearSubCommands(subcmd);
                subcmd.Commands.Add(this.customLayoutRename);
                subcmd.Commands.Add(this.customLayoutDelete);
                subcmd.Commands.Add(this.customLayoutLoad);
            }
        }

        private void customFile_PopupEvent(object sender, CommandEventArgs e)
        {
            // Captures the submenu's Text, which equals the layout name it was created with in
            // customLayout_Popup.
            currentCustomLayoutName = e.Command.Text;
        }

        /// <summary>
        /// Marshals to the UI thread, since it can be called from Startup. Local access shows "Not
        /// Connected" in red with image 12; any other access type shows the server IP in green with
        /// image 11.
        /// </summary>
        private void updateServerConnectionStatus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateServerConnectionStatus));
                return;
            }

            statusBar.Panels["currentServer"].Text = 
                (smc.CurrentAccessType == AccessType.Local) ?
                 "Not Connected" : "Connected: " + smc.RemotingClient.CurrentServerIP;
            statusBar.Panels["currentServer"].FormatStyle.ForeColor = 
                (smc.CurrentAccessType == AccessType.Local) ?
                 Color.Red : Color.Green;
            statusBar.Panels["currentServer"].ImageIndex =
                (smc.CurrentAccessType == AccessType.Local) ?
                 12 : 11;
        }

        #region AdvancedWeek1 event handlers

        /// <summary>
        /// Offers the key to each router control that consumes global keys, in order; the first to
        /// return true marks it handled and the rest are skipped.
        /// </summary>
        private void MainFormWeek1_KeyDown(object sender, KeyEventArgs e)
        {
            foreach (IControl control in messageRouter.Controls)
            {
                if (control is IControlGlobalKeyConsumer)
                {
                    if (((IControlGlobalKeyConsumer)control).GlobalKeyHandler(e))
                    {
                        e.Handled = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Marshals to the UI thread, then warns only when the client still reports Remote or Still
        /// access; the "ServerConnectionLost" key allows the warning to be suppressed.
        /// </summary>
        private void smc_ConnectionLost(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                object[] args = { sender, e };
                Invoke(new EventHandler(smc_ConnectionLost), args);
            }
            else if (smc != null &&
                    (smc.CurrentAccessType == AccessType.Remote || smc.CurrentAccessType == AccessType.Still))
            {
                SmartMessageBox.Show(this, "Connection to remote system has been unexpectedly disconnected.\n" +
                    "\r\n\rAdvanced has automatically switched to local mode.",
                    "Remote Frame List",
                    RememberQuestion.DontShowAgain,
                    MessageBoxIcon.Warning,
                    MessageBoxButtons.OK, "ServerConnectionLost");
            }
        }

        /// <summary>
        /// Control instances are named by their Name property, other components by their type name;
        /// used only in trace messages.
        /// </summary>
        private string getComponentName(IControl component)
        {
            Control control = component as Control;
            if (control != null)
                return control.Name;
            else
                return component.GetType().Name;
        }

        private void commandMgr_LayoutLoad(object sender, EventArgs e)
        {
            generateViewMenu();
        }

        /// <summary>
        /// Stores the script through the client and keeps the revision it returns, then tells every
        /// script consumer. A consumer that throws is traced and the rest are still notified.
        /// </summary>
        private void MainForm_ScriptEdited(object sender, ScriptFile scriptFile)
        {
            scriptFile.Revision = smc.SetScript(smc.CurrentAccessType, scriptFile);

            // notify controls of script file change
            foreach (IControl control in messageRouter.Controls)
            {
                if (control is IControlScriptConsumer)
                {
                    try
                    {
                        ((IControlScriptConsumer)control).ScriptFileChangedHandler(scriptFile);
                    }
                    catch
                    {
                        TraceQueue.Trace("Exception in RemoteExecuteCompleteHandler for control: " + getComponentName(control), TracingLevel.Information);
                    }
                }
            }
        }

        private void MainFormWeek1_Load(object sender, EventArgs e)
        {
            this.BringToFront();
            // Publishes the loaded event with a null payload on the property panel's event
            // aggregator once the form has loaded.
            propertyPanelDisplay1.EventAggregator.GetEvent<Vista.Controls.ApplicationLoadedEvent>().Publish(null);
        }

        /// <summary>
        /// Runs under the busy dialog started by onClose. Saving comes first because it needs the
        /// client, then the router shuts down, then the client shuts down and is set to null; a
        /// client exception is traced, not thrown.
        /// </summary>
        private void shutdown(object state)
        {
            save();

            if (messageRouter != null)
                messageRouter.Shutdown();

            //shutdown systemmanager
            try
            {
                if (smc != null)
                {
                    smc.Shutdown();
                    smc = null;
                }
            }
            catch (Exception e)
            {
				TraceQueue.Trace("Exception shutting down SystemMgrClient: " + e.Message, TracingLevel.Error, this);
            }

        }

        /// <summary>
        /// Add generic code as needed for testing
        /// </summary>
        private void debugGeneric()
        {
            // Works on script 0, creating one with five cues if the client returns none. It then
            // ensures a source element starting at cue 1, layer 2 with a slave config on layer 3,
            // and writes the script back.
            ScriptFile script = smc.GetScript(smc.CurrentAccessType, 0);
            if (script == null)
            {
                script = new ScriptFile();
                for (int i = 0; i < 5; i++)
                    script.AddCueData(0);
            }

            smc.ViewScriptID = 0;

            ElementSource elSource = script.GetElement(1, 2) as ElementSource;
            if (elSource == null)
            {
                elSource = new ElementSource();
                elSource.StartCue = 1;
                elSource.StartLayer = 2;
                script.AddElement(elSource);
            }

            if (elSource.Slaves.Count == 0)
                elSource.Slaves.Add(3, new SlaveLayerConfig(3));

            smc.SetScript(smc.CurrentAccessType, script);
        }

        private void realTimeMonitor_RealTimeConfigurationRequested(object sender, EventArgs e)
        {
            // Raises the real-time configuration command through the same dispatch as the menu,
            // using the command's key to select the case.
            commandMgr_CommandClick(this, new CommandEventArgs(toolsRealTimeProtection1));
        }

        private void realTimeMonitor_UserDiagnosticsRequested(object sender, EventArgs e)
        {
            commandMgr_CommandClick(this, new CommandEventArgs(toolsUserDiagnostics1));
        }

        /// <summary>
        /// Stops flashing once the alert panel is docked and selected. Otherwise, on "on" phases
        /// while flashing, it draws the tab dark red and bold, and on every other tick it restores
        /// the panel manager's default tab colour and normal weight.
        /// </summary>
        private void timerUIFlash_Tick(object sender, EventArgs e)
        {
            uiFlashOn = !uiFlashOn;
            if (uipAlerts.DockState == PanelDockState.Docked &&
                uipAlerts.ParentGroup != null &&
                uipAlerts.ParentGroup.SelectedPanel == uipAlerts)
            {
                flashingAlertViewerTab = false;
            }

            if (uiFlashOn && flashingAlertViewerTab)
            {
                uipAlerts.TabStateStyles.FormatStyle.ForeColor = Color.DarkRed;
                uipAlerts.TabStateStyles.FormatStyle.FontBold = Janus.Windows.UI.TriState.True;
            }
            else
            {
                uipAlerts.TabStateStyles.FormatStyle.ForeColor = UIPanelManager.GetDefaultColor(Janus.Windows.UI.Dock.PanelColors.TabText, panelMgr.VisualStyle, panelMgr.UseThemes);
                uipAlerts.TabStateStyles.FormatStyle.FontBold = Janus.Windows.UI.TriState.False;
            }
        }

        private void panelMgr_PanelActivated(object sender, PanelActionEventArgs e)
        {
            if (e.Panel == uipAlerts)
            {
                flashingAlertViewerTab = false;
            }
        }

        private void TraceQueue_TracePosted(object sender, TracingEvent e)
        {
            serverOrLocalTracePosted(e);
        }

        private void smc_RemoteTracePosted(object sender, TracingEvent e)
        {
            serverOrLocalTracePosted(e);
        }

        /// <summary>
        /// Shared by local and remote traces. It starts the flash only for events whose level is at
        /// or below the user's FlashAlertsTabOnEventLevel in the enum order, and only while the
        /// alert panel is docked in a group that has another panel selected.
        /// </summary>
        private void serverOrLocalTracePosted(TracingEvent e)
        {
            if (e != null &&
                e.Level <= GlobalSettings.User.FlashAlertsTabOnEventLevel &&
                uipAlerts.DockState == PanelDockState.Docked &&
                uipAlerts.ParentGroup != null && uipAlerts.ParentGroup.SelectedPanel != uipAlerts)
            {
                flashingAlertViewerTab = true;
            }
        }

        #endregion

        #region IControlDrawingDataUpdateConsumer Members
        /// <summary>
        /// The clock takes the time of day from the data and today's date from the local machine:
        /// TimeOfDay 14:05:30 shows as 14:05 or 2:05 PM depending on culture. Fractions of a second
        /// are dropped.
        /// </summary>
        public void OnDrawingDataUpdate(DrawingData data)
        {
            UIStatusBarPanel timePanel = statusBar.Panels["time"];
            if (timePanel != null)
            {
                DateTime nowLocal = DateTime.Now;
                TimeSpan updatedTimeOfDay = data.TimeOfDay;
                DateTime updatedDateTime = new DateTime(nowLocal.Year, nowLocal.Month, nowLocal.Day,
                                    updatedTimeOfDay.Hours, updatedTimeOfDay.Minutes, updatedTimeOfDay.Seconds, DateTimeKind.Local);
                timePanel.Text = updatedDateTime.ToShortTimeString();
            }

            //now read the DataIOStillServerConnected set by the systemmanager
            if (!lastStillServerConnected.HasValue || ((bool)lastStillServerConnected) != data.DataIOStillServerConnected )
            {
                lastStillServerConnected = data.DataIOStillServerConnected;

                UIStatusBarPanel panel = this.statusBar.Panels["stillServerConnection"];
                if (panel != null)
                {
                    if (data.DataIOStillServerConnected)
                    {
                        panel.Text = "Still Server: Connected";
                        panel.FormatStyle.ForeColor = Color.FromArgb(19, 146, 13);
                    }
                    else
                    {
                        panel.Text = "Still Server: Not Connected";
                        panel.FormatStyle.ForeColor = Color.FromArgb(227, 92, 47);
                    }
                }
            }

        }
        #endregion

        #region IControl Members

        /// <summary>
        /// The passed client is not stored; the form keeps its own and only refreshes the
        /// connection status.
        /// </summary>
        public void Startup(SystemMgrClient smc)
        {
            updateServerConnectionStatus();
        }

        public void Shutdown()
        {
            return;
        }

        #endregion

        #region IControlPropertyInfoProvider Members

        /// <summary>
        /// Backing delegate for PropertyInfoClicked; the custom add and remove accessors combine
        /// and remove handlers on it.
        /// </summary>
        private PropertyInfoHandler b;

        public event PropertyInfoHandler PropertyInfoClicked
        {
            add { b += value; }
            remove { b -= value; }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed; handlers receive this form as sender
        /// together with the info object.
        /// </summary>
        protected void OnPropertyInfoClicked(InfoBase info)
        {
            if (b != null)
                b(this, info);
        }

        #endregion

        #region IControlUserOptionsChangedConsumer Members

        /// <summary>
        /// Refreshes the real-time protection panel from the user settings for this client, showing
        /// the status enum's name, green when Enabled and orange otherwise; skipped when the status
        /// bar has no such panel.
        /// </summary>
        public void OnUserOptionsChanged()
        {
            if (statusBar.Panels.Contains("realTimeProtection"))
            {
                UIStatusBarPanel panel = statusBar.Panels["realTimeProtection"];
                if (panel != null)
                {
                    RealTimeProtectionStatus status = GlobalSettings.User.GetRealTimeProtectionStatus(this.smc);
                    panel.Text = "RealTime Protection: " + status;
                    if (status == RealTimeProtectionStatus.Enabled)
                        panel.FormatStyle.ForeColor = Color.FromArgb(19, 146, 13);  //dark green
                    else
                        panel.FormatStyle.ForeColor = Color.FromArgb(227, 92, 47);  //orange
                }
            }
        }

        #endregion

        #region IControlFileChangedConsumer Members

        /// <summary>
        /// Forwards the change to ThumbnailManager; any exception is traced and not thrown.
        /// </summary>
        public void OnFileChanged(FileChangedArgs e)
        {
            try
            {
                ThumbnailManager.OnFileChanged(e);
            }
            catch
            {
                TraceQueue.Trace("Exception updating thumbnail manager", TracingLevel.Error, this);
            }
        }

        #endregion
	}
}
