namespace Advanced
{
	partial class MainForm
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory1 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory2 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory3 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory4 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory5 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory6 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory7 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory8 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			Janus.Windows.UI.StatusBar.UIStatusBarPanel uiStatusBarPanel1 = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			Janus.Windows.UI.StatusBar.UIStatusBarPanel uiStatusBarPanel2 = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			Janus.Windows.UI.StatusBar.UIStatusBarPanel uiStatusBarPanel3 = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			Janus.Windows.UI.StatusBar.UIStatusBarPanel uiStatusBarPanel4 = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			Janus.Windows.UI.StatusBar.UIStatusBarPanel uiStatusBarPanel5 = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			Janus.Windows.UI.StatusBar.UIStatusBarPanel uiStatusBarPanel6 = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			this.pictureSaving = new System.Windows.Forms.PictureBox();
			this.panelMgr = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
			this.smallIcons = new System.Windows.Forms.ImageList(this.components);
			this.uipXYPanelDisplay = new Janus.Windows.UI.Dock.UIPanel();
			this.uipXYPanelDisplayContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.routerXYElementHost = new System.Windows.Forms.Integration.ElementHost();
			this.uiPanelGroup1 = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.uipProperties = new Janus.Windows.UI.Dock.UIPanel();
			this.uipPropertiesContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.propertyPanelDisplay1 = new Vista.Controls.PropertyPanels.PropertyPanelDisplay();
			this.uipDynamicHelp = new Janus.Windows.UI.Dock.UIPanel();
			this.uipDynamicHelpContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.dynamicHelpElementHost = new System.Windows.Forms.Integration.ElementHost();
			this.uiPanelGroup8 = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.uiPanelGroup4 = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.uipScript = new Janus.Windows.UI.Dock.UIPanel();
			this.uipScriptContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.scriptGrid = new Vista.Controls.Grids2.ScriptGrid();
			this.programDisconnectMessageBar1 = new Vista.Controls.Grids2.ScriptGrids.ProgramDisconnectMessageBar();
			this.uipDevices = new Janus.Windows.UI.Dock.UIPanel();
			this.uipDevicesContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.deviceControllerElementHost = new System.Windows.Forms.Integration.ElementHost();
			this.uiPanelGroup9 = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.uipSystemPatch = new Janus.Windows.UI.Dock.UIPanel();
			this.uipSystemPatchContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.systemPatch = new Vista.Controls.Grids.SystemPatch();
			this.uipAlerts = new Janus.Windows.UI.Dock.UIPanel();
			this.uipAlertsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.alertViewerElementHost = new System.Windows.Forms.Integration.ElementHost();
			this.uipFrontPanel = new Janus.Windows.UI.Dock.UIPanel();
			this.uipFrontPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.frontPanelElementHost = new System.Windows.Forms.Integration.ElementHost();
			this.uipRouterPatch = new Janus.Windows.UI.Dock.UIPanel();
			this.uipRouterPatchContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.routerPatchElementHost = new System.Windows.Forms.Integration.ElementHost();
			this.uipPatch = new Janus.Windows.UI.Dock.UIPanel();
			this.uipPatchContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.systemLayoutGrid = new Vista.Controls.Grids2.SystemLayoutGrid();
			this.uiPanelGroup2 = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.uipCmdKeys = new Janus.Windows.UI.Dock.UIPanel();
			this.uipCmdKeysContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.pagedCommandKeyGrid1 = new Vista.Controls.Grids.CommandKeyGrid.PagedCommandKeyGrid();
			this.uipFunctionKeys = new Janus.Windows.UI.Dock.UIPanel();
			this.uipFunctionKeysContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.pagedFunctionKeyGrid1 = new Vista.Controls.Grids.CommandKeyGrid.PagedFunctionKeyGrid();
			this.uiPanelGroup7 = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.uipSources = new Janus.Windows.UI.Dock.UIPanel();
			this.uipSourcesContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.sourceContent = new Vista.Controls.Grids2.SourceContent();
			this.uipStills = new Janus.Windows.UI.Dock.UIPanel();
			this.uipStillsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.stillContent = new Vista.Controls.Grids2.StillContent();
			this.uipTreatments = new Janus.Windows.UI.Dock.UIPanel();
			this.uipTreatmentsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.treatmentContent = new Vista.Controls.Grids2.TreatmentContent();
			this.uipBasicPresets = new Janus.Windows.UI.Dock.UIPanel();
			this.uipBasicPresetsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.basicPresetList1 = new Vista.Controls.Grids.ComponentList.BasicPresetListFiltered();
			this.uipPlayItems = new Janus.Windows.UI.Dock.UIPanel();
			this.uipPlayItemsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.playItemContent = new Vista.Controls.Grids2.ContentGrids.PlayItemContent();
			this.uiPanelGroup5 = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.uipSim = new Janus.Windows.UI.Dock.UIPanel();
			this.uipSimContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.uipStereoSyncMonitor = new Janus.Windows.UI.Dock.UIPanel();
			this.uipStereoSyncMonitorContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.stereoSyncElementHost = new System.Windows.Forms.Integration.ElementHost();
			this.uipXYPanel = new Janus.Windows.UI.Dock.UIPanel();
			this.uipXYPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.uipStereoSync = new Janus.Windows.UI.Dock.UIPanel();
			this.uipStereoSyncContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.uipDisplaySimulator = new Janus.Windows.UI.Dock.UIPanel();
			this.uipDisplaySimulatorContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.uiPanelGroup3 = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.uiPanelGroup6 = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.uiRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.commandMgr = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
			this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.uiCommandBar1 = new Janus.Windows.UI.CommandBars.UICommandBar();
			this.file3 = new Janus.Windows.UI.CommandBars.UICommand("file");
			this.view3 = new Janus.Windows.UI.CommandBars.UICommand("view");
			this.layout3 = new Janus.Windows.UI.CommandBars.UICommand("layout");
			this.server3 = new Janus.Windows.UI.CommandBars.UICommand("server");
			this.tools3 = new Janus.Windows.UI.CommandBars.UICommand("tools");
			this.help3 = new Janus.Windows.UI.CommandBars.UICommand("help");
			this.debug3 = new Janus.Windows.UI.CommandBars.UICommand("debug");
			this.file2 = new Janus.Windows.UI.CommandBars.UICommand("file");
			this.fileNewParallelConfig2 = new Janus.Windows.UI.CommandBars.UICommand("fileNewParallelConfig");
			this.serverSave2 = new Janus.Windows.UI.CommandBars.UICommand("serverSave");
			this.Separator7 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.fileBackup2 = new Janus.Windows.UI.CommandBars.UICommand("fileBackup");
			this.fileRestore2 = new Janus.Windows.UI.CommandBars.UICommand("fileRestore");
			this.Separator8 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.fileExit2 = new Janus.Windows.UI.CommandBars.UICommand("fileExit");
			this.view2 = new Janus.Windows.UI.CommandBars.UICommand("view");
			this.tools2 = new Janus.Windows.UI.CommandBars.UICommand("tools");
			this.toolSourceMaster1 = new Janus.Windows.UI.CommandBars.UICommand("toolsSourceMaster");
			this.toolsUdpTester2 = new Janus.Windows.UI.CommandBars.UICommand("toolsUdpTester");
			this.consoleSimulatorUDP1 = new Janus.Windows.UI.CommandBars.UICommand("consoleSimulatorUDP");
			this.toolsExpansionLink1 = new Janus.Windows.UI.CommandBars.UICommand("toolsExpansionLink");
			this.Separator9 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.frameConfigs2 = new Janus.Windows.UI.CommandBars.UICommand("frameConfigs");
			this.autoMap1 = new Janus.Windows.UI.CommandBars.UICommand("autoMap");
			this.routers1 = new Janus.Windows.UI.CommandBars.UICommand("routers");
			this.Separator12 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.toolsUserDiagnostics1 = new Janus.Windows.UI.CommandBars.UICommand("toolsUserDiagnostics");
			this.toolsRealTimeProtection1 = new Janus.Windows.UI.CommandBars.UICommand("toolsRealTimeProtection");
			this.Separator14 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.toolRemoveInputConfigs1 = new Janus.Windows.UI.CommandBars.UICommand("toolRemoveInputConfigs");
			this.removeUnusedScripts1 = new Janus.Windows.UI.CommandBars.UICommand("removeUnusedScripts");
			this.toolsOptions2 = new Janus.Windows.UI.CommandBars.UICommand("toolsOptions");
			this.server2 = new Janus.Windows.UI.CommandBars.UICommand("server");
			this.serverConnect2 = new Janus.Windows.UI.CommandBars.UICommand("serverConnect");
			this.toolsEdidManager1 = new Janus.Windows.UI.CommandBars.UICommand("toolsEdidManager");
			this.serverFrameSettings2 = new Janus.Windows.UI.CommandBars.UICommand("serverFrameSettings");
			this.serverStillServerSettings1 = new Janus.Windows.UI.CommandBars.UICommand("serverStillServerSettings");
			this.serverRestart2 = new Janus.Windows.UI.CommandBars.UICommand("serverRestart");
			this.Separator10 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.serverSyncToRemote2 = new Janus.Windows.UI.CommandBars.UICommand("serverSyncToRemote");
			this.serverSyncToLocal2 = new Janus.Windows.UI.CommandBars.UICommand("serverSyncToLocal");
			this.serverHotSync1 = new Janus.Windows.UI.CommandBars.UICommand("serverHotSync");
			this.help2 = new Janus.Windows.UI.CommandBars.UICommand("help");
			this.licenseManager1 = new Janus.Windows.UI.CommandBars.UICommand("licenseManager");
			this.helpResetDialogs2 = new Janus.Windows.UI.CommandBars.UICommand("helpResetDialogs");
			this.helpFeedback2 = new Janus.Windows.UI.CommandBars.UICommand("helpFeedback");
			this.helpAbout2 = new Janus.Windows.UI.CommandBars.UICommand("helpAbout");
			this.resetLayouts1 = new Janus.Windows.UI.CommandBars.UICommand("resetLayouts");
			this.edit2 = new Janus.Windows.UI.CommandBars.UICommand("edit");
			this.helpAbout3 = new Janus.Windows.UI.CommandBars.UICommand("helpAbout");
			this.debug2 = new Janus.Windows.UI.CommandBars.UICommand("debug");
			this.debugReInitData2 = new Janus.Windows.UI.CommandBars.UICommand("debugReInitData");
			this.debugStartLocalRemotingServer2 = new Janus.Windows.UI.CommandBars.UICommand("debugStartLocalRemotingServer");
			this.debugLLDiag2 = new Janus.Windows.UI.CommandBars.UICommand("debugLLDiag");
			this.debugProductionTester2 = new Janus.Windows.UI.CommandBars.UICommand("debugProductionTester");
			this.consoleSimulator2 = new Janus.Windows.UI.CommandBars.UICommand("consoleSimulator");
			this.cmdDebugGeneric2 = new Janus.Windows.UI.CommandBars.UICommand("cmdDebugGeneric");
			this.frameConfigs1 = new Janus.Windows.UI.CommandBars.UICommand("frameConfigs");
			this.debugHardwareExplorer1 = new Janus.Windows.UI.CommandBars.UICommand("debugHardwareExplorer");
			this.fileExit3 = new Janus.Windows.UI.CommandBars.UICommand("fileExit");
			this.placeholderPanel3 = new Janus.Windows.UI.CommandBars.UICommand("placeholderPanel");
			this.layout2 = new Janus.Windows.UI.CommandBars.UICommand("layout");
			this.saveLayoutDefault1 = new Janus.Windows.UI.CommandBars.UICommand("saveLayoutDefault");
			this.loadDefaultLayout2 = new Janus.Windows.UI.CommandBars.UICommand("loadDefaultLayout");
			this.Separator11 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.customLayout2 = new Janus.Windows.UI.CommandBars.UICommand("customLayout");
			this.vistaDefaultLayout2 = new Janus.Windows.UI.CommandBars.UICommand("vistaDefaultLayout");
			this.saveLayoutDefault2 = new Janus.Windows.UI.CommandBars.UICommand("saveLayoutDefault");
			this.loadDefaultLayout3 = new Janus.Windows.UI.CommandBars.UICommand("loadDefaultLayout");
			this.customLayout3 = new Janus.Windows.UI.CommandBars.UICommand("customLayout");
			this.newCustomLayout2 = new Janus.Windows.UI.CommandBars.UICommand("newCustomLayout");
			this.Separator13 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.newCustomLayout3 = new Janus.Windows.UI.CommandBars.UICommand("newCustomLayout");
			this.vistaDefaultLayout3 = new Janus.Windows.UI.CommandBars.UICommand("vistaDefaultLayout");
			this.vistaLayout12 = new Janus.Windows.UI.CommandBars.UICommand("vistaLayout1");
			this.vistaLayout13 = new Janus.Windows.UI.CommandBars.UICommand("vistaLayout1");
			this.cmRename3 = new Janus.Windows.UI.CommandBars.UICommand("cmRename");
			this.cmDelete2 = new Janus.Windows.UI.CommandBars.UICommand("cmDelete");
			this.cmLoad2 = new Janus.Windows.UI.CommandBars.UICommand("cmLoad");
			this.serverConnect3 = new Janus.Windows.UI.CommandBars.UICommand("serverConnect");
			this.toolsConfigureExpansion2 = new Janus.Windows.UI.CommandBars.UICommand("toolsConfigureExpansion");
			this.debugReInitData3 = new Janus.Windows.UI.CommandBars.UICommand("debugReInitData");
			this.debugStartLocalRemotingServer3 = new Janus.Windows.UI.CommandBars.UICommand("debugStartLocalRemotingServer");
			this.serverSave3 = new Janus.Windows.UI.CommandBars.UICommand("serverSave");
			this.toolsOptions3 = new Janus.Windows.UI.CommandBars.UICommand("toolsOptions");
			this.helpResetDialogs3 = new Janus.Windows.UI.CommandBars.UICommand("helpResetDialogs");
			this.fileNew2 = new Janus.Windows.UI.CommandBars.UICommand("fileNew");
			this.helpFeedback3 = new Janus.Windows.UI.CommandBars.UICommand("helpFeedback");
			this.fileBackup3 = new Janus.Windows.UI.CommandBars.UICommand("fileBackup");
			this.fileRestore3 = new Janus.Windows.UI.CommandBars.UICommand("fileRestore");
			this.debugLLDiag3 = new Janus.Windows.UI.CommandBars.UICommand("debugLLDiag");
			this.debugProductionTester3 = new Janus.Windows.UI.CommandBars.UICommand("debugProductionTester");
			this.serverFrameSettings3 = new Janus.Windows.UI.CommandBars.UICommand("serverFrameSettings");
			this.serverRestart3 = new Janus.Windows.UI.CommandBars.UICommand("serverRestart");
			this.serverSyncToRemote3 = new Janus.Windows.UI.CommandBars.UICommand("serverSyncToRemote");
			this.serverSyncToLocal3 = new Janus.Windows.UI.CommandBars.UICommand("serverSyncToLocal");
			this.consoleSimulator3 = new Janus.Windows.UI.CommandBars.UICommand("consoleSimulator");
			this.consoleSimulatorUDP2 = new Janus.Windows.UI.CommandBars.UICommand("consoleSimulatorUDP");
			this.toolsUdpTester3 = new Janus.Windows.UI.CommandBars.UICommand("toolsUdpTester");
			this.fileNewParallelConfig3 = new Janus.Windows.UI.CommandBars.UICommand("fileNewParallelConfig");
			this.cmdDebugGeneric3 = new Janus.Windows.UI.CommandBars.UICommand("cmdDebugGeneric");
			this.toolsExpansionLink2 = new Janus.Windows.UI.CommandBars.UICommand("toolsExpansionLink");
			this.frameConfigs = new Janus.Windows.UI.CommandBars.UICommand("frameConfigs");
			this.placeHolder1 = new Janus.Windows.UI.CommandBars.UICommand("placeHolder");
			this.routers = new Janus.Windows.UI.CommandBars.UICommand("routers");
			this.placeHolder2 = new Janus.Windows.UI.CommandBars.UICommand("placeHolder");
			this.placeHolder = new Janus.Windows.UI.CommandBars.UICommand("placeHolder");
			this.autoMap = new Janus.Windows.UI.CommandBars.UICommand("autoMap");
			this.placeHolder3 = new Janus.Windows.UI.CommandBars.UICommand("placeHolder");
			this.toolsEdidManager = new Janus.Windows.UI.CommandBars.UICommand("toolsEdidManager");
			this.licenseManager = new Janus.Windows.UI.CommandBars.UICommand("licenseManager");
			this.customLayoutLoad = new Janus.Windows.UI.CommandBars.UICommand("customLayoutLoad");
			this.customLayoutRename = new Janus.Windows.UI.CommandBars.UICommand("customLayoutRename");
			this.customLayoutDelete = new Janus.Windows.UI.CommandBars.UICommand("customLayoutDelete");
			this.debugHardwareExplorer = new Janus.Windows.UI.CommandBars.UICommand("debugHardwareExplorer");
			this.toolsMobileInstall = new Janus.Windows.UI.CommandBars.UICommand("toolsMobileInstall");
			this.toolsUserDiagnostics = new Janus.Windows.UI.CommandBars.UICommand("toolsUserDiagnostics");
			this.toolsRealTimeProtection = new Janus.Windows.UI.CommandBars.UICommand("toolsRealTimeProtection");
			this.serverHotSync = new Janus.Windows.UI.CommandBars.UICommand("serverHotSync");
			this.toolRemoveInputConfigs = new Janus.Windows.UI.CommandBars.UICommand("toolRemoveInputConfigs");
			this.toolSourceMaster = new Janus.Windows.UI.CommandBars.UICommand("toolsSourceMaster");
			this.resetLayouts = new Janus.Windows.UI.CommandBars.UICommand("resetLayouts");
			this.serverStillServerSettings = new Janus.Windows.UI.CommandBars.UICommand("serverStillServerSettings");
			this.removeUnusedScripts = new Janus.Windows.UI.CommandBars.UICommand("removeUnusedScripts");
			this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.file1 = new Janus.Windows.UI.CommandBars.UICommand("file");
			this.view1 = new Janus.Windows.UI.CommandBars.UICommand("view");
			this.layout1 = new Janus.Windows.UI.CommandBars.UICommand("layout");
			this.server1 = new Janus.Windows.UI.CommandBars.UICommand("server");
			this.tools1 = new Janus.Windows.UI.CommandBars.UICommand("tools");
			this.help1 = new Janus.Windows.UI.CommandBars.UICommand("help");
			this.debug1 = new Janus.Windows.UI.CommandBars.UICommand("debug");
			this.file = new Janus.Windows.UI.CommandBars.UICommand("file");
			this.fileNewParallelConfig1 = new Janus.Windows.UI.CommandBars.UICommand("fileNewParallelConfig");
			this.serverSave1 = new Janus.Windows.UI.CommandBars.UICommand("serverSave");
			this.Separator3 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.fileBackup1 = new Janus.Windows.UI.CommandBars.UICommand("fileBackup");
			this.fileRestore1 = new Janus.Windows.UI.CommandBars.UICommand("fileRestore");
			this.Separator4 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.fileExit1 = new Janus.Windows.UI.CommandBars.UICommand("fileExit");
			this.view = new Janus.Windows.UI.CommandBars.UICommand("view");
			this.tools = new Janus.Windows.UI.CommandBars.UICommand("tools");
			this.toolsUdpTester1 = new Janus.Windows.UI.CommandBars.UICommand("toolsUdpTester");
			this.Separator6 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.toolsOptions1 = new Janus.Windows.UI.CommandBars.UICommand("toolsOptions");
			this.server = new Janus.Windows.UI.CommandBars.UICommand("server");
			this.serverConnect1 = new Janus.Windows.UI.CommandBars.UICommand("serverConnect");
			this.serverFrameSettings1 = new Janus.Windows.UI.CommandBars.UICommand("serverFrameSettings");
			this.serverRestart1 = new Janus.Windows.UI.CommandBars.UICommand("serverRestart");
			this.Separator5 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.serverSyncToRemote1 = new Janus.Windows.UI.CommandBars.UICommand("serverSyncToRemote");
			this.serverSyncToLocal1 = new Janus.Windows.UI.CommandBars.UICommand("serverSyncToLocal");
			this.help = new Janus.Windows.UI.CommandBars.UICommand("help");
			this.helpResetDialogs1 = new Janus.Windows.UI.CommandBars.UICommand("helpResetDialogs");
			this.helpAbout1 = new Janus.Windows.UI.CommandBars.UICommand("helpAbout");
			this.helpFeedback1 = new Janus.Windows.UI.CommandBars.UICommand("helpFeedback");
			this.edit = new Janus.Windows.UI.CommandBars.UICommand("edit");
			this.helpAbout = new Janus.Windows.UI.CommandBars.UICommand("helpAbout");
			this.debug = new Janus.Windows.UI.CommandBars.UICommand("debug");
			this.debugReInitData1 = new Janus.Windows.UI.CommandBars.UICommand("debugReInitData");
			this.debugStartLocalRemotingServer1 = new Janus.Windows.UI.CommandBars.UICommand("debugStartLocalRemotingServer");
			this.debugLLDiag1 = new Janus.Windows.UI.CommandBars.UICommand("debugLLDiag");
			this.debugProductionTester1 = new Janus.Windows.UI.CommandBars.UICommand("debugProductionTester");
			this.consoleSimulator1 = new Janus.Windows.UI.CommandBars.UICommand("consoleSimulator");
			this.cmdDebugGeneric1 = new Janus.Windows.UI.CommandBars.UICommand("cmdDebugGeneric");
			this.fileExit = new Janus.Windows.UI.CommandBars.UICommand("fileExit");
			this.placeholderPanel = new Janus.Windows.UI.CommandBars.UICommand("placeholderPanel");
			this.layout = new Janus.Windows.UI.CommandBars.UICommand("layout");
			this.saveLayoutDefaul1 = new Janus.Windows.UI.CommandBars.UICommand("saveLayoutDefault");
			this.loadDefaultLayout1 = new Janus.Windows.UI.CommandBars.UICommand("loadDefaultLayout");
			this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.customLayout1 = new Janus.Windows.UI.CommandBars.UICommand("customLayout");
			this.vistaDefaultLayout1 = new Janus.Windows.UI.CommandBars.UICommand("vistaDefaultLayout");
			this.saveLayoutDefault = new Janus.Windows.UI.CommandBars.UICommand("saveLayoutDefault");
			this.loadDefaultLayout = new Janus.Windows.UI.CommandBars.UICommand("loadDefaultLayout");
			this.customLayout = new Janus.Windows.UI.CommandBars.UICommand("customLayout");
			this.newCustomLayout1 = new Janus.Windows.UI.CommandBars.UICommand("newCustomLayout");
			this.savedCustomLayouts1 = new Janus.Windows.UI.CommandBars.UICommand("savedCustomLayouts");
			this.newCustomLayout = new Janus.Windows.UI.CommandBars.UICommand("newCustomLayout");
			this.vistaDefaultLayout = new Janus.Windows.UI.CommandBars.UICommand("vistaDefaultLayout");
			this.vistaLayout11 = new Janus.Windows.UI.CommandBars.UICommand("vistaLayout1");
			this.vistaLayout1 = new Janus.Windows.UI.CommandBars.UICommand("vistaLayout1");
			this.savedCustomLayouts = new Janus.Windows.UI.CommandBars.UICommand("savedCustomLayouts");
			this.placeholderPanel2 = new Janus.Windows.UI.CommandBars.UICommand("placeholderPanel");
			this.cmRename = new Janus.Windows.UI.CommandBars.UICommand("cmRename");
			this.cmDelete = new Janus.Windows.UI.CommandBars.UICommand("cmDelete");
			this.cmLoad = new Janus.Windows.UI.CommandBars.UICommand("cmLoad");
			this.serverConnect = new Janus.Windows.UI.CommandBars.UICommand("serverConnect");
			this.toolsConfigureExpansion = new Janus.Windows.UI.CommandBars.UICommand("toolsConfigureExpansion");
			this.debugReInitData = new Janus.Windows.UI.CommandBars.UICommand("debugReInitData");
			this.debugStartLocalRemotingServer = new Janus.Windows.UI.CommandBars.UICommand("debugStartLocalRemotingServer");
			this.serverSave = new Janus.Windows.UI.CommandBars.UICommand("serverSave");
			this.toolsOptions = new Janus.Windows.UI.CommandBars.UICommand("toolsOptions");
			this.helpResetDialogs = new Janus.Windows.UI.CommandBars.UICommand("helpResetDialogs");
			this.fileNew = new Janus.Windows.UI.CommandBars.UICommand("fileNew");
			this.helpFeedback = new Janus.Windows.UI.CommandBars.UICommand("helpFeedback");
			this.fileBackup = new Janus.Windows.UI.CommandBars.UICommand("fileBackup");
			this.fileRestore = new Janus.Windows.UI.CommandBars.UICommand("fileRestore");
			this.debugLLDiag = new Janus.Windows.UI.CommandBars.UICommand("debugLLDiag");
			this.debugProductionTester = new Janus.Windows.UI.CommandBars.UICommand("debugProductionTester");
			this.serverFrameSettings = new Janus.Windows.UI.CommandBars.UICommand("serverFrameSettings");
			this.serverRestart = new Janus.Windows.UI.CommandBars.UICommand("serverRestart");
			this.serverSyncToRemote = new Janus.Windows.UI.CommandBars.UICommand("serverSyncToRemote");
			this.serverSyncToLocal = new Janus.Windows.UI.CommandBars.UICommand("serverSyncToLocal");
			this.consoleSimulator = new Janus.Windows.UI.CommandBars.UICommand("consoleSimulator");
			this.consoleSimulatorUDP = new Janus.Windows.UI.CommandBars.UICommand("consoleSimulatorUDP");
			this.toolsUdpTester = new Janus.Windows.UI.CommandBars.UICommand("toolsUdpTester");
			this.fileNewParallelConfig = new Janus.Windows.UI.CommandBars.UICommand("fileNewParallelConfig");
			this.cmdDebugGeneric = new Janus.Windows.UI.CommandBars.UICommand("cmdDebugGeneric");
			this.cmRename2 = new Janus.Windows.UI.CommandBars.UICommand("cmRename");
			this.cmRename1 = new Janus.Windows.UI.CommandBars.UICommand("cmRename");
			this.cmDelete1 = new Janus.Windows.UI.CommandBars.UICommand("cmDelete");
			this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.statusBar = new Janus.Windows.UI.StatusBar.UIStatusBar();
			this.toolsExpansionLink = new Janus.Windows.UI.CommandBars.UICommand("toolsExpansionLink");
			this.realTimeMonitor = new Vista.Controls.Diagnostics.UserDiagnostics.RealTimeMonitor(this.components);
			this.timerUIFlash = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureSaving)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelMgr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uipXYPanelDisplay)).BeginInit();
			this.uipXYPanelDisplay.SuspendLayout();
			this.uipXYPanelDisplayContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup1)).BeginInit();
			this.uiPanelGroup1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipProperties)).BeginInit();
			this.uipProperties.SuspendLayout();
			this.uipPropertiesContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipDynamicHelp)).BeginInit();
			this.uipDynamicHelp.SuspendLayout();
			this.uipDynamicHelpContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup8)).BeginInit();
			this.uiPanelGroup8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup4)).BeginInit();
			this.uiPanelGroup4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipScript)).BeginInit();
			this.uipScript.SuspendLayout();
			this.uipScriptContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipDevices)).BeginInit();
			this.uipDevices.SuspendLayout();
			this.uipDevicesContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup9)).BeginInit();
			this.uiPanelGroup9.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipSystemPatch)).BeginInit();
			this.uipSystemPatch.SuspendLayout();
			this.uipSystemPatchContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipAlerts)).BeginInit();
			this.uipAlerts.SuspendLayout();
			this.uipAlertsContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipFrontPanel)).BeginInit();
			this.uipFrontPanel.SuspendLayout();
			this.uipFrontPanelContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipRouterPatch)).BeginInit();
			this.uipRouterPatch.SuspendLayout();
			this.uipRouterPatchContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipPatch)).BeginInit();
			this.uipPatch.SuspendLayout();
			this.uipPatchContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup2)).BeginInit();
			this.uiPanelGroup2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipCmdKeys)).BeginInit();
			this.uipCmdKeys.SuspendLayout();
			this.uipCmdKeysContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipFunctionKeys)).BeginInit();
			this.uipFunctionKeys.SuspendLayout();
			this.uipFunctionKeysContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup7)).BeginInit();
			this.uiPanelGroup7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipSources)).BeginInit();
			this.uipSources.SuspendLayout();
			this.uipSourcesContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipStills)).BeginInit();
			this.uipStills.SuspendLayout();
			this.uipStillsContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipTreatments)).BeginInit();
			this.uipTreatments.SuspendLayout();
			this.uipTreatmentsContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipBasicPresets)).BeginInit();
			this.uipBasicPresets.SuspendLayout();
			this.uipBasicPresetsContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipPlayItems)).BeginInit();
			this.uipPlayItems.SuspendLayout();
			this.uipPlayItemsContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup5)).BeginInit();
			this.uiPanelGroup5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipSim)).BeginInit();
			this.uipSim.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipStereoSyncMonitor)).BeginInit();
			this.uipStereoSyncMonitor.SuspendLayout();
			this.uipStereoSyncMonitorContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipXYPanel)).BeginInit();
			this.uipXYPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipStereoSync)).BeginInit();
			this.uipStereoSync.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uipDisplaySimulator)).BeginInit();
			this.uipDisplaySimulator.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uiRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.commandMgr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
			this.TopRebar1.SuspendLayout();
			this.statusBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureSaving
			// 
			this.pictureSaving.BackColor = System.Drawing.Color.Transparent;
			this.pictureSaving.Image = ((System.Drawing.Image)(resources.GetObject("pictureSaving.Image")));
			this.pictureSaving.Location = new System.Drawing.Point(1008, 2);
			this.pictureSaving.Name = "pictureSaving";
			this.pictureSaving.Size = new System.Drawing.Size(18, 19);
			this.pictureSaving.TabIndex = 14;
			this.pictureSaving.TabStop = false;
			this.pictureSaving.Visible = false;
			// 
			// panelMgr
			// 
			this.panelMgr.ContainerControl = this;
			this.panelMgr.ImageList = this.smallIcons;
			this.panelMgr.LayoutStream = ((System.IO.Stream)(resources.GetObject("panelMgr.LayoutStream")));
			this.panelMgr.PanelActivated += new Janus.Windows.UI.Dock.PanelActionEventHandler(this.panelMgr_PanelActivated);
			this.uipXYPanelDisplay.Id = new System.Guid("fd1d1b74-bb4a-41bb-ac18-6f1576462575");
			this.panelMgr.Panels.Add(this.uipXYPanelDisplay);
			this.uiPanelGroup1.Id = new System.Guid("584e54fd-59e3-4a7a-aa3e-6437bc67419c");
			this.uipProperties.Id = new System.Guid("63a16996-6f5e-452f-950d-7e93df181dc4");
			this.uiPanelGroup1.Panels.Add(this.uipProperties);
			this.uipDynamicHelp.Id = new System.Guid("11592def-78e5-4e3d-8848-b1645a07f693");
			this.uiPanelGroup1.Panels.Add(this.uipDynamicHelp);
			this.panelMgr.Panels.Add(this.uiPanelGroup1);
			this.uiPanelGroup8.Id = new System.Guid("05f70c17-2521-4d9b-90f0-c00fa572f189");
			this.uiPanelGroup4.Id = new System.Guid("844c967b-2e96-484d-bfc2-bff52d65919f");
			this.uipScript.Id = new System.Guid("a231ea18-5884-4915-9298-3fa64866f644");
			this.uiPanelGroup4.Panels.Add(this.uipScript);
			this.uipDevices.Id = new System.Guid("8f6846f7-2284-41a4-9215-3f32a67e9028");
			this.uiPanelGroup4.Panels.Add(this.uipDevices);
			this.uiPanelGroup8.Panels.Add(this.uiPanelGroup4);
			this.uiPanelGroup9.Id = new System.Guid("45374a90-be38-4dbe-bcbb-1254cb55702f");
			this.uipSystemPatch.Id = new System.Guid("92863604-2ce9-4643-ad21-bcfe9f9a7092");
			this.uiPanelGroup9.Panels.Add(this.uipSystemPatch);
			this.uipAlerts.Id = new System.Guid("06cec771-54d8-4c39-9479-65c6796abf29");
			this.uiPanelGroup9.Panels.Add(this.uipAlerts);
			this.uipFrontPanel.Id = new System.Guid("f1a4bf58-9261-4c9e-a448-a29341c0f06c");
			this.uiPanelGroup9.Panels.Add(this.uipFrontPanel);
			this.uipRouterPatch.Id = new System.Guid("a0b721e3-a79d-4cef-b7e0-95c499c0cfc1");
			this.uiPanelGroup9.Panels.Add(this.uipRouterPatch);
			this.uipPatch.Id = new System.Guid("dcedd1c3-1149-4c7e-80cf-ea02aefe5edb");
			this.uiPanelGroup9.Panels.Add(this.uipPatch);
			this.uiPanelGroup8.Panels.Add(this.uiPanelGroup9);
			this.panelMgr.Panels.Add(this.uiPanelGroup8);
			this.uiPanelGroup2.Id = new System.Guid("637cae88-2ac1-451f-ae11-af40907e54a4");
			this.uipCmdKeys.Id = new System.Guid("7639ab4e-d9b9-4008-ab2d-d9f11038a585");
			this.uiPanelGroup2.Panels.Add(this.uipCmdKeys);
			this.uipFunctionKeys.Id = new System.Guid("9eab60e1-04b3-4ed2-be1c-aa07e6e8a9af");
			this.uiPanelGroup2.Panels.Add(this.uipFunctionKeys);
			this.panelMgr.Panels.Add(this.uiPanelGroup2);
			this.uiPanelGroup7.Id = new System.Guid("801dcac8-a2e2-44d8-b506-8ea7fc2f28d2");
			this.uipSources.Id = new System.Guid("81af397a-fe12-409c-9316-d78f6ea539e5");
			this.uiPanelGroup7.Panels.Add(this.uipSources);
			this.uipStills.Id = new System.Guid("7a9f9a41-4374-4501-b19f-200b4c96d05c");
			this.uiPanelGroup7.Panels.Add(this.uipStills);
			this.uipTreatments.Id = new System.Guid("b3e212a7-e5f4-49ba-8207-e23af9bf6f6f");
			this.uiPanelGroup7.Panels.Add(this.uipTreatments);
			this.uipBasicPresets.Id = new System.Guid("34624a0a-bfc1-4c3d-bf51-52d3396212cb");
			this.uiPanelGroup7.Panels.Add(this.uipBasicPresets);
			this.uipPlayItems.Id = new System.Guid("952da9a8-83e6-4135-bdc3-34f9d79ed759");
			this.uiPanelGroup7.Panels.Add(this.uipPlayItems);
			this.panelMgr.Panels.Add(this.uiPanelGroup7);
			this.uiPanelGroup5.Id = new System.Guid("3e24717b-bc35-496d-9fae-f79fd43ce4bb");
			this.uipSim.Id = new System.Guid("c9d4c28d-9fe5-4a6b-9e2e-df4e4ea18a31");
			this.uiPanelGroup5.Panels.Add(this.uipSim);
			this.uipStereoSyncMonitor.Id = new System.Guid("6723dbd2-8241-40ab-bae4-09282ce5a466");
			this.uiPanelGroup5.Panels.Add(this.uipStereoSyncMonitor);
			this.panelMgr.Panels.Add(this.uiPanelGroup5);
			this.panelMgr.BeginPanelInfo();
			this.panelMgr.AddDockPanelInfo(new System.Guid("fd1d1b74-bb4a-41bb-ac18-6f1576462575"), Janus.Windows.UI.Dock.PanelDockStyle.Bottom, new System.Drawing.Size(1258, 109), true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("584e54fd-59e3-4a7a-aa3e-6437bc67419c"), Janus.Windows.UI.Dock.PanelGroupStyle.HorizontalTiles, Janus.Windows.UI.Dock.PanelDockStyle.Right, false, new System.Drawing.Size(252, 713), true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("63a16996-6f5e-452f-950d-7e93df181dc4"), new System.Guid("584e54fd-59e3-4a7a-aa3e-6437bc67419c"), 398, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("11592def-78e5-4e3d-8848-b1645a07f693"), new System.Guid("584e54fd-59e3-4a7a-aa3e-6437bc67419c"), 307, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("05f70c17-2521-4d9b-90f0-c00fa572f189"), Janus.Windows.UI.Dock.PanelGroupStyle.VerticalTiles, Janus.Windows.UI.Dock.PanelDockStyle.Bottom, false, new System.Drawing.Size(1006, 357), true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("844c967b-2e96-484d-bfc2-bff52d65919f"), new System.Guid("05f70c17-2521-4d9b-90f0-c00fa572f189"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, false, 581, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("a231ea18-5884-4915-9298-3fa64866f644"), new System.Guid("844c967b-2e96-484d-bfc2-bff52d65919f"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("8f6846f7-2284-41a4-9215-3f32a67e9028"), new System.Guid("844c967b-2e96-484d-bfc2-bff52d65919f"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("45374a90-be38-4dbe-bcbb-1254cb55702f"), new System.Guid("05f70c17-2521-4d9b-90f0-c00fa572f189"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, false, 421, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("92863604-2ce9-4643-ad21-bcfe9f9a7092"), new System.Guid("45374a90-be38-4dbe-bcbb-1254cb55702f"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("06cec771-54d8-4c39-9479-65c6796abf29"), new System.Guid("45374a90-be38-4dbe-bcbb-1254cb55702f"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("f1a4bf58-9261-4c9e-a448-a29341c0f06c"), new System.Guid("45374a90-be38-4dbe-bcbb-1254cb55702f"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("a0b721e3-a79d-4cef-b7e0-95c499c0cfc1"), new System.Guid("45374a90-be38-4dbe-bcbb-1254cb55702f"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("dcedd1c3-1149-4c7e-80cf-ea02aefe5edb"), new System.Guid("45374a90-be38-4dbe-bcbb-1254cb55702f"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("637cae88-2ac1-451f-ae11-af40907e54a4"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, Janus.Windows.UI.Dock.PanelDockStyle.Right, false, new System.Drawing.Size(254, 356), true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("7639ab4e-d9b9-4008-ab2d-d9f11038a585"), new System.Guid("637cae88-2ac1-451f-ae11-af40907e54a4"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("9eab60e1-04b3-4ed2-be1c-aa07e6e8a9af"), new System.Guid("637cae88-2ac1-451f-ae11-af40907e54a4"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("801dcac8-a2e2-44d8-b506-8ea7fc2f28d2"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, Janus.Windows.UI.Dock.PanelDockStyle.Left, false, new System.Drawing.Size(200, 356), true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("81af397a-fe12-409c-9316-d78f6ea539e5"), new System.Guid("801dcac8-a2e2-44d8-b506-8ea7fc2f28d2"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("3421bc4c-68fc-4d6b-9d4b-acfdaefa4f74"), new System.Guid("801dcac8-a2e2-44d8-b506-8ea7fc2f28d2"), -1, false);
			this.panelMgr.AddDockPanelInfo(new System.Guid("960efae6-2fd0-4287-ab43-5b8fd2818066"), new System.Guid("801dcac8-a2e2-44d8-b506-8ea7fc2f28d2"), -1, false);
			this.panelMgr.AddDockPanelInfo(new System.Guid("d6aa44a3-649b-4064-bfd9-9def0df70b52"), new System.Guid("801dcac8-a2e2-44d8-b506-8ea7fc2f28d2"), -1, false);
			this.panelMgr.AddDockPanelInfo(new System.Guid("7a9f9a41-4374-4501-b19f-200b4c96d05c"), new System.Guid("801dcac8-a2e2-44d8-b506-8ea7fc2f28d2"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("b3e212a7-e5f4-49ba-8207-e23af9bf6f6f"), new System.Guid("801dcac8-a2e2-44d8-b506-8ea7fc2f28d2"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("34624a0a-bfc1-4c3d-bf51-52d3396212cb"), new System.Guid("801dcac8-a2e2-44d8-b506-8ea7fc2f28d2"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("952da9a8-83e6-4135-bdc3-34f9d79ed759"), new System.Guid("801dcac8-a2e2-44d8-b506-8ea7fc2f28d2"), -1, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("3e24717b-bc35-496d-9fae-f79fd43ce4bb"), Janus.Windows.UI.Dock.PanelGroupStyle.HorizontalTiles, Janus.Windows.UI.Dock.PanelDockStyle.Fill, false, new System.Drawing.Size(552, 356), true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("c9d4c28d-9fe5-4a6b-9e2e-df4e4ea18a31"), new System.Guid("3e24717b-bc35-496d-9fae-f79fd43ce4bb"), 352, true);
			this.panelMgr.AddDockPanelInfo(new System.Guid("6723dbd2-8241-40ab-bae4-09282ce5a466"), new System.Guid("3e24717b-bc35-496d-9fae-f79fd43ce4bb"), 75, true);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("63a16996-6f5e-452f-950d-7e93df181dc4"), new System.Drawing.Point(1050, 376), new System.Drawing.Size(194, 194), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("4f7c0c34-91a1-4e53-b192-a545ab7561bc"), new System.Drawing.Point(502, 242), new System.Drawing.Size(194, 194), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("b3e212a7-e5f4-49ba-8207-e23af9bf6f6f"), new System.Drawing.Point(1433, 367), new System.Drawing.Size(200, 200), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("11592def-78e5-4e3d-8848-b1645a07f693"), new System.Drawing.Point(971, 781), new System.Drawing.Size(200, 200), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("f7b7e939-a2a7-483a-b947-d73943608f72"), new System.Drawing.Point(342, 407), new System.Drawing.Size(1908, 1188), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("81af397a-fe12-409c-9316-d78f6ea539e5"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("7a9f9a41-4374-4501-b19f-200b4c96d05c"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("34624a0a-bfc1-4c3d-bf51-52d3396212cb"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("952da9a8-83e6-4135-bdc3-34f9d79ed759"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("844c967b-2e96-484d-bfc2-bff52d65919f"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, false, new System.Drawing.Point(983, 478), new System.Drawing.Size(200, 200), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("a231ea18-5884-4915-9298-3fa64866f644"), new System.Guid("844c967b-2e96-484d-bfc2-bff52d65919f"), -1, false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("8f6846f7-2284-41a4-9215-3f32a67e9028"), new System.Guid("844c967b-2e96-484d-bfc2-bff52d65919f"), -1, false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("637cae88-2ac1-451f-ae11-af40907e54a4"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, false, new System.Drawing.Point(986, 472), new System.Drawing.Size(200, 200), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("7639ab4e-d9b9-4008-ab2d-d9f11038a585"), new System.Guid("637cae88-2ac1-451f-ae11-af40907e54a4"), -1, false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("9eab60e1-04b3-4ed2-be1c-aa07e6e8a9af"), new System.Guid("637cae88-2ac1-451f-ae11-af40907e54a4"), -1, false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("2fcb5548-21d5-4439-ac0e-edaaa7095340"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("f759514d-6191-4b3c-a7cd-e5f58afa8015"), new System.Drawing.Point(374, 160), new System.Drawing.Size(715, 120), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("92863604-2ce9-4643-ad21-bcfe9f9a7092"), new System.Drawing.Point(2380, 366), new System.Drawing.Size(200, 200), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("06cec771-54d8-4c39-9479-65c6796abf29"), new System.Drawing.Point(2574, 328), new System.Drawing.Size(200, 200), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("dcedd1c3-1149-4c7e-80cf-ea02aefe5edb"), new System.Drawing.Point(2513, 318), new System.Drawing.Size(200, 200), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("9ca5375c-8ebf-40fd-89dd-60135339c7b1"), new System.Drawing.Point(2443, 353), new System.Drawing.Size(200, 200), false);
			this.panelMgr.AddFloatingPanelInfo(new System.Guid("fd1d1b74-bb4a-41bb-ac18-6f1576462575"), new System.Drawing.Point(873, 294), new System.Drawing.Size(200, 105), false);
			this.panelMgr.EndPanelInfo();
			// 
			// smallIcons
			// 
			this.smallIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIcons.ImageStream")));
			this.smallIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.smallIcons.Images.SetKeyName(0, "about.png");
			this.smallIcons.Images.SetKeyName(1, "book_blue.png");
			this.smallIcons.Images.SetKeyName(2, "book_green.png");
			this.smallIcons.Images.SetKeyName(3, "book_red.png");
			this.smallIcons.Images.SetKeyName(4, "book_yellow.png");
			this.smallIcons.Images.SetKeyName(5, "console_network.png");
			this.smallIcons.Images.SetKeyName(6, "cube_blue.png");
			this.smallIcons.Images.SetKeyName(7, "cube_yellow.png");
			this.smallIcons.Images.SetKeyName(8, "branch_element.png");
			this.smallIcons.Images.SetKeyName(9, "clipboard2.png");
			this.smallIcons.Images.SetKeyName(10, "branch_view.png");
			this.smallIcons.Images.SetKeyName(11, "client_network.png");
			this.smallIcons.Images.SetKeyName(12, "server_error.png");
			this.smallIcons.Images.SetKeyName(13, "table_column.png");
			this.smallIcons.Images.SetKeyName(14, "table2_check.png");
			this.smallIcons.Images.SetKeyName(15, "question_and_answer.png");
			this.smallIcons.Images.SetKeyName(16, "window_colors.png");
			this.smallIcons.Images.SetKeyName(17, "bookmark_green.png");
			this.smallIcons.Images.SetKeyName(18, "information.png");
			this.smallIcons.Images.SetKeyName(19, "notebook_edit.png");
			this.smallIcons.Images.SetKeyName(20, "scroll.png");
			this.smallIcons.Images.SetKeyName(21, "folder.png");
			this.smallIcons.Images.SetKeyName(22, "floppy_disk_blue.png");
			this.smallIcons.Images.SetKeyName(23, "table2_selection_all.png");
			this.smallIcons.Images.SetKeyName(24, "");
			this.smallIcons.Images.SetKeyName(25, "cube_yellow.png");
			this.smallIcons.Images.SetKeyName(26, "bookmarks.png");
			this.smallIcons.Images.SetKeyName(27, "cube_molecule_view.png");
			this.smallIcons.Images.SetKeyName(28, "cpu.png");
			this.smallIcons.Images.SetKeyName(29, "scroll_add.png");
			this.smallIcons.Images.SetKeyName(30, "remotecontrol3.png");
			this.smallIcons.Images.SetKeyName(31, "window_oscillograph.png");
			this.smallIcons.Images.SetKeyName(32, "scroll_replace.png");
			this.smallIcons.Images.SetKeyName(33, "index.png");
			// 
			// uipXYPanelDisplay
			// 
			this.uipXYPanelDisplay.Closed = true;
			this.uipXYPanelDisplay.FloatingLocation = new System.Drawing.Point(873, 294);
			this.uipXYPanelDisplay.FloatingSize = new System.Drawing.Size(200, 105);
			this.uipXYPanelDisplay.ImageIndex = 8;
			this.uipXYPanelDisplay.InnerContainer = this.uipXYPanelDisplayContainer;
			this.uipXYPanelDisplay.Location = new System.Drawing.Point(3, 629);
			this.uipXYPanelDisplay.MaximumSize = new System.Drawing.Size(-1, 105);
			this.uipXYPanelDisplay.MinimumSize = new System.Drawing.Size(-1, 105);
			this.uipXYPanelDisplay.Name = "uipXYPanelDisplay";
			this.uipXYPanelDisplay.Size = new System.Drawing.Size(1258, 109);
			this.uipXYPanelDisplay.TabIndex = 4;
			this.uipXYPanelDisplay.Text = "Router XY";
			// 
			// uipXYPanelDisplayContainer
			// 
			this.uipXYPanelDisplayContainer.Controls.Add(this.routerXYElementHost);
			this.uipXYPanelDisplayContainer.Location = new System.Drawing.Point(0, 0);
			this.uipXYPanelDisplayContainer.Name = "uipXYPanelDisplayContainer";
			this.uipXYPanelDisplayContainer.Size = new System.Drawing.Size(1258, 109);
			this.uipXYPanelDisplayContainer.TabIndex = 0;
			// 
			// routerXYElementHost
			// 
			this.routerXYElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
			this.routerXYElementHost.Location = new System.Drawing.Point(0, 0);
			this.routerXYElementHost.Name = "routerXYElementHost";
			this.routerXYElementHost.Size = new System.Drawing.Size(1258, 109);
			this.routerXYElementHost.TabIndex = 0;
			this.routerXYElementHost.Child = null;
			// 
			// uiPanelGroup1
			// 
			this.uiPanelGroup1.Location = new System.Drawing.Point(1009, 25);
			this.uiPanelGroup1.Name = "uiPanelGroup1";
			this.uiPanelGroup1.Size = new System.Drawing.Size(252, 713);
			this.uiPanelGroup1.TabIndex = 13;
			// 
			// uipProperties
			// 
			this.uipProperties.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.uipProperties.FloatingLocation = new System.Drawing.Point(1050, 376);
			this.uipProperties.FloatingSize = new System.Drawing.Size(194, 194);
			this.uipProperties.ImageIndex = 9;
			this.uipProperties.InnerContainer = this.uipPropertiesContainer;
			this.uipProperties.LargeImageIndex = 9;
			this.uipProperties.Location = new System.Drawing.Point(4, 0);
			this.uipProperties.MaximumSize = new System.Drawing.Size(350, -1);
			this.uipProperties.MinimumSize = new System.Drawing.Size(190, -1);
			this.uipProperties.Name = "uipProperties";
			this.uipProperties.Size = new System.Drawing.Size(248, 401);
			this.uipProperties.TabIndex = 4;
			this.uipProperties.Text = "Properties";
			// 
			// uipPropertiesContainer
			// 
			this.uipPropertiesContainer.Controls.Add(this.propertyPanelDisplay1);
			this.uipPropertiesContainer.Location = new System.Drawing.Point(1, 23);
			this.uipPropertiesContainer.Name = "uipPropertiesContainer";
			this.uipPropertiesContainer.Size = new System.Drawing.Size(246, 377);
			this.uipPropertiesContainer.TabIndex = 0;
			// 
			// propertyPanelDisplay1
			// 
			this.propertyPanelDisplay1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyPanelDisplay1.InfoObject = null;
			this.propertyPanelDisplay1.Location = new System.Drawing.Point(0, 0);
			this.propertyPanelDisplay1.Name = "propertyPanelDisplay1";
			this.propertyPanelDisplay1.Size = new System.Drawing.Size(246, 377);
			this.propertyPanelDisplay1.TabIndex = 0;
			// 
			// uipDynamicHelp
			// 
			this.uipDynamicHelp.FloatingLocation = new System.Drawing.Point(971, 781);
			this.uipDynamicHelp.ImageIndex = 18;
			this.uipDynamicHelp.InnerContainer = this.uipDynamicHelpContainer;
			this.uipDynamicHelp.LargeImageIndex = 13;
			this.uipDynamicHelp.Location = new System.Drawing.Point(4, 405);
			this.uipDynamicHelp.Name = "uipDynamicHelp";
			this.uipDynamicHelp.Size = new System.Drawing.Size(248, 308);
			this.uipDynamicHelp.TabIndex = 4;
			this.uipDynamicHelp.Text = "Dynamic Help";
			// 
			// uipDynamicHelpContainer
			// 
			this.uipDynamicHelpContainer.Controls.Add(this.dynamicHelpElementHost);
			this.uipDynamicHelpContainer.Location = new System.Drawing.Point(1, 23);
			this.uipDynamicHelpContainer.Name = "uipDynamicHelpContainer";
			this.uipDynamicHelpContainer.Size = new System.Drawing.Size(246, 284);
			this.uipDynamicHelpContainer.TabIndex = 0;
			// 
			// dynamicHelpElementHost
			// 
			this.dynamicHelpElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dynamicHelpElementHost.Location = new System.Drawing.Point(0, 0);
			this.dynamicHelpElementHost.Name = "dynamicHelpElementHost";
			this.dynamicHelpElementHost.Size = new System.Drawing.Size(246, 284);
			this.dynamicHelpElementHost.TabIndex = 0;
			this.dynamicHelpElementHost.Child = null;
			// 
			// uiPanelGroup8
			// 
			this.uiPanelGroup8.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.VerticalTiles;
			this.uiPanelGroup8.Location = new System.Drawing.Point(3, 381);
			this.uiPanelGroup8.Name = "uiPanelGroup8";
			this.uiPanelGroup8.Size = new System.Drawing.Size(1006, 357);
			this.uiPanelGroup8.TabIndex = 17;
			// 
			// uiPanelGroup4
			// 
			this.uiPanelGroup4.FloatingLocation = new System.Drawing.Point(983, 478);
			this.uiPanelGroup4.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
			this.uiPanelGroup4.Location = new System.Drawing.Point(0, 4);
			this.uiPanelGroup4.Name = "uiPanelGroup4";
			this.uiPanelGroup4.SelectedPanel = this.uipScript;
			this.uiPanelGroup4.Size = new System.Drawing.Size(581, 353);
			this.uiPanelGroup4.TabIndex = 0;
			// 
			// uipScript
			// 
			this.uipScript.ImageIndex = 20;
			this.uipScript.InnerContainer = this.uipScriptContainer;
			this.uipScript.Location = new System.Drawing.Point(0, 0);
			this.uipScript.Name = "uipScript";
			this.uipScript.Size = new System.Drawing.Size(581, 353);
			this.uipScript.TabIndex = 4;
			this.uipScript.Text = "Script ";
			// 
			// uipScriptContainer
			// 
			this.uipScriptContainer.Controls.Add(this.scriptGrid);
			this.uipScriptContainer.Controls.Add(this.programDisconnectMessageBar1);
			this.uipScriptContainer.Location = new System.Drawing.Point(1, 23);
			this.uipScriptContainer.Name = "uipScriptContainer";
			this.uipScriptContainer.Size = new System.Drawing.Size(579, 329);
			this.uipScriptContainer.TabIndex = 0;
			// 
			// scriptGrid
			// 
			this.scriptGrid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(97)))), ((int)(((byte)(222)))));
			this.scriptGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scriptGrid.Location = new System.Drawing.Point(0, 29);
			this.scriptGrid.Name = "scriptGrid";
			this.scriptGrid.Size = new System.Drawing.Size(579, 300);
			this.scriptGrid.TabIndex = 0;
			// 
			// programDisconnectMessageBar1
			// 
			this.programDisconnectMessageBar1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.programDisconnectMessageBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.programDisconnectMessageBar1.Location = new System.Drawing.Point(0, 0);
			this.programDisconnectMessageBar1.MaximumSize = new System.Drawing.Size(65535, 29);
			this.programDisconnectMessageBar1.MinimumSize = new System.Drawing.Size(0, 29);
			this.programDisconnectMessageBar1.Name = "programDisconnectMessageBar1";
			this.programDisconnectMessageBar1.Size = new System.Drawing.Size(579, 29);
			this.programDisconnectMessageBar1.TabIndex = 1;
			// 
			// uipDevices
			// 
			this.uipDevices.Closed = true;
			this.uipDevices.ImageIndex = 26;
			this.uipDevices.InnerContainer = this.uipDevicesContainer;
			this.uipDevices.Location = new System.Drawing.Point(0, 0);
			this.uipDevices.Name = "uipDevices";
			this.uipDevices.Size = new System.Drawing.Size(581, 332);
			this.uipDevices.TabIndex = 4;
			this.uipDevices.Text = "Devices";
			// 
			// uipDevicesContainer
			// 
			this.uipDevicesContainer.AutoScroll = true;
			this.uipDevicesContainer.Controls.Add(this.deviceControllerElementHost);
			this.uipDevicesContainer.Location = new System.Drawing.Point(0, 0);
			this.uipDevicesContainer.Name = "uipDevicesContainer";
			this.uipDevicesContainer.Size = new System.Drawing.Size(581, 332);
			this.uipDevicesContainer.TabIndex = 0;
			// 
			// deviceControllerElementHost
			// 
			this.deviceControllerElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
			this.deviceControllerElementHost.Location = new System.Drawing.Point(0, 0);
			this.deviceControllerElementHost.Name = "deviceControllerElementHost";
			this.deviceControllerElementHost.Size = new System.Drawing.Size(581, 332);
			this.deviceControllerElementHost.TabIndex = 0;
			this.deviceControllerElementHost.Child = null;
			// 
			// uiPanelGroup9
			// 
			this.uiPanelGroup9.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
			this.uiPanelGroup9.Location = new System.Drawing.Point(585, 4);
			this.uiPanelGroup9.Name = "uiPanelGroup9";
			this.uiPanelGroup9.SelectedPanel = this.uipSystemPatch;
			this.uiPanelGroup9.Size = new System.Drawing.Size(421, 353);
			this.uiPanelGroup9.TabIndex = 1;
			this.uiPanelGroup9.Visible = false;
			// 
			// uipSystemPatch
			// 
			this.uipSystemPatch.FloatingLocation = new System.Drawing.Point(2380, 366);
			this.uipSystemPatch.ImageIndex = 25;
			this.uipSystemPatch.InnerContainer = this.uipSystemPatchContainer;
			this.uipSystemPatch.Location = new System.Drawing.Point(0, 0);
			this.uipSystemPatch.Name = "uipSystemPatch";
			this.uipSystemPatch.Size = new System.Drawing.Size(421, 332);
			this.uipSystemPatch.TabIndex = 4;
			this.uipSystemPatch.Text = "System Patch";
			// 
			// uipSystemPatchContainer
			// 
			this.uipSystemPatchContainer.Controls.Add(this.systemPatch);
			this.uipSystemPatchContainer.Location = new System.Drawing.Point(1, 24);
			this.uipSystemPatchContainer.Name = "uipSystemPatchContainer";
			this.uipSystemPatchContainer.Size = new System.Drawing.Size(419, 308);
			this.uipSystemPatchContainer.TabIndex = 0;
			// 
			// systemPatch
			// 
			this.systemPatch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.systemPatch.Location = new System.Drawing.Point(0, 0);
			this.systemPatch.Name = "systemPatch";
			this.systemPatch.Size = new System.Drawing.Size(419, 308);
			this.systemPatch.TabIndex = 0;
			// 
			// uipAlerts
			// 
			this.uipAlerts.FloatingLocation = new System.Drawing.Point(2574, 328);
			this.uipAlerts.ImageIndex = 10;
			this.uipAlerts.InnerContainer = this.uipAlertsContainer;
			this.uipAlerts.LargeImageIndex = 10;
			this.uipAlerts.Location = new System.Drawing.Point(0, 0);
			this.uipAlerts.Name = "uipAlerts";
			this.uipAlerts.Size = new System.Drawing.Size(421, 332);
			this.uipAlerts.TabIndex = 4;
			this.uipAlerts.TabStateStyles.FormatStyle.BackColor = System.Drawing.Color.Red;
			this.uipAlerts.Text = "Alert Viewer";
			// 
			// uipAlertsContainer
			// 
			this.uipAlertsContainer.Controls.Add(this.alertViewerElementHost);
			this.uipAlertsContainer.Location = new System.Drawing.Point(1, 24);
			this.uipAlertsContainer.Name = "uipAlertsContainer";
			this.uipAlertsContainer.Size = new System.Drawing.Size(419, 308);
			this.uipAlertsContainer.TabIndex = 0;
			// 
			// alertViewerElementHost
			// 
			this.alertViewerElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
			this.alertViewerElementHost.Location = new System.Drawing.Point(0, 0);
			this.alertViewerElementHost.Name = "alertViewerElementHost";
			this.alertViewerElementHost.Size = new System.Drawing.Size(419, 308);
			this.alertViewerElementHost.TabIndex = 1;
			this.alertViewerElementHost.Child = null;
			// 
			// uipFrontPanel
			// 
			this.uipFrontPanel.Closed = true;
			this.uipFrontPanel.ImageIndex = 23;
			this.uipFrontPanel.InnerContainer = this.uipFrontPanelContainer;
			this.uipFrontPanel.Location = new System.Drawing.Point(0, 0);
			this.uipFrontPanel.Name = "uipFrontPanel";
			this.uipFrontPanel.Size = new System.Drawing.Size(421, 332);
			this.uipFrontPanel.TabIndex = 4;
			this.uipFrontPanel.Text = "Front Panel";
			// 
			// uipFrontPanelContainer
			// 
			this.uipFrontPanelContainer.Controls.Add(this.frontPanelElementHost);
			this.uipFrontPanelContainer.Location = new System.Drawing.Point(0, 0);
			this.uipFrontPanelContainer.Name = "uipFrontPanelContainer";
			this.uipFrontPanelContainer.Size = new System.Drawing.Size(421, 332);
			this.uipFrontPanelContainer.TabIndex = 0;
			// 
			// frontPanelElementHost
			// 
			this.frontPanelElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
			this.frontPanelElementHost.Location = new System.Drawing.Point(0, 0);
			this.frontPanelElementHost.Name = "frontPanelElementHost";
			this.frontPanelElementHost.Size = new System.Drawing.Size(421, 332);
			this.frontPanelElementHost.TabIndex = 2;
			this.frontPanelElementHost.Child = null;
			// 
			// uipRouterPatch
			// 
			this.uipRouterPatch.ImageIndex = 33;
			this.uipRouterPatch.InnerContainer = this.uipRouterPatchContainer;
			this.uipRouterPatch.Location = new System.Drawing.Point(0, 0);
			this.uipRouterPatch.Name = "uipRouterPatch";
			this.uipRouterPatch.Size = new System.Drawing.Size(421, 332);
			this.uipRouterPatch.TabIndex = 4;
			this.uipRouterPatch.Text = "Router Patch";
			// 
			// uipRouterPatchContainer
			// 
			this.uipRouterPatchContainer.Controls.Add(this.routerPatchElementHost);
			this.uipRouterPatchContainer.Location = new System.Drawing.Point(1, 24);
			this.uipRouterPatchContainer.Name = "uipRouterPatchContainer";
			this.uipRouterPatchContainer.Size = new System.Drawing.Size(419, 308);
			this.uipRouterPatchContainer.TabIndex = 0;
			// 
			// routerPatchElementHost
			// 
			this.routerPatchElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
			this.routerPatchElementHost.Location = new System.Drawing.Point(0, 0);
			this.routerPatchElementHost.Name = "routerPatchElementHost";
			this.routerPatchElementHost.Size = new System.Drawing.Size(419, 308);
			this.routerPatchElementHost.TabIndex = 0;
			this.routerPatchElementHost.Text = "elementHost1";
			this.routerPatchElementHost.Child = null;
			// 
			// uipPatch
			// 
			this.uipPatch.Closed = true;
			this.uipPatch.FloatingLocation = new System.Drawing.Point(2513, 318);
			this.uipPatch.ImageIndex = 7;
			this.uipPatch.InnerContainer = this.uipPatchContainer;
			this.uipPatch.LargeImageIndex = 7;
			this.uipPatch.Location = new System.Drawing.Point(0, 0);
			this.uipPatch.Name = "uipPatch";
			this.uipPatch.Size = new System.Drawing.Size(421, 332);
			this.uipPatch.TabIndex = 4;
			this.uipPatch.Text = "System Layout";
			// 
			// uipPatchContainer
			// 
			this.uipPatchContainer.Controls.Add(this.systemLayoutGrid);
			this.uipPatchContainer.Location = new System.Drawing.Point(0, 0);
			this.uipPatchContainer.Name = "uipPatchContainer";
			this.uipPatchContainer.Size = new System.Drawing.Size(421, 332);
			this.uipPatchContainer.TabIndex = 0;
			// 
			// systemLayoutGrid
			// 
			this.systemLayoutGrid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(97)))), ((int)(((byte)(222)))));
			this.systemLayoutGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.systemLayoutGrid.Location = new System.Drawing.Point(0, 0);
			this.systemLayoutGrid.Name = "systemLayoutGrid";
			this.systemLayoutGrid.Size = new System.Drawing.Size(421, 332);
			this.systemLayoutGrid.TabIndex = 0;
			// 
			// uiPanelGroup2
			// 
			this.uiPanelGroup2.FloatingLocation = new System.Drawing.Point(986, 472);
			this.uiPanelGroup2.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
			this.uiPanelGroup2.Location = new System.Drawing.Point(755, 25);
			this.uiPanelGroup2.Name = "uiPanelGroup2";
			this.uiPanelGroup2.SelectedPanel = this.uipCmdKeys;
			this.uiPanelGroup2.Size = new System.Drawing.Size(254, 356);
			this.uiPanelGroup2.TabIndex = 10;
			// 
			// uipCmdKeys
			// 
			this.uipCmdKeys.ImageIndex = 6;
			this.uipCmdKeys.InnerContainer = this.uipCmdKeysContainer;
			this.uipCmdKeys.LargeImageIndex = 6;
			this.uipCmdKeys.Location = new System.Drawing.Point(4, 0);
			this.uipCmdKeys.Name = "uipCmdKeys";
			this.uipCmdKeys.Size = new System.Drawing.Size(250, 335);
			this.uipCmdKeys.TabIndex = 4;
			this.uipCmdKeys.Text = "Command Keys";
			// 
			// uipCmdKeysContainer
			// 
			this.uipCmdKeysContainer.Controls.Add(this.pagedCommandKeyGrid1);
			this.uipCmdKeysContainer.Location = new System.Drawing.Point(1, 24);
			this.uipCmdKeysContainer.Name = "uipCmdKeysContainer";
			this.uipCmdKeysContainer.Size = new System.Drawing.Size(248, 311);
			this.uipCmdKeysContainer.TabIndex = 0;
			// 
			// pagedCommandKeyGrid1
			// 
			this.pagedCommandKeyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pagedCommandKeyGrid1.Location = new System.Drawing.Point(0, 0);
			this.pagedCommandKeyGrid1.MinimumSize = new System.Drawing.Size(218, 0);
			this.pagedCommandKeyGrid1.Name = "pagedCommandKeyGrid1";
			this.pagedCommandKeyGrid1.Size = new System.Drawing.Size(248, 311);
			this.pagedCommandKeyGrid1.TabIndex = 0;
			// 
			// uipFunctionKeys
			// 
			this.uipFunctionKeys.ImageIndex = 25;
			this.uipFunctionKeys.InnerContainer = this.uipFunctionKeysContainer;
			this.uipFunctionKeys.LargeImageIndex = 17;
			this.uipFunctionKeys.Location = new System.Drawing.Point(4, 0);
			this.uipFunctionKeys.Name = "uipFunctionKeys";
			this.uipFunctionKeys.Size = new System.Drawing.Size(250, 335);
			this.uipFunctionKeys.TabIndex = 4;
			this.uipFunctionKeys.Text = "Function Keys";
			// 
			// uipFunctionKeysContainer
			// 
			this.uipFunctionKeysContainer.Controls.Add(this.pagedFunctionKeyGrid1);
			this.uipFunctionKeysContainer.Location = new System.Drawing.Point(1, 24);
			this.uipFunctionKeysContainer.Name = "uipFunctionKeysContainer";
			this.uipFunctionKeysContainer.Size = new System.Drawing.Size(248, 311);
			this.uipFunctionKeysContainer.TabIndex = 0;
			// 
			// pagedFunctionKeyGrid1
			// 
			this.pagedFunctionKeyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pagedFunctionKeyGrid1.Location = new System.Drawing.Point(0, 0);
			this.pagedFunctionKeyGrid1.Name = "pagedFunctionKeyGrid1";
			this.pagedFunctionKeyGrid1.Size = new System.Drawing.Size(248, 311);
			this.pagedFunctionKeyGrid1.TabIndex = 0;
			// 
			// uiPanelGroup7
			// 
			this.uiPanelGroup7.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
			this.uiPanelGroup7.Location = new System.Drawing.Point(3, 25);
			this.uiPanelGroup7.Name = "uiPanelGroup7";
			this.uiPanelGroup7.SelectedPanel = this.uipSources;
			this.uiPanelGroup7.Size = new System.Drawing.Size(200, 356);
			this.uiPanelGroup7.TabIndex = 7;
			// 
			// uipSources
			// 
			this.uipSources.ImageIndex = 1;
			this.uipSources.InnerContainer = this.uipSourcesContainer;
			this.uipSources.LargeImageIndex = 1;
			this.uipSources.Location = new System.Drawing.Point(0, 0);
			this.uipSources.Name = "uipSources";
			this.uipSources.Size = new System.Drawing.Size(196, 335);
			this.uipSources.TabIndex = 4;
			this.uipSources.Text = "Sources";
			// 
			// uipSourcesContainer
			// 
			this.uipSourcesContainer.Controls.Add(this.sourceContent);
			this.uipSourcesContainer.Location = new System.Drawing.Point(1, 24);
			this.uipSourcesContainer.Name = "uipSourcesContainer";
			this.uipSourcesContainer.Size = new System.Drawing.Size(194, 311);
			this.uipSourcesContainer.TabIndex = 0;
			// 
			// sourceContent
			// 
			this.sourceContent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(97)))), ((int)(((byte)(222)))));
			this.sourceContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sourceContent.Location = new System.Drawing.Point(0, 0);
			this.sourceContent.Name = "sourceContent";
			this.sourceContent.Size = new System.Drawing.Size(194, 311);
			this.sourceContent.TabIndex = 0;
			// 
			// uipStills
			// 
			this.uipStills.ImageIndex = 2;
			this.uipStills.InnerContainer = this.uipStillsContainer;
			this.uipStills.LargeImageIndex = 2;
			this.uipStills.Location = new System.Drawing.Point(0, 0);
			this.uipStills.Name = "uipStills";
			this.uipStills.Size = new System.Drawing.Size(196, 335);
			this.uipStills.TabIndex = 4;
			this.uipStills.Text = "Stills";
			// 
			// uipStillsContainer
			// 
			this.uipStillsContainer.Controls.Add(this.stillContent);
			this.uipStillsContainer.Location = new System.Drawing.Point(1, 24);
			this.uipStillsContainer.Name = "uipStillsContainer";
			this.uipStillsContainer.Size = new System.Drawing.Size(194, 311);
			this.uipStillsContainer.TabIndex = 0;
			// 
			// stillContent
			// 
			this.stillContent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(97)))), ((int)(((byte)(222)))));
			this.stillContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.stillContent.Location = new System.Drawing.Point(0, 0);
			this.stillContent.Name = "stillContent";
			this.stillContent.Size = new System.Drawing.Size(194, 311);
			this.stillContent.TabIndex = 0;
			// 
			// uipTreatments
			// 
			this.uipTreatments.FloatingLocation = new System.Drawing.Point(1433, 367);
			this.uipTreatments.ImageIndex = 16;
			this.uipTreatments.InnerContainer = this.uipTreatmentsContainer;
			this.uipTreatments.Location = new System.Drawing.Point(0, 0);
			this.uipTreatments.Name = "uipTreatments";
			this.uipTreatments.Size = new System.Drawing.Size(196, 335);
			this.uipTreatments.TabIndex = 4;
			this.uipTreatments.Text = "Treatments";
			// 
			// uipTreatmentsContainer
			// 
			this.uipTreatmentsContainer.Controls.Add(this.treatmentContent);
			this.uipTreatmentsContainer.Location = new System.Drawing.Point(1, 24);
			this.uipTreatmentsContainer.Name = "uipTreatmentsContainer";
			this.uipTreatmentsContainer.Size = new System.Drawing.Size(194, 311);
			this.uipTreatmentsContainer.TabIndex = 0;
			// 
			// treatmentContent
			// 
			this.treatmentContent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(97)))), ((int)(((byte)(222)))));
			this.treatmentContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treatmentContent.Location = new System.Drawing.Point(0, 0);
			this.treatmentContent.Name = "treatmentContent";
			this.treatmentContent.Size = new System.Drawing.Size(194, 311);
			this.treatmentContent.TabIndex = 0;
			// 
			// uipBasicPresets
			// 
			this.uipBasicPresets.Closed = true;
			this.uipBasicPresets.ImageIndex = 4;
			this.uipBasicPresets.InnerContainer = this.uipBasicPresetsContainer;
			this.uipBasicPresets.Location = new System.Drawing.Point(0, 0);
			this.uipBasicPresets.Name = "uipBasicPresets";
			this.uipBasicPresets.Size = new System.Drawing.Size(196, 436);
			this.uipBasicPresets.TabIndex = 4;
			this.uipBasicPresets.Text = "Basic Presets";
			// 
			// uipBasicPresetsContainer
			// 
			this.uipBasicPresetsContainer.Controls.Add(this.basicPresetList1);
			this.uipBasicPresetsContainer.Location = new System.Drawing.Point(0, 0);
			this.uipBasicPresetsContainer.Name = "uipBasicPresetsContainer";
			this.uipBasicPresetsContainer.Size = new System.Drawing.Size(196, 436);
			this.uipBasicPresetsContainer.TabIndex = 0;
			// 
			// basicPresetList1
			// 
			this.basicPresetList1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.basicPresetList1.Location = new System.Drawing.Point(0, 0);
			this.basicPresetList1.Name = "basicPresetList1";
			this.basicPresetList1.Size = new System.Drawing.Size(196, 436);
			this.basicPresetList1.TabIndex = 0;
			// 
			// uipPlayItems
			// 
			this.uipPlayItems.Closed = true;
			this.uipPlayItems.ImageIndex = 4;
			this.uipPlayItems.InnerContainer = this.uipPlayItemsContainer;
			this.uipPlayItems.Location = new System.Drawing.Point(0, 0);
			this.uipPlayItems.Name = "uipPlayItems";
			this.uipPlayItems.Size = new System.Drawing.Size(196, 434);
			this.uipPlayItems.TabIndex = 4;
			this.uipPlayItems.Text = "PlayItems";
			// 
			// uipPlayItemsContainer
			// 
			this.uipPlayItemsContainer.Controls.Add(this.playItemContent);
			this.uipPlayItemsContainer.Location = new System.Drawing.Point(0, 0);
			this.uipPlayItemsContainer.Name = "uipPlayItemsContainer";
			this.uipPlayItemsContainer.Size = new System.Drawing.Size(196, 434);
			this.uipPlayItemsContainer.TabIndex = 0;
			// 
			// playItemContent
			// 
			this.playItemContent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(97)))), ((int)(((byte)(222)))));
			this.playItemContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.playItemContent.Location = new System.Drawing.Point(0, 0);
			this.playItemContent.Name = "playItemContent";
			this.playItemContent.Size = new System.Drawing.Size(196, 434);
			this.playItemContent.TabIndex = 0;
			// 
			// uiPanelGroup5
			// 
			this.uiPanelGroup5.Location = new System.Drawing.Point(203, 25);
			this.uiPanelGroup5.Name = "uiPanelGroup5";
			this.uiPanelGroup5.Size = new System.Drawing.Size(552, 356);
			this.uiPanelGroup5.TabIndex = 15;
			// 
			// uipSim
			// 
			this.uipSim.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.uipSim.InnerContainer = this.uipSimContainer;
			this.uipSim.Location = new System.Drawing.Point(0, 0);
			this.uipSim.Name = "uipSim";
			this.uipSim.Size = new System.Drawing.Size(552, 356);
			this.uipSim.TabIndex = 4;
			this.uipSim.Text = "Simulator";
			// 
			// uipSimContainer
			// 
			this.uipSimContainer.Location = new System.Drawing.Point(1, 23);
			this.uipSimContainer.Name = "uipSimContainer";
			this.uipSimContainer.Size = new System.Drawing.Size(550, 332);
			this.uipSimContainer.TabIndex = 0;
			// 
			// uipStereoSyncMonitor
			// 
			this.uipStereoSyncMonitor.Closed = true;
			this.uipStereoSyncMonitor.ImageIndex = 31;
			this.uipStereoSyncMonitor.InnerContainer = this.uipStereoSyncMonitorContainer;
			this.uipStereoSyncMonitor.Location = new System.Drawing.Point(0, 277);
			this.uipStereoSyncMonitor.MaximumSize = new System.Drawing.Size(-1, 100);
			this.uipStereoSyncMonitor.MinimumSize = new System.Drawing.Size(-1, 100);
			this.uipStereoSyncMonitor.Name = "uipStereoSyncMonitor";
			this.uipStereoSyncMonitor.Size = new System.Drawing.Size(552, 100);
			this.uipStereoSyncMonitor.TabIndex = 4;
			this.uipStereoSyncMonitor.Text = "Stereo Sync";
			// 
			// uipStereoSyncMonitorContainer
			// 
			this.uipStereoSyncMonitorContainer.Controls.Add(this.stereoSyncElementHost);
			this.uipStereoSyncMonitorContainer.Location = new System.Drawing.Point(0, 0);
			this.uipStereoSyncMonitorContainer.Name = "uipStereoSyncMonitorContainer";
			this.uipStereoSyncMonitorContainer.Size = new System.Drawing.Size(552, 100);
			this.uipStereoSyncMonitorContainer.TabIndex = 0;
			// 
			// stereoSyncElementHost
			// 
			this.stereoSyncElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
			this.stereoSyncElementHost.Location = new System.Drawing.Point(0, 0);
			this.stereoSyncElementHost.Name = "stereoSyncElementHost";
			this.stereoSyncElementHost.Size = new System.Drawing.Size(552, 100);
			this.stereoSyncElementHost.TabIndex = 4;
			this.stereoSyncElementHost.Child = null;
			// 
			// uipXYPanel
			// 
			this.uipXYPanel.Closed = true;
			this.uipXYPanel.ImageIndex = 8;
			this.uipXYPanel.InnerContainer = this.uipXYPanelContainer;
			this.uipXYPanel.Location = new System.Drawing.Point(0, 0);
			this.uipXYPanel.MaximumSize = new System.Drawing.Size(-1, 125);
			this.uipXYPanel.MinimumSize = new System.Drawing.Size(-1, 60);
			this.uipXYPanel.Name = "uipXYPanel";
			this.uipXYPanel.Size = new System.Drawing.Size(552, 75);
			this.uipXYPanel.TabIndex = 4;
			this.uipXYPanel.Text = "XY Control";
			// 
			// uipXYPanelContainer
			// 
			this.uipXYPanelContainer.Location = new System.Drawing.Point(0, 0);
			this.uipXYPanelContainer.Name = "uipXYPanelContainer";
			this.uipXYPanelContainer.Size = new System.Drawing.Size(552, 75);
			this.uipXYPanelContainer.TabIndex = 0;
			// 
			// uipStereoSync
			// 
			this.uipStereoSync.Closed = true;
			this.uipStereoSync.ImageIndex = 31;
			this.uipStereoSync.InnerContainer = this.uipStereoSyncContainer;
			this.uipStereoSync.Location = new System.Drawing.Point(0, 0);
			this.uipStereoSync.MaximumSize = new System.Drawing.Size(-1, 125);
			this.uipStereoSync.MinimumSize = new System.Drawing.Size(-1, 75);
			this.uipStereoSync.Name = "uipStereoSync";
			this.uipStereoSync.Size = new System.Drawing.Size(552, 96);
			this.uipStereoSync.TabIndex = 4;
			this.uipStereoSync.Text = "Stereo Sync Monitor";
			// 
			// uipStereoSyncContainer
			// 
			this.uipStereoSyncContainer.Location = new System.Drawing.Point(0, 0);
			this.uipStereoSyncContainer.Name = "uipStereoSyncContainer";
			this.uipStereoSyncContainer.Size = new System.Drawing.Size(552, 96);
			this.uipStereoSyncContainer.TabIndex = 0;
			// 
			// uipDisplaySimulator
			// 
			this.uipDisplaySimulator.InnerContainer = this.uipDisplaySimulatorContainer;
			this.uipDisplaySimulator.Location = new System.Drawing.Point(0, 0);
			this.uipDisplaySimulator.Name = "uipDisplaySimulator";
			this.uipDisplaySimulator.Size = new System.Drawing.Size(552, 232);
			this.uipDisplaySimulator.TabIndex = 4;
			this.uipDisplaySimulator.Text = "Simulator";
			// 
			// uipDisplaySimulatorContainer
			// 
			this.uipDisplaySimulatorContainer.Location = new System.Drawing.Point(0, 0);
			this.uipDisplaySimulatorContainer.Name = "uipDisplaySimulatorContainer";
			this.uipDisplaySimulatorContainer.Size = new System.Drawing.Size(552, 232);
			this.uipDisplaySimulatorContainer.TabIndex = 0;
			// 
			// uiPanelGroup3
			// 
			this.uiPanelGroup3.FloatingLocation = new System.Drawing.Point(1433, 367);
			this.uiPanelGroup3.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
			this.uiPanelGroup3.Location = new System.Drawing.Point(0, 0);
			this.uiPanelGroup3.Name = "uiPanelGroup3";
			this.uiPanelGroup3.Size = new System.Drawing.Size(236, 555);
			this.uiPanelGroup3.TabIndex = 8;
			// 
			// uiPanelGroup6
			// 
			this.uiPanelGroup6.FloatingLocation = new System.Drawing.Point(685, 760);
			this.uiPanelGroup6.FloatingSize = new System.Drawing.Size(564, 351);
			this.uiPanelGroup6.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
			this.uiPanelGroup6.Location = new System.Drawing.Point(3, 3);
			this.uiPanelGroup6.Name = "uiPanelGroup6";
			this.uiPanelGroup6.Size = new System.Drawing.Size(564, 351);
			this.uiPanelGroup6.TabIndex = 6;
			// 
			// uiRebar1
			// 
			this.uiRebar1.CommandManager = null;
			this.uiRebar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.uiRebar1.Location = new System.Drawing.Point(0, 0);
			this.uiRebar1.Name = "uiRebar1";
			this.uiRebar1.Size = new System.Drawing.Size(708, 0);
			// 
			// commandMgr
			// 
			this.commandMgr.BottomRebar = this.BottomRebar1;
			uiCommandCategory1.CategoryName = "Main Menu Folders";
			uiCommandCategory2.CategoryName = "View Menu";
			uiCommandCategory3.CategoryName = "Help Menu";
			uiCommandCategory4.CategoryName = "File Menu";
			uiCommandCategory5.CategoryName = "Layout";
			uiCommandCategory6.CategoryName = "Server Menu";
			uiCommandCategory7.CategoryName = "Tools Menu";
			uiCommandCategory8.CategoryName = "Debug Menu";
			this.commandMgr.Categories.AddRange(new Janus.Windows.UI.CommandBars.UICommandCategory[] {
            uiCommandCategory1,
            uiCommandCategory2,
            uiCommandCategory3,
            uiCommandCategory4,
            uiCommandCategory5,
            uiCommandCategory6,
            uiCommandCategory7,
            uiCommandCategory8});
			this.commandMgr.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
			this.commandMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.file2,
            this.view2,
            this.tools2,
            this.server2,
            this.help2,
            this.edit2,
            this.helpAbout3,
            this.debug2,
            this.fileExit3,
            this.placeholderPanel3,
            this.layout2,
            this.saveLayoutDefault2,
            this.loadDefaultLayout3,
            this.customLayout3,
            this.newCustomLayout3,
            this.vistaDefaultLayout3,
            this.vistaLayout13,
            this.cmRename3,
            this.cmDelete2,
            this.cmLoad2,
            this.serverConnect3,
            this.toolsConfigureExpansion2,
            this.debugReInitData3,
            this.debugStartLocalRemotingServer3,
            this.serverSave3,
            this.toolsOptions3,
            this.helpResetDialogs3,
            this.fileNew2,
            this.helpFeedback3,
            this.fileBackup3,
            this.fileRestore3,
            this.debugLLDiag3,
            this.debugProductionTester3,
            this.serverFrameSettings3,
            this.serverRestart3,
            this.serverSyncToRemote3,
            this.serverSyncToLocal3,
            this.consoleSimulator3,
            this.consoleSimulatorUDP2,
            this.toolsUdpTester3,
            this.fileNewParallelConfig3,
            this.cmdDebugGeneric3,
            this.toolsExpansionLink2,
            this.frameConfigs,
            this.routers,
            this.placeHolder,
            this.autoMap,
            this.toolsEdidManager,
            this.licenseManager,
            this.customLayoutLoad,
            this.customLayoutRename,
            this.customLayoutDelete,
            this.debugHardwareExplorer,
            this.toolsMobileInstall,
            this.toolsUserDiagnostics,
            this.toolsRealTimeProtection,
            this.serverHotSync,
            this.toolRemoveInputConfigs,
            this.toolSourceMaster,
            this.resetLayouts,
            this.serverStillServerSettings,
            this.removeUnusedScripts});
			this.commandMgr.ContainerControl = this;
			this.commandMgr.Id = new System.Guid("a4799608-df84-4127-a969-3eaf7b96e0e9");
			this.commandMgr.ImageList = this.smallIcons;
			this.commandMgr.LeftRebar = this.LeftRebar1;
			this.commandMgr.RightRebar = this.RightRebar1;
			this.commandMgr.TopRebar = this.TopRebar1;
			this.commandMgr.LayoutLoad += new System.EventHandler(this.commandMgr_LayoutLoad);
			this.commandMgr.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.commandMgr_CommandClick);
			this.commandMgr.CommandPopup += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.commandMgr_CommandPopup);
			// 
			// BottomRebar1
			// 
			this.BottomRebar1.CommandManager = this.commandMgr;
			this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.BottomRebar1.Location = new System.Drawing.Point(0, 0);
			this.BottomRebar1.Name = "BottomRebar1";
			this.BottomRebar1.Size = new System.Drawing.Size(0, 0);
			// 
			// uiCommandBar1
			// 
			this.uiCommandBar1.CommandBarType = Janus.Windows.UI.CommandBars.CommandBarType.Menu;
			this.uiCommandBar1.CommandManager = this.commandMgr;
			this.uiCommandBar1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.file3,
            this.view3,
            this.layout3,
            this.server3,
            this.tools3,
            this.help3,
            this.debug3});
			this.uiCommandBar1.Key = "mainMenu";
			this.uiCommandBar1.Location = new System.Drawing.Point(0, 0);
			this.uiCommandBar1.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
			this.uiCommandBar1.Name = "uiCommandBar1";
			this.uiCommandBar1.RowIndex = 0;
			this.uiCommandBar1.Size = new System.Drawing.Size(1264, 22);
			this.uiCommandBar1.Text = "Main Menu";
			// 
			// file3
			// 
			this.file3.Key = "file";
			this.file3.Name = "file3";
			// 
			// view3
			// 
			this.view3.Key = "view";
			this.view3.Name = "view3";
			// 
			// layout3
			// 
			this.layout3.Key = "layout";
			this.layout3.Name = "layout3";
			// 
			// server3
			// 
			this.server3.Key = "server";
			this.server3.Name = "server3";
			this.server3.Text = "&Server";
			// 
			// tools3
			// 
			this.tools3.Key = "tools";
			this.tools3.Name = "tools3";
			// 
			// help3
			// 
			this.help3.Key = "help";
			this.help3.Name = "help3";
			// 
			// debug3
			// 
			this.debug3.Key = "debug";
			this.debug3.Name = "debug3";
			// 
			// file2
			// 
			this.file2.CategoryName = "Main Menu Folders";
			this.file2.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.fileNewParallelConfig2,
            this.serverSave2,
            this.Separator7,
            this.fileBackup2,
            this.fileRestore2,
            this.Separator8,
            this.fileExit2});
			this.file2.Key = "file";
			this.file2.Name = "file2";
			this.file2.Text = "&File";
			// 
			// fileNewParallelConfig2
			// 
			this.fileNewParallelConfig2.Key = "fileNewParallelConfig";
			this.fileNewParallelConfig2.Name = "fileNewParallelConfig2";
			// 
			// serverSave2
			// 
			this.serverSave2.Key = "serverSave";
			this.serverSave2.Name = "serverSave2";
			// 
			// Separator7
			// 
			this.Separator7.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator7.Key = "Separator";
			this.Separator7.Name = "Separator7";
			// 
			// fileBackup2
			// 
			this.fileBackup2.Key = "fileBackup";
			this.fileBackup2.Name = "fileBackup2";
			// 
			// fileRestore2
			// 
			this.fileRestore2.Key = "fileRestore";
			this.fileRestore2.Name = "fileRestore2";
			// 
			// Separator8
			// 
			this.Separator8.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator8.Key = "Separator";
			this.Separator8.Name = "Separator8";
			// 
			// fileExit2
			// 
			this.fileExit2.Key = "fileExit";
			this.fileExit2.Name = "fileExit2";
			// 
			// view2
			// 
			this.view2.CategoryName = "Main Menu Folders";
			this.view2.Key = "view";
			this.view2.Name = "view2";
			this.view2.Text = "&View";
			// 
			// tools2
			// 
			this.tools2.CategoryName = "Main Menu Folders";
			this.tools2.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.toolSourceMaster1,
            this.toolsUdpTester2,
            this.consoleSimulatorUDP1,
            this.toolsExpansionLink1,
            this.Separator9,
            this.frameConfigs2,
            this.autoMap1,
            this.routers1,
            this.Separator12,
            this.toolsUserDiagnostics1,
            this.toolsRealTimeProtection1,
            this.Separator14,
            this.toolRemoveInputConfigs1,
            this.removeUnusedScripts1,
            this.toolsOptions2});
			this.tools2.Key = "tools";
			this.tools2.Name = "tools2";
			this.tools2.Text = "&Tools";
			// 
			// toolSourceMaster1
			// 
			this.toolSourceMaster1.Key = "toolsSourceMaster";
			this.toolSourceMaster1.Name = "toolSourceMaster1";
			// 
			// toolsUdpTester2
			// 
			this.toolsUdpTester2.Key = "toolsUdpTester";
			this.toolsUdpTester2.Name = "toolsUdpTester2";
			// 
			// consoleSimulatorUDP1
			// 
			this.consoleSimulatorUDP1.Key = "consoleSimulatorUDP";
			this.consoleSimulatorUDP1.Name = "consoleSimulatorUDP1";
			// 
			// toolsExpansionLink1
			// 
			this.toolsExpansionLink1.Key = "toolsExpansionLink";
			this.toolsExpansionLink1.Name = "toolsExpansionLink1";
			// 
			// Separator9
			// 
			this.Separator9.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator9.Key = "Separator";
			this.Separator9.Name = "Separator9";
			// 
			// frameConfigs2
			// 
			this.frameConfigs2.Key = "frameConfigs";
			this.frameConfigs2.Name = "frameConfigs2";
			// 
			// autoMap1
			// 
			this.autoMap1.Key = "autoMap";
			this.autoMap1.Name = "autoMap1";
			// 
			// routers1
			// 
			this.routers1.Key = "routers";
			this.routers1.Name = "routers1";
			// 
			// Separator12
			// 
			this.Separator12.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator12.Key = "Separator";
			this.Separator12.Name = "Separator12";
			// 
			// toolsUserDiagnostics1
			// 
			this.toolsUserDiagnostics1.Key = "toolsUserDiagnostics";
			this.toolsUserDiagnostics1.Name = "toolsUserDiagnostics1";
			// 
			// toolsRealTimeProtection1
			// 
			this.toolsRealTimeProtection1.Key = "toolsRealTimeProtection";
			this.toolsRealTimeProtection1.Name = "toolsRealTimeProtection1";
			// 
			// Separator14
			// 
			this.Separator14.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator14.Key = "Separator";
			this.Separator14.Name = "Separator14";
			// 
			// toolRemoveInputConfigs1
			// 
			this.toolRemoveInputConfigs1.Key = "toolRemoveInputConfigs";
			this.toolRemoveInputConfigs1.Name = "toolRemoveInputConfigs1";
			// 
			// removeUnusedScripts1
			// 
			this.removeUnusedScripts1.Key = "removeUnusedScripts";
			this.removeUnusedScripts1.Name = "removeUnusedScripts1";
			// 
			// toolsOptions2
			// 
			this.toolsOptions2.Key = "toolsOptions";
			this.toolsOptions2.Name = "toolsOptions2";
			// 
			// server2
			// 
			this.server2.CategoryName = "Main Menu Folders";
			this.server2.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.serverConnect2,
            this.toolsEdidManager1,
            this.serverFrameSettings2,
            this.serverStillServerSettings1,
            this.serverRestart2,
            this.Separator10,
            this.serverSyncToRemote2,
            this.serverSyncToLocal2,
            this.serverHotSync1});
			this.server2.Key = "server";
			this.server2.Name = "server2";
			this.server2.Text = "Server";
			// 
			// serverConnect2
			// 
			this.serverConnect2.Key = "serverConnect";
			this.serverConnect2.Name = "serverConnect2";
			this.serverConnect2.Text = "&Connection Manager...";
			// 
			// toolsEdidManager1
			// 
			this.toolsEdidManager1.Key = "toolsEdidManager";
			this.toolsEdidManager1.Name = "toolsEdidManager1";
			// 
			// serverFrameSettings2
			// 
			this.serverFrameSettings2.Key = "serverFrameSettings";
			this.serverFrameSettings2.Name = "serverFrameSettings2";
			// 
			// serverStillServerSettings1
			// 
			this.serverStillServerSettings1.Key = "serverStillServerSettings";
			this.serverStillServerSettings1.Name = "serverStillServerSettings1";
			// 
			// serverRestart2
			// 
			this.serverRestart2.Key = "serverRestart";
			this.serverRestart2.Name = "serverRestart2";
			// 
			// Separator10
			// 
			this.Separator10.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator10.Key = "Separator";
			this.Separator10.Name = "Separator10";
			// 
			// serverSyncToRemote2
			// 
			this.serverSyncToRemote2.Key = "serverSyncToRemote";
			this.serverSyncToRemote2.Name = "serverSyncToRemote2";
			// 
			// serverSyncToLocal2
			// 
			this.serverSyncToLocal2.Key = "serverSyncToLocal";
			this.serverSyncToLocal2.Name = "serverSyncToLocal2";
			// 
			// serverHotSync1
			// 
			this.serverHotSync1.Key = "serverHotSync";
			this.serverHotSync1.Name = "serverHotSync1";
			// 
			// help2
			// 
			this.help2.CategoryName = "Main Menu Folders";
			this.help2.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.licenseManager1,
            this.helpResetDialogs2,
            this.helpFeedback2,
            this.helpAbout2,
            this.resetLayouts1});
			this.help2.Key = "help";
			this.help2.Name = "help2";
			this.help2.Text = "&Help";
			// 
			// licenseManager1
			// 
			this.licenseManager1.Key = "licenseManager";
			this.licenseManager1.Name = "licenseManager1";
			// 
			// helpResetDialogs2
			// 
			this.helpResetDialogs2.Key = "helpResetDialogs";
			this.helpResetDialogs2.Name = "helpResetDialogs2";
			// 
			// helpFeedback2
			// 
			this.helpFeedback2.Key = "helpFeedback";
			this.helpFeedback2.Name = "helpFeedback2";
			// 
			// helpAbout2
			// 
			this.helpAbout2.ImageIndex = 10;
			this.helpAbout2.Key = "helpAbout";
			this.helpAbout2.LargeHotImageIndex = 10;
			this.helpAbout2.Name = "helpAbout2";
			// 
			// resetLayouts1
			// 
			this.resetLayouts1.Key = "resetLayouts";
			this.resetLayouts1.Name = "resetLayouts1";
			// 
			// edit2
			// 
			this.edit2.CategoryName = "Main Menu Folders";
			this.edit2.Key = "edit";
			this.edit2.Name = "edit2";
			this.edit2.Text = "&Edit";
			// 
			// helpAbout3
			// 
			this.helpAbout3.CategoryName = "Help Menu";
			this.helpAbout3.ImageIndex = 10;
			this.helpAbout3.Key = "helpAbout";
			this.helpAbout3.LargeImageIndex = 10;
			this.helpAbout3.Name = "helpAbout3";
			this.helpAbout3.Text = "About Advanced";
			// 
			// debug2
			// 
			this.debug2.CategoryName = "Main Menu Folders";
			this.debug2.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.debugReInitData2,
            this.debugStartLocalRemotingServer2,
            this.debugLLDiag2,
            this.debugProductionTester2,
            this.consoleSimulator2,
            this.cmdDebugGeneric2,
            this.frameConfigs1,
            this.debugHardwareExplorer1});
			this.debug2.Key = "debug";
			this.debug2.Name = "debug2";
			this.debug2.Text = "Debug";
			this.debug2.Visible = Janus.Windows.UI.InheritableBoolean.False;
			// 
			// debugReInitData2
			// 
			this.debugReInitData2.Key = "debugReInitData";
			this.debugReInitData2.Name = "debugReInitData2";
			// 
			// debugStartLocalRemotingServer2
			// 
			this.debugStartLocalRemotingServer2.Key = "debugStartLocalRemotingServer";
			this.debugStartLocalRemotingServer2.Name = "debugStartLocalRemotingServer2";
			// 
			// debugLLDiag2
			// 
			this.debugLLDiag2.Key = "debugLLDiag";
			this.debugLLDiag2.Name = "debugLLDiag2";
			// 
			// debugProductionTester2
			// 
			this.debugProductionTester2.Key = "debugProductionTester";
			this.debugProductionTester2.Name = "debugProductionTester2";
			// 
			// consoleSimulator2
			// 
			this.consoleSimulator2.Key = "consoleSimulator";
			this.consoleSimulator2.Name = "consoleSimulator2";
			// 
			// cmdDebugGeneric2
			// 
			this.cmdDebugGeneric2.Key = "cmdDebugGeneric";
			this.cmdDebugGeneric2.Name = "cmdDebugGeneric2";
			// 
			// frameConfigs1
			// 
			this.frameConfigs1.Key = "frameConfigs";
			this.frameConfigs1.Name = "frameConfigs1";
			// 
			// debugHardwareExplorer1
			// 
			this.debugHardwareExplorer1.Key = "debugHardwareExplorer";
			this.debugHardwareExplorer1.Name = "debugHardwareExplorer1";
			// 
			// fileExit3
			// 
			this.fileExit3.CategoryName = "File Menu";
			this.fileExit3.Key = "fileExit";
			this.fileExit3.Name = "fileExit3";
			this.fileExit3.Text = "E&xit";
			// 
			// placeholderPanel3
			// 
			this.placeholderPanel3.Key = "placeholderPanel";
			this.placeholderPanel3.Name = "placeholderPanel3";
			this.placeholderPanel3.Text = "Placeholder";
			// 
			// layout2
			// 
			this.layout2.CategoryName = "Main Menu Folders";
			this.layout2.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.saveLayoutDefault1,
            this.loadDefaultLayout2,
            this.Separator11,
            this.customLayout2,
            this.vistaDefaultLayout2});
			this.layout2.Key = "layout";
			this.layout2.Name = "layout2";
			this.layout2.Text = "Layout";
			// 
			// saveLayoutDefault1
			// 
			this.saveLayoutDefault1.Key = "saveLayoutDefault";
			this.saveLayoutDefault1.Name = "saveLayoutDefault1";
			// 
			// loadDefaultLayout2
			// 
			this.loadDefaultLayout2.Key = "loadDefaultLayout";
			this.loadDefaultLayout2.Name = "loadDefaultLayout2";
			// 
			// Separator11
			// 
			this.Separator11.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator11.Key = "Separator";
			this.Separator11.Name = "Separator11";
			// 
			// customLayout2
			// 
			this.customLayout2.Key = "customLayout";
			this.customLayout2.Name = "customLayout2";
			// 
			// vistaDefaultLayout2
			// 
			this.vistaDefaultLayout2.Key = "vistaDefaultLayout";
			this.vistaDefaultLayout2.Name = "vistaDefaultLayout2";
			// 
			// saveLayoutDefault2
			// 
			this.saveLayoutDefault2.CategoryName = "Layout";
			this.saveLayoutDefault2.Key = "saveLayoutDefault";
			this.saveLayoutDefault2.Name = "saveLayoutDefault2";
			this.saveLayoutDefault2.Text = "Save as Default";
			// 
			// loadDefaultLayout3
			// 
			this.loadDefaultLayout3.CategoryName = "Layout";
			this.loadDefaultLayout3.Key = "loadDefaultLayout";
			this.loadDefaultLayout3.Name = "loadDefaultLayout3";
			this.loadDefaultLayout3.Text = "Load Default Layout";
			// 
			// customLayout3
			// 
			this.customLayout3.CategoryName = "Layout";
			this.customLayout3.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.newCustomLayout2,
            this.Separator13});
			this.customLayout3.Key = "customLayout";
			this.customLayout3.Name = "customLayout3";
			this.customLayout3.Text = "Custom Layout";
			// 
			// newCustomLayout2
			// 
			this.newCustomLayout2.Key = "newCustomLayout";
			this.newCustomLayout2.MdiList = Janus.Windows.UI.InheritableBoolean.True;
			this.newCustomLayout2.Name = "newCustomLayout2";
			// 
			// Separator13
			// 
			this.Separator13.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator13.Key = "Separator";
			this.Separator13.Name = "Separator13";
			// 
			// newCustomLayout3
			// 
			this.newCustomLayout3.CategoryName = "Layout";
			this.newCustomLayout3.Key = "newCustomLayout";
			this.newCustomLayout3.Name = "newCustomLayout3";
			this.newCustomLayout3.Text = "New Custom Layout";
			// 
			// vistaDefaultLayout3
			// 
			this.vistaDefaultLayout3.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.vistaLayout12});
			this.vistaDefaultLayout3.Key = "vistaDefaultLayout";
			this.vistaDefaultLayout3.Name = "vistaDefaultLayout3";
			this.vistaDefaultLayout3.Text = "Vista Default Layout";
			// 
			// vistaLayout12
			// 
			this.vistaLayout12.Key = "vistaLayout1";
			this.vistaLayout12.Name = "vistaLayout12";
			// 
			// vistaLayout13
			// 
			this.vistaLayout13.Key = "vistaLayout1";
			this.vistaLayout13.Name = "vistaLayout13";
			this.vistaLayout13.Text = "Vista Layout 1";
			// 
			// cmRename3
			// 
			this.cmRename3.Key = "cmRename";
			this.cmRename3.Name = "cmRename3";
			this.cmRename3.Text = "Rename";
			// 
			// cmDelete2
			// 
			this.cmDelete2.Key = "cmDelete";
			this.cmDelete2.Name = "cmDelete2";
			this.cmDelete2.Text = "Delete";
			// 
			// cmLoad2
			// 
			this.cmLoad2.CategoryName = "Layout";
			this.cmLoad2.Key = "cmLoad";
			this.cmLoad2.Name = "cmLoad2";
			this.cmLoad2.Text = "Load";
			// 
			// serverConnect3
			// 
			this.serverConnect3.CategoryName = "Server Menu";
			this.serverConnect3.Key = "serverConnect";
			this.serverConnect3.Name = "serverConnect3";
			this.serverConnect3.Text = "&Connection Manager";
			// 
			// toolsConfigureExpansion2
			// 
			this.toolsConfigureExpansion2.CategoryName = "Tools Menu";
			this.toolsConfigureExpansion2.Key = "toolsConfigureExpansion";
			this.toolsConfigureExpansion2.Name = "toolsConfigureExpansion2";
			this.toolsConfigureExpansion2.Text = "Configure Expansion Link";
			// 
			// debugReInitData3
			// 
			this.debugReInitData3.CategoryName = "Debug Menu";
			this.debugReInitData3.Key = "debugReInitData";
			this.debugReInitData3.Name = "debugReInitData3";
			this.debugReInitData3.Text = "Re-Init Data";
			// 
			// debugStartLocalRemotingServer3
			// 
			this.debugStartLocalRemotingServer3.CategoryName = "Debug Menu";
			this.debugStartLocalRemotingServer3.Key = "debugStartLocalRemotingServer";
			this.debugStartLocalRemotingServer3.Name = "debugStartLocalRemotingServer3";
			this.debugStartLocalRemotingServer3.Text = "Start Local Remoting Server";
			// 
			// serverSave3
			// 
			this.serverSave3.CategoryName = "File Menu";
			this.serverSave3.ImageIndex = 22;
			this.serverSave3.Key = "serverSave";
			this.serverSave3.LargeImageIndex = 16;
			this.serverSave3.Name = "serverSave3";
			this.serverSave3.Text = "&Save";
			// 
			// toolsOptions3
			// 
			this.toolsOptions3.CategoryName = "Tools Menu";
			this.toolsOptions3.ImageIndex = 14;
			this.toolsOptions3.Key = "toolsOptions";
			this.toolsOptions3.Name = "toolsOptions3";
			this.toolsOptions3.Text = "&Options";
			// 
			// helpResetDialogs3
			// 
			this.helpResetDialogs3.CategoryName = "Help Menu";
			this.helpResetDialogs3.ImageIndex = 15;
			this.helpResetDialogs3.Key = "helpResetDialogs";
			this.helpResetDialogs3.LargeImageIndex = 12;
			this.helpResetDialogs3.Name = "helpResetDialogs3";
			this.helpResetDialogs3.Text = "Reset Dialogs";
			// 
			// fileNew2
			// 
			this.fileNew2.CategoryName = "File Menu";
			this.fileNew2.Key = "fileNew";
			this.fileNew2.Name = "fileNew2";
			this.fileNew2.Text = "&New";
			// 
			// helpFeedback3
			// 
			this.helpFeedback3.CategoryName = "Help Menu";
			this.helpFeedback3.ImageIndex = 19;
			this.helpFeedback3.Key = "helpFeedback";
			this.helpFeedback3.LargeImageIndex = 14;
			this.helpFeedback3.Name = "helpFeedback3";
			this.helpFeedback3.Text = "Submit Feedback";
			// 
			// fileBackup3
			// 
			this.fileBackup3.CategoryName = "File Menu";
			this.fileBackup3.Key = "fileBackup";
			this.fileBackup3.Name = "fileBackup3";
			this.fileBackup3.Text = "&Backup...";
			// 
			// fileRestore3
			// 
			this.fileRestore3.CategoryName = "File Menu";
			this.fileRestore3.Key = "fileRestore";
			this.fileRestore3.Name = "fileRestore3";
			this.fileRestore3.Text = "&Restore...";
			// 
			// debugLLDiag3
			// 
			this.debugLLDiag3.CategoryName = "Debug Menu";
			this.debugLLDiag3.Key = "debugLLDiag";
			this.debugLLDiag3.Name = "debugLLDiag3";
			this.debugLLDiag3.Text = "LLDiag";
			// 
			// debugProductionTester3
			// 
			this.debugProductionTester3.CategoryName = "Debug Menu";
			this.debugProductionTester3.Key = "debugProductionTester";
			this.debugProductionTester3.Name = "debugProductionTester3";
			this.debugProductionTester3.Text = "Production Tester";
			// 
			// serverFrameSettings3
			// 
			this.serverFrameSettings3.CategoryName = "Server Menu";
			this.serverFrameSettings3.Key = "serverFrameSettings";
			this.serverFrameSettings3.Name = "serverFrameSettings3";
			this.serverFrameSettings3.Text = "F&rame Configuration";
			// 
			// serverRestart3
			// 
			this.serverRestart3.CategoryName = "Server Menu";
			this.serverRestart3.Key = "serverRestart";
			this.serverRestart3.Name = "serverRestart3";
			this.serverRestart3.Text = "Restart Remote Frame";
			// 
			// serverSyncToRemote3
			// 
			this.serverSyncToRemote3.CategoryName = "Server Menu";
			this.serverSyncToRemote3.Key = "serverSyncToRemote";
			this.serverSyncToRemote3.Name = "serverSyncToRemote3";
			this.serverSyncToRemote3.Text = "Push Data to Server";
			// 
			// serverSyncToLocal3
			// 
			this.serverSyncToLocal3.CategoryName = "Server Menu";
			this.serverSyncToLocal3.Key = "serverSyncToLocal";
			this.serverSyncToLocal3.Name = "serverSyncToLocal3";
			this.serverSyncToLocal3.Text = "Pull Data From Server";
			// 
			// consoleSimulator3
			// 
			this.consoleSimulator3.CategoryName = "Tools Menu";
			this.consoleSimulator3.ImageIndex = 23;
			this.consoleSimulator3.Key = "consoleSimulator";
			this.consoleSimulator3.Name = "consoleSimulator3";
			this.consoleSimulator3.Text = "Console Simulator";
			// 
			// consoleSimulatorUDP2
			// 
			this.consoleSimulatorUDP2.CategoryName = "Debug Menu";
			this.consoleSimulatorUDP2.ImageIndex = 23;
			this.consoleSimulatorUDP2.Key = "consoleSimulatorUDP";
			this.consoleSimulatorUDP2.Name = "consoleSimulatorUDP2";
			this.consoleSimulatorUDP2.Text = "Console Simulator (UDP)";
			// 
			// toolsUdpTester3
			// 
			this.toolsUdpTester3.CategoryName = "Tools Menu";
			this.toolsUdpTester3.Key = "toolsUdpTester";
			this.toolsUdpTester3.Name = "toolsUdpTester3";
			this.toolsUdpTester3.Text = "UDP Protocol Tester";
			// 
			// fileNewParallelConfig3
			// 
			this.fileNewParallelConfig3.Key = "fileNewParallelConfig";
			this.fileNewParallelConfig3.Name = "fileNewParallelConfig3";
			this.fileNewParallelConfig3.Text = "&New";
			// 
			// cmdDebugGeneric3
			// 
			this.cmdDebugGeneric3.CategoryName = "Debug Menu";
			this.cmdDebugGeneric3.Key = "cmdDebugGeneric";
			this.cmdDebugGeneric3.Name = "cmdDebugGeneric3";
			this.cmdDebugGeneric3.Text = "Debug Generic";
			// 
			// toolsExpansionLink2
			// 
			this.toolsExpansionLink2.CategoryName = "Tools Menu";
			this.toolsExpansionLink2.Key = "toolsExpansionLink";
			this.toolsExpansionLink2.Name = "toolsExpansionLink2";
			this.toolsExpansionLink2.Text = "Configure Expansion Link";
			// 
			// frameConfigs
			// 
			this.frameConfigs.CategoryName = "Debug Menu";
			this.frameConfigs.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.placeHolder1});
			this.frameConfigs.Key = "frameConfigs";
			this.frameConfigs.Name = "frameConfigs";
			this.frameConfigs.Text = "Frame Configs";
			// 
			// placeHolder1
			// 
			this.placeHolder1.Key = "placeHolder";
			this.placeHolder1.Name = "placeHolder1";
			// 
			// routers
			// 
			this.routers.CategoryName = "Tools Menu";
			this.routers.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.placeHolder2});
			this.routers.Key = "routers";
			this.routers.Name = "routers";
			this.routers.Text = "&Routers";
			// 
			// placeHolder2
			// 
			this.placeHolder2.Key = "placeHolder";
			this.placeHolder2.Name = "placeHolder2";
			// 
			// placeHolder
			// 
			this.placeHolder.CategoryName = "Tools Menu";
			this.placeHolder.Key = "placeHolder";
			this.placeHolder.Name = "placeHolder";
			this.placeHolder.Text = "PlaceHolder";
			// 
			// autoMap
			// 
			this.autoMap.CategoryName = "Tools Menu";
			this.autoMap.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.placeHolder3});
			this.autoMap.Key = "autoMap";
			this.autoMap.Name = "autoMap";
			this.autoMap.Text = "Repair Data List";
			// 
			// placeHolder3
			// 
			this.placeHolder3.Key = "placeHolder";
			this.placeHolder3.Name = "placeHolder3";
			// 
			// toolsEdidManager
			// 
			this.toolsEdidManager.CategoryName = "Tools Menu";
			this.toolsEdidManager.ImageIndex = 28;
			this.toolsEdidManager.Key = "toolsEdidManager";
			this.toolsEdidManager.Name = "toolsEdidManager";
			this.toolsEdidManager.Text = "EDID Manager";
			// 
			// licenseManager
			// 
			this.licenseManager.CategoryName = "Help Menu";
			this.licenseManager.ImageIndex = 29;
			this.licenseManager.Key = "licenseManager";
			this.licenseManager.Name = "licenseManager";
			this.licenseManager.Text = "License Manager";
			// 
			// customLayoutLoad
			// 
			this.customLayoutLoad.CategoryName = "Layout";
			this.customLayoutLoad.Key = "customLayoutLoad";
			this.customLayoutLoad.Name = "customLayoutLoad";
			this.customLayoutLoad.Text = "Load";
			// 
			// customLayoutRename
			// 
			this.customLayoutRename.CategoryName = "Layout";
			this.customLayoutRename.Key = "customLayoutRename";
			this.customLayoutRename.Name = "customLayoutRename";
			this.customLayoutRename.Text = "Rename";
			// 
			// customLayoutDelete
			// 
			this.customLayoutDelete.CategoryName = "Layout";
			this.customLayoutDelete.Key = "customLayoutDelete";
			this.customLayoutDelete.Name = "customLayoutDelete";
			this.customLayoutDelete.Text = "Delete";
			// 
			// debugHardwareExplorer
			// 
			this.debugHardwareExplorer.CategoryName = "Debug Menu";
			this.debugHardwareExplorer.Key = "debugHardwareExplorer";
			this.debugHardwareExplorer.Name = "debugHardwareExplorer";
			this.debugHardwareExplorer.Text = "Hardware Explorer";
			// 
			// toolsMobileInstall
			// 
			this.toolsMobileInstall.CategoryName = "Tools Menu";
			this.toolsMobileInstall.ImageIndex = 30;
			this.toolsMobileInstall.Key = "toolsMobileInstall";
			this.toolsMobileInstall.Name = "toolsMobileInstall";
			this.toolsMobileInstall.Text = "Install Spyder Mobile";
			// 
			// toolsUserDiagnostics
			// 
			this.toolsUserDiagnostics.CategoryName = "Tools Menu";
			this.toolsUserDiagnostics.ImageIndex = 31;
			this.toolsUserDiagnostics.Key = "toolsUserDiagnostics";
			this.toolsUserDiagnostics.Name = "toolsUserDiagnostics";
			this.toolsUserDiagnostics.Text = "User Diagnostics";
			// 
			// toolsRealTimeProtection
			// 
			this.toolsRealTimeProtection.CategoryName = "Tools Menu";
			this.toolsRealTimeProtection.Key = "toolsRealTimeProtection";
			this.toolsRealTimeProtection.Name = "toolsRealTimeProtection";
			this.toolsRealTimeProtection.Text = "RealTime Protection Settings...";
			// 
			// serverHotSync
			// 
			this.serverHotSync.CategoryName = "Server Menu";
			this.serverHotSync.ImageIndex = 32;
			this.serverHotSync.Key = "serverHotSync";
			this.serverHotSync.Name = "serverHotSync";
			this.serverHotSync.Text = "Perform &HotSync...";
			// 
			// toolRemoveInputConfigs
			// 
			this.toolRemoveInputConfigs.CategoryName = "Tools Menu";
			this.toolRemoveInputConfigs.Key = "toolRemoveInputConfigs";
			this.toolRemoveInputConfigs.Name = "toolRemoveInputConfigs";
			this.toolRemoveInputConfigs.Text = "Remove Unused Input Configurations";
			// 
			// toolSourceMaster
			// 
			this.toolSourceMaster.CategoryName = "Tools Menu";
			this.toolSourceMaster.Key = "toolsSourceMaster";
			this.toolSourceMaster.Name = "toolSourceMaster";
			this.toolSourceMaster.Text = "Vista IP Device Info...";
			// 
			// resetLayouts
			// 
			this.resetLayouts.CategoryName = "Help Menu";
			this.resetLayouts.Key = "resetLayouts";
			this.resetLayouts.Name = "resetLayouts";
			this.resetLayouts.Text = "Reset All Layouts";
			// 
			// serverStillServerSettings
			// 
			this.serverStillServerSettings.CategoryName = "Server Menu";
			this.serverStillServerSettings.Key = "serverStillServerSettings";
			this.serverStillServerSettings.Name = "serverStillServerSettings";
			this.serverStillServerSettings.Text = "Still Server Configuration";
			// 
			// removeUnusedScripts
			// 
			this.removeUnusedScripts.CategoryName = "Tools Menu";
			this.removeUnusedScripts.Key = "removeUnusedScripts";
			this.removeUnusedScripts.Name = "removeUnusedScripts";
			this.removeUnusedScripts.Text = "Remove Unused Scripts";
			// 
			// LeftRebar1
			// 
			this.LeftRebar1.CommandManager = this.commandMgr;
			this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
			this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
			this.LeftRebar1.Name = "LeftRebar1";
			this.LeftRebar1.Size = new System.Drawing.Size(0, 0);
			// 
			// RightRebar1
			// 
			this.RightRebar1.CommandManager = this.commandMgr;
			this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
			this.RightRebar1.Location = new System.Drawing.Point(0, 0);
			this.RightRebar1.Name = "RightRebar1";
			this.RightRebar1.Size = new System.Drawing.Size(0, 0);
			// 
			// TopRebar1
			// 
			this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
			this.TopRebar1.CommandManager = this.commandMgr;
			this.TopRebar1.Controls.Add(this.uiCommandBar1);
			this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.TopRebar1.Location = new System.Drawing.Point(0, 0);
			this.TopRebar1.Name = "TopRebar1";
			this.TopRebar1.Size = new System.Drawing.Size(1264, 22);
			// 
			// file1
			// 
			this.file1.Key = "file";
			this.file1.Name = "file1";
			// 
			// view1
			// 
			this.view1.Key = "view";
			this.view1.Name = "view1";
			// 
			// layout1
			// 
			this.layout1.Key = "layout";
			this.layout1.Name = "layout1";
			// 
			// server1
			// 
			this.server1.Key = "server";
			this.server1.Name = "server1";
			this.server1.Text = "&Server";
			// 
			// tools1
			// 
			this.tools1.Key = "tools";
			this.tools1.Name = "tools1";
			// 
			// help1
			// 
			this.help1.Key = "help";
			this.help1.Name = "help1";
			// 
			// debug1
			// 
			this.debug1.Key = "debug";
			this.debug1.Name = "debug1";
			// 
			// file
			// 
			this.file.CategoryName = "Main Menu Folders";
			this.file.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.fileNewParallelConfig1,
            this.serverSave1,
            this.Separator3,
            this.fileBackup1,
            this.fileRestore1,
            this.Separator4,
            this.fileExit1});
			this.file.Key = "file";
			this.file.Name = "file";
			this.file.Text = "&File";
			// 
			// fileNewParallelConfig1
			// 
			this.fileNewParallelConfig1.Key = "fileNewParallelConfig";
			this.fileNewParallelConfig1.Name = "fileNewParallelConfig1";
			// 
			// serverSave1
			// 
			this.serverSave1.Key = "serverSave";
			this.serverSave1.Name = "serverSave1";
			// 
			// Separator3
			// 
			this.Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator3.Key = "Separator";
			this.Separator3.Name = "Separator3";
			// 
			// fileBackup1
			// 
			this.fileBackup1.Key = "fileBackup";
			this.fileBackup1.Name = "fileBackup1";
			// 
			// fileRestore1
			// 
			this.fileRestore1.Key = "fileRestore";
			this.fileRestore1.Name = "fileRestore1";
			// 
			// Separator4
			// 
			this.Separator4.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator4.Key = "Separator";
			this.Separator4.Name = "Separator4";
			// 
			// fileExit1
			// 
			this.fileExit1.Key = "fileExit";
			this.fileExit1.Name = "fileExit1";
			// 
			// view
			// 
			this.view.CategoryName = "Main Menu Folders";
			this.view.Key = "view";
			this.view.Name = "view";
			this.view.Text = "&View";
			// 
			// tools
			// 
			this.tools.CategoryName = "Main Menu Folders";
			this.tools.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.toolsUdpTester1,
            this.Separator6,
            this.toolsOptions1});
			this.tools.Key = "tools";
			this.tools.Name = "tools";
			this.tools.Text = "&Tools";
			// 
			// toolsUdpTester1
			// 
			this.toolsUdpTester1.Key = "toolsUdpTester";
			this.toolsUdpTester1.Name = "toolsUdpTester1";
			// 
			// Separator6
			// 
			this.Separator6.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator6.Key = "Separator";
			this.Separator6.Name = "Separator6";
			// 
			// toolsOptions1
			// 
			this.toolsOptions1.Key = "toolsOptions";
			this.toolsOptions1.Name = "toolsOptions1";
			// 
			// server
			// 
			this.server.CategoryName = "Main Menu Folders";
			this.server.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.serverConnect1,
            this.serverFrameSettings1,
            this.serverRestart1,
            this.Separator5,
            this.serverSyncToRemote1,
            this.serverSyncToLocal1});
			this.server.Key = "server";
			this.server.Name = "server";
			this.server.Text = "Server";
			// 
			// serverConnect1
			// 
			this.serverConnect1.Key = "serverConnect";
			this.serverConnect1.Name = "serverConnect1";
			this.serverConnect1.Text = "&Connection Manager...";
			// 
			// serverFrameSettings1
			// 
			this.serverFrameSettings1.Key = "serverFrameSettings";
			this.serverFrameSettings1.Name = "serverFrameSettings1";
			// 
			// serverRestart1
			// 
			this.serverRestart1.Key = "serverRestart";
			this.serverRestart1.Name = "serverRestart1";
			// 
			// Separator5
			// 
			this.Separator5.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator5.Key = "Separator";
			this.Separator5.Name = "Separator5";
			// 
			// serverSyncToRemote1
			// 
			this.serverSyncToRemote1.Key = "serverSyncToRemote";
			this.serverSyncToRemote1.Name = "serverSyncToRemote1";
			// 
			// serverSyncToLocal1
			// 
			this.serverSyncToLocal1.Key = "serverSyncToLocal";
			this.serverSyncToLocal1.Name = "serverSyncToLocal1";
			// 
			// help
			// 
			this.help.CategoryName = "Main Menu Folders";
			this.help.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.helpResetDialogs1,
            this.helpAbout1,
            this.helpFeedback1});
			this.help.Key = "help";
			this.help.Name = "help";
			this.help.Text = "&Help";
			// 
			// helpResetDialogs1
			// 
			this.helpResetDialogs1.Key = "helpResetDialogs";
			this.helpResetDialogs1.Name = "helpResetDialogs1";
			// 
			// helpAbout1
			// 
			this.helpAbout1.ImageIndex = 10;
			this.helpAbout1.Key = "helpAbout";
			this.helpAbout1.LargeHotImageIndex = 10;
			this.helpAbout1.Name = "helpAbout1";
			// 
			// helpFeedback1
			// 
			this.helpFeedback1.Key = "helpFeedback";
			this.helpFeedback1.Name = "helpFeedback1";
			// 
			// edit
			// 
			this.edit.CategoryName = "Main Menu Folders";
			this.edit.Key = "edit";
			this.edit.Name = "edit";
			this.edit.Text = "&Edit";
			// 
			// helpAbout
			// 
			this.helpAbout.CategoryName = "Help Menu";
			this.helpAbout.ImageIndex = 10;
			this.helpAbout.Key = "helpAbout";
			this.helpAbout.LargeImageIndex = 10;
			this.helpAbout.Name = "helpAbout";
			this.helpAbout.Text = "About Advanced";
			// 
			// debug
			// 
			this.debug.CategoryName = "Main Menu Folders";
			this.debug.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.debugReInitData1,
            this.debugStartLocalRemotingServer1,
            this.debugLLDiag1,
            this.debugProductionTester1,
            this.consoleSimulator1,
            this.cmdDebugGeneric1});
			this.debug.Key = "debug";
			this.debug.Name = "debug";
			this.debug.Text = "Debug";
			this.debug.Visible = Janus.Windows.UI.InheritableBoolean.False;
			// 
			// debugReInitData1
			// 
			this.debugReInitData1.Key = "debugReInitData";
			this.debugReInitData1.Name = "debugReInitData1";
			// 
			// debugStartLocalRemotingServer1
			// 
			this.debugStartLocalRemotingServer1.Key = "debugStartLocalRemotingServer";
			this.debugStartLocalRemotingServer1.Name = "debugStartLocalRemotingServer1";
			// 
			// debugLLDiag1
			// 
			this.debugLLDiag1.Key = "debugLLDiag";
			this.debugLLDiag1.Name = "debugLLDiag1";
			// 
			// debugProductionTester1
			// 
			this.debugProductionTester1.Key = "debugProductionTester";
			this.debugProductionTester1.Name = "debugProductionTester1";
			// 
			// consoleSimulator1
			// 
			this.consoleSimulator1.Key = "consoleSimulator";
			this.consoleSimulator1.Name = "consoleSimulator1";
			// 
			// cmdDebugGeneric1
			// 
			this.cmdDebugGeneric1.Key = "cmdDebugGeneric";
			this.cmdDebugGeneric1.Name = "cmdDebugGeneric1";
			// 
			// fileExit
			// 
			this.fileExit.CategoryName = "File Menu";
			this.fileExit.Key = "fileExit";
			this.fileExit.Name = "fileExit";
			this.fileExit.Text = "E&xit";
			// 
			// placeholderPanel
			// 
			this.placeholderPanel.Key = "placeholderPanel";
			this.placeholderPanel.Name = "placeholderPanel";
			this.placeholderPanel.Text = "Placeholder";
			// 
			// layout
			// 
			this.layout.CategoryName = "Main Menu Folders";
			this.layout.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.saveLayoutDefaul1,
            this.loadDefaultLayout1,
            this.Separator2,
            this.customLayout1,
            this.vistaDefaultLayout1});
			this.layout.Key = "layout";
			this.layout.Name = "layout";
			this.layout.Text = "Layout";
			// 
			// saveLayoutDefaul1
			// 
			this.saveLayoutDefaul1.Key = "saveLayoutDefault";
			this.saveLayoutDefaul1.Name = "saveLayoutDefaul1";
			// 
			// loadDefaultLayout1
			// 
			this.loadDefaultLayout1.Key = "loadDefaultLayout";
			this.loadDefaultLayout1.Name = "loadDefaultLayout1";
			// 
			// Separator2
			// 
			this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator2.Key = "Separator";
			this.Separator2.Name = "Separator2";
			// 
			// customLayout1
			// 
			this.customLayout1.Key = "customLayout";
			this.customLayout1.Name = "customLayout1";
			// 
			// vistaDefaultLayout1
			// 
			this.vistaDefaultLayout1.Key = "vistaDefaultLayout";
			this.vistaDefaultLayout1.Name = "vistaDefaultLayout1";
			// 
			// saveLayoutDefault
			// 
			this.saveLayoutDefault.CategoryName = "Layout";
			this.saveLayoutDefault.Key = "saveLayoutDefault";
			this.saveLayoutDefault.Name = "saveLayoutDefault";
			this.saveLayoutDefault.Text = "Save as Default";
			// 
			// loadDefaultLayout
			// 
			this.loadDefaultLayout.CategoryName = "Layout";
			this.loadDefaultLayout.Key = "loadDefaultLayout";
			this.loadDefaultLayout.Name = "loadDefaultLayout";
			this.loadDefaultLayout.Text = "Load Default Layout";
			// 
			// customLayout
			// 
			this.customLayout.CategoryName = "Layout";
			this.customLayout.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.newCustomLayout1,
            this.savedCustomLayouts1});
			this.customLayout.Key = "customLayout";
			this.customLayout.Name = "customLayout";
			this.customLayout.Text = "Custom Layout";
			// 
			// newCustomLayout1
			// 
			this.newCustomLayout1.Key = "newCustomLayout";
			this.newCustomLayout1.MdiList = Janus.Windows.UI.InheritableBoolean.True;
			this.newCustomLayout1.Name = "newCustomLayout1";
			// 
			// savedCustomLayouts1
			// 
			this.savedCustomLayouts1.Key = "savedCustomLayouts";
			this.savedCustomLayouts1.MdiList = Janus.Windows.UI.InheritableBoolean.True;
			this.savedCustomLayouts1.Name = "savedCustomLayouts1";
			// 
			// newCustomLayout
			// 
			this.newCustomLayout.CategoryName = "Layout";
			this.newCustomLayout.Key = "newCustomLayout";
			this.newCustomLayout.Name = "newCustomLayout";
			this.newCustomLayout.Text = "New Custom Layout";
			// 
			// vistaDefaultLayout
			// 
			this.vistaDefaultLayout.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.vistaLayout11});
			this.vistaDefaultLayout.Key = "vistaDefaultLayout";
			this.vistaDefaultLayout.Name = "vistaDefaultLayout";
			this.vistaDefaultLayout.Text = "Vista Default Layout";
			// 
			// vistaLayout11
			// 
			this.vistaLayout11.Key = "vistaLayout1";
			this.vistaLayout11.Name = "vistaLayout11";
			// 
			// vistaLayout1
			// 
			this.vistaLayout1.Key = "vistaLayout1";
			this.vistaLayout1.Name = "vistaLayout1";
			this.vistaLayout1.Text = "Vista Layout 1";
			// 
			// savedCustomLayouts
			// 
			this.savedCustomLayouts.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.placeholderPanel2});
			this.savedCustomLayouts.IsEditableControl = Janus.Windows.UI.InheritableBoolean.True;
			this.savedCustomLayouts.Key = "savedCustomLayouts";
			this.savedCustomLayouts.Name = "savedCustomLayouts";
			this.savedCustomLayouts.Text = "Saved Custom Layouts";
			// 
			// placeholderPanel2
			// 
			this.placeholderPanel2.Key = "placeholderPanel";
			this.placeholderPanel2.Name = "placeholderPanel2";
			// 
			// cmRename
			// 
			this.cmRename.Key = "cmRename";
			this.cmRename.Name = "cmRename";
			this.cmRename.Text = "Rename";
			// 
			// cmDelete
			// 
			this.cmDelete.Key = "cmDelete";
			this.cmDelete.Name = "cmDelete";
			this.cmDelete.Text = "Delete";
			// 
			// cmLoad
			// 
			this.cmLoad.CategoryName = "Layout";
			this.cmLoad.Key = "cmLoad";
			this.cmLoad.Name = "cmLoad";
			this.cmLoad.Text = "Load";
			// 
			// serverConnect
			// 
			this.serverConnect.CategoryName = "Server Menu";
			this.serverConnect.Key = "serverConnect";
			this.serverConnect.Name = "serverConnect";
			this.serverConnect.Text = "&Connection Manager";
			// 
			// toolsConfigureExpansion
			// 
			this.toolsConfigureExpansion.CategoryName = "Tools Menu";
			this.toolsConfigureExpansion.Key = "toolsConfigureExpansion";
			this.toolsConfigureExpansion.Name = "toolsConfigureExpansion";
			this.toolsConfigureExpansion.Text = "Configure Expansion Link";
			// 
			// debugReInitData
			// 
			this.debugReInitData.CategoryName = "Debug Menu";
			this.debugReInitData.Key = "debugReInitData";
			this.debugReInitData.Name = "debugReInitData";
			this.debugReInitData.Text = "Re-Init Data";
			// 
			// debugStartLocalRemotingServer
			// 
			this.debugStartLocalRemotingServer.CategoryName = "Debug Menu";
			this.debugStartLocalRemotingServer.Key = "debugStartLocalRemotingServer";
			this.debugStartLocalRemotingServer.Name = "debugStartLocalRemotingServer";
			this.debugStartLocalRemotingServer.Text = "Start Local Remoting Server";
			// 
			// serverSave
			// 
			this.serverSave.CategoryName = "File Menu";
			this.serverSave.ImageIndex = 22;
			this.serverSave.Key = "serverSave";
			this.serverSave.LargeImageIndex = 16;
			this.serverSave.Name = "serverSave";
			this.serverSave.Text = "&Save";
			// 
			// toolsOptions
			// 
			this.toolsOptions.CategoryName = "Tools Menu";
			this.toolsOptions.ImageIndex = 14;
			this.toolsOptions.Key = "toolsOptions";
			this.toolsOptions.Name = "toolsOptions";
			this.toolsOptions.Text = "&Options";
			// 
			// helpResetDialogs
			// 
			this.helpResetDialogs.CategoryName = "Help Menu";
			this.helpResetDialogs.ImageIndex = 15;
			this.helpResetDialogs.Key = "helpResetDialogs";
			this.helpResetDialogs.LargeImageIndex = 12;
			this.helpResetDialogs.Name = "helpResetDialogs";
			this.helpResetDialogs.Text = "Reset Dialogs";
			// 
			// fileNew
			// 
			this.fileNew.CategoryName = "File Menu";
			this.fileNew.Key = "fileNew";
			this.fileNew.Name = "fileNew";
			this.fileNew.Text = "&New";
			// 
			// helpFeedback
			// 
			this.helpFeedback.CategoryName = "Help Menu";
			this.helpFeedback.ImageIndex = 19;
			this.helpFeedback.Key = "helpFeedback";
			this.helpFeedback.LargeImageIndex = 14;
			this.helpFeedback.Name = "helpFeedback";
			this.helpFeedback.Text = "Submit Feedback";
			// 
			// fileBackup
			// 
			this.fileBackup.CategoryName = "File Menu";
			this.fileBackup.Key = "fileBackup";
			this.fileBackup.Name = "fileBackup";
			this.fileBackup.Text = "&Backup...";
			// 
			// fileRestore
			// 
			this.fileRestore.CategoryName = "File Menu";
			this.fileRestore.Key = "fileRestore";
			this.fileRestore.Name = "fileRestore";
			this.fileRestore.Text = "&Restore...";
			// 
			// debugLLDiag
			// 
			this.debugLLDiag.CategoryName = "Debug Menu";
			this.debugLLDiag.Key = "debugLLDiag";
			this.debugLLDiag.Name = "debugLLDiag";
			this.debugLLDiag.Text = "LLDiag";
			// 
			// debugProductionTester
			// 
			this.debugProductionTester.CategoryName = "Debug Menu";
			this.debugProductionTester.Key = "debugProductionTester";
			this.debugProductionTester.Name = "debugProductionTester";
			this.debugProductionTester.Text = "Production Tester";
			// 
			// serverFrameSettings
			// 
			this.serverFrameSettings.CategoryName = "Server Menu";
			this.serverFrameSettings.Key = "serverFrameSettings";
			this.serverFrameSettings.Name = "serverFrameSettings";
			this.serverFrameSettings.Text = "F&rame Configuration";
			// 
			// serverRestart
			// 
			this.serverRestart.CategoryName = "Server Menu";
			this.serverRestart.Key = "serverRestart";
			this.serverRestart.Name = "serverRestart";
			this.serverRestart.Text = "Restart Remote Frame";
			// 
			// serverSyncToRemote
			// 
			this.serverSyncToRemote.CategoryName = "Server Menu";
			this.serverSyncToRemote.Key = "serverSyncToRemote";
			this.serverSyncToRemote.Name = "serverSyncToRemote";
			this.serverSyncToRemote.Text = "Push Data to Server";
			// 
			// serverSyncToLocal
			// 
			this.serverSyncToLocal.CategoryName = "Server Menu";
			this.serverSyncToLocal.Key = "serverSyncToLocal";
			this.serverSyncToLocal.Name = "serverSyncToLocal";
			this.serverSyncToLocal.Text = "Pull Data From Server";
			// 
			// consoleSimulator
			// 
			this.consoleSimulator.CategoryName = "Tools Menu";
			this.consoleSimulator.ImageIndex = 23;
			this.consoleSimulator.Key = "consoleSimulator";
			this.consoleSimulator.Name = "consoleSimulator";
			this.consoleSimulator.Text = "Console Simulator";
			// 
			// consoleSimulatorUDP
			// 
			this.consoleSimulatorUDP.CategoryName = "Debug Menu";
			this.consoleSimulatorUDP.ImageIndex = 23;
			this.consoleSimulatorUDP.Key = "consoleSimulatorUDP";
			this.consoleSimulatorUDP.Name = "consoleSimulatorUDP";
			this.consoleSimulatorUDP.Text = "Console Simulator (UDP)";
			// 
			// toolsUdpTester
			// 
			this.toolsUdpTester.CategoryName = "Tools Menu";
			this.toolsUdpTester.Key = "toolsUdpTester";
			this.toolsUdpTester.Name = "toolsUdpTester";
			this.toolsUdpTester.Text = "UDP Protocol Tester";
			// 
			// fileNewParallelConfig
			// 
			this.fileNewParallelConfig.Key = "fileNewParallelConfig";
			this.fileNewParallelConfig.Name = "fileNewParallelConfig";
			this.fileNewParallelConfig.Text = "&New";
			// 
			// cmdDebugGeneric
			// 
			this.cmdDebugGeneric.CategoryName = "Debug Menu";
			this.cmdDebugGeneric.Key = "cmdDebugGeneric";
			this.cmdDebugGeneric.Name = "cmdDebugGeneric";
			this.cmdDebugGeneric.Text = "Debug Generic";
			// 
			// cmRename2
			// 
			this.cmRename2.Key = "cmRename";
			this.cmRename2.Name = "cmRename2";
			// 
			// cmRename1
			// 
			this.cmRename1.Key = "cmRename";
			this.cmRename1.Name = "cmRename1";
			this.cmRename1.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.commandMgr_CommandClick);
			// 
			// cmDelete1
			// 
			this.cmDelete1.Key = "cmDelete";
			this.cmDelete1.Name = "cmDelete1";
			// 
			// Separator1
			// 
			this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator1.Key = "Separator";
			this.Separator1.Name = "Separator1";
			// 
			// statusBar
			// 
			this.statusBar.Controls.Add(this.pictureSaving);
			this.statusBar.ImageList = this.smallIcons;
			this.statusBar.Location = new System.Drawing.Point(0, 741);
			this.statusBar.Name = "statusBar";
			uiStatusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			uiStatusBarPanel1.BorderColor = System.Drawing.Color.Empty;
			uiStatusBarPanel1.DrawBorder = false;
			uiStatusBarPanel1.Key = "message";
			uiStatusBarPanel1.ProgressBarValue = 0;
			uiStatusBarPanel1.Width = 690;
			uiStatusBarPanel2.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			uiStatusBarPanel2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			uiStatusBarPanel2.BorderColor = System.Drawing.Color.Empty;
			uiStatusBarPanel2.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			uiStatusBarPanel2.Key = "stillServerConnection";
			uiStatusBarPanel2.ProgressBarValue = 0;
			uiStatusBarPanel2.Text = "Still Server:  Not Connected";
			uiStatusBarPanel2.Width = 146;
			uiStatusBarPanel3.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			uiStatusBarPanel3.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			uiStatusBarPanel3.BorderColor = System.Drawing.Color.Empty;
			uiStatusBarPanel3.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			uiStatusBarPanel3.Key = "realTimeProtection";
			uiStatusBarPanel3.ProgressBarValue = 0;
			uiStatusBarPanel3.Text = "RealTime Protection: Unknown";
			uiStatusBarPanel3.Width = 163;
			uiStatusBarPanel4.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			uiStatusBarPanel4.BorderColor = System.Drawing.Color.Empty;
			uiStatusBarPanel4.Control = this.pictureSaving;
			uiStatusBarPanel4.Key = "savingIcon";
			uiStatusBarPanel4.PanelType = Janus.Windows.UI.StatusBar.StatusBarPanelType.ControlContainer;
			uiStatusBarPanel4.ProgressBarValue = 0;
			uiStatusBarPanel4.Width = 18;
			uiStatusBarPanel5.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			uiStatusBarPanel5.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			uiStatusBarPanel5.BorderColor = System.Drawing.Color.Empty;
			uiStatusBarPanel5.FormatStyle.ForeColor = System.Drawing.Color.Red;
			uiStatusBarPanel5.ImageIndex = 12;
			uiStatusBarPanel5.Key = "currentServer";
			uiStatusBarPanel5.ProgressBarValue = 0;
			uiStatusBarPanel5.Text = "Server: Not Connected";
			uiStatusBarPanel5.Width = 140;
			uiStatusBarPanel6.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			uiStatusBarPanel6.BorderColor = System.Drawing.Color.Empty;
			uiStatusBarPanel6.Key = "time";
			uiStatusBarPanel6.ProgressBarValue = 0;
			uiStatusBarPanel6.Text = "88:88:88 AM";
			uiStatusBarPanel6.ToolTipText = "System time on current server";
			uiStatusBarPanel6.Width = 76;
			this.statusBar.Panels.AddRange(new Janus.Windows.UI.StatusBar.UIStatusBarPanel[] {
            uiStatusBarPanel1,
            uiStatusBarPanel2,
            uiStatusBarPanel3,
            uiStatusBarPanel4,
            uiStatusBarPanel5,
            uiStatusBarPanel6});
			this.statusBar.PanelsBorderColor = System.Drawing.SystemColors.ControlDark;
			this.statusBar.Size = new System.Drawing.Size(1264, 23);
			this.statusBar.TabIndex = 8;
			// 
			// toolsExpansionLink
			// 
			this.toolsExpansionLink.CategoryName = "Tools Menu";
			this.toolsExpansionLink.Key = "toolsExpansionLink";
			this.toolsExpansionLink.Name = "toolsExpansionLink";
			this.toolsExpansionLink.Text = "Configure Expansion Link";
			// 
			// timerUIFlash
			// 
			this.timerUIFlash.Enabled = true;
			this.timerUIFlash.Interval = 1000;
			this.timerUIFlash.Tick += new System.EventHandler(this.timerUIFlash_Tick);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1264, 764);
			this.Controls.Add(this.uiPanelGroup5);
			this.Controls.Add(this.uiPanelGroup7);
			this.Controls.Add(this.uiPanelGroup2);
			this.Controls.Add(this.uiPanelGroup8);
			this.Controls.Add(this.uiPanelGroup1);
			this.Controls.Add(this.uipXYPanelDisplay);
			this.Controls.Add(this.TopRebar1);
			this.Controls.Add(this.statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Vista Advanced";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.onClose);
			this.Load += new System.EventHandler(this.MainFormWeek1_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainFormWeek1_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.pictureSaving)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelMgr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uipXYPanelDisplay)).EndInit();
			this.uipXYPanelDisplay.ResumeLayout(false);
			this.uipXYPanelDisplayContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup1)).EndInit();
			this.uiPanelGroup1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipProperties)).EndInit();
			this.uipProperties.ResumeLayout(false);
			this.uipPropertiesContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipDynamicHelp)).EndInit();
			this.uipDynamicHelp.ResumeLayout(false);
			this.uipDynamicHelpContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup8)).EndInit();
			this.uiPanelGroup8.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup4)).EndInit();
			this.uiPanelGroup4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipScript)).EndInit();
			this.uipScript.ResumeLayout(false);
			this.uipScriptContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipDevices)).EndInit();
			this.uipDevices.ResumeLayout(false);
			this.uipDevicesContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup9)).EndInit();
			this.uiPanelGroup9.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipSystemPatch)).EndInit();
			this.uipSystemPatch.ResumeLayout(false);
			this.uipSystemPatchContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipAlerts)).EndInit();
			this.uipAlerts.ResumeLayout(false);
			this.uipAlertsContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipFrontPanel)).EndInit();
			this.uipFrontPanel.ResumeLayout(false);
			this.uipFrontPanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipRouterPatch)).EndInit();
			this.uipRouterPatch.ResumeLayout(false);
			this.uipRouterPatchContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipPatch)).EndInit();
			this.uipPatch.ResumeLayout(false);
			this.uipPatchContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup2)).EndInit();
			this.uiPanelGroup2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipCmdKeys)).EndInit();
			this.uipCmdKeys.ResumeLayout(false);
			this.uipCmdKeysContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipFunctionKeys)).EndInit();
			this.uipFunctionKeys.ResumeLayout(false);
			this.uipFunctionKeysContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup7)).EndInit();
			this.uiPanelGroup7.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipSources)).EndInit();
			this.uipSources.ResumeLayout(false);
			this.uipSourcesContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipStills)).EndInit();
			this.uipStills.ResumeLayout(false);
			this.uipStillsContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipTreatments)).EndInit();
			this.uipTreatments.ResumeLayout(false);
			this.uipTreatmentsContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipBasicPresets)).EndInit();
			this.uipBasicPresets.ResumeLayout(false);
			this.uipBasicPresetsContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipPlayItems)).EndInit();
			this.uipPlayItems.ResumeLayout(false);
			this.uipPlayItemsContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup5)).EndInit();
			this.uiPanelGroup5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipSim)).EndInit();
			this.uipSim.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipStereoSyncMonitor)).EndInit();
			this.uipStereoSyncMonitor.ResumeLayout(false);
			this.uipStereoSyncMonitorContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipXYPanel)).EndInit();
			this.uipXYPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipStereoSync)).EndInit();
			this.uipStereoSync.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uipDisplaySimulator)).EndInit();
			this.uipDisplaySimulator.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uiRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.commandMgr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
			this.TopRebar1.ResumeLayout(false);
			this.statusBar.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
