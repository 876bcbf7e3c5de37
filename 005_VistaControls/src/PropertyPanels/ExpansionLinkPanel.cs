/*
 * Lets a user sort network frames into three kinds of place in a tree: individual frames,
 * unmodified frames and numbered expansion groups. It then pushes that layout out to the frames.
 * updateServerList fills the tree from the server manager's frame list and runs again whenever
 * that list changes. Drag and drop and the toolbar commands move and reorder address nodes, and
 * updateAllFrameIDs rewrites each node's "id - address" text. Applying goes from applySettings on
 * the UI thread to asyncApplySettings under a busy dialog, which reads the IDs back from the node
 * text to order each chain. The shared updatingList flag keeps updateServerList and
 * resetAllToUnmodified from starting while a rebuild or applySettings is in progress.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Vista.SystemManager;
using Vista.Controls.Forms;
using Vista.Diagnostics;

using System.Net;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.EditControls;
using Vista.SystemManager.Net;
using FenvoRix;

namespace Vista.Controls.PropertyPanels {
    public class ExpansionLinkPanel : PropertyPanelBase, IAsyncMessageOnly {
        #region messageHandler
        /// <summary>
        /// Matches the signature of showThreadSafeMessage, so that method can marshal itself onto
        /// the UI thread through Invoke.
        /// </summary>
        public delegate void messageHandler(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
        #endregion

        /// <summary>
        /// Set while the tree is being rebuilt or while applySettings runs. updateServerList and
        /// resetAllToUnmodified return at once when it is true, so a server-list event during a
        /// rebuild is ignored.
        /// </summary>
        private bool updatingList = false;
        /// <summary>
        /// Set only when the user declines the disconnect prompt in applySettings.
        /// explorerBar1_ItemClick then skips resetting the tree. Errors inside asyncApplySettings
        /// do not set it.
        /// </summary>
        private bool applyCancelled = false;
        /// <summary>
        /// The node under the mouse at the last MouseDown. treeView_MouseMove starts a drag with
        /// it.
        /// </summary>
        private TreeNode selectedNode = null;
        /// <summary>
        /// A box of system drag size centred on the MouseDown point. A drag starts only once the
        /// mouse leaves it. Rectangle.Empty means no node was hit.
        /// </summary>
        private Rectangle dragRectangle = Rectangle.Empty;
        private Janus.Windows.ExplorerBar.ExplorerBar explorerBar1;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl1;
        private UICommandManager commandMgr;
        private UICommandBar toolBar;
        private UIRebar TopRebar1;
        private ImageList images;
        private UICommand priorityDown;
        private UICommand priorityUp;
        private UICommand priorityDown1;
        private UICommand priorityUp1;
        private UICommand groupAdd;
        private UICommand groupAdd1;
        private UICommand groupRemove;
        private UICommand groupRemove1;
        private IContainer components;
        private TreeNode individualFrames;
        private UIRebar BottomRebar1;
        private UIRebar LeftRebar1;
        private UIRebar RightRebar1;
        private Panel panel1;
        private TreeView treeView;
        private Panel pnlUpdate;
        private Label label2;
        private TreeNode unmodifiedFrames;
        private UICommand Separator2;
        private UIRebar TopRebar2;
        private UIRebar LeftRebar2;
        private UIRebar RightRebar2;
        private UIRebar TopRebar3;
        private UIRebar LeftRebar3;
        private UIRebar RightRebar3;
        private UIRebar TopRebar4;
        private UIRebar LeftRebar4;
        private UIRebar RightRebar4;
        private UIRebar TopRebar5;
        private UIRebar LeftRebar5;
        private UIRebar RightRebar5;
        private UIRebar TopRebar6;
        private UIRebar LeftRebar6;
        private UIRebar RightRebar6;
        private UICommand cbFrameRate1;
        private UICommand cbFrameRate;

        // for Info panel coloring

        private Color frameUpdateColor = Color.FromArgb(242, 201, 119);
        /// <summary>
        /// The default back colour of a fresh TreeNode. updateServerList uses it to clear the
        /// highlight from frames that no longer need an update.
        /// </summary>
        private Color frameNormalColor = new TreeNode().BackColor;
        #region members

        /// <summary>
        /// Read once per individual frame and once per group in asyncApplySettings, so each call
        /// returns the combo value at that moment.
        /// </summary>
        protected FieldRate SelectedFieldRate {
            get {
                try {
                    // If the combo box value cannot be read as a FieldRate, the box is reset to
                    // FR_60 and that value is used.
                    return (FieldRate)toolBar.Commands["cbFrameRate"].GetUIComboBox().SelectedValue;
                } catch (Exception e) {
                    TraceQueue.Trace("Exception parsing selected field rate: " + e.Message, TracingLevel.Critical, this);
                    toolBar.Commands["cbFrameRate"].GetUIComboBox().SelectedValue = FieldRate.FR_60;
                    return FieldRate.FR_60;
                }
            }
        }    
        #endregion

        #region Constructors
        public ExpansionLinkPanel() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The legend swatch beside "Requires Update" gets the same colour that
            // updateServerList uses to highlight frames needing an update.
            pnlUpdate.BackColor = frameUpdateColor;

            // The two fixed root nodes have no Tag. Other handlers rely on a null Tag to spot
            // them: DragDrop treats them as top-level targets and setToolbarState disables moves
            // on them.
            individualFrames = new TreeNode("Individual Frame(s)", 9, 9);
            unmodifiedFrames = new TreeNode("Unmodified Frame(s)", 8, 8);

            treeView.Nodes.Add(individualFrames);
            treeView.Nodes.Add(unmodifiedFrames);

            // The combo is reached through the toolbar's command key "cbFrameRate", the same key
            // that SelectedFieldRate reads.
            UIComboBox cbFrameRate = toolBar.Commands["cbFrameRate"].GetUIComboBox();

            // The combo box lists every FieldRate value, starts at FR_60, and is drop-down only,
            // so no free text can be entered.
            cbFrameRate.DataSource = System.Enum.GetValues(typeof(FieldRate));
            cbFrameRate.SelectedValue = FieldRate.FR_60;
            cbFrameRate.ComboStyle = ComboStyle.DropDownList;
        }
        #endregion
        #region Startup/Shutdown
        /// <summary>
        /// After the base startup, the panel subscribes to server-list changes, builds the tree
        /// once and expands every node.
        /// </summary>
        public override void Startup(Vista.SystemManager.Net.SystemMgrClient smc ) {
            base.Startup(smc);

            // Without a client there is no subscription, and updateServerList also returns early,
            // so only the two empty root nodes remain.
            if (this.smc != null ) {
                this.smc.ServerListChanged += new EventHandler(smc_ServerListChanged);
            }
            updateServerList();

            treeView.ExpandAll();
        }
        /// <summary>
        /// Unsubscribes before the base shutdown. Removal works with a new delegate because
        /// delegates with the same target and method compare equal.
        /// </summary>
        public override void Shutdown() {
            if ( smc != null ) {
                smc.ServerListChanged -= new EventHandler(smc_ServerListChanged);
            }
            base.Shutdown();
        }
        #endregion
        #region Initialization
        protected override void Dispose( bool disposing ) {
            if (disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Designer generated code
        /// <summary>
        /// Builds the controls. The command keys set here ("priorityUp", "priorityDown",
        /// "groupAdd", "groupRemove") and the explorer item keys ("applySettings", "cancelChanges")
        /// are the strings the click handlers switch on. The image list indexes are the ones the
        /// node code uses.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpansionLinkPanel));
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup1 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem1 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem2 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup2 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            this.explorerBarContainerControl1 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.treeView = new System.Windows.Forms.TreeView();
            this.images = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlUpdate = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.toolBar = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.priorityDown1 = new Janus.Windows.UI.CommandBars.UICommand("priorityDown");
            this.priorityUp1 = new Janus.Windows.UI.CommandBars.UICommand("priorityUp");
            this.groupAdd1 = new Janus.Windows.UI.CommandBars.UICommand("groupAdd");
            this.groupRemove1 = new Janus.Windows.UI.CommandBars.UICommand("groupRemove");
            this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cbFrameRate1 = new Janus.Windows.UI.CommandBars.UICommand("cbFrameRate");
            this.commandMgr = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.priorityDown = new Janus.Windows.UI.CommandBars.UICommand("priorityDown");
            this.priorityUp = new Janus.Windows.UI.CommandBars.UICommand("priorityUp");
            this.groupAdd = new Janus.Windows.UI.CommandBars.UICommand("groupAdd");
            this.groupRemove = new Janus.Windows.UI.CommandBars.UICommand("groupRemove");
            this.cbFrameRate = new Janus.Windows.UI.CommandBars.UICommand("cbFrameRate");
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar6 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.LeftRebar6 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar6 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar5 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.LeftRebar5 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar5 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar4 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.LeftRebar4 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar4 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar3 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.LeftRebar3 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar3 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar2 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.LeftRebar2 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar2 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.explorerBar1 = new Janus.Windows.ExplorerBar.ExplorerBar();
            this.explorerBarContainerControl1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toolBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.commandMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar1)).BeginInit();
            this.explorerBar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // explorerBarContainerControl1
            // 
            this.explorerBarContainerControl1.Controls.Add(this.treeView);
            this.explorerBarContainerControl1.Controls.Add(this.panel1);
            this.explorerBarContainerControl1.Controls.Add(this.TopRebar1);
            this.explorerBarContainerControl1.Location = new System.Drawing.Point(9, 121);
            this.explorerBarContainerControl1.Name = "explorerBarContainerControl1";
            this.explorerBarContainerControl1.Size = new System.Drawing.Size(174, 367);
            this.explorerBarContainerControl1.TabIndex = 1;
            // 
            // treeView
            // 
            this.treeView.AllowDrop = true;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.ImageIndex = 0;
            this.treeView.ImageList = this.images;
            this.treeView.Location = new System.Drawing.Point(0, 58);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = 0;
            this.treeView.Size = new System.Drawing.Size(174, 277);
            this.treeView.TabIndex = 11;
            this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseMove);
            this.treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
            this.treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragEnter);
            // 
            // images
            // 
            this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("images.ImageStream")));
            this.images.TransparentColor = System.Drawing.Color.Transparent;
            this.images.Images.SetKeyName(0, "arrow_down_blue.png");
            this.images.Images.SetKeyName(1, "arrow_up_blue.png");
            this.images.Images.SetKeyName(2, "box_add.png");
            this.images.Images.SetKeyName(3, "box_delete.png");
            this.images.Images.SetKeyName(4, "box_closed.png");
            this.images.Images.SetKeyName(5, "box.png");
            this.images.Images.SetKeyName(6, "workstation2.png");
            this.images.Images.SetKeyName(7, "workstation.png");
            this.images.Images.SetKeyName(8, "box_white.png");
            this.images.Images.SetKeyName(9, "workstation_network.png");
            this.images.Images.SetKeyName(10, "ok.png");
            this.images.Images.SetKeyName(11, "delete.png");
            this.images.Images.SetKeyName(12, "cubes.png");
            this.images.Images.SetKeyName(13, "link_add.png");
            this.images.Images.SetKeyName(14, "link_delete.png");
            this.images.Images.SetKeyName(15, "logic_and.png");
            this.images.Images.SetKeyName(16, "logic_or.png");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pnlUpdate);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 335);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(174, 32);
            this.panel1.TabIndex = 10;
            // 
            // pnlUpdate
            // 
            this.pnlUpdate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(201)))), ((int)(((byte)(119)))));
            this.pnlUpdate.Location = new System.Drawing.Point(16, 8);
            this.pnlUpdate.Name = "pnlUpdate";
            this.pnlUpdate.Size = new System.Drawing.Size(16, 16);
            this.pnlUpdate.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(40, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 16);
            this.label2.TabIndex = 7;
            this.label2.Text = "Requires Update";
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.toolBar});
            this.TopRebar1.CommandManager = this.commandMgr;
            this.TopRebar1.Controls.Add(this.toolBar);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(174, 58);
            // 
            // toolBar
            // 
            this.toolBar.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.toolBar.AllowMerge = Janus.Windows.UI.InheritableBoolean.False;
            this.toolBar.CommandManager = this.commandMgr;
            this.toolBar.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.priorityDown1,
            this.priorityUp1,
            this.groupAdd1,
            this.groupRemove1,
            this.Separator2,
            this.cbFrameRate1});
            this.toolBar.CommandsStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextImage;
            this.toolBar.FullRow = true;
            this.toolBar.Key = "toolBar";
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
            this.toolBar.Name = "toolBar";
            this.toolBar.RowIndex = 0;
            this.toolBar.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
            this.toolBar.ShowToolTips = Janus.Windows.UI.InheritableBoolean.True;
            this.toolBar.Size = new System.Drawing.Size(174, 58);
            this.toolBar.Text = "Tool Bar";
            this.toolBar.Wrappable = Janus.Windows.UI.InheritableBoolean.True;
            // 
            // priorityDown1
            // 
            this.priorityDown1.Key = "priorityDown";
            this.priorityDown1.Name = "priorityDown1";
            // 
            // priorityUp1
            // 
            this.priorityUp1.Key = "priorityUp";
            this.priorityUp1.Name = "priorityUp1";
            // 
            // groupAdd1
            // 
            this.groupAdd1.Key = "groupAdd";
            this.groupAdd1.Name = "groupAdd1";
            // 
            // groupRemove1
            // 
            this.groupRemove1.Key = "groupRemove";
            this.groupRemove1.Name = "groupRemove1";
            // 
            // Separator2
            // 
            this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator2.Key = "Separator";
            this.Separator2.Name = "Separator2";
            // 
            // cbFrameRate1
            // 
            this.cbFrameRate1.Key = "cbFrameRate";
            this.cbFrameRate1.Name = "cbFrameRate1";
            // 
            // commandMgr
            // 
            this.commandMgr.BottomRebar = this.BottomRebar1;
            this.commandMgr.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.toolBar});
            this.commandMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.priorityDown,
            this.priorityUp,
            this.groupAdd,
            this.groupRemove,
            this.cbFrameRate});
            this.commandMgr.ContainerControl = this.explorerBarContainerControl1;
            this.commandMgr.Id = new System.Guid("0e948304-80a9-4a63-9be4-6b9da98ea274");
            this.commandMgr.ImageList = this.images;
            this.commandMgr.LeftRebar = this.LeftRebar1;
            this.commandMgr.RightRebar = this.RightRebar1;
            this.commandMgr.TopRebar = this.TopRebar1;
            this.commandMgr.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.commandMgr_CommandClick);
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.commandMgr;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 367);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(174, 0);
            // 
            // priorityDown
            // 
            this.priorityDown.ImageIndex = 0;
            this.priorityDown.Key = "priorityDown";
            this.priorityDown.LargeImageIndex = 0;
            this.priorityDown.Name = "priorityDown";
            this.priorityDown.Text = "Move Down";
            this.priorityDown.ToolTipText = "Move Frame Priority Down";
            // 
            // priorityUp
            // 
            this.priorityUp.ImageIndex = 1;
            this.priorityUp.Key = "priorityUp";
            this.priorityUp.LargeImageIndex = 1;
            this.priorityUp.Name = "priorityUp";
            this.priorityUp.Text = "Move Up";
            this.priorityUp.ToolTipText = "Move Frame Priority Up";
            // 
            // groupAdd
            // 
            this.groupAdd.ImageIndex = 2;
            this.groupAdd.Key = "groupAdd";
            this.groupAdd.LargeImageIndex = 2;
            this.groupAdd.Name = "groupAdd";
            this.groupAdd.Text = "Add New Expansion Group";
            this.groupAdd.ToolTipText = "Add New Expansion Group";
            // 
            // groupRemove
            // 
            this.groupRemove.ImageIndex = 3;
            this.groupRemove.Key = "groupRemove";
            this.groupRemove.LargeImageIndex = 3;
            this.groupRemove.Name = "groupRemove";
            this.groupRemove.Text = "Remove Group";
            this.groupRemove.ToolTipText = "Remove Selected Expansion Group";
            // 
            // cbFrameRate
            // 
            this.cbFrameRate.CommandType = Janus.Windows.UI.CommandBars.CommandType.ComboBoxCommand;
            this.cbFrameRate.ControlWidth = 75;
            this.cbFrameRate.IsEditableControl = Janus.Windows.UI.InheritableBoolean.True;
            this.cbFrameRate.Key = "cbFrameRate";
            this.cbFrameRate.Name = "cbFrameRate";
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.commandMgr;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 58);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 309);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.commandMgr;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(174, 58);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 309);
            // 
            // TopRebar6
            // 
            this.TopRebar6.CommandManager = this.commandMgr;
            this.TopRebar6.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar6.Location = new System.Drawing.Point(0, 0);
            this.TopRebar6.Name = "TopRebar6";
            this.TopRebar6.Size = new System.Drawing.Size(0, 0);
            // 
            // LeftRebar6
            // 
            this.LeftRebar6.CommandManager = this.commandMgr;
            this.LeftRebar6.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar6.Location = new System.Drawing.Point(0, 0);
            this.LeftRebar6.Name = "LeftRebar6";
            this.LeftRebar6.Size = new System.Drawing.Size(0, 0);
            // 
            // RightRebar6
            // 
            this.RightRebar6.CommandManager = this.commandMgr;
            this.RightRebar6.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar6.Location = new System.Drawing.Point(0, 0);
            this.RightRebar6.Name = "RightRebar6";
            this.RightRebar6.Size = new System.Drawing.Size(0, 0);
            // 
            // TopRebar5
            // 
            this.TopRebar5.CommandManager = this.commandMgr;
            this.TopRebar5.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar5.Location = new System.Drawing.Point(0, 0);
            this.TopRebar5.Name = "TopRebar5";
            this.TopRebar5.Size = new System.Drawing.Size(0, 0);
            // 
            // LeftRebar5
            // 
            this.LeftRebar5.CommandManager = this.commandMgr;
            this.LeftRebar5.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar5.Location = new System.Drawing.Point(0, 0);
            this.LeftRebar5.Name = "LeftRebar5";
            this.LeftRebar5.Size = new System.Drawing.Size(0, 0);
            // 
            // RightRebar5
            // 
            this.RightRebar5.CommandManager = this.commandMgr;
            this.RightRebar5.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar5.Location = new System.Drawing.Point(0, 0);
            this.RightRebar5.Name = "RightRebar5";
            this.RightRebar5.Size = new System.Drawing.Size(0, 0);
            // 
            // TopRebar4
            // 
            this.TopRebar4.CommandManager = this.commandMgr;
            this.TopRebar4.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar4.Location = new System.Drawing.Point(0, 0);
            this.TopRebar4.Name = "TopRebar4";
            this.TopRebar4.Size = new System.Drawing.Size(0, 0);
            // 
            // LeftRebar4
            // 
            this.LeftRebar4.CommandManager = this.commandMgr;
            this.LeftRebar4.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar4.Location = new System.Drawing.Point(0, 0);
            this.LeftRebar4.Name = "LeftRebar4";
            this.LeftRebar4.Size = new System.Drawing.Size(0, 0);
            // 
            // RightRebar4
            // 
            this.RightRebar4.CommandManager = this.commandMgr;
            this.RightRebar4.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar4.Location = new System.Drawing.Point(0, 0);
            this.RightRebar4.Name = "RightRebar4";
            this.RightRebar4.Size = new System.Drawing.Size(0, 0);
            // 
            // TopRebar3
            // 
            this.TopRebar3.CommandManager = this.commandMgr;
            this.TopRebar3.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar3.Location = new System.Drawing.Point(0, 0);
            this.TopRebar3.Name = "TopRebar3";
            this.TopRebar3.Size = new System.Drawing.Size(0, 0);
            // 
            // LeftRebar3
            // 
            this.LeftRebar3.CommandManager = this.commandMgr;
            this.LeftRebar3.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar3.Location = new System.Drawing.Point(0, 0);
            this.LeftRebar3.Name = "LeftRebar3";
            this.LeftRebar3.Size = new System.Drawing.Size(0, 0);
            // 
            // RightRebar3
            // 
            this.RightRebar3.CommandManager = this.commandMgr;
            this.RightRebar3.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar3.Location = new System.Drawing.Point(0, 0);
            this.RightRebar3.Name = "RightRebar3";
            this.RightRebar3.Size = new System.Drawing.Size(0, 0);
            // 
            // TopRebar2
            // 
            this.TopRebar2.CommandManager = this.commandMgr;
            this.TopRebar2.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar2.Location = new System.Drawing.Point(0, 0);
            this.TopRebar2.Name = "TopRebar2";
            this.TopRebar2.Size = new System.Drawing.Size(0, 0);
            // 
            // LeftRebar2
            // 
            this.LeftRebar2.CommandManager = this.commandMgr;
            this.LeftRebar2.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar2.Location = new System.Drawing.Point(0, 0);
            this.LeftRebar2.Name = "LeftRebar2";
            this.LeftRebar2.Size = new System.Drawing.Size(0, 0);
            // 
            // RightRebar2
            // 
            this.RightRebar2.CommandManager = this.commandMgr;
            this.RightRebar2.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar2.Location = new System.Drawing.Point(0, 0);
            this.RightRebar2.Name = "RightRebar2";
            this.RightRebar2.Size = new System.Drawing.Size(0, 0);
            // 
            // explorerBar1
            // 
            this.explorerBar1.Controls.Add(this.explorerBarContainerControl1);
            this.explorerBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            explorerBarGroup1.Image = ((System.Drawing.Image)(resources.GetObject("explorerBarGroup1.Image")));
            explorerBarItem1.ImageIndex = 10;
            explorerBarItem1.Key = "applySettings";
            explorerBarItem1.Text = "Apply Settings";
            explorerBarItem2.ImageIndex = 11;
            explorerBarItem2.Key = "cancelChanges";
            explorerBarItem2.Text = "Cancel Changes";
            explorerBarGroup1.Items.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarItem[] {
            explorerBarItem1,
            explorerBarItem2});
            explorerBarGroup1.Key = "main";
            explorerBarGroup1.StateStyles.FormatStyle.BackColor = System.Drawing.Color.White;
            explorerBarGroup1.Text = "Expansion Link";
            explorerBarGroup2.Container = true;
            explorerBarGroup2.ContainerControl = this.explorerBarContainerControl1;
            explorerBarGroup2.ContainerHeight = 368;
            explorerBarGroup2.Key = "configuration";
            explorerBarGroup2.StateStyles.FormatStyle.BackColor = System.Drawing.Color.White;
            explorerBarGroup2.Text = "New Configuration";
            this.explorerBar1.Groups.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarGroup[] {
            explorerBarGroup1,
            explorerBarGroup2});
            this.explorerBar1.ImageList = this.images;
            this.explorerBar1.ItemsStateStyles.HotFormatStyle.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
            this.explorerBar1.Location = new System.Drawing.Point(0, 0);
            this.explorerBar1.Name = "explorerBar1";
            this.explorerBar1.Size = new System.Drawing.Size(192, 1056);
            this.explorerBar1.TabIndex = 0;
            this.explorerBar1.Text = "explorerBar1";
            this.explorerBar1.TopMargin = 20;
            this.explorerBar1.ItemClick += new Janus.Windows.ExplorerBar.ItemEventHandler(this.explorerBar1_ItemClick);
            // 
            // ExpansionLinkPanel
            // 
            this.Controls.Add(this.explorerBar1);
            this.Name = "ExpansionLinkPanel";
            this.Size = new System.Drawing.Size(192, 1056);
            this.explorerBarContainerControl1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.toolBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.commandMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar1)).EndInit();
            this.explorerBar1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Runs a toolbar command on the selected node, then recomputes which commands are enabled
        /// for the new selection.
        /// </summary>
        private void commandMgr_CommandClick(object sender, CommandEventArgs e) {
            switch (e.Command.Key) {
                case "priorityUp":
                    movePriority(treeView.SelectedNode, Direction.Up);
                    break ;
                case "priorityDown":
                    movePriority(treeView.SelectedNode, Direction.Down);
                    break;
                case "groupAdd":
                    // Group numbers come from the root count minus one. With only the two fixed
                    // roots, Count is 2 and the name is "Expansion Group 1"; with one group
                    // already present it is "Expansion Group 2". Images 4 and 5 are the closed and
                    // open box icons.
                    TreeNode tn = new TreeNode("Expansion Group " + (treeView.Nodes.Count - 1).ToString(), 4, 5);

                    tn.Tag = new ExpansionGroup();

                    treeView.Nodes.Add(tn);
                    treeView.SelectedNode = tn;
                    break;
                case "groupRemove":
                    var tv = treeView.SelectedNode;
                    // Only a group node can be removed. Its frames are first moved to the
                    // unmodified root so that no address disappears from the tree.
                    if ( tv != null
                        &&
                        tv.Tag is ExpansionGroup
                        ) {
                        moveSubFramesToUnmodifiedGroup(tv);
                        tv.Remove();
                    }
                    break;
            }
            setToolbarState();
        }

        /// <summary>
        /// Empties node by repeatedly taking its first child. Nested children are flattened first,
        /// each child is detached, and only address nodes are re-added under unmodifiedFrames.
        /// Other nodes are dropped. Moved nodes keep their current text.
        /// </summary>
        protected void moveSubFramesToUnmodifiedGroup(TreeNode node) {
            while (node.Nodes.Count >0) {
                var child = node.Nodes[0];

                if (child.Nodes.Count>0) {
                    moveSubFramesToUnmodifiedGroup(child);
                }
                child.Remove();
                if (child.Tag is IPAddress) {
                    unmodifiedFrames.Nodes.Add(child);
                }
            }
        }

        /// <summary>
        /// Applying resets the tree to all-unmodified unless the user cancelled the disconnect
        /// prompt. Cancelling resets it directly.
        /// </summary>
        private void explorerBar1_ItemClick(object sender, Janus.Windows.ExplorerBar.ItemEventArgs e) {
            switch (e.Item.Key) {
                case "applySettings":
                    applySettings();
                    if (!applyCancelled) {
                        resetAllToUnmodified();
                    }
                    break;
                case "cancelChanges":

                    resetAllToUnmodified();
                    break;
            }
        }
        /// <summary>
        /// Renumbers the tree so the text matches each node's role. Every individual frame gets ID
        /// 0. Inside each group a frame's ID is its position, so a group with three frames reads 0,
        /// 1 and 2 top to bottom. Unmodified frames are left as they are.
        /// </summary>
        void updateAllFrameIDs() {
            for (int i = 0; i < individualFrames.Nodes.Count; i++) {
                setFrameID(individualFrames.Nodes[i], 0);
            }
            for (int i = 0; i < treeView.Nodes.Count; i++) {
                TreeNode node = treeView.Nodes[i];
                if (node.Tag is ExpansionGroup) {
                    int frameCount = node.Nodes.Count;
                    for (int j = 0; j < frameCount; j++) {
                        TreeNode childNode = node.Nodes[j];
                        setFrameID(childNode, j);
                    }
                }
            }
        }
        /// <summary>
        /// Any change of selection refreshes the toolbar.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e) {
            setToolbarState();
        }

        private void treeView_DragDrop(object sender, DragEventArgs e) {
            // Drop coordinates arrive in screen space and must be converted to client space before
            // the hit test.
            TreeNode target = treeView.GetNodeAt(treeView.PointToClient(new Point(e.X, e.Y)));

            TreeNode donor = e.Data.GetData(typeof(TreeNode)) as TreeNode;

            if (donor == null || target == null) {
                return;
            }


            // Only address nodes are moved. Dropping onto another address node moves nothing, but
            // the selection and numbering below still update.
            if (donor.Tag is IPAddress) {
                if (target.Tag == null) {
                    //this is the "top level"
                    treeView.Nodes.Remove(donor);
                    // Frames placed under a root get ID 0 before they are added.
                    setFrameID(donor, 0);
                    if (target == individualFrames) {
                        individualFrames.Nodes.Add(donor);
                        individualFrames.Expand();
                    } else if (target == unmodifiedFrames) {
                        unmodifiedFrames.Nodes.Add(donor);
                        unmodifiedFrames.Expand();
                    }
                } else if (target.Tag is ExpansionGroup) {
                    // Dropping onto a group appends the frame at the end of that group. The
                    // renumber gives it the last position.
                    donor.Remove();
                    target.Nodes.Add(donor);
                    updateAllFrameIDs();
                    target.Expand();
                }
            }
            treeView.SelectedNode = donor;
            updateAllFrameIDs();
            setToolbarState();
        }

        /// <summary>
        /// Only a dragged TreeNode carrying an IPAddress shows the move cursor. Every other drag is
        /// refused with None.
        /// </summary>
        private void treeView_DragEnter(object sender, DragEventArgs e) {
            if (sender == treeView && e.Data.GetDataPresent(typeof(TreeNode))) {
                TreeNode donor = e.Data.GetData(typeof(TreeNode)) as TreeNode;
                if (donor != null && donor.Tag is IPAddress) {
                    e.Effect = DragDropEffects.Move;
                    return;
                }
            }
            e.Effect = DragDropEffects.None;
        }
        /// <summary>
        /// Raised by the server manager client and subscribed in Startup. It rebuilds the list
        /// through updateServerList, which marshals itself to the UI thread.
        /// </summary>
        private void smc_ServerListChanged(object sender, EventArgs e) {
            updateServerList();
        }
        #endregion
        /// <summary>
        /// Runs on the UI thread. If a server is connected, the user must confirm a disconnect. The
        /// work itself is then handed to asyncApplySettings through BusyDialog, with this panel
        /// supplying progress messages.
        /// </summary>
        private void applySettings() {
            applyCancelled = false;
            try {
                // Blocks updateServerList while the disconnect may raise server-list events. The
                // finally block clears it even when the user cancels.
                updatingList = true;

                if (smc.CurrentAccessType != Vista.SystemManager.Net.AccessType.None) {
                    string message = "Before applying expansion link settings, the current server will be disconnected.";

                    // The dialog key "expansionLinkConfigure" lets the user choose not to be asked
                    // again.
                    DialogResult result = SmartMessageBox.Show(this.ParentForm, message, "Information", RememberQuestion.DontShowAgain, MessageBoxIcon.Information, MessageBoxButtons.OKCancel,"expansionLinkConfigure");

                    if (result != DialogResult.OK) {
                        applyCancelled = true;
                        return;
                    }
                    smc.DisconnectFromServer();
                }

                string caption = "Applying Expansion Link Settings";

                BusyDialog.Show(this.ParentForm, new WaitCallback(asyncApplySettings), caption, 360, null, this);

            } catch (Exception ex) {
                TraceQueue.Trace("Exception encountered applying settings: " + ex.Message, TracingLevel.Critical, this);
            }
            finally {
                updatingList = false;             
            }
        }

        /// <summary>
        /// Worker for BusyDialog. First it brings frame versions up to date and waits 30 seconds.
        /// Then it configures individual frames and expansion groups in tree order, waits 30
        /// seconds more, and reports the result. Any failed step returns at once, and the finally
        /// block shows the error message.
        /// </summary>
        private void asyncApplySettings(object state) {
            if (smc == null) {
                return;
            }
            bool reconfigError = false;
            try {

                // gather list of servers
                List<TreeNode> allList = new List<TreeNode>();
                // Passing the TreeView itself gathers every node except the unmodified subtree, so
                // only individual and grouped frames get the version update. The root and group
                // nodes are filtered out below by their Tag type.
                getTreeNodes(treeView, ref allList, unmodifiedFrames);

                List<IPAddress> servers = new List<IPAddress>();

                foreach (TreeNode node in allList) {
                    if (node.Tag is IPAddress) {
                        servers.Add((IPAddress)node.Tag);
                    }
                }

                postMessage("Updating remote frame(s) (this may take several minutes)");

                FrameConfigurationUtility fcu = new FrameConfigurationUtility(smc);

                // The version update and the first 30-second wait happen only when at least one
                // gathered frame reports that it needs an update.
                if (fcu.FrameRequiresUpdate(servers.ToArray())) {
                    if (!fcu.UpdateFrameVersion(true, servers.ToArray())) {
                        TraceQueue.Trace("Failed to update frame version on one or more systems", TracingLevel.Critical, this);
                        reconfigError = true;
                        return;
                    }
                    postMessage("Waiting for frames to restart");
                    Thread.Sleep(new TimeSpan(0, 0, 30));
                }
                
                // get each configuration

                foreach (TreeNode tn in treeView.Nodes) {
                    // The root order is walked as it stands, so individual frames are created
                    // before or after groups according to where the roots sit.
                    if (tn == unmodifiedFrames) {
                        continue;
                    }
                    if (tn == individualFrames) {
                        foreach (TreeNode individualNode in tn.Nodes) {
                            IPAddress address = individualNode.Tag as IPAddress;

                            if (address != null) {
                                postMessage(string.Format("Creating individual master: {0}", address));
                                // Each individual frame is set up with a forced restart at the
                                // rate currently chosen in the combo.
                                if (!fcu.CreateIndividualFrame(RestartOptions.ForceRestart, SelectedFieldRate, address)) {
                                    TraceQueue.Trace("Failed to set frame ID on " + address.ToString(), TracingLevel.Critical, this);
                                    reconfigError = true;
                                    return;
                                }
                            }
                        }
                        continue;
                    }
                    if (tn.Tag is ExpansionGroup) {
                        // Empty groups are skipped, so no chain is created for them.
                        int frameCount = tn.Nodes.Count;
                        if (frameCount == 0) {
                            continue;
                        }

                        IPAddress[] addresses = new IPAddress[frameCount];

                        foreach (TreeNode childNode in tn.Nodes) {
                            // Each frame's slot comes from the ID in its text, which
                            // updateAllFrameIDs sets to its position. For a group listing B then
                            // A, the texts read "0 - B" and "1 - A", so the array holds B, A and
                            // addresses[0] is the top node.
                            int index = getFrameID(childNode);
                            addresses[index] = childNode.Tag as IPAddress;
                        }

                        postMessage(string.Format("Creating expansion link: {0}", addresses[0]));

                        if (!fcu.CreateExpansionChain(SelectedFieldRate, addresses)) {
                            TraceQueue.Trace("Failed to create expansion chain.  Check alert log for more details.", TracingLevel.Critical, this);
                            reconfigError = true;
                            return;
                        }
                        
                    }
                }

                postMessage("Waiting for frame(s) to restart");
                Thread.Sleep(new TimeSpan(0,0,0,30));
            } catch (Exception e) {
                TraceQueue.Trace("General Exception occurred during update: " + e.Message, TracingLevel.Critical, this);
                reconfigError = true;
            }
            finally {
                if (reconfigError) {
                    // Shown on the UI thread through showThreadSafeMessage, whether the run failed
                    // early, threw or finished.
                    showThreadSafeMessage("One or more errors were encountered while applying configuration.  See alert viewer for details.", "Configuration Error(s)", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                } else {
                    showThreadSafeMessage("Successfully applied expansion link settings.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

        }
        /// <summary>
        /// When called from another thread on a created control, it re-invokes itself through
        /// Invoke with the same four arguments. Otherwise it shows the box directly over the parent
        /// form.
        /// </summary>
        public void showThreadSafeMessage(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
            if (this.Created && this.InvokeRequired) {
                object[] args = {message, caption, buttons, icon};
                this.Invoke(new messageHandler(showThreadSafeMessage), args);
            } else {
                MessageBox.Show(this.ParentForm, message, caption, buttons, icon);
            }
        }
        /// <summary>
        /// Returns every address outside the unmodified root to it with ID 0, then deletes all
        /// group nodes. It does nothing while another rebuild holds updatingList.
        /// </summary>
        void resetAllToUnmodified() {
            if (updatingList) {
                return;
            }
            updatingList = true;
            try {
                treeView.BeginUpdate();
                List<TreeNode> nodes = new List<TreeNode>();

                // Excluding unmodifiedFrames skips nodes that are already there. The list is
                // collected before anything moves, so detaching nodes does not disturb the loop.
                getTreeNodes(treeView.Nodes, ref nodes, unmodifiedFrames);

                foreach (TreeNode tn in nodes) {
                    if (tn.Tag is IPAddress ) {
                        tn.Remove();
                        setFrameID(tn, 0);
                        unmodifiedFrames.Nodes.Add(tn);
                    }
                }
                // Groups are removed from the last root to the first, so removing one does not
                // shift the indexes still to be visited.
                for (int i = treeView.Nodes.Count - 1; i >= 0; i--) {
                    TreeNode tn = treeView.Nodes[i];
                    if (tn.Tag is ExpansionGroup) {
                        tn.Remove();
                    }
                }
            } catch (Exception ex) {
                TraceQueue.Trace("Failed to reset all expansion frames. " + ex.Message, TracingLevel.Critical, this);
            }
            finally {
                treeView.EndUpdate();
                updatingList = false;
            }
        }
        private enum Direction { Up, Down }

        /// <summary>
        /// Swaps a frame with its neighbour inside its parent. The toolbar enables these commands
        /// only for address nodes inside a group.
        /// </summary>
        private void movePriority(TreeNode node, Direction direction) {
            if (node != null) {
                int index = node.Index;

                // The move is skipped at the ends: Down on the last child or Up on the first
                // changes nothing.
                if ((direction == Direction.Down && index < node.Parent.Nodes.Count - 1)
                    || (direction == Direction.Up && index > 0)) {

                    TreeNode parent = node.Parent;

                    parent.Nodes.Remove(node);

                    int newIndex = direction == Direction.Down ?
                        index + 1 :
                        index - 1;

                    // The node is removed before reinserting, so the count has already dropped by
                    // one. Moving index 1 of 3 down gives newIndex 2, which equals the new count
                    // of 2, so the node is appended.
                    if (newIndex >= parent.Nodes.Count) {
                        parent.Nodes.Add(node);
                    } else {
                        parent.Nodes.Insert(newIndex, node);
                    }
                    treeView.SelectedNode = node;
                }
            } else {
                treeView.SelectedNode = null;
            }
            // Runs even when nothing moved, so the ID text always follows the current order.
            updateAllFrameIDs();
            setToolbarState();

        }

        /// <summary>
        /// Enables commands by the selected node's role. groupAdd is always enabled. Roots and an
        /// empty selection allow nothing else. Frames under individual or unmodified allow no
        /// moves. Frames inside a group allow Up unless first and Down unless last. A group enables
        /// only groupRemove.
        /// </summary>
        void setToolbarState() {
            object value = treeView.SelectedNode == null ? null : treeView.SelectedNode.Tag;
            TreeNode node = treeView.SelectedNode;

            if (value == null || node == null) {
                priorityUp.IsEnabled = false;
                priorityDown.IsEnabled = false;
                groupAdd.IsEnabled = true;
                groupRemove.IsEnabled = false;
                return;
            }

            if (value.GetType() == typeof(IPAddress)) {
                if (node.Parent == individualFrames || node.Parent == unmodifiedFrames) {
                    priorityUp.IsEnabled = false;
                    priorityDown.IsEnabled = false;
                    groupAdd.IsEnabled = true;
                    groupRemove.IsEnabled = false;
                    return;
                }
                priorityUp.IsEnabled = node.Index > 0;
                priorityDown.IsEnabled = node.Index < node.Parent.Nodes.Count - 1;
                groupAdd.IsEnabled = true;
                groupRemove.IsEnabled = false;
                return;
            }
            if (value.GetType() == typeof(ExpansionGroup)) {
                priorityUp.IsEnabled = false;
                priorityDown.IsEnabled = false;
                groupAdd.IsEnabled = true;
                groupRemove.IsEnabled = true;
            }
        }
        void updateServerList() {
            // The guard is checked before marshalling, so an event raised during a rebuild is
            // dropped and not queued.
            if ( smc == null || smc.RemotingClient == null ||  updatingList) {
                return;
            }

            // Server-list events may arrive off the UI thread. The call is re-run through Invoke
            // once the control exists, and the tree is touched only on the UI thread.
            if (this.InvokeRequired && this.Created) {
                this.Invoke(new MethodInvoker(updateServerList));
                return;
            }

            updatingList = true;

            try {
                treeView.BeginUpdate();

                FrameConfigurationUtility fcu = new FrameConfigurationUtility(smc);

                List<TreeNode> currentServerList = new List<TreeNode>();

                // The existing nodes are snapshotted before any new ones are added. The removal
                // pass below therefore sees only nodes that existed before this refresh.
                getTreeNodes(treeView.Nodes, ref currentServerList);

                string[] serverlist = fcu.GetMasterAndSlaveFrameList();

                List<string> newServerList = new List<string>(serverlist);
                
                foreach (string s in newServerList) {
                    TreeNode existingNode = null;
                    foreach (TreeNode node in currentServerList) {

                        IPAddress ip = node.Tag as IPAddress;

                        // Matching is by the address's string form against each list entry, so a
                        // frame keeps its place in a group across refreshes.
                        if ( ip != null && ip.ToString() == s) {
                            existingNode = node;
                            break;
                        }
                    }

                    if ( existingNode ==null ) {
                        // safety check
                        IPAddress newIP = IPAddress.Parse(s);
                        // New addresses are added only when their hardware type is Spider0806. Other
                        // servers from the list never appear.
                        if (fcu.GetHardwareType(newIP) != HardwareType.Spider0806) {
                            continue;
                        }
                        existingNode = new TreeNode(s, 6, 6);

                        existingNode.Tag = IPAddress.Parse(s);
                        setFrameID(existingNode, 0);
                        unmodifiedFrames.Nodes.Add(existingNode);
                        unmodifiedFrames.Expand();
                    }
                    // Every listed frame, new or existing, is coloured for the update legend.
                    // Frames that no longer need an update are reset to the normal colour.
                    if (fcu.FrameRequiresUpdate(IPAddress.Parse(s))) {
                        existingNode.BackColor = frameUpdateColor;
                    } else {
                        existingNode.BackColor = frameNormalColor;                    
                    }
                }

                // Any address node whose string is absent from the new list is removed, wherever
                // it sits, including inside a group.
                foreach (TreeNode node in currentServerList) {
                    if ( node.Tag is IPAddress) {
                        string s = node.Tag.ToString();
                        if (!newServerList.Contains(s)) {
                            node.Remove();
                        }
                    }
                }
            } catch (Exception e) {
                TraceQueue.Trace("Failed to update expansion server list: " + e.Message, TracingLevel.Critical, this);
            } finally {
                treeView.EndUpdate();
                updatingList = false;
            }
        }
        /// <summary>
        /// Writes "id - address", for example "0 - &lt;address&gt;". Text and icons are changed
        /// only when the text differs. Icon 6 marks ID 0 and icon 7 marks any other ID.
        /// </summary>
        void setFrameID(TreeNode node, int id) {
            string text = string.Format("{0} - {1}", id, node.Tag);
            if (string.Compare(text, node.Text) != 0) {
                node.Text = text;
                node.ImageIndex = id == 0 ? 6 : 7;
                node.SelectedImageIndex = node.ImageIndex;
            }
        }
        /// <summary>
        /// Get the 0-based index of node
        /// </summary>
        /// <param name="node"></param>
        /// <returns>int</returns>
        int getFrameID(TreeNode node) {
            // Reads the number before the first '-'. For "2 - <address>" the piece is "2 ", and
            // int.Parse accepts the trailing space and returns 2. Text without a leading number
            // throws.
            return int.Parse(node.Text.Split('-')[0]);
        }
        /// <summary>
        /// Recursively gather all items from a TreeNode, TreeNodeCollection, or TreeView.
        /// </summary>
        /// <param name="root">TreeNode, TreeNodeCollection, or TreeView</param>
        /// <param name="nodeList">List to add to</param>
        /// <param name="excludeList">Use this if there's a node you don't want added.</param>
        void getTreeNodes(object root, ref List<TreeNode> nodeList, params TreeNode[] excludeList) {
            // Exclusion is by reference and is checked before descending, so an excluded node
            // drops together with its whole subtree. With no excludes, params passes an empty
            // array.
            if (excludeList != null) {
                foreach (TreeNode node in excludeList) {
                    if (root == node) {
                        return;
                    }
                }
            }

            // A collection or TreeView adds only its descendants. A TreeNode adds itself first and
            // then its children, so the order is depth-first and parents come before children.
            if (root is TreeNodeCollection) {
                foreach (TreeNode node in (TreeNodeCollection)root) {
                    getTreeNodes(node, ref nodeList, excludeList);
                }
            } else if (root is TreeNode) {
                nodeList.Add((TreeNode)root);
                foreach (TreeNode node in ((TreeNode)root).Nodes) {
                    getTreeNodes(node, ref nodeList, excludeList);
                }
            } else if (root is TreeView) {
                foreach (TreeNode node in ((TreeView)root).Nodes) {
                    getTreeNodes(node, ref nodeList, excludeList);
                }
            }
        }

        /// <summary>
        /// Records the pressed node and a drag threshold box. A miss clears both so that MouseMove
        /// cannot start a drag.
        /// </summary>
        private void treeView_MouseDown(object sender, MouseEventArgs e) {

            selectedNode = treeView.GetNodeAt(e.X, e.Y);

            if (selectedNode != null) {
                Size dragSize = SystemInformation.DragSize;
                // The box is the system drag size centred on the click. With a 4 by 4 size, a
                // click at 100,50 gives a box from 98,48.
                dragRectangle = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                  e.Y - (dragSize.Height / 2)), dragSize);
            } else {
                dragRectangle = Rectangle.Empty;
                selectedNode = null;
            }
        }

        private void treeView_MouseMove(object sender, MouseEventArgs e) {
            // A drag begins only with the left button down after the pointer leaves the threshold
            // box, and only for an address node. This matches the check in treeView_DragEnter.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left &&
            dragRectangle != Rectangle.Empty &&
            !dragRectangle.Contains(e.X, e.Y) ) {
                if ( selectedNode != null && selectedNode.Tag != null && selectedNode.Tag.GetType() == typeof(IPAddress)) {
                    treeView.DoDragDrop(selectedNode, DragDropEffects.Move);
                }
            }
        }

        #region IAsyncMessage Members

        /// <summary>
        /// Event which signifies a new message can be display on the busy dialog.
        /// </summary>
        public event MessagePostedHandler MessagePosted;

        /// <summary>
        /// Invokes the message posted event
        /// </summary>
        /// <param name="message"></param>
        private void postMessage(String message) {
            // Forwards progress text from the worker to the busy dialog's subscriber. With no
            // subscriber the text is dropped.
            if (MessagePosted != null) {
                MessagePosted(message);
            }
        }
        #endregion
        /// <summary>
        /// Enables or disables every sibling control of the sender checkbox to match its checked
        /// state. Senders that are not a UICheckBox are ignored.
        /// </summary>
        private void renewPixelArea_CheckChanged(object sender, EventArgs e) {

            UICheckBox box = sender as UICheckBox;

            if (box == null) {
                return;

            }

            foreach (Control control in box.Parent.Controls) {
                if ( control != box ) {
                    control.Enabled = box.Checked;
                }
            }
        }
    }
}
