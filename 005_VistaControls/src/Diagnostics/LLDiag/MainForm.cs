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
using System.Text;
using Vista.Runtime.Serialization;
using System.Data;
using Janus.Windows.UI;
using Janus.Windows.UI.StatusBar;
using Vista.SystemManager;
using Vista.IO;
using DevAge.Drawing;
using FenvoRix;

namespace Vista.Controls.Diagnostics.LLDiag {
	public partial class MainForm : Form {
		/// <summary>
		/// Appended to a bare script name to build its file path under scriptPath; names in the
		/// scripts cache, the tree and curScript carry no extension.
		/// </summary>
		private const string scriptExtension = ".script";
		private const string viewExtension = ".view";

		/// <summary>
		/// Set in Startup to an LLDiag folder beside the executable plus the USB type name, for
		/// example LLDiag\CricketUSB; the config file, Scripts and View folders all live under it,
		/// and with a null usb it is the LLDiag folder itself.
		/// </summary>
		private string appPath;
		private string scriptPath;
		private string viewPath;

		/// <summary>
		/// Created in Startup and filled from LLDiagConfig.xml; it holds the register maps per
		/// module type, column widths, the follow flags, the hex/decimal choice and the loopback
		/// settings, and is written back on Dispose and after data element edits.
		/// </summary>
		LLDiagConfig config;

		/// <summary>
		/// Waits on processScriptEvent and runs the current script list when released by the run
		/// handler; it is a background thread, so it does not keep the process alive.
		/// </summary>
		Thread scriptProcessorThread;
		/// <summary>
		/// Waits on usbLoopbackEvent and runs loopbackCount iterations per pass; it returns at once
		/// when the device lacks the loopback interface.
		/// </summary>
		Thread usbLoopbackThread;
		
		/// <summary>
		/// Shared by the load and save view dialogs; only files with viewExtension are listed by
		/// default.
		/// </summary>
		readonly string viewFileFilter = "View Files (*.view)|*.view|All Files (*.*)|*.*";
		private const string scriptFileFilter = "Script Files (*.script)|*.script|All Files (*.*)|*.*";

		/// <summary>
		/// Auto-reset, so each Set releases one pass of scriptProcessorEntry; several Sets made
		/// while a pass is running leave the event signalled once, giving at most one more pass.
		/// </summary>
		AutoResetEvent processScriptEvent = new AutoResetEvent(false);
		/// <summary>
		/// Holds PopUpScript records (script name, row index) pushed by step-into on an inline
		/// element and popped when stepping runs off the end of a script or the pop-up button is
		/// used; a click on the tree empties it.
		/// </summary>
		Stack upScripts = new Stack();
		AutoResetEvent usbLoopbackEvent = new AutoResetEvent(false);

		/// <summary>
		/// topScript names the root of the script tree and curScript the script shown in
		/// listScript; both start as Master in Startup and change with tree selection, step-into,
		/// inline double-clicks, load and Save As.
		/// </summary>
		string topScript = string.Empty;
		string curScript = string.Empty;
		/// <summary>
		/// Name of the last loaded view, offered as the default file name by Save View As.
		/// </summary>
		string lastView = string.Empty;
		/// <summary>
		/// Iterations per loopback pass; the 100 and 1000 menu items set it just before signalling
		/// the loopback thread, which reads it when the pass starts and in its summary.
		/// </summary>
		int loopbackCount = 100;
		/// <summary>
		/// Script elements from the selected row to the end, copied by runScript on the UI thread
		/// and consumed by scriptProcessor_DoWork on the worker thread.
		/// </summary>
		List<ScriptElement> runningElements = new List<ScriptElement>();

		/// <summary>
		/// Batched pokes, one entry per distinct frame, port and RegMap; filled by runScriptElement
		/// while script transactions are enabled and written out by flushPendingTransactions.
		/// </summary>
		protected List<PendingTransaction> pendingTransactions = new List<PendingTransaction>();
		/// <summary>
		/// Cache of Script objects keyed by name; getScript fills it from disk or creates an empty
		/// script, and saveAllScripts writes every cached entry back.
		/// </summary>
		SortedList scripts = new SortedList();
		/// <summary>
		/// The view list last pressed with the mouse; context-menu handlers, whose sender is a
		/// MenuItem, use it to know which view list they act on.
		/// </summary>
		ListView mouseDownView;

		public event EventHandler ViewFrameOrPortUpdated;
		/// <summary>
		/// Raised by the slot and port setters, which call it only when the value actually changes;
		/// it also refreshes the status bar ranges and panels.
		/// </summary>
		protected void onViewFrameOrPortUpdated(EventArgs e) {
			if (ViewFrameOrPortUpdated != null) ViewFrameOrPortUpdated(this, e);
			updateStatusBar();
		}

		/// <summary>
		/// Read by runScriptElement on worker threads, so the checkbox is read through Invoke once
		/// the handle exists; before the form is created it reads the checkbox directly.
		/// </summary>
		protected bool useScriptTransactions {
			get {
                if (InvokeRequired && Created) {
                    // Invoke blocks the worker until the UI thread has run the delegate and
                    // returns its boxed bool.
                    return (bool)Invoke(new BoolHandler(() => { return chkScriptTransactions.Checked; }));
                } else {
                    return chkScriptTransactions.Checked;
                }
			}
		}

		/// <summary>
		/// The device interface passed to Startup; it may be null, and many handlers return early
		/// or skip the transfer in that case.
		/// </summary>
		private IUSBInterface usb;
		private bool? isUSBConnected = null;
		/// <summary>
		/// Tri-state connection flag shown on the usbConnected panel: null means no interface
		/// (yellow), true connected (green), false disconnected (red); the panel is repainted only
		/// when the value changes.
		/// </summary>
		public bool? IsUSBConnected {
			get { return isUSBConnected; }
			protected set {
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
		/// Seeded with the current millisecond, so each run gives different random payloads for the
		/// DataIO loopback test.
		/// </summary>
		Random random = new Random(DateTime.Now.Millisecond);
		
		/// <summary>
		/// Start row of the last runScript call, the selected row or 0.
		/// </summary>
		int scriptCurItem = 0;
		/// <summary>
		/// Node that updateNodeSelected starts its search from; set by tree selection and by
		/// addInline, and replaced by the first root node when null.
		/// </summary>
		TreeNode startNode = null;
		TreeNode topNode;

		int inputSlotId;
		/// <summary>
		/// Alias for InputSlotId, so on Spider the frame used by views and scripts is the value of
		/// the input-slot updown.
		/// </summary>
		public int FrameId { get { return InputSlotId; } set { InputSlotId = value; } }
		/// <summary>
		/// Bound two-way to udCricketInputSlot in MainForm_Load; the setter raises
		/// ViewFrameOrPortUpdated only when the value differs, so setting the same value back
		/// through the binding fires nothing.
		/// </summary>
		public int InputSlotId {
			get { return inputSlotId; }
			set {
				if (inputSlotId != value) {
					inputSlotId = value;
					onViewFrameOrPortUpdated(EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Starts at 1, and OutputPortId at 2; MainForm_Load then copies the updown values in,
		/// which raises the event for each one that differs.
		/// </summary>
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
			// Reads and writes the same backing field as InputPortId, so the controller port and
			// the input port are always the same value.
			get { return inputPortId; }
			set {
				if (inputPortId != value) {
					inputPortId = value;
					onViewFrameOrPortUpdated(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Kept in config, so the choice is saved with it; while true, each view refresh overwrites
		/// a view element's port with getScriptPort for its module type.
		/// </summary>
		private bool viewPortFollow {
			get { return config.ViewFollowsPort; }
			set { config.ViewFollowsPort = value; }
		}

		/// <summary>
		/// Kept in config; while true, each view refresh overwrites a view element's frame with
		/// getScriptFrame for its module type.
		/// </summary>
		private bool viewFrameFollow {
			get { return config.ViewFollowsFrame; }
			set { config.ViewFollowsFrame = value; }
		}

		/// <summary>
		/// Highest port number for the connected device type, used as the port updown maximum; the
		/// port menus list 0 through this value, so Cricket's 15 gives 16 items. An unknown or null
		/// interface falls back to 8.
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
		/// Number of frames or slots for the device type; the frame menus list 0 through count
		/// minus one and the status bar uses count minus one as the default slot maximum, so a
		/// Controller offers only frame 0.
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
			// Controller is fixed at frame 0 and Spider uses FrameId; Cricket chooses the output
			// slot for Type420 and the input slot for Type510. Any other device or module type
			// falls through to -1.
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

		/// <summary>
		/// Only the element's module type is used; the FrameID stored on the view element plays no
		/// part here.
		/// </summary>
		protected int getViewFrameId(ViewElement ve) { return getViewFrameId(ve.Type); }

		/// <summary>
		/// Only designer setup happens here; usb, config and paths stay unset until Startup is
		/// called.
		/// </summary>
		public MainForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs before the handle exists, so InvokeRequired is false and the interval text and
			// enabled state are applied directly to the timer.
			updateViewIntervalTimer();

			// SaveClicked is reached through the form type, so the handler sits on a static event
			// and every MainForm instance created receives each save from the data element
			// dialogs.
			DataElementForm.SaveClicked += new DataElementHandler(DataElementForm_SaveClicked);
			DataElementArrayForm.SaveClicked += new DataElementArrayHandler(DataElementArrayForm_SaveClicked);
		}

		/// <summary>
		/// Binds the four status-bar updowns to the slot and port properties with
		/// OnPropertyChanged, so a spin updates the property at once and the property setters raise
		/// ViewFrameOrPortUpdated.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e) {
			try {
				udCricketInputSlot.DataBindings.Add("Value", this, "InputSlotID", false, DataSourceUpdateMode.OnPropertyChanged);
				udCricketInputPort.DataBindings.Add("Value", this, "InputPortID", false, DataSourceUpdateMode.OnPropertyChanged);
				udCricketOutputSlot.DataBindings.Add("Value", this, "OutputSlotID", false, DataSourceUpdateMode.OnPropertyChanged);
				udCricketOutputPort.DataBindings.Add("Value", this, "OutputPortID", false, DataSourceUpdateMode.OnPropertyChanged);

				// Sets the updown ranges for the device first, so the values copied below are the
				// ones already clamped to those ranges.
				updateStatusBar();

				// Copies the current updown values into the properties; each setter only fires
				// when the value differs from the field's default (slot 0, input port 1, output
				// port 2).
				InputSlotId = (int)udCricketInputSlot.Value;
				OutputSlotId = (int)udCricketOutputSlot.Value;

				InputPortId = (int)udCricketInputPort.Value;
				OutputPortId = (int)udCricketOutputPort.Value;
			} catch (Exception ex) {
				// Any failure here is traced and the form keeps running, possibly with only some
				// bindings in place.
				TraceQueue.Trace("Exception in load: " + ex.Message, TracingLevel.Error, this);
			}
		}

		/// <summary>
		/// Must be called once after construction. It fixes paths, migrates old files, loads
		/// config, lists module types, starts both threads, stores usb, builds the script tree and
		/// list, loads Default.view, fills the register map list and sets the menus and the title.
		/// A null usb is accepted and leaves USB features idle.
		/// </summary>
		public void Startup(IUSBInterface usb) {
			alertViewer.Startup(null);

			// This creates the base path for LLDiag and Device-specific data.
			string type = usb == null ? string.Empty : usb.GetType().Name;
			string dataPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "LLDiag");
			appPath = Path.Combine(dataPath, type);
			scriptPath = Path.Combine(appPath, "Scripts");
			viewPath = Path.Combine(appPath, "View");

			// All three folders are created up front, so later file dialogs and saves can assume
			// they exist.
			if (!Directory.Exists(appPath)) Directory.CreateDirectory(appPath);
			if (!Directory.Exists(scriptPath)) Directory.CreateDirectory(scriptPath);
			if (!Directory.Exists(viewPath)) Directory.CreateDirectory(viewPath);

			// Skipped for a null usb because appPath is then the old LLDiag folder itself, and
			// moving its files would target the same place.
			if (type.Length > 0) checkForFilesInOldDataPath();

			TraceQueue.Trace("Creating LLDiag Config", TracingLevel.Success, this);
			// The config is replaced before fileLoadDataFile so that it loads into a fresh object
			// and applies the saved widths to the lists.
			config = new LLDiagConfig();

			fileLoadDataFile(null, null);

			// populate the modules, check the registry use each module name as the key
			listModules.Items.Clear();
			// Each enum name is parsed back to its value so the list text can later be parsed
			// again by the moduleType property.
			string[] moduleNames = Enum.GetNames(typeof(ModuleType));
			foreach (string name in moduleNames) {
				ModuleType t = (ModuleType)Enum.Parse(typeof(ModuleType), name);
				// Only types that own register maps are listed: None and the script targets
				// (Common, Source, ...) have none, and GetRegMaps refuses them.
				SortedList maps;
				try { maps = config.GetRegMaps(t); } catch (NotSupportedException) { continue; }
				ListViewItem lvi = listModules.Items.Add(name);
				// The row's Tag holds that type's SortedList of register maps; selection itself is
				// resolved through the row text.
				lvi.Tag = maps;
			}

			// update states and status
			curScript = "Master";
			// Both start at Master, so the tree root and the visible script are the Master script,
			// created empty if no file exists.
			topScript = "Master";

			// kick off the processing thread
			scriptProcessorThread = new Thread(scriptProcessorEntry);
			scriptProcessorThread.IsBackground = true;
			scriptProcessorThread.Name = "LLDiag Script Processor Thread";
			scriptProcessorThread.Priority = ThreadPriority.BelowNormal;
			scriptProcessorThread.Start();

			// Stored before the loopback thread starts, because loopbackEntry reads this field
			// once on entry and returns if it is not an IUSBLoopback.
			this.usb = usb;
			// Goes through the property setter, which paints the connection panel yellow, green or
			// red.
			IsUSBConnected = usb == null ? null : usb.IsConnected;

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
			menuCricketUSB.Visible = this.usb is CricketUSB || this.usb is SpiderUSB;
			menuControllerUSB.Visible = this.usb is Vista.Controller.ControllerUSB;
			menuLoopback.Enabled = this.usb is IUSBLoopback;

			if (usb != null) {
				// Applies the saved timeout to the read and write endpoints; guarded because
				// setUSBResponseTimeout dereferences usb.
				setUSBResponseTimeout(config.USBTimeout);
				// The type name minus USB becomes the device label, for example SpiderUSB gives
				// Spider, followed by the firmware version.
				Text = string.Format("Vista USB Diagnostics ({0}) Version {1}", usb.GetType().Name.Replace("USB", string.Empty), usb.FWVersion);
			}
		}
		
		/// <summary>
		/// Saves the config and every cached script before disposing, whatever the disposing flag,
		/// so edits are kept when the form closes.
		/// </summary>
		protected override void Dispose(bool disposing) {
			fileSaveDataFile(null, null);
			saveAllScripts(null, null);

			// A Spider whose interrupt processing was switched off from the menu has its interrupt
			// monitor started again before the form goes.
			if (usb is SpiderUSB) {
				SpiderUSB s = usb as SpiderUSB;

				if (!s.ProcessInterrupts) {
					s.StartInterruptMonitor();
				}
			}

			// Only the managed components container is released when disposing is true; the saves
			// above run in both cases.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Looks for files in the flat LLDiag layout (LLDiag, LLDiag\Scripts, LLDiag\View) and, if
		/// the user agrees, moves them into the per-device folders; for example
		/// LLDiag\Scripts\Master.script goes to LLDiag\SpiderUSB\Scripts\Master.script.
		/// </summary>
		protected void checkForFilesInOldDataPath() {
			string baseDir = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "LLDiag");
			string scriptsDir = Path.Combine(baseDir, "Scripts");
			string viewsDir = Path.Combine(baseDir, "View");
			bool move = false;

			// Only files count; the per-device subfolders under LLDiag are directories, so they do
			// not trigger the prompt on their own.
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

			// Scripts and View are moved first so their old folders can be emptied and removed;
			// the base folder keeps the device folder inside it, so it is never deleted.
			if (move) {
				// Any copy or delete failure stops the remaining moves and is reported in one
				// message box; files already moved stay moved.
				try {
					moveFilesInDirectory(scriptsDir, scriptPath);
					moveFilesInDirectory(viewsDir, viewPath);
					moveFilesInDirectory(baseDir, appPath);

					MessageBox.Show("Files were updated successfully", "Success", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				} catch (Exception ex) {
					MessageBox.Show("One or more errors were encountered during the update:\r\n\r\n" + ex.Message, "Error(s) updating", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Copies each file with overwrite, so a same-named file in the destination is replaced,
		/// then deletes the source file; the source folder is removed only when left with no files
		/// and no subfolders.
		/// </summary>
		protected void moveFilesInDirectory(string sourceDirectory, string destinationDirectory) {
			if (!Directory.Exists(destinationDirectory)) Directory.CreateDirectory(destinationDirectory);

			if (Directory.Exists(sourceDirectory)) {
				string path;
				foreach (string file in Directory.GetFiles(sourceDirectory)) {
					path = Path.Combine(destinationDirectory, Path.GetFileName(file));
					File.Copy(file, path, true);
					File.Delete(file);
				}

				if ((Directory.GetFiles(sourceDirectory).Length == 0) &&
					(Directory.GetDirectories(sourceDirectory).Length == 0))
				{
					Directory.Delete(sourceDirectory);
				}
			}
		}

		/// <summary>
		/// A new module type empties the data element list and reloads the register maps; no
		/// register map is selected afterwards, so the data elements stay empty until one is
		/// chosen.
		/// </summary>
		private void listModules_SelectedIndexChanged(object sender, EventArgs e) {
			listDataElements.Items.Clear();
			updateRegMaps();
		}

		/// <summary>
		/// Try to get the ModuleType for the ListViewItem currently selected
		/// </summary>
		private ModuleType moduleType {
			// Parses the first selected row's text, which Startup set to an enum name; with
			// nothing selected the result is the enum value 0.
			get {
				ModuleType ret = 0;
				if (listModules.SelectedIndices.Count > 0) {
					// The index is not used; the selection is resolved from SelectedItems text.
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
			// Returns the RegMap stored in the first selected row's Tag by addRegMapItem, or null
			// when nothing with a Tag is selected.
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
			// Rows are added in the SortedList's key order, so a row's index matches the map's
			// position in that list.
			listRegMap.Items.Clear();
			SortedList rms = config.GetRegMaps(moduleType);
			foreach (RegMap rm in rms.Values) {
				addRegMapItem(rm);
			}
		}

		private void refreshRegMapItem(ListViewItem lvi) {
			// Keeps a row's name and packet type in step with its RegMap; rows that belong to a
			// different list are left as they are.
			if (lvi == null || lvi.Tag == null) lvi.Remove();
			if (lvi.ListView != listRegMap) return;

			RegMap rm = (RegMap)lvi.Tag;
			lvi.Text = rm.Name;
			lvi.SubItems[1].Text = rm.PktType.ToString();
		}

		/// <summary>
		/// Columns are the map name and packet type; the Tag keeps the RegMap so the selection maps
		/// straight back to the object.
		/// </summary>
		private void addRegMapItem(RegMap rm) {
			ListViewItem lvi = listRegMap.Items.Add(rm.Name);
			lvi.Tag = rm;
			lvi.SubItems.Add(rm.PktType.ToString());
		}

		/// <summary>
		/// The new map is stored under the ID returned by GetNextID for that module's list and
		/// appended to the displayed rows.
		/// </summary>
		private void addRegMap(object sender, EventArgs e) {
			RegMapForm f = new RegMapForm(new RegMap());
			if (f.ShowDialog() == DialogResult.OK) {
				SortedList l = config.GetRegMaps(moduleType);
				l.Add(config.GetNextID(l), f.RM);
				addRegMapItem(f.RM);
			}
		}


		/// <summary>
		/// Selected rows are pushed in index order and popped from the highest index down, so each
		/// removal leaves the lower positions unchanged. The row index is used as the position in
		/// the SortedList, which matches while rows follow the list's key order.
		/// </summary>
		private void deleteRegMap(object sender, EventArgs e) {
			Stack s = new Stack();
			foreach (ListViewItem lvi in listRegMap.SelectedItems) {
				s.Push(lvi);
			}
			SortedList l = config.GetRegMaps(moduleType);
			while (s.Count > 0) {
				ListViewItem lvi = (ListViewItem)s.Pop();
				l.RemoveAt(lvi.Index);
				listRegMap.Items.Remove(lvi);
			}
		}

		private void listRegMap_SelectedIndexChanged(object sender, EventArgs e) {
			updateDataElements();
		}

		/// <summary>
		/// Like the regMap property, but reads the Tag of the first selected row without checking
		/// it.
		/// </summary>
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

		/// <summary>
		/// Finds the row whose Tag is this exact RegMap object and rewrites its name and packet
		/// type columns.
		/// </summary>
		private void refreshRegMap(RegMap rm)
		{
			foreach (ListViewItem lvi in listRegMap.Items) {
				if (lvi.Tag == rm) {
					lvi.Text = rm.Name;
					lvi.SubItems[1].Text = rm.PktType.ToString();
					break;
				}
			}
		}
		/// <summary>
		/// RegMap interface
		/// </summary>
		private void listRegMap_DoubleClick(object sender, System.EventArgs e)
		{
			// RegMapForm edits the same RegMap object, so after OK only the row text has to be
			// refreshed.
			RegMap rm = getSelectedRegMap();
			if (rm == null)
				return;
			RegMapForm f = new RegMapForm(rm);
			if (f.ShowDialog() == DialogResult.OK) {
				refreshRegMap(rm);
			}
		}

		/// <summary>
		/// The config file sits in the per-device appPath, so each device type keeps its own
		/// settings and register maps.
		/// </summary>
		private string getConfigFileName()
		{
			return Path.Combine(appPath, "LLDiagConfig.xml");
		}

		/// <summary>
		/// Serialize MainForm configuration
		/// </summary>
		private void fileSaveDataFile(object sender, System.EventArgs e)
		{
			// Copies the data element list height and the column widths of the element, view and
			// script lists into config, then saves it. Column indexes follow the display order:
			// Type, RegMap, Frame, Port, Name, Value for the view and script lists.
			if (config == null)
				config = new LLDiagConfig();

			try
			{
				config.DataElementHeight = listDataElements.Height;
				config.DEOffsetWidth = listDataElements.Columns[0].Width;
				config.DENameWidth = listDataElements.Columns[1].Width;
				config.DEBitsWidth = listDataElements.Columns[2].Width;

				config.ViewTypeWidth = listViewElements.Columns[0].Width;
				config.ViewRegMapWidth = listViewElements.Columns[1].Width;
				config.ViewFrameWidth = listViewElements.Columns[2].Width;
				config.ViewPortWidth = listViewElements.Columns[3].Width;
				config.ViewNameWidth = listViewElements.Columns[4].Width;
				config.ViewValue = listViewElements.Columns[5].Width;

				config.ScriptTreeWidth = tree.Width;
				config.ScriptTypeWidth = listScript.Columns[0].Width;
				config.ScriptRegMapWidth = listScript.Columns[1].Width;
				config.ScriptFrameWidth = listScript.Columns[2].Width;
				config.ScriptPortWidth = listScript.Columns[3].Width;
				config.ScriptNameWidth = listScript.Columns[4].Width;
				config.ScriptValueWidth = listScript.Columns[5].Width;
			}
			catch(Exception ex)
			{
				TraceQueue.Trace("Exception Saving LLDiagConfig.xml " + ex.Message);
			}

			// Outside the try, so an exception from Save reaches the caller; Dispose calls this
			// method as well.
			config.Save(getConfigFileName());
		}

		/// <summary>
		/// Loads config from the per-device file, then applies the saved height and widths; the
		/// auto-update view list gets the same widths as the manual list because only one set is
		/// stored.
		/// </summary>
		private void fileLoadDataFile(object sender, System.EventArgs e)
		{
			if (config == null)
				config = new LLDiagConfig();

			// The load runs before the try, so a failing Load is not caught here.
			config.Load(getConfigFileName());

			try
			{
				listDataElements.Height = config.DataElementHeight;
				listDataElements.Columns[0].Width = config.DEOffsetWidth;
				listDataElements.Columns[1].Width = config.DENameWidth;
				listDataElements.Columns[2].Width = config.DEBitsWidth;

				listViewElements.Columns[0].Width = listViewAutoElements.Columns[0].Width = config.ViewTypeWidth;
				listViewElements.Columns[1].Width = listViewAutoElements.Columns[1].Width = config.ViewRegMapWidth;
				listViewElements.Columns[2].Width = listViewAutoElements.Columns[2].Width = config.ViewFrameWidth;
				listViewElements.Columns[3].Width = listViewAutoElements.Columns[3].Width = config.ViewPortWidth;
				listViewElements.Columns[4].Width = listViewAutoElements.Columns[4].Width = config.ViewNameWidth;
				listViewElements.Columns[5].Width = listViewAutoElements.Columns[5].Width = config.ViewValue;

				tree.Width = config.ScriptTreeWidth;
				listScript.Columns[0].Width = config.ScriptTypeWidth;
				listScript.Columns[1].Width = config.ScriptRegMapWidth;
				listScript.Columns[2].Width = config.ScriptFrameWidth;
				listScript.Columns[3].Width = config.ScriptPortWidth;
				listScript.Columns[4].Width = config.ScriptNameWidth;
				listScript.Columns[5].Width = config.ScriptValueWidth;
			}
			catch(Exception ex)
			{
				TraceQueue.Trace("Exception Loading LLDiagConfig.xml " + ex.Message);
			}
		}

		/// <summary>
		/// Rows show the offset text, name and bit text of each DataElement of the selected map, in
		/// the map's key order; the Tag keeps the element. No selected map leaves the list empty.
		/// </summary>
		private void updateDataElements()
		{
			listDataElements.Items.Clear();
			if (regMap == null)
				return;

			ListViewItem lvi;
			foreach (DataElement de in regMap.DataElements.Values) {
				lvi = listDataElements.Items.Add(de.OffsetString());
				lvi.Tag = de;
				lvi.SubItems.Add(de.Name);
				lvi.SubItems.Add(de.BitString());
			}
		}

		/// <summary>
		/// DataElement interface
		/// </summary>
		private void addDataElement(object sender, System.EventArgs e)
		{
			// Without a selected map there is nowhere to store the element, so nothing happens.
			if (regMap == null)
				return;

			DataElement de = new DataElement();
			// The default name uses the next free ID, for example Reg 5; the element is added only
			// when the dialog's SaveClicked reaches DataElementForm_SaveClicked.
			de.Name = "Reg " + this.config.GetNextID(regMap.DataElements);
			DataElementForm.ShowDialog(this, de, CreateEditMode.NewElement);
		}

		private void menuAddDataElementArray_Click(object sender, System.EventArgs e)
		{
			if (regMap == null)
				return;

			// The created elements arrive through the static SaveClicked event and are added by
			// DataElementArrayForm_SaveClicked.
			DataElementArrayForm deaf = new DataElementArrayForm();
			deaf.ShowDialog(this);
		}



		private void addDataElementItem(DataElement de)
		{
			ListViewItem lvi = listDataElements.Items.Add(de.OffsetString());
			lvi.Tag = de;
			lvi.SubItems.Add(de.Name);
			lvi.SubItems.Add(de.BitString());
		}

		/// <summary>
		/// Removes the selected elements from the selected map after confirmation. Each element's
		/// key is looked up by reference with GetDataElementID, and the config is saved at once so
		/// the deletion survives a crash.
		/// </summary>
		private void deleteDataElement(object sender, System.EventArgs e)
		{
			if (MessageBox.Show(this, "Are You Sure you want to delete the selected Elements", 
				"Confirm Delete", MessageBoxButtons.OKCancel) == DialogResult.Cancel) {
				return;
			}

			// Popping removes rows from the highest index down, which keeps the selection being
			// walked from shifting.
			Stack lviStack = new Stack();
			foreach (ListViewItem lvi in listDataElements.SelectedItems) {
				lviStack.Push(lvi);
			}
			while (lviStack.Count > 0) {
				ListViewItem lvi = (ListViewItem)lviStack.Pop();
				DataElement de = (DataElement)lvi.Tag;
				int id = this.config.GetDataElementID(regMap, de);
				regMap.DataElements.Remove(id);
				lvi.Remove();
			}
			config.Save(getConfigFileName());
		}

		private void listDataElements_DoubleClick(object sender, System.EventArgs e)
		{
			DataElement de = getSelectedDataElement();
			DataElementForm.ShowDialog(this, de, CreateEditMode.EditExisting);
		}
		/// <summary>
		/// Finds the row holding this exact DataElement and rewrites its three columns after an
		/// edit.
		/// </summary>
		private void refreshDataElement(DataElement de)
		{
			foreach (ListViewItem lvi in listDataElements.Items) {
				if (lvi.Tag == de) {
					lvi.Text = de.OffsetString();
					lvi.SubItems[1].Text = de.Name;
					lvi.SubItems[2].Text = de.BitString();
					break;
				}
			}
		}

		private DataElement getSelectedDataElement()
		{
			if (listDataElements.SelectedItems.Count == 0)
				return null;
			return (DataElement)listDataElements.SelectedItems[0].Tag;
		}

		private void listDataElements_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Each click sorts ascending by the clicked column; clicking the same column again
			// does not reverse the order.
			listDataElements.ListViewItemSorter = new ListViewItemComparer(e.Column, SortOrder.Ascending);
			listDataElements.Sort();
		}

		private void listDataElements_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Ctrl+A selects every row, which the list does not do by itself.
			if (e.KeyCode == Keys.A && e.Control) {
				foreach (ListViewItem lvi in listDataElements.Items) {
					lvi.Selected = true;
				}
			}
		}

		/// <summary>
		/// Remembers which of the two view lists was pressed last, so context-menu commands act on
		/// that list.
		/// </summary>
		private void listView_MouseDown(object sender, System.EventArgs e)
		{
			ListView lv = sender as ListView;
			if (lv == listViewAutoElements || lv == listViewElements)
				mouseDownView = lv;
		}
		/// <summary>
		/// Returns the sender when it is a ListView, as for drag-and-drop and key events, otherwise
		/// the last-pressed view list; this is null until one has been pressed.
		/// </summary>
		private ListView getSelectedView(System.Object sender)
		{
			ListView lv = sender as ListView;
			if (lv != null)
				return lv;
			else
				return mouseDownView;
		}

		/// <summary>
		/// ViewElement interface
		/// </summary>
		private void updateView()
		{
			// Refreshes both lists row by row; each row costs one USB read of its register map
			// when a device is present.
			foreach (ListViewItem lvi in listViewElements.Items) {
				updateViewItem(lvi);
			}
			foreach (ListViewItem lvi in listViewAutoElements.Items) {
				updateViewItem(lvi);
			}
		}
		/// <summary>
		/// Adds a row for a view element whose map and data element still exist in config;
		/// unresolved elements are dropped. With the follow flags set, the frame and port are
		/// written onto the element itself before display.
		/// </summary>
		private void addViewItem(ListView targetViewList, ViewElement ve)
		{
			if (ve == null)
				return;

			DataElement de = config.GetDataElement(ve);
			RegMap rm = config.GetRegMap(ve);
			if (de == null || rm == null)
				return;

			if (viewFrameFollow)
				ve.FrameID = getScriptFrame(ve.Type);
			if (viewPortFollow)
				ve.Port = getScriptPort(ve.Type);

			ListViewItem lvi = targetViewList.Items.Add(ve.Type.ToString());
			lvi.Tag = ve;
			lvi.SubItems.Add(rm.Name);
			lvi.SubItems.Add(ve.FrameID.ToString());
			lvi.SubItems.Add(ve.Port.ToString());
			lvi.SubItems.Add(de.Name);
			// The value is shown in decimal unless DisplayValuesInHex is set, which is why the
			// argument is negated.
			lvi.SubItems.Add(de.ValueString(!config.DisplayValuesInHex));
		}
		/// <summary>
		/// Refreshes one view row. It follows frame and port if set, reads the whole register map
		/// over USB, which updates the data element through the map, and redraws the row. A value
		/// that moved since the last read turns the row cyan. Without a device, the cached values
		/// are shown.
		/// </summary>
		private void updateViewItem(ListViewItem lvi)
		{
			if (lvi == null || lvi.Tag == null)
				return;

			ViewElement ve = (ViewElement)lvi.Tag;
			DataElement de = config.GetDataElement(ve);
			RegMap rm = config.GetRegMap(ve);

			if (de == null || rm == null)
				return;

			// changed flag modification event.
			ushort lastValue = de.LastValue;

			if (viewFrameFollow)
				ve.FrameID = getScriptFrame(ve.Type);
			if (viewPortFollow)
				ve.Port = getScriptPort(ve.Type);

			if (usb != null) {
                Packet pkt = readRegMapFromUSB(rm, ve.FrameID, ve.Port);
				// A failed read is only traced; the row is then redrawn from the cached values.
				if (pkt == null)
					TraceQueue.Trace("Packet Read Failed", TracingLevel.Warning, this);
			}

			lvi.SubItems[0].Text = ve.Type.ToString();
			lvi.SubItems[1].Text = rm.Name;
			lvi.SubItems[2].Text = ve.FrameID.ToString();
			lvi.SubItems[3].Text = ve.Port.ToString();
			lvi.SubItems[4].Text = de.Name;
			lvi.SubItems[5].Text = de.ValueString(!config.DisplayValuesInHex);

			// Cyan marks a changed value until the next refresh that sees no change, which turns
			// the row white again.
			if (de.LastValue != lastValue) {
				lvi.BackColor = Color.Cyan;
			}
			else {
				lvi.BackColor = Color.White;
			}

		}
		/// <summary>
		/// Increments or decrements the value in a view element
		/// </summary>
		/// <param name="lvi">List item for element we want to adjust.</param>
		/// <param name="increment">Indicates how we should adjust.</param>
		private void crementViewItem(ListViewItem lvi, bool increment)
		{
			// Reads the map, steps the element value by one within 0 to MaxValue, writes the map
			// back and redraws the row. For example LastValue 5 with MaxValue 5 is left at 5, and
			// LastValue 0 is not decremented.
			if (lvi == null || lvi.Tag == null)
				return;

			ViewElement ve = (ViewElement)lvi.Tag;
			DataElement de = config.GetDataElement(ve);
			RegMap rm = config.GetRegMap(ve);

			// A view element whose definition has left the config is removed from the view.
			if (de == null || rm == null) {
				lvi.Remove();
				return;
			}

			Packet pkt = readRegMapFromUSB(rm, getViewFrameId(ve), ve.Port);
			// A failed read leaves the map stale, and writing it back would spoil the other fields.
			if (pkt == null)
				return;
			if (increment) {
				// The comparison is done in int, so 65535 plus one is compared as 65536 rather
				// than wrapping.
				if (de.LastValue + 1 <= de.MaxValue) {
					de.SetValue(ref pkt, (ushort)(de.LastValue + 1));
				}
			}
			else {
				// In int arithmetic 0 minus 1 is -1, so a zero value is left as it is.
				if (de.LastValue - 1 >= 0) {
					de.SetValue(ref pkt, (ushort)(de.LastValue - 1));

				}
			}

			// The map is written back even when the value was at a limit and did not change.
			writeRegMapToUSB(rm, getViewFrameId(ve), ve.Port);
			updateViewItem(lvi);
		}

		private void readView_Click(object sender, System.EventArgs e)
		{
			updateView();
		}

		/// <summary>
		/// Adds the selected data elements of the selected map to the target view list, with frame
		/// and port taken from the current script settings for the module type. The sender is the
		/// target list for drag-and-drop or a menu item for the context menu.
		/// </summary>
		private void addElementsToView_Click(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			if (lvView == null)
				return;

			foreach (ListViewItem lvi in this.listDataElements.SelectedItems) {
				DataElement de = (DataElement)lvi.Tag;
				ModuleType type = this.moduleType;
				RegMap rm = this.regMap;
				// With no selected map the whole method returns, so no element is added.
				if (rm == null)
					return;
				// The view element stores the map and data IDs looked up by reference, so it
				// resolves through config later rather than holding the objects.
				ViewElement ve = new ViewElement(type, config.GetRegMapID(type, rm), config.GetDataElementID(rm, de), getScriptFrame(type), getScriptPort(type));

				if (viewFrameFollow)
					ve.FrameID = getScriptFrame(ve.Type);
				if (viewPortFollow)
					ve.Port = getScriptPort(ve.Type);

				ListViewItem lviNew = lvView.Items.Add(ve.Type.ToString());
				lviNew.Tag = ve;
				lviNew.SubItems.Add(rm.Name);
				lviNew.SubItems.Add(ve.FrameID.ToString());
				lviNew.SubItems.Add(ve.Port.ToString());
				lviNew.SubItems.Add(de.Name);
				lviNew.SubItems.Add(de.ValueString(!config.DisplayValuesInHex));
				// New rows are selected so the user sees what was added.
				lviNew.Selected = true;
			}
		}

		/// <summary>
		/// Only Poke elements name a map and data element, so other script element types are
		/// skipped.
		/// </summary>
		private void addScriptElementsToView(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			if (lvView == null)
				return;

			foreach (ListViewItem lvi in this.listScript.SelectedItems) {
				ScriptElement se = lvi.Tag as ScriptElement;
				if (se != null && se.ElementType == ScriptElementType.Poke) {
					addViewItem(lvView, new ViewElement(se.Type, se.RegMapID, se.DataID, getScriptFrame(se.Type), getScriptPort(se.Type)));
				}
			}
		}

		private void viewKeyDown(object sender, KeyEventArgs e)
		{
			ListView lvView = sender as ListView;
			if (lvView == null)
				return;

			// Delete removes the selected rows, and Ctrl+A selects all rows in the list that
			// raised the key.
			if (e.KeyCode == Keys.Delete) {
				deleteElementsFromView(sender, e);
			}
			else if (e.KeyCode == Keys.A && e.Control) {
				foreach (ListViewItem lvi in lvView.Items) {
					lvi.Selected = true;
				}
			}
		}

		/// <summary>
		/// After removing the selected rows, every remaining row in both lists is re-read from the
		/// device.
		/// </summary>
		private void deleteElementsFromView(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			if (lvView == null)
				return;

			foreach (ListViewItem lvi in lvView.SelectedItems) {
				lvi.Remove();
			}
			updateView();
		}

		/// <summary>
		/// Sets the port of the selected view elements to the clicked submenu item, whose text is a
		/// number from populatePortListForMenuItem. With port following on, the user must agree to
		/// turn it off, because the next refresh would overwrite the port.
		/// </summary>
		private void assignPortToSelectedViewElements(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			MenuItem mi = sender as MenuItem;
			if (lvView == null || mi == null)
				return;

			if (viewPortFollow) {
				StringBuilder msg = new StringBuilder();
				msg.Append("The element view panels are currently set to follow the port setting defined on the status bar.  ");
				msg.Append("While auto-follow is enabled, port changes for individual elements will not take effect.");
				msg.Append("\r\n\r\nWould you like to disable auto-follow now and apply the selected port change(s)?");
				DialogResult dr = MessageBox.Show(this, msg.ToString(), "Settings Conflict", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				// Only Yes continues; No and Cancel both leave the elements untouched.
				if (dr == DialogResult.Yes)
					viewPortFollow = false;
				else
					return;
			}

			// The menu text is 0 to maxPortNumber, so the parse gives that port directly.
			int port = int.Parse(mi.Text);
			foreach (ListViewItem lvi in lvView.SelectedItems) {
				ViewElement ve = (ViewElement)lvi.Tag;
				ve.Port = port;
			}
			updateView();
		}

		/// <summary>
		/// Sets the frame of the selected view elements from the clicked submenu item, asking to
		/// turn off frame following first for the same reason as the port version.
		/// </summary>
		private void assignFrameToSelectedViewElements(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			MenuItem mi = sender as MenuItem;
			if (lvView == null || mi == null)
				return;

			if (viewFrameFollow) {
				StringBuilder msg = new StringBuilder();
				msg.Append("The element view panels are currently set to follow the frame setting defined on the status bar.  ");
				msg.Append("While auto-follow is enabled, frame changes for individual elements will not take effect.");
				msg.Append("\r\n\r\nWould you like to disable auto-follow now and apply the selected frame change(s)?");
				DialogResult dr = MessageBox.Show(this, msg.ToString(), "Settings Conflict", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				if (dr == DialogResult.Yes)
					viewFrameFollow = false;
				else
					return;
			}

			// The menu text is 0 to maxFrameCount minus one, built by
			// populateFrameListForMenuItem.
			int frame = int.Parse(mi.Text);
			foreach (ListViewItem lvi in lvView.SelectedItems) {
				ViewElement ve = (ViewElement)lvi.Tag;
				ve.FrameID = frame;
			}
			updateView();
		}

		private void clearView_Click(object sender, System.EventArgs e)
		{
			// The Clear button empties both view lists; the context-menu command empties only the
			// list it was opened on.
			if (sender == clearView) {
				listViewElements.Items.Clear();
				listViewAutoElements.Items.Clear();
			}
			else {
				ListView lvView = getSelectedView(sender);
				if (lvView != null)
					lvView.Items.Clear();
			}
		}

		/// <summary>
		/// Replaces both view lists with the contents of a chosen view file; elements whose maps or
		/// data elements are missing are skipped by addViewItem.
		/// </summary>
		private void loadView_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.AutoUpgradeEnabled = true;
			ofd.InitialDirectory = this.viewPath;
			ofd.Filter = viewFileFilter;
			if (ofd.ShowDialog() == DialogResult.OK) {
				// Only try/finally: a deserialization error is not caught here, and the lists stay
				// cleared with updates resumed.
				try {
					listViewElements.BeginUpdate();
					listViewAutoElements.BeginUpdate();
					listViewElements.Items.Clear();
					listViewAutoElements.Items.Clear();

					View view = new View();
					view.Name = Path.GetFileNameWithoutExtension(ofd.FileName);
					// lastView is set from the file name before reading, so it names the file even
					// if the read fails.
					lastView = view.Name;
					RegularXmlSerializer.Deserialize(ofd.FileName, typeof(View), view, false);
					foreach (ViewElement ve in view.ViewElements) {
						addViewItem(listViewElements, ve);
					}
					foreach (ViewElement ve in view.AutoUpdateViewElements) {
						addViewItem(listViewAutoElements, ve);
					}
				} finally {
					listViewElements.EndUpdate();
					listViewAutoElements.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Collects the elements of both lists, keeping the manual and auto-update sets apart, and
		/// writes them to a chosen file in viewPath.
		/// </summary>
		private void saveViewAs_Click(object sender, System.EventArgs e)
		{
			View view = new View();
			view.Name = lastView;

			foreach (ListViewItem lvi in listViewElements.Items) {
				view.ViewElements.Add((ViewElement)lvi.Tag);
			}
			foreach (ListViewItem lvi in listViewAutoElements.Items) {
				view.AutoUpdateViewElements.Add((ViewElement)lvi.Tag);
			}

			SaveFileDialog sfd = new SaveFileDialog();
			sfd.AutoUpgradeEnabled = true;
			sfd.InitialDirectory = this.viewPath;
			// The dialog proposes the last loaded view's file name, for example Default.view.
			if (!String.IsNullOrEmpty(lastView))
				sfd.FileName = lastView + viewExtension;
			sfd.Filter = viewFileFilter;
			sfd.FilterIndex = 0;

			if (sfd.ShowDialog() == DialogResult.OK) {
				RegularXmlSerializer.Serialize(sfd.FileName, typeof(View), view, false);
			}
		}

		/// <summary>
		/// Loads Default.view into both lists at startup and sets lastView to Default; a missing or
		/// bad file shows a message box and leaves the lists as they were.
		/// </summary>
		private void loadDefaultView()
		{
			try {
				View view = new View();
				view.Name = "Default";
				lastView = view.Name;
				string fileName = Path.Combine(this.viewPath, "Default.view");
				RegularXmlSerializer.Deserialize(fileName, typeof(View), view, false);
				foreach (ViewElement ve in view.ViewElements) {
					addViewItem(listViewElements, ve);
				}
				foreach (ViewElement ve in view.AutoUpdateViewElements) {
					addViewItem(listViewAutoElements, ve);
				}
			}
			catch (Exception ex) {
				MessageBox.Show("Exception Loading Default View: " + ex.Message);
			}
		}

		private void listViewElements_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			if (lvView == null)
				return;

			// Plus or equals increments each selected element and minus decrements it, each with
			// its own read-modify-write over USB.
			if (e.KeyChar == '+' || e.KeyChar == '=') {
				foreach (ListViewItem lvi in lvView.SelectedItems) {
					crementViewItem(lvi, true);
				}
			}
			else if (e.KeyChar == '-') {
				foreach (ListViewItem lvi in lvView.SelectedItems) {
					crementViewItem(lvi, false);
				}
			}
		}

		/// <summary>
		/// Prompts for a value, primed from the first selected element, and pokes it into every
		/// selected element. Each one is a read-modify-write of its map; an element whose read
		/// fails is skipped and the rest still run.
		/// </summary>
		private void listViewElements_DoubleClick(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			if (lvView == null || lvView.SelectedItems.Count == 0)
				return;

			ListViewItem lvi = lvView.SelectedItems[0];
			DataElement de = config.GetDataElement((ViewElement)lvi.Tag);

			NumericEntry ne = new NumericEntry();
			ne.Text = "Poke Value";
			ne.UserNumber = de.LastValue;
			ne.Details = de.Comments;
			ne.Hex = config.DisplayValuesInHex;
			if (ne.ShowDialog() == DialogResult.OK) {
				foreach (ListViewItem lviItem in lvView.SelectedItems) {
					ViewElement ve = (ViewElement)lviItem.Tag;
					de = config.GetDataElement(ve);
					RegMap rm = config.GetRegMap(ve);

					Packet pkt;
					pkt = readRegMapFromUSB(rm, getViewFrameId(ve), ve.Port);
					if (pkt == null)
						continue;
					// The entry is cast to ushort, so the element receives only the low 16 bits of
					// the number typed.
					de.SetValue(ref pkt, (ushort)ne.UserNumber);

					writeRegMapToUSB(rm, getViewFrameId(ve), ve.Port);
					updateViewItem(lviItem);
				}
			}
		}

		/// <summary>
		/// Reads the selected view elements through the EndPoint8 and EndPoint9 pipes under
		/// usb.Lock and updates only the data element and the Value column from the reply. The
		/// first failed transfer ends the whole method, so later rows stay unread. Without a device
		/// the request packet is parsed as is.
		/// </summary>
		private void readSelectedViewElements(object sender, System.EventArgs e)
		{
			ListView lvView = getSelectedView(sender);
			if (lvView == null)
				return;

			foreach (ListViewItem lvi in lvView.SelectedItems) {
				ViewElement ve = (ViewElement)lvi.Tag;
				RegMap rm = config.GetRegMap(ve);
				DataElement de = config.GetDataElement(ve);

				Packet pkt = new Packet();
				rm.UpdatePacketFromRegMap(ref pkt);
				pkt.FrameID = (byte)getViewFrameId(ve);
				pkt.PortID = (byte)ve.Port;
				pkt.Write = false;

				// The length is passed by reference and starts at 512 bytes; both transfers use
				// the same packet buffer, so the reply overwrites the request.
				long length = 512;
				if (usb != null) {
					lock (usb.Lock) {
						if (!usb.EndPointXferData((byte)USBPipeType.EndPoint8, ref pkt.Raw, ref length)) {
							TraceQueue.Trace("Tx Failed", TracingLevel.Warning, this);
							return;
						}

						if (!usb.EndPointXferData((byte)USBPipeType.EndPoint9, ref pkt.Raw, ref length)) {
							TraceQueue.Trace("Rx Failed", TracingLevel.Warning, this);
							return;
						}
					}
				}
				de.UpdateValue(ref pkt);
				lvi.SubItems[5].Text = de.ValueString(!config.DisplayValuesInHex);
			}
		}

		/// <summary>
		/// Changes the display radix and redraws; updateView re-reads every view row from the
		/// device.
		/// </summary>
		private void menuViewDecimal_Click(object sender, System.EventArgs e)
		{
			config.DisplayValuesInHex = false;
			updateView();
			updateScriptList();
		}

		private void menuViewHex_Click(object sender, System.EventArgs e)
		{
			config.DisplayValuesInHex = true;
			updateView();
			updateScriptList();
		}

		private void invertCheckedProperty(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Reads a script file from scriptPath by name. When the read fails it reports the error,
		/// caches an empty script under that name, saves it so the file exists, and rebuilds the
		/// list and tree.
		/// </summary>
		private Script loadScript(string name)
		{
			Script script = new Script();
			try {
				string fileName = Path.Combine(this.scriptPath, name + scriptExtension);
				RegularXmlSerializer.Deserialize(fileName, typeof(Script), script, false);
				script.Name = name;
			}
			catch (Exception ex) {
				MessageBox.Show("Exception Loading Script (will be created empty): " + ex.Message);
				script.Name = name;
				// Cached first, so that saving it does not come back here for the same file.
				scripts[name] = script;
				saveScript(name);
				updateScriptList();
				updateScriptTree();
			}
			return script;
		}
		/// <summary>
		/// Writes the named script to scriptPath and clears its Touched flag; getScript may first
		/// load it or create an empty one, and any failure is shown rather than thrown.
		/// </summary>
		private void saveScript(string script)
		{
			try {
				Script s = getScript(script);
				string fileName = Path.Combine(this.scriptPath, script + scriptExtension);
				RegularXmlSerializer.Serialize(fileName, typeof(Script), s);
				s.Touched = false;
			}
			catch (Exception ex) {
				MessageBox.Show("Exception Saving Script: " + ex.Message);
			}
		}
		/// <summary>
		/// Returns the cached script, loading it from file on a cache miss, or creating an empty
		/// one when no file exists. Callers share the cached object, so edits made through it reach
		/// every other holder.
		/// </summary>
		private Script getScript(string name)
		{
			if (!scripts.ContainsKey(name)) {
				string fileName = Path.Combine(this.scriptPath, name + scriptExtension);
				if (File.Exists(fileName))
					scripts[name] = loadScript(name);
				else
					addScript(name);
			}
			return (Script)scripts[name];
		}

		/// <summary>
		/// Replaces any cached script of that name with a new empty one marked Touched; the
		/// following getScript then finds it in the cache.
		/// </summary>
		private void addScript(string name)
		{
			if (scripts.ContainsKey(name))
				scripts.Remove(name);
			scripts.Add(name, new Script(name));
			Script script = getScript(name);
			script.Touched = true;
		}

		private int getScriptFrame(ModuleType type)
		{
			// Frame for script pokes: Common falls through to the Source group and uses FrameId,
			// which is the input slot. Output and Input use their own slots, and Arcnet and
			// unlisted types use 0.
			switch (type) {
				case ModuleType.Common:

				case ModuleType.Source:
				case ModuleType.Destination:
				case ModuleType.Admin:
					return this.FrameId;

				case ModuleType.Arcnet:
					return 0;

				case ModuleType.Output:
					return this.OutputSlotId;

				case ModuleType.Input:
					return this.InputSlotId;
			}
			return 0;
		}

		private int getScriptPort(ModuleType type)
		{
			// Port for script pokes: Source and Input use the input port, Destination, Admin and
			// Output the output port, and Common, Arcnet and unlisted types 0. For example
			// Destination with OutputPortId 2 is poked on port 2.
			switch (type) {
				case ModuleType.Common:
				case ModuleType.Arcnet:
					return 0;

				case ModuleType.Source:
				case ModuleType.Input:
					return this.InputPortId;

				case ModuleType.Destination:
				case ModuleType.Admin:
				case ModuleType.Output:
					return this.OutputPortId;
			}
			return 0;
		}

		private void removeScript(string name)
		{
			if (scripts.ContainsKey(name))
				scripts.Remove(name);
		}

		/// <summary>
		/// Rebuilds listScript from curScript's elements in order and selects the first row; each
		/// row's Tag is the element object held by the cached script.
		/// </summary>
		private void updateScriptList()
		{
			listScript.Items.Clear();
			Script script = getScript(curScript);
			if (script == null)
				return;

			foreach (ScriptElement se in script.ScriptElements) {
				addScriptItem(se);
			}
			if (listScript.Items.Count > 0) {
				listScript.Items[0].Selected = true;
			}
		}

		/// <summary>
		/// Builds one row for a script element, labelled and coloured by its type. A Poke shows its
		/// map, element name and value; if the map or element cannot be resolved it shows
		/// placeholders on red. Element types with no branch here get no row.
		/// </summary>
		private void addScriptItem(ScriptElement se)
		{
			ScriptLineEntry entry = null;
			if (se.ElementType == ScriptElementType.Poke) {
				RegMap rm = config.GetRegMap(se.Type, se.RegMapID);
				DataElement de = config.GetDataElement(se);
				bool success = (rm != null && de != null);
				entry = new ScriptLineEntry() {
					Type = se.Type.ToString(),
					RegMap = rm == null ? "<Unknown>" : rm.Name,
					Name = de == null ? "<Invalid>" : de.Name,
					Value = de == null ? "<Invalid>" : de.ValueString(se.Value, !config.DisplayValuesInHex),
					Background = success ? Color.Wheat : Color.Red
				};
				if (!success) {
					this.ForeColor = Color.Red;
				}

			}
			else if (se.ElementType == ScriptElementType.Inline) {
                entry = new ScriptLineEntry() {
                    Type="Inline",
                    Name = se.FileName,
                    Background = Color.Yellow
                };
			}
			else if (se.ElementType == ScriptElementType.Wait) {
                entry = new ScriptLineEntry() {
                    Type = "Delay",
                    Name = "Milliseconds ",
                    Value = se.Value,
                    Background = Color.Orange,
                    Foreground = Color.Black
                };
			}
			else if (se.ElementType == ScriptElementType.InputPort || se.ElementType == ScriptElementType.OutputPort) {
                entry = new ScriptLineEntry() {
                    Type = se.Type.ToString(),
                    Name = "PortAssign ",
                    Port = se.Value,
                    Value = se.Value
                };
			}
			else if (se.ElementType == ScriptElementType.InputFrame || se.ElementType == ScriptElementType.OutputFrame) {
                entry = new ScriptLineEntry() {
                    Type = se.ElementType.ToString(),
                    Name = "FrameAssign ",
                    Frame = se.Value,
                    Value = se.Value
                };
			}
			else if (se.ElementType == ScriptElementType.BreakPoint) {
                entry = new ScriptLineEntry() {
                    Type = "Break",
                    Name = "BreakPoint",
                    Background = Color.Red,
                    Foreground = Color.White
                };
			}

			if (entry != null) {
				entry.Tag = se;
				ListViewItem lvi = entry.ToListViewItem();
				listScript.Items.Add(lvi);
			}
		}

		/// <summary>
		/// Selects the row whose Tag is this exact element, scrolls it into view and deselects all
		/// others.
		/// </summary>
		private void SelectScriptItem(ScriptElement se)
		{
			foreach (ListViewItem lvi in listScript.Items) {
				if (lvi.Tag == se) {
					lvi.Selected = true;
					lvi.EnsureVisible();
				}
				else {
					lvi.Selected = false;
				}
			}
		}

		/// <summary>
		/// Rewrites curScript from the rows' current order, cloning each element, and marks it
		/// Touched. Used after a drag reorder and Save As; afterwards the rows' Tags are no longer
		/// the objects stored in the script.
		/// </summary>
		private void updateScriptFromScriptList()
		{
			Script script = getScript(curScript);
			script.Touched = true;
			script.ScriptElements.Clear();
			foreach (ListViewItem lvi in listScript.Items) {
				script.ScriptElements.Add(((ScriptElement)lvi.Tag).Clone());
			}
		}

        /// <summary>
        /// Double-clicking an Inline element opens the referenced script in place of the current
        /// one. Double-clicking another element type edits its value in a numeric dialog.
        /// </summary>
        void listScript_DoubleClick(object sender, EventArgs e)
        {
            ListView list = (ListView)sender;
            if (list.SelectedItems.Count == 0)
            {
                return;
            }

            ListViewItem item = list.SelectedItems[0];
            ScriptElement se = (ScriptElement)item.Tag;
            if (se.ElementType == ScriptElementType.Inline)
            {
                curScript = se.FileName;
                // The tree selection is cleared so updateNodeSelected picks the node named after
                // the new curScript.
                tree.SelectedNode = null;
                updateNodeSelected();
                updateScriptList();
            }
            else if (se.ElementType == ScriptElementType.InputPort ||
                     se.ElementType == ScriptElementType.OutputPort)
            {
                NumericEntry num = new NumericEntry();
                num.UserNumber = se.Value;
                num.Text = "Port Assignment";
                // Port and frame values are only redrawn on OK, while Poke and Wait redraw in
                // either case.
                if (num.ShowDialog() == DialogResult.OK)
                {
                    // Values are kept as ushort, so anything above 65535 keeps only its low 16
                    // bits.
                    se.Value = (ushort)num.UserNumber;
                    updateScriptList();
                }
            }
            else if (se.ElementType == ScriptElementType.InputFrame ||
                     se.ElementType == ScriptElementType.OutputFrame)
            {
                NumericEntry num = new NumericEntry();
                num.UserNumber = se.Value;
                num.Text = "Frame Assignment";
                if (num.ShowDialog() == DialogResult.OK)
                {
                    se.Value = (ushort)num.UserNumber;
                    updateScriptList();
                }
            }
            else if (se.ElementType == ScriptElementType.Poke)
            {
                NumericEntry num = new NumericEntry();
                num.Text = "Poke Value";
                num.UserNumber = se.Value;
                num.Hex = config.DisplayValuesInHex;
                if (num.ShowDialog() == DialogResult.OK)
                {
                    se.Value = (ushort)num.UserNumber;
                }
                updateScriptList();
            }
            else if (se.ElementType == ScriptElementType.Wait)
            {
                NumericEntry num = new NumericEntry();
                num.Text = "Wait Time";
                num.UserNumber = se.Value;
                if (num.ShowDialog() == DialogResult.OK)
                {
                    se.Value = (ushort)num.UserNumber;
                }
                updateScriptList();
            }
            // The rebuilt list reuses the same element objects as Tags, so the edited element can
            // be found again by reference.
            SelectScriptItem(se);            
        }

        /// <summary>
        /// Saves the current rows under a new name and makes that name current; the script under
        /// the old name stays cached. When the old name was Scratch, the new script also becomes
        /// the tree root.
        /// </summary>
        void saveScriptAs(object sender, EventArgs e)
        {
            SaveFileDialog sd = new SaveFileDialog();
            sd.AutoUpgradeEnabled = true;
            sd.InitialDirectory = scriptPath;
            sd.Filter = scriptFileFilter;
            if (!String.IsNullOrEmpty(curScript))
            {
                sd.FileName = curScript + scriptExtension;
            }
            if (sd.ShowDialog() == DialogResult.OK)
            {
                string prevName = curScript;
                curScript = System.IO.Path.GetFileNameWithoutExtension(sd.FileName);
                // getScript creates the new name's script on first use, then the rows are copied
                // into it before saving.
                updateScriptFromScriptList();
                saveScript(curScript);
                updateScriptList();
                if (prevName == "Scratch")
                {
                    topScript = curScript;
                    updateScriptTree();
                }
            }
        }

        /// <summary>
        /// Turns each selected manual-view element into a Poke of the same map and data element,
        /// carrying its last read value, and appends it to the current script.
        /// </summary>
        void addViewElementsToScript_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listViewElements.SelectedItems)
            {
                ViewElement viewEl = (ViewElement)item.Tag;
                ScriptElement se = new ScriptElement(viewEl.Type, viewEl.RegMapID, viewEl.DataID, ScriptElementType.Poke);
                DataElement de = config.GetDataElement(se);
                se.Value = de.LastValue;
                getScript(curScript).ScriptElements.Add(se);
            }
            updateScriptList();
        }

        /// <summary>
        /// Inserts an Inline element before the selected row, or at the end, referencing a chosen
        /// or newly named script. It then saves the current script, switches to the inlined script
        /// and adds its node under the selected tree node.
        /// </summary>
        void addInline(object sender, EventArgs e)
        {
            OpenFileDialog od = new OpenFileDialog();
            od.AutoUpgradeEnabled = true;
            od.Filter = scriptFileFilter;
            od.InitialDirectory = scriptPath;
            // The file need not exist: a new name creates an empty script through getScript.
            od.CheckFileExists = false;
            startNode = tree.SelectedNode;
            if (od.ShowDialog() == DialogResult.OK)
            {
                ListViewItem insertAt = null;
                if (listScript.SelectedItems.Count > 0)
                {
                    insertAt = listScript.SelectedItems[0];
                }

                Script s = getScript(curScript);
                string fileName = Path.GetFileNameWithoutExtension(od.FileName);
                if (insertAt != null)
                {
                    // The row index is used as the element position, which matches while every
                    // element has a row.
                    s.ScriptElements.Insert(insertAt.Index, new ScriptElement(fileName));
                }
                else
                {
                    s.ScriptElements.Add(new ScriptElement(fileName));
                }
                saveScript(curScript);
                s = getScript(fileName);
                // From here on the inlined script is the one shown and edited.
                curScript = fileName;
                TreeNode tn = null;
                if (tree.SelectedNode != null)
                {
                    tn = tree.SelectedNode.Nodes.Add(fileName);
                }
                else
                {
                    tn = tree.Nodes.Add(fileName);
                }
                populateTreeNodeFromScript(tn, fileName);
                tree.SelectedNode = tn;
                startNode = tree.SelectedNode;
                tn.EnsureVisible();
                updateScriptList();
            }
        }

        /// <summary>
        /// Inserts a Wait element, 100 ms by default, before the selected row or at the end.
        /// </summary>
        void addWait(object sender, EventArgs e)
        {
            ListViewItem insertAt = null;
            if (listScript.SelectedItems.Count > 0)
            {
                insertAt = listScript.SelectedItems[0];
            }
            
            NumericEntry ne = new NumericEntry();
            ne.Text = "Edit Milliseconds";
            ne.UserNumber = 100;
            if (ne.ShowDialog() == DialogResult.OK)
            {
                Script s = getScript(curScript);
                if (insertAt == null)
                {
                    s.ScriptElements.Add(new ScriptElement((ushort)ne.UserNumber));
                }
                else
                {
                    s.ScriptElements.Insert(insertAt.Index, new ScriptElement((ushort)ne.UserNumber));
                }
                updateScriptList();
            }
        }

        /// <summary>
        /// Removes the selected elements by row index; indexes pop from the highest down, so
        /// earlier positions stay valid as elements are removed.
        /// </summary>
        void deleteScriptElement(object sender, EventArgs e)
        {
            Stack indexes = new Stack();
            foreach (ListViewItem item in listScript.SelectedItems)
            {
                indexes.Push(item.Index);
            }
            int count = indexes.Count;
            for (int i = 0; i < count; i++)
            {
                Script s = getScript(curScript);
                s.ScriptElements.RemoveAt((int)indexes.Pop());
            }
            updateScriptList();
            updateScriptTree();
        }

        /// <summary>
        /// Handles the port and frame submenus of the script menu. The item's Tag is the module
        /// type set when the submenu was built, and its number text becomes the register map ID of
        /// the new element.
        /// </summary>
        void addModuleToScript(object sender, EventArgs e)
        {
            var menuItem = sender as MenuItem;
            // View menu items carry no Tag, so they are ignored here.
            if (menuItem == null || menuItem.Tag == null)
            {
                return;
            }
            var moduleType = menuItem.Tag as ModuleType?;
            if (!moduleType.HasValue || moduleType.HasValue == false)
            {
                return;
            }
            ushort regMapId = ushort.Parse(menuItem.Text);
            Script s = getScript(curScript);
            if (listScript.SelectedItems.Count == 0)
            {
                s.ScriptElements.Add(new ScriptElement(moduleType.Value, regMapId));
            }
            else
            {
                s.ScriptElements.Insert(listScript.SelectedItems[0].Index, new ScriptElement(moduleType.Value, regMapId));
            }
            updateScriptList();
        }

        /// <summary>
        /// Delete removes the selected elements by reference and marks the script Touched, F5
        /// rebuilds the list and tree, and Ctrl+A selects every row.
        /// </summary>
        private void listScript_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (listScript.SelectedIndices.Count == 0)
                {
                    return;
                }
                int index = listScript.SelectedIndices[0];
                Script script = getScript(curScript);
                List<ScriptElement> elementsToRemove = new List<ScriptElement>();
                foreach (ListViewItem i in listScript.SelectedItems)
                {
                    ScriptElement se = i.Tag as ScriptElement;
                    if (se != null && script.ScriptElements.Contains(se))
                    {
                        script.ScriptElements.Remove(se);
                        script.Touched = true;
                    }
                }
                updateScriptList();
                updateScriptTree();
                updateNodeSelected();
                // After deletion, the selection moves to the same row number, clamped to the new
                // last row. For example, deleting row 4 of five rows selects row 3, and an empty
                // list selects nothing.
                index = Math.Min(index, listScript.Items.Count - 1);
                listScript.SelectedIndices.Clear();
                if (index >= 0)
                {
                    listScript.Items[index].Selected = true;
                }
            }
            else if (e.KeyCode == Keys.F5)
            {
                updateScriptList();
                updateScriptTree();
                updateNodeSelected();
            }
            else if (e.KeyCode == Keys.A && e.Control)
            {
                foreach (ListViewItem i in listScript.Items)
                {
                    i.Selected = true;
                }
            }
        }

        /// <summary>
        /// Adds a Poke to the current script for each selected data element of the selected map,
        /// appending to the end.
        /// </summary>
        void addSelectedDataElementsToScript(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listDataElements.SelectedItems)
            {
                DataElement de = (DataElement)item.Tag;
                ScriptElement se = new ScriptElement(moduleType, config.GetRegMapID(moduleType, regMap), config.GetDataElementID(regMap, de), ScriptElementType.Poke);
                getScript(curScript).ScriptElements.Add(se);
            }
            updateScriptList();
        }

        /// <summary>
        /// Inserts a BreakPoint element before the selected row, or at the end.
        /// </summary>
        private void menuAddBreakPoint_Click(object sender, EventArgs e)
        {
            ListViewItem insertAt = null;
            if (listScript.SelectedItems.Count > 0)
            {
                insertAt = listScript.SelectedItems[0];
            }
            Script s = getScript(curScript);
            if (insertAt == null)
            {
                s.ScriptElements.Add(new ScriptElement(ScriptElementType.BreakPoint));
            }
            else
            {
                s.ScriptElements.Insert(insertAt.Index, new ScriptElement(ScriptElementType.BreakPoint));
            }
            updateScriptList();
        }

        /// <summary>
        /// Names the node after the script, tags it with the cached Script, and adds a child node
        /// for each inline element, recursing into it.
        /// </summary>
        void populateTreeNodeFromScript(TreeNode node, string name)
        {
            node.Text = name;
            Script s = getScript(name);
            node.Tag = s;
            foreach (ScriptElement se in s.ScriptElements)
            {
                // An inline element that names its own script, or a script above it in the tree,
                // is skipped, which stops the recursion through a cycle such as A to B and back
                // to A.
                TreeNode up = node;
                while (up != null && up.Text != se.FileName)
                    up = up.Parent;
                if (se.ElementType == ScriptElementType.Inline && up == null)
                {
                    TreeNode tn = node.Nodes.Add(se.FileName);
                    tn.Tag = getScript(se.FileName);
                    populateTreeNodeFromScript(tn, se.FileName);
                }
            }
        }

        /// <summary>
        /// Selects the tree node named after curScript. It looks at the start node and its
        /// children, then under each child, falling back to a full-depth search from the first
        /// root; if the start node has no children, it tries the start node's parent. If nothing
        /// matches, the selection is left as it is.
        /// </summary>
        void updateNodeSelected()
        {
            if (startNode == null)
            {
                if (tree.Nodes.Count == 0)
                {
                    return;
                }
                startNode = tree.Nodes[0];
            }
            TreeNode selectMe = null;
            selectMe = curScriptUnderNode(startNode, false);
            if (selectMe == null)
            {
                if (startNode.Nodes.Count > 0)
                {
                    foreach (TreeNode tn in startNode.Nodes)
                    {
                        selectMe = curScriptUnderNode(tn, false);
                        if (selectMe == null)
                        {
                            selectMe = curScriptUnderNode(tree.Nodes[0], true);
                        }
                        if (selectMe != null)
                        {
                            break;
                        }
                    }
                }
                else if (startNode.Parent != null && startNode.Parent.Text == curScript)
                {
                    selectMe = startNode.Parent;
                }
            }

            if (selectMe != null)
            {
                tree.SelectedNode = selectMe;
                // Errors from showing or expanding the node are ignored, so a failed expand does
                // not stop the caller.
                try
                {
                    selectMe.EnsureVisible();
                    selectMe.Expand();
                }
                catch { }
            }
        }

        /// <summary>
        /// Returns the node, or one of its direct children, whose text equals curScript. With
        /// searchSubs set, it recurses only into children that have children of their own, because
        /// leaf children were already checked one level up.
        /// </summary>
        private TreeNode curScriptUnderNode(TreeNode node, bool searchSubs)
        {
            if (node.Text == curScript)
            {
                return node;
            }
            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode siblingNode in node.Nodes)
                {
                    if (siblingNode.Text == curScript)
                    {
                        return siblingNode;
                    }
                }
            }
            if (searchSubs)
            {
                if (node.Nodes.Count == 0)
                {
                    return null;
                }
                foreach (TreeNode subNode in node.Nodes)
                {
                    TreeNode n;
                    if (subNode.Nodes.Count > 0)
                    {
                        n = curScriptUnderNode(subNode, searchSubs);
                        if (n != null)
                        {
                            return n;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the whole tree from topScript, expands the root and reselects the node for
        /// curScript.
        /// </summary>
        void updateScriptTree()
        {
            tree.Nodes.Clear();
            topNode = tree.Nodes.Add(topScript);
            topNode.Tag = getScript(topScript);
            populateTreeNodeFromScript(topNode, topScript);
            topNode.Expand();
            updateNodeSelected();
        }

        /// <summary>
        /// Only the chosen file's name is kept: the script is read from scriptPath under that name,
        /// whatever folder the dialog was in. The name becomes both the tree root and the current
        /// script.
        /// </summary>
        private void loadScript(object sender, EventArgs e)
        {
            OpenFileDialog od = new OpenFileDialog();
            od.AutoUpgradeEnabled = true;
            od.InitialDirectory = scriptPath;
            od.Filter = scriptFileFilter;
            if (od.ShowDialog() == DialogResult.OK)
            {
                string fileName = System.IO.Path.GetFileNameWithoutExtension(od.FileName);
                topScript = fileName;
                curScript = fileName;
                updateScriptList();
                updateScriptTree();
            }
        }


        /// <summary>
        /// Empties the Scratch script and makes it both root and current; the file is not rewritten
        /// until a save.
        /// </summary>
        void clearScript_Click(object sender, EventArgs e)
        {
            Script s = getScript("Scratch");
            s.ScriptElements.Clear();
            curScript = "Scratch";
            topScript = curScript;
            updateScriptList();
            updateScriptTree();
        }

        /// <summary>
        /// Saves every cached script, Touched or not; saveScript reports its own failures, so the
        /// outer catch sees only failures from the enumeration.
        /// </summary>
        void saveAllScripts(object sender, EventArgs e)
        {
            try
            {
                foreach (Script s in scripts.Values)
                {
                    saveScript(s.Name);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception saving scripts: " + ex.Message);
            }
        }

        void saveAllScriptsInTree_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saves everything and clears the cache, so scripts reload from disk. The selected node's
        /// script then becomes root and current; only its name is used.
        /// </summary>
        void makeSelectedScriptNodeTopLevel(object sender, EventArgs e)
        {
            saveAllScripts(sender, e);
            scripts.Clear();
            if (tree.SelectedNode == null)
            {
                return;
            }
            Script s = (Script)tree.SelectedNode.Tag;
            if (s == null)
            {
                return;
            }
            topScript = s.Name;
            curScript = topScript;
            updateScriptTree();
            updateScriptList();
        }

        void tree_Click(object sender, EventArgs e)
        {
            // Clicking the tree abandons any step-into nesting, hiding the pop-up button.
            upScripts.Clear();
            updatePopupButton();
        }

        void flattenScriptToView(object sender, EventArgs e)
        {
            // Starts from the current output, input and controller ports; the script's own port
            // elements can change them as it is walked.
            flattenScriptToView(curScript, true, OutputPortId, InputPortId, ControllerPortId);
        }

        /// <summary>
        /// Adds a manual-view row for each Poke of the listed module types, choosing frame and port
        /// by type, and descends into inline scripts when subitems is true. Port elements change
        /// the ports for later elements and for inline scripts reached afterwards. For example, an
        /// InputPort element of 5 followed by a Stingray poke adds a view on port 5.
        /// </summary>
        void flattenScriptToView(string name, bool subitems, int outPort, int inPort, int contPort)
        {
            Script s = getScript(name);
            foreach (ScriptElement se in s.ScriptElements)
            {
                if (se.ElementType == ScriptElementType.Poke)
                {
                    if (se.Type == ModuleType.Eval)
                    {
                        addViewItem(listViewElements, new ViewElement(se.Type, se.RegMapID, se.DataID, FrameId, 0));
                    }
                    if (se.Type == ModuleType.Stingray)
                    {
                        addViewItem(listViewElements, new ViewElement(se.Type, se.RegMapID, se.DataID, FrameId, inPort));
                    }
                    else if (se.Type == ModuleType.Ray)
                    {
                        addViewItem(listViewElements, new ViewElement(se.Type, se.RegMapID, se.DataID, FrameId, outPort));
                    }
                    else if (se.Type == ModuleType.CricketPHT)
                    {
                        addViewItem(listViewElements, new ViewElement(se.Type, se.RegMapID, se.DataID, FrameId, contPort));
                    }
                    else if (se.Type == ModuleType.Tiger)
                    {
                        addViewItem(listViewElements, new ViewElement(se.Type, se.RegMapID, se.DataID, InputSlotId, inPort));
                    }
                    else if (se.Type == ModuleType.CricketMini)
                    {
                        addViewItem(listViewElements, new ViewElement(se.Type, se.RegMapID, se.DataID, OutputSlotId, outPort));
                    }
                }
                else if (se.ElementType == ScriptElementType.Inline)
                {
                    if (subitems)
                    {
                        // Ports are passed by value, so port changes inside an inline script do
                        // not carry back to the caller.
                        flattenScriptToView(se.FileName, subitems, outPort, inPort, contPort);
                    }
                }
                else if (se.ElementType == ScriptElementType.InputPort)
                {
                    inPort = se.Value;
                }
                else if (se.ElementType == ScriptElementType.OutputPort)
                {
                    outPort = se.Value;
                }
                else if (se.ElementType == ScriptElementType.ControllerPort)
                {
                    contPort = se.Value;
                }
            }
        }

        private void tree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Saves the current script before moving to another node, so edits are not lost when
            // curScript changes in AfterSelect.
            if (e.Node != startNode)
            {
                saveScript(curScript);
            }
        }

        void tree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                updateScriptTree();
                updateNodeSelected();
            }
        }

        /// <summary>
        /// The selected node becomes the search start and its text the current script.
        /// </summary>
        void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode tn = tree.SelectedNode;
            if (tn == null)
            {
                return;
            }
            startNode = tn;
			curScript = tn.Text;
            updateScriptList();
        }

        void listScript_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // The drag data is only a marker string; the drop handlers act on the current
            // listScript selection.
            listScript.DoDragDrop("ScriptElements", DragDropEffects.All);
        }

        /// <summary>
        /// Handles drops onto the script list. Dragged script rows are copied or moved, and dragged
        /// data or view elements are added as Pokes. After a move, the new row order is written
        /// back to the script.
        /// </summary>
        void listScript_DragDrop(object sender, DragEventArgs e)
        {
            string format = (string)e.Data.GetData(typeof(string));
            // Is it drag drop of a scripts?
            if (format == "ScriptElements")
            {
                // The Location of the mouse pointer within your ListView control
                System.Drawing.Point cp = listScript.PointToClient(new System.Drawing.Point(e.X, e.Y));
                // Obtain the item that is located at the specified location within the ListView control.
                ListViewItem dragToItem = listScript.GetItemAt(cp.X, cp.Y);
                // List of to be moved items.
                System.Collections.ArrayList myList = new System.Collections.ArrayList();
                // Add all selected items.
                foreach (ListViewItem item in listScript.SelectedItems)
                    myList.Add(item);

                // Are we copying?
                if ((e.KeyState & 8) > 0)
                {
                    foreach (ListViewItem item in myList)
                        addScriptItem(new ScriptElement((ScriptElement)item.Tag));

                }
                else
                {
                    foreach (ListViewItem item in myList)
                        listScript.Items.Remove(item);

                    // Insert the item(s) at the new location.
                    if (dragToItem != null && !listScript.Items.Contains(dragToItem))
                    {
                        dragToItem = null;
                    }
                    foreach (ListViewItem item in myList)
                    {
                        if (dragToItem != null)
                        {
                            // Each item goes in at the target's current index and pushes the
                            // target down. For example A then B dropped on T give A, B, T.
                            listScript.Items.Insert(dragToItem.Index, item);
                        }
                        else
                        {
                            listScript.Items.Add(item);
                        }
                    }
                }
                // The script is rebuilt from the rows, which also records copies, since
                // addScriptItem only added rows.
                updateScriptFromScriptList();
                foreach (ListViewItem item in listScript.Items)
                {
                    if (myList.Contains(item))
                    {
                        item.Selected = true;
                    }
                    else
                    {
                        item.Selected = false;
                        item.Focused = false;
                    }
                }
            }
            else if (format == "DataElements")
            {
                addSelectedDataElementsToScript(null, null);
            }
            else if (format == "ViewElements")
            {
                addViewElementsToScript_Click(null, null);
            }
        }

        void listScript_DragOver(object sender, DragEventArgs e)
        {
            string format = (string)e.Data.GetData(typeof(string));
            // Only the three marker strings are accepted; any other drag gets no effect and cannot
            // drop.
            if (format == "ScriptElements" || format == "DataElements" || format == "ViewElements")
            {
                if (format == "ScriptElements")
                {
                    // If the control key is pressed down, then it indicates a copy operation (+).
                    // Otherwise, it's a move operation (->).
                    if ((e.KeyState & 8) > 0)
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }

        void listDataElements_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // The drag data is the marker string DataElements; the drop target reads the current
            // selection of the element list.
            listDataElements.DoDragDrop("DataElements", DragDropEffects.Copy);
        }

        #region View List Elements
        /// <summary>
        /// View rows drag as the ViewElements marker, with copy or move decided at the target.
        /// </summary>
        void viewElements_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ListView list = getSelectedView(sender);
            if (list != null)
                list.DoDragDrop("ViewElements", DragDropEffects.All);
        }

        /// <summary>
        /// View rows move, or copy with Ctrl held; data elements and script elements always copy.
        /// </summary>
        void viewElements_DragEnter(object sender, DragEventArgs e)
        {
            ListView list = getSelectedView(sender);
            if (list == null)
                return;
            // Is it drag drop of a viewElement?
            if ((string)e.Data.GetData(typeof(string)) == "ViewElements")
            {
                // If the control key is pressed down, then it indicates a copy operation (+).
                // Otherwise, it's a move operation (->).
                if ((e.KeyState & 8) > 0)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
            else if ((string)e.Data.GetData(typeof(string)) == "DataElements")
            {
                e.Effect = DragDropEffects.Copy;
            }
            // Allow drop if 'ScriptElements' are dragged into Eval List Items
            else if ((string)e.Data.GetData(typeof(string)) == "ScriptElements")
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Handles drops onto a view list: data elements and script Pokes become new view rows, and
        /// view rows move or copy between the two lists.
        /// </summary>
        void viewElements_DragDrop(object sender, DragEventArgs e)
        {
            ListView list = getSelectedView(sender);
            if (list == null)
                return;
            string format = (string)e.Data.GetData(typeof(string));
            if (format == "DataElements")
            {
                addElementsToView_Click(list, e);
            }
            else if (format == "ViewElements")
            {

                // The Location of the mouse pointer within your ListView control
                System.Drawing.Point cp = listViewElements.PointToClient(new System.Drawing.Point(e.X, e.Y));
                // Obtain the item that is located at the specified location within the ListView control.
                ListViewItem dragToItem = list.GetItemAt(cp.X, cp.Y);
                // Insert the item(s) at the new location.
                ListView sourceList = list;
                // The list that started the drag keeps focus, so focus picks the source list,
                // which may be the other view list.
                if (listViewElements.Focused)
                {
                    sourceList = listViewElements;
                }
                else if (listViewAutoElements.Focused)
                {
                    sourceList = listViewAutoElements;
                }
                System.Collections.ArrayList myList = new System.Collections.ArrayList();
                if (e.Effect == DragDropEffects.Move)
                {
                    myList = new System.Collections.ArrayList();
                    // Add all selected items.
                    foreach (ListViewItem item in sourceList.SelectedItems)
                        myList.Add(item);

                    foreach (ListViewItem item in myList)
                        sourceList.Items.Remove(item);

                    // A target that no longer lists the drop row, such as one of the moved rows,
                    // falls back to appending.
                    if (dragToItem != null && !list.Items.Contains(dragToItem))
                    {
                        dragToItem = null;
                    }
                    foreach (ListViewItem item in myList)
                    {
                        if (dragToItem != null)
                        {
                            list.Items.Insert(dragToItem.Index, item);
                        }
                        else
                        {
                            list.Items.Add(item);
                        }
                    }
                }
                else if (e.Effect == DragDropEffects.Copy)
                {
                    // Add all selected items.
                    foreach (ListViewItem item in sourceList.SelectedItems)
                        myList.Add(item);

                    // Copies are made with the ViewElement copy constructor, so the two rows can
                    // later differ in frame and port.
                    foreach (ListViewItem item in myList)
                        addViewItem(list, new ViewElement((ViewElement)item.Tag));

                }

                foreach (ListViewItem item in list.Items)
                {
                    if (myList.Contains(item))
                    {
                        item.Selected = true;
                    }
                    else
                    {
                        item.Selected = false;
                        item.Focused = false;
                    }
                }
            }
            else if (format == "ScriptElements")
            {
                addScriptElementsToView(list, null);
            }
        }
        #endregion View Elements
        #region Script Tree
        void tree_DragEnter(object sender, DragEventArgs e)
        {
            // Only script rows may be dropped on the tree.
            string format = (string)e.Data.GetData(typeof(string));
            if (format == "ScriptElements")
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Appends the selected script elements, as the same objects, to the script of the node
        /// under the pointer. With Shift held (KeyState bit 4), it also removes them from the
        /// current script and the list.
        /// </summary>
        void tree_DragDrop(object sender, DragEventArgs e)
        {
            string format = (string)e.Data.GetData(typeof(string));

            // The location of the mouse pointer within the tree
            System.Drawing.Point cp = tree.PointToClient(new System.Drawing.Point(e.X, e.Y));
            // Obtain the node that is located at the specified location within the tree.
            TreeNode dragToItem = tree.GetNodeAt(cp.X, cp.Y);
            if (dragToItem == null)
            {
                return;
            }
            if (format == "ScriptElements" && dragToItem.Tag != null)
            {
                Script script = (Script)dragToItem.Tag;
                Stack removeElements = new Stack();
                foreach (ListViewItem item in listScript.SelectedItems)
                {
                    script.ScriptElements.Add((ScriptElement)item.Tag);
                    if ((e.KeyState & 4) > 0)
                    {
                        removeElements.Push(item);
                    }
                }
                while (removeElements.Count > 0)
                {
                    ListViewItem item = (ListViewItem)removeElements.Pop();
                    Script s = getScript(curScript);
                    s.ScriptElements.Remove(item.Tag);
                    item.Remove();
                }
            }
        }

        /// <summary>
        /// Starts a drag with the Script marker, which none of this form's drop handlers accepts.
        /// </summary>
        void tree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            tree.DoDragDrop("Script", DragDropEffects.All);
        }
        #endregion Script Tree

        /// <summary>
        /// Body of the dedicated script thread: each release of processScriptEvent runs the rows
        /// from the selected one to the end. Elements run on this thread, and selection changes are
        /// marshalled to the UI thread.
        /// </summary>
        void scriptProcessorEntry()
        {
            try
            {
                while (true)
                {
                    // wait for a request to process a script.
                    processScriptEvent.WaitOne();

                    // This runs on a worker thread, so the list is read and its selection moved on
                    // the UI thread. It starts at the selected row and runs to the end of the rows
                    // taken at the start, so edits to the list during the run do not shift it,
                    // then selects row 0.
                    int index = 0;
                    ListViewItem[] items = null;
                    // Invoke blocks until the UI thread has copied the rows, so items is filled
                    // before it is read below.
                    Invoke(new MethodInvoker(() =>
                    {
                        if (listScript.SelectedItems.Count > 0)
                        {
                            index = listScript.SelectedItems[0].Index;
                        }
                        items = new ListViewItem[listScript.Items.Count];
                        listScript.Items.CopyTo(items, 0);
                    }));
                    // For example five rows with row 2 selected run rows 2, 3 and 4; after row 4,
                    // row 0 is selected.
                    int count = items.Length;
                    for (int i = index; i < count; i++)
                    {
                        ListViewItem item = items[i];
                        runScriptElement((ScriptElement)item.Tag);
                        // Invoke is synchronous, so the captured loop variable i still holds this
                        // iteration's value when the delegate runs.
                        Invoke(new MethodInvoker(() =>
                        {
                            item.Selected = false;
                            item.Focused = false;
                            if (i < (count - 1))
                            {
                                items[i + 1].Selected = true;
                            }
                            else
                            {
                                items[0].Selected = true;
                            }
                        }));
                        Thread.Sleep(10);
                    }
                }
            }
            catch (ThreadAbortException tae)
            {
                MessageBox.Show("Thread Shutting Down: " + tae.Message);
            }
        }


        /// <summary>
        /// Sets an updown's Value from any thread; values outside Minimum to Maximum are traced and
        /// ignored. For example, a Cricket input slot ranges over 8 to 15, so 3 is rejected.
        /// </summary>
        private void updateUpDown(NumericUpDown control, int newValue)
        {
            // This method trys to update the value of an updown control.  If the value is outside of the
            // valid range for this control, the value is not set and an error is traced. 
            MethodInvoker setValue = new MethodInvoker(() =>
                {
                    if (newValue < control.Minimum)
                    {
                        string message = String.Format("Unable to set control {0} value to {1}, because this value is less than the valid minimum of {2}", control.Name, newValue, control.Minimum);
                        TraceQueue.Trace(message, TracingLevel.Error, this);
                    }
                    else if (newValue > control.Maximum)
                    {
                        string message = String.Format("Unable to set control {0} value to {1}, because this value is greater than the valid maximum of {2}", control.Name, newValue, control.Maximum);
                        TraceQueue.Trace(message, TracingLevel.Error, this);
                    }
                    else
                    {
                        // Setting Value feeds the binding, which updates the matching slot or port
                        // property used by later pokes.
                        control.Value = newValue;
                    }
                });
            if (this.InvokeRequired)
            {
                this.Invoke(setValue);
            }
            else
            {
                setValue();
            }
        }

        /// <summary>
        /// Runs one script element on the calling thread, which may be the UI, the script thread or
        /// the BackgroundWorker. Port and frame elements change the bound updowns, and Wait and
        /// Inline flush batched pokes first, so earlier writes reach the device before the delay or
        /// subscript.
        /// </summary>
        void runScriptElement(ScriptElement se)
        {
            if (se.ElementType == ScriptElementType.Wait)
            {
                flushPendingTransactions();
                Thread.Sleep(se.Value);
            }
            else if (se.ElementType == ScriptElementType.Inline)
            {
                flushPendingTransactions();
                // The subscript runs to completion on this thread before the caller moves on, and
                // a second flush sends its batched pokes.
                processSubScript(se.FileName);
                flushPendingTransactions();
            }
            else if (se.ElementType == ScriptElementType.InputPort)
            {
                updateUpDown(udCricketInputPort, se.Value);
            }
            else if (se.ElementType == ScriptElementType.OutputPort)
            {
                updateUpDown(udCricketOutputPort, se.Value);
            }
            else if (se.ElementType == ScriptElementType.InputFrame)
            {
                updateUpDown(udCricketInputSlot, se.Value);
            }
            else if (se.ElementType == ScriptElementType.OutputFrame)
            {
                updateUpDown(udCricketOutputSlot, se.Value);
            }
            else if (se.ElementType == ScriptElementType.BreakPoint)
            {
                breakPoint();
            }
            else if (se.ElementType == ScriptElementType.Poke)
            {
                DataElement de = config.GetDataElement(se);
                RegMap regMap = config.GetRegMap(se);
                if (regMap != null && de != null && se != null)
                {
                    // Port and frame are read at run time, so they reflect any port or frame
                    // elements that ran earlier.
                    int port = getScriptPort(se.Type);
                    int frame = getScriptFrame(se.Type);
                    // Batching groups pokes by frame, port and the same RegMap object, so several
                    // fields of one map cost one write at the next flush.
                    if (useScriptTransactions)
                    {
                        PendingTransaction pt = null;
                        foreach (PendingTransaction t in pendingTransactions)
                        {
                            if (t.FrameID == frame && t.PortID == port && t.RegMap == regMap)
                            {
                                pt = t;
                                break;
                            }
                        }
                        if (pt == null)
                        {
                            pt = new PendingTransaction(this, frame, port, regMap);
                            pendingTransactions.Add(pt);
                        }
                        Packet packet = pt.Packet;
                        // Packet is a reference type here, so setting the value changes the packet
                        // held by the transaction.
                        de.SetValue(ref packet, se.Value);
                    }
                    else
                    {
                        // Without batching each poke is a read-modify-write of the whole map, and
                        // a failed read skips the poke.
                        Packet packet = readRegMapFromUSB(regMap, frame, port);
                        if (packet == null)
                            return;
                        de.SetValue(ref packet, se.Value);
                        writeRegMapToUSB(regMap, frame, port);
                    }
                }
            }
        }
        /// <summary>
        /// Writes each batched map to its frame and port, then empties the list. The list is
        /// cleared in every case, so entries left while batching was switched off are dropped
        /// without a write.
        /// </summary>
        void flushPendingTransactions()
        {
            if (pendingTransactions.Count > 0 && useScriptTransactions)
            {
                foreach (PendingTransaction pt in pendingTransactions)
                {
                    // A transaction whose opening read failed holds no packet and is not written.
                    if (pt.Packet != null)
                        writeRegMapToUSB(pt.RegMap, pt.FrameID, pt.PortID);
                }
            }
            pendingTransactions.Clear();
        }

        // Used to single step from GUI.
        private void stepOneScriptElement()
        {
            if (listScript.Items.Count == 0)
            {
                return;
            }

            ListViewItem item = null;
            if (listScript.SelectedItems.Count == 0)
            {
                item = listScript.Items[0];
            }
            else
            {
                item = listScript.SelectedItems[0];
            }

            ScriptElement se = (ScriptElement)item.Tag;
            if (se == null)
            {
                return;
            }

            runScriptElement(se);
            item.Selected = false;
            item.Focused = false;
            while (true)
            {
                if (item.Index < listScript.Items.Count - 1)
                {
                    listScript.Items[item.Index + 1].Selected = true;
                    break;
                }

                if (upScripts.Count > 0)
                {
                    // For example, after stepping into B from row 3 of A, the end of B returns to
                    // A with item set to row 3, and the loop then selects row 4.
                    PopUpScript ps = (PopUpScript)upScripts.Pop();
                    curScript = ps.Name;
                    updateScriptList();
                    updateNodeSelected();
                    updatePopupButton();
                    foreach (ListViewItem i in listScript.Items)
                    {
                        i.Selected = false;
                    }
                    if (ps.Index < listScript.Items.Count)
                    {
                        item = listScript.Items[ps.Index];
                    }
                    continue;
                }

                if (listScript.Items.Count > 0)
                {
                    listScript.Items[0].Selected = true;
                }
                break;
            }
        }

        /// <summary>
        /// An Inline element is entered rather than run: the current script and row are pushed and
        /// the subscript is shown. Every other element runs as in step over.
        /// </summary>
        private void stepIntoScriptElement()
        {
            if (listScript.Items.Count == 0)
            {
                return;
            }

            ListViewItem item = null;
            if (listScript.SelectedItems.Count == 0)
            {
                item = listScript.Items[0];
            }
            else
            {
                item = listScript.SelectedItems[0];
            }
            ScriptElement se = (ScriptElement)item.Tag;
            if (se == null)
            {
                return;
            }
            if (se.ElementType == ScriptElementType.Inline)
            {
                upScripts.Push(new PopUpScript(curScript, item.Index));
                curScript = se.FileName;
                updateNodeSelected();
                updateScriptList();
            }
            else
            {
                stepOneScriptElement();
            }
            updatePopupButton();

            // Leaves a row selected so the next step has a target.
            if (listScript.SelectedItems.Count == 0 && listScript.Items.Count > 0)
            {
                listScript.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Runs every element of the named script in order, with 10 ms between elements; nested
        /// inline elements recurse through runScriptElement.
        /// </summary>
        void processSubScript(string name)
        {
            Script s = getScript(name);
            foreach (ScriptElement se in s.ScriptElements)
            {
                runScriptElement(se);
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Toolbar button 3 and the pop-up button are shown only while there is a step-into level
        /// to return to.
        /// </summary>
        private void updatePopupButton()
        {
            ToolBarButton b = tbScript.Buttons[3];
            b.Visible = upScripts.Count > 0;
            bnPopup.Visible = upScripts.Count > 0;
        }


        /// <summary>
        /// Returns to the parent script and selects the row after the inline element. For example,
        /// index 3 of five rows selects row 4, while an inline at the last row leaves nothing
        /// selected.
        /// </summary>
        private void popupOneScriptLevel()
        {
            if (upScripts.Count == 0)
            {
                updatePopupButton();
                return;
            }

            PopUpScript ps = (PopUpScript)upScripts.Pop();
            curScript = ps.Name;
            updateNodeSelected();
            updatePopupButton();
            updateScriptList();
            foreach (ListViewItem i in listScript.Items)
            {
                i.Selected = false;
            }
            if (ps.Index < listScript.Items.Count - 1)
            {
                listScript.Items[ps.Index + 1].Selected = true;
            }
        }

        private void tbScript_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Toolbar order: 0 step into, 1 step over, 2 run on the BackgroundWorker, 3 pop up.
            int index = tbScript.Buttons.IndexOf(e.Button);
            switch (index)
            {
                case 0:
                    stepIntoScriptElement();
                    break;
                case 1:
                    stepOneScriptElement();
                    break;
                case 2:
                    runScript();
                    break;
                case 3:
                    popupOneScriptLevel();
                    break;
            }
        }

        /// <summary>
        /// Copies the elements from the selected row to the end and runs them on the
        /// BackgroundWorker. A second request while it is busy is ignored, and the Run button stays
        /// pushed until completion.
        /// </summary>
        private void runScript()
        {
            if (scriptProcessor.IsBusy)
            {
                return;
            }

            tbScript.Buttons[2].Pushed = true;
            //set up starting position.
            scriptCurItem = 0;
            if (listScript.SelectedItems.Count > 0)
            {
                scriptCurItem = listScript.SelectedItems[0].Index;
            }
            runningElements.Clear();
            for (int i=scriptCurItem;i<listScript.Items.Count;i++)
            {
                ScriptElement elem = listScript.Items[i].Tag as ScriptElement;
                if (elem != null)
                {
                    runningElements.Add(elem);
                }
            }

            scriptProcessor.RunWorkerAsync();
        }

        private void stepInto(object sender, System.EventArgs e)
        {
            stepIntoScriptElement();
        }

        private void stepOver(object sender, System.EventArgs e)
        {
            stepOneScriptElement();
        }

        /// <summary>
        /// Starts a pass of the dedicated script thread, which takes its own snapshot of the rows.
        /// </summary>
        private void run(object sender, System.EventArgs e)
        {
            processScriptEvent.Set();
        }



        private void upScript(object sender, System.EventArgs e)
        {
            popupOneScriptLevel();
        }


        private void exit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void breakPoint()
        {
        }

        /// <summary>
        /// Sets updown ranges, labels and panel visibility for the device. Cricket gets output
        /// slots 0 to 7, input slots 8 to 15 and ports 0 to 15. Spider gets frames 0 to 12 and
        /// ports 0 to 8. Controller gets slot 0, ports 0 to 24 and only the console port panels.
        /// Without a device, slots run 0 to 7 and all panels are hidden.
        /// </summary>
        private void updateStatusBar()
        {
            try
            {
                //suspend the layout
                statusBar.SuspendLayout();

                //set up default values.
                int inputSlotMin = 0;
                int inputSlotMax = maxFrameCount - 1;
                int outputSlotMin = 0;
                int outputSlotMax = maxFrameCount - 1;

                //which parts to set visible
                StatusBarPanels visibleFlags = StatusBarPanels.None;

                //if we have a usb, we have a spyder, cricket or controller
                if (usb is SpiderUSB || usb is CricketUSB)
                {
                    if (usb is CricketUSB)
                    {
                        outputSlotMax = 7;
                        inputSlotMin = 8;
                        inputSlotMax = 15;
                        visibleFlags|=StatusBarPanels.Cricket;
                        statusBar.Panels["InputSlotLabel"].Text = "Input Slot";
                        statusBar.Panels["OutputSlotLabel"].Text = "Output Slot";
                    }
                    else
                    {
                        statusBar.Panels["InputSlotLabel"].Text = "Frame";
                        visibleFlags|=StatusBarPanels.Spyder;
                    }
                    statusBar.Panels["InputPortLabel"].Text = "Input Port";
                }
                else if (usb is ControllerUSB)
                {
                    visibleFlags|=StatusBarPanels.Console;
                    statusBar.Panels["InputPortLabel"].Text = "Console Port";
                } 
                
                //set the min and max for the items
                udCricketInputPort.Minimum = this.udCricketOutputPort.Minimum = 0;
                udCricketInputPort.Maximum = this.udCricketOutputPort.Maximum = this.maxPortNumber;
                udCricketInputSlot.Minimum = inputSlotMin;
                udCricketInputSlot.Maximum = inputSlotMax;
                udCricketOutputSlot.Minimum = outputSlotMin;
                udCricketOutputSlot.Maximum = outputSlotMax;
                //loop through the keys and set the flags for the ones in the enum 
                List<string> keys = new List<string>(Enum.GetNames(typeof(StatusBarPanels)));
                foreach (UIStatusBarPanel panel in this.statusBar.Panels)
                {
                    string key = panel.Key;
                    if (keys.Contains(key))
                    {
                        StatusBarPanels testFlag = (StatusBarPanels)Enum.Parse(typeof(StatusBarPanels), key);
                        // Each named flag is a single bit, so a nonzero AND means that panel
                        // belongs to the device's set.
                        bool visible = (visibleFlags & testFlag) > 0;
                        panel.Visible = visible;

                        if (panel.PanelType == StatusBarPanelType.Control && panel.Control != null)
                        {
                            panel.Control.Visible = visible;
                        }
                    }
                }

                
            }
            catch(Exception e1)
            {
                MessageBox.Show(this, "Exception updating status bar:\r\n\r\n" + e1.Message, e1.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                // Layout resumes even after a failure, so the status bar does not stay suspended.
                this.statusBar.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Enables/disables menus
        /// </summary>
        /// <param name="sender">sender of the events</param>
        /// <param name="e">event args</param>
        private void menuUSB_Popup(object sender, System.EventArgs e)
        {
            //everything will reference the USB.
            if (usb == null)
            {
                return;
            }

            //update verbose with current debug level
            if (sender == menuUSB)
            {
                menuVerbose.Checked = usb.Verbose;
                this.menuHighSpeed.Checked = usb.IsHighSpeed;
            }
            else if (sender == this.menuSpyderUSB)
            {
                SpiderUSB spiderUSB = usb as SpiderUSB;
                if (spiderUSB != null)
                {
                    //sets the values in the right-click menu
                    this.menuSimulateInterrupt.Checked = spiderUSB.SimulateInterrupt;
                    this.menuContinuous.Checked = config.LoopbackContinuous;
                    
                    this.menuDCMLocked.Checked = spiderUSB.IsIFDCMLocked;
                    this.menuMasterMode.Checked = spiderUSB.MasterMode;
               
                    this.menuProcessInterrupts.Checked = spiderUSB.ProcessInterrupts;
                    this.menuDisableMainBoot.Checked = spiderUSB.DisableMainBoot;
                    
                }
            } 
            else if (sender == this.menuCricketUSB)
            {
                CricketUSB cricketUSB = usb as CricketUSB;
                if (cricketUSB != null)
                {
                    byte portC = cricketUSB.PortC;
                    // Each Cricket item's Tag is a bit mask parsed as a byte and tested against
                    // the current PortC value.
                    menuCricketInterfaceReady.Checked  = (portC & byte.Parse(this.menuCricketInterfaceReady.Tag.ToString()))>0;
                    menuCricketInterfaceReset.Checked = (portC & byte.Parse(this.menuCricketInterfaceReset.Tag.ToString()))>0;
                }
            }
            else if (sender == this.menuControllerUSB)
            {
                ControllerUSB conUsb = usb as ControllerUSB;
                if (conUsb != null)
                {
                    this.menuConFPGADone.Checked = conUsb.FPGADone;
                }
            }
        }

        /// <summary>
        /// Checks the active loopback mode and shows the configured DataIO location in the item
        /// text.
        /// </summary>
        private void menuHWLoopbackMode_Popup(object sender, System.EventArgs e)
        {
            this.menuLoopbackFPGA.Checked = config.LoopbackMode == LoopbackType.LoopbackFPGA;
            this.menuLoopback8051.Checked = config.LoopbackMode == LoopbackType.Loopback8051;
            this.menuLoopbackDataIO.Checked = config.LoopbackMode == LoopbackType.LoopbackDataIO;
            this.menuLoopbackDataIO.Text = "DataIO Location " + config.LoopbackDataIOPort.ToString();
        }

        private void loopBackMode_Clicked(object sender, System.EventArgs e)
        {
            if (sender == this.menuLoopbackDataIO)
            {
                config.LoopbackMode = LoopbackType.LoopbackDataIO;
            }
            else if (sender == this.menuLoopbackFPGA)
            {
                config.LoopbackMode = LoopbackType.LoopbackFPGA;
            }
            else if (sender == this.menuLoopback8051)
            {
                config.LoopbackMode = LoopbackType.Loopback8051;
            }
        }

        private void menuContinuous_Click(object sender, System.EventArgs e)
        {
            config.LoopbackContinuous = !config.LoopbackContinuous;
        }

        private void menuDCMReset_Click(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                return;
            }
            usb.ResetIFDCM();
        }



        private void menuClearInPackets_Click(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                return;
            }
            usb.ClearInPackets();
        }

        private void menuRenumerate_Click(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                return;
            }
            TraceQueue.Trace("Renumerating USB", TracingLevel.Information, this);
            usb.Renumerate();
        }

        /// <summary>
        /// Performs a single array length loopback
        /// </summary>
        /// <param name="frameId"></param>
        /// <param name="portId"></param>
        /// <returns>negative is an error, positive is the number of polls</returns>
        int loopbackDataIOSingleIteration(int frameId, int portId)
        {
            DataIOPacket packet = new DataIOPacket();
            packet.Location = (ushort)config.LoopbackDataIOPort;
            packet.WriteFlag = DataIOWriteFlag.WRITE;
            packet.NumOfWords = 246;
            //fill with random data
            byte[] data = new byte[246 * 2];
            random.NextBytes(data);
            packet.SetDataBytes(data, 0, data.Length);
            //write the packet
            bool result = usb.WritePacket(packet, frameId, portId, PacketType.TEST_PACKET, 0, 0, 0);
            if (!result)
            {
                //tx failed
                return -1;
            }

            //wait for response
            int poll = 0;
            DateTime timeout = DateTime.Now.AddSeconds(5);
            // For example, if the flag reads clear on the third read, the loop stops with poll at
            // 3 and that is returned.
            while (packet.WriteFlag == DataIOWriteFlag.WRITE && DateTime.Now < timeout)
            {
                poll++;
                if (!usb.GetPacket(packet, frameId, portId, PacketType.TEST_PACKET, 0, 0, 0))
                {
                    //rx failed
                    return -2;
                }
            }

            //check if we got out because of timeout
            if (packet.WriteFlag != DataIOWriteFlag.NOWRITE)
            {
                TraceQueue.Trace("Failed to clear write flag during DataIO loopback test.", TracingLevel.Error, this);
                return -2;
            }

            //verify data
            byte[] rxData = packet.GetDataBytes();
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] != rxData[i])
                {
                    return -3;
                }
            }

            return poll;
        }

        /// <summary>
        /// Sets the DataIO location used by the DataIO loopback; negative values are refused by the
        /// dialog.
        /// </summary>
        private void menuLoopbackSetDataIOLocation_Click(object sender, System.EventArgs e)
        {
            NumericEntry ne = new NumericEntry();
            ne.AllowNegativeNumbers = false;
            ne.UserNumber = config.LoopbackDataIOPort;
            ne.Hex = false;
            if (ne.ShowDialog(this) == DialogResult.OK)
            {
                config.LoopbackDataIOPort = ne.UserNumber;
            }
        }

        /// <summary>
        /// Runs one loopback pass on the UI thread, to the configured list of slots and ports or to
        /// a single pair. Cricket takes the input or output slot and port as configured, and other
        /// devices use FrameId and the input port. Modes other than DataIO, FPGA and 8051 do
        /// nothing.
        /// </summary>
        private void menuLoopbackSingle_Click(object sender, System.EventArgs e)
        {
            IUSBLoopback lb = usb as IUSBLoopback;
            if (lb == null)
            {
                return;
            }

            List<SlotPortCombination> SlotPorts = new List<SlotPortCombination>();
            if (config.LoopbackType == LoopbackMode.Multiple)
            {
                foreach (SlotPortCombination spc in config.LoopbackSlotsAndPorts)
                {
                    SlotPorts.Add(spc);
                }
            } 
            else
            {
                int outputSlot = 0;
                int outputPort = 0;

                if (usb is CricketUSB)
                {
                    outputSlot = this.loopbackOutputSlot ? OutputSlotId : InputSlotId;
                    outputPort = this.loopbackOutputSlot ? OutputPortId : InputPortId;
                }
                else //use the defaults
                {
                    outputSlot = FrameId;
                    outputPort = InputPortId;
                }

                SlotPorts.Add(new SlotPortCombination() { SlotID = outputSlot, PortID = outputPort });
            }
            
        
            if (config.LoopbackMode == LoopbackType.LoopbackDataIO)
            {
                foreach (SlotPortCombination spc in SlotPorts)
                {
                    int res = loopbackDataIOSingleIteration(spc.SlotID, spc.PortID);
                    if (res > 0)
                    {
                        TraceQueue.Trace("Loopback Successful. " + res.ToString() + " Polls.", TracingLevel.Information, this);
                    }
                    else if (res == -1)
                    {
                        TraceQueue.Trace("TX Failed", TracingLevel.Error, this);
                    }
                    else if (res == -2)
                    {
                        TraceQueue.Trace("RX Failed", TracingLevel.Error, this);
                    }
                    else if (res == -3)
                    {
                        TraceQueue.Trace("Data Verification Failed", TracingLevel.Error, this);
                    }
                    else
                    {
                        TraceQueue.Trace("Unknown response from loop test: " + res.ToString(), TracingLevel.Error, this);
                    }
                }
            }
            else if (config.LoopbackMode == LoopbackType.LoopbackFPGA || config.LoopbackMode == LoopbackType.Loopback8051)
            {
                //set up the loop back paths
                lb.LoopBackFPGA = (config.LoopbackMode == LoopbackType.LoopbackFPGA);

                foreach (SlotPortCombination spc in SlotPorts)
                {
                    string text = string.Format("Slot{0} Port {1}: ",spc.SlotID, spc.PortID);
                    // LoopbackTest results are read as 0 success, -1 send failure, -2 receive
                    // failure, other negatives general failure, and positive a count of data
                    // errors.
                    int res = lb.LoopbackTest((byte)spc.SlotID, (byte)spc.PortID, 0);
                    if (res == 0)
                    {
                        TraceQueue.Trace(text + "Loopback Successful", TracingLevel.Information, this);
                    }
                    else if (res < 0)
                    {
                        if (res == -1)
                        {
                            TraceQueue.Trace(text + "Loopback Tx Failed", TracingLevel.Error, this);
                        }
                        else if (res == -2)
                        {
                            TraceQueue.Trace(text + "Loopback Rx Failed", TracingLevel.Error, this);
                        }
                        else
                        {
                            TraceQueue.Trace(text + "Loopback Failed: " + res.ToString(), TracingLevel.Error, this);
                        }
                    }
                    else if (res > 0)
                    {
                        TraceQueue.Trace(text + "Loopback Data Errors: " + res.ToString(), TracingLevel.Error, this);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the iteration count before signalling, so the loopback thread reads 100 when it
        /// wakes.
        /// </summary>
        private void menuLoopback100_Click(object sender, System.EventArgs e)
        {
            loopbackCount = 100;
            usbLoopbackEvent.Set();
        }

        private void menuLoopback1000_Click(object sender, System.EventArgs e)
        {
            loopbackCount = 1000;
            usbLoopbackEvent.Set();
        }

        /// <summary>
        /// True only for OutputSlot; a Multiple setting reads as false, and setting false selects
        /// InputSlot.
        /// </summary>
        bool loopbackOutputSlot
        {
            get
            {
                return config.LoopbackType == LoopbackMode.OutputSlot;
            }
            set
            {
                config.LoopbackType = value ? LoopbackMode.OutputSlot : LoopbackMode.InputSlot;
            }
        }

        /// <summary>
        /// Body of the loopback thread. Each pass rebuilds the target list, runs loopbackCount
        /// iterations over every target, traces a summary, then resets the counters. For example,
        /// 100 iterations over 2 targets make 200 tests.
        /// </summary>
        private void loopbackEntry()
        {
            // A device without the loopback interface has no loopback thread, as the Loopback
            // menu is disabled for it.
            IUSBLoopback lb = usb as IUSBLoopback;
            if (lb == null)
            {
                return;
            }

            // Passed to LoopbackTest and incremented each call; as a byte it wraps from 255 back
            // to 0.
            byte addrVal = 0x00;
            int loopbackSuccessCount = 0;
            int loopbackTxFailedCount = 0;
            int loopbackRxFailedCount = 0;
            int dataErrorCount = 0;
            int dataIOMinCount = Int32.MaxValue;
            int dataIOMaxCount = 0;
            bool cricket = usb is CricketUSB;
            bool firstTime = true;
            try
            {
                while (true)
                {
                    // The first pass always waits for a signal; after that, continuous mode starts
                    // the next pass at once, and turning it off makes the next pass wait again.
                    if (firstTime || !config.LoopbackContinuous)
                    {
                        usbLoopbackEvent.WaitOne();
                        firstTime = false;
                    }

                    //everything needs to do this, and the DataIO is probably the slowest, since it requires the data back
                    //to verify it.
                    //Assume one slot per loopback mode, we will need to create the list of slots and ports.
                    List<SlotPortCombination> SlotPorts = new List<SlotPortCombination>();
                    // Targets are rebuilt every pass, so changes to slots, ports or the Multiple
                    // list apply from the next pass.
                    if (config.LoopbackType == LoopbackMode.Multiple)
                    {
                        foreach (SlotPortCombination spc in config.LoopbackSlotsAndPorts)
                        {
                            SlotPorts.Add(spc);
                        }
                    }
                    else
                    {
                        int outputSlot = 0;
                        int outputPort = 0;
                        
                        if (cricket)
                        {
                            outputSlot = this.loopbackOutputSlot ? OutputSlotId : InputSlotId;
                            outputPort = this.loopbackOutputSlot ? OutputPortId : InputPortId;
                        } 
                        else //use the defaults
                        {
                            outputSlot = FrameId;
                            outputPort = InputPortId;
                        }

                        SlotPorts.Add(new SlotPortCombination() { SlotID = outputSlot, PortID = outputPort });
                    }
                    
                    
                    if (SlotPorts != null && SlotPorts.Count > 0)
                    {
                        string startMessage = string.Format("Starting {0} iterations to {1} slots/ports", this.loopbackCount, SlotPorts.Count);
                        TraceQueue.Trace(startMessage, TracingLevel.Information, this);

                        //We need to set up the LB only 1 time.  it will be the same for every SlotPort 
                        if (config.LoopbackMode == LoopbackType.Loopback8051 || config.LoopbackMode == LoopbackType.LoopbackFPGA)
                        {
                            lb.LoopBackFPGA = (config.LoopbackMode == LoopbackType.LoopbackFPGA);
                        }

                        DateTime startTime = DateTime.Now;
                        for (int i = 0; i < loopbackCount; i++)
                        {
                            foreach (SlotPortCombination spc in SlotPorts)
                            {
                                //dataIO loopback is the only loopback that has a Packet Response
                                if (config.LoopbackMode == LoopbackType.LoopbackDataIO)
                                {
                                    int res = loopbackDataIOSingleIteration(spc.SlotID, spc.PortID);
                                    if (res > 0)
                                    {
                                        //initially we just want to print a message for the Min and the Max.
                                        loopbackSuccessCount++;
                                        if (res < dataIOMinCount)
                                        {
                                            dataIOMinCount = res;
                                        }
                                        if (res > dataIOMaxCount)
                                        {
                                            dataIOMaxCount = res;
                                        }
                                    }
                                    else if (res == -1)
                                    {
                                        loopbackTxFailedCount++;
                                    }
                                    else if (res == -2)
                                    {
                                        loopbackRxFailedCount++;
                                    }
                                    else if (res == -3)
                                    {
                                        dataErrorCount++;
                                    }
                                    else
                                    {
                                        TraceQueue.Trace("Unknown response from loop test: " + res.ToString(), TracingLevel.Error, this);
                                    }
                                }
                                else
                                {
                                    int res = lb.LoopbackTest((byte)spc.SlotID, (byte)spc.PortID, addrVal++);
                                    if (res == 0)
                                    {
                                        loopbackSuccessCount++;
                                    }
                                    else if (res == -1)
                                    {
                                        loopbackTxFailedCount++;
                                    }
                                    else if (res == -2)
                                    {
                                        loopbackRxFailedCount++;
                                    }
                                    else if (res > 0)
                                    {
                                        // For FPGA and 8051 tests a positive result is a count of
                                        // errors, so it is added; DataIO counts one per failed
                                        // comparison.
                                        dataErrorCount += res;
                                    }
                                }
                            }
                        }

                        string summary = string.Format("Completed {0} iterations ({1} slots/ports in {2})", this.loopbackCount, SlotPorts.Count, DateTime.Now.Subtract(startTime));
                        TraceQueue.Trace(summary, TracingLevel.Information, this);

                        if (loopbackSuccessCount > 0)
                        {
                            TraceQueue.Trace(loopbackSuccessCount + " Succeeded", TracingLevel.Information, this);
                        }

                        if (loopbackTxFailedCount > 0)
                        {
                            TraceQueue.Trace(loopbackTxFailedCount + " Transmit Failures", TracingLevel.Error, this);
                        }

                        if (loopbackRxFailedCount > 0)
                        {
                            TraceQueue.Trace(loopbackRxFailedCount + " Receive Failures", TracingLevel.Error, this);
                        }

                        if (dataErrorCount > 0)
                        {
                            TraceQueue.Trace(dataErrorCount + " Data Errors", TracingLevel.Error, this);
                        }
                                    
                        if (config.LoopbackMode == LoopbackType.LoopbackDataIO)
                        {
                            TraceQueue.Trace(string.Format("Min Polls: {0} Max Polls: {1}", dataIOMinCount, dataIOMaxCount), TracingLevel.Information, this);
                        }
                        
                        //reset our counters
                        loopbackTxFailedCount = 0;
                        loopbackRxFailedCount = 0;
                        dataErrorCount = 0;
                        loopbackSuccessCount = 0;
                        dataIOMinCount = Int32.MaxValue;
                        dataIOMaxCount = 0;
                    }
                }
            }
            catch
            {
                TraceQueue.Trace("Exiting Loopback Thread",TracingLevel.Information,this);
            }
        }

        /// <summary>
        /// Reads a register map from a frame and port. The request is built from the map and sent
        /// on endpoint 2, the reply read into the same buffer on endpoint 3, and the map updated
        /// from the reply, which is how its data elements get new values. Returns null on failure,
        /// leaving the map as it was; without a device it returns the unsent request and leaves the
        /// map alone.
        /// </summary>
        internal Packet readRegMapFromUSB(RegMap rm, int frame, int port)
        {
            Packet packet = new Packet();
            rm.UpdatePacketFromRegMap(ref packet);
            packet.FrameID = (byte)frame;
            packet.PortID = (byte)port;
            packet.Write = false;
            // Passed by reference to both transfers and starts at 512 bytes.
            long size = 512;

            if (usb != null)
            {
                object lockObj = null;
                bool ts = false;
                try
                {
                    // Holding usb.Lock across send and reply keeps another thread's request from
                    // slipping between them; the ref flag makes the finally release the lock only
                    // if it was taken.
                    System.Threading.Monitor.Enter(lockObj = usb.Lock, ref ts);
                    bool resultTx = usb.EndPointXferData(2, ref packet.Raw, ref size);
                    if (!resultTx)
                    {
                        TraceQueue.Trace("Tx Failed", TracingLevel.Error, this);
                        return null;
                    }

                    bool resultRx = usb.EndPointXferData(3, ref packet.Raw, ref size);
                    if (!resultRx)
                    {
                        TraceQueue.Trace("Rx Failed", TracingLevel.Error, this);
                        return null;
                    }
                }
                finally
                {
                    if (ts)
                    {
                        System.Threading.Monitor.Exit(lockObj);
                    }
                }

                rm.UpdateFromPacket(ref packet);
            }
            return packet;
        }

        /// <summary>
        /// Builds a write packet from the map's current contents and sends it on endpoint 2 without
        /// reading a reply, then updates the map from that packet. A failed send returns without
        /// updating the map; without a device only the map update runs.
        /// </summary>
        internal void writeRegMapToUSB(RegMap rm, int frame, int port)
        {
            Packet packet = new Packet();
            rm.UpdatePacketFromRegMap(ref packet);
            packet.FrameID = (byte)frame;
            packet.PortID = (byte)port;
            packet.Write = true;
            long size = 512;

            if (usb != null)
            {
                // The write takes usb.Lock as the read does, so it cannot slip between another
                // thread's request and reply.
                bool resultTx;
                lock (usb.Lock)
                    resultTx = usb.EndPointXferData(2, ref packet.Raw, ref size);
                if (!resultTx)
                {
                    TraceQueue.Trace("Tx Failed", TracingLevel.Error, this);
                    return;
                }
            }

            //update header with the new info
            rm.UpdateFromPacket(ref packet);
        }

        /// <summary>
        /// This function sets up the usb response time for the sync interrupt transactions,
        /// i.e., the rx from the host point of view.
        /// </summary>
        /// <param name="timeout">the value of the timeout</param>
        private void setUSBResponseTimeout(int timeout)
        {
            //store timeout in the registry.
            config.USBTimeout = timeout;
            TraceQueue.Trace("Setting USB Timeout to " + timeout, TracingLevel.Information, this);

            //update default timeouts
            usb.EndPointSetTimeOut(2, (ulong)timeout);
            usb.EndPointSetTimeOut(3, (ulong)timeout);

            TraceQueue.Trace("Timeout Value Read EP1: " + usb.EndPointGetTimeOut(1), TracingLevel.Information, this);
            TraceQueue.Trace("Timeout Value Read EP2: " + usb.EndPointGetTimeOut(2), TracingLevel.Information, this);
            TraceQueue.Trace("Timeout Value Read EP3: " + usb.EndPointGetTimeOut(3), TracingLevel.Information, this);
        }

        /// <summary>
        /// Prompts for a new timeout, primed with endpoint 3's current value, and applies it to
        /// both endpoints.
        /// </summary>
        private void setResponseTimeout(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                MessageBox.Show("Must have a USB Connection to Set the Timeout");
                return;
            }

            NumericEntry entry = new NumericEntry();
            entry.Text = "TimeOut Value";
            entry.UserNumber = (int)usb.EndPointGetTimeOut(3);
            entry.Hex = false;
            if (entry.ShowDialog() == DialogResult.OK)
            {
                setUSBResponseTimeout(entry.UserNumber);
            }
        }

        /// <summary>
        /// Menu items do not toggle their check on their own; the check was set from the device
        /// when the menu opened, so the new setting is its inverse.
        /// </summary>
        private void menuMasterMode_Click(object sender, System.EventArgs e)
        {
            SpiderUSB sp = usb as SpiderUSB;
            if (sp == null)
            {
                return;
            }

            sp.MasterMode = !menuMasterMode.Checked;
        }

        private void menuHighSpeed_Click(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                return;
            }
            // The check mark still shows the state read at popup, so the device gets the opposite
            // setting.
            usb.IsHighSpeed = !menuHighSpeed.Checked;
        }

        /// <summary>
        /// Clicking the status panel re-reads the connection state and repaints it.
        /// </summary>
        private void usbConnected_Click(object sender, System.EventArgs e)
        {
            this.IsUSBConnected = usb == null ? null : usb.IsConnected;
        }

        /// <summary>
        /// Restarts the USB interface and shows the resulting connection state; without a device
        /// the panel shows yellow.
        /// </summary>
        private void menuResetUSB_Click(object sender, System.EventArgs e)
        {
            //reset the entire usb interface.
            if (usb == null)
            {
                this.IsUSBConnected = null;
                return;
            }

            usb.Shutdown();
            usb.Startup();

            this.IsUSBConnected = usb.IsConnected;
        }

        private void menuSimulateInterrupt_Click(object sender, System.EventArgs e)
        {
            SpiderUSB usbc = usb as SpiderUSB;
            if (usbc == null)
            {
                return;
            }
            // Here the check is flipped first and the device is set from the new check state.
            this.menuSimulateInterrupt.Checked = !this.menuSimulateInterrupt.Checked;
            usbc.SimulateInterrupt = this.menuSimulateInterrupt.Checked;
        }

        private void menuProcessInterrupts_Click(object sender, System.EventArgs e)
        {
            SpiderUSB usbc = usb as SpiderUSB;
            if (usbc == null)
            {
                return;
            }
            // Toggling starts or stops the Spider interrupt monitor; Dispose starts it again if it
            // was left off.
            this.menuProcessInterrupts.Checked = !menuProcessInterrupts.Checked;
            if (this.menuProcessInterrupts.Checked)
            {
                usbc.StartInterruptMonitor();
            }
            else
            {
                usbc.ShutdownInterruptMonitor();
            }
        }

        private void menuDisableMainBoot_Click(object sender, System.EventArgs e)
        {
            SpiderUSB usbc = usb as SpiderUSB;
            if (usbc == null)
            {
                return;
            }

            this.menuDisableMainBoot.Checked = !this.menuDisableMainBoot.Checked;
            if (this.menuDisableMainBoot.Checked)
            {
                usbc.DisableMainBoot = true;
            }
            else
            {
                usbc.DisableMainBoot = false;
            }
        }

        private void menuQuery(object sender, System.EventArgs e)
        {
            SpiderUSB sp = usb as SpiderUSB;
            if (sp == null)
            {
                return;
            }

            // The item text is All or a module number, which selects the query.
            MenuItem mi = (MenuItem)sender;

            if (mi.Text == "All")
            {
                sp.PrintIdentFromModulesFound();
            }
            else
            {
                int module = Convert.ToInt32(mi.Text);
                sp.PrintIdentFromModules(module);
            }
        }

        private void menuInitIdentAndStatus(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                return;
            }

            //only works with Spider
            SpiderUSB sp = usb as SpiderUSB;
            if (sp != null)
            {
                sp.InitializeAllPacketHeaders();
            }
        }

        private void menuVerbose_Click(object sender, System.EventArgs e)
        {
            if (usb == null)
            {
                return;
            }
            //toggle usb
            usb.Verbose = !menuVerbose.Checked;
            //wait for the menu to pop up and then update the CheckMark.
        }

        /// <summary>
        /// Copies the whole view list, not only the selected rows, to the clipboard as
        /// tab-separated text and as comma-separated CSV; at least one row must be selected to
        /// start.
        /// </summary>
        private void menuViewCopy_Click(object sender, System.EventArgs e)
        {
            ListView listView = this.getSelectedView(sender);
            if (listView == null || listView.SelectedItems.Count == 0)
            {
                return;
            }

            DataObject dataObject = new DataObject();
            
            string text = this.buildCSVString(listView, '\t');
            if (!string.IsNullOrEmpty(text))
            {
                dataObject.SetText(text);
            }

            string csvText = this.buildCSVString(listView, ',');
            if (!string.IsNullOrEmpty(csvText))
            {
                byte[] rawBytes = UTF8Encoding.UTF8.GetBytes(csvText);
                using (MemoryStream csvStream = new MemoryStream(rawBytes))
                {
                    dataObject.SetData(DataFormats.CommaSeparatedValue, csvStream);
                    // Passing true keeps the data on the clipboard after the application exits.
                    Clipboard.SetDataObject(dataObject, true);
                }
            }            
        }

        /// <summary>
        /// Builds a header line with each column name followed by the separator, then one line per
        /// row with its subitem texts joined by the separator. For example, columns A and B with a
        /// row x, y and a tab separator give A\tB\t, a newline, then x\ty.
        /// </summary>
        private string buildCSVString(ListView listView, char fieldSeparator)
        {
            //build a CSV here
            StringBuilder sb = new StringBuilder();

            if (listView == null)
            {
                return string.Empty;
            }
            foreach (ColumnHeader h in listView.Columns)
            {
                sb.Append(h.Text);
                sb.Append(fieldSeparator);
            }
            foreach (ListViewItem item in listView.Items)
            {
                sb.AppendLine();
                sb.Append(item.Text);
                int count = item.SubItems.Count;
                for (int i = 1; i < count; i++)
                {
                    sb.Append(fieldSeparator);
                    sb.Append(item.SubItems[i].Text);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Shows the raw packet header of the first selected view element. It first follows frame
        /// and port if set and reads the map over USB, then redraws the row, turning it cyan if the
        /// value changed. Elements whose map or data element has gone are removed from the view.
        /// </summary>
        private void menuViewHeader_Click(object sender, System.EventArgs e)
        {
            ListView listView = this.getSelectedView(sender);
            if (listView == null || listView.SelectedItems.Count == 0)
            {
                return;
            }

            //update the element first
            ListViewItem item = listView.SelectedItems[0];
            if (item == null || item.Tag == null)
            {
                return;
            }

            ViewElement element = (ViewElement)item.Tag;

            DataElement de = config.GetDataElement(element);
            RegMap rm = config.GetRegMap(element);
            if (de == null || rm == null)
            {
                //remove the invalid element
                item.Remove();
                return;
            }

            //cache our current value
            ushort lastValue = de.LastValue;

            //update the element to follow the frame, port
            if (viewFrameFollow)
            {
                element.FrameID = getScriptFrame(element.Type);
            }
            if (viewPortFollow)
            {
                element.Port = getScriptPort(element.Type);
            }

            if (usb != null)
            {
                // The frame comes from getViewFrameId for the element's type, not from the
                // element's stored FrameID.
                Packet pkt = readRegMapFromUSB(rm, getViewFrameId(element), element.Port);
                if (pkt == null)
                {
                    TraceQueue.Trace("Packet Read Failed", TracingLevel.Error, this);
                }
                else
                {
                    HeaderViewer headerView = new HeaderViewer();
                    headerView.SetValues(getViewFrameId(element), element.Port, pkt.Value1, pkt.Key0, pkt.Key1, rm.PktType, pkt);
                    headerView.ShowDialog(this);
                }
            }

            //update the item from the config now that we've updated the register
            item.SubItems[0].Text = element.Type.ToString();
            item.SubItems[1].Text = rm.Name;
            item.SubItems[2].Text = element.FrameID.ToString();
            item.SubItems[3].Text = element.Port.ToString();
            item.SubItems[4].Text = de.Name;
            item.SubItems[5].Text = de.ValueString(!config.DisplayValuesInHex);

            //compare to see if the value changed
            if (de.LastValue != lastValue)
            {
                item.BackColor = Color.Cyan;
            }
            else
            {
                item.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Programs a chosen file into a PROM page picked in the BurnProm dialog, through a
        /// ControllerChannel on the current device; the call runs on the UI thread.
        /// </summary>
        private void menuBurnProm_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.AutoUpgradeEnabled = true;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                if (File.Exists(ofd.FileName))
                {
                    BurnProm bp = new BurnProm();
                    if (bp.ShowDialog(this) == DialogResult.OK)
                    {
                        ControllerChannel channel = new ControllerChannel(usb);
                        DataIOMessage message = new DataIOMessage(DataIOAction.ProgramProm, channel, ofd.FileName, bp.Page);
                        DataIOProcessor.WritePromNoThreading(message);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as the burn command, but verifies the PROM against the file instead of
        /// programming it.
        /// </summary>
        private void menuVerifyProm_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.AutoUpgradeEnabled = true;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                if (File.Exists(ofd.FileName))
                {
                    BurnProm bp = new BurnProm();
                    if (bp.ShowDialog(this) == DialogResult.OK)
                    {
                        ControllerChannel channel = new ControllerChannel(usb);
                        DataIOMessage message = new DataIOMessage(DataIOAction.VerifyProm, channel, ofd.FileName, bp.Page);
                        DataIOProcessor.WritePromNoThreading(message);
                    }
                }
            }
        }

        private void menuConsoleIPTester_Click(object sender, System.EventArgs e)
        {
            ConsoleIPDiag consoleIPDiag = new ConsoleIPDiag();
            consoleIPDiag.Startup();
            consoleIPDiag.Show();
        }

        /// <summary>
        /// The packet editor needs a ControllerUSB; other devices get a message instead.
        /// </summary>
        private void menuChannel0PacketEditor_Click(object sender, EventArgs e)
        {
            if (usb is ControllerUSB)
            {
                RamViewer ram = new RamViewer();
                ram.Startup(usb as ControllerUSB);
                ram.Show();
            }
            else
                MessageBox.Show(this, "Requires ControllerUSB", "Unable to display", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void menuBurn8051Proms_Click(object sender, EventArgs e)
        {
            if (usb is ControllerUSB)
            {
                Burn8051Prom burnDlg = new Burn8051Prom();
                burnDlg.Startup(usb as ControllerUSB);
                burnDlg.ShowDialog(this);
            }
        }

        private void menuBurnSpyderProm_Click(object sender, EventArgs e)
        {
            if (usb is SpiderUSB)
            {
                BurnSpyderProm burnDlg = new BurnSpyderProm();
                burnDlg.Startup(usb as SpiderUSB);
                burnDlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread: each copied element runs with a 1 ms pause, and
        /// batched pokes are flushed at the end.
        /// </summary>
        private void scriptProcessor_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            for (int i = 0; i < runningElements.Count; i++)
            {
                this.runScriptElement(runningElements[i]);
                System.Threading.Thread.Sleep(1);
            }
            this.flushPendingTransactions();
        }

        /// <summary>
        /// Runs on the UI thread after the worker finishes: it releases the Run button and beeps.
        /// </summary>
        private void scriptProcessor_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            tbScript.Buttons[2].Pushed = false;
            System.Console.Beep();
        }

        /// <summary>
        /// Stops the alert viewer when the form closes; it was started with a null argument in
        /// Startup.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (alertViewer != null)
                alertViewer.Shutdown();
        }

        /// <summary>
        /// Applies the interval text and the enabled button to the timer, marshalling to the UI
        /// thread when needed. For example, 250 sets a 250 ms interval; the panel shows green when
        /// enabled and gray when not.
        /// </summary>
        private void updateViewIntervalTimer()
        {
            if (this.InvokeRequired && this.Created)
            {
                this.Invoke(new MethodInvoker(updateViewIntervalTimer));
                return;
            }

            int newInterval;
            // Text that does not parse, or a value below one, leaves the old interval in force, but
            // Enabled and the panel colour are still refreshed.
            if (int.TryParse(txtViewInterval.Text, out newInterval) && newInterval > 0)
                viewIntervalTimer.Interval = newInterval;

            viewIntervalTimer.Enabled = btnIntervalEnabled.Checked;
            pnlViewUpdate.BackColor = (btnIntervalEnabled.Checked ? Color.Green : Color.Gray);
        }

        /// <summary>
        /// Refreshes only the auto-update view list, one USB read per row. The panel alternates
        /// green and orange on each tick as a sign that updates are running.
        /// </summary>
        private void viewIntervalTimer_Tick(object sender, EventArgs e)
        {
            if (this.InvokeRequired && this.Created)
            {
                this.Invoke(new EventHandler(viewIntervalTimer_Tick), sender, e);
                return;
            }
            pnlViewUpdate.BackColor = (pnlViewUpdate.BackColor == Color.Green ? Color.Orange : Color.Green);
            foreach (ListViewItem item in listViewAutoElements.Items)
            {
                updateViewItem(item);
            }
        }

        private void btnIntervalEnabled_CheckedChanged(object sender, EventArgs e)
        {
            updateViewIntervalTimer();
        }

        private void txtViewInterval_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the typed interval; Escape first restores the text to the interval in
            // force, then applies it.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
            {
                if (e.KeyCode == Keys.Escape)
                    txtViewInterval.Text = viewIntervalTimer.Interval.ToString();

                updateViewIntervalTimer();
                txtViewInterval.SelectAll();
                txtViewInterval.Focus();
            }
        }

        private void txtViewInterval_Leave(object sender, EventArgs e)
        {
            updateViewIntervalTimer();
        }

        /// <summary>
        /// Checks each Port C bit item whose Tag parses as a byte mask that is set in the current
        /// PortC value. For example, Tag 4 with PortC 0x06 is checked; without a device every item
        /// is unchecked.
        /// </summary>
        private void menuPortC_Popup(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null)
                return;

            byte pc = usb == null? (byte)0: usb.PortC;

            byte val;
            foreach (MenuItem it in item.MenuItems)
            {
                if (byte.TryParse(it.Tag.ToString(), out val))
                    it.Checked = (val & pc) > 0;
            }
        }

        /// <summary>
        /// The check still shows the state before the click, so an unchecked item sets its bit and
        /// a checked one clears it. For example, PortC 0x02 with mask 4 becomes 0x06, and clearing
        /// again gives 0x02.
        /// </summary>
        private void portCMenuItem_Clicked(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null || item.Tag == null || usb == null)
                return;

            byte val;
            if (byte.TryParse(item.Tag.ToString(), out val))
            {
                bool wasClicked = !item.Checked;
                if (wasClicked)
                    usb.PortC = (byte)(usb.PortC | val);
                else
                    usb.PortC = (byte)(usb.PortC & (~val));
            }
        }

        /// <summary>
        /// Rebuilds a port submenu on each popup with items 0 to maxPortNumber. In the script menus
        /// each item's Tag holds InputBoard or OutputBoard and a click adds that module to the
        /// script. In the view menu the Tag stays null and a click reassigns the port.
        /// </summary>
        private void populatePortListForMenuItem(object sender, EventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                ModuleType? moduleType = null;
                EventHandler handler = null;
                if (sender == cmScriptInputPort)
                {
                    handler = addModuleToScript;
                    moduleType = ModuleType.InputBoard;
                }
                else if (sender == cmScriptOutputPort)
                {
                    handler = addModuleToScript;
                    moduleType = ModuleType.OutputBoard;
                }
                else if (sender == cmViewPort)
                {
                    handler = assignPortToSelectedViewElements;
                }

                mi.MenuItems.Clear();
                int limit = this.maxPortNumber + 1;
                for (int i = 0; i < limit; i++)
                {
                    MenuItem it = new MenuItem();
                    it.Text = i.ToString();
                    it.Tag = moduleType;
                    if (handler != null)
                        it.Click += handler;

                    mi.MenuItems.Add(it);
                }
            }
        }

        /// <summary>
        /// Rebuilds a frame submenu on each popup with items 0 to maxFrameCount minus one, wired to
        /// add InputInterface or OutputInterface to the script, or to reassign view frames.
        /// </summary>
        private void populateFrameListForMenuItem(object sender, EventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                EventHandler handler = null;
                ModuleType? moduleType = null;
                if (sender == cmScriptInputFrame)
                {
                    handler = addModuleToScript;
                    moduleType = ModuleType.InputInterface;
                }
                else if (sender == cmScriptOutputFrame)
                {
                    handler = addModuleToScript;
                    moduleType = ModuleType.OutputInterface;
                }
                else if (sender == cmViewFrame)
                {
                    handler = assignFrameToSelectedViewElements;
                }

                mi.MenuItems.Clear();
                int limit = this.maxFrameCount;
                for (int i = 0; i < limit; i++)
                {
                    MenuItem it = new MenuItem();
                    it.Text = i.ToString();
                    it.Tag = moduleType;
                    if (handler != null)
                        it.Click += handler;

                    mi.MenuItems.Add(it);
                }
            }
        }

        /// <summary>
        /// Receives saves from the data element dialog: a new element is added under the selected
        /// map's next free ID and listed, an edited one has its row redrawn, and the config is
        /// saved in both cases.
        /// </summary>
        private void DataElementForm_SaveClicked(DataElementEventArgs e)
        {
            DataElement element = e.Element;
            if (e.Operation == CreateEditMode.CreateNew)
            {
                if (regMap != null)
                {
                    int deviceId = config.GetNextID(regMap.DataElements);

                    regMap.DataElements.Add(deviceId, element);
                    addDataElementItem(element);
                }
            }
            else if (e.Operation == CreateEditMode.EditExisting)
            {
                refreshDataElement(element);
            }

            config.Save(Path.Combine(appPath, "LLDiagConfig.xml"));
        }

        /// <summary>
        /// Adds each created element under a fresh ID from GetNextID, which is asked again for
        /// every element; the config is not saved here.
        /// </summary>
        private void DataElementArrayForm_SaveClicked(DataElement[] newElements)
        {
            if (newElements == null || newElements.Length == 0 || regMap == null)
                return;

            foreach (DataElement element in newElements)
            {
                int deviceId = config.GetNextID(regMap.DataElements);

                regMap.DataElements.Add(deviceId, element);
                addDataElementItem(element);
            }
        }

        private void menuCricketFlashProgrammer_Click(object sender, EventArgs e)
        {
            // The form gets the device cast to CricketUSB, which is null for other devices.
            CricketFlashProgramForm flashProg = new CricketFlashProgramForm(usb as CricketUSB);
            flashProg.Show(this);
        }

        private void menuCricketQueryModules_Click(object sender, EventArgs e)
        {
            CricketUSB cricket = usb as CricketUSB;
            // The query runs on a thread-pool thread so the UI is not blocked while modules
            // answer.
            if (cricket != null)
                System.Threading.ThreadPool.QueueUserWorkItem((state) => { cricket.PrintIdentFromModules(); });
        }

        /// <summary>
        /// Builds one item per slot, 0 to maxFrameCount minus one, each querying only its own slot.
        /// </summary>
        private void menuCricketQueryModules_Popup(object sender, EventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi == null)
                return;

            mi.MenuItems.Clear();

            int limit = this.maxFrameCount;
            for (int i = 0; i < limit; i++)
            {
                // A fresh copy per iteration gives each handler its own slot number; capturing i
                // directly would share one variable across all items.
                int slot = i;
                mi.MenuItems.Add(new MenuItem("Slot " + slot, new EventHandler((sender2, e2) => { CricketUSB cricket = usb as CricketUSB; if (cricket != null) cricket.PrintIdentFromModules(slot); })));
            }
        }

        private void menuCricketRestartInterface_Click(object sender, EventArgs e)
        {
            CricketUSB cricket = usb as CricketUSB;
            if (cricket != null)
            {
                // Restarts the Cricket interface by shutting it down and starting it up again;
                // other devices ignore the command.
                cricket.Shutdown();
                cricket.Startup();
            }
        }

        /// <summary>
        /// Input and output slot modes apply only to Cricket, so they are disabled for other
        /// devices; the checks reflect the stored loopback settings.
        /// </summary>
        private void menuLoopback_Popup(object sender, EventArgs e)
        {
            bool isCricket = usb is CricketUSB;
            this.menuLoopbackInputSlot.Enabled = isCricket;
            this.menuLoopbackOutputSlot.Enabled = isCricket;

            menuLoopbackInputSlot.Checked = config.LoopbackType == LoopbackMode.InputSlot;
            menuLoopbackOutputSlot.Checked = config.LoopbackType == LoopbackMode.OutputSlot;
            menuLoopbackMultiple.Checked = config.LoopbackType == LoopbackMode.Multiple;
            menuContinuous.Checked = config.LoopbackContinuous;
        }

        private void menuLoopbackInputBoard_Click(object sender, EventArgs e)
        {
            config.LoopbackType = LoopbackMode.InputSlot;
        }

        private void menuLoopbackOutputBoard_Click(object sender, EventArgs e)
        {
            config.LoopbackType = LoopbackMode.OutputSlot;
        }

        /// <summary>
        /// Edits the list of slot and port pairs; OK saves the list and switches loopback to
        /// Multiple.
        /// </summary>
        private void menuLoopbackMultiple_Click(object sender, EventArgs e)
        {
            SlotPortSelectionDialog dlg = new SlotPortSelectionDialog();
            dlg.Items = config.LoopbackSlotsAndPorts;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                config.LoopbackType = LoopbackMode.Multiple;
                config.LoopbackSlotsAndPorts = dlg.Items;
            }
        }

        /// <summary>
        /// Adds a signed delta to the offset of every selected data element, then redraws the list.
        /// For example, offset 8 with delta -2 becomes 6. The config is not saved here.
        /// </summary>
        private void menuAdjustElementOffset_Click(object sender, EventArgs e)
        {
            NumericEntry entry = new NumericEntry();
            entry.Text = "Enter offset value";
            entry.AllowNegativeNumbers = true;
            entry.Hex = false;
            if (entry.ShowDialog(this) == DialogResult.OK)
            {
                int offsetDelta = entry.UserNumber;
                foreach (ListViewItem lvItem in listDataElements.SelectedItems)
                {
                    DataElement element = (DataElement)lvItem.Tag;
                    element.Offset += offsetDelta;
                }

                updateDataElements();
            }
        }

        private void menuCricketFlashVersionFile_Click(object sender, EventArgs e)
        {
            CricketFlashVersionForm flashProg = new CricketFlashVersionForm(usb as CricketUSB);
            flashProg.Show(this);
        }

        /// <summary>
        /// Sets the View menu checks from config each time it opens, so toggles made by the click
        /// handlers show up.
        /// </summary>
        private void menuView_Popup(object sender, EventArgs e)
        {
            menuViewPortFollow.Checked = config.ViewFollowsPort;
            menuFramePortFollow.Checked = config.ViewFollowsFrame;
            menuViewHex.Checked = config.DisplayValuesInHex;
            menuViewDecimal.Checked = !config.DisplayValuesInHex;
        }

        /// <summary>
        /// Toggles the stored flag; the check mark follows on the next menu popup.
        /// </summary>
        private void menuViewPortFollow_Click(object sender, EventArgs e)
        {
            this.config.ViewFollowsPort = !this.config.ViewFollowsPort;
        }

        private void menuFramePortFollow_Click(object sender, EventArgs e)
        {
            this.config.ViewFollowsFrame = !this.config.ViewFollowsFrame;
        }

        private void menuCricketFlashReader_Click(object sender, EventArgs e)
        {
            CricketFlashSaveForm flashRead = new CricketFlashSaveForm(usb as CricketUSB);
            flashRead.Show(this);
        }

        /// <summary>
        /// Lists only slots that report flash. The check shows the locked state, and a click
        /// unlocks a locked slot or locks an unlocked one, using the state read when the menu
        /// opened.
        /// </summary>
        private void menuCricketSafetyFlash_Popup(object sender, EventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi == null)
                return;

            mi.MenuItems.Clear();

            foreach (int slot in CricketUSB.ValidSlots)
            {
                bool isLocked;
                bool hasFlash = (usb as CricketUSB).IsFlashLocked(slot, out isLocked);
                if (hasFlash)
                {
                    MenuItem item = new MenuItem() { Text = "Slot " + slot, Tag = slot, Checked = isLocked };
                    item.Click += new EventHandler((sender2, e2) =>
                    {
                        MenuItem sMI = (MenuItem)sender2;
                        int sSlot = (int)sMI.Tag;
                        bool ssLocked = sMI.Checked;

                        if (ssLocked)
                            (usb as CricketUSB).UnlockFlash(sSlot);
                        else
                            (usb as CricketUSB).LockFlash(sSlot);
                    });

                    mi.MenuItems.Add(item);
                }
            }
        }

        private void menuViewInterruptData_Click(object sender, EventArgs e)
        {
            // Opens a non-modal viewer on the current device interface.
            InterruptDataViewer dataViewer = new InterruptDataViewer(this.usb);
            dataViewer.Show(this);
        }

        /// <summary>
        /// Lets useScriptTransactions read the checkbox through Invoke and get a bool back.
        /// </summary>
        private delegate bool BoolHandler();

        /// <summary>
        /// Status bar panels
        /// </summary>
        [Flags]
        protected enum StatusBarPanels
        {
            /// <summary>label showing 'Slot:'</summary>
            InputSlotLabel = 1 << 0,
            /// <summary>label showing the slot number</summary>
            InputSlotValue = 1 << 1,

            /// <summary>label showing 'Port:'</summary>
            InputPortLabel = 1 << 2,
            /// <summary>label showing the port number</summary>
            InputPortValue = 1 << 3,

            /// <summary>label showing 'Slot:'</summary>
            OutputSlotLabel = 1 << 4,
            /// <summary>label showing the slot number</summary>
            OutputSlotValue = 1 << 5,

            /// <summary>label showing 'Port:'</summary>
            OutputPortLabel = 1 << 6,
            /// <summary>label showing the port number</summary>
            OutputPortValue = 1 << 7,

            /// <summary>
            /// All statue bar panels hidden
            /// </summary>
            None = 0x0,

            /// <summary>
            /// Show the input slot/port panels and the output port panels
            /// </summary>
            Spyder = InputSlotLabel | InputSlotValue | InputPortLabel | InputPortValue | OutputPortLabel | OutputPortValue,

            /// <summary>
            /// Show all slot/port panels
            /// </summary>
            Cricket = InputSlotLabel | InputSlotValue | InputPortLabel | InputPortValue | OutputSlotLabel | OutputSlotValue | OutputPortLabel | OutputPortValue,

            /// <summary>
            /// Show only the input port panels
            /// </summary>
            Console = InputPortLabel | InputPortValue
        }
	}
}
