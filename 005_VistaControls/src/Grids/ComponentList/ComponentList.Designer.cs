using SourceGrid2;
using Vista.SystemManager;
using Vista.SystemManager.Net;

namespace Vista.Controls.Grids.ComponentList
{
	partial class ComponentList
	{

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			Shutdown();

			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ComponentList));
			Janus.Windows.UI.StatusBar.UIStatusBarPanel uiStatusBarPanel1 = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			Janus.Windows.UI.StatusBar.UIStatusBarPanel uiStatusBarPanel2 = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			this.cmdMgr = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
			this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.Add = new Janus.Windows.UI.CommandBars.UICommand("Add");
			this.Delete = new Janus.Windows.UI.CommandBars.UICommand("Delete");
			this.cmItems = new Janus.Windows.UI.CommandBars.UIContextMenu();
			this.Add1 = new Janus.Windows.UI.CommandBars.UICommand("Add");
			this.Delete1 = new Janus.Windows.UI.CommandBars.UICommand("Delete");
			this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.grid = new SourceGrid2.Grid();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.stat = new Janus.Windows.UI.StatusBar.UIStatusBar();
			((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmdMgr.EditContextMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmItems)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
			this.SuspendLayout();
			// 
			// cmdMgr
			// 
			this.cmdMgr.BottomRebar = this.BottomRebar1;
			this.cmdMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Add,
            this.Delete});
			this.cmdMgr.ContainerControl = this;
			this.cmdMgr.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this.cmItems});
			this.cmdMgr.Id = new System.Guid("eac12f56-bc17-4bf0-8398-bae086ea61a5");
			this.cmdMgr.LeftRebar = this.LeftRebar1;
			this.cmdMgr.RightRebar = this.RightRebar1;
			this.cmdMgr.TopRebar = this.TopRebar1;
			// 
			// BottomRebar1
			// 
			this.BottomRebar1.CommandManager = this.cmdMgr;
			this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.BottomRebar1.Location = new System.Drawing.Point(0, 0);
			this.BottomRebar1.Name = "BottomRebar1";
			this.BottomRebar1.TabIndex = 0;
			// 
			// Add
			// 
			this.Add.Icon = ((System.Drawing.Icon)(resources.GetObject("Add.Icon")));
			this.Add.Key = "Add";
			this.Add.Name = "Add";
			this.Add.Text = "Add";
			// 
			// Delete
			// 
			this.Delete.Icon = ((System.Drawing.Icon)(resources.GetObject("Delete.Icon")));
			this.Delete.Key = "Delete";
			this.Delete.Name = "Delete";
			this.Delete.Text = "Delete";
			// 
			// cmItems
			// 
			this.cmItems.CommandManager = this.cmdMgr;
			this.cmItems.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Add1,
            this.Delete1});
			this.cmItems.Key = "cmItems";
			this.cmItems.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.OnCommandClick);
			// 
			// Add1
			// 
			this.Add1.Key = "Add";
			this.Add1.Name = "Add1";
			// 
			// Delete1
			// 
			this.Delete1.Key = "Delete";
			this.Delete1.Name = "Delete1";
			// 
			// LeftRebar1
			// 
			this.LeftRebar1.CommandManager = this.cmdMgr;
			this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
			this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
			this.LeftRebar1.Name = "LeftRebar1";
			this.LeftRebar1.TabIndex = 0;
			// 
			// RightRebar1
			// 
			this.RightRebar1.CommandManager = this.cmdMgr;
			this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
			this.RightRebar1.Location = new System.Drawing.Point(0, 0);
			this.RightRebar1.Name = "RightRebar1";
			this.RightRebar1.TabIndex = 0;
			// 
			// TopRebar1
			// 
			this.TopRebar1.CommandManager = this.cmdMgr;
			this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.TopRebar1.Location = new System.Drawing.Point(0, 0);
			this.TopRebar1.Name = "TopRebar1";
			this.TopRebar1.TabIndex = 0;
			// 
			// grid
			// 
			this.grid.AutoSizeMinHeight = 10;
			this.grid.AutoSizeMinWidth = 10;
			this.grid.AutoStretchColumnsToFitWidth = false;
			this.grid.AutoStretchRowsToFitHeight = false;
			this.grid.ContextMenu = this.contextMenu1;
			this.grid.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grid.CustomSort = false;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.GridToolTipActive = true;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(248, 665);
			this.grid.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			this.grid.TabIndex = 0;
			// 
			// contextMenu1
			// 
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// stat
			// 
			this.stat.Location = new System.Drawing.Point(0, 665);
			this.stat.Name = "stat";
			uiStatusBarPanel1.BorderColor = System.Drawing.Color.Empty;
			uiStatusBarPanel1.Key = "";
			uiStatusBarPanel1.PanelType = Janus.Windows.UI.StatusBar.StatusBarPanelType.ProgressBar;
			uiStatusBarPanel1.ProgressBarValue = 50;
			uiStatusBarPanel1.Width = 120;
			uiStatusBarPanel2.BorderColor = System.Drawing.Color.Empty;
			uiStatusBarPanel2.Key = "";
			uiStatusBarPanel2.ProgressBarValue = 0;
			this.stat.Panels.AddRange(new Janus.Windows.UI.StatusBar.UIStatusBarPanel[] {
            uiStatusBarPanel1,
            uiStatusBarPanel2});
			this.stat.PanelsBorderColor = System.Drawing.SystemColors.ControlDark;
			this.stat.Size = new System.Drawing.Size(248, 23);
			this.stat.TabIndex = 1;
			this.stat.Visible = false;
			// 
			// ComponentList
			// 
			this.Controls.Add(this.grid);
			this.Controls.Add(this.stat);
			this.Name = "ComponentList";
			this.Size = new System.Drawing.Size(248, 688);
			((System.ComponentModel.ISupportInitialize)(this.cmdMgr.EditContextMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmItems)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		public const int ROWS_PER_ITEM = 1;
		public const int ICON_PIXELS = 32;

		/// <summary>
		/// Height in pixels of the main component list rows
		/// </summary>
		public const int ROW_HEIGHT = ICON_PIXELS + 4;

		// positions
		protected Position hoverPos = new Position(0, 0);
		protected Position popupPos = new Position(0, 0);

		protected SystemMgrClient smc = null;

		protected RegInfoVisualModel infoVisualModel;
		protected Grid grid;

		protected InfoBase hoverInfo = null;
		protected InfoCell hoverCell = null;
		protected InfoBase popupInfo = null;
		protected InfoCell popupCell = null;

		protected VisualOptions vo;

		private Janus.Windows.UI.CommandBars.UICommand Add;
		private Janus.Windows.UI.CommandBars.UICommand Delete;
		private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;

		protected Janus.Windows.UI.CommandBars.UICommandManager cmdMgr;
		private System.Windows.Forms.ContextMenu contextMenu1;
		protected Janus.Windows.UI.StatusBar.UIStatusBar stat;
		protected Position dragStartPos = new Position(0, 0);

		protected Janus.Windows.UI.CommandBars.UIContextMenu cmItems;
		private Janus.Windows.UI.CommandBars.UICommand Add1;
		private Janus.Windows.UI.CommandBars.UICommand Delete1;
	}
}
