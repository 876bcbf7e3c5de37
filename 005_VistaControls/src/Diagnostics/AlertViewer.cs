/*
 * Collects tracing events from two sources, the local TraceQueue and an optional SystemMgrClient,
 * and shows them in a Local and a Remote list view. Event handlers only enqueue each event into
 * that source's queue under its own lock. A 500 ms UI timer drains the queues into the lists,
 * newest first, trimmed to MessageCount. Startup subscribes to both sources and starts the timer,
 * and Shutdown undoes this; Startup calls Shutdown first, so calling it again replaces the earlier
 * subscriptions instead of adding to them. Toolbar and context-menu commands are dispatched by key
 * to clear, copy, save, change the row limit or change the trace level, and an optional inactivity
 * timer later restores a chosen level.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Vista.Diagnostics;
using Janus.Windows.UI.CommandBars;
using Vista.Net;
using Vista.SystemManager.Net;

namespace Vista.Controls.Diagnostics {
	/// <summary>
	/// Represents a user control for displaying all received alerts.
	/// </summary>
	[DefaultEvent("SelectedAlertChanged")]
	public class AlertViewer : UserControl, IControl {
		/// <summary>
		/// Raised through OnSelectedAlertChanged whenever the selection changes in either list
		/// view, since both lists share list_SelectedIndexChanged.
		/// </summary>
		public event EventHandler SelectedAlertChanged;
		protected void OnSelectedAlertChanged(EventArgs e) {
			if (SelectedAlertChanged != null)
				SelectedAlertChanged(this, e);
		}

		#region Fields
		/// <summary>
		/// Pending events per source, filled by tracePosted and drained by processList; each queue
		/// is only touched inside the matching lock object below.
		/// </summary>
		Queue<TracingEvent> localEventsToPost = new Queue<TracingEvent>();
		Queue<TracingEvent> remoteEventsToPost = new Queue<TracingEvent>();
		Object localEventsToPostLock = new object();
		Object remoteEventsToPostLock = new object();

		private System.Windows.Forms.ListView lvRemote;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ListView lvLocal;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private Janus.Windows.UI.CommandBars.UICommandManager commandMgr;
		private System.Windows.Forms.Timer listUpdateTimer;
		private System.Windows.Forms.ImageList smallImages;
		private AlertDetailsDialog detailsDialog;

		/// <summary>
		/// Filter used by tracePosted: an event is queued only when its Level compares less than or
		/// equal to this value in enum order.
		/// </summary>
		private TracingLevel _traceLevel = TracingLevel.Information;
		/// <summary>
		/// Level that inactivityTimer_Tick assigns to TraceLevel when the countdown set by
		/// SetTracingLevelAfterInactivity expires.
		/// </summary>
		private TracingLevel inactivityLevel = TracingLevel.Information;
		/// <summary>
		/// Maximum rows kept in each list; 500 matches the largest choice that initContextMenus
		/// offers.
		/// </summary>
		private int messageCount = 500;
		private Janus.Windows.UI.CommandBars.UICommand clear;
		private Janus.Windows.UI.CommandBars.UIContextMenu uiContextMenu1;
		private Janus.Windows.UI.CommandBars.UICommand clear1;
		private Janus.Windows.UI.CommandBars.UICommand messageCount2;
		private Janus.Windows.UI.CommandBars.UICommand messageCount1;
		private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
		private Janus.Windows.UI.CommandBars.UICommand placeholder;
		private Janus.Windows.UI.CommandBars.UICommand placeholder1;
		private Janus.Windows.UI.CommandBars.UICommand tracingLevel;
		private Janus.Windows.UI.CommandBars.UICommand placeholder2;
		private Vista.SystemManager.Net.SystemMgrClient smc;
		/// <summary>
		/// True only between Startup and Shutdown; tracePosted drops events while it is false.
		/// </summary>
		private bool acceptingTraces;
		private IContainer components;
		private Janus.Windows.UI.CommandBars.UICommand tracingLevel1;
		private ColumnHeader columnHeader4;
		private ColumnHeader columnHeader9;
		private Janus.Windows.UI.CommandBars.UICommand copy;
		private Janus.Windows.UI.CommandBars.UICommand copy1;
		private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar1;
		private Janus.Windows.UI.CommandBars.UICommand saveToDisk;
		private Janus.Windows.UI.CommandBars.UICommand saveToDisk1;
		private Janus.Windows.UI.CommandBars.UICommand clear2;
		private Janus.Windows.UI.CommandBars.UICommand Separator1;
		private TabControl uiTab;
		private TabPage tabLocal;
		private TabPage tabRemote;
		private Timer inactivityTimer;
		private PictureBox imgTimer;
		private ToolTip toolTip;
		#endregion // Fields

		#region Properties
		/// <summary>
		/// Gets or sets the allowed number of posted messages displayed in the list.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int MessageCount {
			get { return messageCount; }
			set {
				// Rows are inserted at index 0, so removing at index messageCount drops the oldest
				// rows at the bottom. Lowering the limit from 500 to 100 removes the row at index
				// 100 until exactly 100 remain.
				if (messageCount != value) {
					messageCount = value;

					// local list
					lvLocal.BeginUpdate();
					while (lvLocal.Items.Count > messageCount)
						lvLocal.Items.RemoveAt(messageCount);
					lvLocal.EndUpdate();

					// remote list
					lvRemote.BeginUpdate();
					while (lvRemote.Items.Count > messageCount)
						lvRemote.Items.RemoveAt(messageCount);
					lvRemote.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Gets or sets minimum alert level that will be displayed in the viewer.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public TracingLevel TraceLevel {
			get { return _traceLevel; }
			set {
				// Any real change cancels a pending inactivity reset, so a level chosen by hand is
				// not overwritten later.
				if (_traceLevel != value) {
					// reset or cancel an inactivity timer
					stopInactivityTimer();
					_traceLevel = value;
				}
			}
		}

		/// <summary>
		/// Returns the event stored in the Tag of the first selected row of the visible list, or
		/// null when no list is visible or nothing is selected.
		/// </summary>
		public TracingEvent SelectedEvent {
			get {
				ListView list = currentListView;
				if (list != null)
					if (list.SelectedItems.Count > 0)
						return list.SelectedItems[0].Tag as TracingEvent;
				return null;
			}
		}

		/// <summary>
		/// Each list sits on its own tab page, so normally only the list on the selected tab
		/// reports Visible; null when neither does.
		/// </summary>
		protected ListView currentListView {
			get {
				if (lvLocal.Visible) return lvLocal;
				else if (lvRemote.Visible) return lvRemote;
				else return null;
			}
		}
		#endregion // Properties

		#region Initialization
		public AlertViewer() {
			InitializeComponent();
			initContextMenus();

			// The refresh timer starts stopped; only Startup starts it and Shutdown stops it.
			listUpdateTimer = new Timer();
			listUpdateTimer.Interval = 500;
			listUpdateTimer.Tick += new EventHandler(listUpdateTimer_Tick);
		}
		#endregion // Initialization
		
		#region Methods
		/// <summary>
		/// Keeps one details dialog, creating a new one only when none exists or the old one was
		/// disposed; a dialog that is already open just receives focus.
		/// </summary>
		private void showDetailsDialog() {
			ListView list = currentListView;
			if (list == null || list.SelectedItems.Count == 0) return;

			if (detailsDialog == null || detailsDialog.IsDisposed) {
				detailsDialog = new AlertDetailsDialog(this);
			}

			if (!detailsDialog.Visible)
				detailsDialog.Show(this.ParentForm);
			else detailsDialog.Focus();
		}

		/// <summary>
		/// Replaces the designer's placeholder children of the messageCount and tracingLevel
		/// commands with real choices. Count items keep the number as Text, which
		/// commandMgr_CommandClick parses; level items use the enum name as both Key and Text,
		/// which commandMgr_CommandPopup parses from Key.
		/// </summary>
		private void initContextMenus() {
			// Get the message count menu - show option for all
			Janus.Windows.UI.CommandBars.UICommand countCmd = commandMgr.Commands["messageCount"];
			if (countCmd != null) {
				countCmd.Commands.Clear();
				string[] counts = new[] {"25","50","75","100","200","500"};
				foreach ( 
					string val in counts) {
					try {
						Janus.Windows.UI.CommandBars.UICommand item = new Janus.Windows.UI.CommandBars.UICommand("A" + val, val, CommandType.ToggleButton);
						countCmd.Commands.Add(item);
					}
					catch (Exception ex) {
						TraceQueue.Warn(this, "Exception loading message count dialog: " + ex.Message);
					}
				}
			}

			// Get the tracing level context menu - show option for each level
			countCmd = commandMgr.Commands["tracingLevel"];
			if (countCmd != null) {
				countCmd.Commands.Clear();
				foreach (string val in Enum.GetNames(typeof(TracingLevel))) {
					Janus.Windows.UI.CommandBars.UICommand item = new Janus.Windows.UI.CommandBars.UICommand(val, val);
					countCmd.Commands.Add(item);
				}
			}
		}

		#region Public Methods
		/// <summary>
		/// Local-only mode: with no client, updateRemoteTabVisible hides the Remote tab.
		/// </summary>
		public void Startup() {
			Startup(null);
		}

		public void Startup(SystemMgrClient smc) {
			// Removes any earlier handlers and closes the details dialog before resubscribing.
			Shutdown();
			acceptingTraces = true;

			TraceQueue.TracePosted += local_TracePosted;

			this.smc = smc;
			if (smc != null) {
				smc.RemoteTracePosted += smc_RemoteAlertPosted;
				smc.CurrentServerChanged += smc_CurrentServerChanged;
			}
			// Called directly so the Remote tab matches the client state right away, including
			// when no client was given.
			smc_CurrentServerChanged(this, EventArgs.Empty);

			listUpdateTimer.Start();
		}

		public void Shutdown() {
			acceptingTraces = false;
			listUpdateTimer.Stop();

			if (detailsDialog != null && !detailsDialog.IsDisposed) {
				if (detailsDialog.Visible)
					detailsDialog.Close();
			}

			TraceQueue.TracePosted -= local_TracePosted;

			if (this.smc != null) {
				smc.CurrentServerChanged -= smc_CurrentServerChanged;
				smc.RemoteTracePosted -= smc_RemoteAlertPosted;
				smc = null;
			}
		}

		/// <summary>
		/// With nothing selected this selects the first row, otherwise the next row, clamped to the
		/// last. With 5 rows and index 4 selected, 5 is clamped back to 4.
		/// </summary>
		public void SelectNextEvent() {
			ListView list = currentListView;
			if (list != null) {
				int itemCount = list.Items.Count;
				if (itemCount == 0) return;
				int selection = list.SelectedIndices.Count == 0 ? 0 : list.SelectedIndices[0] + 1;
				list.SelectedItems.Clear();
				if (selection >= itemCount)
					selection = itemCount - 1;
				list.Items[selection].Selected = true;
				list.EnsureVisible(selection);
			}
		}

		/// <summary>
		/// With nothing selected this selects the first row, otherwise the previous row, clamped at
		/// 0.
		/// </summary>
		public void SelectPreviousEvent() {
			ListView list = currentListView;
			if (list != null) {
				if (list.Items.Count == 0) return;
				int selection = list.SelectedIndices.Count == 0 ? 0 : list.SelectedIndices[0] - 1;
				list.SelectedItems.Clear();
				if (selection < 0) selection = 0;
				list.Items[selection].Selected = true;
				list.EnsureVisible(selection);
			}
		}

		/// <summary>
		/// A seconds value of zero or less only cancels a running countdown, because
		/// startInactivityTimer starts the timer only for positive intervals.
		/// </summary>
		public void SetTracingLevelAfterInactivity(TracingLevel level, int seconds) {
			inactivityLevel = level;
			startInactivityTimer(seconds);
		}
		#endregion // Public Methods
		#endregion // Methods

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AlertViewer));
			this.lvRemote = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.smallImages = new System.Windows.Forms.ImageList(this.components);
			this.lvLocal = new System.Windows.Forms.ListView();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.commandMgr = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
			this.uiContextMenu1 = new Janus.Windows.UI.CommandBars.UIContextMenu();
			this.clear1 = new Janus.Windows.UI.CommandBars.UICommand("clear");
			this.messageCount1 = new Janus.Windows.UI.CommandBars.UICommand("messageCount");
			this.tracingLevel1 = new Janus.Windows.UI.CommandBars.UICommand("tracingLevel");
			this.copy1 = new Janus.Windows.UI.CommandBars.UICommand("copy");
			this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.uiCommandBar1 = new Janus.Windows.UI.CommandBars.UICommandBar();
			this.saveToDisk1 = new Janus.Windows.UI.CommandBars.UICommand("saveToDisk");
			this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.clear2 = new Janus.Windows.UI.CommandBars.UICommand("clear");
			this.clear = new Janus.Windows.UI.CommandBars.UICommand("clear");
			this.messageCount2 = new Janus.Windows.UI.CommandBars.UICommand("messageCount");
			this.placeholder1 = new Janus.Windows.UI.CommandBars.UICommand("placeholder");
			this.placeholder = new Janus.Windows.UI.CommandBars.UICommand("placeholder");
			this.tracingLevel = new Janus.Windows.UI.CommandBars.UICommand("tracingLevel");
			this.placeholder2 = new Janus.Windows.UI.CommandBars.UICommand("placeholder");
			this.copy = new Janus.Windows.UI.CommandBars.UICommand("copy");
			this.saveToDisk = new Janus.Windows.UI.CommandBars.UICommand("saveToDisk");
			this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.uiTab = new System.Windows.Forms.TabControl();
			this.tabLocal = new System.Windows.Forms.TabPage();
			this.imgTimer = new System.Windows.Forms.PictureBox();
			this.tabRemote = new System.Windows.Forms.TabPage();
			this.inactivityTimer = new System.Windows.Forms.Timer(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.commandMgr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uiContextMenu1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
			this.TopRebar1.SuspendLayout();
			this.uiTab.SuspendLayout();
			this.tabLocal.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgTimer)).BeginInit();
			this.tabRemote.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvRemote
			// 
			this.lvRemote.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader9,
            this.columnHeader5});
			this.commandMgr.SetContextMenu(this.lvRemote, this.uiContextMenu1);
			this.lvRemote.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvRemote.FullRowSelect = true;
			this.lvRemote.GridLines = true;
			this.lvRemote.HideSelection = false;
			this.lvRemote.Location = new System.Drawing.Point(0, 0);
			this.lvRemote.Name = "lvRemote";
			this.lvRemote.Size = new System.Drawing.Size(664, 162);
			this.lvRemote.SmallImageList = this.smallImages;
			this.lvRemote.TabIndex = 1;
			this.lvRemote.UseCompatibleStateImageBehavior = false;
			this.lvRemote.View = System.Windows.Forms.View.Details;
			this.lvRemote.Resize += new System.EventHandler(this.list_resize);
			this.lvRemote.SelectedIndexChanged += new System.EventHandler(this.list_SelectedIndexChanged);
			this.lvRemote.DoubleClick += new System.EventHandler(this.list_DoubleClicked);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Type";
			this.columnHeader1.Width = 85;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Date";
			this.columnHeader2.Width = 74;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Time";
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "Sender";
			this.columnHeader9.Width = 100;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Message";
			this.columnHeader5.Width = 343;
			// 
			// smallImages
			// 
			this.smallImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImages.ImageStream")));
			this.smallImages.TransparentColor = System.Drawing.Color.Transparent;
			// Blank images fill the seven named slots that the image strip leaves empty.
			while (this.smallImages.Images.Count < 7) this.smallImages.Images.Add(new System.Drawing.Bitmap(16, 16));
			this.smallImages.Images.SetKeyName(0, "");
			this.smallImages.Images.SetKeyName(1, "");
			this.smallImages.Images.SetKeyName(2, "");
			this.smallImages.Images.SetKeyName(3, "");
			this.smallImages.Images.SetKeyName(4, "");
			this.smallImages.Images.SetKeyName(5, "");
			this.smallImages.Images.SetKeyName(6, "check.png");
			// 
			// lvLocal
			// 
			this.lvLocal.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8,
            this.columnHeader4,
            this.columnHeader10});
			this.commandMgr.SetContextMenu(this.lvLocal, this.uiContextMenu1);
			this.lvLocal.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvLocal.FullRowSelect = true;
			this.lvLocal.GridLines = true;
			this.lvLocal.HideSelection = false;
			this.lvLocal.Location = new System.Drawing.Point(0, 0);
			this.lvLocal.Name = "lvLocal";
			this.lvLocal.Size = new System.Drawing.Size(664, 162);
			this.lvLocal.SmallImageList = this.smallImages;
			this.lvLocal.TabIndex = 2;
			this.lvLocal.UseCompatibleStateImageBehavior = false;
			this.lvLocal.View = System.Windows.Forms.View.Details;
			this.lvLocal.Resize += new System.EventHandler(this.list_resize);
			this.lvLocal.SelectedIndexChanged += new System.EventHandler(this.list_SelectedIndexChanged);
			this.lvLocal.DoubleClick += new System.EventHandler(this.list_DoubleClicked);
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Type";
			this.columnHeader6.Width = 85;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Date";
			this.columnHeader7.Width = 74;
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Time";
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Sender";
			this.columnHeader4.Width = 100;
			// 
			// columnHeader10
			// 
			this.columnHeader10.Text = "Message";
			this.columnHeader10.Width = 342;
			// 
			// commandMgr
			// 
			this.commandMgr.BottomRebar = this.BottomRebar1;
			this.commandMgr.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
			this.commandMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.clear,
            this.messageCount2,
            this.placeholder,
            this.tracingLevel,
            this.copy,
            this.saveToDisk});
			this.commandMgr.ContainerControl = this;
			this.commandMgr.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this.uiContextMenu1});
			this.commandMgr.Id = new System.Guid("6a43180c-a246-4d8c-884b-141ecf5ecaab");
			this.commandMgr.ImageList = this.smallImages;
			this.commandMgr.LeftRebar = this.LeftRebar1;
			this.commandMgr.RightRebar = this.RightRebar1;
			this.commandMgr.TopRebar = this.TopRebar1;
			this.commandMgr.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.commandMgr_CommandClick);
			this.commandMgr.CommandPopup += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.commandMgr_CommandPopup);
			// 
			// uiContextMenu1
			// 
			this.uiContextMenu1.CommandManager = this.commandMgr;
			this.uiContextMenu1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.clear1,
            this.messageCount1,
            this.tracingLevel1,
            this.copy1});
			this.uiContextMenu1.Key = "ContextMenu";
			// 
			// clear1
			// 
			this.clear1.Key = "clear";
			this.clear1.Name = "clear1";
			// 
			// messageCount1
			// 
			this.messageCount1.Key = "messageCount";
			this.messageCount1.Name = "messageCount1";
			// 
			// tracingLevel1
			// 
			this.tracingLevel1.Key = "tracingLevel";
			this.tracingLevel1.Name = "tracingLevel1";
			// 
			// copy1
			// 
			this.copy1.Key = "copy";
			this.copy1.Name = "copy1";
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
			this.uiCommandBar1.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
			this.uiCommandBar1.CommandManager = this.commandMgr;
			this.uiCommandBar1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.saveToDisk1,
            this.Separator1,
            this.clear2});
			this.uiCommandBar1.Key = "CommandBar1";
			this.uiCommandBar1.Location = new System.Drawing.Point(0, 0);
			this.uiCommandBar1.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
			this.uiCommandBar1.Name = "uiCommandBar1";
			this.uiCommandBar1.RowIndex = 0;
			this.uiCommandBar1.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;
			this.uiCommandBar1.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
			this.uiCommandBar1.Size = new System.Drawing.Size(191, 28);
			this.uiCommandBar1.Text = "Alert Viewer Toolbar";
			// 
			// saveToDisk1
			// 
			this.saveToDisk1.Key = "saveToDisk";
			this.saveToDisk1.Name = "saveToDisk1";
			// 
			// Separator1
			// 
			this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator1.Key = "Separator";
			this.Separator1.Name = "Separator1";
			// 
			// clear2
			// 
			this.clear2.Key = "clear";
			this.clear2.Name = "clear2";
			// 
			// clear
			// 
			this.clear.ImageIndex = 0;
			this.clear.Key = "clear";
			this.clear.LargeImageIndex = 0;
			this.clear.Name = "clear";
			this.clear.Text = "Clear Logs";
			// 
			// messageCount2
			// 
			this.messageCount2.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.placeholder1});
			this.messageCount2.Key = "messageCount";
			this.messageCount2.Name = "messageCount2";
			this.messageCount2.Text = "Messages to Display";
			// 
			// placeholder1
			// 
			this.placeholder1.Key = "placeholder";
			this.placeholder1.Name = "placeholder1";
			// 
			// placeholder
			// 
			this.placeholder.Key = "placeholder";
			this.placeholder.Name = "placeholder";
			this.placeholder.Text = "placeholder";
			// 
			// tracingLevel
			// 
			this.tracingLevel.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.placeholder2});
			this.tracingLevel.Key = "tracingLevel";
			this.tracingLevel.Name = "tracingLevel";
			this.tracingLevel.Text = "Message Priority Level";
			// 
			// placeholder2
			// 
			this.placeholder2.Key = "placeholder";
			this.placeholder2.Name = "placeholder2";
			// 
			// copy
			// 
			this.copy.ImageIndex = 5;
			this.copy.Key = "copy";
			this.copy.LargeDisabledImageIndex = 0;
			this.copy.Name = "copy";
			this.copy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.copy.Text = "Copy";
			// 
			// saveToDisk
			// 
			this.saveToDisk.ImageIndex = 4;
			this.saveToDisk.Key = "saveToDisk";
			this.saveToDisk.Name = "saveToDisk";
			this.saveToDisk.Text = "Save To Disk";
			this.saveToDisk.ToolTipText = "Save To Disk";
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
			this.TopRebar1.Size = new System.Drawing.Size(672, 28);
			// 
			// uiTab
			// 
			this.uiTab.Controls.Add(this.tabLocal);
			this.uiTab.Controls.Add(this.tabRemote);
			this.uiTab.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uiTab.Location = new System.Drawing.Point(0, 28);
			this.uiTab.Name = "uiTab";
			this.uiTab.SelectedIndex = 0;
			this.uiTab.Size = new System.Drawing.Size(672, 188);
			this.uiTab.TabIndex = 1;
			this.uiTab.TabIndexChanged += new System.EventHandler(this.uiTab_ChangingSelectedTab);
			// 
			// tabLocal
			// 
			this.tabLocal.Controls.Add(this.imgTimer);
			this.tabLocal.Controls.Add(this.lvLocal);
			this.tabLocal.Location = new System.Drawing.Point(4, 22);
			this.tabLocal.Name = "tabLocal";
			this.tabLocal.Size = new System.Drawing.Size(664, 162);
			this.tabLocal.TabIndex = 0;
			this.tabLocal.Text = "Local";
			// 
			// imgTimer
			// 
			this.imgTimer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.imgTimer.BackColor = System.Drawing.Color.Transparent;
			this.imgTimer.Image = ((System.Drawing.Image)(resources.GetObject("imgTimer.Image")));
			this.imgTimer.Location = new System.Drawing.Point(643, 2);
			this.imgTimer.Name = "imgTimer";
			this.imgTimer.Size = new System.Drawing.Size(16, 16);
			this.imgTimer.TabIndex = 3;
			this.imgTimer.TabStop = false;
			this.toolTip.SetToolTip(this.imgTimer, "Inactivity Timer Running");
			this.imgTimer.Visible = false;
			// 
			// tabRemote
			// 
			this.tabRemote.Controls.Add(this.lvRemote);
			this.tabRemote.Location = new System.Drawing.Point(4, 22);
			this.tabRemote.Name = "tabRemote";
			this.tabRemote.Size = new System.Drawing.Size(664, 162);
			this.tabRemote.TabIndex = 1;
			this.tabRemote.Text = "Remote";
			// 
			// inactivityTimer
			// 
			this.inactivityTimer.Interval = 1000;
			this.inactivityTimer.Tick += new System.EventHandler(this.inactivityTimer_Tick);
			// 
			// AlertViewer
			// 
			this.Controls.Add(this.uiTab);
			this.Controls.Add(this.TopRebar1);
			this.Name = "AlertViewer";
			this.Size = new System.Drawing.Size(672, 216);
			((System.ComponentModel.ISupportInitialize)(this.commandMgr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uiContextMenu1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
			this.TopRebar1.ResumeLayout(false);
			this.uiTab.ResumeLayout(false);
			this.tabLocal.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.imgTimer)).EndInit();
			this.tabRemote.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Event Handlers
		#region Posted Traces

		private void smc_RemoteAlertPosted(object sender, TracingEvent e) {
			tracePosted(e, remoteEventsToPost, remoteEventsToPostLock);
		}

		private void local_TracePosted(object sender, TracingEvent e) {
			tracePosted(e, localEventsToPost, localEventsToPostLock);
		}

		/// <summary>
		/// Shared by both sources: the acceptance flag and the level filter are checked before the
		/// lock, so events that are rejected never take it.
		/// </summary>
		private void tracePosted(TracingEvent e, Queue<TracingEvent> targetList, Object listLock) {
			if (acceptingTraces && e != null && e.Level <= TraceLevel) {
				lock (listLock) {
					targetList.Enqueue(e);
				}
			}
		}

		private void listUpdateTimer_Tick(object sender, EventArgs e) {
			// Stopping the timer while the queues drain prevents further ticks piling up during a
			// long batch; it restarts after both lists are processed.
			listUpdateTimer.Stop();

			if (localEventsToPost.Count > 0)
				processList(localEventsToPost, localEventsToPostLock, lvLocal);

			if (remoteEventsToPost.Count > 0)
				processList(remoteEventsToPost, remoteEventsToPostLock, lvRemote);

			listUpdateTimer.Start();
		}

		/// <summary>
		/// Each Dequeue takes the lock separately, so posting threads wait for only one item at a
		/// time. Rows are inserted at the top, stamped with the current time when shown rather than
		/// a time from the event. The list is then trimmed to MessageCount from the bottom.
		/// Exceptions are swallowed and EndUpdate always runs.
		/// </summary>
		private void processList(Queue<TracingEvent> events, Object listLock, ListView targetList) {
			try {
				targetList.BeginUpdate();

				while (events.Count > 0) {
					TracingEvent e;
					lock (listLock) {
						e = events.Dequeue();
					}

					if (e != null) {
						// strip off the package name
						string sender = e.Source;
						if (!String.IsNullOrEmpty(sender)) {
							// Keeps the text after the last dot, so "A.B.Sender" becomes "Sender";
							// a source with no dot, or whose only dot is the first character, is
							// kept whole.
							int pivot = sender.LastIndexOf('.');
							if (pivot > 0) sender = sender.Substring(pivot + 1);
						}

						// post the list
						string[] strings = new string[] {e.Level.ToString(), DateTime.Now.ToString("d"), DateTime.Now.ToString("t"), sender, e.Message};
						ListViewItem LVItem = new ListViewItem(strings);
						LVItem.ImageIndex = getImageIndex(e.Level);
						LVItem.Tag = e;
						targetList.Items.Insert(0, LVItem);
					}
				}

				// trim off any extra items
				while (targetList.Items.Count > MessageCount && targetList.Items.Count > 0)
					targetList.Items.RemoveAt(MessageCount);
			}
			catch {
			} finally {
				targetList.EndUpdate();
			}
		}

		private delegate void eventLogHandler(ListView list, TracingEvent e);

		protected class TracingEventWrapper {
			public TracingEvent Event { get; set; }
			public ListView TargetList { get; set; }
		}

		/// <summary>
		/// Maps a level to a smallImages index: Information gives 2, Warning gives 3, Error gives
		/// 6, and any other level gives 1.
		/// </summary>
		private int getImageIndex(TracingLevel level) {
			if (level == TracingLevel.Information)
				return 2;
			else if (level == TracingLevel.Warning || level == TracingLevel.Information)
				return 3;
			else if (level == TracingLevel.Error)
				return 6;
			else
				return 1;
		}
		#endregion //Posted Traces

		private void smc_CurrentServerChanged(object sender, EventArgs e) {
			updateRemoteTabVisible();
		}

		/// <summary>
		/// The client event may arrive off the UI thread, so the call is marshalled through Invoke
		/// once the handle exists. The Remote tab is added or removed only when its presence
		/// differs from the required state, so repeated calls change nothing.
		/// </summary>
		private void updateRemoteTabVisible() {
			if (this.InvokeRequired && this.Created) {
				this.Invoke(new MethodInvoker(updateRemoteTabVisible));
			} else {
				// The remote tab is shown only while the current access includes the remote server.
				bool smcState = smc != null && smc.IsConnected && (smc.CurrentAccessType & AccessType.Remote) != 0;
				if (smcState) {
					if (!uiTab.TabPages.Contains(tabRemote))
						uiTab.TabPages.Add(tabRemote);
				} else {
					if (uiTab.TabPages.Contains(tabRemote))
						uiTab.TabPages.Remove(tabRemote);
				}
			}
		}
		#region UICommandManager Event Handlers

		/// <summary>
		/// Sets check marks just before a submenu opens. Count items are checked by comparing their
		/// parsed Text with MessageCount. Level items compare with the client's level for its
		/// current access type while the Remote list is visible, and with the local TraceLevel
		/// otherwise.
		/// </summary>
		private void commandMgr_CommandPopup(object sender, CommandEventArgs e) {
			switch (e.Command.Key) {
				case "messageCount": {
						foreach (Janus.Windows.UI.CommandBars.UICommand command in e.Command.Commands)
							command.Checked = int.Parse(command.Text) == MessageCount ? Janus.Windows.UI.InheritableBoolean.True : Janus.Windows.UI.InheritableBoolean.False;
						break;
					}
				case "tracingLevel": {
						TracingLevel level = lvRemote.Visible ? smc.GetTracingLevel(smc.CurrentAccessType) : TracingLevel.Success;
						foreach (Janus.Windows.UI.CommandBars.UICommand command in e.Command.Commands) {
							TracingLevel cmdLevel = (TracingLevel)Enum.Parse(typeof(TracingLevel), command.Key);
							if (lvRemote.Visible)
								command.Checked = cmdLevel == level ? Janus.Windows.UI.InheritableBoolean.True : Janus.Windows.UI.InheritableBoolean.False;
							else
								command.Checked = cmdLevel == TraceLevel ? Janus.Windows.UI.InheritableBoolean.True : Janus.Windows.UI.InheritableBoolean.False;
						}
						break;
					}
			}
		}

		/// <summary>
		/// Fixed keys handle copy, clear and save; any other command is identified by its Text.
		/// Numeric text becomes the new MessageCount; other text is parsed as a TracingLevel, sent
		/// to the client while the Remote list is visible or applied locally otherwise. Text that
		/// is not a level name is ignored by the empty catch. Clear only empties the visible list.
		/// </summary>
		private void commandMgr_CommandClick(object sender, CommandEventArgs e) {
			string command = e.Command.Key;
			string value = e.Command.Text;
			// check if it's a message count
			switch (command) {
				case "copy":
					copySelectedToClipboard();
					break;
				case "clear":
					if (lvLocal.Visible) lvLocal.Items.Clear();
					if (lvRemote.Visible) lvRemote.Items.Clear();
					break;
				case "saveToDisk":
					saveAlertsToDisk(); 
					break;
				default:
					if (isNumeric(value))
						this.MessageCount = int.Parse(value);
					else {
						// must be a priority level
						try {
							TracingLevel level = (TracingLevel)Enum.Parse(typeof(TracingLevel), value);
							if (lvRemote.Visible) {
								if (smc != null) smc.SetTracingLevel(smc.CurrentAccessType, level);
							} else TraceLevel = level;
						} catch { }
					}
					break;
			
			}
		}

		/// <summary>
		/// Writes a header, then every Local row, then every Remote row only while the client is
		/// connected, each row as its five columns separated by tabs. On failure the error is
		/// traced and a warning box shown; the writer is flushed and closed in every case.
		/// </summary>
		private void saveAlertsToDisk() {
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.AutoUpgradeEnabled = true;
			dlg.Filter = "TXT Files (*.txt)|*.txt|All Files (*.*)|*.*";
			dlg.FileName = "Alert Log.txt";
			dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			dlg.AddExtension = true;
			DialogResult result = dlg.ShowDialog(this.ParentForm);
			if (result != DialogResult.OK) return;

			// write to disk
			System.IO.StreamWriter writer = null;
			try {
				writer = System.IO.File.CreateText(dlg.FileName);
				StringBuilder stringBuilder = new StringBuilder();
				writer.WriteLine("===================================================");
				// The embedded line break plus WriteLine's own leaves a blank line after the
				// timestamp.
				writer.WriteLine("Advanced Alert Log: {0}\r\n", DateTime.Now);
				writer.WriteLine("===================================================");
				writer.WriteLine("\r\nLocal Alerts:");
				writer.WriteLine("==================");
				foreach (ListViewItem item in lvLocal.Items) {
					writer.WriteLine("{0}\t {1} \t {2} \t {3} \t {4}", item.SubItems[0].Text, item.SubItems[1].Text, item.SubItems[2].Text, item.SubItems[3].Text, item.SubItems[4].Text);
				}

				if (smc != null && smc.IsConnected) {
					writer.WriteLine("\r\nRemote Alerts:");
					writer.WriteLine("==================");
					foreach (ListViewItem item in lvRemote.Items) {
						writer.WriteLine("{0}\t {1} \t {2} \t {3} \t {4}", item.SubItems[0].Text, item.SubItems[1].Text, item.SubItems[2].Text, item.SubItems[3].Text, item.SubItems[4].Text);
					}
				}
			} catch (Exception ex) {
				TraceQueue.Error(this, ex, "Exception saving alert log to disk: " + ex.Message);
				MessageBox.Show(
					ParentForm,
					"Failed to save alert log to disk.",
					"Error Saving",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning
				);
			} finally {
				if (writer != null) {
					writer.Flush();
					writer.Close();
					writer = null;
				}
			}
		}

		/// <summary>
		/// True when every character satisfies char.IsNumber; used to tell count items from level
		/// items by their text.
		/// </summary>
		private bool isNumeric(string val) {
			for (int index = 0; index < val.Length; index++)
				if (!char.IsNumber(val, index))
					return false;
			return true;
		}

		#endregion // UICommandManager Event Handlers

		private void uiTab_ChangingSelectedTab(object sender, EventArgs e) {
			foreach (Janus.Windows.UI.CommandBars.UIContextMenu contextMenu in commandMgr.ContextMenus) {
				if (contextMenu != null) contextMenu.Close();
			}
			if (lvLocal.Visible) {
				commandMgr.SetContextMenu(lvLocal, null);
				commandMgr.SetContextMenu(lvRemote, this.uiContextMenu1);
			} else if (lvRemote.Visible) {
				commandMgr.SetContextMenu(lvRemote, null);
				commandMgr.SetContextMenu(lvLocal, this.uiContextMenu1);
			}
		}

		/// <summary>
		/// Builds one line per selected row with the level, sender and message, separated by tabs.
		/// Passing false to SetDataObject means the text is not kept on the clipboard after the
		/// application exits.
		/// </summary>
		private void copySelectedToClipboard() {
			ListView list = lvLocal.Visible ? lvLocal : lvRemote;
			if (!(list != null && list.SelectedItems != null) || list.SelectedItems.Count == 0) return;

			string msg;
			StringBuilder builder = new StringBuilder();
			foreach (ListViewItem item in list.SelectedItems)
				builder.AppendFormat("{0}\t {1} \t {2}\r\n", item.Text, item.SubItems[3].Text, item.SubItems[4].Text);

			// copy to clipboard
			msg = builder.ToString();
			Clipboard.SetDataObject(msg, false);
		}

		/// <summary>
		/// Gives the last column whatever client width the other columns leave. If the client area
		/// is 300 pixels wider than the first four columns combined, the last column becomes 300
		/// wide. Nothing changes when no width is left over. The timer icon is also moved to 20
		/// pixels inside the right edge of the list.
		/// </summary>
		private void list_resize(object sender, System.EventArgs e) {
			ListView list = sender as ListView;
			if (list == null) return;

			// resize the columns to account for white space at the right side
			Int32 width = list.ClientRectangle.Width;
			for (int i = 0; i < list.Columns.Count - 1; i++)
				width -= list.Columns[i].Width;

			// resize the last one to be flush with the right side
			if (width > 0) {
				list.Columns[list.Columns.Count - 1].Width = width;	
				imgTimer.Location = new Point(list.ClientRectangle.Right - 20, list.ClientRectangle.Y + 2);
			}
		}

		private void list_SelectedIndexChanged(object sender, EventArgs e) {
			OnSelectedAlertChanged(EventArgs.Empty);
		}

		private void list_DoubleClicked(object sender, EventArgs e) {
			showDetailsDialog();
		}

		#region Inactivity Timer
		/// <summary>
		/// Stops first so the countdown fires only once, then applies the stored level; the
		/// TraceLevel setter would also stop the timer, but only when the level actually changes.
		/// </summary>
		private void inactivityTimer_Tick(object sender, System.EventArgs e) {
			stopInactivityTimer();
			TraceLevel = this.inactivityLevel;
		}

		/// <summary>
		/// Restarts the countdown from zero: 30 seconds gives an interval of 30000 ms, and the
		/// timer icon is shown while it runs.
		/// </summary>
		private void startInactivityTimer(int secondInterval) {
			stopInactivityTimer();
			if (secondInterval > 0) {
				inactivityTimer.Interval = 1000 * secondInterval;
				inactivityTimer.Start();
				imgTimer.Visible = true;
			}
		}

		/// <summary>
		/// Also hides the timer icon, so the icon is visible only while a countdown is running.
		/// </summary>
		private void stopInactivityTimer() {
			inactivityTimer.Stop();
			imgTimer.Visible = false;
		}
		#endregion // Inactivity Timer
		#endregion // Event Handlers
	}
}
