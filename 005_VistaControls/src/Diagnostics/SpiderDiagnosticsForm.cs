/*
 * Builds a diagnostics window from Janus command bars, docking panels and grids, all working over
 * one shared SpiderTest dataset held in ds. Startup must run after construction. It stores the
 * system manager and fills or adopts the dataset. When the hardware layer is a HALSpider with a
 * USB link, it also pauses that link's interrupt monitor, which Dispose restarts. Clicks from the
 * main menu, the view bar, both context menus and the print-preview command all reach one handler,
 * which acts on the command's Key string. Frame buffer test state on every test module is cleared
 * by resetFrameBufferTests, from a command or during disposal.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Text;
using Vista;
using Vista.SystemManager;
using Vista.Controls.Diagnostics;

using Vista.HAL.Spider;
using Vista.SystemManager.Spider.TestModules;

namespace Vista.Controls.Diagnostics
{
	/// <summary>
	/// A tabbed layout with the test selector docked on the left and a tabbed group on the right
	/// holding alerts, module info, report viewer, video loopback and calibration.
	/// </summary>
	public class SpiderDiagnosticsForm : System.Windows.Forms.Form
	{
	
		/// <summary>
		/// Runs on both the disposing and the finalizer path, before the disposing check. The USB
		/// interrupt monitor paused in Startup is resumed only when Startup found a USB link.
		/// Resetting frame buffers is skipped when Startup never set ds.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( this.usb != null ) { this.usb.StartInterruptMonitor(); }
			this.halt();
			this.resetFrameBufferTests();
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The Guid passed to each AddDockPanelInfo and AddFloatingPanelInfo call must match that
		/// panel's Id for its dock or float info to apply. The video loopback panel starts closed
		/// and the alerts tab starts selected.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Janus.Windows.UI.CommandBars.UICommandCategory uicommandcategory1 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( SpiderDiagnosticsForm ) );
			Janus.Windows.GridEX.GridEXLayout gridEX2_Layout_0 = new Janus.Windows.GridEX.GridEXLayout();
			Janus.Windows.GridEX.GridEXLayout gridEX2_Layout_1 = new Janus.Windows.GridEX.GridEXLayout();
			Janus.Windows.GridEX.GridEXLayout gridEX4_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			this.spiderTest = new Vista.SystemManager.Spider.TestModules.SpiderTest();
			this.cmdMgr = new Janus.Windows.UI.CommandBars.UICommandManager( this.components );
			this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.menuMain = new Janus.Windows.UI.CommandBars.UICommandBar();
			this.MenuView2 = new Janus.Windows.UI.CommandBars.UICommand( "MenuView" );
			this.MenuTools1 = new Janus.Windows.UI.CommandBars.UICommand( "MenuTools" );
			this.MenuDebug1 = new Janus.Windows.UI.CommandBars.UICommand( "MenuDebug" );
			this.cbarView = new Janus.Windows.UI.CommandBars.UICommandBar();
			this.ViewAlerts1 = new Janus.Windows.UI.CommandBars.UICommand( "ViewAlerts" );
			this.ViewTestResults1 = new Janus.Windows.UI.CommandBars.UICommand( "ViewTestResults" );
			this.ViewPrintPreview1 = new Janus.Windows.UI.CommandBars.UICommand( "ViewPrintPreview" );
			this.imageListMenus = new System.Windows.Forms.ImageList( this.components );
			this.MenuView = new Janus.Windows.UI.CommandBars.UICommand( "MenuView" );
			this.ViewAlerts2 = new Janus.Windows.UI.CommandBars.UICommand( "ViewAlerts" );
			this.ViewTestResults2 = new Janus.Windows.UI.CommandBars.UICommand( "ViewTestResults" );
			this.ViewPrintPreview2 = new Janus.Windows.UI.CommandBars.UICommand( "ViewPrintPreview" );
			this.Separator4 = new Janus.Windows.UI.CommandBars.UICommand( "Separator" );
			this.Separator8 = new Janus.Windows.UI.CommandBars.UICommand( "Separator" );
			this.MenuTools = new Janus.Windows.UI.CommandBars.UICommand( "MenuTools" );
			this.ToolsOptions1 = new Janus.Windows.UI.CommandBars.UICommand( "ToolsOptions" );
			this.MenuDebug = new Janus.Windows.UI.CommandBars.UICommand( "MenuDebug" );
			this.Debug11 = new Janus.Windows.UI.CommandBars.UICommand( "Debug1" );
			this.Separator12 = new Janus.Windows.UI.CommandBars.UICommand( "Separator" );
			this.Separator13 = new Janus.Windows.UI.CommandBars.UICommand( "Separator" );
			this.FBCalibration1 = new Janus.Windows.UI.CommandBars.UICommand( "FBCalibration" );
			this.Separator14 = new Janus.Windows.UI.CommandBars.UICommand( "Separator" );
			this.Separator15 = new Janus.Windows.UI.CommandBars.UICommand( "Separator" );
			this.SaveCalibrationToFile1 = new Janus.Windows.UI.CommandBars.UICommand( "SaveCalibrationToFile" );
			this.LoadCalibrationFromFile1 = new Janus.Windows.UI.CommandBars.UICommand( "LoadCalibrationFromFile" );
			this.DeleteCalibrationFile1 = new Janus.Windows.UI.CommandBars.UICommand( "DeleteCalibrationFile" );
			this.ViewAlerts = new Janus.Windows.UI.CommandBars.UICommand( "ViewAlerts" );
			this.ViewTestResults = new Janus.Windows.UI.CommandBars.UICommand( "ViewTestResults" );
			this.ViewPrintPreview = new Janus.Windows.UI.CommandBars.UICommand( "ViewPrintPreview" );
			this.ToolsOptions = new Janus.Windows.UI.CommandBars.UICommand( "ToolsOptions" );
			this.FBCalibration = new Janus.Windows.UI.CommandBars.UICommand( "FBCalibration" );
			this.Debug1 = new Janus.Windows.UI.CommandBars.UICommand( "Debug1" );
			this.SaveCalibrationToFile = new Janus.Windows.UI.CommandBars.UICommand( "SaveCalibrationToFile" );
			this.LoadCalibrationFromFile = new Janus.Windows.UI.CommandBars.UICommand( "LoadCalibrationFromFile" );
			this.DeleteCalibrationFile = new Janus.Windows.UI.CommandBars.UICommand( "DeleteCalibrationFile" );
			this.CaptureToFile = new Janus.Windows.UI.CommandBars.UICommand( "CaptureToFile" );
			this.cmGrid = new Janus.Windows.UI.CommandBars.UIContextMenu();
			this.FBCalibration2 = new Janus.Windows.UI.CommandBars.UICommand( "FBCalibration" );
			this.cmModuleInfo = new Janus.Windows.UI.CommandBars.UIContextMenu();
			this.CaptureToFile1 = new Janus.Windows.UI.CommandBars.UICommand( "CaptureToFile" );
			this.gridEX2 = new Janus.Windows.GridEX.GridEX();
			this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.uipModuleInfo = new Janus.Windows.UI.Dock.UIPanel();
			this.uipModuleInfoContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.Separator9 = new Janus.Windows.UI.CommandBars.UICommand( "Separator" );
			this.uipAlerts = new Janus.Windows.UI.Dock.UIPanel();
			this.uipAlertsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.uipReportViewer = new Janus.Windows.UI.Dock.UIPanel();
			this.uipReportViewerContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.printPvw = new System.Windows.Forms.PrintPreviewControl();
			this.uipVideoPathLoopbackContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.cbScaleVideoLoopback = new Janus.Windows.EditControls.UICheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.pbReadBack = new System.Windows.Forms.PictureBox();
			this.pbReference = new System.Windows.Forms.PictureBox();
			this.SelectGroup1 = new Janus.Windows.UI.CommandBars.UICommand( "SelectGroup" );
			this.DeselectGroup1 = new Janus.Windows.UI.CommandBars.UICommand( "DeselectGroup" );
			this.panelMgr = new Janus.Windows.UI.Dock.UIPanelManager( this.components );
			this.uipTestSelector = new Janus.Windows.UI.Dock.UIPanel();
			this.uipTestSelectorContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.testControl = new ModuleTestControl();
			this.uiPanelGroup1 = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.uipVideoPathLoopback = new Janus.Windows.UI.Dock.UIPanel();
			this.uipCalibration = new Janus.Windows.UI.Dock.UIPanel();
			this.uipCalibrationContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.gridEX3 = new Janus.Windows.GridEX.GridEX();
			this.print = new Janus.Windows.GridEX.GridEXPrintDocument();
			this.gridResults = new Janus.Windows.GridEX.GridEX();
			this.MenuTest1 = new Janus.Windows.UI.CommandBars.UICommand( "MenuTest" );
			this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand( "Separator" );
			this.Separator3 = new Janus.Windows.UI.CommandBars.UICommand( "Separator" );
			this.MenuView1 = new Janus.Windows.UI.CommandBars.UICommand( "MenuView" );
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.spiderTesterBindingSource = new System.Windows.Forms.BindingSource( this.components );
			this.alertViewer = new Vista.Controls.Diagnostics.AlertViewer();
			( ( System.ComponentModel.ISupportInitialize )( this.spiderTest ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.cmdMgr ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.BottomRebar1 ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.menuMain ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.cbarView ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.cmGrid ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.cmModuleInfo ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.gridEX2 ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.LeftRebar1 ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.RightRebar1 ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.TopRebar1 ) ).BeginInit();
			this.TopRebar1.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.uipModuleInfo ) ).BeginInit();
			this.uipModuleInfo.SuspendLayout();
			this.uipModuleInfoContainer.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.uipAlerts ) ).BeginInit();
			this.uipAlerts.SuspendLayout();
			this.uipAlertsContainer.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.uipReportViewer ) ).BeginInit();
			this.uipReportViewer.SuspendLayout();
			this.uipReportViewerContainer.SuspendLayout();
			this.uipVideoPathLoopbackContainer.SuspendLayout();
			this.groupBox1.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.pbReadBack ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.pbReference ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.panelMgr ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.uipTestSelector ) ).BeginInit();
			this.uipTestSelector.SuspendLayout();
			this.uipTestSelectorContainer.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.uiPanelGroup1 ) ).BeginInit();
			this.uiPanelGroup1.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.uipVideoPathLoopback ) ).BeginInit();
			this.uipVideoPathLoopback.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.uipCalibration ) ).BeginInit();
			this.uipCalibration.SuspendLayout();
			this.uipCalibrationContainer.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.gridEX3 ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.gridResults ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.spiderTesterBindingSource ) ).BeginInit();
			this.SuspendLayout();
			// 
			// spiderTest
			// 
			this.spiderTest.DataSetName = "SpiderTest";
			this.spiderTest.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// cmdMgr
			// 
			this.cmdMgr.BottomRebar = this.BottomRebar1;
			uicommandcategory1.CategoryName = "View";
			this.cmdMgr.Categories.AddRange( new Janus.Windows.UI.CommandBars.UICommandCategory[] {
            uicommandcategory1} );
			this.cmdMgr.CommandBars.AddRange( new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.menuMain,
            this.cbarView} );
			this.cmdMgr.Commands.AddRange( new Janus.Windows.UI.CommandBars.UICommand[] {
            this.MenuView,
            this.MenuTools,
            this.MenuDebug,
            this.ViewAlerts,
            this.ViewTestResults,
            this.ViewPrintPreview,
            this.ToolsOptions,
            this.FBCalibration,
            this.Debug1,
            this.SaveCalibrationToFile,
            this.LoadCalibrationFromFile,
            this.DeleteCalibrationFile,
            this.CaptureToFile} );
			this.cmdMgr.CommandsStyle = Janus.Windows.UI.CommandBars.CommandStyle.OfficeXP;
			this.cmdMgr.ContainerControl = this;
			this.cmdMgr.ContextMenus.AddRange( new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this.cmGrid,
            this.cmModuleInfo} );
			this.cmdMgr.EditContextMenu.SetUseJanusEditMenu( this.gridEX2, true );
			this.cmdMgr.Id = new System.Guid( "296ce980-0e82-4136-9a8b-732cf4733a08" );
			this.cmdMgr.ImageList = this.imageListMenus;
			this.cmdMgr.LargeImageList = this.imageListMenus;
			this.cmdMgr.LeftRebar = this.LeftRebar1;
			this.cmdMgr.RightRebar = this.RightRebar1;
			this.cmdMgr.ShowShortcutInToolTips = true;
			this.cmdMgr.TopRebar = this.TopRebar1;
			// 
			// BottomRebar1
			// 
			this.BottomRebar1.CommandManager = this.cmdMgr;
			this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.BottomRebar1.Location = new System.Drawing.Point( 0, 0 );
			this.BottomRebar1.Name = "BottomRebar1";
			this.BottomRebar1.Size = new System.Drawing.Size( 0, 0 );
			// 
			// menuMain
			// 
			this.menuMain.CommandBarType = Janus.Windows.UI.CommandBars.CommandBarType.Menu;
			this.menuMain.CommandManager = this.cmdMgr;
			this.menuMain.Commands.AddRange( new Janus.Windows.UI.CommandBars.UICommand[] {
            this.MenuView2,
            this.MenuTools1,
            this.MenuDebug1} );
			this.menuMain.CommandsStyle = Janus.Windows.UI.CommandBars.CommandStyle.OfficeXP;
			this.menuMain.Key = "MainMenu";
			this.menuMain.Location = new System.Drawing.Point( 0, 0 );
			this.menuMain.Name = "menuMain";
			this.menuMain.RowIndex = 0;
			this.menuMain.Size = new System.Drawing.Size( 1344, 26 );
			this.menuMain.Text = "CommandBar1";
			this.menuMain.View = Janus.Windows.UI.CommandBars.View.IE;
			this.menuMain.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler( this.cbar_CommandClick );
			// 
			// MenuView2
			// 
			this.MenuView2.Key = "MenuView";
			this.MenuView2.Name = "MenuView2";
			// 
			// MenuTools1
			// 
			this.MenuTools1.ImageIndex = 14;
			this.MenuTools1.Key = "MenuTools";
			this.MenuTools1.Name = "MenuTools1";
			// 
			// MenuDebug1
			// 
			this.MenuDebug1.Key = "MenuDebug";
			this.MenuDebug1.Name = "MenuDebug1";
			// 
			// cbarView
			// 
			this.cbarView.CommandManager = this.cmdMgr;
			this.cbarView.Commands.AddRange( new Janus.Windows.UI.CommandBars.UICommand[] {
            this.ViewAlerts1,
            this.ViewTestResults1,
            this.ViewPrintPreview1} );
			this.cbarView.FloatingLocation = new System.Drawing.Point( 253, 146 );
			this.cbarView.FloatingSize = new System.Drawing.Size( 133, 66 );
			this.cbarView.ImageList = this.imageListMenus;
			this.cbarView.Key = "View";
			this.cbarView.LargeImageList = this.imageListMenus;
			this.cbarView.Location = new System.Drawing.Point( 174, 26 );
			this.cbarView.Name = "cbarView";
			this.cbarView.RowIndex = 1;
			this.cbarView.Size = new System.Drawing.Size( 309, 28 );
			this.cbarView.Text = "View";
			this.cbarView.Visible = false;
			this.cbarView.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler( this.cbar_CommandClick );
			// 
			// ViewAlerts1
			// 
			this.ViewAlerts1.Key = "ViewAlerts";
			this.ViewAlerts1.Name = "ViewAlerts1";
			// 
			// ViewTestResults1
			// 
			this.ViewTestResults1.Key = "ViewTestResults";
			this.ViewTestResults1.Name = "ViewTestResults1";
			// 
			// ViewPrintPreview1
			// 
			this.ViewPrintPreview1.Key = "ViewPrintPreview";
			this.ViewPrintPreview1.Name = "ViewPrintPreview1";
			// 
			// imageListMenus
			// 
			this.imageListMenus.ImageStream = ( ( System.Windows.Forms.ImageListStreamer )( resources.GetObject( "imageListMenus.ImageStream" ) ) );
			this.imageListMenus.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListMenus.Images.SetKeyName( 0, "" );
			this.imageListMenus.Images.SetKeyName( 1, "" );
			this.imageListMenus.Images.SetKeyName( 2, "" );
			this.imageListMenus.Images.SetKeyName( 3, "" );
			this.imageListMenus.Images.SetKeyName( 4, "" );
			this.imageListMenus.Images.SetKeyName( 5, "" );
			this.imageListMenus.Images.SetKeyName( 6, "" );
			this.imageListMenus.Images.SetKeyName( 7, "" );
			this.imageListMenus.Images.SetKeyName( 8, "" );
			this.imageListMenus.Images.SetKeyName( 9, "" );
			this.imageListMenus.Images.SetKeyName( 10, "" );
			this.imageListMenus.Images.SetKeyName( 11, "" );
			this.imageListMenus.Images.SetKeyName( 12, "" );
			this.imageListMenus.Images.SetKeyName( 13, "" );
			this.imageListMenus.Images.SetKeyName( 14, "" );
			this.imageListMenus.Images.SetKeyName( 15, "" );
			this.imageListMenus.Images.SetKeyName( 16, "" );
			this.imageListMenus.Images.SetKeyName( 17, "" );
			this.imageListMenus.Images.SetKeyName( 18, "" );
			this.imageListMenus.Images.SetKeyName( 19, "" );
			this.imageListMenus.Images.SetKeyName( 20, "" );
			this.imageListMenus.Images.SetKeyName( 21, "" );
			this.imageListMenus.Images.SetKeyName( 22, "" );
			this.imageListMenus.Images.SetKeyName( 23, "" );
			this.imageListMenus.Images.SetKeyName( 24, "" );
			this.imageListMenus.Images.SetKeyName( 25, "" );
			this.imageListMenus.Images.SetKeyName( 26, "" );
			this.imageListMenus.Images.SetKeyName( 27, "" );
			this.imageListMenus.Images.SetKeyName( 28, "" );
			this.imageListMenus.Images.SetKeyName( 29, "" );
			// 
			// MenuView
			// 
			this.MenuView.Commands.AddRange( new Janus.Windows.UI.CommandBars.UICommand[] {
            this.ViewAlerts2,
            this.ViewTestResults2,
            this.ViewPrintPreview2,
            this.Separator4,
            this.Separator8} );
			this.MenuView.ImageIndex = 13;
			this.MenuView.Key = "MenuView";
			this.MenuView.LargeImageIndex = 13;
			this.MenuView.Name = "MenuView";
			this.MenuView.Text = "&View";
			// 
			// ViewAlerts2
			// 
			this.ViewAlerts2.Key = "ViewAlerts";
			this.ViewAlerts2.Name = "ViewAlerts2";
			// 
			// ViewTestResults2
			// 
			this.ViewTestResults2.Key = "ViewTestResults";
			this.ViewTestResults2.Name = "ViewTestResults2";
			// 
			// ViewPrintPreview2
			// 
			this.ViewPrintPreview2.Key = "ViewPrintPreview";
			this.ViewPrintPreview2.Name = "ViewPrintPreview2";
			// 
			// Separator4
			// 
			this.Separator4.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator4.Key = "Separator";
			this.Separator4.Name = "Separator4";
			// 
			// Separator8
			// 
			this.Separator8.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator8.Key = "Separator";
			this.Separator8.Name = "Separator8";
			// 
			// MenuTools
			// 
			this.MenuTools.CategoryName = "View";
			this.MenuTools.Commands.AddRange( new Janus.Windows.UI.CommandBars.UICommand[] {
            this.ToolsOptions1} );
			this.MenuTools.ImageIndex = 14;
			this.MenuTools.Key = "MenuTools";
			this.MenuTools.Name = "MenuTools";
			this.MenuTools.Text = "&Tools";
			// 
			// ToolsOptions1
			// 
			this.ToolsOptions1.Key = "ToolsOptions";
			this.ToolsOptions1.Name = "ToolsOptions1";
			// 
			// MenuDebug
			// 
			this.MenuDebug.Commands.AddRange( new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Debug11,
            this.Separator12,
            this.Separator13,
            this.FBCalibration1,
            this.Separator14,
            this.Separator15,
            this.SaveCalibrationToFile1,
            this.LoadCalibrationFromFile1,
            this.DeleteCalibrationFile1} );
			this.MenuDebug.Key = "MenuDebug";
			this.MenuDebug.Name = "MenuDebug";
			this.MenuDebug.Text = "Debug Menu";
			// 
			// Debug11
			// 
			this.Debug11.Key = "Debug1";
			this.Debug11.Name = "Debug11";
			// 
			// Separator12
			// 
			this.Separator12.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator12.Key = "Separator";
			this.Separator12.Name = "Separator12";
			// 
			// Separator13
			// 
			this.Separator13.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator13.Key = "Separator";
			this.Separator13.Name = "Separator13";
			// 
			// FBCalibration1
			// 
			this.FBCalibration1.Key = "FBCalibration";
			this.FBCalibration1.Name = "FBCalibration1";
			// 
			// Separator14
			// 
			this.Separator14.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator14.Key = "Separator";
			this.Separator14.Name = "Separator14";
			// 
			// Separator15
			// 
			this.Separator15.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator15.Key = "Separator";
			this.Separator15.Name = "Separator15";
			// 
			// SaveCalibrationToFile1
			// 
			this.SaveCalibrationToFile1.Key = "SaveCalibrationToFile";
			this.SaveCalibrationToFile1.Name = "SaveCalibrationToFile1";
			// 
			// LoadCalibrationFromFile1
			// 
			this.LoadCalibrationFromFile1.Key = "LoadCalibrationFromFile";
			this.LoadCalibrationFromFile1.Name = "LoadCalibrationFromFile1";
			// 
			// DeleteCalibrationFile1
			// 
			this.DeleteCalibrationFile1.Key = "DeleteCalibrationFile";
			this.DeleteCalibrationFile1.Name = "DeleteCalibrationFile1";
			// 
			// ViewAlerts
			// 
			this.ViewAlerts.CategoryName = "View";
			this.ViewAlerts.ImageIndex = 10;
			this.ViewAlerts.Key = "ViewAlerts";
			this.ViewAlerts.Name = "ViewAlerts";
			this.ViewAlerts.Text = "Alerts";
			// 
			// ViewTestResults
			// 
			this.ViewTestResults.CategoryName = "View";
			this.ViewTestResults.ImageIndex = 8;
			this.ViewTestResults.Key = "ViewTestResults";
			this.ViewTestResults.Name = "ViewTestResults";
			this.ViewTestResults.Text = "Test Results";
			// 
			// ViewPrintPreview
			// 
			this.ViewPrintPreview.CategoryName = "TestResults";
			this.ViewPrintPreview.ImageIndex = 7;
			this.ViewPrintPreview.Key = "ViewPrintPreview";
			this.ViewPrintPreview.Name = "ViewPrintPreview";
			this.ViewPrintPreview.Text = "View Report Preview";
			this.ViewPrintPreview.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler( this.cbar_CommandClick );
			// 
			// ToolsOptions
			// 
			this.ToolsOptions.CategoryName = "View";
			this.ToolsOptions.ImageIndex = 14;
			this.ToolsOptions.Key = "ToolsOptions";
			this.ToolsOptions.LargeImageIndex = 14;
			this.ToolsOptions.Name = "ToolsOptions";
			this.ToolsOptions.Text = "&Options";
			// 
			// FBCalibration
			// 
			this.FBCalibration.ImageIndex = 29;
			this.FBCalibration.Key = "FBCalibration";
			this.FBCalibration.Name = "FBCalibration";
			this.FBCalibration.Text = "FB Calibration";
			// 
			// Debug1
			// 
			this.Debug1.Key = "Debug1";
			this.Debug1.Name = "Debug1";
			this.Debug1.Text = "Debug1";
			// 
			// SaveCalibrationToFile
			// 
			this.SaveCalibrationToFile.ImageIndex = 29;
			this.SaveCalibrationToFile.Key = "SaveCalibrationToFile";
			this.SaveCalibrationToFile.Name = "SaveCalibrationToFile";
			this.SaveCalibrationToFile.Text = "Save Calibration To File";
			// 
			// LoadCalibrationFromFile
			// 
			this.LoadCalibrationFromFile.ImageIndex = 29;
			this.LoadCalibrationFromFile.Key = "LoadCalibrationFromFile";
			this.LoadCalibrationFromFile.Name = "LoadCalibrationFromFile";
			this.LoadCalibrationFromFile.Text = "Load Calibration From File";
			// 
			// DeleteCalibrationFile
			// 
			this.DeleteCalibrationFile.ImageIndex = 29;
			this.DeleteCalibrationFile.Key = "DeleteCalibrationFile";
			this.DeleteCalibrationFile.Name = "DeleteCalibrationFile";
			this.DeleteCalibrationFile.Text = "Delete Calibration File";
			// 
			// CaptureToFile
			// 
			this.CaptureToFile.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "CaptureToFile.Icon" ) ) );
			this.CaptureToFile.Key = "CaptureToFile";
			this.CaptureToFile.Name = "CaptureToFile";
			this.CaptureToFile.Text = "Capture To File";
			// 
			// cmGrid
			// 
			this.cmGrid.CommandManager = this.cmdMgr;
			this.cmGrid.Commands.AddRange( new Janus.Windows.UI.CommandBars.UICommand[] {
            this.FBCalibration2} );
			this.cmGrid.ImageList = this.imageListMenus;
			this.cmGrid.Key = "cmGrid";
			this.cmGrid.SmallImageSize = new System.Drawing.Size( 16, 16 );
			this.cmGrid.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler( this.cbar_CommandClick );
			this.cmGrid.Popup += new System.EventHandler( this.cmGrid_Popup );
			// 
			// FBCalibration2
			// 
			this.FBCalibration2.Key = "FBCalibration";
			this.FBCalibration2.Name = "FBCalibration2";
			this.FBCalibration2.Visible = Janus.Windows.UI.InheritableBoolean.False;
			// 
			// cmModuleInfo
			// 
			this.cmModuleInfo.CommandManager = this.cmdMgr;
			this.cmModuleInfo.Commands.AddRange( new Janus.Windows.UI.CommandBars.UICommand[] {
            this.CaptureToFile1} );
			this.cmModuleInfo.ImageList = this.imageListMenus;
			this.cmModuleInfo.Key = "cmModuleInfo";
			this.cmModuleInfo.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler( this.cbar_CommandClick );
			this.cmModuleInfo.Popup += new System.EventHandler( this.cmModuleInfo_Popup );
			// 
			// CaptureToFile1
			// 
			this.CaptureToFile1.Key = "CaptureToFile";
			this.CaptureToFile1.Name = "CaptureToFile1";
			// 
			// gridEX2
			// 
			this.gridEX2.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
			this.cmdMgr.SetContextMenu( this.gridEX2, this.cmModuleInfo );
			this.gridEX2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridEX2.ExpandableGroups = Janus.Windows.GridEX.InheritableBoolean.False;
			this.gridEX2.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
			this.gridEX2.GroupByBoxVisible = false;
			this.gridEX2.Hierarchical = true;
			gridEX2_Layout_0.DataMember = "ModuleInfo";
			gridEX2_Layout_0.Key = "Module Detail by Port";
			gridEX2_Layout_0.LayoutString = resources.GetString( "gridEX2_Layout_0.LayoutString" );
			gridEX2_Layout_1.IsCurrentLayout = true;
			gridEX2_Layout_1.Key = "FullTestDetail";
			gridEX2_Layout_1.LayoutString = resources.GetString( "gridEX2_Layout_1.LayoutString" );
			this.gridEX2.Layouts.AddRange( new Janus.Windows.GridEX.GridEXLayout[] {
            gridEX2_Layout_0,
            gridEX2_Layout_1} );
			this.gridEX2.Location = new System.Drawing.Point( 0, 0 );
			this.gridEX2.Name = "gridEX2";
			this.gridEX2.Size = new System.Drawing.Size( 664, 573 );
			this.gridEX2.TabIndex = 0;
			this.gridEX2.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
			this.gridEX2.LoadingRow += new Janus.Windows.GridEX.RowLoadEventHandler( this.gridEX2_LoadingRow );
			// 
			// LeftRebar1
			// 
			this.LeftRebar1.CommandManager = this.cmdMgr;
			this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
			this.LeftRebar1.Location = new System.Drawing.Point( 0, 0 );
			this.LeftRebar1.Name = "LeftRebar1";
			this.LeftRebar1.Size = new System.Drawing.Size( 0, 0 );
			// 
			// RightRebar1
			// 
			this.RightRebar1.CommandManager = this.cmdMgr;
			this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
			this.RightRebar1.Location = new System.Drawing.Point( 0, 0 );
			this.RightRebar1.Name = "RightRebar1";
			this.RightRebar1.Size = new System.Drawing.Size( 0, 0 );
			// 
			// TopRebar1
			// 
			this.TopRebar1.CommandBars.AddRange( new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.menuMain,
            this.cbarView} );
			this.TopRebar1.CommandManager = this.cmdMgr;
			this.TopRebar1.Controls.Add( this.menuMain );
			this.TopRebar1.Controls.Add( this.cbarView );
			this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.TopRebar1.Location = new System.Drawing.Point( 0, 0 );
			this.TopRebar1.Name = "TopRebar1";
			this.TopRebar1.Size = new System.Drawing.Size( 1344, 54 );
			// 
			// uipModuleInfo
			// 
			this.uipModuleInfo.AllowDrop = true;
			this.cmdMgr.SetContextMenu( this.uipModuleInfo, this.cmModuleInfo );
			this.uipModuleInfo.FloatingLocation = new System.Drawing.Point( 763, 437 );
			this.uipModuleInfo.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "uipModuleInfo.Icon" ) ) );
			this.uipModuleInfo.InnerContainer = this.uipModuleInfoContainer;
			this.uipModuleInfo.Location = new System.Drawing.Point( 0, 0 );
			this.uipModuleInfo.Name = "uipModuleInfo";
			this.uipModuleInfo.Size = new System.Drawing.Size( 666, 613 );
			this.uipModuleInfo.TabIndex = 4;
			this.uipModuleInfo.Text = "Module Info";
			// 
			// uipModuleInfoContainer
			// 
			this.uipModuleInfoContainer.Controls.Add( this.gridEX2 );
			this.uipModuleInfoContainer.Location = new System.Drawing.Point( 1, 40 );
			this.uipModuleInfoContainer.Name = "uipModuleInfoContainer";
			this.uipModuleInfoContainer.Size = new System.Drawing.Size( 664, 573 );
			this.uipModuleInfoContainer.TabIndex = 0;
			// 
			// Separator9
			// 
			this.Separator9.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator9.Key = "Separator";
			this.Separator9.Name = "Separator9";
			// 
			// uipAlerts
			// 
			this.uipAlerts.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "uipAlerts.Icon" ) ) );
			this.uipAlerts.InnerContainer = this.uipAlertsContainer;
			this.uipAlerts.Location = new System.Drawing.Point( 0, 0 );
			this.uipAlerts.Name = "uipAlerts";
			this.uipAlerts.Size = new System.Drawing.Size( 666, 613 );
			this.uipAlerts.TabIndex = 4;
			this.uipAlerts.Text = "Alerts";
			// 
			// uipAlertsContainer
			// 
			this.uipAlertsContainer.Controls.Add( this.alertViewer );
			this.uipAlertsContainer.Location = new System.Drawing.Point( 1, 40 );
			this.uipAlertsContainer.Name = "uipAlertsContainer";
			this.uipAlertsContainer.Size = new System.Drawing.Size( 664, 573 );
			this.uipAlertsContainer.TabIndex = 0;
			// 
			// uipReportViewer
			// 
			this.uipReportViewer.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "uipReportViewer.Icon" ) ) );
			this.uipReportViewer.InnerContainer = this.uipReportViewerContainer;
			this.uipReportViewer.Location = new System.Drawing.Point( 0, 0 );
			this.uipReportViewer.Name = "uipReportViewer";
			this.uipReportViewer.Size = new System.Drawing.Size( 666, 613 );
			this.uipReportViewer.TabIndex = 4;
			this.uipReportViewer.Text = "Report Viewer";
			// 
			// uipReportViewerContainer
			// 
			this.uipReportViewerContainer.Controls.Add( this.printPvw );
			this.uipReportViewerContainer.Location = new System.Drawing.Point( 1, 40 );
			this.uipReportViewerContainer.Name = "uipReportViewerContainer";
			this.uipReportViewerContainer.Size = new System.Drawing.Size( 664, 573 );
			this.uipReportViewerContainer.TabIndex = 0;
			// 
			// printPvw
			// 
			this.printPvw.AutoZoom = false;
			this.printPvw.Dock = System.Windows.Forms.DockStyle.Fill;
			this.printPvw.Location = new System.Drawing.Point( 0, 0 );
			this.printPvw.Name = "printPvw";
			this.printPvw.Size = new System.Drawing.Size( 664, 573 );
			this.printPvw.TabIndex = 0;
			this.printPvw.UseAntiAlias = true;
			this.printPvw.Zoom = 0.5290909090909091;
			// 
			// uipVideoPathLoopbackContainer
			// 
			this.uipVideoPathLoopbackContainer.Controls.Add( this.cbScaleVideoLoopback );
			this.uipVideoPathLoopbackContainer.Controls.Add( this.groupBox1 );
			this.uipVideoPathLoopbackContainer.Location = new System.Drawing.Point( 0, 0 );
			this.uipVideoPathLoopbackContainer.Name = "uipVideoPathLoopbackContainer";
			this.uipVideoPathLoopbackContainer.Size = new System.Drawing.Size( 805, 591 );
			this.uipVideoPathLoopbackContainer.TabIndex = 0;
			// 
			// cbScaleVideoLoopback
			// 
			this.cbScaleVideoLoopback.Location = new System.Drawing.Point( 16, 296 );
			this.cbScaleVideoLoopback.Name = "cbScaleVideoLoopback";
			this.cbScaleVideoLoopback.Size = new System.Drawing.Size( 120, 24 );
			this.cbScaleVideoLoopback.TabIndex = 1;
			this.cbScaleVideoLoopback.Text = "Scaled";
			this.cbScaleVideoLoopback.CheckedChanged += new System.EventHandler( this.cbScaleVideoLoopback_CheckedChanged );
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add( this.pbReadBack );
			this.groupBox1.Controls.Add( this.pbReference );
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point( 0, 0 );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size( 805, 288 );
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Write / Read Images";
			// 
			// pbReadBack
			// 
			this.pbReadBack.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pbReadBack.Location = new System.Drawing.Point( 408, 16 );
			this.pbReadBack.Name = "pbReadBack";
			this.pbReadBack.Size = new System.Drawing.Size( 394, 269 );
			this.pbReadBack.TabIndex = 0;
			this.pbReadBack.TabStop = false;
			// 
			// pbReference
			// 
			this.pbReference.Dock = System.Windows.Forms.DockStyle.Left;
			this.pbReference.Location = new System.Drawing.Point( 3, 16 );
			this.pbReference.Name = "pbReference";
			this.pbReference.Size = new System.Drawing.Size( 405, 269 );
			this.pbReference.TabIndex = 0;
			this.pbReference.TabStop = false;
			// 
			// SelectGroup1
			// 
			this.SelectGroup1.Key = "SelectGroup";
			this.SelectGroup1.Name = "SelectGroup1";
			// 
			// DeselectGroup1
			// 
			this.DeselectGroup1.Key = "DeselectGroup";
			this.DeselectGroup1.Name = "DeselectGroup1";
			// 
			// panelMgr
			// 
			this.panelMgr.BackColorGradientAutoHideStrip = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 196 ) ) ) ), ( ( int )( ( ( byte )( 218 ) ) ) ), ( ( int )( ( ( byte )( 250 ) ) ) ) );
			this.panelMgr.ContainerControl = this;
			this.panelMgr.ImageList = this.imageListMenus;
			this.panelMgr.TabbedMdi = true;
			this.uipTestSelector.Id = new System.Guid( "56efabef-8efc-4f9a-8d12-a8791e22b874" );
			this.panelMgr.Panels.Add( this.uipTestSelector );
			this.uiPanelGroup1.Id = new System.Guid( "cf99fb2d-2b60-42f9-be74-af6aa8f598ea" );
			this.uipAlerts.Id = new System.Guid( "2961f796-178e-4e75-9a63-93541e7ab778" );
			this.uiPanelGroup1.Panels.Add( this.uipAlerts );
			this.uipModuleInfo.Id = new System.Guid( "be68b342-8e10-43e1-973d-8d278320002a" );
			this.uiPanelGroup1.Panels.Add( this.uipModuleInfo );
			this.uipReportViewer.Id = new System.Guid( "d05468df-fe35-4289-90dd-6cac89287eea" );
			this.uiPanelGroup1.Panels.Add( this.uipReportViewer );
			this.uipVideoPathLoopback.Id = new System.Guid( "03d805c6-c1f4-4ae6-9ee3-83580e1fc3e7" );
			this.uiPanelGroup1.Panels.Add( this.uipVideoPathLoopback );
			this.uipCalibration.Id = new System.Guid( "b5d51ea3-b873-4f21-b5b5-4a3349151a1e" );
			this.uiPanelGroup1.Panels.Add( this.uipCalibration );
			this.panelMgr.Panels.Add( this.uiPanelGroup1 );
			this.panelMgr.BeginPanelInfo();
			this.panelMgr.AddDockPanelInfo( new System.Guid( "56efabef-8efc-4f9a-8d12-a8791e22b874" ), Janus.Windows.UI.Dock.PanelDockStyle.Left, new System.Drawing.Size( 672, 650 ), true );
			this.panelMgr.AddDockPanelInfo( new System.Guid( "cf99fb2d-2b60-42f9-be74-af6aa8f598ea" ), Janus.Windows.UI.Dock.PanelGroupStyle.Tabbed, Janus.Windows.UI.Dock.PanelDockStyle.Right, false, new System.Drawing.Size( 666, 650 ), true );
			this.panelMgr.AddDockPanelInfo( new System.Guid( "2961f796-178e-4e75-9a63-93541e7ab778" ), new System.Guid( "cf99fb2d-2b60-42f9-be74-af6aa8f598ea" ), 209, true );
			this.panelMgr.AddDockPanelInfo( new System.Guid( "be68b342-8e10-43e1-973d-8d278320002a" ), new System.Guid( "cf99fb2d-2b60-42f9-be74-af6aa8f598ea" ), 209, true );
			this.panelMgr.AddDockPanelInfo( new System.Guid( "d05468df-fe35-4289-90dd-6cac89287eea" ), new System.Guid( "cf99fb2d-2b60-42f9-be74-af6aa8f598ea" ), 209, true );
			this.panelMgr.AddDockPanelInfo( new System.Guid( "03d805c6-c1f4-4ae6-9ee3-83580e1fc3e7" ), new System.Guid( "cf99fb2d-2b60-42f9-be74-af6aa8f598ea" ), -1, true );
			this.panelMgr.AddDockPanelInfo( new System.Guid( "b5d51ea3-b873-4f21-b5b5-4a3349151a1e" ), new System.Guid( "cf99fb2d-2b60-42f9-be74-af6aa8f598ea" ), -1, true );
			this.panelMgr.AddFloatingPanelInfo( new System.Guid( "be68b342-8e10-43e1-973d-8d278320002a" ), new System.Drawing.Point( 763, 437 ), new System.Drawing.Size( 200, 200 ), false );
			this.panelMgr.AddFloatingPanelInfo( new System.Guid( "56efabef-8efc-4f9a-8d12-a8791e22b874" ), new System.Drawing.Point( 254, 485 ), new System.Drawing.Size( 200, 200 ), false );
			this.panelMgr.AddFloatingPanelInfo( new System.Guid( "2961f796-178e-4e75-9a63-93541e7ab778" ), new System.Drawing.Point( -1, -1 ), new System.Drawing.Size( -1, -1 ), false );
			this.panelMgr.AddFloatingPanelInfo( new System.Guid( "d05468df-fe35-4289-90dd-6cac89287eea" ), new System.Drawing.Point( -1, -1 ), new System.Drawing.Size( -1, -1 ), false );
			this.panelMgr.AddFloatingPanelInfo( new System.Guid( "03d805c6-c1f4-4ae6-9ee3-83580e1fc3e7" ), new System.Drawing.Point( -1, -1 ), new System.Drawing.Size( -1, -1 ), false );
			this.panelMgr.AddFloatingPanelInfo( new System.Guid( "b5d51ea3-b873-4f21-b5b5-4a3349151a1e" ), new System.Drawing.Point( -1, -1 ), new System.Drawing.Size( -1, -1 ), false );
			this.panelMgr.EndPanelInfo();
			// 
			// uipTestSelector
			// 
			this.uipTestSelector.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.uipTestSelector.FloatingLocation = new System.Drawing.Point( 254, 485 );
			this.uipTestSelector.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "uipTestSelector.Icon" ) ) );
			this.uipTestSelector.InnerContainer = this.uipTestSelectorContainer;
			this.uipTestSelector.Location = new System.Drawing.Point( 3, 57 );
			this.uipTestSelector.Name = "uipTestSelector";
			this.uipTestSelector.Size = new System.Drawing.Size( 672, 650 );
			this.uipTestSelector.TabIndex = 4;
			this.uipTestSelector.Text = "Test Selector";
			// 
			// uipTestSelectorContainer
			// 
			this.uipTestSelectorContainer.Controls.Add( this.testControl );
			this.uipTestSelectorContainer.Location = new System.Drawing.Point( 1, 39 );
			this.uipTestSelectorContainer.Name = "uipTestSelectorContainer";
			this.uipTestSelectorContainer.Size = new System.Drawing.Size( 666, 610 );
			this.uipTestSelectorContainer.TabIndex = 0;
			// 
			// testControl
			// 
			this.testControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.testControl.Hierarchical = true;
			this.testControl.Location = new System.Drawing.Point( 0, 0 );
			this.testControl.Name = "testControl";
			this.testControl.Size = new System.Drawing.Size( 666, 610 );
			this.testControl.TabIndex = 0;
			// 
			// uiPanelGroup1
			// 
			this.uiPanelGroup1.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
			this.uiPanelGroup1.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
			this.uiPanelGroup1.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.uiPanelGroup1.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.uiPanelGroup1.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tabbed;
			this.uiPanelGroup1.Location = new System.Drawing.Point( 675, 57 );
			this.uiPanelGroup1.Name = "uiPanelGroup1";
			this.uiPanelGroup1.SelectedPanel = this.uipAlerts;
			this.uiPanelGroup1.Size = new System.Drawing.Size( 666, 650 );
			this.uiPanelGroup1.TabIndex = 9;
			// 
			// uipVideoPathLoopback
			// 
			this.uipVideoPathLoopback.Closed = true;
			this.uipVideoPathLoopback.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "uipVideoPathLoopback.Icon" ) ) );
			this.uipVideoPathLoopback.InnerContainer = this.uipVideoPathLoopbackContainer;
			this.uipVideoPathLoopback.Location = new System.Drawing.Point( 0, 0 );
			this.uipVideoPathLoopback.Name = "uipVideoPathLoopback";
			this.uipVideoPathLoopback.Size = new System.Drawing.Size( 805, 591 );
			this.uipVideoPathLoopback.TabIndex = 4;
			this.uipVideoPathLoopback.Text = "Video Loopback";
			// 
			// uipCalibration
			// 
			this.uipCalibration.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "uipCalibration.Icon" ) ) );
			this.uipCalibration.InnerContainer = this.uipCalibrationContainer;
			this.uipCalibration.Location = new System.Drawing.Point( 0, 0 );
			this.uipCalibration.Name = "uipCalibration";
			this.uipCalibration.Size = new System.Drawing.Size( 666, 613 );
			this.uipCalibration.TabIndex = 4;
			this.uipCalibration.Text = "Calibration";
			// 
			// uipCalibrationContainer
			// 
			this.uipCalibrationContainer.Controls.Add( this.gridEX3 );
			this.uipCalibrationContainer.Location = new System.Drawing.Point( 1, 40 );
			this.uipCalibrationContainer.Name = "uipCalibrationContainer";
			this.uipCalibrationContainer.Size = new System.Drawing.Size( 664, 573 );
			this.uipCalibrationContainer.TabIndex = 0;
			// 
			// gridEX3
			// 
			this.gridEX3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridEX3.Location = new System.Drawing.Point( 0, 0 );
			this.gridEX3.Name = "gridEX3";
			this.gridEX3.Size = new System.Drawing.Size( 664, 573 );
			this.gridEX3.TabIndex = 0;
			// 
			// print
			// 
			this.print.GridEX = this.gridEX2;
			this.print.PageHeaderLeft = "Production Test Report";
			this.print.PageHeaderRight = "Page";
			this.print.PrintHierarchical = true;
			// 
			// gridResults
			// 
			gridEX4_DesignTimeLayout.LayoutString = "<GridEXLayoutData>" +
				"<RootTable>" +
				"<GroupCondition />" +
				"</RootTable>" +
				"</GridEXLayoutData>";
			this.gridResults.DesignTimeLayout = gridEX4_DesignTimeLayout;
			this.gridResults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridResults.Location = new System.Drawing.Point( 0, 0 );
			this.gridResults.Name = "gridResults";
			this.gridResults.Size = new System.Drawing.Size( 759, 452 );
			this.gridResults.TabIndex = 0;
			// 
			// MenuTest1
			// 
			this.MenuTest1.Key = "MenuTest";
			this.MenuTest1.Name = "MenuTest1";
			// 
			// Separator2
			// 
			this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator2.Key = "Separator";
			this.Separator2.Name = "Separator2";
			// 
			// Separator3
			// 
			this.Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator3.Key = "Separator";
			this.Separator3.Name = "Separator3";
			// 
			// MenuView1
			// 
			this.MenuView1.Key = "MenuView";
			this.MenuView1.Name = "MenuView1";
			// 
			// alertViewer
			// 
			this.alertViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.alertViewer.Location = new System.Drawing.Point( 0, 0 );
			this.alertViewer.Name = "alertViewer";
			this.alertViewer.Size = new System.Drawing.Size( 664, 573 );
			this.alertViewer.TabIndex = 0;
			// 
			// SpiderDiagnosticsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.ClientSize = new System.Drawing.Size( 1344, 710 );
			this.Controls.Add( this.uiPanelGroup1 );
			this.Controls.Add( this.uipTestSelector );
			this.Controls.Add( this.TopRebar1 );
			this.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "$this.Icon" ) ) );
			this.Name = "SpiderDiagnosticsForm";
			this.Text = "SpiderDiagnosticsForm";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.SpiderDiagnosticsForm_FormClosed );
			this.Closing += new System.ComponentModel.CancelEventHandler( this.SpiderDiagnosticsForm_Closing );
			( ( System.ComponentModel.ISupportInitialize )( this.spiderTest ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.cmdMgr ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.BottomRebar1 ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.menuMain ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.cbarView ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.cmGrid ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.cmModuleInfo ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.gridEX2 ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.LeftRebar1 ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.RightRebar1 ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.TopRebar1 ) ).EndInit();
			this.TopRebar1.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.uipModuleInfo ) ).EndInit();
			this.uipModuleInfo.ResumeLayout( false );
			this.uipModuleInfoContainer.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.uipAlerts ) ).EndInit();
			this.uipAlerts.ResumeLayout( false );
			this.uipAlertsContainer.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.uipReportViewer ) ).EndInit();
			this.uipReportViewer.ResumeLayout( false );
			this.uipReportViewerContainer.ResumeLayout( false );
			this.uipVideoPathLoopbackContainer.ResumeLayout( false );
			this.groupBox1.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.pbReadBack ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.pbReference ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.panelMgr ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.uipTestSelector ) ).EndInit();
			this.uipTestSelector.ResumeLayout( false );
			this.uipTestSelectorContainer.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.uiPanelGroup1 ) ).EndInit();
			this.uiPanelGroup1.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.uipVideoPathLoopback ) ).EndInit();
			this.uipVideoPathLoopback.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.uipCalibration ) ).EndInit();
			this.uipCalibration.ResumeLayout( false );
			this.uipCalibrationContainer.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.gridEX3 ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.gridResults ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.spiderTesterBindingSource ) ).EndInit();
			this.ResumeLayout( false );

		}
		#endregion

		/// <summary>
		/// Only builds the controls; Startup must be called before commands that touch ds, sys or
		/// the test control.
		/// </summary>
		public SpiderDiagnosticsForm()
		{
			InitializeComponent();
		}

		~SpiderDiagnosticsForm()
		{
		}

		#region Public Members (API)

		/// <summary>
		/// A null ds gets a new empty SpiderTest. A null sys leaves the dataset unfilled and hal
		/// and usb null, but the test control is still started with the same sys and dataset.
		/// </summary>
		public void Startup( 
			SystemMgr sys,
			SpiderTest ds )
		{
			this.sys = sys;
			this.alertViewer.Startup( null );

			if( ds == null ) { this.ds = new SpiderTest(); }
			else { this.ds = ds; }
			if( this.sys != null )
			{
				this.ds.FillFromTesterData( sys );
				if( this.sys.HAL != null && this.sys.HAL is HALSpider )
				{
					this.hal = ( HALSpider )this.sys.HAL;
					if( this.hal.USB != null )
					{
						this.usb = hal.USB;
						// The monitor stays paused while this form is alive and is resumed in
						// Dispose.
						this.usb.ShutdownInterruptMonitor();
					}
				}
			}

			testControl.Startup( sys, this.ds );

		}

		#endregion

		#region Private Members

		private SystemMgr sys = null;
		private HALSpider hal = null;
		/// <summary>
		/// Non-null only when Startup found a HALSpider with a USB link; Dispose uses this to
		/// decide whether to restart the interrupt monitor.
		/// </summary>
		private SpiderUSB usb = null;
		/// <summary>
		/// Working dataset shared with the test control; null until Startup runs.
		/// </summary>
		private SpiderTest ds = null;

		/// <summary>
		/// Assumes TestInfo has at least one row; Rows[0] throws on an empty table.
		/// </summary>
		private void startTestTimer()
		{
			SpiderTest.TestInfoRow r = ds.TestInfo.Rows[ 0 ] as SpiderTest.TestInfoRow;
			r.StartTime = DateTime.Now;
		}
		private void endTestTimer()
		{
			SpiderTest.TestInfoRow r = ds.TestInfo.Rows[ 0 ] as SpiderTest.TestInfoRow;
			r.EndTime = DateTime.Now;
		}
		/// <summary>
		/// RunTime is the tick difference between the stored start and now, so a start of 10:00:00
		/// read at 10:00:05 gives 5 seconds. EndTime is also stamped and LoopCount goes back to
		/// zero.
		/// </summary>
		private void updateTestTimer()
		{
			SpiderTest.TestInfoRow r = ds.TestInfo.Rows[ 0 ] as SpiderTest.TestInfoRow;
			DateTime start = r.StartTime;
			DateTime end = DateTime.Now;
			r.EndTime = end;
			r.RunTime = new TimeSpan( end.Ticks - start.Ticks );
			r.LoopCount = 0;
		}
		/// <summary>
		/// Assigning the document makes the preview lay out pages from print, which renders
		/// gridEX2.
		/// </summary>
		private void refreshPrintPreview()
		{
			this.printPvw.Document = this.print;
		}
		private void ensureExpanded()
		{
			this.gridEX2.ExpandGroups();
			this.gridEX2.ExpandRecords();
		}
		/// <summary>
		/// Returns at once. It is called first on the step, halt, reset-counter, print, closing and
		/// dispose paths.
		/// </summary>
		private void halt()
		{
			return;
		}
		private void SpiderDiagnosticsForm_Closing( object sender, System.ComponentModel.CancelEventArgs e )
		{
			this.halt();
		}
		/// <summary>
		/// Keys are compared with exact, case-sensitive string equality. Empty branches accept a
		/// key and do nothing. Any key without a branch throws NotImplementedException, so every
		/// command added to cmdMgr needs a branch here.
		/// </summary>
		private void cbar_CommandClick( object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e )
		{
			if( e.Command.Key == "ViewTestResults" )
			{
				// A closed panel is reopened first, because activating it alone would leave it
				// hidden.
				if( this.uipTestSelector.Closed ) { this.uipTestSelector.Closed = false; }
				this.uipTestSelector.Activate();
			}
			else if( e.Command.Key == "ViewModuleInfo" )
			{
				if( this.uipModuleInfo.Closed ) { this.uipModuleInfo.Closed = false; }
				this.uipModuleInfo.Activate();
			}
			else if( e.Command.Key == "ViewAlerts" )
			{
				if( this.uipAlerts.Closed ) { this.uipAlerts.Closed = false; }
				this.uipAlerts.Activate();
			}
			else if( e.Command.Key == "ViewPrintPreview" )
			{
				if( this.uipReportViewer.Closed ) { this.uipReportViewer.Closed = false; }
				this.uipReportViewer.Activate();
			}
			else if( e.Command.Key == "RefreshModuleInfo" )
			{
				this.ds.UpdateFromModules();
			}

			else if( e.Command.Key == "SelectAll" )
			{
				this.ds.EnableAllTests( this.sys, true );
			}
			else if( e.Command.Key == "DeselectAll" )
			{
				this.ds.EnableAllTests( this.sys, false );
			}

			else if( e.Command.Key == "StepTest" )
			{
				this.halt();
				// RunOnce gets the system manager, which is null if Startup was given none.
				this.ds.RunOnce( sys );
			}
			else if( e.Command.Key == "RunTest" )
			{
			}
			else if( e.Command.Key == "HaltTest" )
			{
				this.halt();
			}
			else if( e.Command.Key == "ResetCounters" )
			{
				this.halt();
				this.ds.ResetTestCounters();
				// After the counters are zeroed, the dataset is refreshed from the modules so the
				// grids show the cleared values.
				this.ds.UpdateFromModules();
			}

			else if( e.Command.Key == "PrintResults" )
			{
				this.halt();
				// Rebinds the document to the module-info grid and hands its PrinterSettings to
				// the dialog, so the printer chosen there is the one Print uses.
				print.GridEX = this.gridEX2;
				printDialog1.PrinterSettings = this.print.PrinterSettings;
				if( printDialog1.ShowDialog( this ) == DialogResult.OK )
				{
					this.print.Print();
				}
			}

			else if( e.Command.Key == "ClearAlerts" )
			{
			}

			else if( e.Command.Key == "ToolsOptions" )
			{
				// Modal; the dialog is disposed as soon as it closes.
				Options dlg = new Options();
				dlg.Startup( this.sys );
				dlg.ShowDialog();
				dlg.Dispose();
			}

			else if( e.Command.Key == "ExpandModuleInfo" )
			{
				this.gridEX2.ExpandGroups();
				this.gridEX2.ExpandRecords();
			}
			else if( e.Command.Key == "CollapseModuleInfo" )
			{
				this.gridEX2.CollapseGroups();
				this.gridEX2.CollapseRecords();
			}

			else if( e.Command.Key == "PrintPreviewRefresh" )
			{
				this.refreshPrintPreview();
			}
			else if( e.Command.Key == "PrintPreviewNextPage" )
			{
				// Moves the preview one page forward; the Prev branch moves one back.
				this.printPvw.StartPage += 1;
			}
			else if( e.Command.Key == "PrintPreviewPrevPage" )
			{
				this.printPvw.StartPage -= 1;
			}
			else if( e.Command.Key == "PrintPreviewZoomPage" )
			{
				// Fits the whole page into the control instead of using a fixed zoom.
				this.printPvw.AutoZoom = true;
			}
			else if( e.Command.Key == "PrintPreviewZoom100" )
			{
				this.printPvw.Zoom = 1.0;
			}

			else if( e.Command.Key == "SelectorFilterNone" )
			{
			}
			else if( e.Command.Key == "SelectorFilterEnabled" )
			{
			}
			else if( e.Command.Key == "SelectorFilterErrors" )
			{
			}

			else if( e.Command.Key == "Debug1" )
			{
			}

			else if( e.Command.Key == "ResetFrameBufferTests" )
			{
				resetFrameBufferTests();
			}

			else if( e.Command.Key == "FBCalibration" )
			{
				calibrateFrameBuffer();
			}

			else if( e.Command.Key == "VideoPathLoopbackDVI" )
			{
			}

			else if( e.Command.Key == "VideoPathLoopbackSDI" )
			{
			}

			else if( e.Command.Key == "VideoPathLoopbackHDSDI" )
			{
			}

			else if( e.Command.Key == "SaveCalibrationToFile" )
			{
			}

			else if( e.Command.Key == "LoadCalibrationFromFile" )
			{
			}

			else if( e.Command.Key == "DeleteCalibrationFile" )
			{
				// Fixed path; a missing file produces a message box instead of an exception.
				if( File.Exists( @"c:\SpyderCalibration.xml" ) )
				{
					File.Delete( @"c:\SpyderCalibration.xml" );
				}
				else { MessageBox.Show( @"No Calibration File at c:\SpyderCalibration.xml" ); }
			}
			else if( e.Command.Key == "CaptureToFile" )
			{
				captureImageToFile();
			}

			else { throw new NotImplementedException( "Unrecognized Key :" + e.Command.Key ); }
		}
		/// <summary>
		/// The foreach cast throws InvalidCastException if any value in TestModules is not a
		/// TestModuleSpiderBoard. A HALSpider or LayerSpider channel gets both frame buffers
		/// cleared plus AppInit. An OutputSpider gets buffer 0 plus AppInit, and an OutputDX4Spider
		/// gets both buffers without AppInit.
		/// </summary>
		private void resetFrameBufferTests()
		{
			// Allows calls from Dispose before Startup has set the dataset.
			if( this.ds == null ) { return; }
			foreach( TestModuleSpiderBoard m in this.ds.TestModules.Values )
			{
				if( m.Channel is HALSpider || m.Channel is Vista.HAL.Spider.LayerSpider )
				{
					m.Channel.SetFrameBuffer( 0, false, false );
					m.Channel.SetFrameBuffer( 1, false, false );
					m.Channel.AppInit();
				}
				else if( m.Channel is OutputSpider )
				{
					m.Channel.SetFrameBuffer( 0, false, false );
					m.Channel.AppInit();
				}
				else if( m.Channel is Vista.HAL.Spider.OutputDX4Spider )
				{
					m.Channel.SetFrameBuffer( 0, false, false );
					m.Channel.SetFrameBuffer( 1, false, false );
				}

				// Row pointers and pass count are zeroed for every module, including channel types
				// that none of the branches above matched.
				m.FB0Row = 0;
				m.FB1Row = 0;
				m.PassCounter = 0;
			}
		}
		private void calibrateFrameBuffer()
		{
		}

		private void cmGrid_Popup( object sender, EventArgs e )
		{
		}
		private void gridEX1_LoadingRow( object sender, Janus.Windows.GridEX.RowLoadEventArgs e )
		{
		}
		private void gridEX2_LoadingRow( object sender, Janus.Windows.GridEX.RowLoadEventArgs e )
		{
		}

		private void cbScaleVideoLoopback_CheckedChanged( object sender, EventArgs e )
		{
		}

		private void cmModuleInfo_Popup( object sender, EventArgs e )
		{
		}
		private void captureImageToFile()
		{
		}

		private void SpiderDiagnosticsForm_FormClosed( object sender, FormClosedEventArgs e )
		{
			// Pairs with the alertViewer.Startup call made in Startup.
			if( this.alertViewer != null ) { this.alertViewer.Shutdown(); }
		}
		#endregion
		private Janus.Windows.UI.CommandBars.UICommand Separator9;
		private System.Windows.Forms.PrintDialog printDialog1;
		private Janus.Windows.UI.CommandBars.UICommand MenuDebug;
		private Janus.Windows.UI.CommandBars.UICommand Debug1;
		private Janus.Windows.UI.CommandBars.UICommand Debug11;
		private Janus.Windows.UI.CommandBars.UICommand MenuDebug1;
		private Janus.Windows.UI.CommandBars.UICommand FBCalibration;
		private Janus.Windows.UI.CommandBars.UICommand FBCalibration1;
		private Janus.Windows.UI.CommandBars.UICommand FBCalibration2;
		private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
		private Janus.Windows.UI.Dock.UIPanel uipVideoPathLoopback;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipVideoPathLoopbackContainer;
		private System.Windows.Forms.PictureBox pbReference;
		private System.Windows.Forms.PictureBox pbReadBack;
		private System.Windows.Forms.GroupBox groupBox1;
		private Janus.Windows.EditControls.UICheckBox cbScaleVideoLoopback;
		private Janus.Windows.UI.CommandBars.UICommand SaveCalibrationToFile;
		private Janus.Windows.UI.CommandBars.UICommand LoadCalibrationFromFile;
		private Janus.Windows.UI.CommandBars.UICommand DeleteCalibrationFile;
		private Janus.Windows.UI.CommandBars.UICommand Separator12;
		private Janus.Windows.UI.CommandBars.UICommand Separator13;
		private Janus.Windows.UI.CommandBars.UICommand Separator14;
		private Janus.Windows.UI.CommandBars.UICommand Separator15;
		private Janus.Windows.UI.CommandBars.UICommand SaveCalibrationToFile1;
		private Janus.Windows.UI.CommandBars.UICommand LoadCalibrationFromFile1;
		private Janus.Windows.UI.CommandBars.UICommand DeleteCalibrationFile1;
		private Janus.Windows.UI.Dock.UIPanel uipCalibration;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipCalibrationContainer;
		private Janus.Windows.UI.CommandBars.UICommandManager cmdMgr;
		private Janus.Windows.UI.Dock.UIPanelManager panelMgr;
		private Janus.Windows.GridEX.GridEX gridResults;
		private System.Windows.Forms.ImageList imageListMenus;
		private Janus.Windows.UI.CommandBars.UICommand SelectGroup1;
		private Janus.Windows.UI.CommandBars.UICommand DeselectGroup1;
		/// <summary>
		/// Prints gridEX2 hierarchically under a fixed report header; the report preview and
		/// PrintResults both use it.
		/// </summary>
		private Janus.Windows.GridEX.GridEXPrintDocument print;
		/// <summary>
		/// Module-info grid with two layouts loaded from resources, FullTestDetail being the
		/// current one; it is read-only and hierarchical.
		/// </summary>
		private Janus.Windows.GridEX.GridEX gridEX2;
		private Janus.Windows.UI.CommandBars.UICommand ViewAlerts;
		private Janus.Windows.UI.CommandBars.UICommandBar cbarView;
		private Janus.Windows.UI.CommandBars.UICommand ViewTestResults;
		private Janus.Windows.UI.CommandBars.UICommand ViewAlerts1;
		private Janus.Windows.UI.CommandBars.UICommand ViewTestResults1;
		private Janus.Windows.UI.CommandBars.UIContextMenu cmModuleInfo;
		private Janus.Windows.UI.CommandBars.UIContextMenu cmGrid;
		private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
		private Janus.Windows.UI.CommandBars.UICommand MenuTest1;
		private Janus.Windows.UI.CommandBars.UICommand Separator2;
		private Janus.Windows.UI.CommandBars.UICommand Separator3;
		private Janus.Windows.UI.CommandBars.UICommand MenuView;
		private Janus.Windows.UI.CommandBars.UICommand MenuView1;
		private Janus.Windows.UI.CommandBars.UICommand ViewAlerts2;
		private Janus.Windows.UI.CommandBars.UICommand ViewTestResults2;
		private Janus.Windows.UI.CommandBars.UICommand Separator4;
		private Janus.Windows.UI.CommandBars.UICommand MenuView2;
		private Janus.Windows.UI.CommandBars.UICommandBar menuMain;
		private Janus.Windows.UI.CommandBars.UICommand MenuTools;
		private Janus.Windows.UI.CommandBars.UICommand MenuTools1;
		private Janus.Windows.UI.CommandBars.UICommand ToolsOptions;
		private Janus.Windows.UI.CommandBars.UICommand ToolsOptions1;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipModuleInfoContainer;
		private Janus.Windows.UI.Dock.UIPanel uipModuleInfo;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipAlertsContainer;
		private Janus.Windows.UI.Dock.UIPanel uipAlerts;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipTestSelectorContainer;
		private Janus.Windows.UI.Dock.UIPanel uipTestSelector;
		private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroup1;
		private Janus.Windows.UI.CommandBars.UICommand Separator8;
		private Janus.Windows.UI.Dock.UIPanel uipReportViewer;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipReportViewerContainer;
		private System.Windows.Forms.PrintPreviewControl printPvw;
		private Janus.Windows.UI.CommandBars.UICommand ViewPrintPreview;
		private Janus.Windows.UI.CommandBars.UICommand ViewPrintPreview1;
		private Janus.Windows.UI.CommandBars.UICommand ViewPrintPreview2;
		private System.ComponentModel.IContainer components;
		private Janus.Windows.GridEX.GridEX gridEX3;

		private Janus.Windows.UI.CommandBars.UICommand CaptureToFile;
		private Janus.Windows.UI.CommandBars.UICommand CaptureToFile1;
		/// <summary>
		/// Created by the designer; the dataset the form works on is ds, set by Startup.
		/// </summary>
		private SpiderTest spiderTest;
		private ModuleTestControl testControl;
		private AlertViewer alertViewer;
		private System.Windows.Forms.BindingSource spiderTesterBindingSource;
	}
}
