using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Janus.Windows.GridEX;

using Vista.Controller;
using Vista.Diagnostics;
using Vista.HAL;
using Vista.HAL.Cricket;
using Vista.HAL.Spider;
using Vista.IO.USB;
using Vista.SystemManager.Net;

namespace Vista.Controls.Diagnostics.LLDiag {
	public partial class MainForm : Form {
		private const string scriptExtension = ".script";
		private const string viewExtension = ".view";

		private string appPath;
		private string scriptPath;
		private string viewPath;

		LLDiagConfig config;

		Thread scriptProcessorThread;
		Thread usbLoopbackThread;
		
		readonly string viewFileFilter = "View Files (*.view)|*.view|All Files (*.*)|*.*";
		private const string scriptFileFilter = "Script Files (*.script)|*.script|All Files (*.*)|*.*";

		/// <summary>
		/// Auto-reset events wake one worker per signal and reset themselves, so each request runs
		/// once.
		/// </summary>
		AutoResetEvent processScriptEvent = new AutoResetEvent(false);
		Stack upScripts = new Stack();
		AutoResetEvent usbLoopbackEvent = new AutoResetEvent(false);

		string topScript = string.Empty;
		string curScript = string.Empty;
		string lastView = string.Empty;
		/// <summary>
		/// Default number of loopback passes.
		/// </summary>
		int loopbackCount = 100;
		List<ScriptElement> runningElements = new List<ScriptElement>();

		protected List<PendingTransaction> pendingTransactions = new List<PendingTransaction>();
		SortedList scripts = new SortedList();
		ListView mouseDownView;

		public event EventHandler ViewFrameOrPortUpdated;
		protected void onViewFrameOrPortUpdated(EventArgs e) {
			if (ViewFrameOrPortUpdated != null) ViewFrameOrPortUpdated(this, e);
			updateStatusBar();
		}

		protected bool useScriptTransactions {
			get {
                // Reads the checkbox on the UI thread when called from a worker; before the handle
                // exists Invoke cannot run, so the value is read directly.
                if (InvokeRequired && Created) {
                    return (bool)Invoke(new BoolHandler(() => { return chkScriptTransactions.Checked; }));
                } else {
                    return chkScriptTransactions.Checked;
                }
			}
		}

		private IUSBInterface usb;
		private bool? isUSBConnected = null;
		public bool? IsUSBConnected {
			get { return isUSBConnected; }
			protected set {
				// Only a real change repaints the indicator; null maps to yellow, true to green
				// and false to red.
				if (isUSBConnected != value) {
					isUSBConnected = value;
					Color c;
					if (!isUSBConnected.HasValue) {
						c = Color.Yellow;
					} else if (isUSBConnected == true) {
						c = Color.Green;
					} else {
						//Disconnected
						c = Color.Red;
					}

					usbConnected.BackColor = c;
				}
			}
		}

		/// <summary>
		/// Seeded from the millisecond part of the clock, so the seed is only 0 to 999.
		/// </summary>
		Random random = new Random(DateTime.Now.Millisecond);
		
		int scriptCurItem = 0;
		TreeNode startNode = null;
		TreeNode topNode;

		int inputSlotId;
		/// <summary>
		/// FrameId and InputSlotId share one backing field, so setting either raises the update
		/// event once.
		/// </summary>
		public int FrameId { get { return InputSlotId; } set { InputSlotId = value; } }
		public int InputSlotId {
			get { return inputSlotId; }
			set {
				// Setting an equal value raises nothing, so bound controls do not loop on the
				// OnPropertyChanged bindings.
				if (inputSlotId != value) {
					inputSlotId = value;
					onViewFrameOrPortUpdated(EventArgs.Empty);
				}
			}
		}
		
		int inputPortId = 1;
		public int InputPortId {
			get { return inputPortId; }
			set {
				if (inputPortId != value) {
					inputPortId = value;
					onViewFrameOrPortUpdated(EventArgs.Empty);
				}
			}
		}

		int outputSlotId;
		public int OutputSlotId {
			get { return outputSlotId; }
			set {
				if (outputSlotId != value) {
					outputSlotId = value;
					onViewFrameOrPortUpdated(EventArgs.Empty);
				}
			}
		}

		int outputPortId = 2;
		public int OutputPortId {
			get { return outputPortId; }
			set {
				if (outputPortId != value) {
					outputPortId = value;
					onViewFrameOrPortUpdated(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// A convenience method to get and set the InputPortId for joint use
		/// of the FrameId and ControllerPortId properties.
		/// </summary>
		public int ControllerPortId {
			// Shares inputPortId with InputPortId; both raise the same update event and status bar
			// refresh.
			get { return inputPortId; }
			set {
				if (inputPortId != value) {
					inputPortId = value;
					onViewFrameOrPortUpdated(EventArgs.Empty);
				}
			}
		}

		private bool viewPortFollow {
			get { return config.ViewFollowsPort; }
			set { config.ViewFollowsPort = value; }
		}

		private bool viewFrameFollow {
			get { return config.ViewFollowsFrame; }
			set { config.ViewFollowsFrame = value; }
		}

		/// <summary>
		/// Limits depend on the connected device class; an unknown or null device falls back to 8.
		/// </summary>
		private int maxPortNumber {
			get {
				if (usb is SpiderUSB) return 8;
				if (usb is CricketUSB) return 15;
				if (usb is Vista.Controller.ControllerUSB) return 24;

				return 8;
			}
		}

		/// <summary>
		/// Controller devices expose a single frame; unknown or null devices fall back to 8.
		/// </summary>
		private int maxFrameCount {
			get {
				if (usb is SpiderUSB) return 13;
				if (usb is CricketUSB) return 16;
				if (usb is Vista.Controller.ControllerUSB) return 1;

				return 8;
			}
		}

		/// <summary>
		/// A way to easily get the FrameID for the device we are working with.
		/// 
		/// For Spider and Controller, this will always be less than the portId for
		/// consistency. For Cricket, the slot for the type will be returned.
		/// </summary>
		/// <param name="type">The device type in use for this method call</param>
		/// <returns></returns>
		protected int getViewFrameId(ModuleType type) {
			// Returns -1 for an unknown device, or for a Cricket module type other than Type420 or
			// Type510; callers must treat -1 as no frame.
			if (usb is Vista.Controller.ControllerUSB) {
				return 0;
			}
			if (usb is SpiderUSB) {
				return FrameId;
			}
			if (usb is CricketUSB) {
				if (type == ModuleType.Type420) {
					return OutputSlotId;
				} else if (type == ModuleType.Type510) {
					return InputSlotId;
				}
			}

			return -1;
		}

		protected int getViewFrameId(ViewElement ve) { return getViewFrameId(ve.Type); }

		public MainForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			updateViewIntervalTimer();

			DataElementForm.SaveClicked += new DataElementHandler(DataElementForm_SaveClicked);
			DataElementArrayForm.SaveClicked += new DataElementArrayHandler(DataElementArrayForm_SaveClicked);
		}

		private void MainForm_Load(object sender, EventArgs e) {
			try {
				// Bindings use OnPropertyChanged so each spinner change goes straight into the
				// property and fires the frame/port update.
				udCricketInputSlot.DataBindings.Add("Value", this, "InputSlotID", false, DataSourceUpdateMode.OnPropertyChanged);
				udCricketInputPort.DataBindings.Add("Value", this, "InputPortID", false, DataSourceUpdateMode.OnPropertyChanged);
				udCricketOutputSlot.DataBindings.Add("Value", this, "OutputSlotID", false, DataSourceUpdateMode.OnPropertyChanged);
				udCricketOutputPort.DataBindings.Add("Value", this, "OutputPortID", false, DataSourceUpdateMode.OnPropertyChanged);

				updateStatusBar();

				// Values are pushed again because the properties skip unchanged values; this
				// forces the initial state to match the spinners.
				InputSlotId = (int)udCricketInputSlot.Value;
				OutputSlotId = (int)udCricketOutputSlot.Value;

				InputPortId = (int)udCricketInputPort.Value;
				OutputPortId = (int)udCricketOutputPort.Value;
			} catch (Exception ex) {
				TraceQueue.Trace("Exception in load: " + ex.Message, TracingLevel.Error, this);
			}
		}

		public void Startup(IUSBInterface usb) {
			alertViewer.Startup(null);

			// This creates the base path for LLDiag and Device-specific data.
			string type = usb == null ? string.Empty : usb.GetType().Name;
			string dataPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "LLDiag");
			appPath = Path.Combine(dataPath, type);
			scriptPath = Path.Combine(appPath, "Scripts");
			viewPath = Path.Combine(appPath, "View");

			if (!Directory.Exists(appPath)) Directory.CreateDirectory(appPath);
			if (!Directory.Exists(scriptPath)) Directory.CreateDirectory(scriptPath);
			if (!Directory.Exists(viewPath)) Directory.CreateDirectory(viewPath);

			// Must run after scriptPath, viewPath and appPath are set and created, since the old
			// files are moved into them.
			checkForFilesInOldDataPath();

			TraceQueue.Trace("Creating LLDiag Config", TracingLevel.Verbose, this);
			config = new LLDiagConfig();

			fileLoadDataFile(null, null);

			// populate the modules, check the registry use each module name as the key
			listModules.Items.Clear();
			// Every ModuleType name becomes a list item whose Tag holds that type's register map
			// list from config.
			string[] moduleNames = Enum.GetNames(typeof(ModuleType));
			foreach (string name in moduleNames) {
				ListViewItem lvi = listModules.Items.Add(name);
				ModuleType t = (ModuleType)Enum.Parse(typeof(ModuleType), name);
				lvi.Tag = config.GetRegMaps(t);
			}

			// update states and status
			curScript = "Master";
			topScript = "Master";

			// kick off the processing thread
			scriptProcessorThread = new Thread(scriptProcessorEntry);
			scriptProcessorThread.IsBackground = true;
			scriptProcessorThread.Name = "LLDiag Script Processor Thread";
			scriptProcessorThread.Priority = ThreadPriority.BelowNormal;
			scriptProcessorThread.Start();

			// usb is assigned after the script thread has already started, so that thread can
			// observe a null usb for a short time.
			this.usb = usb;
			// A null device leaves the state unknown, shown as yellow; otherwise green or red
			// follows the device's connected flag.
			IsUSBConnected = usb == null ? (bool?)null : usb.IsConnected;

			// kick off the usbLoopbackThread
			usbLoopbackThread = new Thread(loopbackEntry);
			usbLoopbackThread.IsBackground = true;
			usbLoopbackThread.Name = "USB Loopback Thread";
			usbLoopbackThread.Priority = ThreadPriority.Normal;
			usbLoopbackThread.Start();

			// update the scipt tree and list
			updateScriptTree();
			updateScriptList();

			// load the default view
			loadDefaultView();

			// disk i/o is complete, update the reg map and data element lists
			updateRegMaps();
			updateDataElements();

			// finish up
			updatePopupButton();

			// follow frame/port by default
			menuViewPortFollow.Checked = true;
			menuFramePortFollow.Checked = true;

			// We need to be able to show CricketUSB and SpiderUSB, but if we're iside Spider, we only want to show SpiderUSB
			menuSpyderUSB.Visible = this.usb is SpiderUSB;
			// Cricket menus are shown for Spider devices as well, while the Spider and Controller
			// menus appear only for their own device type.
			menuCricketUSB.Visible = this.usb is CricketUSB || this.usb is SpiderUSB;
			menuControllerUSB.Visible = this.usb is Vista.Controller.ControllerUSB;
			menuLoopback.Enabled = this.usb is IUSBLoopback;

			// The response timeout and title need a device; with none the defaults stay.
			if (usb != null) {
				setUSBResponseTimeout(config.USBTimeout);
				Text = string.Format("Vista USB Diagnostics ({0}) Version {1}", usb.GetType().Name.Replace("USB", string.Empty), usb.FWVersion);
			}
		}
		
		protected override void Dispose(bool disposing) {
			// Data and scripts are saved on every dispose call, including the finalizer path where
			// disposing is false.
			fileSaveDataFile(null, null);
			saveAllScripts(null, null);

			if (usb is SpiderUSB) {
				SpiderUSB s = usb as SpiderUSB;

				// Interrupt monitoring is switched back on for a Spider device when closing if it
				// was left off.
				if (!s.ProcessInterrupts) {
					s.StartInterruptMonitor();
				}
			}

			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		protected void checkForFilesInOldDataPath() {
			string baseDir = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "LLDiag");
			string scriptsDir = Path.Combine(baseDir, "Scripts");
			string viewsDir = Path.Combine(baseDir, "View");
			bool move = false;

			// The base LLDiag folder is checked for loose files only, not subfolders, because the
			// per-device folders now live under it and would otherwise always trigger the prompt.
			if ((Directory.Exists(scriptsDir) && Directory.GetFiles(scriptsDir).Length > 0) ||
				(Directory.Exists(viewsDir) && Directory.GetFiles(viewsDir).Length > 0) ||
				(Directory.Exists(baseDir) && Directory.GetFiles(baseDir).Length > 0))
			{
				string message = "Script and/or view files were found outside of the LLDiag data root, ";
				message += "which need to be moved before they will be available in LLDiag.";
				message += "\r\n\r\nWould you like to move these files now?";
				if (MessageBox.Show(message, "Data Update Required", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
					move = true;
				}
			}

			if (move) {
				try {
					moveFilesInDirectory(scriptsDir, scriptPath);
					moveFilesInDirectory(viewsDir, viewPath);
					// The base folder is moved last so its Scripts and View subfolders are emptied
					// and deleted first, which lets the base folder's own files move without
					// conflict.
					moveFilesInDirectory(baseDir, appPath);

					MessageBox.Show("Files were updated successfully", "Success", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				} catch (Exception ex) {
					MessageBox.Show("One or more errors were encountered during the update:\r\n\r\n" + ex.Message, "Error(s) updating", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		protected void moveFilesInDirectory(string sourceDirectory, string destinationDirectory) {
			if (!Directory.Exists(destinationDirectory)) Directory.CreateDirectory(destinationDirectory);

			if (Directory.Exists(sourceDirectory)) {
				string path;
				foreach (string file in Directory.GetFiles(sourceDirectory)) {
					path = Path.Combine(destinationDirectory, Path.GetFileName(file));
					// Copy with overwrite then delete, rather than File.Move, so a file of the
					// same name already in the device folder is replaced instead of throwing.
					File.Copy(file, path, true);
					File.Delete(file);
				}

				// The source folder is removed only when it is left with no files and no
				// subfolders; the base LLDiag folder normally still holds the device folders, so
				// it stays.
				if ((Directory.GetFiles(sourceDirectory).Length == 0) &&
					(Directory.GetDirectories(sourceDirectory).Length == 0))
				{
					Directory.Delete(sourceDirectory);
				}
			}
		}

		private void listModules_SelectedIndexChanged(object sender, EventArgs e) {
			listDataElements.Items.Clear();
			updateRegMaps();
		}

		/// <summary>
		/// Try to get the ModuleType for the ListViewItem currently selected
		/// </summary>
		private ModuleType moduleType {
			get {
				// With nothing selected this is ModuleType value 0, so the register maps listed
				// are those of that type.
				ModuleType ret = 0;
				if (listModules.SelectedIndices.Count > 0) {
					int idx = listModules.SelectedIndices[0];
					ret = (ModuleType)Enum.Parse(typeof(ModuleType),
						listModules.SelectedItems[0].Text);
				}
				return ret;
			}
		}

		/// <summary>
		/// Get the selected RegMap in the RegMap list
		/// </summary>
		private RegMap regMap {
			get {
				if (listRegMap.SelectedItems.Count > 0 && listRegMap.SelectedItems[0].Tag != null)
					return (RegMap)listRegMap.SelectedItems[0].Tag;
				return null;
			}
		}

		/// <summary>
		/// Update the RegMap list
		/// </summary>
		private void updateRegMaps() {
			listRegMap.Items.Clear();
			// The register maps are listed in the SortedList key order, which deleteRegMap depends
			// on for index removal.
			SortedList rms = config.GetRegMaps(moduleType);
			foreach (RegMap rm in rms.Values) {
				addRegMapItem(rm);
			}
		}

		private void refreshRegMapItem(ListViewItem lvi) {
			// A null item or one with no Tag is detached from its list here; the ListView check
			// below then returns early because a removed item no longer belongs to listRegMap.
			if (lvi == null || lvi.Tag == null) lvi.Remove();
			if (lvi.ListView != listRegMap) return;

			RegMap rm = (RegMap)lvi.Tag;
			lvi.Text = rm.Name;
			lvi.SubItems[1].Text = rm.PktType.ToString();
		}

		private void addRegMapItem(RegMap rm) {
			ListViewItem lvi = listRegMap.Items.Add(rm.Name);
			lvi.Tag = rm;
			lvi.SubItems.Add(rm.PktType.ToString());
		}

		private void addRegMap(object sender, EventArgs e) {
			RegMapForm f = new RegMapForm(new RegMap());
			if (f.ShowDialog() == DialogResult.OK) {
				SortedList l = config.GetRegMaps(moduleType);
				// The new map takes the next ID from config as its key, so it sorts to the end and
				// keeps the list and view indices aligned.
				l.Add(config.GetNextID(l), f.RM);
				addRegMapItem(f.RM);
			}
		}


		private void deleteRegMap(object sender, EventArgs e) {
			Stack s = new Stack();
			foreach (ListViewItem lvi in listRegMap.SelectedItems) {
				s.Push(lvi);
			}
			SortedList l = config.GetRegMaps(moduleType);
			while (s.Count > 0) {
				ListViewItem lvi = (ListViewItem)s.Pop();
				// Selected items are pushed onto a stack and popped so removal runs from the
				// highest index down; each removal shifts later indices, so going upward would
				// drop the wrong entries. This relies on the SortedList order matching the list
				// view order built by updateRegMaps.
				l.RemoveAt(lvi.Index);
				listRegMap.Items.Remove(lvi);
			}
		}

		private void listRegMap_SelectedIndexChanged(object sender, EventArgs e) {
			updateDataElements();
		}

		private RegMap getSelectedRegMap() {			
			if (listRegMap.SelectedItems.Count == 0)
				return null;

			return (RegMap)listRegMap.SelectedItems[0].Tag;
		}

		private MenuItem menuAddBreakPoint;
		private MenuItem menuItem97;
		private MenuItem menuView;
		private MenuItem menuClear;
		private MenuItem menuViewDecimal;
		private MenuItem menuMasterMode;
		private MenuItem menuHighSpeed;
		private Panel usbConnected;
		private MenuItem menuResetUSB;
		private MenuItem menuViewPortFollow;
		private MenuItem menuViewHex;
		private MenuItem menuProcessInterrupts;
		private MenuItem menuDisableMainBoot;
		private MenuItem menuItem6;
		private MenuItem menuItem9;
		private MenuItem menuItem10;
		private MenuItem menuItem11;
		private MenuItem menuItem12;
		private MenuItem menuItem15;
		private MenuItem menuItem26;
		private MenuItem menuItem56;
		private MenuItem menuItem75;
		private MenuItem menuItem77;
		private MenuItem menuVerbose;
		private MenuItem menuViewHeader;
		private MenuItem menuQueryModules;
		private MenuItem menuInitializeIdentAndStatus;
		private MenuItem menuItem95;
		private MenuItem menuControllerUSB;
		private MenuItem menuConFPGADone;
		private MenuItem menuSpyderUSB;
		private MenuItem menuUSB;
		private MenuItem menuBurnProm;
		private MenuItem menuVerifyProm;
		private MenuItem menuConsoleIPTester;
		private MenuItem menuChannel0PacketEditor;
		private MenuItem menuBurn8051Proms;
		private Janus.Windows.UI.Dock.UIPanelManager panelMgr;
		private Janus.Windows.UI.Dock.UIPanelGroup uipDataElements;
		private Janus.Windows.UI.Dock.UIPanelGroup uipScript;
		private Janus.Windows.UI.Dock.UIPanel uipScripts;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipScriptsContainer;
		private Janus.Windows.UI.Dock.UIPanel uipAlertViewer;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipAlertViewerContainer;
		private Janus.Windows.UI.Dock.UIPanel uipModules;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipModulesContainer;
		private Janus.Windows.UI.Dock.UIPanel uipBitmap;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipBitmapContainer;
		private Splitter splitter2;
		private Panel panel3;
		private Splitter splitter3;
		private MenuItem menuBurnSpyderProm;
		private MenuItem menuItem8;
		private MenuItem menuLoopbackFPGA;
		private MenuItem menuLoopback8051;
		private AlertViewer alertViewer;
		private Janus.Windows.UI.Dock.UIPanel uipRegMaps;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipRegMapsContainer;
		private Janus.Windows.GridEX.GridEX regMapGrid;
		private LLDiagData ds;
		private BackgroundWorker scriptProcessor;
		private Janus.Windows.UI.Dock.UIPanelGroup uipViewPanels;
		private Janus.Windows.UI.Dock.UIPanel uipManualView;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipManualViewContainer;
		private Janus.Windows.UI.Dock.UIPanel uipIntervalView;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer uipIntervalViewContainer;
		private ListView listViewElements;
		private ColumnHeader viewColType;
		private ColumnHeader viewColRegMap;
		private ColumnHeader viewColPort;
		private ColumnHeader viewColName;
		private ColumnHeader viewColValue;
		private Panel panel2;
		private Button loadView;
		private Button saveViewAs;
		private Button readView;
		private Button clearView;
		private ToolStrip toolStrip1;
		private ToolStripButton btnIntervalEnabled;
		private ListView listViewAutoElements;
		private ColumnHeader view2ColType;
		private ColumnHeader view2ColRegMap;
		private ColumnHeader view2ColPort;
		private ColumnHeader view2ColName;
		private ColumnHeader view2ColValue;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripLabel toolStripLabel2;
		private ToolStripTextBox txtViewInterval;
		private ColumnHeader colScriptType;
		private ColumnHeader colScriptRegMap;
		private ColumnHeader colScriptName;
		private ColumnHeader colScriptValue;
		private ColumnHeader colScriptPort;
		private Button bnPopup;
		private MenuItem exit;
		private MenuItem menuSimulateInterrupt;
		private MenuItem menuHWLoopbackMode;
		private MenuItem menuRenumerate;
		private MenuItem menuClearInPackets;
		private MenuItem menuContinuous;
		private MenuItem menuDCMReset;
		private MenuItem menuDCMLocked;
		private MenuItem menuLoopbackSingle;
		private MenuItem menuLoopback100;
		private MenuItem menuLoopback1000;
		private ListView listModules;
		private ColumnHeader columnHeader1;
		private ListView listRegMap;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;
		private ColumnHeader columnHeader4;
		private ColumnHeader columnHeader5;
		private ContextMenu cmRegMaps;
		private MenuItem menuItem1;
		private MenuItem menuItem2;
		private ContextMenu cmElements;
		private MenuItem menuItem3;
		private MenuItem menuItem4;
		private MainMenu mainMenu1;
		private MenuItem menuItem5;
		private ListView listDataElements;
		private ContextMenu cmView;
		private MenuItem contextMenuViewAdd;
		private MenuItem contextMenuViewDelete;
		private MenuItem cmViewPort;
		private MenuItem contextMenuViewPortPlaceholder;
		private ListView listScript;
		private TreeView tree;
		private ContextMenu cmScriptElements;
		private MenuItem menuItem39;
		private MenuItem cmScriptElementDelete;
		private MenuItem cmScriptInputPort;
		private MenuItem contextMenuScriptInputPlaceHolder;
		private MenuItem menuItem53;
		private ContextMenu cmScript;
		private MenuItem menuItem34;
		private MenuItem menuItem35;
		private Button loadScriptFile;
		private Button clearScript;
		private Button button1;
		private ColumnHeader columnHeader16;
		private Button saveAllScriptsInTree;
		private ImageList scriptImages;
		private ToolBar tbScript;
		private ToolBarButton tbbnPopUp;
		private ToolBarButton tbbnStepInto;
		private ToolBarButton tbbnStepOver;
		private ToolBarButton tbbnRun;
		private MenuItem menuItem27;
		private MenuItem menuItem28;
		private MenuItem cmScriptOutputPort;
		private MenuItem menuItem30;
		private MenuItem contextMenuScriptOutputPlaceHolder;
		private IContainer components;
		private ColumnHeader viewColFrame;
		private MenuItem menuLoopback;
		private MenuItem menuCricketInterfaceReady;
		private MenuItem menuCricketInterfaceReset;
		private MenuItem cricketPortC;
		private MenuItem cricketPortCBit8;
		private MenuItem cricketPortCBit7;
		private MenuItem cricketPortCBit6;
		private MenuItem cricketPortCBit5;
		private MenuItem cricketPortCBit4;
		private MenuItem cricketPortCBit3;
		private MenuItem cricketPortCBit2;
		private MenuItem cricketPortCBit1;
		private ColumnHeader view2ColFrame;
		private System.Windows.Forms.Timer viewIntervalTimer;
		private Panel pnlViewUpdate;
		private MenuItem menuCricketUSB;
		private Janus.Windows.UI.StatusBar.UIStatusBar statusBar;
		private MenuItem menuFramePortFollow;
		private MenuItem cmViewFrame;
		private MenuItem contextMenuViewFramePlaceholder;
		private ColumnHeader colScriptFrame;
		private MenuItem cmScriptInputFrame;
		private MenuItem menuItem13;
		private MenuItem cmScriptOutputFrame;
		private MenuItem menuItem16;
		private MenuItem menuItem7;
		private MenuItem menuItem14;
		private NumericUpDown udCricketInputPort;
		private NumericUpDown udCricketOutputSlot;
		private NumericUpDown udCricketInputSlot;
		private NumericUpDown udCricketOutputPort;
		private MenuItem menuAddDataElementArray;
		private MenuItem menuItem17;
		private MenuItem menuCricketFlashProgrammer;
		private MenuItem menuCricketQueryModules;
		private MenuItem menuCricketQueryModulesPlaceholder;
		private MenuItem menuCricketRestartInterface;
		private CheckBox chkScriptTransactions;
		private MenuItem menuItem18;
		private MenuItem menuLoopbackInputSlot;
		private MenuItem menuLoopbackOutputSlot;
		private MenuItem menuItem19;
		private MenuItem menuAdjustElementOffset;
		private MenuItem menuCricketFlashVersionFile;
		private MenuItem menuLoopbackMultiple;
		private MenuItem menuLoopbackDataIO;
		private MenuItem menuItem20;
		private MenuItem menuLoopbackSetDataIOLocation;
		private MenuItem menuCricketFlashReader;
		private MenuItem menuCricketSafetyFlash;
		private MenuItem menuItem22;
		private MenuItem menuItem21;
		private MenuItem menuViewCopy;
		private MenuItem menuViewInterruptData;
	}
}
