#region

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.UI.Dock;

#endregion

namespace Vista.Controls.Diagnostics.LLDiag
{
    public partial class MainForm : Form
    {
        /// <summary>
        ///   Windows UI Designer follows.  Not modified by human hand.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            Janus.Windows.GridEX.GridEXLayout regMapGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel inputSlotLabelStatusPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel inputSlotValueStatusPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel inputPortLabelStatusPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel inputPortValueStatusPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel outputSlotLabelStatusPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel outputSlotValueStatusPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel outputPortLabelStatusPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel outputPortValueStatusPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel spacerStatusPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel usbConnectedStatusPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            udCricketInputSlot = new NumericUpDown();
            udCricketInputPort = new NumericUpDown();
            udCricketOutputSlot = new NumericUpDown();
            udCricketOutputPort = new NumericUpDown();
            usbConnected = new Panel();
            listModules = new ListView();
            columnHeader1 = new ColumnHeader();
            listRegMap = new ListView();
            columnHeader2 = new ColumnHeader();
            columnHeader16 = new ColumnHeader();
            cmRegMaps = new ContextMenu();
            menuItem1 = new MenuItem();
            menuItem2 = new MenuItem();
            listDataElements = new ListView();
            columnHeader3 = new ColumnHeader();
            columnHeader4 = new ColumnHeader();
            columnHeader5 = new ColumnHeader();
            cmElements = new ContextMenu();
            menuItem3 = new MenuItem();
            menuAddDataElementArray = new MenuItem();
            menuItem4 = new MenuItem();
            menuItem34 = new MenuItem();
            menuItem35 = new MenuItem();
            menuItem19 = new MenuItem();
            menuAdjustElementOffset = new MenuItem();
            mainMenu1 = new MainMenu(components);
            menuItem5 = new MenuItem();
            exit = new MenuItem();
            menuUSB = new MenuItem();
            menuVerbose = new MenuItem();
            menuHighSpeed = new MenuItem();
            menuItem95 = new MenuItem();
            menuBurnProm = new MenuItem();
            menuVerifyProm = new MenuItem();
            menuItem8 = new MenuItem();
            menuDCMReset = new MenuItem();
            menuClearInPackets = new MenuItem();
            menuResetUSB = new MenuItem();
            menuItem97 = new MenuItem();
            menuRenumerate = new MenuItem();
            menuSpyderUSB = new MenuItem();
            menuSimulateInterrupt = new MenuItem();
            menuProcessInterrupts = new MenuItem();
            menuDCMLocked = new MenuItem();
            menuMasterMode = new MenuItem();
            menuDisableMainBoot = new MenuItem();
            menuItem6 = new MenuItem();
            menuQueryModules = new MenuItem();
            menuItem9 = new MenuItem();
            menuItem10 = new MenuItem();
            menuItem11 = new MenuItem();
            menuItem12 = new MenuItem();
            menuItem15 = new MenuItem();
            menuItem26 = new MenuItem();
            menuItem56 = new MenuItem();
            menuItem75 = new MenuItem();
            menuItem77 = new MenuItem();
            menuInitializeIdentAndStatus = new MenuItem();
            menuBurnSpyderProm = new MenuItem();
            menuControllerUSB = new MenuItem();
            menuConFPGADone = new MenuItem();
            menuConsoleIPTester = new MenuItem();
            menuChannel0PacketEditor = new MenuItem();
            menuBurn8051Proms = new MenuItem();
            menuCricketUSB = new MenuItem();
            menuCricketInterfaceReady = new MenuItem();
            menuCricketInterfaceReset = new MenuItem();
            cricketPortC = new MenuItem();
            cricketPortCBit8 = new MenuItem();
            cricketPortCBit7 = new MenuItem();
            cricketPortCBit6 = new MenuItem();
            cricketPortCBit5 = new MenuItem();
            cricketPortCBit4 = new MenuItem();
            cricketPortCBit3 = new MenuItem();
            cricketPortCBit2 = new MenuItem();
            cricketPortCBit1 = new MenuItem();
            menuItem17 = new MenuItem();
            menuCricketFlashReader = new MenuItem();
            menuCricketFlashProgrammer = new MenuItem();
            menuCricketFlashVersionFile = new MenuItem();
            menuCricketQueryModules = new MenuItem();
            menuCricketQueryModulesPlaceholder = new MenuItem();
            menuCricketRestartInterface = new MenuItem();
            menuCricketSafetyFlash = new MenuItem();
            menuItem22 = new MenuItem();
            menuViewInterruptData = new MenuItem();
            menuView = new MenuItem();
            menuClear = new MenuItem();
            menuViewHex = new MenuItem();
            menuViewDecimal = new MenuItem();
            menuViewPortFollow = new MenuItem();
            menuFramePortFollow = new MenuItem();
            menuLoopback = new MenuItem();
            menuContinuous = new MenuItem();
            menuLoopbackSingle = new MenuItem();
            menuLoopback100 = new MenuItem();
            menuLoopback1000 = new MenuItem();
            menuHWLoopbackMode = new MenuItem();
            menuLoopbackFPGA = new MenuItem();
            menuLoopback8051 = new MenuItem();
            menuLoopbackDataIO = new MenuItem();
            menuItem20 = new MenuItem();
            menuLoopbackSetDataIOLocation = new MenuItem();
            menuItem18 = new MenuItem();
            menuLoopbackInputSlot = new MenuItem();
            menuLoopbackOutputSlot = new MenuItem();
            menuLoopbackMultiple = new MenuItem();
            cmView = new ContextMenu();
            contextMenuViewAdd = new MenuItem();
            contextMenuViewDelete = new MenuItem();
            cmViewFrame = new MenuItem();
            contextMenuViewFramePlaceholder = new MenuItem();
            cmViewPort = new MenuItem();
            contextMenuViewPortPlaceholder = new MenuItem();
            menuViewHeader = new MenuItem();
            menuItem21 = new MenuItem();
            menuViewCopy = new MenuItem();
            listScript = new ListView();
            colScriptType = new ColumnHeader();
            colScriptRegMap = new ColumnHeader();
            colScriptFrame = new ColumnHeader();
            colScriptPort = new ColumnHeader();
            colScriptName = new ColumnHeader();
            colScriptValue = new ColumnHeader();
            cmScriptElements = new ContextMenu();
            menuItem39 = new MenuItem();
            menuItem53 = new MenuItem();
            menuAddBreakPoint = new MenuItem();
            menuItem7 = new MenuItem();
            cmScriptInputPort = new MenuItem();
            contextMenuScriptInputPlaceHolder = new MenuItem();
            cmScriptOutputPort = new MenuItem();
            contextMenuScriptOutputPlaceHolder = new MenuItem();
            menuItem30 = new MenuItem();
            cmScriptInputFrame = new MenuItem();
            menuItem13 = new MenuItem();
            cmScriptOutputFrame = new MenuItem();
            menuItem16 = new MenuItem();
            menuItem14 = new MenuItem();
            cmScriptElementDelete = new MenuItem();
            tree = new TreeView();
            cmScript = new ContextMenu();
            menuItem27 = new MenuItem();
            menuItem28 = new MenuItem();
            loadScriptFile = new Button();
            clearScript = new Button();
            button1 = new Button();
            saveAllScriptsInTree = new Button();
            scriptImages = new ImageList(components);
            tbScript = new ToolBar();
            tbbnStepInto = new ToolBarButton();
            tbbnStepOver = new ToolBarButton();
            tbbnRun = new ToolBarButton();
            tbbnPopUp = new ToolBarButton();
            bnPopup = new Button();
            panelMgr = new UIPanelManager(components);
            uipDataElements = new UIPanelGroup();
            uipModules = new UIPanel();
            uipModulesContainer = new UIPanelInnerContainer();
            splitter2 = new Splitter();
            uipBitmap = new UIPanel();
            uipBitmapContainer = new UIPanelInnerContainer();
            uipScript = new UIPanelGroup();
            uipScripts = new UIPanel();
            uipScriptsContainer = new UIPanelInnerContainer();
            chkScriptTransactions = new CheckBox();
            splitter3 = new Splitter();
            panel3 = new Panel();
            uipAlertViewer = new UIPanel();
            uipAlertViewerContainer = new UIPanelInnerContainer();
            alertViewer = new AlertViewer();
            uipRegMaps = new UIPanel();
            uipRegMapsContainer = new UIPanelInnerContainer();
            regMapGrid = new GridEX();
            ds = new LLDiagData();
            uipViewPanels = new UIPanelGroup();
            uipManualView = new UIPanel();
            uipManualViewContainer = new UIPanelInnerContainer();
            listViewElements = new ListView();
            viewColType = new ColumnHeader();
            viewColRegMap = new ColumnHeader();
            viewColFrame = new ColumnHeader();
            viewColPort = new ColumnHeader();
            viewColName = new ColumnHeader();
            viewColValue = new ColumnHeader();
            panel2 = new Panel();
            loadView = new Button();
            saveViewAs = new Button();
            readView = new Button();
            clearView = new Button();
            uipIntervalView = new UIPanel();
            uipIntervalViewContainer = new UIPanelInnerContainer();
            listViewAutoElements = new ListView();
            view2ColType = new ColumnHeader();
            view2ColRegMap = new ColumnHeader();
            view2ColFrame = new ColumnHeader();
            view2ColPort = new ColumnHeader();
            view2ColName = new ColumnHeader();
            view2ColValue = new ColumnHeader();
            pnlViewUpdate = new Panel();
            toolStrip1 = new ToolStrip();
            btnIntervalEnabled = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripLabel2 = new ToolStripLabel();
            txtViewInterval = new ToolStripTextBox();
            scriptProcessor = new BackgroundWorker();
            viewIntervalTimer = new Timer(components);
            statusBar = new Janus.Windows.UI.StatusBar.UIStatusBar();
            ((ISupportInitialize)(udCricketInputSlot)).BeginInit();
            ((ISupportInitialize)(udCricketInputPort)).BeginInit();
            ((ISupportInitialize)(udCricketOutputSlot)).BeginInit();
            ((ISupportInitialize)(udCricketOutputPort)).BeginInit();
            ((ISupportInitialize)(panelMgr)).BeginInit();
            ((ISupportInitialize)(uipDataElements)).BeginInit();
            uipDataElements.SuspendLayout();
            ((ISupportInitialize)(uipModules)).BeginInit();
            uipModules.SuspendLayout();
            uipModulesContainer.SuspendLayout();
            ((ISupportInitialize)(uipBitmap)).BeginInit();
            uipBitmap.SuspendLayout();
            uipBitmapContainer.SuspendLayout();
            ((ISupportInitialize)(uipScript)).BeginInit();
            uipScript.SuspendLayout();
            ((ISupportInitialize)(uipScripts)).BeginInit();
            uipScripts.SuspendLayout();
            uipScriptsContainer.SuspendLayout();
            panel3.SuspendLayout();
            ((ISupportInitialize)(uipAlertViewer)).BeginInit();
            uipAlertViewer.SuspendLayout();
            uipAlertViewerContainer.SuspendLayout();
            ((ISupportInitialize)(uipRegMaps)).BeginInit();
            uipRegMaps.SuspendLayout();
            uipRegMapsContainer.SuspendLayout();
            ((ISupportInitialize)(regMapGrid)).BeginInit();
            ((ISupportInitialize)(ds)).BeginInit();
            ((ISupportInitialize)(uipViewPanels)).BeginInit();
            uipViewPanels.SuspendLayout();
            ((ISupportInitialize)(uipManualView)).BeginInit();
            uipManualView.SuspendLayout();
            uipManualViewContainer.SuspendLayout();
            panel2.SuspendLayout();
            ((ISupportInitialize)(uipIntervalView)).BeginInit();
            uipIntervalView.SuspendLayout();
            uipIntervalViewContainer.SuspendLayout();
            toolStrip1.SuspendLayout();
            statusBar.SuspendLayout();
            SuspendLayout();
            // 
            // udCricketInputSlot
            // 
            udCricketInputSlot.Location = new System.Drawing.Point(65, 2);
            udCricketInputSlot.Maximum = new decimal(new[]
                                                         {
                                                             15, 
                                                             0, 
                                                             0, 
                                                             0
                                                         });
            udCricketInputSlot.Name = "udCricketInputSlot";
            udCricketInputSlot.Size = new System.Drawing.Size(50, 20);
            udCricketInputSlot.TabIndex = 8;
            // 
            // udCricketInputPort
            // 
            udCricketInputPort.Location = new System.Drawing.Point(180, 2);
            udCricketInputPort.Name = "udCricketInputPort";
            udCricketInputPort.Size = new System.Drawing.Size(50, 20);
            udCricketInputPort.TabIndex = 10;
            // 
            // udCricketOutputSlot
            // 
            udCricketOutputSlot.Location = new System.Drawing.Point(302, 2);
            udCricketOutputSlot.Maximum = new decimal(new[]
                                                          {
                                                              7, 
                                                              0, 
                                                              0, 
                                                              0
                                                          });
            udCricketOutputSlot.Name = "udCricketOutputSlot";
            udCricketOutputSlot.Size = new System.Drawing.Size(50, 20);
            udCricketOutputSlot.TabIndex = 9;
            // 
            // udCricketOutputPort
            // 
            udCricketOutputPort.Location = new System.Drawing.Point(425, 2);
            udCricketOutputPort.Name = "udCricketOutputPort";
            udCricketOutputPort.Size = new System.Drawing.Size(50, 20);
            udCricketOutputPort.TabIndex = 11;
            // 
            // usbConnected
            // 
            usbConnected.Anchor = (((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right)));
            usbConnected.BackColor = Color.Yellow;
            usbConnected.Location = new System.Drawing.Point(1150, 2);
            usbConnected.Name = "usbConnected";
            usbConnected.Size = new System.Drawing.Size(88, 19);
            usbConnected.TabIndex = 6;
            usbConnected.Click += usbConnected_Click;
            // 
            // listModules
            // 
            listModules.Columns.AddRange(new[]
                                             {
                                                 columnHeader1
                                             });
            listModules.Dock = DockStyle.Left;
            listModules.FullRowSelect = true;
            listModules.HideSelection = false;
            listModules.Location = new System.Drawing.Point(0, 0);
            listModules.MultiSelect = false;
            listModules.Name = "listModules";
            listModules.Scrollable = false;
            listModules.Size = new System.Drawing.Size(80, 316);
            listModules.TabIndex = 0;
            listModules.UseCompatibleStateImageBehavior = false;
            listModules.View = System.Windows.Forms.View.Details;
            listModules.SelectedIndexChanged += listModules_SelectedIndexChanged;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Module";
            columnHeader1.Width = 112;
            // 
            // listRegMap
            // 
            listRegMap.Columns.AddRange(new[]
                                            {
                                                columnHeader2, 
                                                columnHeader16
                                            });
            listRegMap.ContextMenu = cmRegMaps;
            listRegMap.Dock = DockStyle.Fill;
            listRegMap.FullRowSelect = true;
            listRegMap.HideSelection = false;
            listRegMap.Location = new System.Drawing.Point(83, 0);
            listRegMap.MultiSelect = false;
            listRegMap.Name = "listRegMap";
            listRegMap.Size = new System.Drawing.Size(161, 316);
            listRegMap.TabIndex = 0;
            listRegMap.UseCompatibleStateImageBehavior = false;
            listRegMap.View = System.Windows.Forms.View.Details;
            listRegMap.SelectedIndexChanged += listRegMap_SelectedIndexChanged;
            listRegMap.DoubleClick += listRegMap_DoubleClick;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Reg Map";
            columnHeader2.Width = 87;
            // 
            // columnHeader16
            // 
            columnHeader16.Text = "PacketType";
            columnHeader16.Width = 70;
            // 
            // cmRegMaps
            // 
            cmRegMaps.MenuItems.AddRange(new[]
                                             {
                                                 menuItem1, 
                                                 menuItem2
                                             });
            // 
            // menuItem1
            // 
            menuItem1.Index = 0;
            menuItem1.Text = "Add";
            menuItem1.Click += addRegMap;
            // 
            // menuItem2
            // 
            menuItem2.Index = 1;
            menuItem2.Text = "Delete";
            menuItem2.Click += deleteRegMap;
            // 
            // listDataElements
            // 
            listDataElements.Columns.AddRange(new[]
                                                  {
                                                      columnHeader3, 
                                                      columnHeader4, 
                                                      columnHeader5
                                                  });
            listDataElements.ContextMenu = cmElements;
            listDataElements.Dock = DockStyle.Fill;
            listDataElements.FullRowSelect = true;
            listDataElements.HideSelection = false;
            listDataElements.Location = new System.Drawing.Point(0, 0);
            listDataElements.Name = "listDataElements";
            listDataElements.Size = new System.Drawing.Size(244, 316);
            listDataElements.TabIndex = 0;
            listDataElements.UseCompatibleStateImageBehavior = false;
            listDataElements.View = System.Windows.Forms.View.Details;
            listDataElements.ColumnClick += listDataElements_ColumnClick;
            listDataElements.ItemDrag += listDataElements_ItemDrag;
            listDataElements.DoubleClick += listDataElements_DoubleClick;
            listDataElements.KeyDown += listDataElements_KeyDown;
            // 
            // columnHeader3
            // 
            columnHeader3.Text = "Offset";
            columnHeader3.Width = 59;
            // 
            // columnHeader4
            // 
            columnHeader4.Text = "Name";
            columnHeader4.Width = 125;
            // 
            // columnHeader5
            // 
            columnHeader5.Text = "Bits";
            columnHeader5.Width = 55;
            // 
            // cmElements
            // 
            cmElements.MenuItems.AddRange(new[]
                                              {
                                                  menuItem3, 
                                                  menuAddDataElementArray, 
                                                  menuItem4, 
                                                  menuItem34, 
                                                  menuItem35, 
                                                  menuItem19, 
                                                  menuAdjustElementOffset
                                              });
            // 
            // menuItem3
            // 
            menuItem3.Index = 0;
            menuItem3.Text = "Add Data Element";
            menuItem3.Click += addDataElement;
            // 
            // menuAddDataElementArray
            // 
            menuAddDataElementArray.Index = 1;
            menuAddDataElementArray.Text = "Add Data Element Array";
            menuAddDataElementArray.Click += menuAddDataElementArray_Click;
            // 
            // menuItem4
            // 
            menuItem4.Index = 2;
            menuItem4.Text = "Delete Data Element";
            menuItem4.Click += deleteDataElement;
            // 
            // menuItem34
            // 
            menuItem34.Index = 3;
            menuItem34.Text = "Add Selected To View";
            menuItem34.Click += addElementsToView_Click;
            // 
            // menuItem35
            // 
            menuItem35.Index = 4;
            menuItem35.Text = "Add Selected To Script";
            menuItem35.Click += addSelectedDataElementsToScript;
            // 
            // menuItem19
            // 
            menuItem19.Index = 5;
            menuItem19.Text = "-";
            // 
            // menuAdjustElementOffset
            // 
            menuAdjustElementOffset.Index = 6;
            menuAdjustElementOffset.Text = "&Adjust Element Offset";
            menuAdjustElementOffset.Click += menuAdjustElementOffset_Click;
            // 
            // mainMenu1
            // 
            mainMenu1.MenuItems.AddRange(new[]
                                             {
                                                 menuItem5, 
                                                 menuUSB, 
                                                 menuSpyderUSB, 
                                                 menuControllerUSB, 
                                                 menuCricketUSB, 
                                                 menuView, 
                                                 menuLoopback
                                             });
            // 
            // menuItem5
            // 
            menuItem5.Index = 0;
            menuItem5.MenuItems.AddRange(new[]
                                             {
                                                 exit
                                             });
            menuItem5.Text = "File";
            // 
            // exit
            // 
            exit.Index = 0;
            exit.Text = "E&xit";
            exit.Click += exit_Click;
            // 
            // menuUSB
            // 
            menuUSB.Index = 1;
            menuUSB.MenuItems.AddRange(new[]
                                           {
                                               menuVerbose, 
                                               menuHighSpeed, 
                                               menuItem95, 
                                               menuBurnProm, 
                                               menuVerifyProm, 
                                               menuItem8, 
                                               menuDCMReset, 
                                               menuClearInPackets, 
                                               menuResetUSB, 
                                               menuItem97, 
                                               menuRenumerate
                                           });
            menuUSB.Text = "USB";
            menuUSB.Popup += menuUSB_Popup;
            // 
            // menuVerbose
            // 
            menuVerbose.Index = 0;
            menuVerbose.Text = "Verbose";
            menuVerbose.Click += menuVerbose_Click;
            // 
            // menuHighSpeed
            // 
            menuHighSpeed.Index = 1;
            menuHighSpeed.Text = "High Speed";
            menuHighSpeed.Click += menuHighSpeed_Click;
            // 
            // menuItem95
            // 
            menuItem95.Index = 2;
            menuItem95.Text = "-";
            // 
            // menuBurnProm
            // 
            menuBurnProm.Index = 3;
            menuBurnProm.Text = "Burn Prom";
            menuBurnProm.Click += menuBurnProm_Click;
            // 
            // menuVerifyProm
            // 
            menuVerifyProm.Index = 4;
            menuVerifyProm.Text = "VerifyProm";
            menuVerifyProm.Click += menuVerifyProm_Click;
            // 
            // menuItem8
            // 
            menuItem8.Index = 5;
            menuItem8.Text = "-";
            // 
            // menuDCMReset
            // 
            menuDCMReset.Index = 6;
            menuDCMReset.Shortcut = Shortcut.F10;
            menuDCMReset.Text = "DCM Reset";
            menuDCMReset.Click += menuDCMReset_Click;
            // 
            // menuClearInPackets
            // 
            menuClearInPackets.Index = 7;
            menuClearInPackets.Shortcut = Shortcut.F11;
            menuClearInPackets.Text = "Clear In Packets";
            menuClearInPackets.Click += menuClearInPackets_Click;
            // 
            // menuResetUSB
            // 
            menuResetUSB.Index = 8;
            menuResetUSB.Text = "Reset";
            menuResetUSB.Click += menuResetUSB_Click;
            // 
            // menuItem97
            // 
            menuItem97.Index = 9;
            menuItem97.Text = "Set Response Timeout";
            menuItem97.Click += setResponseTimeout;
            // 
            // menuRenumerate
            // 
            menuRenumerate.Index = 10;
            menuRenumerate.Text = "Renumerate";
            menuRenumerate.Click += menuRenumerate_Click;
            // 
            // menuSpyderUSB
            // 
            menuSpyderUSB.Index = 2;
            menuSpyderUSB.MenuItems.AddRange(new[]
                                                 {
                                                     menuSimulateInterrupt, 
                                                     menuProcessInterrupts, 
                                                     menuDCMLocked, 
                                                     menuMasterMode, 
                                                     menuDisableMainBoot, 
                                                     menuItem6, 
                                                     menuQueryModules, 
                                                     menuInitializeIdentAndStatus, 
                                                     menuBurnSpyderProm
                                                 });
            menuSpyderUSB.Text = "SpyderUSB";
            menuSpyderUSB.Popup += menuUSB_Popup;
            // 
            // menuSimulateInterrupt
            // 
            menuSimulateInterrupt.Index = 0;
            menuSimulateInterrupt.Text = "Simulate Interrupt";
            menuSimulateInterrupt.Click += menuSimulateInterrupt_Click;
            // 
            // menuProcessInterrupts
            // 
            menuProcessInterrupts.Index = 1;
            menuProcessInterrupts.Text = "Process Interrupts";
            menuProcessInterrupts.Click += menuProcessInterrupts_Click;
            // 
            // menuDCMLocked
            // 
            menuDCMLocked.Index = 2;
            menuDCMLocked.Text = "DCM Locked";
            // 
            // menuMasterMode
            // 
            menuMasterMode.Index = 3;
            menuMasterMode.Text = "MasterMode";
            menuMasterMode.Click += menuMasterMode_Click;
            // 
            // menuDisableMainBoot
            // 
            menuDisableMainBoot.Index = 4;
            menuDisableMainBoot.Text = "Disable Main Boot";
            menuDisableMainBoot.Click += menuDisableMainBoot_Click;
            // 
            // menuItem6
            // 
            menuItem6.Index = 5;
            menuItem6.Text = "-";
            // 
            // menuQueryModules
            // 
            menuQueryModules.Index = 6;
            menuQueryModules.MenuItems.AddRange(new[]
                                                    {
                                                        menuItem9, 
                                                        menuItem10, 
                                                        menuItem11, 
                                                        menuItem12, 
                                                        menuItem15, 
                                                        menuItem26, 
                                                        menuItem56, 
                                                        menuItem75, 
                                                        menuItem77
                                                    });
            menuQueryModules.Text = "Query Modules";
            // 
            // menuItem9
            // 
            menuItem9.Index = 0;
            menuItem9.Text = "All";
            menuItem9.Click += menuQuery;
            // 
            // menuItem10
            // 
            menuItem10.Index = 1;
            menuItem10.Text = "0";
            menuItem10.Click += menuQuery;
            // 
            // menuItem11
            // 
            menuItem11.Index = 2;
            menuItem11.Text = "1";
            menuItem11.Click += menuQuery;
            // 
            // menuItem12
            // 
            menuItem12.Index = 3;
            menuItem12.Text = "2";
            menuItem12.Click += menuQuery;
            // 
            // menuItem15
            // 
            menuItem15.Index = 4;
            menuItem15.Text = "3";
            menuItem15.Click += menuQuery;
            // 
            // menuItem26
            // 
            menuItem26.Index = 5;
            menuItem26.Text = "4";
            menuItem26.Click += menuQuery;
            // 
            // menuItem56
            // 
            menuItem56.Index = 6;
            menuItem56.Text = "5";
            menuItem56.Click += menuQuery;
            // 
            // menuItem75
            // 
            menuItem75.Index = 7;
            menuItem75.Text = "6";
            menuItem75.Click += menuQuery;
            // 
            // menuItem77
            // 
            menuItem77.Index = 8;
            menuItem77.Text = "7";
            menuItem77.Click += menuQuery;
            // 
            // menuInitializeIdentAndStatus
            // 
            menuInitializeIdentAndStatus.Index = 7;
            menuInitializeIdentAndStatus.Text = "Initialize Ident and Status";
            menuInitializeIdentAndStatus.Click += menuInitIdentAndStatus;
            // 
            // menuBurnSpyderProm
            // 
            menuBurnSpyderProm.Index = 8;
            menuBurnSpyderProm.Text = "Burn / Verify Spyder Proms...";
            menuBurnSpyderProm.Click += menuBurnSpyderProm_Click;
            // 
            // menuControllerUSB
            // 
            menuControllerUSB.Index = 3;
            menuControllerUSB.MenuItems.AddRange(new[]
                                                     {
                                                         menuConFPGADone, 
                                                         menuConsoleIPTester, 
                                                         menuChannel0PacketEditor, 
                                                         menuBurn8051Proms
                                                     });
            menuControllerUSB.Text = "ControllerUSB";
            menuControllerUSB.Popup += menuUSB_Popup;
            // 
            // menuConFPGADone
            // 
            menuConFPGADone.Index = 0;
            menuConFPGADone.Text = "FPGA Done";
            // 
            // menuConsoleIPTester
            // 
            menuConsoleIPTester.Index = 1;
            menuConsoleIPTester.Text = "Console IP Tester";
            menuConsoleIPTester.Click += menuConsoleIPTester_Click;
            // 
            // menuChannel0PacketEditor
            // 
            menuChannel0PacketEditor.Index = 2;
            menuChannel0PacketEditor.Text = "Channel 0 Packet Editor";
            menuChannel0PacketEditor.Click += menuChannel0PacketEditor_Click;
            // 
            // menuBurn8051Proms
            // 
            menuBurn8051Proms.Index = 3;
            menuBurn8051Proms.Text = "Burn / Verify 8051 Proms...";
            menuBurn8051Proms.Click += menuBurn8051Proms_Click;
            // 
            // menuCricketUSB
            // 
            menuCricketUSB.Index = 4;
            menuCricketUSB.MenuItems.AddRange(new[]
                                                  {
                                                      menuCricketInterfaceReady, 
                                                      menuCricketInterfaceReset, 
                                                      cricketPortC, 
                                                      menuItem17, 
                                                      menuCricketFlashReader, 
                                                      menuCricketFlashProgrammer, 
                                                      menuCricketFlashVersionFile, 
                                                      menuCricketQueryModules, 
                                                      menuCricketRestartInterface, 
                                                      menuCricketSafetyFlash, 
                                                      menuViewInterruptData
                                                  });
            menuCricketUSB.Text = "CricketUSB";
            menuCricketUSB.Popup += menuUSB_Popup;
            // 
            // menuCricketInterfaceReady
            // 
            menuCricketInterfaceReady.Index = 0;
            menuCricketInterfaceReady.Tag = "2";
            menuCricketInterfaceReady.Text = "Interface Ready";
            menuCricketInterfaceReady.Click += portCMenuItem_Clicked;
            // 
            // menuCricketInterfaceReset
            // 
            menuCricketInterfaceReset.Index = 1;
            menuCricketInterfaceReset.Tag = "1";
            menuCricketInterfaceReset.Text = "Interface Reset";
            menuCricketInterfaceReset.Click += portCMenuItem_Clicked;
            // 
            // cricketPortC
            // 
            cricketPortC.Index = 2;
            cricketPortC.MenuItems.AddRange(new[]
                                                {
                                                    cricketPortCBit8, 
                                                    cricketPortCBit7, 
                                                    cricketPortCBit6, 
                                                    cricketPortCBit5, 
                                                    cricketPortCBit4, 
                                                    cricketPortCBit3, 
                                                    cricketPortCBit2, 
                                                    cricketPortCBit1
                                                });
            cricketPortC.Text = "Port C";
            cricketPortC.Popup += menuPortC_Popup;
            // 
            // cricketPortCBit8
            // 
            cricketPortCBit8.Index = 0;
            cricketPortCBit8.Tag = "128";
            cricketPortCBit8.Text = "Bit 8 (0x80)";
            cricketPortCBit8.Click += portCMenuItem_Clicked;
            // 
            // cricketPortCBit7
            // 
            cricketPortCBit7.Index = 1;
            cricketPortCBit7.Tag = "64";
            cricketPortCBit7.Text = "Bit 7 (0x40)";
            cricketPortCBit7.Click += portCMenuItem_Clicked;
            // 
            // cricketPortCBit6
            // 
            cricketPortCBit6.Index = 2;
            cricketPortCBit6.Tag = "32";
            cricketPortCBit6.Text = "Bit 6 (0x20)";
            cricketPortCBit6.Click += portCMenuItem_Clicked;
            // 
            // cricketPortCBit5
            // 
            cricketPortCBit5.Index = 3;
            cricketPortCBit5.Tag = "16";
            cricketPortCBit5.Text = "Bit 5 (0x10)";
            cricketPortCBit5.Click += portCMenuItem_Clicked;
            // 
            // cricketPortCBit4
            // 
            cricketPortCBit4.Index = 4;
            cricketPortCBit4.Tag = "8";
            cricketPortCBit4.Text = "Bit 4 (0x08)";
            cricketPortCBit4.Click += portCMenuItem_Clicked;
            // 
            // cricketPortCBit3
            // 
            cricketPortCBit3.Index = 5;
            cricketPortCBit3.Tag = "4";
            cricketPortCBit3.Text = "Bit 3 (0x04)";
            cricketPortCBit3.Click += portCMenuItem_Clicked;
            // 
            // cricketPortCBit2
            // 
            cricketPortCBit2.Index = 6;
            cricketPortCBit2.Tag = "2";
            cricketPortCBit2.Text = "Bit 2 (0x02)";
            cricketPortCBit2.Click += portCMenuItem_Clicked;
            // 
            // cricketPortCBit1
            // 
            cricketPortCBit1.Index = 7;
            cricketPortCBit1.Tag = "1";
            cricketPortCBit1.Text = "Bit 1 (0x01)";
            cricketPortCBit1.Click += portCMenuItem_Clicked;
            // 
            // menuItem17
            // 
            menuItem17.Index = 3;
            menuItem17.Text = "-";
            // 
            // menuCricketFlashReader
            // 
            menuCricketFlashReader.Index = 4;
            menuCricketFlashReader.Text = "Manual Flash Reader...";
            menuCricketFlashReader.Click += menuCricketFlashReader_Click;
            // 
            // menuCricketFlashProgrammer
            // 
            menuCricketFlashProgrammer.Index = 5;
            menuCricketFlashProgrammer.Text = "Manual Flash Programmer...";
            menuCricketFlashProgrammer.Click += menuCricketFlashProgrammer_Click;
            // 
            // menuCricketFlashVersionFile
            // 
            menuCricketFlashVersionFile.Index = 6;
            menuCricketFlashVersionFile.Text = "Generate Flash Version File...";
            menuCricketFlashVersionFile.Click += menuCricketFlashVersionFile_Click;
            // 
            // menuCricketQueryModules
            // 
            menuCricketQueryModules.Index = 7;
            menuCricketQueryModules.MenuItems.AddRange(new[]
                                                           {
                                                               menuCricketQueryModulesPlaceholder
                                                           });
            menuCricketQueryModules.Text = "Query Modules";
            menuCricketQueryModules.Click += menuCricketQueryModules_Click;
            menuCricketQueryModules.Popup += menuCricketQueryModules_Popup;
            // 
            // menuCricketQueryModulesPlaceholder
            // 
            menuCricketQueryModulesPlaceholder.Index = 0;
            menuCricketQueryModulesPlaceholder.Text = "PlaceHolder";
            // 
            // menuCricketRestartInterface
            // 
            menuCricketRestartInterface.Index = 8;
            menuCricketRestartInterface.Text = "Restart USB Interface";
            menuCricketRestartInterface.Click += menuCricketRestartInterface_Click;
            // 
            // menuCricketSafetyFlash
            // 
            menuCricketSafetyFlash.Index = 9;
            menuCricketSafetyFlash.MenuItems.AddRange(new[]
                                                          {
                                                              menuItem22
                                                          });
            menuCricketSafetyFlash.Text = "Safety Flash Lock";
            menuCricketSafetyFlash.Popup += menuCricketSafetyFlash_Popup;
            // 
            // menuItem22
            // 
            menuItem22.Index = 0;
            menuItem22.Text = "placeholder";
            // 
            // menuViewInterruptData
            // 
            menuViewInterruptData.Index = 10;
            menuViewInterruptData.Text = "View Interrupt Data...";
            menuViewInterruptData.Click += menuViewInterruptData_Click;
            // 
            // menuView
            // 
            menuView.Index = 5;
            menuView.MenuItems.AddRange(new[]
                                            {
                                                menuClear, 
                                                menuViewHex, 
                                                menuViewDecimal, 
                                                menuViewPortFollow, 
                                                menuFramePortFollow
                                            });
            menuView.Text = "View";
            menuView.Popup += menuView_Popup;
            // 
            // menuClear
            // 
            menuClear.Index = 0;
            menuClear.Shortcut = Shortcut.CtrlD;
            menuClear.Text = "Clear View";
            menuClear.Click += clearView_Click;
            // 
            // menuViewHex
            // 
            menuViewHex.Index = 1;
            menuViewHex.Shortcut = Shortcut.F5;
            menuViewHex.Text = "Hex";
            menuViewHex.Click += menuViewHex_Click;
            // 
            // menuViewDecimal
            // 
            menuViewDecimal.Index = 2;
            menuViewDecimal.Shortcut = Shortcut.F6;
            menuViewDecimal.Text = "Decimal";
            menuViewDecimal.Click += menuViewDecimal_Click;
            // 
            // menuViewPortFollow
            // 
            menuViewPortFollow.Index = 3;
            menuViewPortFollow.Text = "View Follows Port Selections";
            menuViewPortFollow.Click += menuViewPortFollow_Click;
            // 
            // menuFramePortFollow
            // 
            menuFramePortFollow.Index = 4;
            menuFramePortFollow.Text = "View Follows Frame Selections";
            menuFramePortFollow.Click += menuFramePortFollow_Click;
            // 
            // menuLoopback
            // 
            menuLoopback.Index = 6;
            menuLoopback.MenuItems.AddRange(new[]
                                                {
                                                    menuContinuous, 
                                                    menuLoopbackSingle, 
                                                    menuLoopback100, 
                                                    menuLoopback1000, 
                                                    menuHWLoopbackMode, 
                                                    menuItem18, 
                                                    menuLoopbackInputSlot, 
                                                    menuLoopbackOutputSlot, 
                                                    menuLoopbackMultiple
                                                });
            menuLoopback.Text = "&Loopback";
            menuLoopback.Popup += menuLoopback_Popup;
            // 
            // menuContinuous
            // 
            menuContinuous.Index = 0;
            menuContinuous.Text = "Loopback Continuous";
            menuContinuous.Click += menuContinuous_Click;
            // 
            // menuLoopbackSingle
            // 
            menuLoopbackSingle.Index = 1;
            menuLoopbackSingle.Text = "Loopback (Single)";
            menuLoopbackSingle.Click += menuLoopbackSingle_Click;
            // 
            // menuLoopback100
            // 
            menuLoopback100.Index = 2;
            menuLoopback100.Text = "Loopback (100)";
            menuLoopback100.Click += menuLoopback100_Click;
            // 
            // menuLoopback1000
            // 
            menuLoopback1000.Index = 3;
            menuLoopback1000.Text = "Loopback (1000)";
            menuLoopback1000.Click += menuLoopback1000_Click;
            // 
            // menuHWLoopbackMode
            // 
            menuHWLoopbackMode.Index = 4;
            menuHWLoopbackMode.MenuItems.AddRange(new[]
                                                      {
                                                          menuLoopbackFPGA, 
                                                          menuLoopback8051, 
                                                          menuLoopbackDataIO, 
                                                          menuItem20, 
                                                          menuLoopbackSetDataIOLocation
                                                      });
            menuHWLoopbackMode.Text = "Loopback Mode";
            menuHWLoopbackMode.Popup += menuHWLoopbackMode_Popup;
            // 
            // menuLoopbackFPGA
            // 
            menuLoopbackFPGA.Index = 0;
            menuLoopbackFPGA.Text = "FPGA via 8051";
            menuLoopbackFPGA.Click += loopBackMode_Clicked;
            // 
            // menuLoopback8051
            // 
            menuLoopback8051.Index = 1;
            menuLoopback8051.Text = "8051 Only";
            menuLoopback8051.Click += loopBackMode_Clicked;
            // 
            // menuLoopbackDataIO
            // 
            menuLoopbackDataIO.Index = 2;
            menuLoopbackDataIO.Text = "DataIO Write / Poll";
            menuLoopbackDataIO.Click += loopBackMode_Clicked;
            // 
            // menuItem20
            // 
            menuItem20.Index = 3;
            menuItem20.Text = "-";
            // 
            // menuLoopbackSetDataIOLocation
            // 
            menuLoopbackSetDataIOLocation.Index = 4;
            menuLoopbackSetDataIOLocation.Text = "Set DataIO Location...";
            menuLoopbackSetDataIOLocation.Click += menuLoopbackSetDataIOLocation_Click;
            // 
            // menuItem18
            // 
            menuItem18.Index = 5;
            menuItem18.Text = "-";
            // 
            // menuLoopbackInputSlot
            // 
            menuLoopbackInputSlot.Index = 6;
            menuLoopbackInputSlot.Text = "Loopback Input Slot";
            menuLoopbackInputSlot.Click += menuLoopbackInputBoard_Click;
            // 
            // menuLoopbackOutputSlot
            // 
            menuLoopbackOutputSlot.Index = 7;
            menuLoopbackOutputSlot.Text = "Loopback Output Slot";
            menuLoopbackOutputSlot.Click += menuLoopbackOutputBoard_Click;
            // 
            // menuLoopbackMultiple
            // 
            menuLoopbackMultiple.Index = 8;
            menuLoopbackMultiple.Text = "Loopback Multiple Slots / Ports...";
            menuLoopbackMultiple.Click += menuLoopbackMultiple_Click;
            // 
            // cmView
            // 
            cmView.MenuItems.AddRange(new[]
                                          {
                                              contextMenuViewAdd, 
                                              contextMenuViewDelete, 
                                              cmViewFrame, 
                                              cmViewPort, 
                                              menuViewHeader, 
                                              menuItem21, 
                                              menuViewCopy
                                          });
            // 
            // contextMenuViewAdd
            // 
            contextMenuViewAdd.Index = 0;
            contextMenuViewAdd.Text = "Add";
            contextMenuViewAdd.Click += addElementsToView_Click;
            // 
            // contextMenuViewDelete
            // 
            contextMenuViewDelete.Index = 1;
            contextMenuViewDelete.Text = "Delete";
            contextMenuViewDelete.Click += deleteElementsFromView;
            // 
            // cmViewFrame
            // 
            cmViewFrame.Index = 2;
            cmViewFrame.MenuItems.AddRange(new[]
                                               {
                                                   contextMenuViewFramePlaceholder
                                               });
            cmViewFrame.Text = "Frame";
            cmViewFrame.Popup += populateFrameListForMenuItem;
            // 
            // contextMenuViewFramePlaceholder
            // 
            contextMenuViewFramePlaceholder.Index = 0;
            contextMenuViewFramePlaceholder.Text = "placeHolder";
            // 
            // cmViewPort
            // 
            cmViewPort.Index = 3;
            cmViewPort.MenuItems.AddRange(new[]
                                              {
                                                  contextMenuViewPortPlaceholder
                                              });
            cmViewPort.Text = "Port";
            cmViewPort.Popup += populatePortListForMenuItem;
            // 
            // contextMenuViewPortPlaceholder
            // 
            contextMenuViewPortPlaceholder.Index = 0;
            contextMenuViewPortPlaceholder.Text = "placeHolder";
            // 
            // menuViewHeader
            // 
            menuViewHeader.Index = 4;
            menuViewHeader.Text = "View Header";
            menuViewHeader.Click += menuViewHeader_Click;
            // 
            // menuItem21
            // 
            menuItem21.Index = 5;
            menuItem21.Text = "-";
            // 
            // menuViewCopy
            // 
            menuViewCopy.Index = 6;
            menuViewCopy.Text = "&Copy";
            menuViewCopy.Click += menuViewCopy_Click;
            // 
            // listScript
            // 
            listScript.AllowDrop = true;
            listScript.Columns.AddRange(new[]
                                            {
                                                colScriptType, 
                                                colScriptRegMap, 
                                                colScriptFrame, 
                                                colScriptPort, 
                                                colScriptName, 
                                                colScriptValue
                                            });
            listScript.ContextMenu = cmScriptElements;
            listScript.Dock = DockStyle.Fill;
            listScript.FullRowSelect = true;
            listScript.HideSelection = false;
            listScript.Location = new System.Drawing.Point(163, 57);
            listScript.Name = "listScript";
            listScript.Size = new System.Drawing.Size(430, 388);
            listScript.TabIndex = 0;
            listScript.UseCompatibleStateImageBehavior = false;
            listScript.View = System.Windows.Forms.View.Details;
            listScript.ItemDrag += listScript_ItemDrag;
            listScript.DragDrop += listScript_DragDrop;
            listScript.DragOver += listScript_DragOver;
            listScript.DoubleClick += listScript_DoubleClick;
            listScript.KeyDown += listScript_KeyDown;
            // 
            // colScriptType
            // 
            colScriptType.Text = "Type";
            colScriptType.Width = 43;
            // 
            // colScriptRegMap
            // 
            colScriptRegMap.Text = "RegMap";
            colScriptRegMap.Width = 55;
            // 
            // colScriptFrame
            // 
            colScriptFrame.Text = "Frame";
            colScriptFrame.Width = 45;
            // 
            // colScriptPort
            // 
            colScriptPort.Text = "Port";
            colScriptPort.Width = 34;
            // 
            // colScriptName
            // 
            colScriptName.Text = "Name";
            colScriptName.Width = 108;
            // 
            // colScriptValue
            // 
            colScriptValue.Text = "Value";
            // 
            // cmScriptElements
            // 
            cmScriptElements.MenuItems.AddRange(new[]
                                                    {
                                                        menuItem39, 
                                                        menuItem53, 
                                                        menuAddBreakPoint, 
                                                        menuItem7, 
                                                        cmScriptInputPort, 
                                                        cmScriptOutputPort, 
                                                        menuItem30, 
                                                        cmScriptInputFrame, 
                                                        cmScriptOutputFrame, 
                                                        menuItem14, 
                                                        cmScriptElementDelete
                                                    });
            // 
            // menuItem39
            // 
            menuItem39.Index = 0;
            menuItem39.Text = "Add Inline";
            menuItem39.Click += addInline;
            // 
            // menuItem53
            // 
            menuItem53.Index = 1;
            menuItem53.Text = "Add Wait";
            menuItem53.Click += addWait;
            // 
            // menuAddBreakPoint
            // 
            menuAddBreakPoint.Index = 2;
            menuAddBreakPoint.Text = "Add BreakPoint";
            menuAddBreakPoint.Click += menuAddBreakPoint_Click;
            // 
            // menuItem7
            // 
            menuItem7.Index = 3;
            menuItem7.Text = "-";
            // 
            // cmScriptInputPort
            // 
            cmScriptInputPort.Index = 4;
            cmScriptInputPort.MenuItems.AddRange(new[]
                                                     {
                                                         contextMenuScriptInputPlaceHolder
                                                     });
            cmScriptInputPort.Text = "Add Input Port";
            cmScriptInputPort.Popup += populatePortListForMenuItem;
            // 
            // contextMenuScriptInputPlaceHolder
            // 
            contextMenuScriptInputPlaceHolder.Index = 0;
            contextMenuScriptInputPlaceHolder.Text = "0";
            // 
            // cmScriptOutputPort
            // 
            cmScriptOutputPort.Index = 5;
            cmScriptOutputPort.MenuItems.AddRange(new[]
                                                      {
                                                          contextMenuScriptOutputPlaceHolder
                                                      });
            cmScriptOutputPort.Text = "Add Output Port";
            cmScriptOutputPort.Popup += populatePortListForMenuItem;
            // 
            // contextMenuScriptOutputPlaceHolder
            // 
            contextMenuScriptOutputPlaceHolder.Index = 0;
            contextMenuScriptOutputPlaceHolder.Text = "0";
            // 
            // menuItem30
            // 
            menuItem30.Index = 6;
            menuItem30.Text = "-";
            // 
            // cmScriptInputFrame
            // 
            cmScriptInputFrame.Index = 7;
            cmScriptInputFrame.MenuItems.AddRange(new[]
                                                      {
                                                          menuItem13
                                                      });
            cmScriptInputFrame.Text = "Add Input Frame";
            cmScriptInputFrame.Popup += populateFrameListForMenuItem;
            // 
            // menuItem13
            // 
            menuItem13.Index = 0;
            menuItem13.Text = "placeHolder";
            // 
            // cmScriptOutputFrame
            // 
            cmScriptOutputFrame.Index = 8;
            cmScriptOutputFrame.MenuItems.AddRange(new[]
                                                       {
                                                           menuItem16
                                                       });
            cmScriptOutputFrame.Text = "Add Output Frame";
            cmScriptOutputFrame.Popup += populateFrameListForMenuItem;
            // 
            // menuItem16
            // 
            menuItem16.Index = 0;
            menuItem16.Text = "placeHolder";
            // 
            // menuItem14
            // 
            menuItem14.Index = 9;
            menuItem14.Text = "-";
            // 
            // cmScriptElementDelete
            // 
            cmScriptElementDelete.Index = 10;
            cmScriptElementDelete.Text = "Delete";
            cmScriptElementDelete.Click += deleteScriptElement;
            // 
            // tree
            // 
            tree.AllowDrop = true;
            tree.ContextMenu = cmScript;
            tree.Dock = DockStyle.Left;
            tree.FullRowSelect = true;
            tree.HideSelection = false;
            tree.Location = new System.Drawing.Point(0, 40);
            tree.Name = "tree";
            tree.Size = new System.Drawing.Size(160, 405);
            tree.TabIndex = 1;
            tree.ItemDrag += tree_ItemDrag;
            tree.BeforeSelect += tree_BeforeSelect;
            tree.AfterSelect += tree_AfterSelect;
            tree.Click += tree_Click;
            tree.DragDrop += tree_DragDrop;
            tree.DragEnter += tree_DragEnter;
            tree.KeyDown += tree_KeyDown;
            // 
            // cmScript
            // 
            cmScript.MenuItems.AddRange(new[]
                                            {
                                                menuItem27, 
                                                menuItem28
                                            });
            // 
            // menuItem27
            // 
            menuItem27.Index = 0;
            menuItem27.Text = "Make Top Level";
            menuItem27.Click += makeSelectedScriptNodeTopLevel;
            // 
            // menuItem28
            // 
            menuItem28.Index = 1;
            menuItem28.Text = "FlattenScriptToView";
            menuItem28.Click += flattenScriptToView;
            // 
            // loadScriptFile
            // 
            loadScriptFile.FlatStyle = FlatStyle.System;
            loadScriptFile.Location = new System.Drawing.Point(16, 8);
            loadScriptFile.Name = "loadScriptFile";
            loadScriptFile.Size = new System.Drawing.Size(56, 24);
            loadScriptFile.TabIndex = 1;
            loadScriptFile.Text = "Load";
            loadScriptFile.Click += loadScript;
            // 
            // clearScript
            // 
            clearScript.FlatStyle = FlatStyle.System;
            clearScript.Location = new System.Drawing.Point(200, 8);
            clearScript.Name = "clearScript";
            clearScript.Size = new System.Drawing.Size(56, 24);
            clearScript.TabIndex = 1;
            clearScript.Text = "Clear";
            clearScript.Click += clearScript_Click;
            // 
            // button1
            // 
            button1.Anchor = (((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right)));
            button1.FlatStyle = FlatStyle.System;
            button1.Location = new System.Drawing.Point(511, 8);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(72, 24);
            button1.TabIndex = 1;
            button1.Text = "Save As...";
            button1.Click += saveScriptAs;
            // 
            // saveAllScriptsInTree
            // 
            saveAllScriptsInTree.FlatStyle = FlatStyle.System;
            saveAllScriptsInTree.Location = new System.Drawing.Point(80, 8);
            saveAllScriptsInTree.Name = "saveAllScriptsInTree";
            saveAllScriptsInTree.Size = new System.Drawing.Size(56, 24);
            saveAllScriptsInTree.TabIndex = 1;
            saveAllScriptsInTree.Text = "Save All";
            saveAllScriptsInTree.Click += saveAllScripts;
            // 
            // scriptImages
            // 
            scriptImages.ImageStream = ((ImageListStreamer)(resources.GetObject("scriptImages.ImageStream")));
            scriptImages.TransparentColor = SystemColors.Control;
            // Blank images fill the four named slots that the image strip leaves empty.
            while (scriptImages.Images.Count < 4) scriptImages.Images.Add(new Bitmap(16, 16));
            scriptImages.Images.SetKeyName(0, "");
            scriptImages.Images.SetKeyName(1, "");
            scriptImages.Images.SetKeyName(2, "");
            scriptImages.Images.SetKeyName(3, "");
            // 
            // tbScript
            // 
            tbScript.Appearance = ToolBarAppearance.Flat;
            tbScript.Buttons.AddRange(new[]
                                          {
                                              tbbnStepInto, 
                                              tbbnStepOver, 
                                              tbbnRun, 
                                              tbbnPopUp
                                          });
            tbScript.ButtonSize = new System.Drawing.Size(56, 16);
            tbScript.Dock = DockStyle.None;
            tbScript.DropDownArrows = true;
            tbScript.ImageList = scriptImages;
            tbScript.Location = new System.Drawing.Point(280, 8);
            tbScript.Name = "tbScript";
            tbScript.ShowToolTips = true;
            tbScript.Size = new System.Drawing.Size(112, 28);
            tbScript.TabIndex = 5;
            tbScript.ButtonClick += tbScript_ButtonClick;
            // 
            // tbbnStepInto
            // 
            tbbnStepInto.ImageIndex = 2;
            tbbnStepInto.Name = "tbbnStepInto";
            tbbnStepInto.ToolTipText = "Step Into";
            // 
            // tbbnStepOver
            // 
            tbbnStepOver.ImageIndex = 3;
            tbbnStepOver.Name = "tbbnStepOver";
            tbbnStepOver.ToolTipText = "Step Over";
            // 
            // tbbnRun
            // 
            tbbnRun.ImageIndex = 1;
            tbbnRun.Name = "tbbnRun";
            tbbnRun.ToolTipText = "Run";
            // 
            // tbbnPopUp
            // 
            tbbnPopUp.ImageIndex = 0;
            tbbnPopUp.Name = "tbbnPopUp";
            tbbnPopUp.ToolTipText = "UpScript";
            tbbnPopUp.Visible = false;
            // 
            // bnPopup
            // 
            bnPopup.FlatStyle = FlatStyle.System;
            bnPopup.Location = new System.Drawing.Point(1488, 120);
            bnPopup.Name = "bnPopup";
            bnPopup.Size = new System.Drawing.Size(56, 24);
            bnPopup.TabIndex = 1;
            bnPopup.Text = "UpScript";
            bnPopup.Click += upScript;
            // 
            // panelMgr
            // 
            panelMgr.BackColorGradientAutoHideStrip = Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(218)))), ((int)(((byte)(250)))));
            panelMgr.ContainerControl = this;
            panelMgr.DefaultPanelSettings.DarkCaptionFormatStyle.Font = new System.Drawing.Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            uipDataElements.Id = new Guid("e4dd13e5-5a49-451d-a852-e2cac1c4c384");
            uipDataElements.StaticGroup = true;
            uipModules.Id = new Guid("eda59a54-2a3f-453b-8502-26a6973ceb37");
            uipDataElements.Panels.Add(uipModules);
            uipBitmap.Id = new Guid("01769a16-ebfc-4e86-8f7d-8cf7bb568c34");
            uipDataElements.Panels.Add(uipBitmap);
            panelMgr.Panels.Add(uipDataElements);
            uipScript.Id = new Guid("402759d1-9c8d-49c8-844e-14590dee2891");
            uipScript.StaticGroup = true;
            uipScripts.Id = new Guid("943fc928-e944-4cc2-92d3-83ab4f513597");
            uipScript.Panels.Add(uipScripts);
            uipAlertViewer.Id = new Guid("14c24ea9-e05b-4c49-96ce-01670d510c60");
            uipScript.Panels.Add(uipAlertViewer);
            panelMgr.Panels.Add(uipScript);
            uipRegMaps.Id = new Guid("66c9bbeb-f8d5-458a-a8e4-7f0af0ff7897");
            panelMgr.Panels.Add(uipRegMaps);
            uipViewPanels.Id = new Guid("3f77c9be-cfc3-4ac1-b3ba-856f30d7cc4f");
            uipViewPanels.StaticGroup = true;
            uipManualView.Id = new Guid("6ec0686d-b17b-4bad-afd9-6d5311a2e3be");
            uipViewPanels.Panels.Add(uipManualView);
            uipIntervalView.Id = new Guid("2381ed95-75fa-489e-a1b6-73a010d804bf");
            uipViewPanels.Panels.Add(uipIntervalView);
            panelMgr.Panels.Add(uipViewPanels);
            panelMgr.BeginPanelInfo();
            panelMgr.AddDockPanelInfo(new Guid("e4dd13e5-5a49-451d-a852-e2cac1c4c384"), PanelGroupStyle.Default, PanelDockStyle.Left, true, new Size(250, 714), true);
            panelMgr.AddDockPanelInfo(new Guid("eda59a54-2a3f-453b-8502-26a6973ceb37"), new Guid("e4dd13e5-5a49-451d-a852-e2cac1c4c384"), 783, true);
            panelMgr.AddDockPanelInfo(new Guid("01769a16-ebfc-4e86-8f7d-8cf7bb568c34"), new Guid("e4dd13e5-5a49-451d-a852-e2cac1c4c384"), 783, true);
            panelMgr.AddDockPanelInfo(new Guid("402759d1-9c8d-49c8-844e-14590dee2891"), PanelGroupStyle.Default, PanelDockStyle.Right, true, new Size(599, 714), true);
            panelMgr.AddDockPanelInfo(new Guid("943fc928-e944-4cc2-92d3-83ab4f513597"), new Guid("402759d1-9c8d-49c8-844e-14590dee2891"), 509, true);
            panelMgr.AddDockPanelInfo(new Guid("14c24ea9-e05b-4c49-96ce-01670d510c60"), new Guid("402759d1-9c8d-49c8-844e-14590dee2891"), 250, true);
            panelMgr.AddDockPanelInfo(new Guid("66c9bbeb-f8d5-458a-a8e4-7f0af0ff7897"), PanelDockStyle.Left, new Size(310, 786), true);
            panelMgr.AddDockPanelInfo(new Guid("3f77c9be-cfc3-4ac1-b3ba-856f30d7cc4f"), PanelGroupStyle.Default, PanelDockStyle.Fill, true, new Size(383, 714), true);
            panelMgr.AddDockPanelInfo(new Guid("6ec0686d-b17b-4bad-afd9-6d5311a2e3be"), new Guid("3f77c9be-cfc3-4ac1-b3ba-856f30d7cc4f"), 531, true);
            panelMgr.AddDockPanelInfo(new Guid("2381ed95-75fa-489e-a1b6-73a010d804bf"), new Guid("3f77c9be-cfc3-4ac1-b3ba-856f30d7cc4f"), 221, true);
            panelMgr.AddFloatingPanelInfo(new Guid("e4dd13e5-5a49-451d-a852-e2cac1c4c384"), PanelGroupStyle.Default, true, new Point(-1, -1), new Size(-1, -1), false);
            panelMgr.AddFloatingPanelInfo(new Guid("eda59a54-2a3f-453b-8502-26a6973ceb37"), new Point(-1, -1), new Size(-1, -1), false);
            panelMgr.AddFloatingPanelInfo(new Guid("01769a16-ebfc-4e86-8f7d-8cf7bb568c34"), new Point(-1, -1), new Size(-1, -1), false);
            panelMgr.AddFloatingPanelInfo(new Guid("402759d1-9c8d-49c8-844e-14590dee2891"), PanelGroupStyle.Default, true, new Point(-1, -1), new Size(-1, -1), false);
            panelMgr.AddFloatingPanelInfo(new Guid("943fc928-e944-4cc2-92d3-83ab4f513597"), new Point(-1, -1), new Size(-1, -1), false);
            panelMgr.AddFloatingPanelInfo(new Guid("14c24ea9-e05b-4c49-96ce-01670d510c60"), new Point(-1, -1), new Size(-1, -1), false);
            panelMgr.AddFloatingPanelInfo(new Guid("0803af5b-97d1-4fe9-aacb-710fe10dc3f5"), new Point(-1, -1), new Size(-1, -1), false);
            panelMgr.AddFloatingPanelInfo(new Guid("66c9bbeb-f8d5-458a-a8e4-7f0af0ff7897"), new Point(-1, -1), new Size(-1, -1), false);
            panelMgr.AddFloatingPanelInfo(new Guid("3f77c9be-cfc3-4ac1-b3ba-856f30d7cc4f"), PanelGroupStyle.Default, true, new Point(-1, -1), new Size(-1, -1), false);
            panelMgr.AddFloatingPanelInfo(new Guid("6ec0686d-b17b-4bad-afd9-6d5311a2e3be"), new Point(-1, -1), new Size(-1, -1), false);
            panelMgr.AddFloatingPanelInfo(new Guid("2381ed95-75fa-489e-a1b6-73a010d804bf"), new Point(-1, -1), new Size(-1, -1), false);
            panelMgr.EndPanelInfo();
            // 
            // uipDataElements
            // 
            uipDataElements.ActiveCaptionMode = ActiveCaptionMode.All;
            uipDataElements.CaptionStyle = PanelCaptionStyle.VS2005;
            uipDataElements.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            uipDataElements.Image = ((Image)(resources.GetObject("uipDataElements.Image")));
            uipDataElements.Location = new System.Drawing.Point(21, 3);
            uipDataElements.Name = "uipDataElements";
            uipDataElements.Size = new System.Drawing.Size(250, 714);
            uipDataElements.TabIndex = 4;
            uipDataElements.Text = "Data Elements";
            // 
            // uipModules
            // 
            uipModules.ActiveCaptionMode = ActiveCaptionMode.All;
            uipModules.CaptionStyle = PanelCaptionStyle.Fixed_Office2003;
            uipModules.InnerContainer = uipModulesContainer;
            uipModules.Location = new System.Drawing.Point(0, 30);
            uipModules.Name = "uipModules";
            uipModules.Size = new System.Drawing.Size(246, 340);
            uipModules.TabIndex = 4;
            uipModules.Text = "Modules";
            // 
            // uipModulesContainer
            // 
            uipModulesContainer.Controls.Add(listRegMap);
            uipModulesContainer.Controls.Add(splitter2);
            uipModulesContainer.Controls.Add(listModules);
            uipModulesContainer.Location = new System.Drawing.Point(1, 23);
            uipModulesContainer.Name = "uipModulesContainer";
            uipModulesContainer.Size = new System.Drawing.Size(244, 316);
            uipModulesContainer.TabIndex = 0;
            // 
            // splitter2
            // 
            splitter2.Location = new System.Drawing.Point(80, 0);
            splitter2.Name = "splitter2";
            splitter2.Size = new System.Drawing.Size(3, 316);
            splitter2.TabIndex = 1;
            splitter2.TabStop = false;
            // 
            // uipBitmap
            // 
            uipBitmap.ActiveCaptionMode = ActiveCaptionMode.All;
            uipBitmap.CaptionStyle = PanelCaptionStyle.Fixed_Office2003;
            uipBitmap.InnerContainer = uipBitmapContainer;
            uipBitmap.Location = new System.Drawing.Point(0, 374);
            uipBitmap.Name = "uipBitmap";
            uipBitmap.Size = new System.Drawing.Size(246, 340);
            uipBitmap.TabIndex = 4;
            uipBitmap.Text = "Register Map";
            // 
            // uipBitmapContainer
            // 
            uipBitmapContainer.Controls.Add(listDataElements);
            uipBitmapContainer.Location = new System.Drawing.Point(1, 23);
            uipBitmapContainer.Name = "uipBitmapContainer";
            uipBitmapContainer.Size = new System.Drawing.Size(244, 316);
            uipBitmapContainer.TabIndex = 0;
            // 
            // uipScript
            // 
            uipScript.ActiveCaptionMode = ActiveCaptionMode.All;
            uipScript.CaptionHeight = 0;
            uipScript.CaptionStyle = PanelCaptionStyle.VS2005;
            uipScript.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            uipScript.Location = new System.Drawing.Point(654, 3);
            uipScript.Name = "uipScript";
            uipScript.Size = new System.Drawing.Size(599, 714);
            uipScript.TabIndex = 4;
            // 
            // uipScripts
            // 
            uipScripts.ActiveCaptionMode = ActiveCaptionMode.All;
            uipScripts.CaptionStyle = PanelCaptionStyle.VS2005;
            uipScripts.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            uipScripts.Image = ((Image)(resources.GetObject("uipScripts.Image")));
            uipScripts.InnerContainer = uipScriptsContainer;
            uipScripts.Location = new System.Drawing.Point(4, -1);
            uipScripts.Name = "uipScripts";
            uipScripts.Size = new System.Drawing.Size(595, 477);
            uipScripts.TabIndex = 4;
            uipScripts.Text = "Script";
            // 
            // uipScriptsContainer
            // 
            uipScriptsContainer.Controls.Add(listScript);
            uipScriptsContainer.Controls.Add(chkScriptTransactions);
            uipScriptsContainer.Controls.Add(splitter3);
            uipScriptsContainer.Controls.Add(tree);
            uipScriptsContainer.Controls.Add(panel3);
            uipScriptsContainer.Location = new System.Drawing.Point(1, 31);
            uipScriptsContainer.Name = "uipScriptsContainer";
            uipScriptsContainer.Size = new System.Drawing.Size(593, 445);
            uipScriptsContainer.TabIndex = 0;
            // 
            // chkScriptTransactions
            // 
            chkScriptTransactions.AutoSize = true;
            chkScriptTransactions.BackColor = SystemColors.ControlDark;
            chkScriptTransactions.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkScriptTransactions.Dock = DockStyle.Top;
            chkScriptTransactions.ForeColor = SystemColors.ControlLightLight;
            chkScriptTransactions.Location = new System.Drawing.Point(163, 40);
            chkScriptTransactions.Name = "chkScriptTransactions";
            chkScriptTransactions.Size = new System.Drawing.Size(430, 17);
            chkScriptTransactions.TabIndex = 6;
            chkScriptTransactions.Text = "Combine script operations where possible (Transactions)";
            chkScriptTransactions.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkScriptTransactions.UseVisualStyleBackColor = false;
            // 
            // splitter3
            // 
            splitter3.Location = new System.Drawing.Point(160, 40);
            splitter3.Name = "splitter3";
            splitter3.Size = new System.Drawing.Size(3, 405);
            splitter3.TabIndex = 2;
            splitter3.TabStop = false;
            // 
            // panel3
            // 
            panel3.Controls.Add(loadScriptFile);
            panel3.Controls.Add(clearScript);
            panel3.Controls.Add(button1);
            panel3.Controls.Add(saveAllScriptsInTree);
            panel3.Controls.Add(tbScript);
            panel3.Dock = DockStyle.Top;
            panel3.Location = new System.Drawing.Point(0, 0);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(593, 40);
            panel3.TabIndex = 0;
            // 
            // uipAlertViewer
            // 
            uipAlertViewer.ActiveCaptionMode = ActiveCaptionMode.All;
            uipAlertViewer.CaptionStyle = PanelCaptionStyle.VS2005;
            uipAlertViewer.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            uipAlertViewer.Image = ((Image)(resources.GetObject("uipAlertViewer.Image")));
            uipAlertViewer.InnerContainer = uipAlertViewerContainer;
            uipAlertViewer.Location = new System.Drawing.Point(4, 480);
            uipAlertViewer.Name = "uipAlertViewer";
            uipAlertViewer.Size = new System.Drawing.Size(595, 234);
            uipAlertViewer.TabIndex = 4;
            uipAlertViewer.Text = "Alert Viewer";
            // 
            // uipAlertViewerContainer
            // 
            uipAlertViewerContainer.Controls.Add(alertViewer);
            uipAlertViewerContainer.Location = new System.Drawing.Point(1, 31);
            uipAlertViewerContainer.Name = "uipAlertViewerContainer";
            uipAlertViewerContainer.Size = new System.Drawing.Size(593, 202);
            uipAlertViewerContainer.TabIndex = 0;
            // 
            // alertViewer
            // 
            alertViewer.Dock = DockStyle.Fill;
            alertViewer.Location = new System.Drawing.Point(0, 0);
            alertViewer.Name = "alertViewer";
            alertViewer.Size = new System.Drawing.Size(593, 202);
            alertViewer.TabIndex = 0;
            // 
            // uipRegMaps
            // 
            uipRegMaps.AutoHide = true;
            uipRegMaps.CaptionStyle = PanelCaptionStyle.VS2005;
            uipRegMaps.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            uipRegMaps.InnerContainer = uipRegMapsContainer;
            uipRegMaps.Location = new System.Drawing.Point(31, 3);
            uipRegMaps.Name = "uipRegMaps";
            uipRegMaps.Size = new System.Drawing.Size(310, 786);
            uipRegMaps.TabIndex = 4;
            uipRegMaps.Text = "Register Maps";
            // 
            // uipRegMapsContainer
            // 
            uipRegMapsContainer.Controls.Add(regMapGrid);
            uipRegMapsContainer.Location = new System.Drawing.Point(1, 23);
            uipRegMapsContainer.Name = "uipRegMapsContainer";
            uipRegMapsContainer.Size = new System.Drawing.Size(304, 762);
            uipRegMapsContainer.TabIndex = 0;
            // 
            // regMapGrid
            // 
            regMapGrid.AllowAddNew = Janus.Windows.GridEX.InheritableBoolean.True;
            regMapGrid.AllowDelete = Janus.Windows.GridEX.InheritableBoolean.True;
            regMapGrid.AllowDrop = true;
            regMapGrid.AllowRemoveColumns = Janus.Windows.GridEX.InheritableBoolean.True;
            regMapGrid.ColumnAutoResize = true;
            regMapGrid.DataMember = "RegMap";
            regMapGrid.DataSource = ds;
            regMapGrid_DesignTimeLayout.LayoutString = resources.GetString("regMapGrid_DesignTimeLayout.LayoutString");
            regMapGrid.DesignTimeLayout = regMapGrid_DesignTimeLayout;
            regMapGrid.Dock = DockStyle.Fill;
            regMapGrid.GroupMode = Janus.Windows.GridEX.GroupMode.Disabled;
            regMapGrid.HideColumnsWhenGrouped = Janus.Windows.GridEX.InheritableBoolean.True;
            regMapGrid.Hierarchical = true;
            regMapGrid.InvalidValueAction = Janus.Windows.GridEX.InvalidValueAction.DiscardChanges;
            regMapGrid.Location = new System.Drawing.Point(0, 0);
            regMapGrid.Name = "regMapGrid";
            regMapGrid.NewRowPosition = Janus.Windows.GridEX.NewRowPosition.BottomRow;
            regMapGrid.RepeatHeaders = Janus.Windows.GridEX.InheritableBoolean.False;
            regMapGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.SingleSelection;
            regMapGrid.Size = new System.Drawing.Size(304, 762);
            regMapGrid.TabIndex = 0;
            regMapGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // ds
            // 
            ds.DataSetName = "LLDiagData";
            ds.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
            // 
            // uipViewPanels
            // 
            uipViewPanels.ActiveCaptionMode = ActiveCaptionMode.All;
            uipViewPanels.CaptionStyle = PanelCaptionStyle.VS2005;
            uipViewPanels.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            uipViewPanels.Image = ((Image)(resources.GetObject("uipViewPanels.Image")));
            uipViewPanels.Location = new System.Drawing.Point(271, 3);
            uipViewPanels.Name = "uipViewPanels";
            uipViewPanels.Size = new System.Drawing.Size(383, 714);
            uipViewPanels.TabIndex = 4;
            uipViewPanels.Text = "View Panels";
            // 
            // uipManualView
            // 
            uipManualView.InnerContainer = uipManualViewContainer;
            uipManualView.Location = new System.Drawing.Point(0, 30);
            uipManualView.Name = "uipManualView";
            uipManualView.Size = new System.Drawing.Size(383, 481);
            uipManualView.TabIndex = 4;
            uipManualView.Text = "Manual Views";
            // 
            // uipManualViewContainer
            // 
            uipManualViewContainer.Controls.Add(listViewElements);
            uipManualViewContainer.Controls.Add(panel2);
            uipManualViewContainer.Location = new System.Drawing.Point(1, 23);
            uipManualViewContainer.Name = "uipManualViewContainer";
            uipManualViewContainer.Size = new System.Drawing.Size(381, 457);
            uipManualViewContainer.TabIndex = 0;
            // 
            // listViewElements
            // 
            listViewElements.AllowDrop = true;
            listViewElements.Columns.AddRange(new[]
                                                  {
                                                      viewColType, 
                                                      viewColRegMap, 
                                                      viewColFrame, 
                                                      viewColPort, 
                                                      viewColName, 
                                                      viewColValue
                                                  });
            listViewElements.ContextMenu = cmView;
            listViewElements.Dock = DockStyle.Fill;
            listViewElements.FullRowSelect = true;
            listViewElements.HideSelection = false;
            listViewElements.Location = new System.Drawing.Point(0, 40);
            listViewElements.Name = "listViewElements";
            listViewElements.Size = new System.Drawing.Size(381, 417);
            listViewElements.TabIndex = 2;
            listViewElements.UseCompatibleStateImageBehavior = false;
            listViewElements.View = System.Windows.Forms.View.Details;
            listViewElements.ItemDrag += viewElements_ItemDrag;
            listViewElements.DragDrop += viewElements_DragDrop;
            listViewElements.DragEnter += viewElements_DragEnter;
            listViewElements.DoubleClick += listViewElements_DoubleClick;
            listViewElements.KeyDown += viewKeyDown;
            listViewElements.KeyPress += listViewElements_KeyPress;
            listViewElements.MouseEnter += listView_MouseDown;
            // 
            // viewColType
            // 
            viewColType.Text = "Type";
            viewColType.Width = 61;
            // 
            // viewColRegMap
            // 
            viewColRegMap.Text = "RegMap";
            viewColRegMap.Width = 65;
            // 
            // viewColFrame
            // 
            viewColFrame.Text = "Frame";
            viewColFrame.Width = 46;
            // 
            // viewColPort
            // 
            viewColPort.Text = "Port";
            viewColPort.Width = 42;
            // 
            // viewColName
            // 
            viewColName.Text = "Name";
            viewColName.Width = 94;
            // 
            // viewColValue
            // 
            viewColValue.Text = "Value";
            viewColValue.Width = 68;
            // 
            // panel2
            // 
            panel2.Controls.Add(loadView);
            panel2.Controls.Add(saveViewAs);
            panel2.Controls.Add(readView);
            panel2.Controls.Add(clearView);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(381, 40);
            panel2.TabIndex = 1;
            // 
            // loadView
            // 
            loadView.FlatStyle = FlatStyle.System;
            loadView.Location = new System.Drawing.Point(8, 8);
            loadView.Name = "loadView";
            loadView.Size = new System.Drawing.Size(56, 24);
            loadView.TabIndex = 1;
            loadView.Text = "Load";
            loadView.Click += loadView_Click;
            // 
            // saveViewAs
            // 
            saveViewAs.FlatStyle = FlatStyle.System;
            saveViewAs.Location = new System.Drawing.Point(72, 8);
            saveViewAs.Name = "saveViewAs";
            saveViewAs.Size = new System.Drawing.Size(56, 24);
            saveViewAs.TabIndex = 1;
            saveViewAs.Text = "SaveAs";
            saveViewAs.Click += saveViewAs_Click;
            // 
            // readView
            // 
            readView.Anchor = (((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right)));
            readView.FlatStyle = FlatStyle.System;
            readView.Location = new System.Drawing.Point(247, 8);
            readView.Name = "readView";
            readView.Size = new System.Drawing.Size(120, 24);
            readView.TabIndex = 1;
            readView.Text = "Read";
            readView.Click += readView_Click;
            // 
            // clearView
            // 
            clearView.FlatStyle = FlatStyle.System;
            clearView.Location = new System.Drawing.Point(136, 8);
            clearView.Name = "clearView";
            clearView.Size = new System.Drawing.Size(56, 24);
            clearView.TabIndex = 1;
            clearView.Text = "Clear";
            clearView.Click += clearView_Click;
            // 
            // uipIntervalView
            // 
            uipIntervalView.InnerContainer = uipIntervalViewContainer;
            uipIntervalView.Location = new System.Drawing.Point(0, 515);
            uipIntervalView.Name = "uipIntervalView";
            uipIntervalView.Size = new System.Drawing.Size(383, 199);
            uipIntervalView.TabIndex = 4;
            uipIntervalView.Text = "Auto Views";
            // 
            // uipIntervalViewContainer
            // 
            uipIntervalViewContainer.Controls.Add(listViewAutoElements);
            uipIntervalViewContainer.Controls.Add(pnlViewUpdate);
            uipIntervalViewContainer.Controls.Add(toolStrip1);
            uipIntervalViewContainer.Location = new System.Drawing.Point(1, 23);
            uipIntervalViewContainer.Name = "uipIntervalViewContainer";
            uipIntervalViewContainer.Size = new System.Drawing.Size(381, 175);
            uipIntervalViewContainer.TabIndex = 0;
            // 
            // listViewAutoElements
            // 
            listViewAutoElements.AllowDrop = true;
            listViewAutoElements.Columns.AddRange(new[]
                                                      {
                                                          view2ColType, 
                                                          view2ColRegMap, 
                                                          view2ColFrame, 
                                                          view2ColPort, 
                                                          view2ColName, 
                                                          view2ColValue
                                                      });
            listViewAutoElements.ContextMenu = cmView;
            listViewAutoElements.Dock = DockStyle.Fill;
            listViewAutoElements.FullRowSelect = true;
            listViewAutoElements.HideSelection = false;
            listViewAutoElements.Location = new System.Drawing.Point(0, 28);
            listViewAutoElements.Name = "listViewAutoElements";
            listViewAutoElements.Size = new System.Drawing.Size(381, 147);
            listViewAutoElements.TabIndex = 3;
            listViewAutoElements.UseCompatibleStateImageBehavior = false;
            listViewAutoElements.View = System.Windows.Forms.View.Details;
            listViewAutoElements.ItemDrag += viewElements_ItemDrag;
            listViewAutoElements.DragDrop += viewElements_DragDrop;
            listViewAutoElements.DragEnter += viewElements_DragEnter;
            listViewAutoElements.DoubleClick += listViewElements_DoubleClick;
            listViewAutoElements.KeyDown += viewKeyDown;
            listViewAutoElements.KeyPress += listViewElements_KeyPress;
            listViewAutoElements.MouseEnter += listView_MouseDown;
            // 
            // view2ColType
            // 
            view2ColType.Text = "Type";
            view2ColType.Width = 61;
            // 
            // view2ColRegMap
            // 
            view2ColRegMap.Text = "RegMap";
            view2ColRegMap.Width = 65;
            // 
            // view2ColFrame
            // 
            view2ColFrame.Text = "Frame";
            view2ColFrame.Width = 42;
            // 
            // view2ColPort
            // 
            view2ColPort.Text = "Port";
            view2ColPort.Width = 42;
            // 
            // view2ColName
            // 
            view2ColName.Text = "Name";
            view2ColName.Width = 104;
            // 
            // view2ColValue
            // 
            view2ColValue.Text = "Value";
            view2ColValue.Width = 79;
            // 
            // pnlViewUpdate
            // 
            pnlViewUpdate.Dock = DockStyle.Top;
            pnlViewUpdate.Location = new System.Drawing.Point(0, 25);
            pnlViewUpdate.Name = "pnlViewUpdate";
            pnlViewUpdate.Size = new System.Drawing.Size(381, 3);
            pnlViewUpdate.TabIndex = 4;
            // 
            // toolStrip1
            // 
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new ToolStripItem[]
                                          {
                                              btnIntervalEnabled, 
                                              toolStripSeparator1, 
                                              toolStripLabel2, 
                                              txtViewInterval
                                          });
            toolStrip1.Location = new System.Drawing.Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new System.Drawing.Size(381, 25);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStrip1";
            // 
            // btnIntervalEnabled
            // 
            btnIntervalEnabled.CheckOnClick = true;
            btnIntervalEnabled.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnIntervalEnabled.Image = ((Image)(resources.GetObject("btnIntervalEnabled.Image")));
            btnIntervalEnabled.ImageTransparentColor = Color.Magenta;
            btnIntervalEnabled.Name = "btnIntervalEnabled";
            btnIntervalEnabled.Size = new System.Drawing.Size(23, 22);
            btnIntervalEnabled.Text = "Enabled";
            btnIntervalEnabled.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnIntervalEnabled.CheckedChanged += btnIntervalEnabled_CheckedChanged;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel2
            // 
            toolStripLabel2.Name = "toolStripLabel2";
            toolStripLabel2.Size = new System.Drawing.Size(76, 22);
            toolStripLabel2.Text = "Interval (ms):";
            // 
            // txtViewInterval
            // 
            txtViewInterval.Name = "txtViewInterval";
            txtViewInterval.Size = new System.Drawing.Size(50, 25);
            txtViewInterval.Text = "1000";
            txtViewInterval.Leave += txtViewInterval_Leave;
            txtViewInterval.KeyDown += txtViewInterval_KeyDown;
            // 
            // scriptProcessor
            // 
            scriptProcessor.DoWork += scriptProcessor_DoWork;
            scriptProcessor.RunWorkerCompleted += scriptProcessor_RunWorkerCompleted;
            // 
            // viewIntervalTimer
            // 
            viewIntervalTimer.Tick += viewIntervalTimer_Tick;
            // 
            // statusBar
            // 
            statusBar.Controls.Add(usbConnected);
            statusBar.Controls.Add(udCricketInputSlot);
            statusBar.Controls.Add(udCricketInputPort);
            statusBar.Controls.Add(udCricketOutputPort);
            statusBar.Controls.Add(udCricketOutputSlot);
            statusBar.Location = new System.Drawing.Point(0, 720);
            statusBar.Name = "statusBar";
            inputSlotLabelStatusPanel.Alignment = HorizontalAlignment.Right;
            inputSlotLabelStatusPanel.AutoSize = StatusBarPanelAutoSize.Contents;
            inputSlotLabelStatusPanel.BorderColor = Color.Empty;
            inputSlotLabelStatusPanel.DrawBorder = false;
            inputSlotLabelStatusPanel.Key = "InputSlotLabel";
            inputSlotLabelStatusPanel.ProgressBarValue = 0;
            inputSlotLabelStatusPanel.Text = "Input Slot";
            inputSlotLabelStatusPanel.Width = 60;
            inputSlotValueStatusPanel.BorderColor = Color.Empty;
            inputSlotValueStatusPanel.Control = udCricketInputSlot;
            inputSlotValueStatusPanel.DrawBorder = false;
            inputSlotValueStatusPanel.Key = "InputSlotValue";
            inputSlotValueStatusPanel.PanelType = Janus.Windows.UI.StatusBar.StatusBarPanelType.AnyControl;
            inputSlotValueStatusPanel.ProgressBarValue = 0;
            inputSlotValueStatusPanel.Width = 50;
            inputPortLabelStatusPanel.Alignment = HorizontalAlignment.Right;
            inputPortLabelStatusPanel.AutoSize = StatusBarPanelAutoSize.Contents;
            inputPortLabelStatusPanel.BorderColor = Color.Empty;
            inputPortLabelStatusPanel.DrawBorder = false;
            inputPortLabelStatusPanel.Key = "InputPortLabel";
            inputPortLabelStatusPanel.ProgressBarValue = 0;
            inputPortLabelStatusPanel.Text = "Input Port";
            inputPortLabelStatusPanel.Width = 61;
            inputPortValueStatusPanel.BorderColor = Color.Empty;
            inputPortValueStatusPanel.Control = udCricketInputPort;
            inputPortValueStatusPanel.DrawBorder = false;
            inputPortValueStatusPanel.Key = "InputPortValue";
            inputPortValueStatusPanel.PanelType = Janus.Windows.UI.StatusBar.StatusBarPanelType.AnyControl;
            inputPortValueStatusPanel.ProgressBarValue = 0;
            inputPortValueStatusPanel.Width = 50;
            outputSlotLabelStatusPanel.Alignment = HorizontalAlignment.Right;
            outputSlotLabelStatusPanel.AutoSize = StatusBarPanelAutoSize.Contents;
            outputSlotLabelStatusPanel.BorderColor = Color.Empty;
            outputSlotLabelStatusPanel.DrawBorder = false;
            outputSlotLabelStatusPanel.Key = "OutputSlotLabel";
            outputSlotLabelStatusPanel.ProgressBarValue = 0;
            outputSlotLabelStatusPanel.Text = "Output Slot";
            outputSlotLabelStatusPanel.Width = 68;
            outputSlotValueStatusPanel.BorderColor = Color.Empty;
            outputSlotValueStatusPanel.Control = udCricketOutputSlot;
            outputSlotValueStatusPanel.DrawBorder = false;
            outputSlotValueStatusPanel.Key = "OutputSlotValue";
            outputSlotValueStatusPanel.PanelType = Janus.Windows.UI.StatusBar.StatusBarPanelType.AnyControl;
            outputSlotValueStatusPanel.ProgressBarValue = 0;
            outputSlotValueStatusPanel.Width = 50;
            outputPortLabelStatusPanel.Alignment = HorizontalAlignment.Right;
            outputPortLabelStatusPanel.AutoSize = StatusBarPanelAutoSize.Contents;
            outputPortLabelStatusPanel.BorderColor = Color.Empty;
            outputPortLabelStatusPanel.DrawBorder = false;
            outputPortLabelStatusPanel.Key = "OutputPortLabel";
            outputPortLabelStatusPanel.ProgressBarValue = 0;
            outputPortLabelStatusPanel.Text = "Output Port";
            outputPortLabelStatusPanel.Width = 69;
            outputPortValueStatusPanel.BorderColor = Color.Empty;
            outputPortValueStatusPanel.Control = udCricketOutputPort;
            outputPortValueStatusPanel.DrawBorder = false;
            outputPortValueStatusPanel.Key = "OutputPortValue";
            outputPortValueStatusPanel.PanelType = Janus.Windows.UI.StatusBar.StatusBarPanelType.AnyControl;
            outputPortValueStatusPanel.ProgressBarValue = 0;
            outputPortValueStatusPanel.Width = 50;
            spacerStatusPanel.AutoSize = StatusBarPanelAutoSize.Spring;
            spacerStatusPanel.BorderColor = Color.Empty;
            spacerStatusPanel.DrawBorder = false;
            spacerStatusPanel.Key = "spacer";
            spacerStatusPanel.ProgressBarValue = 0;
            spacerStatusPanel.Width = 671;
            usbConnectedStatusPanel.BorderColor = Color.Empty;
            usbConnectedStatusPanel.Control = usbConnected;
            usbConnectedStatusPanel.Key = "";
            usbConnectedStatusPanel.PanelType = Janus.Windows.UI.StatusBar.StatusBarPanelType.AnyControl;
            usbConnectedStatusPanel.ProgressBarValue = 0;
            usbConnectedStatusPanel.Width = 88;
            statusBar.Panels.AddRange(new[]
                                          {
                                              inputSlotLabelStatusPanel, 
                                              inputSlotValueStatusPanel, 
                                              inputPortLabelStatusPanel, 
                                              inputPortValueStatusPanel, 
                                              outputSlotLabelStatusPanel, 
                                              outputSlotValueStatusPanel, 
                                              outputPortLabelStatusPanel, 
                                              outputPortValueStatusPanel, 
                                              spacerStatusPanel, 
                                              usbConnectedStatusPanel
                                          });
            statusBar.Size = new System.Drawing.Size(1256, 23);
            statusBar.TabIndex = 7;
            // 
            // MainForm
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(1256, 743);
            Controls.Add(bnPopup);
            Controls.Add(uipViewPanels);
            Controls.Add(uipScript);
            Controls.Add(uipDataElements);
            Controls.Add(statusBar);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            KeyPreview = true;
            Menu = mainMenu1;
            MinimumSize = new System.Drawing.Size(1264, 758);
            Name = "MainForm";
            SizeGripStyle = SizeGripStyle.Hide;
            Text = "Calrevel Systems Spider Low Level Diagnostics";
            FormClosed += MainForm_FormClosed;
            Load += MainForm_Load;
            ((ISupportInitialize)(udCricketInputSlot)).EndInit();
            ((ISupportInitialize)(udCricketInputPort)).EndInit();
            ((ISupportInitialize)(udCricketOutputSlot)).EndInit();
            ((ISupportInitialize)(udCricketOutputPort)).EndInit();
            ((ISupportInitialize)(panelMgr)).EndInit();
            ((ISupportInitialize)(uipDataElements)).EndInit();
            uipDataElements.ResumeLayout(false);
            ((ISupportInitialize)(uipModules)).EndInit();
            uipModules.ResumeLayout(false);
            uipModulesContainer.ResumeLayout(false);
            ((ISupportInitialize)(uipBitmap)).EndInit();
            uipBitmap.ResumeLayout(false);
            uipBitmapContainer.ResumeLayout(false);
            ((ISupportInitialize)(uipScript)).EndInit();
            uipScript.ResumeLayout(false);
            ((ISupportInitialize)(uipScripts)).EndInit();
            uipScripts.ResumeLayout(false);
            uipScriptsContainer.ResumeLayout(false);
            uipScriptsContainer.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ((ISupportInitialize)(uipAlertViewer)).EndInit();
            uipAlertViewer.ResumeLayout(false);
            uipAlertViewerContainer.ResumeLayout(false);
            ((ISupportInitialize)(uipRegMaps)).EndInit();
            uipRegMaps.ResumeLayout(false);
            uipRegMapsContainer.ResumeLayout(false);
            ((ISupportInitialize)(regMapGrid)).EndInit();
            ((ISupportInitialize)(ds)).EndInit();
            ((ISupportInitialize)(uipViewPanels)).EndInit();
            uipViewPanels.ResumeLayout(false);
            ((ISupportInitialize)(uipManualView)).EndInit();
            uipManualView.ResumeLayout(false);
            uipManualViewContainer.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ((ISupportInitialize)(uipIntervalView)).EndInit();
            uipIntervalView.ResumeLayout(false);
            uipIntervalViewContainer.ResumeLayout(false);
            uipIntervalViewContainer.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            statusBar.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
