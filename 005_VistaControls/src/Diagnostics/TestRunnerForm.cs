/*
 * Shows a window where the test manager's tests are listed in a checkbox tree, grouped by node,
 * subsystem and port, and run on demand. Ticking or clearing a box writes the Enable flag of its
 * test or step. Selecting a test shows its parameters in a property grid, and edits there go back
 * to the test. Pressing start resets the enabled tests and binds a list of their step results to
 * the results grid. It then packs the tests into groups whose resources don't overlap and runs
 * each group in parallel for the chosen duration, one group after another. While tests run, a
 * background loop copies live step results into the bound list on the UI thread about once a
 * second.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Vista.Diagnostics;
using Vista.Controls.ControlBaseClasses;
using Vista.Testing;

namespace Vista.Controls.Diagnostics
{
    public class TestRunnerForm : ZenrolioRadForm
    {
        private SplitPanel _testListPanel;
        private SplitPanel _resultsPanel;
        private RadTreeView _testTreeView;
        private TableLayoutPanel _detailsTablePanel;
        private RadSplitContainer radSplitContainer1;
        private IReadOnlyList<ITest> _allTests;
        private RadButton _btnTestTrigger;
        private RadPropertyGrid _testProperties;
        private RadTimeSpanPicker _testDuration;
        private RadGridView _resultsGrid;
        private System.Windows.Forms.BindingSource resultBindingSource;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Captured in the constructor. The refresh loop posts its result copies to this context,
        /// so changes to bound rows run on the thread that built the form.
        /// </summary>
        private readonly SynchronizationContext _uiCtx;

        public TestRunnerForm()
        {
            InitializeComponent();
            this._testDuration.Value = TimeSpan.FromSeconds(5);
            _uiCtx = SynchronizationContext.Current;
        }

        private ITestManager _testMgr;

        public ITestManager TestMgr
        {
            get => _testMgr;
            // The setter acts only when the manager really changes. The old manager releases its
            // hardware tests before the new one allocates its own, and then the tree is rebuilt.
            // Assigning null releases the old tests and leaves an empty tree.
            set
            {
                if (_testMgr != value)
                {
                    _testMgr?.DestroyHardwareTests();
                    _testMgr = value;
                    _testMgr?.AllocateHardwareTests();
                    BuildTestTree();
                }
            }
        }

        /// <summary>
        /// Tree levels run as node, subsystem, "Port n", test, then step. Tests with an empty node
        /// go under "&lt;global&gt;". An empty subsystem or a missing port adds no level, so those
        /// tests hang directly under the level above. Siblings are sorted by key and tests by name.
        /// </summary>
        private void BuildTestTree()
        {
            // get all the tests
            _allTests = _testMgr?.Tests ?? Array.Empty<ITest>();

            _testTreeView.BeginEdit();
            // clear the old tree
            _testTreeView.Nodes.Clear();

            // build the tree nodes
            foreach (var nodeGroup in _allTests.GroupBy(t => t.Node).OrderBy(g => g.Key))
            {
                RadTreeNode parentNode = _testTreeView.Nodes.Add(string.IsNullOrEmpty(nodeGroup.Key) ? "<global>" : nodeGroup.Key);
                foreach (var subsystemGroup in nodeGroup.GroupBy(t => t.Subsystem).OrderBy(g => g.Key))
                {
                    AddTestSubsystemToTree(parentNode, subsystemGroup);
                }
            }
            _testTreeView.EndEdit();
        }

        private void AddTestToTree(RadTreeNode parent, ITest test)
        {
            RadTreeNode testNode = parent.Nodes.Add(test.Name);
            testNode.Tag = test;
            testNode.Checked = test.Enable;
            // The handler is attached after Checked is set, so the initial value isn't written
            // back to the test.
            testNode.PropertyChanged += UpdateEnableProperty;
            foreach (var step in test.Steps)
            {
                RadTreeNode stepNode = testNode.Nodes.Add(step.Name);
                stepNode.Tag = step;
                stepNode.Checked = step.Enable;
                stepNode.PropertyChanged += UpdateEnableProperty;
            }
        }

        private void AddTestSubsystemToTree(RadTreeNode parent, IGrouping<string, ITest> group)
        {
            if (!string.IsNullOrEmpty(group.Key))
            {
                parent = parent.Nodes.Add(group.Key);
            }
            foreach (var portGroup in group.GroupBy(t => t.PortId).OrderBy(g => g.Key))
            {
                AddTestPortToTree(parent, portGroup);
            }
        }

        private void AddTestPortToTree(RadTreeNode parent, IGrouping<int?, ITest> group)
        {
            // For an int? key, null >= 0 is false. Example: a test with PortId null gets no "Port"
            // node, while PortId 2 goes under "Port 2".
            if (group.Key >= 0)
            {
                parent = parent.Nodes.Add($"Port {group.Key}");
            }

            foreach (var test in group.OrderBy(t => t.Name))
            {
                AddTestToTree(parent, test);
            }
        }

        /// <summary>
        /// With TriStateMode on, a test node whose steps are partly checked reports Indeterminate.
        /// That state is ignored, so only a full On or Off changes the test's Enable. Step nodes
        /// copy Checked directly. Exceptions thrown by the setters are swallowed.
        /// </summary>
        private void UpdateEnableProperty(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RadTreeNode node)
            {
                try
                {
                    switch (e.PropertyName)
                    {
                        case "CheckState" when node.Tag is ITest test:
                            switch (node.CheckState)
                            {
                                case Telerik.WinControls.Enumerations.ToggleState.Off:
                                    test.Enable = false; // node.Checked is too late to get the ToggleState and when parent is actually checked, it will be set to Indeterminate
                                    break;
                                case Telerik.WinControls.Enumerations.ToggleState.On:
                                    test.Enable = true;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case "CheckState" when node.Tag is IStep step:
                            step.Enable = node.Checked;
                            break;
                        default:
                            break;

                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// RunTests catches every exception itself, so nothing escapes this async void handler.
        /// </summary>
        private async void OnTestTriggerAsync(object sender, EventArgs e)
        {
            await this.RunTests();
        }

        /// <summary>
        /// The tree, the duration picker and the button stay disabled until the finally block.
        /// Because enabledTests is a lazy query, it is evaluated again each time it is enumerated.
        /// With the tree disabled, no checkbox can change Enable mid-run, so each evaluation yields
        /// the same tests in the same order.
        /// </summary>
        private async ValueTask RunTests()
        {
            try
            {
                this._btnTestTrigger.Enabled = false;
                this._testDuration.Enabled = false;
                this._testTreeView.Enabled = false;

                // find the enabled tests
                // group the tests into parallelism siblings
                // run the siblings one after another, the tests of each sibling in parallel

                var enabledTests = _allTests.Where(t => t.Enable);

                // reset all the results
                foreach (var test in enabledTests)
                {
                    test.Reset();
                }

                // Results are flattened in test order, then step order. The refresh loop rebuilds
                // the same sequence and uses its position as the index into this list.
                var results = enabledTests.SelectMany(t => t.Steps).Select(s => s.Result).ToList();
                this._resultsGrid.DataSource = new BindingList<Result>(results);

                // have a background task that periodically updates the view if the step results
                CancellationTokenSource cts = new CancellationTokenSource();
                void updateResults(CancellationToken ct)
                {
                    try
                    {
                        // WaitOne returns true once the token is cancelled, so the loop ends
                        // after one last refresh following cancellation; a false result means the
                        // 1000 ms timeout elapsed, giving a refresh about once a second.
                        bool cancelled;
                        do
                        {
                            cancelled = ct.WaitHandle.WaitOne(1000);
                            foreach (var (stepIndex, stepResult) in enabledTests.SelectMany(t => t.Steps).Select((s, i) => (stepIndex: i, stepResult: s.Result)))
                            {
                                // stepIndex and stepResult are new variables on each iteration, so
                                // each posted lambda copies its own pair.
                                this._uiCtx.Post((_) => results[stepIndex].CopyFrom(stepResult), null);
                            }
                        }
                        while (!cancelled);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }

                Task updatedResults = Task.Run(() => updateResults(cts.Token), cts.Token);
                // Each await finishes one whole resource group before the next starts. Within a
                // group, Task.WhenAll runs every test on the thread pool. Example: groups [A,B]
                // and [C] with a 5 s duration take about 10 s.
                foreach (var tests in FindParallelTasks(enabledTests))
                {
                    await Task
                        .WhenAll(
                            tests
                            .Select(test => Task.Run(() =>
                                {
                                    try
                                    {
                                        // Every test gets a fresh start time and the same
                                        // duration. Tests in one group run at the same time, so a
                                        // group takes roughly one duration.
                                        test.Run(DateTime.UtcNow, _testDuration.Value!.Value); // run the test for the allocated time
                                    }
                                    catch (Exception ex)
                                    {
                                        // The other tests go on; the failure is reported.
                                        TraceQueue.Trace(string.Format("Test '{0}' failed: {1}", test.Name, ex.Message), TracingLevel.Error, this);
                                    }
                                })));
                }

                // Cancelling wakes the loop's WaitOne, and the loop makes one last pass. Awaiting
                // it ensures that pass has queued its updates before the controls are re-enabled.
                cts.Cancel();
                await updatedResults;
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                this._testDuration.Enabled = true;
                this._btnTestTrigger.Enabled = true;
                this._testTreeView.Enabled = true;
            }
        }

        /// <summary>
        /// Builds the layout. On the left, the tree and the property grid fill the top row, each
        /// spanning two of four columns. Below them sit the duration label, the duration picker and
        /// the start button. On the right is a read-only results grid whose columns are bound by
        /// field name to Result. The button's Click is wired to OnTestTriggerAsync, and tree
        /// selection to OnSelectedNodeChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Telerik.WinControls.UI.RadLabel radLabel1;
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewDecimalColumn gridViewDecimalColumn1 = new Telerik.WinControls.UI.GridViewDecimalColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewDecimalColumn gridViewDecimalColumn2 = new Telerik.WinControls.UI.GridViewDecimalColumn();
            Telerik.WinControls.UI.GridViewDecimalColumn gridViewDecimalColumn3 = new Telerik.WinControls.UI.GridViewDecimalColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewDateTimeColumn gridViewDateTimeColumn1 = new Telerik.WinControls.UI.GridViewDateTimeColumn();
            Telerik.WinControls.UI.GridViewDateTimeColumn gridViewDateTimeColumn2 = new Telerik.WinControls.UI.GridViewDateTimeColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestRunnerForm));
            radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.radSplitContainer1 = new Telerik.WinControls.UI.RadSplitContainer();
            this._testListPanel = new Telerik.WinControls.UI.SplitPanel();
            this._detailsTablePanel = new System.Windows.Forms.TableLayoutPanel();
            this._testProperties = new Telerik.WinControls.UI.RadPropertyGrid();
            this._testTreeView = new Telerik.WinControls.UI.RadTreeView();
            this._testDuration = new Telerik.WinControls.UI.RadTimeSpanPicker();
            this._btnTestTrigger = new Telerik.WinControls.UI.RadButton();
            this._resultsPanel = new Telerik.WinControls.UI.SplitPanel();
            this._resultsGrid = new Telerik.WinControls.UI.RadGridView();
            this.resultBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radSplitContainer1)).BeginInit();
            this.radSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._testListPanel)).BeginInit();
            this._testListPanel.SuspendLayout();
            this._detailsTablePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._testProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._testTreeView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._testDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._btnTestTrigger)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._resultsPanel)).BeginInit();
            this._resultsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._resultsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._resultsGrid.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // radLabel1
            // 
            radLabel1.Dock = System.Windows.Forms.DockStyle.Right;
            radLabel1.Location = new System.Drawing.Point(49, 552);
            radLabel1.Name = "radLabel1";
            radLabel1.Size = new System.Drawing.Size(84, 34);
            radLabel1.TabIndex = 0;
            radLabel1.Text = "Test Duration:";
            radLabel1.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            radLabel1.ThemeName = "CustomDarkTheme";
            ((Telerik.WinControls.Primitives.TextPrimitive)(radLabel1.GetChildAt(0).GetChildAt(2).GetChildAt(1))).TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            // 
            // radSplitContainer1
            // 
            this.radSplitContainer1.Controls.Add(this._testListPanel);
            this.radSplitContainer1.Controls.Add(this._resultsPanel);
            this.radSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radSplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.radSplitContainer1.Name = "radSplitContainer1";
            // 
            // 
            // 
            this.radSplitContainer1.RootElement.MinSize = new System.Drawing.Size(25, 25);
            this.radSplitContainer1.Size = new System.Drawing.Size(1046, 589);
            this.radSplitContainer1.SplitterWidth = 3;
            this.radSplitContainer1.TabIndex = 0;
            this.radSplitContainer1.TabStop = false;
            this.radSplitContainer1.ThemeName = "CustomDarkTheme";
            // 
            // _testListPanel
            // 
            this._testListPanel.Controls.Add(this._detailsTablePanel);
            this._testListPanel.Location = new System.Drawing.Point(0, 0);
            this._testListPanel.Name = "_testListPanel";
            // 
            // 
            // 
            this._testListPanel.RootElement.MinSize = new System.Drawing.Size(25, 25);
            this._testListPanel.Size = new System.Drawing.Size(546, 589);
            this._testListPanel.SizeInfo.AutoSizeScale = new System.Drawing.SizeF(0.02348995F, 0F);
            this._testListPanel.SizeInfo.SplitterCorrection = new System.Drawing.Size(22, 0);
            this._testListPanel.TabIndex = 0;
            this._testListPanel.TabStop = false;
            this._testListPanel.Text = "Tests";
            this._testListPanel.ThemeName = "CustomDarkTheme";
            // 
            // _detailsTablePanel
            // 
            this._detailsTablePanel.ColumnCount = 4;
            this._detailsTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._detailsTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._detailsTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._detailsTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._detailsTablePanel.Controls.Add(this._testProperties, 2, 0);
            this._detailsTablePanel.Controls.Add(radLabel1, 0, 1);
            this._detailsTablePanel.Controls.Add(this._testTreeView, 0, 0);
            this._detailsTablePanel.Controls.Add(this._testDuration, 1, 1);
            this._detailsTablePanel.Controls.Add(this._btnTestTrigger, 3, 1);
            this._detailsTablePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._detailsTablePanel.Location = new System.Drawing.Point(0, 0);
            this._detailsTablePanel.Name = "_detailsTablePanel";
            this._detailsTablePanel.RowCount = 2;
            this._detailsTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._detailsTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._detailsTablePanel.Size = new System.Drawing.Size(546, 589);
            this._detailsTablePanel.TabIndex = 0;
            // 
            // _testProperties
            // 
            this._detailsTablePanel.SetColumnSpan(this._testProperties, 2);
            this._testProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._testProperties.HelpVisible = false;
            this._testProperties.Location = new System.Drawing.Point(275, 3);
            this._testProperties.Name = "_testProperties";
            this._testProperties.Size = new System.Drawing.Size(268, 543);
            this._testProperties.TabIndex = 3;
            this._testProperties.ThemeName = "CustomDarkTheme";
            // 
            // _testTreeView
            // 
            this._testTreeView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this._testTreeView.CheckBoxes = true;
            this._detailsTablePanel.SetColumnSpan(this._testTreeView, 2);
            this._testTreeView.Cursor = System.Windows.Forms.Cursors.Default;
            this._testTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._testTreeView.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this._testTreeView.ForeColor = System.Drawing.Color.Black;
            this._testTreeView.ItemHeight = 25;
            this._testTreeView.LineWidth = 1.25F;
            this._testTreeView.Location = new System.Drawing.Point(3, 3);
            this._testTreeView.Name = "_testTreeView";
            this._testTreeView.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._testTreeView.Size = new System.Drawing.Size(266, 543);
            this._testTreeView.SpacingBetweenNodes = -1;
            this._testTreeView.TabIndex = 0;
            this._testTreeView.ThemeName = "CustomDarkTheme";
            this._testTreeView.TreeIndent = 25;
            this._testTreeView.TriStateMode = true;
            this._testTreeView.SelectedNodeChanged += new Telerik.WinControls.UI.RadTreeView.RadTreeViewEventHandler(this.OnSelectedNodeChanged);
            // 
            // _testDuration
            // 
            this._testDuration.Dock = System.Windows.Forms.DockStyle.Fill;
            this._testDuration.Location = new System.Drawing.Point(139, 552);
            this._testDuration.Name = "_testDuration";
            this._testDuration.Size = new System.Drawing.Size(130, 26);
            this._testDuration.TabIndex = 1;
            this._testDuration.TabStop = false;
            this._testDuration.ThemeName = "CustomDarkTheme";
            // 
            // _btnTestTrigger
            // 
            this._btnTestTrigger.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnTestTrigger.Location = new System.Drawing.Point(411, 552);
            this._btnTestTrigger.Name = "_btnTestTrigger";
            this._btnTestTrigger.Size = new System.Drawing.Size(132, 34);
            this._btnTestTrigger.TabIndex = 2;
            this._btnTestTrigger.Text = "&Start Tests";
            this._btnTestTrigger.ThemeName = "CustomDarkTheme";
            this._btnTestTrigger.Click += this.OnTestTriggerAsync;
            // 
            // _resultsPanel
            // 
            this._resultsPanel.Controls.Add(this._resultsGrid);
            this._resultsPanel.Location = new System.Drawing.Point(549, 0);
            this._resultsPanel.Name = "_resultsPanel";
            // 
            // 
            // 
            this._resultsPanel.RootElement.MinSize = new System.Drawing.Size(25, 25);
            this._resultsPanel.Size = new System.Drawing.Size(497, 589);
            this._resultsPanel.SizeInfo.AutoSizeScale = new System.Drawing.SizeF(-0.02348992F, 0F);
            this._resultsPanel.SizeInfo.SplitterCorrection = new System.Drawing.Size(73, 0);
            this._resultsPanel.TabIndex = 2;
            this._resultsPanel.TabStop = false;
            this._resultsPanel.Text = "Results";
            this._resultsPanel.ThemeName = "CustomDarkTheme";
            // 
            // _resultsGrid
            // 
            this._resultsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._resultsGrid.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this._resultsGrid.MasterTemplate.AllowAddNewRow = false;
            this._resultsGrid.MasterTemplate.AutoExpandGroups = true;
            this._resultsGrid.MasterTemplate.AutoSizeColumnsMode = Telerik.WinControls.UI.GridViewAutoSizeColumnsMode.Fill;
            gridViewTextBoxColumn1.FieldName = "Node";
            gridViewTextBoxColumn1.HeaderText = "Node";
            gridViewTextBoxColumn1.IsAutoGenerated = true;
            gridViewTextBoxColumn1.Name = "Node";
            gridViewTextBoxColumn1.ReadOnly = true;
            gridViewTextBoxColumn1.Width = 46;
            gridViewTextBoxColumn2.FieldName = "Subsystem";
            gridViewTextBoxColumn2.HeaderText = "Subsystem";
            gridViewTextBoxColumn2.IsAutoGenerated = true;
            gridViewTextBoxColumn2.Name = "Subsystem";
            gridViewTextBoxColumn2.ReadOnly = true;
            gridViewTextBoxColumn2.Width = 84;
            gridViewDecimalColumn1.DataType = typeof(int?);
            gridViewDecimalColumn1.FieldName = "PortId";
            gridViewDecimalColumn1.HeaderText = "PortId";
            gridViewDecimalColumn1.IsAutoGenerated = true;
            gridViewDecimalColumn1.Name = "PortId";
            gridViewDecimalColumn1.ReadOnly = true;
            gridViewTextBoxColumn3.FieldName = "Name";
            gridViewTextBoxColumn3.HeaderText = "Name";
            gridViewTextBoxColumn3.IsAutoGenerated = true;
            gridViewTextBoxColumn3.Name = "Name";
            gridViewTextBoxColumn3.ReadOnly = true;
            gridViewDecimalColumn2.DataType = typeof(int);
            gridViewDecimalColumn2.FieldName = "RunCount";
            gridViewDecimalColumn2.HeaderText = "Runs";
            gridViewDecimalColumn2.IsAutoGenerated = true;
            gridViewDecimalColumn2.Name = "RunCount";
            gridViewDecimalColumn2.ReadOnly = true;
            gridViewDecimalColumn2.Width = 44;
            gridViewDecimalColumn3.DataType = typeof(int);
            gridViewDecimalColumn3.FieldName = "ErrorCount";
            gridViewDecimalColumn3.HeaderText = "Errors";
            gridViewDecimalColumn3.IsAutoGenerated = true;
            gridViewDecimalColumn3.Name = "ErrorCount";
            gridViewDecimalColumn3.ReadOnly = true;
            gridViewTextBoxColumn4.FieldName = "ErrorMsg";
            gridViewTextBoxColumn4.HeaderText = "Message";
            gridViewTextBoxColumn4.IsAutoGenerated = true;
            gridViewTextBoxColumn4.Name = "ErrorMsg";
            gridViewTextBoxColumn4.ReadOnly = true;
            gridViewTextBoxColumn4.Width = 71;
            gridViewDateTimeColumn1.FieldName = "Start";
            gridViewDateTimeColumn1.HeaderText = "Start";
            gridViewDateTimeColumn1.IsAutoGenerated = true;
            gridViewDateTimeColumn1.Name = "Start";
            gridViewDateTimeColumn1.ReadOnly = true;
            gridViewDateTimeColumn1.Width = 41;
            gridViewDateTimeColumn2.FieldName = "Finish";
            gridViewDateTimeColumn2.HeaderText = "Finish";
            gridViewDateTimeColumn2.IsAutoGenerated = true;
            gridViewDateTimeColumn2.Name = "Finish";
            gridViewDateTimeColumn2.ReadOnly = true;
            this._resultsGrid.MasterTemplate.Columns.Add(gridViewTextBoxColumn1);
            this._resultsGrid.MasterTemplate.Columns.Add(gridViewTextBoxColumn2);
            this._resultsGrid.MasterTemplate.Columns.Add(gridViewDecimalColumn1);
            this._resultsGrid.MasterTemplate.Columns.Add(gridViewTextBoxColumn3);
            this._resultsGrid.MasterTemplate.Columns.Add(gridViewDecimalColumn2);
            this._resultsGrid.MasterTemplate.Columns.Add(gridViewDecimalColumn3);
            this._resultsGrid.MasterTemplate.Columns.Add(gridViewTextBoxColumn4);
            this._resultsGrid.MasterTemplate.Columns.Add(gridViewDateTimeColumn1);
            this._resultsGrid.MasterTemplate.Columns.Add(gridViewDateTimeColumn2);
            this._resultsGrid.MasterTemplate.DataSource = this.resultBindingSource;
            this._resultsGrid.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this._resultsGrid.Name = "_resultsGrid";
            this._resultsGrid.ReadOnly = true;
            this._resultsGrid.Size = new System.Drawing.Size(497, 589);
            this._resultsGrid.TabIndex = 0;
            this._resultsGrid.ThemeName = "CustomDarkTheme";
            // 
            // resultBindingSource
            // 
            this.resultBindingSource.DataSource = typeof(Vista.Testing.Result);
            // 
            // TestRunnerForm
            // 
            this.ClientSize = new System.Drawing.Size(1046, 589);
            this.Controls.Add(this.radSplitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TestRunnerForm";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Test Runner";
            ((System.ComponentModel.ISupportInitialize)(radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radSplitContainer1)).EndInit();
            this.radSplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._testListPanel)).EndInit();
            this._testListPanel.ResumeLayout(false);
            this._detailsTablePanel.ResumeLayout(false);
            this._detailsTablePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._testProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._testTreeView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._testDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._btnTestTrigger)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._resultsPanel)).EndInit();
            this._resultsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._resultsGrid.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._resultsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        private List<List<ITest>> FindParallelTasks(IEnumerable<ITest> tests)
        {
            // Greedy packing: each pass takes every remaining test whose resources don't overlap
            // any already taken in that pass. The tests of an inner list then run in parallel, and
            // the lists run one after another. Example: A{x}, B{y}, C{x,y} gives [A,B] and [C].
            List<List<ITest>> parallelTasks = new List<List<ITest>>();
            // The set removes duplicate tests, so each test runs at most once per run.
            HashSet<ITest> remainingTests = new HashSet<ITest>(tests);

            // The loop always ends. At the start of each pass usedResources is empty, so the first
            // remaining test always fits and every pass removes at least one test.
            while (remainingTests.Any())
            {
                var currentParallelTask = new List<ITest>();
                HashSet<string> usedResources = new HashSet<string>();

                // Iterating over a snapshot allows Remove on the set inside the loop. A test with
                // no resources passes All and joins the first group.
                foreach (var test in remainingTests.ToList())
                {
                    // can this test run in parallel (i.e. depends on different resources)
                    if (test.Resources.All(r => !usedResources.Contains(r)))
                    {
                        currentParallelTask.Add(test);
                        remainingTests.Remove(test);

                        // mark the resources as used
                        foreach (var resource in test.Resources)
                        {
                            usedResources.Add(resource);
                        }
                    }
                }

                // store sequence of tests that can run simultaneously
                parallelTasks.Add(currentParallelTask);
            }

            return parallelTasks;
        }

        /// <summary>
        /// For a test node, one property item is built per parameter name, typed by the runtime
        /// type of its current value. A change to an item's Value calls SetParameter, and failures
        /// are swallowed. Step and group nodes clear the grid.
        /// </summary>
        private void OnSelectedNodeChanged(object sender, RadTreeViewEventArgs e)
        {
            var tag = e.Node.Tag;
            if (tag is ITest test)
            {
                RadPropertyStore store = new RadPropertyStore();
                store.AddRange(test.ParameterNames.Select(param =>
                {
                    var paramValue = test.GetParameter(param);
                    PropertyStoreItem item = new PropertyStoreItem(paramValue.GetType(), param, paramValue);
                    item.PropertyChanged += (obj, pce) =>
                    {
                        if (obj is PropertyStoreItem changedItem)
                        {
                            if (pce.PropertyName == nameof(changedItem.Value))
                            {
                                try
                                {
                                    test.SetParameter(changedItem.PropertyName, changedItem.Value);
                                }
                                catch (Exception)
                                {
                                    // ignored
                                }
                            }
                        }
                    };

                    return item;
                }));
                this._testProperties.SelectedObject = store;
            }
            else
            {
                this._testProperties.SelectedObject = null;
            }
        }
    }
}
