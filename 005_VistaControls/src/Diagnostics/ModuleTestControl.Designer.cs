namespace Vista.Controls.Diagnostics
{
    partial class ModuleTestControl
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
            if (disposing && (components != null))
            {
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
            this.components = new System.ComponentModel.Container();
            Janus.Windows.GridEX.GridEXLayout grid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleTestControl));
            Janus.Windows.UI.StatusBar.UIStatusBarPanel message = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel progress = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            this.grid = new Janus.Windows.GridEX.GridEX();
            this.spiderTestBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cmd = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.uiCommandBar1 = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.cmdExpandAll4 = new Janus.Windows.UI.CommandBars.UICommand("cmdExpandAll");
            this.cmdCollapseAll4 = new Janus.Windows.UI.CommandBars.UICommand("cmdCollapseAll");
            this.cmdSelectAll4 = new Janus.Windows.UI.CommandBars.UICommand("cmdSelectAll");
            this.cmdDisableAll4 = new Janus.Windows.UI.CommandBars.UICommand("cmdDisableAll");
            this.uiCommandBar2 = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.cmdFilterNone5 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterNone");
            this.cmdFilterErrors5 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterErrors");
            this.cmdFilterEnabled5 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterEnabled");
            this.uiCommandBar3 = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.cmdTestRun3 = new Janus.Windows.UI.CommandBars.UICommand("cmdTestRun");
            this.cmdTestStop3 = new Janus.Windows.UI.CommandBars.UICommand("cmdTestStop");
            this.cmdTestStep2 = new Janus.Windows.UI.CommandBars.UICommand("cmdTestStep");
            this.cmdTestReset2 = new Janus.Windows.UI.CommandBars.UICommand("cmdTestReset");
            this.cmdShowTree = new Janus.Windows.UI.CommandBars.UICommand("cmdShowTree");
            this.cmdExpandAll = new Janus.Windows.UI.CommandBars.UICommand("cmdExpandAll");
            this.cmdCollapseAll = new Janus.Windows.UI.CommandBars.UICommand("cmdCollapseAll");
            this.cmdSelectAll = new Janus.Windows.UI.CommandBars.UICommand("cmdSelectAll");
            this.cmdDisableAll = new Janus.Windows.UI.CommandBars.UICommand("cmdDisableAll");
            this.cmdFilterNone = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterNone");
            this.cmdFilterErrors = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterErrors");
            this.cmdFilterEnabled = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterEnabled");
            this.cmdTestRun = new Janus.Windows.UI.CommandBars.UICommand("cmdTestRun");
            this.cmdTestStop = new Janus.Windows.UI.CommandBars.UICommand("cmdTestStop");
            this.cmdTestStep = new Janus.Windows.UI.CommandBars.UICommand("cmdTestStep");
            this.cmdTestReset = new Janus.Windows.UI.CommandBars.UICommand("cmdTestReset");
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.cmdShowTree2 = new Janus.Windows.UI.CommandBars.UICommand("cmdShowTree");
            this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdExpandAll1 = new Janus.Windows.UI.CommandBars.UICommand("cmdExpandAll");
            this.cmdCollapseAll1 = new Janus.Windows.UI.CommandBars.UICommand("cmdCollapseAll");
            this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdSelectAll1 = new Janus.Windows.UI.CommandBars.UICommand("cmdSelectAll");
            this.cmdDisableAll1 = new Janus.Windows.UI.CommandBars.UICommand("cmdDisableAll");
            this.Separator3 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdFilterNone1 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterNone");
            this.cmdFilterErrors1 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterErrors");
            this.cmdFilterEnabled1 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterEnabled");
            this.runTest = new System.ComponentModel.BackgroundWorker();
            this.cmdShowTree1 = new Janus.Windows.UI.CommandBars.UICommand("cmdShowTree");
            this.cmdExpandAll2 = new Janus.Windows.UI.CommandBars.UICommand("cmdExpandAll");
            this.cmdCollapseAll2 = new Janus.Windows.UI.CommandBars.UICommand("cmdCollapseAll");
            this.Separator4 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdSelectAll2 = new Janus.Windows.UI.CommandBars.UICommand("cmdSelectAll");
            this.cmdDisableAll2 = new Janus.Windows.UI.CommandBars.UICommand("cmdDisableAll");
            this.Separator5 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdFilterNone2 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterNone");
            this.cmdFilterErrors2 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterErrors");
            this.cmdFilterEnabled2 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterEnabled");
            this.cmdFilterNone3 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterNone");
            this.cmdFilterErrors3 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterErrors");
            this.cmdFilterEnabled3 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterEnabled");
            this.cmdTestRun1 = new Janus.Windows.UI.CommandBars.UICommand("cmdTestRun");
            this.cmdTestStop1 = new Janus.Windows.UI.CommandBars.UICommand("cmdTestStop");
            this.status = new Janus.Windows.UI.StatusBar.UIStatusBar();
            this.cmdTestRun2 = new Janus.Windows.UI.CommandBars.UICommand("cmdTestRun");
            this.cmdTestStop2 = new Janus.Windows.UI.CommandBars.UICommand("cmdTestStop");
            this.cmdTestStep1 = new Janus.Windows.UI.CommandBars.UICommand("cmdTestStep");
            this.cmdTestReset1 = new Janus.Windows.UI.CommandBars.UICommand("cmdTestReset");
            this.cmdExpandAll3 = new Janus.Windows.UI.CommandBars.UICommand("cmdExpandAll");
            this.cmdCollapseAll3 = new Janus.Windows.UI.CommandBars.UICommand("cmdCollapseAll");
            this.cmdSelectAll3 = new Janus.Windows.UI.CommandBars.UICommand("cmdSelectAll");
            this.cmdDisableAll3 = new Janus.Windows.UI.CommandBars.UICommand("cmdDisableAll");
            this.cmdFilterNone4 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterNone");
            this.cmdFilterErrors4 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterErrors");
            this.cmdFilterEnabled4 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterEnabled");
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spiderTestBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.DataMember = "ModuleInfo";
            this.grid.DataSource = this.spiderTestBindingSource;
            grid_DesignTimeLayout.LayoutString = resources.GetString("grid_DesignTimeLayout.LayoutString");
            this.grid.DesignTimeLayout = grid_DesignTimeLayout;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.grid.GridLines = Janus.Windows.GridEX.GridLines.Both;
            this.grid.GroupByBoxVisible = false;
            this.grid.GroupRowVisualStyle = Janus.Windows.GridEX.GroupRowVisualStyle.Outlook2003;
            this.grid.Hierarchical = true;
            this.grid.Location = new System.Drawing.Point(0, 56);
            this.grid.Name = "grid";
            this.grid.RowCheckStateBehavior = Janus.Windows.GridEX.RowCheckStateBehavior.Persistent;
            this.grid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
            this.grid.Size = new System.Drawing.Size(764, 449);
            this.grid.TabIndex = 0;
            this.grid.UpdateMode = Janus.Windows.GridEX.UpdateMode.Always;
            this.grid.UseGroupRowSelector = true;
            this.grid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
            this.grid.RowCheckStateChanged += new Janus.Windows.GridEX.RowCheckStateChangeEventHandler(this.grid_RowCheckStateChanged);
            this.grid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.grid_FormattingRow);
            // 
            // spiderTestBindingSource
            // 
            this.spiderTestBindingSource.DataSource = typeof(Vista.SystemManager.Spider.TestModules.SpiderTest);
            this.spiderTestBindingSource.Position = 0;
            // 
            // cmd
            // 
            this.cmd.BottomRebar = this.BottomRebar1;
            this.cmd.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1,
            this.uiCommandBar2,
            this.uiCommandBar3});
            this.cmd.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdShowTree,
            this.cmdExpandAll,
            this.cmdCollapseAll,
            this.cmdSelectAll,
            this.cmdDisableAll,
            this.cmdFilterNone,
            this.cmdFilterErrors,
            this.cmdFilterEnabled,
            this.cmdTestRun,
            this.cmdTestStop,
            this.cmdTestStep,
            this.cmdTestReset});
            this.cmd.CommandsStyle = Janus.Windows.UI.CommandBars.CommandStyle.OfficeToolbar;
            this.cmd.ContainerControl = this;
            this.cmd.Id = new System.Guid("7b5f73b7-fa2a-486b-a908-2a754411092c");
            this.cmd.LeftRebar = this.LeftRebar1;
            this.cmd.RightRebar = this.RightRebar1;
            this.cmd.TopRebar = this.TopRebar1;
            this.cmd.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmd_CommandClick);
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.cmd;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 332);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(764, 0);
            // 
            // uiCommandBar1
            // 
            this.uiCommandBar1.CommandManager = this.cmd;
            this.uiCommandBar1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdExpandAll4,
            this.cmdCollapseAll4,
            this.cmdSelectAll4,
            this.cmdDisableAll4});
            this.uiCommandBar1.FloatingLocation = new System.Drawing.Point(269, 158);
            this.uiCommandBar1.FloatingSize = new System.Drawing.Size(336, 22);
            this.uiCommandBar1.Key = "barExpand";
            this.uiCommandBar1.Location = new System.Drawing.Point(0, 28);
            this.uiCommandBar1.Name = "uiCommandBar1";
            this.uiCommandBar1.RowIndex = 1;
            this.uiCommandBar1.Size = new System.Drawing.Size(359, 28);
            this.uiCommandBar1.Text = "Expand/Collapse";
            // 
            // cmdExpandAll4
            // 
            this.cmdExpandAll4.Key = "cmdExpandAll";
            this.cmdExpandAll4.Name = "cmdExpandAll4";
            // 
            // cmdCollapseAll4
            // 
            this.cmdCollapseAll4.Key = "cmdCollapseAll";
            this.cmdCollapseAll4.Name = "cmdCollapseAll4";
            // 
            // cmdSelectAll4
            // 
            this.cmdSelectAll4.Key = "cmdSelectAll";
            this.cmdSelectAll4.Name = "cmdSelectAll4";
            // 
            // cmdDisableAll4
            // 
            this.cmdDisableAll4.Key = "cmdDisableAll";
            this.cmdDisableAll4.Name = "cmdDisableAll4";
            // 
            // uiCommandBar2
            // 
            this.uiCommandBar2.CommandManager = this.cmd;
            this.uiCommandBar2.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdFilterNone5,
            this.cmdFilterErrors5,
            this.cmdFilterEnabled5});
            this.uiCommandBar2.Key = "barFilter";
            this.uiCommandBar2.Location = new System.Drawing.Point(0, 0);
            this.uiCommandBar2.Name = "uiCommandBar2";
            this.uiCommandBar2.RowIndex = 0;
            this.uiCommandBar2.Size = new System.Drawing.Size(289, 28);
            this.uiCommandBar2.Text = "Filters";
            // 
            // cmdFilterNone5
            // 
            this.cmdFilterNone5.Key = "cmdFilterNone";
            this.cmdFilterNone5.Name = "cmdFilterNone5";
            // 
            // cmdFilterErrors5
            // 
            this.cmdFilterErrors5.Key = "cmdFilterErrors";
            this.cmdFilterErrors5.Name = "cmdFilterErrors5";
            // 
            // cmdFilterEnabled5
            // 
            this.cmdFilterEnabled5.Key = "cmdFilterEnabled";
            this.cmdFilterEnabled5.Name = "cmdFilterEnabled5";
            // 
            // uiCommandBar3
            // 
            this.uiCommandBar3.CommandManager = this.cmd;
            this.uiCommandBar3.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdTestRun3,
            this.cmdTestStop3,
            this.cmdTestStep2,
            this.cmdTestReset2});
            this.uiCommandBar3.Key = "cmdTest";
            this.uiCommandBar3.Location = new System.Drawing.Point(289, 0);
            this.uiCommandBar3.Name = "uiCommandBar3";
            this.uiCommandBar3.RowIndex = 0;
            this.uiCommandBar3.Size = new System.Drawing.Size(254, 28);
            this.uiCommandBar3.Text = "Test Control";
            // 
            // cmdTestRun3
            // 
            this.cmdTestRun3.Key = "cmdTestRun";
            this.cmdTestRun3.Name = "cmdTestRun3";
            // 
            // cmdTestStop3
            // 
            this.cmdTestStop3.Key = "cmdTestStop";
            this.cmdTestStop3.Name = "cmdTestStop3";
            // 
            // cmdTestStep2
            // 
            this.cmdTestStep2.Key = "cmdTestStep";
            this.cmdTestStep2.Name = "cmdTestStep2";
            // 
            // cmdTestReset2
            // 
            this.cmdTestReset2.Key = "cmdTestReset";
            this.cmdTestReset2.Name = "cmdTestReset2";
            // 
            // cmdShowTree
            // 
            this.cmdShowTree.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdShowTree.Icon")));
            this.cmdShowTree.Key = "cmdShowTree";
            this.cmdShowTree.Name = "cmdShowTree";
            this.cmdShowTree.Text = "Show Tests";
            // 
            // cmdExpandAll
            // 
            this.cmdExpandAll.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdExpandAll.Icon")));
            this.cmdExpandAll.Key = "cmdExpandAll";
            this.cmdExpandAll.Name = "cmdExpandAll";
            this.cmdExpandAll.Text = "Expand All";
            // 
            // cmdCollapseAll
            // 
            this.cmdCollapseAll.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdCollapseAll.Icon")));
            this.cmdCollapseAll.Key = "cmdCollapseAll";
            this.cmdCollapseAll.Name = "cmdCollapseAll";
            this.cmdCollapseAll.Text = "Collapse All";
            // 
            // cmdSelectAll
            // 
            this.cmdSelectAll.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdSelectAll.Icon")));
            this.cmdSelectAll.Key = "cmdSelectAll";
            this.cmdSelectAll.Name = "cmdSelectAll";
            this.cmdSelectAll.Text = "Enable All";
            // 
            // cmdDisableAll
            // 
            this.cmdDisableAll.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdDisableAll.Icon")));
            this.cmdDisableAll.Key = "cmdDisableAll";
            this.cmdDisableAll.Name = "cmdDisableAll";
            this.cmdDisableAll.Text = "Disable All";
            // 
            // cmdFilterNone
            // 
            this.cmdFilterNone.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdFilterNone.Icon")));
            this.cmdFilterNone.Key = "cmdFilterNone";
            this.cmdFilterNone.Name = "cmdFilterNone";
            this.cmdFilterNone.Text = "UnFiltered";
            // 
            // cmdFilterErrors
            // 
            this.cmdFilterErrors.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdFilterErrors.Icon")));
            this.cmdFilterErrors.Key = "cmdFilterErrors";
            this.cmdFilterErrors.Name = "cmdFilterErrors";
            this.cmdFilterErrors.Text = "Filter Errors";
            // 
            // cmdFilterEnabled
            // 
            this.cmdFilterEnabled.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdFilterEnabled.Icon")));
            this.cmdFilterEnabled.Key = "cmdFilterEnabled";
            this.cmdFilterEnabled.Name = "cmdFilterEnabled";
            this.cmdFilterEnabled.Text = "Filter Enabled";
            // 
            // cmdTestRun
            // 
            this.cmdTestRun.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdTestRun.Icon")));
            this.cmdTestRun.Key = "cmdTestRun";
            this.cmdTestRun.Name = "cmdTestRun";
            this.cmdTestRun.Text = "Run";
            // 
            // cmdTestStop
            // 
            this.cmdTestStop.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdTestStop.Icon")));
            this.cmdTestStop.Key = "cmdTestStop";
            this.cmdTestStop.Name = "cmdTestStop";
            this.cmdTestStop.Text = "Stop";
            // 
            // cmdTestStep
            // 
            this.cmdTestStep.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdTestStep.Icon")));
            this.cmdTestStep.Key = "cmdTestStep";
            this.cmdTestStep.Name = "cmdTestStep";
            this.cmdTestStep.Text = "Step ";
            // 
            // cmdTestReset
            // 
            this.cmdTestReset.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdTestReset.Icon")));
            this.cmdTestReset.Key = "cmdTestReset";
            this.cmdTestReset.Name = "cmdTestReset";
            this.cmdTestReset.Text = "Reset";
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.cmd;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 28);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 304);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.cmd;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(764, 28);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 304);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar2,
            this.uiCommandBar3,
            this.uiCommandBar1});
            this.TopRebar1.CommandManager = this.cmd;
            this.TopRebar1.Controls.Add(this.uiCommandBar2);
            this.TopRebar1.Controls.Add(this.uiCommandBar3);
            this.TopRebar1.Controls.Add(this.uiCommandBar1);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(764, 56);
            // 
            // cmdShowTree2
            // 
            this.cmdShowTree2.Key = "cmdShowTree";
            this.cmdShowTree2.Name = "cmdShowTree2";
            // 
            // Separator1
            // 
            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";
            // 
            // cmdExpandAll1
            // 
            this.cmdExpandAll1.Key = "cmdExpandAll";
            this.cmdExpandAll1.Name = "cmdExpandAll1";
            // 
            // cmdCollapseAll1
            // 
            this.cmdCollapseAll1.Key = "cmdCollapseAll";
            this.cmdCollapseAll1.Name = "cmdCollapseAll1";
            // 
            // Separator2
            // 
            this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator2.Key = "Separator";
            this.Separator2.Name = "Separator2";
            // 
            // cmdSelectAll1
            // 
            this.cmdSelectAll1.Key = "cmdSelectAll";
            this.cmdSelectAll1.Name = "cmdSelectAll1";
            // 
            // cmdDisableAll1
            // 
            this.cmdDisableAll1.Key = "cmdDisableAll";
            this.cmdDisableAll1.Name = "cmdDisableAll1";
            // 
            // Separator3
            // 
            this.Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator3.Key = "Separator";
            this.Separator3.Name = "Separator3";
            // 
            // cmdFilterNone1
            // 
            this.cmdFilterNone1.Key = "cmdFilterNone";
            this.cmdFilterNone1.Name = "cmdFilterNone1";
            // 
            // cmdFilterErrors1
            // 
            this.cmdFilterErrors1.Key = "cmdFilterErrors";
            this.cmdFilterErrors1.Name = "cmdFilterErrors1";
            // 
            // cmdFilterEnabled1
            // 
            this.cmdFilterEnabled1.Key = "cmdFilterEnabled";
            this.cmdFilterEnabled1.Name = "cmdFilterEnabled1";
            // 
            // runTest
            // 
            this.runTest.WorkerReportsProgress = true;
            this.runTest.DoWork += new System.ComponentModel.DoWorkEventHandler(this.runTest_DoWork);
            this.runTest.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.runTest_RunWorkerCompleted);
            this.runTest.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.runTest_ProgressChanged);
            // 
            // cmdShowTree1
            // 
            this.cmdShowTree1.Key = "cmdShowTree";
            this.cmdShowTree1.Name = "cmdShowTree1";
            // 
            // cmdExpandAll2
            // 
            this.cmdExpandAll2.Key = "cmdExpandAll";
            this.cmdExpandAll2.Name = "cmdExpandAll2";
            // 
            // cmdCollapseAll2
            // 
            this.cmdCollapseAll2.Key = "cmdCollapseAll";
            this.cmdCollapseAll2.Name = "cmdCollapseAll2";
            // 
            // Separator4
            // 
            this.Separator4.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator4.Key = "Separator";
            this.Separator4.Name = "Separator4";
            // 
            // cmdSelectAll2
            // 
            this.cmdSelectAll2.Key = "cmdSelectAll";
            this.cmdSelectAll2.Name = "cmdSelectAll2";
            // 
            // cmdDisableAll2
            // 
            this.cmdDisableAll2.Key = "cmdDisableAll";
            this.cmdDisableAll2.Name = "cmdDisableAll2";
            // 
            // Separator5
            // 
            this.Separator5.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator5.Key = "Separator";
            this.Separator5.Name = "Separator5";
            // 
            // cmdFilterNone2
            // 
            this.cmdFilterNone2.Key = "cmdFilterNone";
            this.cmdFilterNone2.Name = "cmdFilterNone2";
            // 
            // cmdFilterErrors2
            // 
            this.cmdFilterErrors2.Key = "cmdFilterErrors";
            this.cmdFilterErrors2.Name = "cmdFilterErrors2";
            // 
            // cmdFilterEnabled2
            // 
            this.cmdFilterEnabled2.Key = "cmdFilterEnabled";
            this.cmdFilterEnabled2.Name = "cmdFilterEnabled2";
            // 
            // cmdFilterNone3
            // 
            this.cmdFilterNone3.Key = "cmdFilterNone";
            this.cmdFilterNone3.Name = "cmdFilterNone3";
            this.cmdFilterNone3.Text = "Show All";
            // 
            // cmdFilterErrors3
            // 
            this.cmdFilterErrors3.Key = "cmdFilterErrors";
            this.cmdFilterErrors3.Name = "cmdFilterErrors3";
            // 
            // cmdFilterEnabled3
            // 
            this.cmdFilterEnabled3.Key = "cmdFilterEnabled";
            this.cmdFilterEnabled3.Name = "cmdFilterEnabled3";
            // 
            // cmdTestRun1
            // 
            this.cmdTestRun1.Key = "cmdTestRun";
            this.cmdTestRun1.Name = "cmdTestRun1";
            // 
            // cmdTestStop1
            // 
            this.cmdTestStop1.Key = "cmdTestStop";
            this.cmdTestStop1.Name = "cmdTestStop1";
            // 
            // status
            // 
            this.status.Location = new System.Drawing.Point(0, 505);
            this.status.Name = "status";
            message.BorderColor = System.Drawing.Color.Empty;
            message.Key = "message";
            message.ProgressBarValue = 0;
            message.Width = 300;
            progress.BorderColor = System.Drawing.Color.Empty;
            progress.Key = "progress";
            progress.PanelType = Janus.Windows.UI.StatusBar.StatusBarPanelType.ProgressBar;
            progress.ProgressBarValue = 0;
            progress.Width = 150;
            this.status.Panels.AddRange(new Janus.Windows.UI.StatusBar.UIStatusBarPanel[] {
            message,
            progress});
            this.status.Size = new System.Drawing.Size(764, 23);
            this.status.TabIndex = 1;
            // 
            // cmdTestRun2
            // 
            this.cmdTestRun2.Key = "cmdTestRun";
            this.cmdTestRun2.Name = "cmdTestRun2";
            // 
            // cmdTestStop2
            // 
            this.cmdTestStop2.Key = "cmdTestStop";
            this.cmdTestStop2.Name = "cmdTestStop2";
            // 
            // cmdTestStep1
            // 
            this.cmdTestStep1.Key = "cmdTestStep";
            this.cmdTestStep1.Name = "cmdTestStep1";
            // 
            // cmdTestReset1
            // 
            this.cmdTestReset1.Key = "cmdTestReset";
            this.cmdTestReset1.Name = "cmdTestReset1";
            // 
            // cmdExpandAll3
            // 
            this.cmdExpandAll3.Key = "cmdExpandAll";
            this.cmdExpandAll3.Name = "cmdExpandAll3";
            // 
            // cmdCollapseAll3
            // 
            this.cmdCollapseAll3.Key = "cmdCollapseAll";
            this.cmdCollapseAll3.Name = "cmdCollapseAll3";
            // 
            // cmdSelectAll3
            // 
            this.cmdSelectAll3.Key = "cmdSelectAll";
            this.cmdSelectAll3.Name = "cmdSelectAll3";
            // 
            // cmdDisableAll3
            // 
            this.cmdDisableAll3.Key = "cmdDisableAll";
            this.cmdDisableAll3.Name = "cmdDisableAll3";
            // 
            // cmdFilterNone4
            // 
            this.cmdFilterNone4.Key = "cmdFilterNone";
            this.cmdFilterNone4.Name = "cmdFilterNone4";
            // 
            // cmdFilterErrors4
            // 
            this.cmdFilterErrors4.Key = "cmdFilterErrors";
            this.cmdFilterErrors4.Name = "cmdFilterErrors4";
            // 
            // cmdFilterEnabled4
            // 
            this.cmdFilterEnabled4.Key = "cmdFilterEnabled";
            this.cmdFilterEnabled4.Name = "cmdFilterEnabled4";
            // 
            // ModuleTestControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Controls.Add(this.status);
            this.Controls.Add(this.TopRebar1);
            this.Name = "ModuleTestControl";
            this.Size = new System.Drawing.Size(764, 528);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spiderTestBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingSource spiderTestBindingSource;
        public Janus.Windows.GridEX.GridEX grid;
        private Janus.Windows.UI.CommandBars.UICommandManager cmd;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private Janus.Windows.UI.CommandBars.UICommand cmdShowTree;
        private Janus.Windows.UI.CommandBars.UICommand cmdShowTree1;
        private Janus.Windows.UI.CommandBars.UICommand cmdShowTree2;
        private Janus.Windows.UI.CommandBars.UICommand cmdExpandAll;
        private Janus.Windows.UI.CommandBars.UICommand cmdCollapseAll;
        private Janus.Windows.UI.CommandBars.UICommand cmdSelectAll;
        private Janus.Windows.UI.CommandBars.UICommand cmdDisableAll;
        private Janus.Windows.UI.CommandBars.UICommand Separator1;
        private Janus.Windows.UI.CommandBars.UICommand cmdExpandAll1;
        private Janus.Windows.UI.CommandBars.UICommand cmdCollapseAll1;
        private Janus.Windows.UI.CommandBars.UICommand Separator2;
        private Janus.Windows.UI.CommandBars.UICommand cmdSelectAll1;
        private Janus.Windows.UI.CommandBars.UICommand cmdDisableAll1;
        private Janus.Windows.UI.CommandBars.UICommand Separator3;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterNone1;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterErrors1;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterEnabled1;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterNone;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterErrors;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterEnabled;
        private Janus.Windows.UI.CommandBars.UICommand cmdExpandAll2;
        private Janus.Windows.UI.CommandBars.UICommand cmdCollapseAll2;
        private Janus.Windows.UI.CommandBars.UICommand Separator4;
        private Janus.Windows.UI.CommandBars.UICommand cmdSelectAll2;
        private Janus.Windows.UI.CommandBars.UICommand cmdDisableAll2;
        private Janus.Windows.UI.CommandBars.UICommand Separator5;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterNone2;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterErrors2;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterEnabled2;
        private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar1;
        private Janus.Windows.UI.CommandBars.UICommand cmdExpandAll3;
        private Janus.Windows.UI.CommandBars.UICommand cmdCollapseAll3;
        private Janus.Windows.UI.CommandBars.UICommand cmdSelectAll3;
        private Janus.Windows.UI.CommandBars.UICommand cmdDisableAll3;
        private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar2;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterNone3;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterErrors3;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterEnabled3;
        private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar3;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestRun1;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestStop1;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestRun;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestStop;
        private System.ComponentModel.BackgroundWorker runTest;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestRun2;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestStop2;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestStep1;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestStep;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterNone4;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterErrors4;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterEnabled4;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestReset1;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestReset;
        private Janus.Windows.UI.StatusBar.UIStatusBar status;
        private Janus.Windows.UI.CommandBars.UICommand cmdExpandAll4;
        private Janus.Windows.UI.CommandBars.UICommand cmdCollapseAll4;
        private Janus.Windows.UI.CommandBars.UICommand cmdSelectAll4;
        private Janus.Windows.UI.CommandBars.UICommand cmdDisableAll4;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterNone5;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterErrors5;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterEnabled5;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestRun3;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestStop3;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestStep2;
        private Janus.Windows.UI.CommandBars.UICommand cmdTestReset2;
    }
}
